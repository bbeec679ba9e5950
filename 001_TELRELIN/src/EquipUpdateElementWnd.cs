/*
 * Shows one piece of equipment and lets the player raise its element.
 * `CreateEquipUpdateElementWnd` loads a single shared instance and pushes its back handler onto
 * the screen controller. `SetData` fills the labels from the equipment's static data and rebuilds
 * six `UpdateElementUnit` rows, each given this window and its row index. `OnUpdateEquipElement`
 * checks the element rank cap and the item stocks, then asks for confirmation. The confirmation
 * callback `SendElement` posts a request using the type stored in `m_IndexType`.
 * `OnClickElementResult` hands the screen controller a result window to load next and hides this
 * one.
 */
using UnityEngine;
using System;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Linq;

public class EquipUpdateElementWnd : BaseWnd
{
	/// <summary>
	/// Shared instance, assigned in `CreateEquipUpdateElementWnd`, which returns it instead of
	/// loading a second copy; `Open` and `Resume` reactivate it when it exists but is inactive.
	/// </summary>
	public static EquipUpdateElementWnd g_Instance;

	public GameObject m_BackBtn;

    public UILabel m_EquipName;
    public UILabel m_EquipSkillName;
    public UILabel m_EquipSkillComment;
    public UILabel m_EquipATK;
    public UILabel m_EquipDEF;
    public UILabel m_EquipSPD;
    public UILabel m_EquipAttackange;
    public UILabel m_EquipLevel;
    public UILabel m_EquipEXP;
    public UISprite m_EquipEXPFill;
    public UIGrid m_Grid;
    public UISlider m_Slider;

    [HideInInspector]
    public DB_EQUIP_DATA m_Equip;

    public UISprite m_SelectEquipIcon;

    public UISprite m_SelectEquipRank;

    public UISprite[] m_Rank;

    public UISprite m_EquipElement;
    public UILabel m_EquipElementNum;

    public GameObject m_EquipElementResultBtn;
	
	public GameObject m_MainEquipObj;
	
	/// <summary>
	/// Equipment picker created by `OnClickMainEquip`; `OnBackBtn` tests it for null to choose
	/// between opening the picker and closing the window.
	/// </summary>
	protected SelectEquip m_SelectEquip;

    /// <summary>
    /// Six row slots, refilled with new instances at indexes 0 to 5 on every `SetElementList` call.
    /// </summary>
    protected UpdateElementUnit[] m_UpdateEleS = new UpdateElementUnit[6];

	private void Awake()
	{
		Init();
	}

    // Use this for initialization
    protected override  void Start () 
	{

		// The button stays hidden; back presses arrive through the `OnBackBtn` entry pushed onto
		// the controller's `m_BackEvent`.
		m_BackBtn.SetActive(false);

		UIEventListener.Get(m_MainEquipObj).onClick = OnClickMainEquip;

        UIEventListener.Get(m_EquipElementResultBtn).onClick = OnClickElementResult;
    }
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// With no picker opened yet, a back press opens the picker and pushes this handler again so a
	/// later back press reaches it; once a picker exists, it calls `Back` and destroys this window.
	/// </summary>
	public void OnBackBtn(GameObject obj)
	{
		if(m_SelectEquip == null)
        {
			OnClickMainEquip();
            g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
		}else{
			Back();
            GameObject.Destroy(gameObject);
		}
	}

	/// <summary>
	/// Same steps as `Resume`: create the window if none exists or reactivate it if hidden, then
	/// clear the controller's global lock.
	/// </summary>
	public override void Open()
	{
			if(g_Instance == null)
			{
				EquipUpdateElementWnd.CreateEquipUpdateElementWnd();
				
			}else if(g_Instance != null && g_Instance.gameObject.activeInHierarchy == false){
				g_Instance.gameObject.SetActive(true);
			}
			
			MainScreenControll.g_Lock = false;
    }

