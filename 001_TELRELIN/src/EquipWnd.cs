/*
 * Builds the equipment list window and keeps one instance in g_Instance. Creation loads the view,
 * pushes its back handler and runs Init, which makes a sort control whose change callback is
 * Order. Order rebuilds every EquipUnit row from the player's equipment in the sorted order and
 * marks each row as equipped or locked. Clicking a row sets m_NowSelectEquip and fills the stat
 * labels. The lock and detail buttons act on that selection, and RefreshData updates one row, and
 * the stat panel if that row is selected, once the server answers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// 裝備列表畫面: every owned equipment in the order of the sort control, the selected one's stats,
/// a lock toggle (C2M_EquipLock, answered by M2C_EquipLock → RefreshData) and the detail button.
/// </summary>
public class EquipWnd : BaseWnd
{
    public static EquipWnd g_Instance;

    public UILabel m_NameLabel;
    public UILabel m_LevelLabel;
    public UILabel m_ATKLabel;
    public UILabel m_DEFLabel;
    public UILabel m_NumLabel;
    public UILabel m_LockLabel;
    public UIScrollView m_ScrollView;
    public UIGrid m_Grid;
    public GameObject m_InfoBtn;
    public GameObject m_LockBtn;

    protected DB_EQUIP_DATA m_NowSelectEquip;
    protected List<EquipUnit> m_EquipUnitList = new List<EquipUnit>();
    private OrderObject m_OrderObject;

    public static EquipWnd CreateEquipWnd()
    {
        // A second call returns the live window without reloading the view or pushing another back
        // handler.
        if (g_Instance != null)
        {
            return g_Instance;
        }
        // The tutorial check runs before the view loads, and only on first creation because of the
        // early return above.
        TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.EquipWnd));
        g_Instance = GData.dataLoadManager.LoadUI<EquipWnd>("THSGUIEx/EquipWnd/EquipWnd", true);
        g_Instance.transform.localPosition = new Vector3(g_Instance.transform.localPosition.x, g_Instance.transform.localPosition.y, -1000);
        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
        g_Instance.Init();
        return g_Instance;
    }

    protected override void Init()
    {
        base.Init();
        UIEventListener.Get(m_InfoBtn).onClick = OnInfoBtn;
        UIEventListener.Get(m_LockBtn).onClick = OnLockBtn;
        m_OrderObject = OrderObject.Create(transform, new Vector3(500, 204, -10), OrderObject.OrderType.Equip, Order);
        // Order is called directly because the sort control calls back only on a later change. The
        // first row is then selected, so the stat panel is filled whenever rows exist.
        Order();
        if (m_EquipUnitList.Count > 0)
        {
            EquipClick(m_EquipUnitList[0]);
        }
    }

    public void OnBackBtn(GameObject obj)
    {
        Back();
        Destroy(gameObject);
    }

    public override void Open()
    {
        Resume();
    }

    public override void Resume()
    {
        if (g_Instance == null)
        {
            CreateEquipWnd();
        }
        else if (!g_Instance.gameObject.activeInHierarchy)
        {
            g_Instance.gameObject.SetActive(true);
        }
        MainScreenControll.g_Lock = false;
    }

    public void Order()
    {
        // Old rows are destroyed immediately, not at frame end, so they are gone from the grid
        // before it is repositioned below. The null check skips rows that are already destroyed.
        foreach (EquipUnit unit in m_EquipUnitList)
        {
            if (unit != null)
                DestroyImmediate(unit.gameObject);
        }
        m_EquipUnitList.Clear();

        // The sort works on a snapshot of the player's equipment values. A profession order also
        // filters, so fewer rows can be shown than m_NumLabel counts.
        foreach (DB_EQUIP_DATA equip in m_OrderObject.GetEquipOrderList(GData.PlayerParams.m_Equips.Values.ToList()))
        {
            EquipUnit unit = EquipUnit.Create(m_Grid.transform);
            unit.SetData(equip);
            // m_Index is cast to the equipment order type because this control was created with
            // OrderType.Equip.
            unit.OrderLabel((OrderObject.EquipOrderType)m_OrderObject.m_Index);
            SetMark(unit);
            unit.m_ClickFunc += EquipClick;
            m_EquipUnitList.Add(unit);
        }
        m_Grid.repositionNow = true;
        m_ScrollView.ResetPosition();
        // Shows all owned equipment over the limit, not the rows shown: 37 owned with a limit of
        // 100 gives 37/100.
        m_NumLabel.text = GData.PlayerParams.m_Equips.Count + "/" + GData.PlayerParams.GetEquipLimit();
    }

    /// <summary>
    /// 已裝備 / 已鎖定
    /// </summary>
    private void SetMark(EquipUnit unit)
    {
        // The equipped text takes precedence, so an item that is both equipped and locked shows
        // only the equipped text. The mark object shows when either is true.
        bool user = GData.PlayerParams.GetEquipUser(unit.m_DBEquipData);
        bool locked = GData.PlayerParams.GetEquipLock(unit.m_DBEquipData);
        unit.SetMarkLabel(user ? _STRINGDATA_.GetString(434) : locked ? _STRINGDATA_.GetString(436) : string.Empty);
        unit.m_Mark.SetActive(user || locked);
    }

    void EquipClick(EquipUnit unit)
    {
        // Every row's selection object is cleared first, so only the clicked row looks selected.
        foreach (EquipUnit item in m_EquipUnitList)
        {
            item.m_SelectObj.SetActive(false);
        }
        unit.SetSelect();
        m_NowSelectEquip = unit.m_DBEquipData;
        ShowEquipInfo();
    }

    private void ShowEquipInfo()
    {
        // EquipData may be null, which gives an empty name, while level and attributes still come
        // from the player data. attr[0] feeds attack and attr[1] feeds defence.
        _EQUIPDATA_ data = m_NowSelectEquip.EquipData;
        m_NameLabel.text = data != null ? data.pName : string.Empty;
        m_LevelLabel.text = "Lv." + m_NowSelectEquip.cLevel + "/" + GData.PlayerParams.GetEquipMaxLevel(m_NowSelectEquip);
        int[] attr = GData.PlayerParams.GetEquipAttr(m_NowSelectEquip);
        m_ATKLabel.text = attr[0].ToString();
        m_DEFLabel.text = attr[1].ToString();
        m_LockLabel.text = GData.PlayerParams.GetEquipLock(m_NowSelectEquip) ? _STRINGDATA_.GetString(436) : string.Empty;
    }

    /// <summary>
    /// The server flips the lock; its answer comes back through RefreshData.
    /// </summary>
    public void OnLockBtn(GameObject obj)
    {
        // Nothing is sent before a row has been selected.
        if (m_NowSelectEquip == null)
        {
            return;
        }
        C2M_EquipLock send = new C2M_EquipLock();
        send.lEquip = m_NowSelectEquip.lUniqueID;
        MainScreenControll.g_Instance.PostPacket(send);
    }

    public void RefreshData(DB_EQUIP_DATA equip)
    {
        // Matches on lUniqueID, so the reply's new object replaces the row's data. An equipment
        // not in the current rows, for example one filtered out by the sort, is ignored.
        EquipUnit unit = m_EquipUnitList.Find(r => r.m_DBEquipData.lUniqueID == equip.lUniqueID);
        if (unit == null)
        {
            return;
        }
        unit.SetData(equip);
        unit.OrderLabel((OrderObject.EquipOrderType)m_OrderObject.m_Index);
        SetMark(unit);
        // The selection is switched to the new object too, so later lock and detail taps use the
        // updated state.
        if (m_NowSelectEquip != null && m_NowSelectEquip.lUniqueID == equip.lUniqueID)
        {
            m_NowSelectEquip = equip;
            ShowEquipInfo();
        }
    }

    /// <summary>
    /// The detail window is laid over this hidden list and shows it again when it is closed
    /// (m_WndObj), as MakeItemWnd does.
    /// </summary>
    public void OnInfoBtn(GameObject obj)
    {
        if (m_NowSelectEquip == null)
        {
            return;
        }
        EquipDetailWnd detail = EquipDetailWnd.Create(true);
        detail.m_EquipWnd = this;
        detail.m_WndObj = gameObject;
        detail.transform.parent = m_MainScreenControll.transform;
        detail.SetData(m_NowSelectEquip);
        gameObject.SetActive(false);
    }

    public void Tutorial_EquipWnd_SecondEquipUnitClick()
    {
        // Expects at least two rows. Index 1 is the second row in the current sort order.
        EquipClick(m_EquipUnitList[1]);
    }
}
