using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Data
{
    /// <summary>
    /// The PlayerParams rules that read GData: the server clock and the current instance.
    /// </summary>
    public partial class PlayerParams
    {
        /// <summary>The PlayerParams in use (SelectHeroWnd reads it so).</summary>
        public static PlayerParams Instance
        {
            get { return GData.PlayerParams; }
        }

        /// <summary>
        /// The AP with the points that came back since m_lLastAPTime, one every
        /// AP_RESUME_MINUTES up to the energy limit; the recovered points are kept, so the
        /// header's countdown to the next point stays under AP_RESUME_MINUTES.
        /// </summary>
        public int GetRealAP()
        {
            int limit = GetEnergyLimit();
            long step = TimeSpan.FromMinutes(AP_RESUME_MINUTES).Ticks;
            long now = GData.ServerTime.Ticks;
            while (m_AP < limit && now - m_lLastAPTime >= step)
            {
                m_AP++;
                m_lLastAPTime += step;
            }
            return m_AP;
        }

        /// <summary>The explorations that have come back.</summary>
        public int GetExploreEnd()
        {
            DateTime now = GData.ServerTime;
            return m_ExploreDataS.Values.Count(r => r.IsExploreEnd(now));
        }

        public bool IsHaveNewTownData()
        {
            return GetExploreEnd() > 0;
        }

        /// <summary>
        /// The previous visit of the town (PlayerPrefs); this visit is recorded for the next one.
        /// </summary>
        public DateTime GetLastEnterTownTime()
        {
            string key = "LastEnterTown_" + m_lLoginID;
            long last = long.Parse(PlayerPrefs.GetString(key, "0"));
            PlayerPrefs.SetString(key, GData.ServerTime.Ticks.ToString());
            return new DateTime(last);
        }

        /// <summary>
        /// The area is a time-limited points stage: an active LIMITED_POINT activity targets it.
        /// </summary>
        public bool IsActivityHeroLimitedPoint(_MAPAREADATA_ area)
        {
            DateTime now = GData.ServerTime;
            return m_Activities.Exists(r => r.type == DB_ACTIVITY_DATA.LIMITED_POINT && r.target == area.id && r.IsActive(now));
        }

        /// <summary>The param0..param5 of an activity that are set (draw pools list ids so).</summary>
        public List<int> GetActivityParameterList(DB_ACTIVITY_DATA activity)
        {
            List<int> list = new List<int>();
            if (activity == null)
                return list;
            foreach (int param in new int[] { activity.param0, activity.param1, activity.param2, activity.param3, activity.param4, activity.param5 })
            {
                if (param != 0)
                    list.Add(param);
            }
            return list;
        }

        #region Awards (quests)
        /// <summary>
        /// Taken: a once award at all, an everyday award on today's server date.
        /// </summary>
        private bool IsAwardTaken(_AWARDDATA_ award)
        {
            M2C_DB_AWARD_DATA taken;
            if (!m_Awards.TryGetValue(award.id, out taken))
                return false;
            if (award.Type == _AWARDDATA_.AwardType.EVERYDAY)
                return taken.lFinishTime.Date == GData.ServerTime.Date;
            return true;
        }

        /// <summary>
        /// Rebuilds m_GetAwards: the awards not taken whose "before" award (if any) is taken.
        /// </summary>
        public void CalAward()
        {
            m_GetAwards.Clear();
            foreach (_AWARDDATA_ award in _GAMEDATA_<uint, _AWARDDATA_>.GetDataList())
            {
                if (award == null || IsAwardTaken(award))
                    continue;
                _AWARDDATA_ before = award.Before == 0 ? null : _GAMEDATA_<uint, _AWARDDATA_>.GetData(award.Before);
                if (before != null && !IsAwardTaken(before))
                    continue;
                m_GetAwards.Add(award);
            }
        }

        /// <summary>The counter of an award type (m_AwardRecords), 0 without a record.</summary>
        public int GetAwardCount(int awardType)
        {
            DB_AWARD_RECORD record;
            return m_AwardRecords.TryGetValue((byte)awardType, out record) ? record.Count : 0;
        }

        private int GetAwardProgress(_AWARDDATA_ award)
        {
            switch (award.FinType)
            {
                case _AWARDDATA_.AwardFinType.PLAYER_LEVEL: return m_iLevel;
                case _AWARDDATA_.AwardFinType.FRIEND_NUM: return m_Friends.Count;
                case _AWARDDATA_.AwardFinType.INVITE: return (int)m_InviteNumber;
            }
            return GetAwardCount((int)award.FinType);
        }

        /// <summary>
        /// Whether the award can be collected: its progress (given back in count) reached Finval
        /// and, unless bIgnoreTaken, it is not taken yet.
        /// </summary>
        public bool IsGetAward(uint awardID, bool bIgnoreTaken, out int count)
        {
            count = 0;
            _AWARDDATA_ award = _GAMEDATA_<uint, _AWARDDATA_>.GetData(awardID);
            if (award == null)
                return false;
            count = GetAwardProgress(award);
            if (!bIgnoreTaken && IsAwardTaken(award))
                return false;
            return count >= award.Finval;
        }

        /// <summary>The awards that can be collected now, activity awards included.</summary>
        public int GetAllAwardCount()
        {
            CalAward();
            int count;
            return m_GetAwards.Count(r => IsGetAward(r.id, false, out count)) + m_ActivityAwardList.Count;
        }
        #endregion
    }
}

/// <summary>
/// MainScreenControll calls IsGetAward with a ref count, QuestWnd with an out one; C# takes only
/// one of them as a method, so the ref form is this extension.
/// </summary>
public static class PlayerParamsExtension
{
    public static bool IsGetAward(this TELRELIN.Data.PlayerParams playerParams, uint awardID, bool bIgnoreTaken, ref int count)
    {
        return playerParams.IsGetAward(awardID, bIgnoreTaken, out count);
    }
}