	public override void Resume()
	{
		
		if(g_Instance == null)
		{
			EquipUpdateElementWnd.CreateEquipUpdateElementWnd();
			
		}else if(g_Instance != null && g_Instance.gameObject.activeInHierarchy == false){
			g_Instance.gameObject.SetActive(true);
		}
		
		MainScreenControll.g_Lock = false;
    }

    protected override void Init()
    {
      

    }

    /// <summary>
    /// After showing the equipment, opens the result window only when none is open yet;
    /// `OnClickElementResult` itself returns without doing anything for equipment with no element.
    /// </summary>
    public void ResetData(DB_EQUIP_DATA equip)
    {
        SetData(equip);

        if (EquipElementResult.g_Instance == null)
        {
            ShowResult();
        }
    }

    /// <summary>
    /// Returns true whether or not a result window was opened.
    /// </summary>
    public bool ShowResult()
    {
        OnClickElementResult(null);
        return true;
    }

    public void SetData(DB_EQUIP_DATA equip)
    {

        // An unknown equipment ID returns here, leaving `m_Equip` and every label as they were.
        _EQUIPDATA_ equdata = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(equip.uEquipID);
        if (equdata == null)
        {
            return;
        }

        m_Equip = equip;

        m_EquipName.text = equdata.pName;
        m_SelectEquipIcon.atlas = GData.dataLoadManager.LoadAtlas( "Data/ICON/Equip1/Equip1", false);
        m_SelectEquipIcon.spriteName = equdata.pSprite;
        m_SelectEquipRank.spriteName = GData.PlayerParams.GetEquipRankSprite(equip.cRank);
        _SKILLDATA_ skilldata = _GAMEDATA_<uint, _SKILLDATA_>.GetData(equdata.uEquipSkill);
        if (skilldata != null)
        {
            m_EquipSkillName.text = skilldata.pName;
            m_EquipSkillComment.text = skilldata.pDetail;
        }

        // The new array is replaced by the one `GetEquipAttr` returns; index 0 fills the attack
        // label and index 1 the defense label.
        int [] Atk = new int[2];
        Atk = GData.PlayerParams.GetEquipAttr(equip);
        m_EquipATK.text = Atk[0].ToString();
        m_EquipDEF.text = Atk[1].ToString();
        m_EquipSPD.text = equdata.fAttackSpeed.ToString();
        m_EquipAttackange.text = equdata.iAttackRange.ToString();

        string element = "none"; ;
		// Maps the element value to a sprite name in the element atlas; any value not listed,
		// including no element, falls to "none", so the names must match the atlas's sprites.
		switch((DB_EQUIP_DATA.ELEMENT_TYPE)equip.cElement)
		{
			case DB_EQUIP_DATA.ELEMENT_TYPE.DARK:
				element = "dark";
				break;
			case DB_EQUIP_DATA.ELEMENT_TYPE.THUNDER:
                element = "thounder";
                break;
			case DB_EQUIP_DATA.ELEMENT_TYPE.FIRE:
                element = "fire";
                break;
			case DB_EQUIP_DATA.ELEMENT_TYPE.LIGHT:
                element = "light";
                break;
			case DB_EQUIP_DATA.ELEMENT_TYPE.WATER:
                element = "water";
                break;
            default:
                element = "none";
                break;
		}

        

        m_EquipElement.spriteName = element;
        m_EquipElementNum.text = equip.nElementAtk.ToString();

        // Equipment with a nonzero `uExclusiveHero` uses the exclusive experience table; all other
        // equipment uses the general one. The EXP label shows the current experience against the
        // table's value for the next level.
        if (equdata.uExclusiveHero != 0)
        {
            long lExpEquipMaxLevel = GData.PlayerParams.GetEquipMaxLevel(equip);
            long nLevelMaxExp = _EXPDATA_.g_ExclusiveEquipExp.GetExp((int)equip.cLevel + (int)1);
            m_EquipLevel.text = "LV." + equip.cLevel + "/" + lExpEquipMaxLevel;
            m_EquipEXP.text = ((int)equip.lExp).ToString() + "/" + nLevelMaxExp;
            // The fill never drops below 0.2: a rate of 0 gives 0.2, a rate of 0.5 gives 0.2 + 0.4
            // = 0.6, and a rate of 1 gives 1.0.
            m_EquipEXPFill.fillAmount = 0.2f + 0.8f * _EXPDATA_.g_ExclusiveEquipExp.GetExpRate(equip.cLevel, equip.lExp);
        }
        else
        {

            long lExpEquipMaxLevel = GData.PlayerParams.GetEquipMaxLevel(equip);
            long nLevelMaxExp = _EXPDATA_.g_GeneralEquipExp.GetExp((int)equip.cLevel + (int)1);
            m_EquipLevel.text = "LV." + equip.cLevel + "/" + lExpEquipMaxLevel;
            m_EquipEXP.text = ((int)equip.lExp).ToString() + "/" + nLevelMaxExp;
            m_EquipEXPFill.fillAmount = 0.2f + 0.8f * _EXPDATA_.g_GeneralEquipExp.GetExpRate(equip.cLevel, equip.lExp);
        }

        // Shows one star per rank point; with `cRank` 3 and five sprites, indexes 0 to 2 are shown
        // and 3 and 4 are hidden.
        for (int nIndex = 0; nIndex < m_Rank.Length; nIndex++)
        {
            if ((nIndex + 1) <= equip.cRank)
            {
                m_Rank[nIndex].gameObject.SetActive(true);
            }
            else
            {
                m_Rank[nIndex].gameObject.SetActive(false);
            }
        }

        SetElementList();
    }

