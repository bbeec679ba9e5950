/*
 * Builds the monthly login award popup: Open picks an award record, wires the tab and close
 * handlers, and starts the scale-and-fade-in coroutine. It then selects the page that holds the
 * record's latest day. ClickTab restyles the four tabs through ChangeTab, then Load fills the
 * seven slots for that page from the month's data table. Slot clicks and the popup hooked on the
 * matching day fill the name and detail labels from the same award fields. Closing the window
 * first sends save-award packets for login awards when the newest one did not finish on today's
 * server date.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.GameData.Quest;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;

public class MonthLoginControl : MonoBehaviour {
    public static MonthLoginControl g_Instance = null;
    public UILabel m_AwardName;
    public UILabel m_AwardDetail;
    public UISprite m_Close;
    /// <summary>
    /// One page of slots; Load maps list index i to slot i % 7, so the array must have exactly
    /// seven entries.
    /// </summary>
    public MonthLoginItemSet[] m_AllAwardSet = new MonthLoginItemSet[7];
    public GameObject m_Black;
    /// <summary>
    /// Record whose Count selects the starting page and the highlighted day, and whose UpdateTime
    /// picks the month; null means server time and page 1.
    /// </summary>
    private DB_AWARD_RECORD m_AwardRecord = null;
    /// <summary>
    /// Set by Load to the list entry whose id % 100 equals the record's Count; OpenTodayAward does
    /// nothing while it is null.
    /// </summary>
    private _MONTHDATA_ m_MonthData = null;

    // 标签
    public UISprite m_Tab1;
    public UILabel m_TabLabel1;
    public UISprite m_Tab2;
    public UILabel m_TabLabel2;
    public UISprite m_Tab3;
    public UILabel m_TabLabel3;
    public UISprite m_Tab4;
    public UILabel m_TabLabel4;
    public GameObject m_OtherObjs;
    /// <summary>
    /// One-based page number; ChangeTab writes it and Load reads it, so Load must always run after
    /// ChangeTab.
    /// </summary>
    int m_NowPage = 1;

    [HideInInspector]
    public MainScreenControll m_MainScreenControl = null;
    /// <summary>
    /// True only when Open found the record in the player's stored records rather than being handed
    /// one; while true, Load does not hook the popup callback onto the matching slot.
    /// </summary>
    bool m_ShowMonthLoginAward = false;

    /// <summary>
    /// Uses plain assignment to onClick, so calling it again replaces the handlers instead of
    /// stacking them, but each call starts another ShowDialogEffect coroutine.
    /// </summary>
    void Init()
    {
        UIEventListener.Get(m_Tab1.gameObject).onClick = delegate(GameObject go)
        {
            ClickTab(1);
        };

        UIEventListener.Get(m_Tab2.gameObject).onClick = delegate(GameObject go)
        {
            ClickTab(2);
        };

        UIEventListener.Get(m_Tab3.gameObject).onClick = delegate(GameObject go)
        {
            ClickTab(3);
        };

        UIEventListener.Get(m_Tab4.gameObject).onClick = delegate(GameObject go)
        {
            ClickTab(4);
        };

        // The close button and the dark backdrop share one handler, so both paths send the login
        // award save before destroying the window.
        UIEventListener.Get(m_Close.gameObject).onClick = Close;
        UIEventListener.Get(m_Black).onClick = Close;
        StartCoroutine(ShowDialogEffect());
    }

    void Resume()
    {
     
    }

    /// <summary>
    /// Performs the whole setup; there is no Awake or Start here, so the window stays unwired until
    /// this is called.
    /// </summary>
    public void Open(DB_AWARD_RECORD dbAwardRecord = null)
    {
        if (dbAwardRecord != null)
        {
            m_AwardRecord = dbAwardRecord;
        }
        else if (GData.PlayerParams.m_AwardRecords.TryGetValue((byte)101, out m_AwardRecord) == true)
        {
            // A passed-in record never sets this flag, so callers supplying a record get the popup
            // hook on the matching day.
            m_ShowMonthLoginAward = true;
        }

        Init();

        // Seven days per page: a Count of 7 gives (6 / 7) + 1 = page 1, and a Count of 8 gives (7
        // / 7) + 1 = page 2. Counts above 28 give page 5 or more, which ChangeTab clamps to 4.
        m_NowPage = m_AwardRecord != null ? Convert.ToInt32((m_AwardRecord.Count - 1) / 7) + 1 : 1;
        ClickTab(m_NowPage);
    }

    /// <summary>
    /// Rebuilds the visible page from scratch, so it can be called again on every tab switch
    /// without leaving stale slots visible.
    /// </summary>
    public void Load()
    {
        DateTime tNow = GData.ServerTime;

        if (m_AwardRecord != null)
        {
            // The record's UpdateTime is read as DateTime ticks, so the month shown is the month
            // of the record's last update, not the current month.
            tNow = new DateTime(m_AwardRecord.UpdateTime);
        }

        // Entries in this list are positional: list index i is day i + 1, which the paging loop
        // below relies on.
        List<_MONTHDATA_> allMonthList = _MONTHDATA_.GetMonthData(tNow.Month);

        // 默认都是隐藏的
        foreach (MonthLoginItemSet item in m_AllAwardSet)
        {
            item.gameObject.SetActive(false);
        }

        // Page 2 covers indices 7 to 13 and page 4 covers 21 to 27; a shorter month simply leaves
        // the later slots hidden.
        for (int i = m_NowPage * 7 - 7; i < allMonthList.Count && i < m_NowPage * 7; i++)
        {
            if (allMonthList[i] == null)
            {
                continue;
            }

            // The slot index restarts at zero on each page, for example index 9 on page 2 lands in
            // slot 2.
            m_AllAwardSet[i % 7].SetMonthData(allMonthList[i].id);
            m_AllAwardSet[i % 7].gameObject.SetActive(true);
            // 设置选中
            m_AllAwardSet[i % 7].m_ClickFunc = AwardClick;

            // The m_OK state is read right after SetMonthData, so it reflects what the slot set up
            // for this day.
            if (m_AllAwardSet[i % 7].m_OK.gameObject.activeSelf == true)
            {
                // 设置详细信息
                m_AllAwardSet[i % 7].ClickEvent();

                // Compares only the last two digits of the id with the record's Count: an id of
                // 210 matches a Count of 10.
                if (m_AwardRecord != null && (allMonthList[i].id % 100 == m_AwardRecord.Count))
                {
                    m_MonthData = allMonthList[i];
                    // 要弹出来的月奖励
                    if (m_ShowMonthLoginAward == false)
                    {
                        // The callback is assigned but never cleared here, so a slot hooked during
                        // one Load keeps it on later tab switches.
                        m_AllAwardSet[i % 7].m_ShowMonthEffectFunc = ShowMonthEffect;
                    }

                    m_AllAwardSet[i % 7].ShowEffectForMonth();
                }
            }
        }
    }

    /// <summary>
    /// Marks one tab as active by giving it the up sprite, a z of -12 instead of -7, depth 7
    /// instead of 4, and a black label, then stores the page number.
    /// </summary>
    void ChangeTab(int nPage)
    {
        switch (nPage)
        {
            case 1:
                m_Tab1.spriteName = "tab_up";
                m_Tab2.spriteName = "tab_down";
                m_Tab3.spriteName = "tab_down";
                m_Tab4.spriteName = "tab_down";

                // The z offset and the higher depth together draw the active tab in front of its
                // neighbours.
                m_Tab1.gameObject.transform.localPosition = new Vector3(m_Tab1.gameObject.transform.localPosition.x, m_Tab1.gameObject.transform.localPosition.y, -12f);
                m_Tab2.gameObject.transform.localPosition = new Vector3(m_Tab2.gameObject.transform.localPosition.x, m_Tab2.gameObject.transform.localPosition.y, -7f);
                m_Tab3.gameObject.transform.localPosition = new Vector3(m_Tab3.gameObject.transform.localPosition.x, m_Tab3.gameObject.transform.localPosition.y, -7f);
                m_Tab4.gameObject.transform.localPosition = new Vector3(m_Tab4.gameObject.transform.localPosition.x, m_Tab4.gameObject.transform.localPosition.y, -7f);
                
                m_Tab1.depth = 7;
                m_Tab2.depth = 4;
                m_Tab3.depth = 4;
                m_Tab4.depth = 4;

                m_TabLabel1.color = Color.black;
                m_TabLabel2.color = Color.white;
                m_TabLabel3.color = Color.white;
                m_TabLabel4.color = Color.white;

                m_NowPage = 1;
                break;
            case 2:
                m_Tab1.spriteName = "tab_down";
                m_Tab2.spriteName = "tab_up";
                m_Tab3.spriteName = "tab_down";
                m_Tab4.spriteName = "tab_down";

                m_Tab1.gameObject.transform.localPosition = new Vector3(m_Tab1.gameObject.transform.localPosition.x, m_Tab1.gameObject.transform.localPosition.y, -7f);
                m_Tab2.gameObject.transform.localPosition = new Vector3(m_Tab2.gameObject.transform.localPosition.x, m_Tab2.gameObject.transform.localPosition.y, -12f);
                m_Tab3.gameObject.transform.localPosition = new Vector3(m_Tab3.gameObject.transform.localPosition.x, m_Tab3.gameObject.transform.localPosition.y, -7f);
                m_Tab4.gameObject.transform.localPosition = new Vector3(m_Tab4.gameObject.transform.localPosition.x, m_Tab4.gameObject.transform.localPosition.y, -7f);

                m_Tab1.depth = 4;
                m_Tab2.depth = 7;
                m_Tab3.depth = 4;
                m_Tab4.depth = 4;

                m_TabLabel1.color = Color.white;
                m_TabLabel2.color = Color.black;
                m_TabLabel3.color = Color.white;
                m_TabLabel4.color = Color.white;
                
                m_NowPage = 2;
                break;
            case 3:
                m_Tab1.spriteName = "tab_down";
                m_Tab2.spriteName = "tab_down";
                m_Tab3.spriteName = "tab_up";
                m_Tab4.spriteName = "tab_down";

                m_Tab1.gameObject.transform.localPosition = new Vector3(m_Tab1.gameObject.transform.localPosition.x, m_Tab1.gameObject.transform.localPosition.y, -7f);
                m_Tab2.gameObject.transform.localPosition = new Vector3(m_Tab2.gameObject.transform.localPosition.x, m_Tab2.gameObject.transform.localPosition.y, -7f);
                m_Tab3.gameObject.transform.localPosition = new Vector3(m_Tab3.gameObject.transform.localPosition.x, m_Tab3.gameObject.transform.localPosition.y, -12f);
                m_Tab4.gameObject.transform.localPosition = new Vector3(m_Tab4.gameObject.transform.localPosition.x, m_Tab4.gameObject.transform.localPosition.y, -7f);

                m_Tab1.depth = 4;
                m_Tab2.depth = 4;
                m_Tab3.depth = 7;
                m_Tab4.depth = 4;

                m_TabLabel1.color = Color.white;
                m_TabLabel2.color = Color.white;
                m_TabLabel3.color = Color.black;
                m_TabLabel4.color = Color.white;

                m_NowPage = 3;
                break;
            case 4:
                m_Tab1.spriteName = "tab_down";
                m_Tab2.spriteName = "tab_down";
                m_Tab3.spriteName = "tab_down";
                m_Tab4.spriteName = "tab_up";

                m_Tab1.gameObject.transform.localPosition = new Vector3(m_Tab1.gameObject.transform.localPosition.x, m_Tab1.gameObject.transform.localPosition.y, -7f);
                m_Tab2.gameObject.transform.localPosition = new Vector3(m_Tab2.gameObject.transform.localPosition.x, m_Tab2.gameObject.transform.localPosition.y, -7f);
                m_Tab3.gameObject.transform.localPosition = new Vector3(m_Tab3.gameObject.transform.localPosition.x, m_Tab3.gameObject.transform.localPosition.y, -7f);
                m_Tab4.gameObject.transform.localPosition = new Vector3(m_Tab4.gameObject.transform.localPosition.x, m_Tab4.gameObject.transform.localPosition.y, -12f);

                m_Tab1.depth = 4;
                m_Tab2.depth = 4;
                m_Tab3.depth = 4;
                m_Tab4.depth = 7;

                m_TabLabel1.color = Color.white;
                m_TabLabel2.color = Color.white;
                m_TabLabel3.color = Color.white;
                m_TabLabel4.color = Color.black;

                m_NowPage = 4;
                break;
            // Any page outside 1 to 4, such as 0 or 5, is styled and stored as page 4, so Load
            // never shows a page past the fourth.
            default:
                m_Tab1.spriteName = "tab_down";
                m_Tab2.spriteName = "tab_down";
                m_Tab3.spriteName = "tab_down";
                m_Tab4.spriteName = "tab_up";

                m_Tab1.gameObject.transform.localPosition = new Vector3(m_Tab1.gameObject.transform.localPosition.x, m_Tab1.gameObject.transform.localPosition.y, -7f);
                m_Tab2.gameObject.transform.localPosition = new Vector3(m_Tab2.gameObject.transform.localPosition.x, m_Tab2.gameObject.transform.localPosition.y, -7f);
                m_Tab3.gameObject.transform.localPosition = new Vector3(m_Tab3.gameObject.transform.localPosition.x, m_Tab3.gameObject.transform.localPosition.y, -7f);
                m_Tab4.gameObject.transform.localPosition = new Vector3(m_Tab4.gameObject.transform.localPosition.x, m_Tab4.gameObject.transform.localPosition.y, -12f);

                m_Tab1.depth = 4;
                m_Tab2.depth = 4;
                m_Tab3.depth = 4;
                m_Tab4.depth = 7;

                m_TabLabel1.color = Color.white;
                m_TabLabel2.color = Color.white;
                m_TabLabel3.color = Color.white;
                m_TabLabel4.color = Color.black;

                m_NowPage = 4;
                break;
        }
    }

    /// <summary>
    /// The order matters because ChangeTab may clamp nPage, and Load must read the clamped
    /// m_NowPage.
    /// </summary>
    void ClickTab(int nPage)
    {
        ChangeTab(nPage);
        Load();
    }

    /// <summary>
    /// Takes the global MainScreenControll lock for the duration, so it returns without destroying
    /// while another holder has the lock set.
    /// </summary>
    void Back()
    {
        if (MainScreenControll.g_Lock == true)
        {
            return;
        }
        MainScreenControll.g_Lock = true;

        Resume();
        MainScreenControll.g_Lock = false;
        Destroy(gameObject);
    }

    /// <summary>
    /// Shows the award stored in m_MonthData by Load, using string 651 as the heading.
    /// </summary>
    public void OpenTodayAward()
    {
        if (m_MonthData == null)
        {
            return;
        }
        m_AwardName.text = TELRELIN.GameData._GAMEDATA_<uint,TELRELIN.GameData._STRINGDATA_>.GetData(651).pString;
        // Only one reward type is shown, chosen in this fixed order: reputation, money, point, AP,
        // experience, first item, first equipment.
        if (m_MonthData.Reputation > 0)
        {
            m_AwardDetail.text = string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(652).pString, m_MonthData.Reputation);
        }
        else if (m_MonthData.Money > 0)
        {
            m_AwardDetail.text = string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(653).pString, m_MonthData.Money);
        }
        else if (m_MonthData.Point > 0)
        {
            m_AwardDetail.text = string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(654).pString, m_MonthData.Point);
        }
        else if (m_MonthData.AP > 0)
        {
            m_AwardDetail.text = string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(655).pString, m_MonthData.AP);
        }
        else if (m_MonthData.Exp > 0)
        {
            m_AwardDetail.text = string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(656).pString, m_MonthData.Exp);
        }
        else if (m_MonthData.Item.Length >= 1)
        {
            _ITEMDATA_ itemData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(m_MonthData.Item[0]);
            if (itemData == null)
            {
                // A missing item entry returns early, leaving the heading updated but the previous
                // detail text in place.
                return;
            }
            m_AwardDetail.text = string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(657).pString, itemData.pName);
        }
        else if (m_MonthData.Equip.Length >= 1 && m_MonthData.EquipRank.Length >= 1)
        {
            // This branch needs both arrays non-empty because the text combines EquipRank[0] with
            // the name of Equip[0].
            _EQUIPDATA_ equipData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._EQUIPDATA_>.GetData(m_MonthData.Equip[0]);
            if (equipData == null)
            {
                return;
            }
            m_AwardDetail.text = string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(658).pString, m_MonthData.EquipRank[0], equipData.pName);
        }
    }

    
    void CloseTodayAward()
    {
    }

    /// <summary>
    /// Saves login awards first, so the packets are queued even though the object is destroyed
    /// immediately after.
    /// </summary>
    void Close(GameObject go)
    {
        SendKeepLoginAward();
        Destroy(gameObject);
    }

    /// <summary>
    /// Handles a slot click by showing that day's heading and one reward line, using the same
    /// priority order as OpenTodayAward but with strings 659 to 665.
    /// </summary>
    void AwardClick(uint AwardID)
    {
        _MONTHDATA_ monthData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._MONTHDATA_>.GetData(AwardID);
        if (monthData == null)
        {
            return;
        }

        // Every slot is deselected first.
        for (int i = 0; i < m_AllAwardSet.Length; i++)
        {
            m_AllAwardSet[i].ShowSelect(false);
        }

        // Turns the award id into a day number: 205 gives 5, and 115 gives -85 + 100 = 15.
        int nAwardDay = (int)AwardID;
        nAwardDay -= 200;
        if (nAwardDay < 0)
        {
            nAwardDay += 100;
        }

        m_AwardName.text = string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(659).pString, nAwardDay);
       
        if (monthData.Reputation > 0)
        {
            m_AwardDetail.text = string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(660).pString, monthData.Reputation);
        }
        else if (monthData.Money > 0)
        {
            m_AwardDetail.text = string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(661).pString, monthData.Money);
        }
        else if (monthData.Point > 0)
        {
            m_AwardDetail.text = string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(662).pString, monthData.Point);
        }
        else if (monthData.AP > 0)
        {
            m_AwardDetail.text = string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(663).pString, monthData.AP);
        }
        else if (monthData.Exp > 0)
        {
            m_AwardDetail.text = string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(664).pString, monthData.Exp);
        }
        else if (monthData.Item.Length >= 1)
        {
            _ITEMDATA_ itemData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(monthData.Item[0]);
            if (itemData == null)
            {
                return;
            }
            // Items show the bare name here, while ShowMonthEffect adds an x1 suffix.
            m_AwardDetail.text = itemData.pName;
        }
        else if (monthData.Equip.Length >= 1 && monthData.EquipRank.Length >= 1)
        {
            _EQUIPDATA_ equipData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._EQUIPDATA_>.GetData(monthData.Equip[0]);
            if (equipData == null)
            {
                return;
            }
            m_AwardDetail.text = string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(665).pString, monthData.EquipRank[0], equipData.pName);
        }
    }
   
    /// <summary>
    /// Builds one text from the day heading and the reward line, then shows it in a CommonAskWnd
    /// titled with string 4801; it is reached only through the slot callback hooked in Load.
    /// </summary>
    void ShowMonthEffect(uint m_AwardID)
    {
        _MONTHDATA_ monthData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._MONTHDATA_>.GetData(m_AwardID);
        if (monthData == null)
        {
            return;
        }

        int nAwardDay = (int)m_AwardID;
        nAwardDay -= 200;
        if (nAwardDay < 0)
        {
            nAwardDay += 100;
        }
        string str = string.Empty;
        str += string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(659).pString, nAwardDay);
        if (monthData.Reputation > 0)
        {
            str += string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(660).pString, monthData.Reputation);
        }
        else if (monthData.Money > 0)
        {
            str += string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(661).pString, monthData.Money);
        }
        else if (monthData.Point > 0)
        {
            str += string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(662).pString, monthData.Point);
        }
        else if (monthData.AP > 0)
        {
            str += string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(663).pString, monthData.AP);
        }
        else if (monthData.Exp > 0)
        {
            str += string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(664).pString, monthData.Exp);
        }
        else if (monthData.Item.Length >= 1)
        {
            _ITEMDATA_ itemData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._ITEMDATA_>.GetData(monthData.Item[0]);
            if (itemData != null)
            {
                // When the item or equipment lookup fails, the text is left with just the day
                // heading and the window still opens.
                str += (itemData.pName + "x1");
            }
        }
        else if (monthData.Equip.Length >= 1 && monthData.EquipRank.Length >= 1)
        {
            _EQUIPDATA_ equipData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._EQUIPDATA_>.GetData(monthData.Equip[0]);
            if (equipData != null)
            {
                str += string.Format(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(665).pString, monthData.EquipRank[0], equipData.pName);
            }
        }

        CommonAskWnd common = CommonAskWnd.CreateCommonAskWnd(TELRELIN.GameData._STRINGDATA_.GetString(4801), str,
                                OnCommonAskCompleted, null);
        // Removing the backdrop click handler stops taps outside the dialog from dismissing it.
        UIEventListener.Get(common.m_BlackMark.gameObject).onClick = null;
    }

    /// <summary>
    /// Returns true without doing anything else.
    /// </summary>
    private bool OnCommonAskCompleted()
    {
        
        return true;
    }

    /// <summary>
    /// Sends one C2M_SaveAward packet with cType 0 for every KeepLogin entry in m_GetAwards when
    /// the newest KeepLogin award did not finish on today's server date; it returns true in every
    /// case.
    /// </summary>
    public bool SendKeepLoginAward()
    {
        // Filters the player's awards by the FinType in their award table entry.
        var result = GData.PlayerParams.m_Awards.Values.ToList().FindAll(r => _GAMEDATA_<uint, _AWARDDATA_>.GetData(r.uAwardID).FinType == _AWARDDATA_.AwardFinType.KeepLogin);
        // Sorting newest first makes result[0] the latest finished KeepLogin award.
        result = result.OrderByDescending(r => r.lFinishTime).ToList();
        // 是否是隔天了
        if (result.Count > 0)
        {
            DateTime tFin = result[0].lFinishTime;
            // Building yyyyMMdd strings compares calendar days and ignores time of day, so a
            // finish late yesterday still differs from today.
            string strDate1 = tFin.Year.ToString("0000") + tFin.Month.ToString("00") + tFin.Day.ToString("00");
            string strDate2 = GData.ServerTime.Year.ToString("0000") + GData.ServerTime.Month.ToString("00") + GData.ServerTime.Day.ToString("00");
            if (strDate1 != strDate2)
            {
                // The packets come from m_GetAwards, not from the finished awards just checked, so
                // each matching entry there is sent.
                var temp = GData.PlayerParams.m_GetAwards.FindAll(r => r.FinType == _AWARDDATA_.AwardFinType.KeepLogin);
                foreach (var s in temp)
                {
                    C2M_SaveAward msg = new C2M_SaveAward();
                    msg.uAwardID = s.id;
                    msg.cType = 0;
                    MainScreenControll.g_Instance.PostPacket(msg);
                }
            }
        }
        else
        {
            // This placeholder never equals a formatted server date, so with no finished KeepLogin
            // award the packets are always sent.
            string strDate1 = "00000000";
            string strDate2 = GData.ServerTime.Year.ToString("0000") + GData.ServerTime.Month.ToString("00") + GData.ServerTime.Day.ToString("00");
            if (strDate1 != strDate2)
            {
                var temp = GData.PlayerParams.m_GetAwards.FindAll(r => r.FinType == _AWARDDATA_.AwardFinType.KeepLogin);
                foreach (var s in temp)
                {
                    C2M_SaveAward msg = new C2M_SaveAward();
                    msg.uAwardID = s.id;
                    msg.cType = 0;
                    MainScreenControll.g_Instance.PostPacket(msg);
                }
            }
        }
        
        return true;
    }

    /// <summary>
    /// Pops the dialog in by growing m_OtherObjs from a tenth of its size while fading its panel
    /// from transparent, one step per frame.
    /// </summary>
    IEnumerator ShowDialogEffect()
    {
        // Only x and y scale; z stays at 1.
        m_OtherObjs.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
        UIPanel panel = m_OtherObjs.GetComponent<UIPanel>();
        panel.alpha = 0;
        // Each step adds 0.1 to both alpha and scale, so the loop runs for roughly ten frames.
        while (panel.alpha < 1f)
        {
            m_OtherObjs.transform.localScale += new Vector3(0.1f, 0.1f, 0);
            panel.alpha += 0.1f;
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();

        // Snapping to exactly 1 removes any overshoot left by the per-frame scale steps.
        m_OtherObjs.transform.localScale = new Vector3(1f, 1f, 1f);

        yield break;
    }
}
