/*
 * Looks up text rows and screens input text. _STRINGDATA_ loads string rows, then caches the text
 * of row 3001 as FilterWord. IsFilterWord matches FilterWord one character at a time, together
 * with a code-unit range. IsReservedWord scans _RESERVEDDATA_ rows from 1 upward until the first
 * missing row, and _INDECENT_DATA_.CheckContent tests each word row as a substring. FilterWord
 * starts empty, so before Load runs IsFilterWord applies only the range test.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using TELRELIN.Debug;
using TELRELIN.Debug.Profiler;
using TELRELIN.Debug.Format;
using TELRELIN.Debug.Loggers;

namespace TELRELIN.GameData
{
    public class _STRINGDATA_ : _GAMEDATA_<_STRINGDATA_>
    {
        protected static string FilterWord = "";
        /// <summary>Row ids of the keep-login reward lines that ContinueLogin shows.</summary>
        public enum STRING_INFO : uint { MEAWARD_01 = 4811, MEWARD_02, MEWARD_03, MEWARD_04, MEWARD_05, MEWARD_07 = 4817, MEWARD_08 }
        /// <summary>Row ids of the reward dialog texts that TownPatrol shows.</summary>
        public enum Type : uint { ALERT_REWARD_TITLE = 4821, ALERT_REWARD_REPUTATION, ALERT_REWARD_MONEY, ALERT_REWARD_ITEM, ALERT_REWARD_EQUIP }
        /// <summary>
        /// When GetData gives null, the result is string.Empty, so callers can use it without a
        /// null check.
        /// </summary>
        public static string GetString(uint k)
        {
            _STRINGDATA_ vData = GetData(k);
            if (vData != null)
            {
                return vData.pString;
            }
            else return string.Empty;
        }

        /// <summary>
        /// The string argument selects the base-class getter, not the uint lookup above.
        /// </summary>
        public string pString = GetString("text");

        public static void Load(List<Hashtable> Data_list)
        {
            _GAMEDATA_<_STRINGDATA_>.Load(Data_list);

            // Row 3001 must exist after loading; if GetData(3001) gives null, reading pString
            // throws NullReferenceException.
            FilterWord = GetData(3001).pString;
        }

        /// <summary>
        /// Returns true at the first input character that equals any FilterWord character or falls
        /// in 0xA000 to 0xEFFF; with FilterWord "#@", "ab@c" is true at '@'. The work is input
        /// length times FilterWord length.
        /// </summary>
        public static bool IsFilterWord(string pInput)
        {
            char[] pCurrentDirArr = new char[pInput.Length];
            char[] pFilterWordArr = new char[FilterWord.Length];
            pCurrentDirArr = pInput.ToCharArray();
            pFilterWordArr = FilterWord.ToCharArray();

            foreach (char child in pCurrentDirArr)
            {
                foreach (char ParentChild in pFilterWordArr)
                {
                    if (child == ParentChild)
                    {
                        return true;
                    }
                }

                //Emoji过滤
                if (child >= 0xA000 && child < 0XF000)
                {
                    return true;
                }
            }

            return false;
        }
   
        /// <summary>
        /// Walks _RESERVEDDATA_ ids 1, 2, 3 and so on, and stops at the first missing one, so rows
        /// after a gap are never checked. The case-sensitive substring test runs only when
        /// allowSpace is false.
        /// </summary>
        public static bool IsReservedWord(string pText, bool allowSpace = false)
        {
            string pCurrent;
            for (int i = 1; ; ++i)
            {
                if (_RESERVEDDATA_.GetData((uint)i) == null)
                    break;
                pCurrent = _RESERVEDDATA_.GetData((uint)i).pString;
                if (!allowSpace)
                {
                    if (pText.Contains(pCurrent))
                         return true;
                }
            }

            return false;
        }
    }   
    public class _INDECENT_DATA_ : _GAMEDATA_<_INDECENT_DATA_>
    {
        public string stWord = GetString("word");

        /// <summary>
        /// True as soon as any row's word occurs in stContent as a case-sensitive substring; for
        /// example, the word "ab" matches "xaby".
        /// </summary>
        public static bool CheckContent(string stContent)
        {
            foreach (_INDECENT_DATA_ vInfo in _INDECENT_DATA_.GetDataList())
            {
                if (stContent.Contains(vInfo.stWord))
                    return true;
            }

            return false;
        }
    }
    public class _RESERVEDDATA_ : _GAMEDATA_<_RESERVEDDATA_>
    {
        public string pString = GetString("text");

        public static void Load(List<Hashtable> Data_list)
        {
            _GAMEDATA_<_RESERVEDDATA_>.Load(Data_list);
        }
    }
}