    void SetElementList()
    {
        // `Destroy` only takes effect at the end of the frame, so `childCount` stays steady during
        // this loop.
        for (int nIndex = 0; nIndex < m_Grid.transform.childCount; nIndex++)
        {
            GameObject.Destroy(m_Grid.transform.GetChild(nIndex).gameObject);
        }

        // Detaching right away empties the grid now, so `Reposition` below lays out only the new
        // rows and not the ones pending destruction.
        m_Grid.transform.DetachChildren();

        UnityEngine.Object elementPrefab = Resources.Load("THSGUIEx/EquipWnd/UpdateElementUnit");

        for (int nIndex = 0; nIndex < m_UpdateEleS.Length; nIndex++)
        {
            // Rows start 210 units apart going down, so row 2 starts at y = -420; `Reposition`
            // then applies the grid's own layout.
            Vector3 elementPos = new Vector3(0, nIndex * (-210f), 0);
            m_UpdateEleS[nIndex] = (Instantiate(elementPrefab) as GameObject).GetComponent<UpdateElementUnit>();
            m_UpdateEleS[nIndex].transform.parent = m_Grid.transform;
            m_UpdateEleS[nIndex].transform.localPosition = elementPos;
            m_UpdateEleS[nIndex].m_EquipUpdateElementWnd = this;
            // Each row gets the same equipment plus its index, which is the only thing that tells
            // the rows apart.
            m_UpdateEleS[nIndex].SetData(m_Equip, nIndex);
            m_UpdateEleS[nIndex].gameObject.SetActive(true);
        }

        m_Grid.Reposition();
    }
	
	public void OnClickMainEquip(GameObject obj = null)
	{
        // Each call builds a new picker listing all of the player's equipment, placed under this
        // window at z = -1000, and subscribes `OnClickSelectMainEquip` to its item clicks.
        m_SelectEquip = SelectEquip.Create(SelectEquip.CreateType.EquipUpdateElement, transform, new Vector3(0, 0, -1000), 1, GData.PlayerParams.m_Equips.Values.ToList());
		m_SelectEquip.m_LastWnd = gameObject;
        m_SelectEquip.OnClickItem += OnClickSelectMainEquip;
    }

