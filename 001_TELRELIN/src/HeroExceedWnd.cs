/*
 * Drives the hero exceed window. The player picks a hero from a SelectHero list. SetData then
 * fills in the level cap and base stats before and after an exceed, the required materials and the
 * gold cost. The exceed button checks those requirements, asks for confirmation and sends a
 * level-limit-up packet. CreateHeroExceedWnd keeps one instance in g_Instance and pushes OnBackBtn
 * onto the main screen's back stack. SetData stores m_Hero, m_BaseLevel and m_Itemlack for
 * CheckQualification to read, and ResetData plays a material animation before clearing and
 * refilling the window.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class HeroExceedWnd : BaseWnd
{
    /// <summary>
    /// The single live window, set by CreateHeroExceedWnd and read by Open, Resume and OnBackBtn to
    /// reuse or reach it.
    /// </summary>
    public static HeroExceedWnd g_Instance;
    public GameObject m_HeroSD;
    public UILabel m_BeforeHP;
    public UILabel m_BeforeATK;
    public UILabel m_BeforeDEF;
    public UILabel m_AfterHP;
    public UILabel m_AfterATK;
    public UILabel m_AfterDEF;
    public UILabel m_HeroLevel;
    public UILabel m_HeroEXP;
    public UILabel m_HeroName;
    public UILabel m_SkillName;
    public UILabel m_SkillComment;
    public UILabel m_NeedMoney;
    public UILabel m_Next;
    public UILabel m_HeroLevelBefore;
    public UILabel m_HeroLevelAfter;
    /// <summary>
    /// Slot i shows the i-th material row found by ExceedItemIcon and the i-th count from
    /// GetUPExceedNeedItemNumber.
    /// </summary>
    public EquipUnit[] m_CostItem = new EquipUnit[3];
    /// <summary>
    /// SetData shows the first hero.rank of these icons and hides the rest.
    /// </summary>
    public UISprite[] m_Rank;

    public GameObject m_BackBtn;
    public GameObject m_ExceedBtn;
    public GameObject m_ExpObj;
    public UISprite m_Mark;
    public UISprite m_FeelBarL;
    public UISprite m_FeelBarLF;

    protected DB_HERO_DATA m_Hero;
    protected SelectHero m_SelectHero;

    /// <summary>
    /// While true, the first back press opens the hero list instead of closing the window.
    /// </summary>
    public bool m_OpenSelect = true;
    /// <summary>
    /// Flash effects made by EffectMobllo, destroyed once every material flash has played.
    /// </summary>
    private List<GameObject> m_EffectObjList = new List<GameObject>();

    /// <summary>
    /// True when a needed material is missing or short. SetData sets it through ExceedItemIcon and
    /// CheckQualification reads it.
    /// </summary>
    private bool m_Itemlack;

    /// <summary>
    /// Level cap before any exceed: rank times 10 for ranks 1 to 6. Each exceed raises the cap by
    /// 5.
    /// </summary>
    private int m_BaseLevel;

    /// <summary>
    /// Hero model shown in m_HeroSD. SetData destroys the old one before building a new one.
    /// </summary>
    [HideInInspector] public HeroEquipAttach m_HeroEquipAttachObj;

    protected override void Start()
    {
        base.Start();
        UIEventListener.Get(m_ExceedBtn).onClick = OnExceedBtn;
        // Tapping the hero model opens the hero list, and the pick comes back through
        // OnClickSelectHero.
        UIEventListener.Get(m_HeroSD).onClick = SelectMainHero;
    }

    public void ResetData(DB_HERO_DATA hero)
    {
        // The coroutine calls Init and SetData only at its end, so the labels change after the
        // effects finish.
        StartCoroutine(EffectMobllo(hero));
    }

    protected override void Init()
    {
        base.Init();
        // Clears every label and material slot so nothing from an earlier hero stays visible. The
        // money label shows 0 rather than empty.
        m_BeforeHP.text = string.Empty;
        m_BeforeATK.text = string.Empty;
        m_BeforeDEF.text = string.Empty;
        m_AfterHP.text = string.Empty;
        m_AfterATK.text = string.Empty;
        m_AfterDEF.text = string.Empty;
        m_HeroLevel.text = string.Empty;
        m_HeroEXP.text = string.Empty;
        m_HeroName.text = string.Empty;
        m_SkillName.text = string.Empty;
        m_SkillComment.text = string.Empty;
        m_NeedMoney.text = "0";
        m_Itemlack = false;
        for (int i = 0; i < m_CostItem.Length; i++)
        {
            m_CostItem[i].ResetData();
        }
        m_HeroLevelBefore.text = string.Empty;
        m_HeroLevelAfter.text = string.Empty;
    }

    public void SetData(DB_HERO_DATA hero)
    {
        // A missing hero, hero row or skill row leaves the window unchanged, m_Hero included.
        if (null == hero)
        {
            return;
        }

        _HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(hero.heroID);
        if (null == heroData)
        {
            return;
        }

        var skillData = _GAMEDATA_<uint, _SKILLDATA_>.GetData(heroData.uHeroSkill);
        if (null == skillData)
        {
            return;
        }

        m_Hero = hero;

        m_HeroName.text = heroData.pName;
        m_SkillName.text = skillData.pName;
        m_SkillComment.text = skillData.pDetail;
        // Ranks outside 1 to 6 leave m_BaseLevel at its previous value.
        switch (hero.rank)
        {
            case 1:
                m_BaseLevel = 10;
                break;
            case 2:
                m_BaseLevel = 20;
                break;
            case 3:
                m_BaseLevel = 30;
                break;
            case 4:
                m_BaseLevel = 40;
                break;
            case 5:
                m_BaseLevel = 50;
                break;
            case 6:
                m_BaseLevel = 60;
                break;
        }
        // A temporary copy placed at the current cap, so the stats shown are those at the cap
        // rather than at the hero's real level. Example: rank 3 with nExceed 1 gives base 30 and
        // level 35.
        DB_HERO_DATA beforeHero = new DB_HERO_DATA();
        beforeHero.heroID = hero.heroID;
        beforeHero.rank = hero.rank;
        beforeHero.nExceed = hero.nExceed;
        beforeHero.level = (byte)(m_BaseLevel + 5 * hero.nExceed);
        int[] beforeAttr = GData.PlayerParams.GetHeroBaseAttr(beforeHero);
        m_BeforeHP.text = beforeAttr[0].ToString();
        m_BeforeATK.text = beforeAttr[1].ToString();
        m_BeforeDEF.text = beforeAttr[2].ToString();
        DB_HERO_DATA afterHero = new DB_HERO_DATA();
        afterHero.heroID = hero.heroID;
        afterHero.rank = hero.rank;
        afterHero.nExceed = hero.nExceed + 1;
        // From the fourth exceed on, the new cap is held at base plus 20. Example: rank 3 with
        // nExceed 1 shows LV.35 to LV.40. With nExceed 3 both branches give 50, and nExceed 4
        // would still give 50.
        if (hero.nExceed + 1 >= 4)
        {
            afterHero.level = (byte)(m_BaseLevel + 20);
        }
        else
        {
            afterHero.level = (byte)(m_BaseLevel + 5 * (hero.nExceed + 1));
        }
        m_HeroLevelBefore.text = "LV." + beforeHero.level;
        m_HeroLevelAfter.text = "LV." + afterHero.level;
        int[] afterAttr = GData.PlayerParams.GetHeroBaseAttr(afterHero);
        m_AfterHP.text = afterAttr[0].ToString();
        m_AfterATK.text = afterAttr[1].ToString();
        m_AfterDEF.text = afterAttr[2].ToString();

        if (null != m_HeroEquipAttachObj)
        {
            // DestroyImmediate removes the old model at once, before the new one is placed under
            // the same parent.
            DestroyImmediate(m_HeroEquipAttachObj.gameObject);
        }
        m_HeroEquipAttachObj = HeroEquipAttach.CreateSD();
        // The hero's set equipment dresses the model.
        DB_EQUIP_DATA equip = GData.PlayerParams.GetHeroSetEquip(m_Hero);
        m_HeroEquipAttachObj.AddHeroSDObj(m_Hero.heroID, equip.uEquipID, equip.cElement, equip.lUniqueID);
        m_HeroEquipAttachObj.SetStay();
        GameMainObject.InitTransform(m_HeroSD.gameObject.transform, m_HeroEquipAttachObj.transform, new Vector3(0f, -60, 0));

        // Example: a rank 3 hero with five icons shows icons 0 to 2 and hides 3 and 4.
        for (int rank = 0; rank < m_Rank.Length; rank++)
        {
            if (rank < hero.rank)
            {
                m_Rank[rank].gameObject.SetActive(true);
            }
            else
            {
                m_Rank[rank].gameObject.SetActive(false);
            }
        }

        ShopHeroExp();
        // m_Itemlack reflects the bag at selection time, not at the moment the button is pressed.
        m_Itemlack = ExceedItemIcon();
        m_NeedMoney.text = GetUPExceedNeedMoney(m_Hero.rank).ToString();
    }

    /// <summary>
    /// At level 80 the cap shown is 80, exp is compared with the level-80 entry and 0 remains.
    /// Otherwise exp is compared with the next level's entry, and the cap shown is m_BaseLevel plus
    /// 5 per exceed.
    /// </summary>
    private void ShopHeroExp()
    {
        float tf = 0;
        if (m_Hero.level == 80)
        {
            tf = m_Hero.exp / (float)_EXPDATA_.g_HeroExp.GetExp(80);
            m_HeroLevel.text = "LV. " + m_Hero.level + "/" + 80;
            m_HeroEXP.text = ((int)m_Hero.exp).ToString() + "/" + ((int)_EXPDATA_.g_HeroExp.GetExp(80)).ToString();
            m_Next.text = "0";
        }
        else
        {
            var height = m_BaseLevel + 5 * m_Hero.nExceed;

            tf = m_Hero.exp / (float)_EXPDATA_.g_HeroExp.GetExp(m_Hero.level + 1);
            m_HeroLevel.text = "LV. " + m_Hero.level + "/" + height;
            m_HeroEXP.text = ((int)m_Hero.exp).ToString() + "/" + ((int)_EXPDATA_.g_HeroExp.GetExp(m_Hero.level + 1)).ToString();
            m_Next.text = (((int)_EXPDATA_.g_HeroExp.GetExp(m_Hero.level + 1))-((int)m_Hero.exp)).ToString();
        }
        
        // The full bar is 392 wide. Example: 500 of 1000 exp gives 0.5 and a width of 196, and the
        // end piece is then 52. A width of 50 would give an end piece of 31, the width minus 19.
        m_FeelBarLF.width = (int)(tf * 392);
        m_FeelBarL.width = m_FeelBarLF.width > 71 ? 52 : m_FeelBarLF.width - 19;

    }
    public void SelectMainHero(GameObject obj)
    {
        // Sort order comes from the saved HeroOrder preference, cast to the sort enum.
        m_SelectHero = SelectHero.Create(SelectHero.CreateType.HeroExceed, transform, new Vector3(0, 0, -1000), 1, (OrderObject.HeroOrderType)PlayerPrefs.GetInt("HeroOrder"));
        m_SelectHero.m_LastWnd = gameObject;
        m_SelectHero.OnClickItem += OnClickSelectHero;
    }

    public void OnClickSelectHero(SelectHero obj, HeroUnit Hero)
    {
        DB_HERO_DATA db_hero_data = Hero.m_DBHeroData;
        if (null == db_hero_data)
        {
            return;
        }
        SetData(db_hero_data);
    }
    /// <summary>
    /// Fills the three material slots, lays them out by how many kinds are needed and hooks up
    /// tap-to-detail. Returns true when any needed material is short.
    /// </summary>
    private bool ExceedItemIcon()
    {
        bool bItemlack = false;
        var itemData = new List<_ITEMDATA_>();
        var gaizaoshi = _GAMEDATA_<uint, _ITEMDATA_>.GetData(201);
        var gaizaoshi_z = _GAMEDATA_<uint, _ITEMDATA_>.GetData(202);
        var gaizaoshi_j = _GAMEDATA_<uint, _ITEMDATA_>.GetData(203);
        List<int> listNumued = new List<int>();
        listNumued.Add(GetUPExceedNeedItemNumber(m_Hero.rank).ElementAtOrDefault(0));
        listNumued.Add(GetUPExceedNeedItemNumber(m_Hero.rank).ElementAtOrDefault(1));
        listNumued.Add(GetUPExceedNeedItemNumber(m_Hero.rank).ElementAtOrDefault(2));
        // Only rows that exist are added, so if one row is missing the later rows shift down a
        // slot.
        if (gaizaoshi != null)
        {
            itemData.Add(gaizaoshi);
        }
        if (gaizaoshi_z != null)
        {
            itemData.Add(gaizaoshi_z);
        }
        if (gaizaoshi_j != null)
        {
            itemData.Add(gaizaoshi_j);
        }

        List<DB_ITEM_DATA> bagItemData = new List<DB_ITEM_DATA>();
        // The bag list keeps a null for a missing item, so index i still matches the i-th item ID.
        var zhongji = GData.PlayerParams.m_Items.Values.FirstOrDefault(x => x.ItemID == 201);
        var gaoji = GData.PlayerParams.m_Items.Values.FirstOrDefault(x => x.ItemID == 202);
        var chaoji = GData.PlayerParams.m_Items.Values.FirstOrDefault(x => x.ItemID == 203);
        bagItemData.Add(zhongji);
        bagItemData.Add(gaoji);
        bagItemData.Add(chaoji);

        for (int i = 0; i < 3; i++)
        {
            m_CostItem[i].m_EquipPic.atlas = GData.dataLoadManager.LoadAtlas(itemData.ElementAtOrDefault(i).pAtlas);
            m_CostItem[i].m_EquipPic.spriteName = itemData.ElementAtOrDefault(i).pSprite;
            m_CostItem[i].m_RankpPic.spriteName = "0111";
            // An item absent from the bag grays its slot and shows 0 against the need. It counts
            // as a lack only when the need is non-zero.
            if (bagItemData.ElementAtOrDefault(i) == null || bagItemData.ElementAtOrDefault(i).Num == 0)
            {
                m_CostItem[i].m_EquipPic.color = Color.gray;
                m_CostItem[i].m_Num.text = "0 / " + listNumued[i];
                if (GetUPExceedNeedItemNumber(m_Hero.rank).ElementAtOrDefault(i) != 0)
                {
                    bItemlack = true;
                }

            }
            else
            {
                m_CostItem[i].m_Num.text = bagItemData[i].Num.ToString() + "/" + GetUPExceedNeedItemNumber(m_Hero.rank).ElementAtOrDefault(i);
                m_CostItem[i].m_EquipPic.color = Color.white;
                // Holding fewer than needed grays the slot and marks a lack. Example: 3 held
                // against 5 needed shows 3/5 in gray.
                if (bagItemData[i].Num < GetUPExceedNeedItemNumber(m_Hero.rank).ElementAtOrDefault(i))
                {
                    m_CostItem[i].m_EquipPic.color = Color.gray;
                    bItemlack = true;
                }

            }
        }
        #region 根据需求条配置                 
        // Slots are placed by how many leading counts are non-zero. Three go at x 42, 186 and 329,
        // two are centred at 109 and 253, and one sits at 186. Any other pattern keeps the slots'
        // current active state and positions.
        if (listNumued[0] != 0 && listNumued[1] != 0 && listNumued[2]!=0)
        {
            m_CostItem[2].gameObject.SetActive(true);
            m_CostItem[1].gameObject.SetActive(true);
            m_CostItem[0].gameObject.SetActive(true);
            m_CostItem[2].transform.localPosition = new Vector3(329, -93, -10);
            m_CostItem[1].transform.localPosition = new Vector3(186, -93, -10);
            m_CostItem[0].transform.localPosition = new Vector3(42, -93, -10);
        }
        else if (listNumued[0] != 0 && listNumued[1] != 0 && listNumued[2] == 0)
        {

            m_CostItem[2].gameObject.SetActive(false);
            m_CostItem[1].gameObject.SetActive(true);
            m_CostItem[0].gameObject.SetActive(true);
            m_CostItem[1].transform.localPosition = new Vector3(253, -93, -10);
            m_CostItem[0].transform.localPosition = new Vector3(109, -93, -10);

        }
        else if (listNumued[0] != 0 && listNumued[1] == 0 && listNumued[2] == 0)
        {

            m_CostItem[2].gameObject.SetActive(false);
            m_CostItem[1].gameObject.SetActive(false);
            m_CostItem[0].gameObject.SetActive(true);
            m_CostItem[0].transform.localPosition = new Vector3(186, -93, -10);
        }
        #endregion
        // Each tap handler opens the item tip for the row shown in that slot.
        if (itemData.ElementAtOrDefault(0) != null)
        {
            UIEventListener.Get(m_CostItem[0].gameObject).onClick = (x) => { ShowDetail(itemData[0].id); };
        }
        if (itemData.ElementAtOrDefault(1) != null)
        {
            UIEventListener.Get(m_CostItem[1].gameObject).onClick = (x) => { ShowDetail(itemData[1].id); };
        }
        if (itemData.ElementAtOrDefault(2) != null)
        {
            UIEventListener.Get(m_CostItem[2].gameObject).onClick = (x) => { ShowDetail(itemData[2].id); };
        }
        return bItemlack;
    }
    /// <summary>
    /// Maps ranks 1 to 6 to a value-table key and returns its first three values as the counts for
    /// the three materials. Any other rank, or a missing row, gives an empty list, which callers
    /// read as 0 through ElementAtOrDefault.
    /// </summary>
    private List<int> GetUPExceedNeedItemNumber(byte rank)
    {
        List<int> itemNum = new List<int>();
        uint pNum = 0;
        switch (rank)
        {
            case 1:
                pNum = 14001;
                break;
            case 2:
                pNum = 14002;
                break;
            case 3:
                pNum = 14003;
                break;
            case 4:
                pNum = 14004;
                break;
            case 5:
                pNum = 14005;
                break;
            case 6:
                pNum = 14006;
                break;
            default:
                pNum = 0;
                break;
        }
        _GAMEVAL_ needItemData = _GAMEDATA_<uint, _GAMEVAL_>.GetData(pNum);
        if (null != needItemData)
        {
            itemNum.Add(needItemData.Val1);
            itemNum.Add(needItemData.Val2);
            itemNum.Add(needItemData.Val3);
        }
        return itemNum;
    }

    /// <summary>
    /// Gold for one exceed: ranks 1 to 6 read Val1 to Val6 of a single value-table row, and any
    /// other rank costs 0.
    /// </summary>
    private int GetUPExceedNeedMoney(byte rank)
    {
        switch (rank)
        {
            case 1:
                return _GAMEDATA_<uint, _GAMEVAL_>.GetData(12006).Val1;
            case 2:
                return _GAMEDATA_<uint, _GAMEVAL_>.GetData(12006).Val2;
            case 3:
                return _GAMEDATA_<uint, _GAMEVAL_>.GetData(12006).Val3;
            case 4:
                return _GAMEDATA_<uint, _GAMEVAL_>.GetData(12006).Val4;
            case 5:
                return _GAMEDATA_<uint, _GAMEVAL_>.GetData(12006).Val5;
            case 6:
                return _GAMEDATA_<uint, _GAMEVAL_>.GetData(12006).Val6;
        }
        return 0;
    }

    /// <summary>
    /// If no hero list is open and m_OpenSelect is set, this opens the list and pushes itself onto
    /// the back stack again, so the next back press returns here. Otherwise it calls Back and
    /// destroys the window.
    /// </summary>
    public void OnBackBtn(GameObject obj)
    {

        if (null == m_SelectHero && m_OpenSelect)
        {
            m_SelectHero = SelectHero.Create(SelectHero.CreateType.HeroExceed, transform, new Vector3(0, 0, -1000), 1, (OrderObject.HeroOrderType)PlayerPrefs.GetInt("HeroOrder"));
            m_SelectHero.m_LastWnd = gameObject;
            m_SelectHero.OnClickItem += OnClickSelectHero;
            g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
        }
        else
        {
            Back();
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Creates the single instance, or reactivates it if hidden, then clears the main screen lock.
    /// Resume does the same.
    /// </summary>
    public override void Open()
    {
        if (g_Instance == null)
        {
            CreateHeroExceedWnd();
        }
        else if (g_Instance != null && g_Instance.gameObject.activeInHierarchy == false)
        {
            g_Instance.gameObject.SetActive(true);
        }
        MainScreenControll.g_Lock = false;
    }

    public override void Resume()
    {
        if (g_Instance == null)
        {
            CreateHeroExceedWnd();
        }
        else if (g_Instance != null && g_Instance.gameObject.activeInHierarchy == false)
        {
            g_Instance.gameObject.SetActive(true);
        }
        MainScreenControll.g_Lock = false;
    }

    /// <summary>
    /// After the checks pass, a yes/no window shows the hero name and cost. Only OK sends the
    /// packet, which carries the hero's unique ID.
    /// </summary>
    public void OnExceedBtn(GameObject obj)
    {
        if (null == m_Hero)
        {
            return;
        }
        if (!CheckQualification())
        {
            return;
        }
        CommonAskWnd.Func OnOk = () =>
        {
            C2M_HeroLevelLimitUp obj2 = new C2M_HeroLevelLimitUp();
            obj2.lHeroUID = m_Hero.lUniqueID;
            MainScreenControll.g_Instance.PostPacket(obj2);
            return true;
        };

        string msg = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3015).pString, _GAMEDATA_<uint, _HERODATA_>.GetData(m_Hero.heroID).pName, GetUPExceedNeedMoney(m_Hero.rank).ToString());
        CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3009).pString, msg, OnOk, null, true);
    }

    /// <summary>
    /// Checks run in this order and stop at the first failure with its own message: level below the
    /// current cap, four exceeds already done, material lack from the last SetData, then gold.
    /// Example: rank 2 with nExceed 1 needs level 25 or more.
    /// </summary>
    private bool CheckQualification()
    {
        if (m_Hero.level < (m_BaseLevel + 5 * m_Hero.nExceed))
        {
            // 等级条件不足提示
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(540));
            return false;
        }

        if (m_Hero.nExceed >= 4)
        {
            // 英雄已达到最高繁殖次数 
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(2518));
            return false;
        }

        if (m_Itemlack)
        {
            //材料不足
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(2517));
            return false;
        }

        if (GData.PlayerParams.m_lMoney < GetUPExceedNeedMoney(m_Hero.rank))
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(451));
            return false;
        }
        return true;
    }
    /// <summary>
    /// Unknown IDs are ignored. Otherwise a tip is loaded, parented to this window at z -200 and
    /// filled with the item's icon and name.
    /// </summary>
    private void ShowDetail(uint itemID)
    {
        var item = _GAMEDATA_<uint, _ITEMDATA_>.GetData(itemID);
        if (null == item) return;
        var BG = GData.dataLoadManager.LoadUI<DataTip>("THSGUIEx/MapWnd/DataTip", true);
        BG.transform.parent = transform;
        BG.transform.localPosition = new Vector3(0, 0, -200);
        BG.SetDataTip(2, item.pAtlas, item.pSprite, item.pName);
    }
    /// <summary>
    /// Returns the existing window if there is one. Otherwise it runs the tutorial check, loads the
    /// prefab at z -1000, registers OnBackBtn and clears the labels. No hero is set until one is
    /// picked.
    /// </summary>
    public static HeroExceedWnd CreateHeroExceedWnd()
    {
        if (g_Instance != null)
        {
            return g_Instance;
        }
        TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.TUTOR_FLAG_HERO_EXCEED));
        g_Instance = GData.dataLoadManager.LoadUI<HeroExceedWnd>("THSGUIEx/HeroWnd/HeroExceedWnd");
        g_Instance.transform.localPosition = new Vector3(g_Instance.transform.localPosition.x,
            g_Instance.transform.localPosition.y,
            -1000);
        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
        g_Instance.Init();
        return g_Instance;
    }

    public void Tutorial_HeroExceedWnd_HeroClick()
    {
        // Needs the hero list to be open first, since m_SelectHero is used directly.
        m_SelectHero.TutorialClickOnItem();
    }
    /// <summary>
    /// Shifts the active slots, the model and the exp block by 100 in z and shows m_Mark at half
    /// alpha. It then sends one flash per active slot toward the model, each 0.35 s apart, a little
    /// longer than the 0.3 s move. Afterwards it destroys the flashes, plays two effects removed
    /// after 2 s, undoes the shift, hides the mark and refills the window.
    /// </summary>
    IEnumerator EffectMobllo(DB_HERO_DATA hero)
    {
        
        foreach (EquipUnit tar in m_CostItem)
        {
            if(tar.gameObject.activeSelf)
                tar.transform.localPosition -= new Vector3(0f, 0f, 100);
        }
        m_HeroSD.transform.localPosition -= new Vector3(0f, 0f, 100);
        m_ExpObj.transform.localPosition -= new Vector3(0f, 0f, 100);
        m_Mark.alpha = 0.5f;
        m_Mark.gameObject.SetActive(true);
        Vector3 posSD = new Vector3(0, 123, -300);
        float pos = m_HeroSD.transform.position.x;
        foreach (EquipUnit tar in m_CostItem)
        {
            if (tar.gameObject.activeSelf)
            {
                // x is the world-space gap from the slot to the model. It is added to the target
                // so the flash ends at the model's x.
                float x = pos - tar.transform.position.x;
                GameObject effect = SpecialEffect("Data/par/Sys_effect/sys_flash", tar.transform, new Vector3(0, 0, -300));
                TweenPosition.Begin(effect, 0.3f, posSD + new Vector3(x, 0, 0));
                m_EffectObjList.Add(effect);
                yield return new WaitForSeconds(0.35f);
            }
        }
        foreach (GameObject tar in m_EffectObjList)
        {
            Destroy(tar);
        }
        GameObject effectObj = SpecialEffect("Data/par/Skill/100061/100061buff2a", m_HeroSD.transform, new Vector3(0, -65, -300));
        Destroy(effectObj, 2f);
        GameObject effectExp = SpecialEffect("Data/par/Sys_effect/sys_flash_lv", m_HeroEXP.gameObject.transform, new Vector3(-43, 0, 0));
        Destroy(effectExp, 2f);
        foreach (EquipUnit tar in m_CostItem)
        {
            if (tar.gameObject.activeSelf)
                tar.transform.localPosition += new Vector3(0f, 0f, 100);
        }
        m_HeroSD.transform.localPosition += new Vector3(0f, 0f, 100);
        m_ExpObj.transform.localPosition += new Vector3(0f, 0f, 100);
        m_Mark.alpha = 0.5f;
        m_Mark.gameObject.SetActive(false);
        Init();
        SetData(hero);
    }
    /// <summary>
    /// Instantiates the loaded effect prefab under trans at the given offset, puts it on the Main
    /// layer and adds a render queue controller.
    /// </summary>
    GameObject SpecialEffect(string effectName, Transform trans, Vector3 mobile)
    {
        GameObject effect = Instantiate(GData.dataLoadManager.LoadObject(effectName)) as GameObject;
        GameMainObject.InitTransform(trans, effect.transform, mobile);
        NGUITools.SetLayer(effect, LayerMask.NameToLayer("Main"));
        RenderQueueController.AddRenderQueueController(effect);
        return effect;
    }
}
