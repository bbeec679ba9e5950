/*
 * Shows the details of one owned piece of equipment: its names, skill, attack, defense, speed,
 * level and experience, rank stars and the hero wearing it. Create loads the single window,
 * registers OnBackBtn with the main screen's back events and clears the labels. SetData then fills
 * them from the equipment table, the player's attributes and either the exclusive or the general
 * experience table. Given a list, the window browses it with left and right arrows that call
 * SetData for the current index. The merge, rank-up, sell and hero buttons hand off to another
 * window by setting MainScreenControll's next window and action, then calling NextStep or Leave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class EquipDetailWnd : BaseWnd
{
	/// <summary>
	/// Single shared instance, which Create, Open and Resume reuse instead of loading another.
	/// </summary>
	public static EquipDetailWnd g_Instance = null;

    public GameObject m_BackBtn;
    public UILabel m_EquipName;

    public GameObject m_SkillCommonObj;
    public UILabel m_EquipSkillName;
    public UILabel m_EquipSkillComment;

    public GameObject m_EquipNameObj;
    public UILabel m_EquipName2;
    public UILabel m_EquipATK;
    public UILabel m_EquipDEF;
    public UILabel m_EquipSPD;
    public UILabel m_EquipComment;

    public HeroUnit m_HeroUnit;
    public UILabel m_EquipHeroName;

    public UILabel m_EquipLevel;
    public UILabel m_EquipEXP;
    public UILabel m_NextNum;
    public UISprite m_EquipEXPFill;

    /// <summary>
    /// The equipment currently shown. SetData sets it only after the item's table entry is found,
    /// and the buttons and Resume read it.
    /// </summary>
    [HideInInspector]
    public DB_EQUIP_DATA m_Equip;

    public EquipWnd m_EquipWnd;

    //일반, 진화탭
    public GameObject m_SelectEquipObj;
    public UISprite m_SelectEquipIcon;
    public UISprite m_SelectEquipRank;

    public GameObject m_SelectRankObj;
    public UISprite[] m_SelectRank;

    public GameObject m_ButtonObj;
    public GameObject m_MergeBtn;
    public GameObject m_RankUpBtn;
    public GameObject m_SellBtn;

    //tutorial(Equip wnd참조)
    [HideInInspector]
    public GameObject m_WndObj;

    /// <summary>
    /// Entries browsed with the arrows; m_EquipIndex picks which one is shown.
    /// </summary>
    private List<DB_EQUIP_DATA> m_DBEquipList = new List<DB_EQUIP_DATA>();
    private int m_EquipIndex=0;
    public GameObject m_LeftBtn;
    public GameObject m_RightBtn;

    /// <summary>
    /// Clears the labels as soon as the object wakes, before any data is set.
    /// </summary>
    void Awake()
    {
        Init();
    }

	// Use this for initialization
    protected override void Start()
    {
        // The back button stays hidden; OnBackBtn is reached through the back event registered in
        // Create.
        m_BackBtn.SetActive(false);

        //버튼 터치시 이벤트
        UIEventListener.Get(m_MergeBtn).onClick = OnMergeBtn;
        UIEventListener.Get(m_RankUpBtn).onClick = OnRankUpBtn;
        UIEventListener.Get(m_SellBtn).onClick = OnSellBtn;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Reactivates the window stored in m_WndObj when one was set, otherwise calls Back. Either
    /// way, this window is then destroyed.
    /// </summary>
    public void OnBackBtn(GameObject obj)
    {
        if (m_WndObj != null)
            m_WndObj.gameObject.SetActive(true);
        else
            Back();

        Destroy(gameObject);
    }

    /// <summary>
    /// Builds the window if none exists or reactivates a hidden one, then clears the main screen
    /// lock.
    /// </summary>
    public override void Open()
    {
        if (g_Instance == null)
        {
            Create();
        }
        else if (g_Instance != null && !g_Instance.gameObject.activeInHierarchy)
        {
            g_Instance.gameObject.SetActive(true);
        }
        MainScreenControll.g_Lock = false;
    }

    /// <summary>
    /// Works like Open, but a reactivated window also reloads its equipment from the player's
    /// current equips by unique ID, so changes made in the window it returned from are shown. If
    /// the item is no longer owned, the old data stays on screen.
    /// </summary>
    public override void Resume()
    {
        if (g_Instance == null)
        {
            Create();
        }
        else if (g_Instance != null && !g_Instance.gameObject.activeInHierarchy)
        {
            g_Instance.gameObject.SetActive(true);

            DB_EQUIP_DATA newdata;
            if (GData.PlayerParams.m_Equips.TryGetValue(g_Instance.m_Equip.lUniqueID, out newdata))
            {
                SetData(newdata);
            }
        }
        MainScreenControll.g_Lock = false;
    }

    /// <summary>
    /// Only empties text labels; icons, the experience bar, rank stars and the hero unit keep their
    /// values until SetData or UseEquipHero sets them.
    /// </summary>
    protected override void Init()
    {
        m_EquipName.text = string.Empty;
        m_EquipSkillName.text = string.Empty;
        m_EquipSkillComment.text = string.Empty;
        m_EquipName2.text = string.Empty;
        m_EquipATK.text = string.Empty;
        m_EquipDEF.text = string.Empty;
        m_EquipSPD.text = string.Empty;
        m_EquipComment.text = string.Empty;
        m_EquipHeroName.text = string.Empty;
        m_EquipLevel.text = string.Empty;
        m_EquipEXP.text = string.Empty;
        m_NextNum.text = string.Empty;
    }

    //장비 정보 설정
    public void SetData(DB_EQUIP_DATA equip)
    {
        // Because the labels are cleared first, a failed table lookup below leaves them blank
        // while m_Equip keeps the previous item.
        Init();

        _EQUIPDATA_ equipData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(equip.uEquipID);
        if (equipData == null)
            return;
        m_Equip = equip;

        m_EquipName.text = equipData.pName;
        m_EquipName2.text = equipData.pName;

        m_SelectEquipIcon.atlas = GData.dataLoadManager.LoadAtlas("Data/ICON/Equip1/Equip1");
        m_SelectEquipIcon.spriteName = equipData.pSprite;
        m_SelectEquipRank.spriteName = GData.PlayerParams.GetEquipRankSprite(equip.cRank);

        _SKILLDATA_ skillData = _GAMEDATA_<uint, _SKILLDATA_>.GetData(equipData.uEquipSkill);
        if (skillData != null)
        {
            m_EquipSkillName.text = skillData.pName;
            m_EquipSkillComment.text = skillData.pDetail;
        }

        int[] attr = new int[2];
        // GetEquipAttr supplies attack at index 0 and defense at index 1; speed comes straight
        // from the equipment table.
        attr = GData.PlayerParams.GetEquipAttr(equip);

        m_EquipATK.text = attr[0].ToString();
        m_EquipDEF.text = attr[1].ToString();
        m_EquipSPD.text = equipData.fAttackSpeed.ToString();
        m_EquipComment.text = equipData.pComment;

        UseEquipHero(equip);

        // Equipment with a nonzero exclusive hero levels on the exclusive experience table, and
        // all other equipment on the general one. Both branches otherwise format the text the same
        // way.
        if (equipData.uExclusiveHero != 0)
        {
            long maxLevel = GData.PlayerParams.GetEquipMaxLevel(equip);
            // The remaining amount is nextExp minus lExp. For example, 120 exp against a
            // next-level value of 300 shows 120/300 and 180 remaining.
            long nextExp = TELRELIN.GameData._EXPDATA_.g_ExclusiveEquipExp.GetExp(equip.cLevel + 1);

            m_EquipLevel.text = "LV." + equip.cLevel.ToString() + "/" + maxLevel;
            m_EquipEXP.text = ((int)equip.lExp).ToString() + "/" + nextExp;
            // For rates from 0 to 1 the bar fills from 0.2 to 1.0, so it never looks empty: a rate
            // of 0 fills 0.2, 0.5 fills 0.6 and 1 fills 1.0.
            m_EquipEXPFill.fillAmount = 0.2f + 0.8f * TELRELIN.GameData._EXPDATA_.g_ExclusiveEquipExp.GetExpRate(equip.cLevel, equip.lExp);
            m_NextNum.text = ((int)nextExp - (int)equip.lExp).ToString();
        }
        else
        {
            long maxLevel = GData.PlayerParams.GetEquipMaxLevel(equip);
            long nextExp = TELRELIN.GameData._EXPDATA_.g_GeneralEquipExp.GetExp(equip.cLevel + 1);

            m_EquipLevel.text = "LV." + equip.cLevel.ToString() + "/" + maxLevel;
            m_EquipEXP.text = ((int)equip.lExp).ToString() + "/" + nextExp;
            m_EquipEXPFill.fillAmount = 0.2f + 0.8f * TELRELIN.GameData._EXPDATA_.g_GeneralEquipExp.GetExpRate(equip.cLevel, equip.lExp);
            m_NextNum.text = ((int)nextExp - (int)equip.lExp).ToString();
        }

        // Lights the first cRank stars and hides the rest. With cRank 3 and five star sprites,
        // indices 0 to 2 show while 3 and 4 hide.
        for (int i = 0; i < m_SelectRank.Length; ++i)
        {
            if (i + 1 <= equip.cRank)
                m_SelectRank[i].gameObject.SetActive(true);
            else
                m_SelectRank[i].gameObject.SetActive(false);
        }
    }

    //합성 버튼
    public void OnMergeBtn(GameObject obj)
    {
        // When the flag check returns nonzero, the merge window opens as a new main window from
        // the main screen. Otherwise it opens as a sub window that already holds this equipment.
        if (GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.TF_FIFTH_TIME) != 0)
        {
            m_MainScreenControll.BackToMainScreen();
            m_MainScreenControll.m_NextWnd = EquipMergeWnd.CreateEquipMergeWnd();
            m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
            m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_MAIN_WND;
            // The new window stays hidden until the flow moves on, which happens through the
            // current main window's Leave, or through NextStep when there is none.
            m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);

            if (m_MainScreenControll.m_NowWnd != null)
                m_MainScreenControll.m_NowWnd.Leave();
            else
                m_MainScreenControll.NextStep();

            // Runs only if creating the merge window set its shared instance, and calls its main
            // equipment click handler with no sender.
            if (EquipMergeWnd.g_Instance != null)
                EquipMergeWnd.g_Instance.OnClickMainEquip(null);
        }
        else
        {
            EquipMergeWnd wnd = EquipMergeWnd.CreateEquipMergeWnd();
            wnd.SetData(m_Equip);
            wnd.m_OpenSelect = false;

            m_MainScreenControll.m_NextWnd = wnd;
            m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
            m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
            // Hiding this window and calling NextStep makes the prepared merge window the current
            // one.
            gameObject.SetActive(false);
            m_MainScreenControll.NextStep();
        }
    }

    //진화 버튼
    public void OnRankUpBtn(GameObject obj)
    {
        // Same two paths as OnMergeBtn, but with the rank-up window and a different tutorial flag.
        if (GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.TF_SIXTH_TIME) != 0)
        {
            m_MainScreenControll.BackToMainScreen();
            m_MainScreenControll.m_NextWnd = EquipRankUpWnd.CreateEquipRankUpWnd();
            m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
            m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_MAIN_WND;
            m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);

            if (m_MainScreenControll.m_NowWnd != null)
                m_MainScreenControll.m_NowWnd.Leave();
            else
                m_MainScreenControll.NextStep();

            if (EquipRankUpWnd.g_Instance != null)
                EquipRankUpWnd.g_Instance.OnClickMainEquip(null);
        }
        else
        {
            EquipRankUpWnd wnd = EquipRankUpWnd.CreateEquipRankUpWnd();
            wnd.SetData(m_Equip);
            wnd.m_OpenSelect = false;

            m_MainScreenControll.m_NextWnd = wnd;
            m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
            m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
            gameObject.SetActive(false);
            m_MainScreenControll.NextStep();
        }
    }

	//판매 버튼
    public void OnSellBtn(GameObject obj)
    {
        // On the flag path, the sell window opens as a new main window. Otherwise an equipped item
        // is refused with a popup, and an unequipped one opens the sell window with this item
        // selected.
        if (GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.TF_BACK_EQUIPMENT_MAIN) != 0)
        {
            m_MainScreenControll.BackToMainScreen();
            m_MainScreenControll.m_NextWnd = EquipSellWnd.CreateEquipSelldWnd();
            m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
            m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_MAIN_WND;
            m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);

            if (m_MainScreenControll.m_NowWnd != null)
                m_MainScreenControll.m_NowWnd.Leave();
            else
                m_MainScreenControll.NextStep();
        }
        else
        {
            // Any hero whose equipped unique ID matches this item blocks the sale.
            var heroEquip = GData.PlayerParams.m_Heros.Values.FirstOrDefault(r => r.lEquipUID == m_Equip.lUniqueID);

            if(heroEquip != null)
            {
                CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString, TELRELIN.GameData._STRINGDATA_.GetString(2831), null, null, true);
            }
            else
            {
                EquipSellWnd wnd = EquipSellWnd.CreateEquipSelldWnd();

                m_MainScreenControll.m_NextWnd = wnd;

                m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;

                // Preselects the listed unit with the same unique id, so this exact copy of the
                // item is chosen.
                EquipUnit equipUnit = wnd.m_EquipUnitList.Find(r => r.m_DBEquipData.lUniqueID == m_Equip.lUniqueID);

                // If the item is missing from the sell list, nothing is preselected and the window
                // still opens.
                if (equipUnit != null)
                    equipUnit.OnClick();

                m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
                gameObject.SetActive(false);
                m_MainScreenControll.NextStep();
            }
        }
    }
    //장비 목록 정보
    public void OpenEquipListInfo(List<DB_EQUIP_DATA> dbEquipList)
    {
        // An empty list leaves the window unchanged.
        if (dbEquipList.Count == 0)
            return;
        // With more than one entry, the left arrow is hidden and the right one shown; a single
        // entry leaves the arrows as they were.
        if(dbEquipList.Count>1)
        {
            m_LeftBtn.SetActive(false);
            m_RightBtn.SetActive(true);
        }
        m_DBEquipList = dbEquipList;
        SetData(m_DBEquipList.ElementAtOrDefault(m_EquipIndex));
    }

    /// <summary>
    /// 장비 목록 정보 변경(양 옆으로 Swipe)
    /// </summary>
    public void ChangeEquipListInfo(GameObject obj = null)
    {
        // Any other sender, including the default null, keeps the index and only refreshes the
        // arrows and the display.
        if (obj == m_LeftBtn)
            m_EquipIndex--;
        if (obj == m_RightBtn)
            m_EquipIndex++;

        // Arrows follow the index. With 3 entries, index 0 shows only right, index 1 shows both
        // and index 2 shows only left.
        m_LeftBtn.SetActive(m_EquipIndex > 0);
            m_RightBtn.SetActive(m_EquipIndex < m_DBEquipList.Count - 1);
        if (m_EquipIndex < m_DBEquipList.Count)
        {
            SetData(m_DBEquipList.ElementAtOrDefault(m_EquipIndex));
        }
    }

    //장착한 영웅
    public void UseEquipHero(DB_EQUIP_DATA dbEquip)
    {
        // The hero slot is reset and its click handler cleared first, so a null equipment leaves
        // an empty slot that does nothing when clicked.
        m_HeroUnit.ResetData();
        m_HeroUnit.m_Job.spriteName = string.Empty;
        UIEventListener.Get(m_HeroUnit.gameObject).onClick = null;

        if (dbEquip == null)
            return;

        // Takes the first hero whose equipped unique ID matches this equipment.
        DB_HERO_DATA dbHero = GData.PlayerParams.m_Heros.Values.FirstOrDefault(x => x.lEquipUID == dbEquip.lUniqueID);
        // With no wearer, the slot's click opens hero selection for this item. With a wearer, it
        // shows that hero and opens its equipment screen.
        if (dbHero == null)
        {
            //착용하고 있는 영웅이 없음 - 착용을 해야한다
            UIEventListener.Get(m_HeroUnit.gameObject).onClick = go => OnHeroButton(dbEquip);
        }
        else
        {
            //착용 하고 있는 영웅정보 셋팅 - 변경을 해야한다
            m_HeroUnit.SetData(dbHero);
            m_HeroUnit.m_HeroPic.gameObject.SetActive(true);

            m_HeroUnit.HeroJobSprite(dbHero);

            UIEventListener.Get(m_HeroUnit.gameObject).onClick = go => OnHeroButton(dbHero);
        }
    }

    //착용하고 있는 영웅
    public void OnHeroButton(DB_HERO_DATA dbHeroData)
    {
        //영웅 장비 화면으로 보낸다
        HeroEquipWnd wnd = HeroEquipWnd.CreateHeroEquipWnd();
        // Focuses the hero equipment window on the wearer, then replaces this window through the
        // same next-window hand-off the other buttons use.
        wnd.SetMainHero(dbHeroData);
        wnd.m_OpenSelect = false;

        m_MainScreenControll.m_NextWnd = wnd;
        m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        gameObject.SetActive(false);
        m_MainScreenControll.NextStep();
    }

    //착용할 영웅 선택
    public void OnHeroButton(DB_EQUIP_DATA dbEquipData)
    {
        // Without a table entry nothing opens, since the formula mapping below needs it.
        _EQUIPDATA_ equipData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(dbEquipData.uEquipID);
        if (equipData == null)
            return;

        //영웅 장비 화면으로 보낸다
        HeroEquipWnd heroEquipWindow = HeroEquipWnd.CreateHeroEquipWnd();
        heroEquipWindow.m_OpenSelect = false;

        m_MainScreenControll.m_NextWnd = heroEquipWindow;
        m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        gameObject.SetActive(false);
        m_MainScreenControll.NextStep();

        //영웅 광클 버튼 설정
        OrderObject.HeroOrderType orderType = OrderObject.HeroOrderType.None;
        // Grow-up formulas map in pairs to one hero order type, for example both range formulas to
        // Caster. A formula not listed leaves the type as None.
        switch ((_EQUIPDATA_.GrowUpFormula)equipData.cGrowUpFormula)
        {
            case _EQUIPDATA_.GrowUpFormula.FORMULA_BALANCED: orderType = OrderObject.HeroOrderType.Saber; break;
            case _EQUIPDATA_.GrowUpFormula.FORMULA_ATTACK: orderType = OrderObject.HeroOrderType.Saber; break;
            case _EQUIPDATA_.GrowUpFormula.FORMULA_FAST: orderType = OrderObject.HeroOrderType.Rider; break;
            case _EQUIPDATA_.GrowUpFormula.FORMULA_FASTCONCENTRATION: orderType = OrderObject.HeroOrderType.Rider; break;
            case _EQUIPDATA_.GrowUpFormula.FORMULA_RANGE: orderType = OrderObject.HeroOrderType.Caster; break;
            case _EQUIPDATA_.GrowUpFormula.FORMULA_RANGECONCENTRATION: orderType = OrderObject.HeroOrderType.Caster; break;
            case _EQUIPDATA_.GrowUpFormula.FORMULA_HEAL: orderType = OrderObject.HeroOrderType.Priest; break;
            case _EQUIPDATA_.GrowUpFormula.FORMULA_HEALCONCENTRATION: orderType = OrderObject.HeroOrderType.Priest; break;
            case _EQUIPDATA_.GrowUpFormula.FORMULA_SUPPORT: orderType = OrderObject.HeroOrderType.Pope; break;
            case _EQUIPDATA_.GrowUpFormula.FORMULA_SUPPORTCONCENTRATION: orderType = OrderObject.HeroOrderType.Pope; break;
            case _EQUIPDATA_.GrowUpFormula.FORMULA_ATTACKBALANCED1: orderType = OrderObject.HeroOrderType.Archer; break;
            case _EQUIPDATA_.GrowUpFormula.FORMULA_ATTACKBALANCED2: orderType = OrderObject.HeroOrderType.Archer; break;
        }
        heroEquipWindow.SelectMainHero(orderType);

        SelectHero selectHero = heroEquipWindow.m_SelectHero;

        // Adds to each listed hero's click callback, so picking any hero also clicks the unit for
        // this equipment in the window's list when it is present. Because += is used, callbacks
        // already there still run.
        foreach (HeroUnit hero in selectHero.m_HeroUnitList)
        {
            hero.m_ClickFunc += delegate(HeroUnit heroUnit)
                {
                    EquipUnit equipUnit = heroEquipWindow.m_EquipUnitList.Find(data => data.m_DBEquipData == dbEquipData);

                    if (equipUnit != null)
                        heroEquipWindow.ClickOnItem(equipUnit);
                };
        }
    }

    /// <summary>
    /// Returns the existing instance unless CanRepeat is true; in that case a new window is loaded
    /// and replaces g_Instance.
    /// </summary>
    public static EquipDetailWnd Create(bool CanRepeat = false)
    {
        if (g_Instance != null && !CanRepeat)
            return g_Instance;

        g_Instance = GData.dataLoadManager.LoadUI<EquipDetailWnd>("CalraRio/EquipWnd/EquipDetailWnd");
        // Sets z to -1000 and keeps the loaded x and y.
        g_Instance.transform.localPosition = new Vector3(g_Instance.transform.localPosition.x, g_Instance.transform.localPosition.y, -1000);

        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        // Registers OnBackBtn with the main screen's back events, so a back action closes this
        // window.
        g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);

        g_Instance.Init();

        return g_Instance;
    }
}