    /// <summary>
    /// The `go` argument is ignored, which lets `ShowResult` pass null. Nothing happens without
    /// equipment or when `cElement` is 0.
    /// </summary>
    public void OnClickElementResult(GameObject go)
    {
        if (m_Equip == null)
        {
            return;
        }

        if (m_Equip.cElement == 0)
        {
            return;
        }

        EquipElementResult equipElementResult = EquipElementResult.Create();

        equipElementResult.ResetData(m_Equip);

		// The result window is made the controller's next window and kept hidden. If a window is
		// current, it is told to leave; otherwise the controller advances straight away. This
		// window then hides itself.
		m_MainScreenControll.m_NextWnd = equipElementResult;
		m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
		m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);
		if(m_MainScreenControll.m_NowWnd != null)
		{
			m_MainScreenControll.m_NowWnd.Leave();
		}else{
			m_MainScreenControll.NextStep();
		}
		
		gameObject.SetActive(false);
    }

    //选择装备
    public void OnClickSelectMainEquip(SelectEquip obj, EquipUnit Equip)
    {




        // A picked unit with no database record is ignored; otherwise the whole display is rebuilt
        // for it.
        DB_EQUIP_DATA equipdata = Equip.m_DBEquipData;
        if (equipdata == null)
        {
            return;
        }

        SetData(equipdata);
    }

    //强化元素
    public void OnUpdateEquipElement(int nType)
    {
        //装备元素等级上限
        if(m_Equip.cElementRank >= m_Equip.cRank)
        {

            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(2856),null,null);
            
            return;
        }

        //检测道具是否足够
        if(!CheckCanElement(nType))
        {
            return;
        }
              
        // Stored because the confirmation callback takes no arguments; `SendElement` reads it when
        // the player confirms.
        m_IndexType = nType;
        CommonAskWnd.CreateCommonYesNoWnd(_STRINGDATA_.GetString(3006),_STRINGDATA_.GetString(2865),SendElement, null, true);
    }

    /// <summary>
    /// Upgrade type chosen in the last `OnUpdateEquipElement` call that passed its checks.
    /// </summary>
    int m_IndexType;
    bool SendElement()
    {
        // Sends the unique instance ID, not the static `uEquipID`, along with the stored type;
        // returns true after posting.
        C2M_EquipUpdateElement packet = new C2M_EquipUpdateElement();
        packet.lEquipID = m_Equip.lUniqueID;
        packet.nType = m_IndexType;
        MainScreenControll.g_Instance.PostPacket(packet);
        return true;
    }

    bool CheckCanElement(int nType)
    {
        if (m_Equip == null)
        {
            return false;
        }

        _EQUIPDATA_ _EquipData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(m_Equip.uEquipID);
        if(_EquipData == null)
        {
            return false;
        }

        // Two table rows drive the check. The row at 10101 + type lists item IDs in `Val1` to
        // `Val5`; for type 2 that is 10103. The row at 10000 + rank lists the matching quantities
        // in the same fields; for rank 3 that is 10003. Either row missing fails the check without
        // a message.
        _GAMEVAL_ NeedItemData = _GAMEDATA_<uint, _GAMEVAL_>.GetData((uint)(10101 + nType));
        if(NeedItemData == null)
        {
            return false;
        }

        _GAMEVAL_ cDataInvest = _GAMEDATA_<uint, _GAMEVAL_>.GetData((uint)(10001 + (m_Equip.cRank - 1)));
        if (cDataInvest == null)
        {
            return false;
        }

        // Type 0 multiplies every quantity by the rank row's `Val6`, while other types use the
        // base quantities; with `Val1` 4 and `Val6` 3, type 0 needs 12 of the first item.
        int div = 1;
        if(nType == 0)
        {
            div = cDataInvest.Val6;
        }

  

        //检测道具是否足够
        if (NeedItemData.Val1 > 0 && cDataInvest.Val1*div >0)
        {
            // `FirstOrDefault` picks the first stack with the needed ID, so only that one stack's
            // `Num` is compared, not the sum of all stacks.
            DB_ITEM_DATA itemData = GData.PlayerParams.m_Items.Values.FirstOrDefault(item => item.ItemData.id == NeedItemData.Val1);
            if (itemData == null)
            {
                CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(2854), null, null);
 
                return false;
            }

            if (itemData.Num < cDataInvest.Val1*div)
            {
                CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(2854), null, null);
 
                return false;
            }
        }

        if (NeedItemData.Val2 > 0 && cDataInvest.Val2 * div > 0)
        {
            DB_ITEM_DATA itemData = GData.PlayerParams.m_Items.Values.FirstOrDefault(item => item.ItemData.id == NeedItemData.Val2);
            if (itemData == null)
            {
   
                CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(2854), null, null);
 

                return false;
            }

            if (itemData.Num < cDataInvest.Val2*div)
            {
                CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(2854), null, null);
 

                return false;
            }
        }

        if (NeedItemData.Val3 > 0 && cDataInvest.Val3 * div > 0)
        {
            DB_ITEM_DATA itemData = GData.PlayerParams.m_Items.Values.FirstOrDefault(item => item.ItemData.id == NeedItemData.Val3);
            if (itemData == null)
            {
          
                CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(2854), null, null);
 

                return false;
            }

            if (itemData.Num < cDataInvest.Val3*div)
            {
                CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(2854), null, null);
 

                return false;
            }
        }

        if (NeedItemData.Val4 > 0 && cDataInvest.Val4 * div > 0)
        {
            DB_ITEM_DATA itemData = GData.PlayerParams.m_Items.Values.FirstOrDefault(item => item.ItemData.id == NeedItemData.Val4);
            if (itemData == null)
            {
   
                CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(2854), null, null);
 

                return false;
            }

            if (itemData.Num < cDataInvest.Val4*div)
            {
                CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(2854), null, null);
 

                return false;
            }
        }

        if (NeedItemData.Val5 > 0 && cDataInvest.Val5 * div > 0)
        {
            DB_ITEM_DATA itemData = GData.PlayerParams.m_Items.Values.FirstOrDefault(item => item.ItemData.id == NeedItemData.Val5);
            if (itemData == null)
            {
      
                Debug.Log("9");
                CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(2854), null, null);
 

                return false;
            }

            if (itemData.Num < cDataInvest.Val5*div)
            {
                Debug.Log("10");
                CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(2854), null, null);
 

                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Returns the existing instance unchanged. Otherwise it runs the tutorial check, loads the
    /// prefab, moves it to z = -1000, links it to the screen controller, pushes its back handler
    /// and initializes it.
    /// </summary>
    public static EquipUpdateElementWnd CreateEquipUpdateElementWnd()
    {
        if (g_Instance != null)
        {
            return g_Instance;
        }

        // The tutorial step is decided from the player's flag before the window itself is loaded.
        TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.EQUIP_ELEMENT_ENTER));

        g_Instance = GData.dataLoadManager.LoadUI<EquipUpdateElementWnd>("THSGUIEx/EquipWnd/EquipUpdateElementWnd", true);

        g_Instance.transform.localPosition = new Vector3(g_Instance.transform.localPosition.x, g_Instance.transform.localPosition.y, -1000);

		g_Instance.m_MainScreenControll =MainScreenControll.g_Instance;
		g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);

		g_Instance.Init();

        return g_Instance;
    }

	//////////////////////////////////////////////////////////////////////////
	//特殊指引
	public void Tutorial_EquipUpdateElementWnd_FirstSelect()
	{
        // Passes the tutorial step on to the picker, so `OnClickMainEquip` must have run first or
        // `m_SelectEquip` is null.
        m_SelectEquip.Tutorial_SelectEquip_FirstSelect();
	}
}
