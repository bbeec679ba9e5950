/*
 * Shows one hero's details in three tabbed panels: stats and equipment, skills, and combo
 * partners. The data comes from the player's hero and equipment records and from static game
 * tables. setHeroData fills only the panels that are active in the hierarchy, so OnClickMark
 * switches panels first and then calls it again. The window is a singleton held in g_Instance;
 * CreateHeroDetailWnd also pushes OnBackBtn onto the main screen controller's back stack. The
 * equipment, rank-up and exceed buttons hide this window and hand the next window to
 * MainScreenControll, while OpenHeroListInfo and ChangeHeroListInfo step through a list of heroes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class HeroDetailWnd : BaseWnd
{
 
    /// <summary>
    /// Set by both create methods; Open, Resume and GYMBackAction act on this reference rather than
    /// on `this`.
    /// </summary>
    public static HeroDetailWnd g_Instance = null;

    public GameObject m_DetailObj = null;
    public GameObject m_SkillObj = null;
    public GameObject m_ComboObj = null;

    /// <summary>
    /// Tab buttons: index 0 shows m_DetailObj, 1 shows m_SkillObj and 2 shows m_ComboObj.
    /// m_MarkLabelS holds their labels in the same order.
    /// </summary>
    public GameObject[] m_MarkS = new GameObject[3];
    public UILabel[] m_MarkLabelS = new UILabel[3];

    public HeroInfo m_MainHeroInfo = null;

    public GameObject m_GYMBtn = null;
    public GameObject m_RankUpBtn = null;
    public GameObject m_ExceedBtn = null;

    public UILabel m_MainHeroJob = null;
    public UILabel m_MainHeroEquip = null;
    public UILabel m_HeroHP = null;
    public UILabel m_HeroATK = null;
    public UILabel m_HeroDEF = null;
    public UILabel m_HeroSPD = null;
    public UILabel m_HeroRange = null;
    public UILabel m_HeroAddHP = null;
    public UILabel m_HeroAddATK = null;
    public UILabel m_HeroAddDEF = null;
    public UILabel m_HeroAddSPD = null;
    public UISprite m_Leader = null;

    /// <summary>
    /// Both Init and setHeroData only switch these off.
    /// </summary>
    public GameObject[] m_RangeSprite = new GameObject[8];

    public UILabel m_HeroEquipName = null;
    public UILabel m_HeroEquipSkillComment = null;
    public EquipUnit m_HeroEquipUnit = null;
    public GameObject m_HeroSmallSD = null;
    /// <summary>
    /// Small preview model of the hero with its equipment. setHeroData destroys the previous one
    /// before building a new one under m_HeroSmallSD.
    /// </summary>
    [HideInInspector]
    public HeroEquipAttach m_SmallHeroEquipAttachObj = null;

    /// <summary>
    /// Index 0 is the hero's active skill and index 1 its passive skill. setHeroData skips any of
    /// these three arrays whose length is not exactly 2.
    /// </summary>
    public EquipUnit[] m_SkillUnit = null;
    public UILabel[] m_SkillName = null;
    public UILabel[] m_SkillComment = null;

    /// <summary>
    /// One name per combo slot; SetComboHero ignores slot indices of 3 or more.
    /// </summary>
    public UILabel[] m_ComboHeroName = null;
    public UILabel m_ComboComment = null;

    /// <summary>
    /// m_HeroSD holds the anchors for partner models, and a slot's index is the clicked object's
    /// position in m_HeroClick.
    /// </summary>
    public GameObject[] m_HeroSD = null;
    public GameObject[] m_HeroClick = null;
    public GameObject m_SelectFrame = null;

    public GameObject m_BackBtn = null;

    /// <summary>
    /// Hero currently shown. It is set only after the hero and its table row are found, and Resume
    /// looks it up again by unique ID.
    /// </summary>
    protected DB_HERO_DATA m_Hero = null;
    /// <summary>
    /// Window that OnBackBtn reactivates when no m_BackAction is set.
    /// </summary>
    [HideInInspector]
    public GameObject m_WndObj;
    /// <summary>
    /// When set, it takes precedence over m_WndObj and Back().
    /// </summary>
    [HideInInspector]
    public System.Action m_BackAction;
    /// <summary>
    /// Browse list and current position. m_HeroIndex starts at 0 and is not reset when
    /// OpenHeroListInfo receives a new list.
    /// </summary>
    List<DB_HERO_DATA> m_DBHeroList = new List<DB_HERO_DATA>();
    int m_HeroIndex = 0;

    public GameObject m_LeftBtn = null;
    public GameObject m_RightBtn = null;
	public GameObject m_InfoBtn = null;
    /// <summary>The idle window whose relife table decides which heroes get the info button; no
    /// window of this client opens one, so it stays null.</summary>
    [HideInInspector] public IdleWnd m_IdleWnd;
    /// <summary>
    /// Holds only the relife table, keyed by hero unique ID cast to int.
    /// </summary>
    public class IdleWnd { public Dictionary<int, DB_HERO_DATA> m_RelifeDic = new Dictionary<int, DB_HERO_DATA>(); }
    /// <summary>
    /// Loaded in Start; it is the fallback atlas for the active skill icon and the atlas for the
    /// passive icon.
    /// </summary>
    private UIAtlas atlas1 = null;
    /// <summary>
    /// Blanks every label as soon as the object wakes, before any hero data arrives.
    /// </summary>
    private void Awake()
    {
        Init();
    }

    /// <summary>
    /// Loads the shared atlas and wires the tab, training, rank-up, exceed and partner-slot clicks.
    /// The equipment unit and info button get their handlers in setHeroData instead.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        atlas1 = GData.dataLoadManager.LoadAtlas("Atlas/Atlas1", false);
        foreach (GameObject mark in m_MarkS)
        {
            UIEventListener.Get(mark).onClick = OnClickMark;
        }
        UIEventListener.Get(m_GYMBtn).onClick = OnGYMBtn;
        UIEventListener.Get(m_RankUpBtn).onClick = OnRankUpBtn;
        UIEventListener.Get(m_ExceedBtn).onClick = OnExceedBtn;
        foreach (GameObject hero in m_HeroClick)
        {
            UIEventListener.Get(hero).onClick = OnHeroClick;
        }
    }

    /// <summary>
    /// Picks one return path: the callback first, else reactivate m_WndObj, else Back(). Whichever
    /// path runs, this window's object is destroyed afterwards.
    /// </summary>
    public void OnBackBtn(GameObject obj)
    {
        if (m_BackAction != null)
        {
            m_BackAction();
        }
        else
        {
            if (m_WndObj != null)
            {
                m_WndObj.gameObject.SetActive(true);
                // The message goes only to the MakeHeroWnd singleton when it is the return target,
                // so no other window receives BackFromHeroDetail.
                if (MakeHeroWnd.g_Instance && MakeHeroWnd.g_Instance.gameObject == m_WndObj)
                {
                    m_WndObj.SendMessage("BackFromHeroDetail");
                }
            }
            else
            {
                Back();
            }
        }

        // Unity's overloaded equality makes a destroyed g_Instance compare equal to null, so the
        // next Open or CreateHeroDetailWnd builds a fresh window.
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Creates the window if there is none, or reactivates a hidden one. In both cases it clears
    /// MainScreenControll.g_Lock.
    /// </summary>
    public override void Open()
    {

		if (g_Instance == null)
        {
			CreateHeroDetailWnd ();
        }
        else if (g_Instance != null && g_Instance.gameObject.activeInHierarchy == false)
        {
            g_Instance.gameObject.SetActive(true);
        }
        MainScreenControll.g_Lock = false;
    }

    /// <summary>
    /// Same as Open, except a reactivated window also redraws from the player's current hero table,
    /// so changes made while it was hidden appear.
    /// </summary>
    public override void Resume()
    {
        if (g_Instance == null)
        {
			CreateHeroDetailWnd ();
        }
        else if (g_Instance != null && g_Instance.gameObject.activeInHierarchy == false)
        {
            g_Instance.gameObject.SetActive(true);

			DB_HERO_DATA data;
			// The entry in m_Heros is shown instead of the old m_Hero object. If the hero is no
			// longer listed, the previous display stays.
			if (GData.PlayerParams.m_Heros.TryGetValue(g_Instance.m_Hero.lUniqueID,out data))
			{
				setHeroData (data);
			}
        }
        MainScreenControll.g_Lock = false;
    }

    /// <summary>
    /// Opens the equipment window for the current hero. The order matters: set m_NextWnd, parent it
    /// under the controller, set LOAD_NEXT_WND, hide this window, and only then call NextStep so
    /// the controller sees the prepared window.
    /// </summary>
    public void OnEquipBtn(GameObject obj)
    {
        HeroEquipWnd wnd = HeroEquipWnd.CreateHeroEquipWnd();
        wnd.SetMainHero(m_Hero);
        wnd.m_OpenSelect = false;

        this.m_MainScreenControll.m_NextWnd = wnd;
        this.m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
        this.m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        this.gameObject.SetActive(false);
        this.m_MainScreenControll.NextStep();
    }

    /// <summary>
    /// The training window gets GYMBackAction as its return callback. This window is hidden, not
    /// destroyed, so it can come back unchanged.
    /// </summary>
    public void OnGYMBtn(GameObject obj)
    {
        GYMWnd.Create(GYMBackAction);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Does nothing if the singleton was destroyed in the meantime.
    /// </summary>
    void GYMBackAction()
    {
        if (g_Instance != null)
        {
            g_Instance.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// When the tutorial flag check returns nonzero, the controller goes back to the main screen
    /// and opens rank-up itself without this hero. Otherwise a rank-up window preloaded with m_Hero
    /// is handed over the same way OnEquipBtn does it.
    /// </summary>
    public void OnRankUpBtn(GameObject obj)
    {
        if (GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.RNAKUP_TUTOR_OVER) != 0)
        {
            m_MainScreenControll.BackToMainScreen(null);
            m_MainScreenControll.OpenHeroRankUpWnd();
            return;
        }
        HeroRankUpWnd wnd = HeroRankUpWnd.CreateHeroRankUpWnd();
        wnd.SetData(m_Hero);
        wnd.m_OpenSelect = false;

        this.m_MainScreenControll.m_NextWnd = wnd;
        this.m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
        this.m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        this.gameObject.SetActive(false);
        this.m_MainScreenControll.NextStep();
    }

    /// <summary>
    /// Same branching as OnRankUpBtn, using the exceed tutorial flag and the exceed window.
    /// </summary>
    public void OnExceedBtn(GameObject obj)
    {
        if (GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.EXCEED_TUTOR_OVER) != 0)
        {
            m_MainScreenControll.BackToMainScreen(null);
            m_MainScreenControll.OpenHeroExceedWnd();
            return;
        }
        HeroExceedWnd wnd = HeroExceedWnd.CreateHeroExceedWnd();
        wnd.SetData(m_Hero);
        wnd.m_OpenSelect = false;

        this.m_MainScreenControll.m_NextWnd = wnd;
        this.m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
        this.m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        this.gameObject.SetActive(false);
        this.m_MainScreenControll.NextStep();
    }

    /// <summary>
    /// First resets all three tabs to the unselected look (sprite "0008", z -3, scale 1, white
    /// label) and hides every panel. Then it raises the clicked tab (sprite "0007", z -4, scale
    /// 1.2, black label) and shows its panel. The final setHeroData fills the newly visible panel,
    /// because it skips hidden ones. A click matching no tab leaves every panel hidden.
    /// </summary>
    public void OnClickMark(GameObject obj)
    {
        foreach (GameObject mark in m_MarkS)
        {
            Vector3 pos = mark.transform.localPosition;
            mark.GetComponent<UISprite>().spriteName = "0008";
            mark.transform.localPosition = new Vector3(pos.x, pos.y, -3);
            mark.transform.localScale = Vector3.one;
        }
        foreach (UILabel label in m_MarkLabelS)
        {
            label.color = Color.white;
        }
        m_DetailObj.SetActive(false);
        m_SkillObj.SetActive(false);
        m_ComboObj.SetActive(false);
        if (obj == m_MarkS[0])
        {
            Vector3 pos = m_MarkS[0].transform.localPosition;
            m_MarkS[0].transform.localPosition = new Vector3(pos.x, pos.y, -4);
            m_MarkS[0].GetComponent<UISprite>().spriteName = "0007";
            m_MarkS[0].transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
            m_MarkLabelS[0].color = Color.black;
            m_DetailObj.SetActive(true);
        }
        if (obj == m_MarkS[1])
        {
            Vector3 pos = m_MarkS[1].transform.localPosition;
            m_MarkS[1].transform.localPosition = new Vector3(pos.x, pos.y, -4);
            m_MarkS[1].GetComponent<UISprite>().spriteName = "0007";
            m_MarkS[1].transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
            m_MarkLabelS[1].color = Color.black;
            m_SkillObj.SetActive(true);
        }
        if (obj == m_MarkS[2])
        {
            Vector3 pos = m_MarkS[2].transform.localPosition;
            m_MarkS[2].transform.localPosition = new Vector3(pos.x, pos.y, -4);
            m_MarkS[2].GetComponent<UISprite>().spriteName = "0007";
            m_MarkS[2].transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
            m_MarkLabelS[2].color = Color.black;
            m_ComboObj.SetActive(true);
        }
        setHeroData(m_Hero);
    }

    /// <summary>
    /// Selected combo slot; every combo refresh resets it to 0.
    /// </summary>
    int m_SelectRelateHero = 0;
    /// <summary>
    /// The slot index is the clicked object's position in m_HeroClick.
    /// </summary>
    void OnHeroClick(GameObject obj)
    {
        int index = Array.IndexOf(m_HeroClick, obj);
        if (index >= m_HeroClick.Count())
        {
            return;
        }
        m_SelectRelateHero = index;
        SetRelateHero();
    }

    /// <summary>
    /// Resolves the slot's partner hero ID, then uses m_RelateData to map that ID to a passive
    /// skill ID and shows that skill's explanation. A miss at any step leaves the comment empty.
    /// </summary>
    void SetRelateHero()
    {
        string comment = string.Empty;
        uint heroXID = 0;
        if (m_ComboHerosIndex.TryGetValue(m_SelectRelateHero, out heroXID))
        {
            if (m_RelateData != null)
            {
                uint passive = 0;
                if (m_RelateData.TryGetValue(heroXID, out passive))
                {
                    _PASSIVESKILLDATA_ passiveData = _PASSIVESKILLDATA_.GetData(passive);
                    if (passiveData != null)
                    {
                        comment = passiveData.sExplanation;
                    }
                    else
                    {
                        comment = string.Empty;
                    }
                }
                else
                {
                    comment = string.Empty;
                }
            }
            else
            {
                comment = string.Empty;
            }
        }
        else
        {
            comment = string.Empty;
        }
        m_ComboComment.text = comment;

        // The frame steps 216 units per slot, so slot 0 sits at x = -82 and slot 2 at -82 + 432 =
        // 350.
        m_SelectFrame.transform.localPosition = new Vector3(-82 + m_SelectRelateHero * 216, -25, -25);
    }

    /// <summary>
    /// Blanks every label and hides the range sprites. setHeroData also falls back to this for a
    /// null hero or a missing table row, so the window shows empty fields instead of another hero's
    /// values.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        m_MainHeroJob.text = string.Empty;
        m_MainHeroEquip.text = string.Empty;
        m_HeroHP.text = string.Empty;
        m_HeroATK.text = string.Empty;
        m_HeroDEF.text = string.Empty;
        m_HeroSPD.text = string.Empty;
        m_HeroRange.text = string.Empty;
        m_HeroAddHP.text = string.Empty;
        m_HeroAddATK.text = string.Empty;
        m_HeroAddDEF.text = string.Empty;
        m_HeroAddSPD.text = string.Empty;
        for (int i = 0; i < m_RangeSprite.Length; i++)
        {
            m_RangeSprite[i].SetActive(false);
        }
        m_HeroEquipName.text = string.Empty;
        m_HeroEquipSkillComment.text = string.Empty;
        for (int i = 0; i < m_SkillName.Length; i++)
        {
            m_SkillName[i].text = string.Empty;
        }
        for (int i = 0; i < m_SkillComment.Length; i++)
        {
            m_SkillComment[i].text = string.Empty;
        }
        for (int i = 0; i < m_ComboHeroName.Length; i++)
        {
            m_ComboHeroName[i].text = string.Empty;
        }
        m_ComboComment.text = string.Empty;
    }


    /// <summary>
    /// Browse mode; an empty list is ignored. With more than one hero, the left arrow is hidden and
    /// the right one shown; with one hero, the arrows keep their current state. The training,
    /// rank-up and exceed buttons are hidden while browsing.
    /// </summary>
    public void OpenHeroListInfo(List<DB_HERO_DATA> dbHeroList)
    {
        if (dbHeroList.Count == 0)
        {
            return;
        }
        if (dbHeroList.Count > 1)
        {
            m_LeftBtn.SetActive(false);
            m_RightBtn.SetActive(true);
        }
        m_GYMBtn.SetActive(false);
        m_RankUpBtn.SetActive(false);
        m_ExceedBtn.SetActive(false);

        m_DBHeroList = dbHeroList;

        // ElementAtOrDefault returns null when m_HeroIndex is past the end, which setHeroData
        // turns into an Init.
        setHeroData(m_DBHeroList.ElementAtOrDefault(m_HeroIndex));
    }

    /// <summary>
    /// Moves the index according to which arrow was passed; a null argument only re-evaluates the
    /// arrows and redraws.
    /// </summary>
    public void ChangeHeroListInfo(GameObject obj = null)
    {
        if (obj == m_LeftBtn)
        {
            m_HeroIndex--;
        }
        if (obj == m_RightBtn)
        {
            m_HeroIndex++;
        }

        // Example with 3 heroes: at index 1 both arrows show, and at index 2 only the left one
        // does.
        m_LeftBtn.SetActive(m_HeroIndex > 0);
        m_RightBtn.SetActive(m_HeroIndex < m_DBHeroList.Count - 1);

        if (m_HeroIndex < m_DBHeroList.Count)
        {
            setHeroData(m_DBHeroList.ElementAtOrDefault(m_HeroIndex));
        }        
    }

	/// <summary>
	/// Replaces any open comment window, gives it this hero and this window as its return target,
	/// then hides this window.
	/// </summary>
	public void OpenHeroComment(GameObject obj)
	{
		if(HeroComment.g_Instance != null)
		{
			Destroy(HeroComment.g_Instance.gameObject);
		}
		HeroComment.Create();
		HeroComment.g_Instance.SetData(m_Hero);
		HeroComment.g_Instance.m_LastWnd=this.gameObject;
		this.gameObject.SetActive(false);
	}

    /// <summary>
    /// Looks up the hero's table row and equipped item, then fills whichever of the three panels
    /// are active.
    /// </summary>
    public void setHeroData(DB_HERO_DATA hero)
    {
        if (hero == null)
        {
            Init();
            return;
        }

        _HERODATA_ heroData = _HERODATA_.GetData(hero.heroID);
        if (heroData == null)
        {
            Init();
            return;
        }
        m_Hero = hero;
        DB_EQUIP_DATA equipDBData;
        // If the hero's equipment UID is not in m_Equips, equipData stays this fresh instance and
        // its default fields are displayed. Only an equipped item missing from the equip table
        // aborts to Init.
        _EQUIPDATA_ equipData = new _EQUIPDATA_();
        GData.PlayerParams.m_Equips.TryGetValue(hero.lEquipUID, out equipDBData);
        if (equipDBData != null)
        {
            equipData = _EQUIPDATA_.GetData(equipDBData.uEquipID);
            if (equipData == null)
            {
                Init();
                return;
            }
        }
		m_MainHeroInfo.SetData(hero);
		// The unique ID is cast to int to match the relife table's key type. The info handler is
		// assigned only for heroes listed there.
		if(m_IdleWnd!=null && m_IdleWnd.m_RelifeDic.ContainsKey((int)hero.lUniqueID))
		{
        	UIEventListener.Get(m_InfoBtn).onClick = OpenHeroComment;
        }
        int[] attributeAry = new int[3];

        // The returned array replaces the one allocated above; indices 0, 1 and 2 are shown as HP,
        // ATK and DEF.
        attributeAry = GData.PlayerParams.GetHeroBaseAttr(hero);
        if (m_DetailObj.activeInHierarchy == true)
        {
            m_MainHeroJob.text = heroData.GetProfessionTypeString();
            m_MainHeroEquip.text = equipData == null ? string.Empty : equipData.pName;
            m_HeroHP.text = attributeAry[0].ToString();
            m_HeroATK.text = attributeAry[1].ToString();
            m_HeroDEF.text = attributeAry[2].ToString();
            m_HeroSPD.text = heroData.iMoveSpeed.ToString();
            m_HeroRange.text = equipData == null ? string.Empty : equipData.iAttackRange.ToString();
            m_HeroAddHP.text = string.Empty;
            m_HeroAddATK.text = string.Empty;
            m_HeroAddDEF.text = string.Empty;
            m_HeroAddSPD.text = string.Empty;
            // Equipment bonuses use NGUI colour markup: index 0 goes to ATK and index 1 to DEF. A
            // bonus of 12 becomes "[00D473]+12[-]" and -5 becomes "[D40000]-5[-]". The HP and SPD
            // bonus labels stay blank.
            if (equipDBData != null)
            {
                int[] equipAttr = GData.PlayerParams.GetEquipAttr(equipDBData);
                if (equipAttr[0] >= 0)
                {
                    m_HeroAddATK.text = "[00D473]+" + equipAttr[0] + "[-]";
                }
                else
                {
                    m_HeroAddATK.text = "[D40000]" + equipAttr[0] + "[-]";
                }
                if (equipAttr[1] >= 0)
                {
                    m_HeroAddDEF.text = "[00D473]+" + equipAttr[1] + "[-]";
                }
                else
                {
                    m_HeroAddDEF.text = "[D40000]" + equipAttr[1] + "[-]";
                }
            }
            for (int i = 0; i < m_RangeSprite.Length; i++)
            {
                m_RangeSprite[i].SetActive(false);
            }

            m_HeroEquipName.text = equipData == null ? string.Empty : equipData.pName;
            m_HeroEquipSkillComment.text = string.Empty;
            if (equipData != null)
            {
                m_HeroEquipUnit.SetData(equipDBData);
                UIEventListener.Get(m_HeroEquipUnit.gameObject).onClick = OnEquipBtn;
                _SKILLDATA_ skillData = _SKILLDATA_.GetData(equipData.uEquipSkill);
                if (skillData != null)
                {
                    m_HeroEquipSkillComment.text = skillData.pDetail;
                }
            }
            // DestroyImmediate removes the old preview at once, before the new one is parented
            // under m_HeroSmallSD in the same frame.
            if (m_SmallHeroEquipAttachObj != null)
            {
                DestroyImmediate (m_SmallHeroEquipAttachObj.gameObject);
            }
            m_SmallHeroEquipAttachObj = HeroEquipAttach.CreateSD();
            // The preview uses the equipment returned by GetHeroSetEquip, not equipDBData, then
            // reskins the model by the hero ID string.
            DB_EQUIP_DATA m_EquipData = GData.PlayerParams.GetHeroSetEquip(m_Hero);
            m_SmallHeroEquipAttachObj.AddHeroSDObj(m_Hero.heroID,m_EquipData.uEquipID, m_EquipData.cElement,m_EquipData.lUniqueID);
            m_SmallHeroEquipAttachObj.SetStay();
            m_SmallHeroEquipAttachObj.transform.parent = m_HeroSmallSD.gameObject.transform;
            m_SmallHeroEquipAttachObj.transform.localScale = Vector3.one;
            m_SmallHeroEquipAttachObj.transform.localPosition = Vector3.zero;
            TELRELIN.GameData._SKIN_.ChangeSKIN(m_SmallHeroEquipAttachObj.gameObject,hero.heroID.ToString());
        }
        // The active skill icon uses its own atlas and the passive icon uses atlas1 with sprite
        // "Skill_" plus cCondition. Missing skill data falls back to sprite "0112" and empty text.
        if (m_SkillObj.activeInHierarchy == true)
        {
            _SKILLDATA_ heroSkillData = _SKILLDATA_.GetData(heroData.uHeroSkill);
            _PASSIVESKILLDATA_ heroPassiveData = _PASSIVESKILLDATA_.GetData(heroData.uHeroBuff);
            if (m_SkillUnit.Length == 2)
            {
                m_SkillUnit[0].m_EquipPic.atlas = heroSkillData == null ? atlas1 : GData.dataLoadManager.LoadAtlas(heroSkillData.pAtlas);
                m_SkillUnit[0].m_EquipPic.spriteName = heroSkillData == null ? "0112" : heroSkillData.pSprite;
                m_SkillUnit[1].m_EquipPic.atlas = atlas1;
                m_SkillUnit[1].m_EquipPic.spriteName = heroPassiveData == null ? "0112" : "Skill_" + heroPassiveData.cCondition;
            }
            if (m_SkillName.Length == 2)
            {
                m_SkillName[0].text = heroSkillData == null ? string.Empty : heroSkillData.pName;
                m_SkillName[1].text = heroPassiveData == null ? string.Empty : heroPassiveData.pName;
            }
            if (m_SkillComment.Length == 2)
            {
                m_SkillComment[0].text = heroSkillData == null ? string.Empty : heroSkillData.pDetail;
                m_SkillComment[1].text = heroPassiveData == null ? string.Empty : heroPassiveData.sExplanation;
            }
        }
        // Clears the slot map, names and old partner models before filling slots for the current
        // hero, so nothing from a previously shown hero remains.
        if (m_ComboObj.activeInHierarchy == true)
        {
            m_ComboHerosIndex.Clear();
            for (int i = 0; i < m_ComboHeroName.Length; i++)
            {
                m_ComboHeroName[i].text = string.Empty;
            }
            for (int i = 0; i < m_HeroEquipAttachObj.Length; i++)
            {
                if (m_HeroEquipAttachObj[i] != null)
                {
                    DestroyImmediate(m_HeroEquipAttachObj[i].gameObject);
                    m_HeroEquipAttachObj[i] = null;
                }
            }
            // On a miss, TryGetValue writes null into m_RelateData, so SetRelateHero then shows an
            // empty comment.
            if (_RELATEDDATA_.m_RelatedData.TryGetValue(heroData.id, out m_RelateData))
            {
                if (m_RelateData != null)
                {
                    int num = 0;
                    foreach (var RData in m_RelateData)
                    {
                        // Partners take slots in the dictionary's enumeration order. num still
                        // advances when SetComboHero skips a partner with no hero data, leaving
                        // that slot empty and absent from m_ComboHerosIndex.
                        SetComboHero(RData.Key, num);
                        num++;
                    }
                }
            }

            m_SelectRelateHero = 0;
            SetRelateHero();
        }
    }
    /// <summary>
    /// Maps a combo slot index to the hero ID shown in that slot. Entries are cleared on each combo
    /// refresh before the current hero's slots are filled.
    /// </summary>
    Dictionary<int, uint> m_ComboHerosIndex = new Dictionary<int, uint>();
    /// <summary>
    /// Maps each partner hero ID to a passive skill ID for the hero currently shown.
    /// </summary>
    Dictionary<uint, uint> m_RelateData = null;
    /// <summary>
    /// One partner model per combo slot, destroyed and rebuilt on each combo refresh.
    /// </summary>
    [HideInInspector]
    public HeroEquipAttach[] m_HeroEquipAttachObj = new HeroEquipAttach[3];
    /// <summary>
    /// Shows the partner's name and swaps the slot's model for a bare hero model (zero equipment
    /// arguments) placed under m_HeroSD[index] at offset (0, -80, -50). The slot-to-hero entry is
    /// written last, so a slot whose hero data is missing gets no entry.
    /// </summary>
    void SetComboHero(uint heroXID, int index)
    {
        if (index >= 3)
        {
            return;
        }

        _HERODATA_ heroData = _HERODATA_.GetData(heroXID);
        if (heroData == null)
        {
            return;
        }

        m_ComboHeroName[index].text = heroData.pName;
        Vector3 vec = new Vector3(0, -80, -50);
        if (m_HeroEquipAttachObj[index] != null)
        {
            DestroyImmediate(m_HeroEquipAttachObj[index].gameObject);
        }
        m_HeroEquipAttachObj[index] = HeroEquipAttach.CreateSD();
        m_HeroEquipAttachObj[index].AddHeroSDObj(heroXID, 0,0, 0);
        m_HeroEquipAttachObj[index].SetStay();
        GameMainObject.InitTransform(m_HeroSD[index].gameObject.transform, m_HeroEquipAttachObj[index].transform, vec);
        m_ComboHerosIndex[index] = heroXID;
    }


    /// <summary>
    /// Returns the existing window unless CanRepeat is true. Otherwise it loads the prefab, sets
    /// its z to -1000, links the controller, pushes OnBackBtn onto the back stack and clears the
    /// labels. With CanRepeat, g_Instance points to the new window while any older one stays open.
    /// </summary>
    public static HeroDetailWnd CreateHeroDetailWnd(bool CanRepeat = false)
    {
        if (g_Instance != null && !CanRepeat)
        {
            return g_Instance;
        }
        g_Instance = GData.dataLoadManager.LoadUI<HeroDetailWnd>("THSGUIEx/HeroWnd/HeroDetailWnd", true);
        g_Instance.transform.localPosition = new Vector3(g_Instance.transform.localPosition.x, g_Instance.transform.localPosition.y, -1000);
        
        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
        g_Instance.Init();
        return g_Instance;
    }

	/// <summary>
	/// Same construction as CreateHeroDetailWnd, but it never builds a second window and does not
	/// push OnBackBtn onto the back stack.
	/// </summary>
	public static HeroDetailWnd CreateHeroDetailWndForTutor()
    {
		if (g_Instance != null)
        {
            return g_Instance;
        }
		g_Instance = GData.dataLoadManager.LoadUI<HeroDetailWnd>("THSGUIEx/HeroWnd/HeroDetailWnd",true);
		g_Instance.transform.localPosition = new Vector3(g_Instance.transform.localPosition.x, g_Instance.transform.localPosition.y, -1000);

		g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        g_Instance.Init();
        return g_Instance;
    }
}
