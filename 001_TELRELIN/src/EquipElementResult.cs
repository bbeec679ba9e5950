/*
 * A singleton window that shows one piece of equipment's stats, element and level progress, and
 * offers a paid re-roll of its element. Create loads the prefab once, stores it in g_Instance and
 * pushes OnBackBtn onto the main screen's back-event stack. Open and Resume either create the
 * window or reactivate a hidden one. SetData fills the labels from the static equipment table and
 * the player's record, and keeps that record in m_Equip. The re-roll button checks that record and
 * the player's points, asks for confirmation, and only then posts a request carrying the unique
 * ID.
 */
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class EquipElementResult : BaseWnd
{
    static public EquipElementResult g_Instance;
    public GameObject m_BackBtn;
    public UILabel m_EquipName;
    public UILabel m_EquipATK;
    public UILabel m_EquipDEF;
    public UILabel m_EquipSPD;
    public UILabel m_EquipAttackange;
    public UILabel m_EquipLevel;
    public UILabel m_EquipEXP;
    public UISprite m_EquipEXPFill;
    [HideInInspector]
    public DB_EQUIP_DATA m_Equip;
    public UISprite m_SelectEquipIcon;
    public UISprite m_SelectEquipRank;
    public UISprite[] m_Rank;
    public UISprite m_EquipElement;
    public UILabel m_EquipElementNum;
    public UILabel m_EquipElementAgainCost;
    public GameObject m_EquipElementAgain;

    void Awake()
    {
        Init();
    }

    protected override void Start()
    {
        m_BackBtn.SetActive(false);
        UIEventListener.Get(m_EquipElementAgain).onClick = OnClickElementAgain;
    }

    /// <summary>
    /// Create registers this on the back-event stack; it runs the base Back and then destroys the
    /// window's GameObject.
    /// </summary>
    public void OnBackBtn(GameObject obj)
    {
        Back();
        Destroy(this.gameObject);
    }

    //生成此界面
    public override void Open()
    {
        // Open and Resume share this logic: create when no instance exists, otherwise only
        // reactivate an inactive one. Neither fills in data, so SetData has to be called
        // separately.
        if (g_Instance == null)
        {
            Create();
        }
        else
        {
            if (g_Instance != null && !g_Instance.gameObject.activeInHierarchy)
            {
                g_Instance.gameObject.SetActive(true);
            }
        }
        // The main screen lock is cleared whichever branch ran.
        MainScreenControll.g_Lock = false;
    }

    public override void Resume()
    {
        if (g_Instance == null)
        {
            Create();
        }
        else
        {
            if (g_Instance != null && !g_Instance.gameObject.activeInHierarchy)
            {
                g_Instance.gameObject.SetActive(true);
            }
        }
        MainScreenControll.g_Lock = false;
    }

    protected override void Init()
    {
    }

    public void ResetData(DB_EQUIP_DATA equip)
    {
        SetData(equip);
    }

    public void SetData(DB_EQUIP_DATA equip)
    {
        // This is the static definition for the item type. When it is missing, the method returns
        // before touching any label or m_Equip, so the previous display stays.
        _EQUIPDATA_ nEquip = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(equip.uEquipID);

        if (nEquip == null)
            return;

        m_Equip = equip;

        m_EquipName.text = nEquip.pName;
        m_SelectEquipIcon.atlas = GData.dataLoadManager.LoadAtlas("Data/ICON/Equip1/Equip1");
        m_SelectEquipIcon.spriteName = nEquip.pSprite;
        m_SelectEquipRank.spriteName = GData.PlayerParams.GetEquipRankSprite(equip.cRank);

        int[] rst = new int[2];
        // GetEquipAttr supplies the computed attack at index 0 and defense at index 1.
        rst = GData.PlayerParams.GetEquipAttr(equip);
        m_EquipATK.text = rst[0].ToString();
        m_EquipDEF.text = rst[1].ToString();

        m_EquipSPD.text = nEquip.fAttackSpeed.ToString();
        m_EquipAttackange.text = nEquip.iAttackRange.ToString();

        string sprite = string.Empty;
        // The element code selects both the icon sprite name and the suffix of the effect path.
        // Codes outside the five listed give an empty name, so the icon is blank and the effect
        // path ends at its bare prefix.
        switch ((DB_EQUIP_DATA.ELEMENT_TYPE)equip.cElement)
        {
            case DB_EQUIP_DATA.ELEMENT_TYPE.E_ELEMENT_DARK:
                sprite = "dark";
                break;
            case DB_EQUIP_DATA.ELEMENT_TYPE.E_ELEMENT_THUNDER:
                sprite = "thunder";
                break;
            case DB_EQUIP_DATA.ELEMENT_TYPE.E_ELEMENT_FIRE:
                sprite = "fire";
                break;
            case DB_EQUIP_DATA.ELEMENT_TYPE.E_ELEMENT_LIGHT:
                sprite = "light";
                break;
            case DB_EQUIP_DATA.ELEMENT_TYPE.E_ELEMENT_WATER:
                sprite = "water";
                break;
            default:
                sprite = string.Empty;
                break;
        }

        m_EquipElement.spriteName = sprite;
        m_EquipElementNum.text = equip.nElementAtk.ToString();
        m_EquipElementAgainCost.text = _PRICEDATA_.GetElementAgainPrice().ToString();

        // Items with a nonzero uExclusiveHero read the exclusive experience table and all others
        // read the general one; the display steps are otherwise identical.
        if (nEquip.uExclusiveHero != 0)
        {
            long maxLevel = GData.PlayerParams.GetEquipMaxLevel(equip);
            // Experience is shown against the requirement of the next level, so at level 4 the
            // label reads lExp/GetExp(5).
            long nNowExp = _EXPDATA_.g_ExclusiveEquipExp.GetExp(equip.cLevel + 1);
            m_EquipLevel.text = "LV." + equip.cLevel + "/" + maxLevel;
            m_EquipEXP.text = ((int)equip.lExp).ToString() + "/" + nNowExp;
            // The bar maps the rate r to 0.2 + 0.8r, so a rate of 0 still shows 0.2 filled and a
            // rate of 0.5 shows 0.6.
            m_EquipEXPFill.fillAmount = 0.2f + 0.8f * _EXPDATA_.g_ExclusiveEquipExp.GetExpRate(equip.cLevel, equip.lExp);
        }
        else
        {
            long maxLevel = GData.PlayerParams.GetEquipMaxLevel(equip);
            long nNowExp = _EXPDATA_.g_GeneralEquipExp.GetExp(equip.cLevel + 1);
            m_EquipLevel.text = "LV." + equip.cLevel + "/" + maxLevel;
            m_EquipEXP.text = ((int)equip.lExp).ToString() + "/" + nNowExp;
            m_EquipEXPFill.fillAmount = 0.2f + 0.8f * _EXPDATA_.g_GeneralEquipExp.GetExpRate(equip.cLevel, equip.lExp);
        }

        // The first cRank rank sprites are shown and the rest hidden; for example, cRank 3 with
        // five sprites activates indices 0 to 2.
        for (int i = 0; i < m_Rank.Length; ++i)
        {
            if (i + 1 <= equip.cRank)
            {
                m_Rank[i].gameObject.SetActive(true);
            }
            else
            {
                m_Rank[i].gameObject.SetActive(false);
            }
        }

        //crateeffect
        GData.CreateEffectObject("Data/par/Sys_effect/sys_wep_element_" + sprite, this.transform, 100, new Vector3(0, -40, -20));
    }


    /// <summary>
    /// The guards run in order: no record, an element code of 0, and an element rank that differs
    /// from the item rank. Each failed guard shows a message window and stops, and only after all
    /// of them is the price compared with the player's points.
    /// </summary>
    void OnClickElementAgain(GameObject go)
    {
        if (m_Equip == null)
            return;

        if (m_Equip.cElement == 0)
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(2860));
            return;
        }

        if (m_Equip.cElementRank != m_Equip.cRank)
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(2861));
            return;
        }

        var now = _PRICEDATA_.GetElementAgainPrice();
        // Paid and free points are summed. With a price of 100, 60 paid and 30 free points (90 in
        // total) open the charge prompt instead of the confirmation.
        if (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() < now)
        {
            CommonAskWnd.CreateCommonYesNoWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(4213), ShowChargeWnd, null, true);
        }
        else
        {
            CommonAskWnd.CreateCommonYesNoWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(2866), EquipElementAgain, null, true);
        }
    }

    /// <summary>
    /// This is the yes-handler of the shortage prompt, and it opens the charge window.
    /// </summary>
    bool ShowChargeWnd()
    {
        ChargeWnd.CreateChargeWnd();
        return true;
    }
    /// <summary>
    /// On confirmation, only the unique ID of the displayed record is sent, and nothing here
    /// updates the display.
    /// </summary>
    bool EquipElementAgain()
    {
        C2M_EquipElementAgain pak = new C2M_EquipElementAgain();
        pak.lEquipID = m_Equip.lUniqueID;

        MainScreenControll.g_Instance.PostPacket(pak);
        return true;
    }

    /// <summary>
    /// An existing instance is returned as is. Otherwise the prefab is loaded and moved to z -1000
    /// with x and y kept, then linked to the main screen controller, with OnBackBtn pushed so the
    /// back action closes this window.
    /// </summary>
    public static EquipElementResult Create()
    {
        if (g_Instance != null)
        {
            return g_Instance;
        }

        g_Instance = GData.dataLoadManager.LoadUI<EquipElementResult>("THSGUIEx/EquipWnd/EquipElementResult");
        g_Instance.transform.localPosition = new Vector3(g_Instance.transform.localPosition.x, g_Instance.transform.localPosition.y, -1000);
        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
        g_Instance.Init();
        return g_Instance;
    }
}
