/*
 * A singleton window for the exceed step on a chosen piece of equipment. It shows the item's
 * stats, skill and level progress, plus the level before and after (+5), and posts an exceed
 * request. CreateEquipExceedWnd loads the prefab under the main panel and registers OnBackBtn on
 * the back-event stack. Clicking the main equipment slot opens a SelectEquip list of the player's
 * items with a nonzero uExclusiveHero. Picking one calls SetData, which stores the record in
 * m_Equip, and the OK button then sends that record's unique ID.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class EquipExceedWnd : BaseWnd
{
    static public EquipExceedWnd g_Instance;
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
    public UILabel m_EquipExceedLevelBefore;
    public UILabel m_EquipExceedLevelAfter;
    public UILabel m_NeedCost;
    /// <summary>
    /// This slot is reset by ShowExceedNeed.
    /// </summary>
    public EquipUnit m_EquipUnit;
    [HideInInspector]
    public DB_EQUIP_DATA m_Equip;
    [HideInInspector]
    public GameObject m_LastWnd;
    public UISprite m_SelectEquipIcon;
    public UISprite m_SelectEquipRank;
    public GameObject m_MainEquipObj;
    public GameObject m_ExceedOKBtn;
    /// <summary>
    /// This holds the picker from the latest OnClickMainEquip, and each click creates a new one.
    /// </summary>
    protected SelectEquip m_SelectEquip;
    public UISprite[] m_Rank;

    protected override void Start()
    {
        m_BackBtn.SetActive(false);
        UIEventListener.Get(m_MainEquipObj).onClick = OnClickMainEquip;
        UIEventListener.Get(m_ExceedOKBtn).onClick = OnExceedOK;
    }

    void Update()
    {
    }

    public void OnBackBtn(GameObject obj)
    {
        // When an earlier window is set, it is shown again (its own back handler is still on the
        // back stack); otherwise the base Back runs. Either way this object is then destroyed.
        if (m_LastWnd != null)
        {
            m_LastWnd.SetActive(true);
        }
        else
        {
            Back();
        }

        Destroy(this.gameObject);
    }

    public void resetData(DB_EQUIP_DATA equip)
    {
        SetData(equip);
    }

    public void SetData(DB_EQUIP_DATA equip)
    {
        // A missing table entry leaves the labels and m_Equip unchanged.
        _EQUIPDATA_ nEquip = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(equip.uEquipID);

        if (nEquip == null)
            return;

        m_Equip = equip;

        m_EquipName.text = nEquip.pName;
        m_SelectEquipIcon.atlas = GData.dataLoadManager.LoadAtlas("Data/ICON/Equip1/Equip1");
        m_SelectEquipIcon.spriteName = nEquip.pSprite;
        m_SelectEquipRank.spriteName = GData.PlayerParams.GetEquipRankSprite(equip.cRank);

        // The skill labels are written only when the skill exists, so a missing skill leaves the
        // previous item's text in place.
        _SKILLDATA_ skill = _GAMEDATA_<uint, _SKILLDATA_>.GetData(nEquip.uEquipSkill);
        if (skill != null)
        {
            m_EquipSkillName.text = skill.pName;
            m_EquipSkillComment.text = skill.pDetail;
        }

        int[] rst = new int[2];
        rst = GData.PlayerParams.GetEquipAttr(equip);
        m_EquipATK.text = rst[0].ToString();
        m_EquipDEF.text = rst[1].ToString();

        m_EquipSPD.text = nEquip.fAttackSpeed.ToString();
        m_EquipAttackange.text = nEquip.iAttackRange.ToString();

        m_EquipExceedLevelBefore.text = "LV." + equip.cLevel;
        // The target level is always the current level plus 5, so LV.10 shows LV.15; it is not
        // limited to the max level here.
        m_EquipExceedLevelAfter.text = "LV." + (equip.cLevel + 5);
        if (nEquip.uExclusiveHero != 0)
        {
            long maxLevel = GData.PlayerParams.GetEquipMaxLevel(equip);
            long nNowExp = _EXPDATA_.g_ExclusiveEquipExp.GetExp(equip.cLevel + 1);
            m_EquipLevel.text = "LV." + equip.cLevel + "/" + maxLevel;
            m_EquipEXP.text = ((int)equip.lExp).ToString() + "/" + nNowExp;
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

        // The first cRank rank sprites are activated and the remaining ones hidden.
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

        // The cost label is cleared on every SetData that gets past the table lookup.
        m_NeedCost.text = string.Empty;
    }

    /// <summary>
    /// Resets the slot and shows a fixed count of 0/10.
    /// </summary>
    public void ShowExceedNeed()
    {
        m_EquipUnit.ResetData();
        m_EquipUnit.m_Num.text = "0/10";
    }

    public void OnClickMainEquip(GameObject obj)
    {
        // The list keeps only records whose table entry exists and has a nonzero uExclusiveHero,
        // so other items never appear in the picker.
        List<DB_EQUIP_DATA> equips = new List<DB_EQUIP_DATA>();
        foreach (var v in GData.PlayerParams.m_Equips.Values)
        {
            _EQUIPDATA_ e = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(v.uEquipID);
            if (e != null && e.uExclusiveHero != 0)
            {
                equips.Add(v);
            }
        }

        m_SelectEquip = SelectEquip.Create(SelectEquip.CreateType.EquipExceed, this.transform, new Vector3(0, 0, -1000), 1, equips);
        // The picker's m_LastWnd points back to this window, and OnClickSelectMainEquip receives
        // its item clicks.
        m_SelectEquip.m_LastWnd = this.gameObject;
        m_SelectEquip.OnClickItem += OnClickSelectMainEquip;
    }

    public void OnClickSelectMainEquip(SelectEquip obj, EquipUnit Equip)
    {
        var DB_EQUIP_DATA = Equip.m_DBEquipData;

        // A unit without a record is ignored; otherwise the window redisplays the chosen item.
        if (DB_EQUIP_DATA == null)
            return;

        SetData(DB_EQUIP_DATA);
    }

    public void OnExceedOK(GameObject obj)
    {
        if (m_Equip == null)
            return;

        // The request carries only the unique ID, and the display is not refreshed here.
        C2M_EquipExceed pak = new C2M_EquipExceed();
        pak.lEquipID = m_Equip.lUniqueID;
        
        MainScreenControll.g_Instance.PostPacket(pak);
    }

    /// <summary>
    /// Unlike EquipElementResult.Create, this also reparents the window under GData.m_MainPanel and
    /// does not call Init. An existing instance is returned unchanged.
    /// </summary>
    public static EquipExceedWnd CreateEquipExceedWnd()
    {
        if (g_Instance != null)
        {
            return g_Instance;
        }

        g_Instance = GData.dataLoadManager.LoadUI<EquipExceedWnd>("THSGUIEx/EquipWnd/EquipExceedWnd");
        g_Instance.transform.parent = GData.m_MainPanel.transform;
        g_Instance.transform.localPosition = new Vector3(g_Instance.transform.localPosition.x, g_Instance.transform.localPosition.y, -1000);
        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
        return g_Instance;
    }
}
