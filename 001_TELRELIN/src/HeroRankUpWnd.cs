/*
 * Runs a single window for raising a hero's rank. The player picks a hero through a SelectHero
 * list. SetData then fills before/after previews and base HP/ATK/DEF, building the "after" side
 * from a copy of the hero at level 1 and one rank higher. It also shows level and experience, the
 * required rank item with the owned count, the money cost, rank sprites and a 3D model. The
 * rank-up button runs CheckQualification, which depends on m_Itemlack set by ShopNeedItem, and
 * after a yes/no confirmation it posts C2M_RankUpHero. ResetData plays a timed effect and then
 * refreshes the window with the record it was given.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class HeroRankUpWnd : BaseWnd
{
    /// <summary>
    /// Assigned only by CreateHeroRankUpWnd, which returns it unchanged when already set; Open and
    /// Resume create or reactivate through it.
    /// </summary>
    public static HeroRankUpWnd g_Instance;

    public GameObject m_HeroSD = null;
    public HeroUnit m_HeroBefore = null;
    public HeroUnit m_HeroAfter = null;
    public UILabel m_BeforeHP = null;
    public UILabel m_BeforeATK = null;
    public UILabel m_BeforeDEF = null;
    public UILabel m_AfterHP = null;
    public UILabel m_AfterATK = null;
    public UILabel m_AfterDEF = null;

    public UILabel m_HeroLevel = null;
    public UILabel m_HeroEXP = null;
    public UILabel m_HeroName = null;
    public UILabel m_SkillName = null;
    public UILabel m_SkillComment = null;
    public UILabel m_NeedMoney = null;

    public UISprite[] Rank = null;
    public UILabel m_Next = null;
    public UISprite m_FeelBarL;
    public UISprite m_FeelBarLF;
    [HideInInspector]
    public HeroEquipAttach m_HeroEquipAttachObj = null;
    
    /// <summary>
    /// Stays null until SetData passes all of its lookups. OnRankUpBtn returns early while it is
    /// null, and ShopHeroExp and ShopNeedItem read it without checking.
    /// </summary>
    protected DB_HERO_DATA m_Hero = null;

    public GameObject m_BackBtn;
    public GameObject m_RankUpBtn;
    /// <summary>
    /// Only slot 1 is filled by ShopNeedItem; slots 0 and 2 are hidden there.
    /// </summary>
    public EquipUnit[] m_CostItem = new EquipUnit[3];
    public GameObject m_RankInfo;
    public GameObject m_ExpObj;
    public GameObject m_Rank;
    public UISprite m_Mark;

    protected SelectHero m_SelectHero = null;
    /// <summary>
    /// When true and no selector exists yet, the back button opens the hero selector instead of
    /// closing the window.
    /// </summary>
    public bool m_OpenSelect = true;
    /// <summary>
    /// Set by ShopNeedItem when the owned rank item count is below the requirement, cleared by Init
    /// and SetData, and read by CheckQualification.
    /// </summary>
    bool m_Itemlack = false;
    /// <summary>
    /// Written only for ranks 1 to 6 in ShopHeroExp; for any other rank it keeps its previous
    /// value.
    /// </summary>
    int m_BaseLevel = 0;

    protected override void Start()
    {
        base.Start();

        UIEventListener.Get(m_RankUpBtn).onClick = OnRankUpBtn;
        UIEventListener.Get(m_HeroSD).onClick = SelectMainHero;
    }

    /// <summary>
    /// The first press with no selector opens one and pushes this handler onto the back stack
    /// again, so a later back press returns here. Once m_SelectHero is set, or when m_OpenSelect is
    /// false, the press calls Back and destroys the window.
    /// </summary>
    public void OnBackBtn(GameObject obj)
    {
        if (m_SelectHero == null && m_OpenSelect)
        {
            m_SelectHero = SelectHero.Create(SelectHero.CreateType.HeroUpgrade, transform, new Vector3(0, 0, -1000), 1, (OrderObject.HeroOrderType)PlayerPrefs.GetInt("HeroOrder"));
            m_SelectHero.m_LastWnd = gameObject;
            m_SelectHero.OnClickItem += new System.Action<SelectHero, HeroUnit>(OnClickSelectHero);
            g_Instance.m_MainScreenControll.m_BackEvent.Push(new MainScreenControll.BackEvent(g_Instance.OnBackBtn));
        }
        else
        {
            Back();
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Creates the window through the factory or reactivates the hidden instance, then clears
    /// MainScreenControll.g_Lock; Resume below does the same.
    /// </summary>
    public override void Open()
    {
        if (g_Instance == null)
        {
            CreateHeroRankUpWnd();
        }
        else
        {
            if (g_Instance != null)
            {
                if (!g_Instance.gameObject.activeInHierarchy)
                    g_Instance.gameObject.SetActive(true);
            }
        }
        
        MainScreenControll.g_Lock = false;
    }

    public override void Resume()
    {
        if (g_Instance == null)
        {
            CreateHeroRankUpWnd();
        }
        else
        {
            if (g_Instance != null)
            {
                if (!g_Instance.gameObject.activeInHierarchy)
                    g_Instance.gameObject.SetActive(true);
            }
        }

        MainScreenControll.g_Lock = false;
    }

    /// <summary>
    /// Clears all labels and cost slots and resets m_Itemlack. The factory calls it once, and
    /// EffectMobllo calls it again just before SetData.
    /// </summary>
    protected override void Init()
    {
        base.Init();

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
        m_Next.text = string.Empty;
        m_Itemlack = false;
        for (int i = 0; i < m_CostItem.Length; i++)
        {
            m_CostItem[i].ResetData();
        }
    }

    /// <summary>
    /// Each click on the model opens a new selector and replaces the m_SelectHero reference.
    /// </summary>
    public void SelectMainHero(GameObject obj)
    {
        m_SelectHero = SelectHero.Create(SelectHero.CreateType.HeroUpgrade, transform, new Vector3(0, 0, -1000), 1 ,(OrderObject.HeroOrderType)PlayerPrefs.GetInt("HeroOrder"));
        m_SelectHero.m_LastWnd = gameObject;
        m_SelectHero.OnClickItem += new System.Action<SelectHero, HeroUnit>(OnClickSelectHero);
    }

    public void OnClickSelectHero(SelectHero obj, HeroUnit Hero)
    {
        DB_HERO_DATA hero = Hero.m_DBHeroData;

        if (hero == null)
            return;

        SetData(hero);
    }

    /// <summary>
    /// Returns without changes if the record is null or has no hero or skill entry. m_Itemlack is
    /// still cleared before the lookups, and m_Hero is assigned only after all of them succeed.
    /// </summary>
    public void SetData(DB_HERO_DATA hero)
    {
        if (hero == null)
            return;

        m_Itemlack = false;

        _HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(hero.heroID);

        if (heroData == null)
            return;

        _SKILLDATA_ skillData = _GAMEDATA_<uint, _SKILLDATA_>.GetData(heroData.uHeroSkill);

        if (skillData == null)
            return;

        m_Hero = hero;
 
        m_HeroName.text = heroData.pName;
        m_SkillName.text = skillData.pName;
        m_SkillComment.text = skillData.pDetail;


        m_HeroBefore.SetData(hero, false);

        // The returned array is read at indices 0, 1 and 2 as HP, ATK and DEF.
        int[] HeroBaseAttr = GData.PlayerParams.GetHeroBaseAttr(hero);

        m_BeforeHP.text = HeroBaseAttr[0].ToString();
        m_BeforeATK.text = HeroBaseAttr[1].ToString();
        m_BeforeDEF.text = HeroBaseAttr[2].ToString();

        // Only heroID, level 1 and rank + 1 are set, so a rank 2 hero is previewed as rank 3 at
        // level 1 with every other field left at its default.
        DB_HERO_DATA afterRankHero = new DB_HERO_DATA();
        afterRankHero.heroID = hero.heroID;
        afterRankHero.level = 1;
        afterRankHero.rank = (byte)(hero.rank + 1);

        m_HeroAfter.SetData(afterRankHero, false);

        int[] HeroBaseAttr2 = GData.PlayerParams.GetHeroBaseAttr(afterRankHero);

        m_AfterHP.text = HeroBaseAttr2[0].ToString();
        m_AfterATK.text = HeroBaseAttr2[1].ToString();
        m_AfterDEF.text = HeroBaseAttr2[2].ToString();

        // Both helpers read m_Hero, so they must run after it is assigned above.
        ShopHeroExp();
        ShopNeedItem();

        // Sprite i is shown when i < rank, matching the star rule on hero cards.
        for (int i = 0; i < Rank.Length; i++)
        {
            if(i < hero.rank)
                Rank[i].gameObject.SetActive(true);
            else
                Rank[i].gameObject.SetActive(false);
        }

        // The model from a previous selection is destroyed at once, so the window holds one model
        // at a time.
        if (m_HeroEquipAttachObj != null)
            DestroyImmediate(m_HeroEquipAttachObj.gameObject);
        m_HeroEquipAttachObj = HeroEquipAttach.CreateSD();
        // The hero's set equipment supplies the equip ID, element and unique ID that the model is
        // dressed with.
        DB_EQUIP_DATA setEquip = GData.PlayerParams.GetHeroSetEquip(m_Hero);
        m_HeroEquipAttachObj.AddHeroSDObj(m_Hero.heroID, setEquip.uEquipID, setEquip.cElement, setEquip.lUniqueID);
        m_HeroEquipAttachObj.SetStay();

        // The model is placed under m_HeroSD, offset 60 units down.
        GameMainObject.InitTransform(m_HeroSD.gameObject.transform, m_HeroEquipAttachObj.transform, new Vector3(0f, -60f, 0f));
        m_HeroEquipAttachObj.ChangeDirection(false);
    }

    /// <summary>
    /// Maps rank 1 to 6 to m_BaseLevel 10 times the rank, then fills the level, experience and
    /// remaining-experience labels and the bar.
    /// </summary>
    void ShopHeroExp()
    {
        float ExpNum = 0f;

        switch (m_Hero.rank)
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
        if (m_Hero.level == 80)
        {
            ExpNum = (float)m_Hero.exp / (float)_EXPDATA_.g_HeroExp.GetExp(80);
            // At level 80 the cap reads 80, progress is measured against GetExp(80), and the
            // remaining amount shows 0.
            m_HeroLevel.text = "LV. " + m_Hero.level + "/" + 80;
            m_HeroEXP.text = (int)m_Hero.exp + "/" + (int)_EXPDATA_.g_HeroExp.GetExp(80);
            m_Next.text = "0";
        }
        else
        {
            // The cap adds 5 per nExceed, so rank 2 with nExceed 1 gives 25.
            int level = m_BaseLevel + 5 * m_Hero.nExceed;
            ExpNum = (float)m_Hero.exp / (float)_EXPDATA_.g_HeroExp.GetExp(m_Hero.level + 1);
            m_HeroLevel.text = "LV. " + m_Hero.level + "/" + level;
            m_HeroEXP.text = (int)m_Hero.exp + "/" + (int)_EXPDATA_.g_HeroExp.GetExp(m_Hero.level + 1);
            // Remaining experience is the next level's requirement minus current exp, so needing
            // 500 and holding 320 shows "180".
            m_Next.text = ((int)_EXPDATA_.g_HeroExp.GetExp(m_Hero.level + 1) - (int)m_Hero.exp).ToString();
        }

        // The bar scales to 392 pixels, so a ratio of 0.25 gives 98. The inner part is 52 once the
        // outer width passes 71, otherwise the outer width minus 19; for example, 60 gives 41.
        m_FeelBarLF.width = (int)(ExpNum * 392);
        m_FeelBarL.width = m_FeelBarLF.width > 71 ? 52 : m_FeelBarLF.width - 19;
    }

    /// <summary>
    /// Finds the first owned item whose ItemData.id matches the rank item and shows it against the
    /// rank's required count, then sets the money label.
    /// </summary>
    void ShopNeedItem()
    {
        DB_ITEM_DATA dbData;
        _ITEMDATA_ iData;
        uint itemID = GetRankItemID(m_Hero.rank);
        dbData = GData.PlayerParams.m_Items.Values.FirstOrDefault(x => x.ItemData.id == itemID);

        m_CostItem[0].gameObject.SetActive(false);
        m_CostItem[2].gameObject.SetActive(false);

        iData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(itemID);
        m_CostItem[1].gameObject.SetActive(iData != null);
        // Without static item data, slot 1 stays hidden, only the money cost is shown and
        // m_Itemlack stays false.
        if (iData == null)
        {
            m_NeedMoney.text = GetUPRankNeedMoney(m_Hero.rank).ToString();
            return;
        }
        m_CostItem[1].m_EquipPic.atlas = GData.dataLoadManager.LoadAtlas(iData.pAtlas, false);
        m_CostItem[1].m_EquipPic.spriteName = iData.pSprite;
        m_CostItem[1].m_RankpPic.spriteName = "0111";

        // Owning none or fewer than required marks the slot and sets m_Itemlack. For example,
        // owning 3 of 5 shows "3/5" with the mark.
        if (dbData == null || dbData.Num == 0)
        {
            m_CostItem[1].m_Mark.SetActive(true);
            m_CostItem[1].m_Num.text = "0 / " + GetUPRankNeedItemNumber(m_Hero.rank).ToString();
            m_Itemlack = true;
        }
        else
        {
            m_CostItem[1].m_Num.text = dbData.Num.ToString() + "/" + GetUPRankNeedItemNumber(m_Hero.rank).ToString();
            m_CostItem[1].m_Mark.SetActive(false);
            if (dbData.Num < GetUPRankNeedItemNumber(m_Hero.rank))
            {
                m_CostItem[1].m_Mark.SetActive(true);
                m_Itemlack = true;
            }
        }

        // The handler is replaced on every call, so it always shows the current rank's itemID.
        UIEventListener.Get(m_CostItem[1].gameObject).onClick = delegate(GameObject go)
        {
            ShowDetail(itemID);
        };

        m_NeedMoney.text = GetUPRankNeedMoney(m_Hero.rank).ToString();
    }

    /// <summary>
    /// Loads the tip UI and places it under this window at z -200 for the given item; an unknown
    /// item shows nothing.
    /// </summary>
    void ShowDetail(uint itemID)
    {
        _ITEMDATA_ iData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(itemID);

        if (iData == null)
            return;

        DataTip tip = GData.dataLoadManager.LoadUI<DataTip>("THSGUIEx/MapWnd/DataTip", true);
        tip.transform.parent = transform;
        tip.transform.localPosition = new Vector3(0f, 0f, -200f);

        tip.SetDataTip(2, iData.pAtlas, iData.pSprite, iData.pName, null);
    }

    public void OnRankUpBtn(GameObject obj)
    {
        if (m_Hero == null)
            return;
        if (!CheckQualification())
            return;

        // The packet carries the hero's lUniqueID and is sent only if the player confirms the
        // dialog.
        CommonAskWnd.Func cfunc = () =>
        {
            C2M_RankUpHero packet = new C2M_RankUpHero();
            packet.lHeroUID = m_Hero.lUniqueID;
            MainScreenControll.g_Instance.PostPacket(packet);
            return true;
        };

        // String 3010 is formatted with the hero name and the money cost, and string 3009 is used
        // as the dialog title.
        string comment = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3010).pString, _GAMEDATA_<uint, _HERODATA_>.GetData(m_Hero.heroID).pName, GetUPRankNeedMoney(m_Hero.rank).ToString());
        CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3009).pString, comment, cfunc, null, true);
    }

    /// <summary>
    /// Checks, in order, that the level equals GetLevelLimit, the rank is not 6, items are
    /// sufficient and money is enough. The first failure shows its message and stops. The item
    /// check reflects the last ShopNeedItem run.
    /// </summary>
    bool CheckQualification()
    {
        if (m_Hero.level != m_Hero.GetLevelLimit())
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(540), null, null);
            return false;
        }
        if (m_Hero.rank == 6)
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(2519), null, null);
            return false;
        }
        if (m_Itemlack)
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(2515), null, null);
            return false;
        }
        if (GData.PlayerParams.m_lMoney < GetUPRankNeedMoney(m_Hero.rank))
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(451), null, null);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Ranks 1 to 5 map to item IDs 101 to 105, and any other rank returns 0.
    /// </summary>
    uint GetRankItemID(byte heroRank)
    {
        int itemID = 0;
        switch (heroRank)
        {
            case 1:
                itemID = 101;
                break;
            case 2:
                itemID = 102;
                break;
            case 3:
                itemID = 103;
                break;
            case 4:
                itemID = 104;
                break;
            case 5:
                itemID = 105;
                break;
        }
        return (uint)itemID;
    }

    /// <summary>
    /// Each rank reads its own game value record and a different field: rank 3 reads Val3 of record
    /// 15003. Ranks outside 1 to 5 return 0.
    /// </summary>
    int GetUPRankNeedItemNumber(byte heroRank)
    {
        switch (heroRank)
        {
            case 1:
                return _GAMEDATA_<uint, _GAMEVAL_>.GetData(15001).Val1;
            case 2:
                return _GAMEDATA_<uint, _GAMEVAL_>.GetData(15002).Val2;
            case 3:
                return _GAMEDATA_<uint, _GAMEVAL_>.GetData(15003).Val3;
            case 4:
                return _GAMEDATA_<uint, _GAMEVAL_>.GetData(15004).Val4;
            case 5:
                return _GAMEDATA_<uint, _GAMEVAL_>.GetData(15005).Val5;
        }
        return 0;
    }

    /// <summary>
    /// Every rank reads record 12005, choosing the field by rank, so rank 2 reads Val2. Ranks
    /// outside 1 to 5 cost 0.
    /// </summary>
    int GetUPRankNeedMoney(byte heroRank)
    {
        switch (heroRank)
        {
            case 1:
                return _GAMEDATA_<uint, _GAMEVAL_>.GetData(12005).Val1;
            case 2:
                return _GAMEDATA_<uint, _GAMEVAL_>.GetData(12005).Val2;
            case 3:
                return _GAMEDATA_<uint, _GAMEVAL_>.GetData(12005).Val3;
            case 4:
                return _GAMEDATA_<uint, _GAMEVAL_>.GetData(12005).Val4;
            case 5:
                return _GAMEDATA_<uint, _GAMEVAL_>.GetData(12005).Val5;
        }
        return 0;
    }

    public void ResetData(DB_HERO_DATA hero)
    {
        StartCoroutine(EffectMobllo(hero));
    }

    /// <summary>
    /// Returns any existing instance. Otherwise it runs the rank-hero tutorial check, loads the
    /// prefab at z -1000, stores the screen controller, pushes OnBackBtn onto the back stack, and
    /// calls Init.
    /// </summary>
    public static HeroRankUpWnd CreateHeroRankUpWnd()
    {
        if (g_Instance != null)
            return g_Instance;

        TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(TELRELIN.Network.Protocols.GameClient.GameServer.C2M_SendTutorFlag.TUTOR_FLAG.TUTOR_RANK_HERO));

        g_Instance = GData.dataLoadManager.LoadUI<HeroRankUpWnd>("THSGUIEx/HeroWnd/HeroRankUpWnd", true);
        g_Instance.transform.localPosition = new Vector3(g_Instance.transform.localPosition.x, g_Instance.transform.localPosition.y, -1000f);
        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        g_Instance.m_MainScreenControll.m_BackEvent.Push(new MainScreenControll.BackEvent(g_Instance.OnBackBtn));
        g_Instance.Init();

        return g_Instance;
    }

    /// <summary>
    /// Needs a selector already opened by SelectMainHero or OnBackBtn.
    /// </summary>
    public void Tutorial_HeroRankUpWnd_HeroClick()
    {
        m_SelectHero.TutorialClickOnItem();
    }

    /// <summary>
    /// Lowers four groups by 30 on z and shows a half-transparent mark. It then moves a flash from
    /// the cost slot through four points over 0.2, 0.1, 0.1 and 0.8 seconds, and refreshes the
    /// window with the new record. The offsets, mark and flash are undone only when the coroutine
    /// reaches its end.
    /// </summary>
    IEnumerator EffectMobllo(DB_HERO_DATA hero)
    {
        m_HeroSD.transform.localPosition -= new Vector3(0f, 0f, 30);
        m_RankInfo.transform.localPosition -= new Vector3(0f, 0f, 30);
        m_ExpObj.transform.localPosition -= new Vector3(0f, 0f, 30);
        m_Rank.transform.localPosition -= new Vector3(0f, 0f, 30);

        m_Mark.alpha = 0.5f;
        m_Mark.gameObject.SetActive(true);
       
        GameObject effect = SpecialEffect("Data/par/Sys_effect/sys_flash", m_CostItem[1].transform, new Vector3(0f, 0f, -300f));

        TweenPosition.Begin(effect, 0.2f, new Vector3(-269f, -6f, -300f));

        yield return new WaitForSeconds(0.2f);

        TweenPosition.Begin(effect, 0.1f, new Vector3(-180f, 130f, -300f));

        yield return new WaitForSeconds(0.1f);

        TweenPosition.Begin(effect, 0.1f, new Vector3(-119f, 150f, -300f));

        yield return new WaitForSeconds(0.1f);

        TweenPosition.Begin(effect, 0.8f, new Vector3(119f, 150f, -300f));

        // This waits 0.85 seconds for a 0.8-second tween, so the last move ends before the
        // refresh.
        yield return new WaitForSeconds(0.85f);

        Init();
        SetData(hero);

        // Both follow-up effects destroy themselves after 2 seconds, independent of this
        // coroutine.
        GameObject effectObj = SpecialEffect("Data/par/Skill/100061/100061buff2a", m_HeroSD.transform, new Vector3(0f, -65f, 0f));
        Destroy(effectObj, 2f);

        GameObject effectExp = SpecialEffect("Data/par/Sys_effect/sys_flash_lv", m_HeroEXP.gameObject.transform, new Vector3(-43f, 0f, -300f));
        Destroy(effectExp, 2f);

        yield return new WaitForSeconds(0.3f);

        m_HeroSD.transform.localPosition += new Vector3(0f, 0f, 30);
        m_RankInfo.transform.localPosition += new Vector3(0f, 0f, 30);
        m_ExpObj.transform.localPosition += new Vector3(0f, 0f, 30);
        m_Rank.transform.localPosition += new Vector3(0f, 0f, 30);
        m_Mark.gameObject.SetActive(false);
        Destroy(effect);

    }

    /// <summary>
    /// Instantiates the loaded prefab under trans at the given local offset, puts it on the "Main"
    /// layer and adds a render queue controller; the caller is responsible for destroying it.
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
