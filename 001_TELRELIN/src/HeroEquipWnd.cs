/*
 * Drives a singleton screen where the player picks a hero, sees its stats, level and experience,
 * browses the equipment that hero can use, previews one and asks the server to equip it. Choosing
 * a hero in the SelectHero window calls SetMainHero, which fills the stats, rank stars and
 * experience bar, rebuilds the equipment grid through SetEquipData and rebuilds the model through
 * SetHeroAni. Clicking a grid item previews it: the bonus labels show the stat difference against
 * the hero's current equip and the model's equip picture is swapped. The OK button posts a
 * C2M_HeroEquip packet, and ResetData refreshes the screen from the updated hero records. Most
 * steps need m_NowSelectHero set first.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class HeroEquipWnd : BaseWnd
{
    #region 基础变量
    public const int ITEM_OBJ_CNT = 20;

    public static HeroEquipWnd g_Instance;

    public UIGrid m_Grid;   //Item grid
    public UISlider m_Slider;
    public UnityEngine.GameObject m_BackBtn;//回退按钮
    public UnityEngine.GameObject m_OKBtn;//机甲升级按钮
    //英雄信息
    public UILabel m_HeroName;  //英雄名字
    public UILabel m_HeroHP;//hp值
    public UILabel m_HeroATK;//atk值
    public UILabel m_HeroDEF;//def值
    public UILabel m_HeroSPD;//spd值
    public UILabel m_HeroRange;//range值
    //Add value
    public UILabel m_HeroAddHP;
    public UILabel m_HeroAddATK;
    public UILabel m_HeroAddDEF;
    public UILabel m_HeroAddSPD;
    public UnityEngine.GameObject m_HeroSD; //英雄模型视角
    public UnityEngine.GameObject m_HeroSmallSD;    //小英雄模型
    public UILabel m_HeroNum;   //装备量
    public UISprite m_FeelBarL;   //經驗條
    public UISprite m_FeelBarLF;  //經驗條
    public UILabel m_LVLabel;   //等級文字
    public UILabel m_ExpLabel;  //經驗文字

    public UISprite[] m_Rank;
    #region 变量

    public UnityEngine.Transform m_OrderObjectParentTransform;
	private OrderObject m_OrderObject;

    [UnityEngine.HideInInspector]
    public HeroEquipAttach m_HeroEquipAttachObj;

    [UnityEngine.HideInInspector]
    public HeroEquipAttach m_SmallHeroEquipAttachObj;

    public List<EquipUnit> m_EquipUnitList = new List<EquipUnit>(); //物品列表

    /// <summary>
    /// When true, the first back press opens the hero selector instead of closing the window.
    /// </summary>
    public bool m_OpenSelect = true;

    protected TELRELIN.Network.Protocols.GameClient.GameServer.DB_HERO_DATA m_NowSelectHero;

    /// <summary>
    /// Holds either the hero's equipped item, set by SetMainHero, or the last item clicked in the
    /// grid; ChangeHeroEquip sends this one.
    /// </summary>
    protected TELRELIN.Network.Protocols.GameClient.GameServer.DB_EQUIP_DATA m_NowSelectEquip;

    public SelectHero m_SelectHero;		//选择英雄窗口
    
	/// <summary>
	/// Highest base level for the current rank, set in ShopHeroExp; a rank outside 1 to 6 leaves
	/// the value from the previous hero (0 the first time).
	/// </summary>
	private int m_BaseLevel;

    #endregion
    #endregion

    public event Action<SelectEquip,EquipUnit> OnEmpty;
	public event Action<SelectEquip ,EquipUnit> OnSetData;
	public event Action<SelectEquip, EquipUnit> OnClickItem;
	public event Action<SelectEquip, EquipUnit> OnDragItem;
	public event Action<SelectEquip, EquipUnit[]> OnClickMultiItem;


    #region Event
    #region 基本按键Start
    protected override void Start()
    {
        base.Start();
        // The saved "HeroOrder" preference picks the list order the selector opens with; Unity
        // returns 0 when the key has never been set.
        UIEventListener.Get(m_HeroSD).onClick = (UnityEngine.GameObject button) =>
        {
            // 跳转至选择英雄窗口
            SelectMainHero((OrderObject.HeroOrderType)UnityEngine.PlayerPrefs.GetInt("HeroOrder"));
        };
        UIEventListener.Get(m_OKBtn).onClick = ChangeHeroEquip;
    }


    //返回按钮
    public void OnBackBtn(UnityEngine.GameObject obj)
    {
        // The selector is created only once, since m_SelectHero is never reset here, so the next
        // back press takes the else branch and closes the window.
        if (m_SelectHero == null && m_OpenSelect)
        {
            m_SelectHero = SelectHero.Create(SelectHero.CreateType.HeroEquip, transform, new UnityEngine.Vector3(0, 0, -1000), 1, (OrderObject.HeroOrderType)UnityEngine.PlayerPrefs.GetInt("HeroOrder"));
            m_SelectHero.m_LastWnd = gameObject;
            m_SelectHero.OnClickItem += OnClickSelectHero;
            // 到窗口的推栈
            g_Instance.m_MainScreenControll.m_BackEvent.Push(new MainScreenControll.BackEvent(g_Instance.OnBackBtn));
        }
        else
        {
            Back();
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }

    #endregion
    #endregion

    #region IDlg virtual function
    public override void Open()
    {
        // Both Open and Resume either build the singleton or reactivate a hidden one, then release
        // the main-screen lock.
        if (g_Instance == null)
        {
            CreateHeroEquipWnd();
        }
        else if (g_Instance != null && !g_Instance.gameObject.activeInHierarchy)
        {
            g_Instance.gameObject.SetActive(true);
        }

        MainScreenControll.g_Lock = false;
    }

    public override void Resume()
    {
        if (g_Instance == null)
        {
            CreateHeroEquipWnd();
        }
        else if (g_Instance != null && !g_Instance.gameObject.activeInHierarchy)
        {
            g_Instance.gameObject.SetActive(true);
        }
        
        
        MainScreenControll.g_Lock = false;
    }
    #endregion
    
	#region Func
    protected override void Init()
    {
        base.Init();
        m_HeroName.text = string.Empty;
        m_HeroHP.text = string.Empty;
        m_HeroATK.text = string.Empty;
        m_HeroDEF.text = string.Empty;
        m_HeroSPD.text = string.Empty;
        m_HeroRange.text = string.Empty;
        m_HeroAddHP.text = "+0";
        m_HeroAddATK.text = "+0";
        m_HeroAddDEF.text = "+0";
        m_HeroAddSPD.text = "+0";
        // Shows unequipped count over the equipment limit, for example "12/50".
        m_HeroNum.text = GData.PlayerParams.GetNoSetEquipS().Count.ToString() + "/" + GData.PlayerParams.GetEquipLimit();

		// SetEquipData is handed in as the callback, and SetEquipData reads this object's list
		// order and m_Index, so it must exist before any SetEquipData call.
		m_OrderObject=OrderObject.Create(m_OrderObjectParentTransform, new UnityEngine.Vector3(425,188,-10),OrderObject.OrderType.Equip, SetEquipData);
    }

	public void	SetEquipData()
    {
		List<DB_EQUIP_DATA> UnSetEquips=GData.PlayerParams.GetNoSetEquipS();
        List<DB_EQUIP_DATA> ShowEquip = m_OrderObject.GetEquipOrderList(GData.PlayerParams.m_Equips.Values.ToList());

        // Units are destroyed at once, because objects removed with Destroy would still be found
        // by the grid until the end of the frame.
        EquipUnit[] myItemObjS = m_Grid.GetComponentsInChildren<EquipUnit>();

        foreach (EquipUnit myItemObj in myItemObjS)
        {
            UnityEngine.Object.DestroyImmediate(myItemObj.gameObject);
        }
        m_EquipUnitList.Clear();
        // With no hero chosen, the grid stays empty.
        if (m_NowSelectHero != null)
        {
            foreach (DB_EQUIP_DATA data in ShowEquip)
            {
                // Only items this hero can use get a unit; each falls into one of three cases:
                // worn by this hero (clickable and selected), not worn by anyone (clickable, maybe
                // flagged new), or worn by another hero (marked and not clickable).
                if (GData.PlayerParams.IsCanEquip(m_NowSelectHero, data))
                {
                    EquipUnit equipUnit = EquipUnit.Create(m_Grid.transform);
                    equipUnit.transform.localPosition = new UnityEngine.Vector3(equipUnit.transform.localPosition.x, equipUnit.transform.localPosition.y,-10);
                    equipUnit.SetData(data);
                    equipUnit.OrderLabel((OrderObject.EquipOrderType)m_OrderObject.m_Index);

                    if (data.lUniqueID == m_NowSelectHero.lEquipUID)
                    {
                        equipUnit.SetMarkLabel(_STRINGDATA_.GetString(433));
                        equipUnit.m_ClickFunc += ClickOnItem;
                        equipUnit.m_SelectObj.SetActive(true);
                        equipUnit.m_Mark.SetActive(false);
                    }
                    else
                    {
                        equipUnit.m_SelectObj.SetActive(false);
                        
                        //判断该装备是否是未装备
                        if (UnSetEquips.Contains(data))
                        {
                            equipUnit.m_ClickFunc += ClickOnItem;     //装备才有点击事件
                            equipUnit.m_Mark.SetActive(false);

                            //检查是否这次新获得的装备
                            if (GData.PlayerParams.IsNewHeroEquip(m_NowSelectHero, data))
                            {
                                equipUnit.ShowNew();
                                // Records this hero-and-equip pair so the new flag can be tracked.
                                GData.PlayerParams.SetTempData("HeroEquip", m_NowSelectHero.lUniqueID + "-" + data.lUniqueID);
                            }
                        }
                        else
                        {
                            equipUnit.SetMarkLabel(_STRINGDATA_.GetString(434));
                            equipUnit.m_Mark.SetActive(true);
                        }
                    }
                    m_EquipUnitList.Add(equipUnit);

                }
            }
        }

        // Lays the grid out again on the next update and scrolls back to the start.
        m_Grid.repositionNow = true;
        m_Slider.value = 0f;
    }

    /// <summary>
    /// 设置英雄主信息
    /// </summary>
    /// <param name="hero"></param>
    public void SetMainHero(DB_HERO_DATA hero)
    {
        if (hero == null)
            return;

        _HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(hero.heroID);
        if (heroData == null)
            return;

        m_NowSelectHero = hero;
        m_HeroName.text = heroData.pName;
        // attr holds HP, ATK and DEF at indexes 0, 1 and 2; GetEquipAttr returns ATK and DEF
        // bonuses at indexes 0 and 1, so HP is never raised by equipment.
        int[] attr = GData.PlayerParams.GetHeroBaseAttr(hero);

        DB_EQUIP_DATA equip;

        //装备栏
        if (GData.PlayerParams.m_Equips.TryGetValue(hero.lEquipUID, out equip))
        {
            _EQUIPDATA_ equipData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(equip.uEquipID);
            m_NowSelectEquip = equip;

            int[] AddedAttr = GData.PlayerParams.GetEquipAttr(equip);


            m_HeroHP.text = attr[0].ToString();
            m_HeroATK.text = (attr[1] + AddedAttr[0]).ToString();
            m_HeroDEF.text = (attr[2] + AddedAttr[1]).ToString();
            m_HeroSPD.text = heroData.iMoveSpeed.ToString();
            // Attack range comes only from the equipment, so it stays blank for a hero with none.
            m_HeroRange.text = equipData.iAttackRange.ToString();

        }
        else
        {
            m_NowSelectEquip = null;
            m_HeroRange.text = string.Empty;
            if (m_HeroEquipAttachObj != null)
            {
                // With nothing equipped, SetHeroAni returns early, so the old model is removed
                // here to keep the previous hero from showing.
                UnityEngine.Object.DestroyImmediate(m_HeroEquipAttachObj.gameObject);
                m_HeroEquipAttachObj = null;
            }
            m_HeroHP.text = attr[0].ToString();
            m_HeroATK.text = attr[1].ToString();
            m_HeroDEF.text = attr[2].ToString();
            m_HeroSPD.text = heroData.iMoveSpeed.ToString();
        }

        //Rank Star
        for (int i = 0; i < m_Rank.Length; i++)
        {
            // A hero of rank 3 with six star sprites shows the first three.
            if (i < hero.rank)
            {
                m_Rank[i].gameObject.SetActive(true);
            }
            else
            {
                m_Rank[i].gameObject.SetActive(false);
            }
        }

		// Runs after m_NowSelectHero is assigned, which it reads throughout.
		ShopHeroExp ();

        // Grid and model are rebuilt last, since both need the new hero and equip.
        SetEquipData();
        SetHeroAni();
    }

	private void ShopHeroExp()
	{
		float rate=0f;
		switch(m_NowSelectHero.rank)	//依英雄rq顯示等級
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

		// At level 80 the bar is measured against the level-80 experience total and the cap shows
		// as 80.
		if (m_NowSelectHero.level == 80) //顯示滿等資訊
		{
			rate = (float)m_NowSelectHero.exp / (float)_EXPDATA_.g_HeroExp.GetExp(80);
			m_LVLabel.text = "LV. " + m_NowSelectHero.level + "/" + 80;
			m_ExpLabel.text = ((int)m_NowSelectHero.exp).ToString() + "/" + ((int)_EXPDATA_.g_HeroExp.GetExp(80)).ToString();
		}
		else									//否則依加等數顯示等級
		{
			// The cap grows by 5 for each nExceed: a rank 3 hero with nExceed 2 shows a cap of 30
			// + 10 = 40.
			var MaxLevel = m_BaseLevel + 5 * m_NowSelectHero.nExceed;
			rate = (float)m_NowSelectHero.exp / (float)_EXPDATA_.g_HeroExp.GetExp(m_NowSelectHero.level+1);
			m_LVLabel.text = "LV. " + m_NowSelectHero.level + "/" + MaxLevel;
			m_ExpLabel.text = ((int)m_NowSelectHero.exp).ToString() + "/" + ((int)_EXPDATA_.g_HeroExp.GetExp(m_NowSelectHero.level+1)).ToString();
		}
		// A full bar is 392 wide: half the needed experience gives 196.
		m_FeelBarLF.width = (int)(rate * 392);
		// The left piece stays at 52 once the bar is wider than 71, otherwise it is 19 narrower,
		// so a bar of 50 gives a piece of 31.
		m_FeelBarL.width = m_FeelBarLF.width > 71 ? 52 : m_FeelBarLF.width - 19;
	}

	protected void SetHeroAni()
    {
        if (m_NowSelectHero == null || m_NowSelectEquip == null)
            return;
        if (m_HeroEquipAttachObj != null)
        {
            UnityEngine.Object.DestroyImmediate(m_HeroEquipAttachObj.gameObject);
        }

            // Built with the hero, equip template, element and unique ID, set to play its attack
            // pose, and placed under the model anchor.
            m_HeroEquipAttachObj = HeroEquipAttach.CreateSD();
            m_HeroEquipAttachObj.AddHeroSDObj(m_NowSelectHero.heroID, m_NowSelectEquip.uEquipID,m_NowSelectEquip.cElement,m_NowSelectEquip.lUniqueID);
            m_HeroEquipAttachObj.m_NextState = HeroEquipAttach.HeroState.Atk;
            m_HeroEquipAttachObj.SetAtk(1, true);
            GameMainObject.InitTransform(m_HeroSD.gameObject.transform, m_HeroEquipAttachObj.gameObject.transform);
        

    }

    public void SelectMainHero(OrderObject.HeroOrderType orderType)
    {
        // Unlike OnBackBtn, this always creates a new selector and replaces the reference.
        m_SelectHero = SelectHero.Create(SelectHero.CreateType.HeroEquip, transform, new UnityEngine.Vector3(0, 0, -1000),1,orderType);
        m_SelectHero.m_LastWnd = gameObject;
        m_SelectHero.OnClickItem += OnClickSelectHero;
    }
    #endregion

    #region Event
    //点击物品选中时
    public void ClickOnItem(EquipUnit equipUnit)
    {
        // Every unit is deselected first, so exactly one shows as selected after a valid click.
        foreach (EquipUnit myItemObj in m_EquipUnitList)
        {
            myItemObj.m_SelectObj.SetActive(false);
        }

        if (equipUnit.m_DBEquipData == null)
        {
            return;
        }

        equipUnit.SetSelect();
        // The diff is built before m_NowSelectEquip changes; UpdateHeroEquipInfo compares against
        // the hero's worn item, looked up by lEquipUID, not against the previous preview.
        UpdateHeroEquipInfo(equipUnit.m_DBEquipData);
        m_NowSelectEquip = equipUnit.m_DBEquipData;
        UnityEngine.GameObject Effect100041 = GData.CreateEffectObject("Data/par/Skill/100041/100041buff", m_HeroSD.transform, 2, new UnityEngine.Vector3(0, 64, -300));
    }

    //更新Hero属性数据
    public void UpdateHeroEquipInfo(DB_EQUIP_DATA equip)
    {
        // A null equip resets all four bonus labels to "+0".
        if (equip == null)
        {
            m_HeroAddHP.text = "+0";
            m_HeroAddATK.text = "+0";
            m_HeroAddDEF.text = "+0";
            m_HeroAddSPD.text = "+0";
            return;
        }
        DB_EQUIP_DATA heroEquip = new DB_EQUIP_DATA();
        if (m_NowSelectHero != null)
        {
            if (GData.PlayerParams.m_Equips.TryGetValue(m_NowSelectHero.lEquipUID, out heroEquip))
            {
                int[] attr2 = GData.PlayerParams.GetEquipAttr(equip);
                int[] attr = GData.PlayerParams.GetEquipAttr(heroEquip);
                m_HeroAddHP.text = string.Empty;
                m_HeroAddSPD.text = string.Empty;
                // Differences are new minus worn: a new ATK of 30 against a worn 25 shows a green
                // "+5", against 35 a red "-5", using NGUI colour tags.
                int newTemp = attr2[0] - attr[0];
                int tempValue = attr2[1] - attr[1];
                if (newTemp >= 0)
                {
                    m_HeroAddATK.text = "[00D473]+" + newTemp + "[-]";
                }
                else
                {
                    m_HeroAddATK.text = "[D40000]" + newTemp + "[-]";
                }
                if (tempValue >= 0)
                {
                    m_HeroAddDEF.text = "[00D473]+" + tempValue + "[-]";
                }
                else
                {
                    m_HeroAddDEF.text = "[D40000]" + tempValue + "[-]";
                }
            }
            else
            {
                // With nothing worn, the full bonuses of the previewed equip are shown.
                int[] attr = GData.PlayerParams.GetEquipAttr(equip);
                m_HeroAddHP.text = "+0";
                m_HeroAddATK.text = "+" + attr[0].ToString();
                m_HeroAddDEF.text = "+" + attr[1].ToString();
                m_HeroAddSPD.text = "+0";
            }

            // When no model exists yet, SetHeroAni builds it with this equip.
            if (m_HeroEquipAttachObj == null)
            {
                m_NowSelectEquip = equip;
                SetHeroAni();
            }
            // The model exists here, since SetHeroAni has just built it if it was missing.
            m_HeroEquipAttachObj.UpdateEquipPic(equip);
            m_HeroEquipAttachObj.SetAtk(1, true);
        }
        else
        {
            m_HeroAddHP.text = "+0";
            m_HeroAddATK.text = "+0";
            m_HeroAddDEF.text = "+0";
            m_HeroAddSPD.text = "+0";
        }
    }

    //点击可切换英雄列表中的英雄时
    public void OnClickSelectHero(SelectHero obj, HeroUnit Hero)
    {
        // Heroes without a data record are ignored.
        DB_HERO_DATA hero = Hero.m_DBHeroData;
        if (hero == null)
        {
            return;
        }
        SetMainHero(hero);
    }

    //更换英雄装备
    public void ChangeHeroEquip(UnityEngine.GameObject obj)
    {
        // This compares against the equip last previewed or loaded. m_NowSelectHero must be set
        // before OK is pressed, or this dereference throws; with no equip chosen nothing is sent.
        if (m_NowSelectEquip == null)
            return;
        // Picking the item already worn shows a notice instead of sending a packet.
        if (m_NowSelectHero.lEquipUID == m_NowSelectEquip.lUniqueID)
        {
            // 已经装备了同一件，不应有任何改变
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(2835), null, null);
            return;
        }
        C2M_HeroEquip equip = new C2M_HeroEquip();
        // The packet carries the whole hero record and only the chosen equip's unique ID.
        equip.lEquipHero = m_NowSelectHero;
        equip.lEquipID = m_NowSelectEquip.lUniqueID;

        MainScreenControll.g_Instance.PostPacket(equip);
    }
    public void ResetData(DB_HERO_DATA[] UpdateHeroS)
    {
        // Only the record that matches the hero on screen is reloaded; if none matches, only the
        // labels below change.
        foreach (var equipHero in UpdateHeroS)
        {
            if (equipHero.lUniqueID == m_NowSelectHero.lUniqueID)
            {
                SetMainHero(equipHero);
                break;
            }
        }
        // The bonus labels are left empty rather than "+0", since no preview is active after the
        // update.
        m_HeroAddHP.text = string.Empty;
        m_HeroAddATK.text = string.Empty;
        m_HeroAddDEF.text = string.Empty;
        m_HeroAddSPD.text = string.Empty;
    }
    #endregion

    public static HeroEquipWnd CreateHeroEquipWnd()
    {
        // A second call returns the existing window without pushing another back handler or
        // running Init again.
        if (g_Instance != null)
        {
            return g_Instance;
        }
        g_Instance = GData.dataLoadManager.LoadUI<HeroEquipWnd>("THSGUIEx/HeroWnd/HeroEquipWnd");
        // Z is set to -900 to place the window in front of others.
        g_Instance.transform.localPosition = new UnityEngine.Vector3(g_Instance.transform.localPosition.x, g_Instance.transform.localPosition.y, -900);
        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        g_Instance.m_MainScreenControll.m_BackEvent.Push(new MainScreenControll.BackEvent(g_Instance.OnBackBtn));
        // Init runs last, after m_MainScreenControll is assigned.
        g_Instance.Init();
        return g_Instance;
    }

    public void TutorialClickOnItem()
    {
        // Forwards to the hero selector, so OnBackBtn or SelectMainHero must have created it
        // first.
        m_SelectHero.TutorialClickOnItem();
    }
    public void TutorialClickOnEquip()
    {
        // Clicks the first grid unit whose equip template ID is 1101, so SetEquipData must have
        // filled the list for a hero.
        var temp = m_EquipUnitList.Find(r => r.m_DBEquipData.uEquipID == 1101);
        temp.TutorialOnClick();
    }
}
