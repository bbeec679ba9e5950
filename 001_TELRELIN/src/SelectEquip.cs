/*
 * Builds an equipment picker over the list its owner passes in. Create stores the type, pick count
 * and list, makes a sort control whose callback is Order, and builds the rows once. Each row click
 * raises OnClickItem and counts down the picks. At zero, Close reactivates m_LastWnd if it is set
 * and destroys the picker.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// 選擇裝備: equipment picker laid over the exceed, merge, rank-up and element windows. It lists
/// the equipment its owner hands in; after m_SelectCount picks it closes itself.
/// </summary>
public class SelectEquip : MonoBehaviour
{
    public enum CreateType
    {
        EquipExceed,
        EquipMerge,
        EquipUpgrade,
        EquipUpdateElement,
    }

    public UIGrid m_Grid;
    public UIScrollView m_ScrollView;
    public UILabel m_NumLabel;
    public GameObject m_CloseBtn;

    [HideInInspector]
    public GameObject m_LastWnd;
    [HideInInspector]
    public List<EquipUnit> m_EquipUnitList = new List<EquipUnit>();

    public event Action<SelectEquip, EquipUnit> OnClickItem;

    private CreateType m_CreateType;
    private int m_SelectCount;
    private List<DB_EQUIP_DATA> m_Equips;
    private OrderObject m_OrderObject;

    public static SelectEquip Create(CreateType type, Transform parent, Vector3 localPosition, int selectCount, List<DB_EQUIP_DATA> equips)
    {
        SelectEquip select = GData.dataLoadManager.LoadUI<SelectEquip>("THSGUIEx/EquipWnd/SelectEquip", true);
        select.transform.parent = parent;
        select.transform.localPosition = localPosition;
        select.m_CreateType = type;
        select.m_SelectCount = selectCount;
        // The list is stored by reference and re-sorted on every Order call, so changes the owner
        // makes to it show at the next sort.
        select.m_Equips = equips;
        select.m_OrderObject = OrderObject.Create(select.transform, new Vector3(500, 204, -10), OrderObject.OrderType.Equip, select.Order);
        UIEventListener.Get(select.m_CloseBtn).onClick = select.Close;
        select.Order();
        return select;
    }

    public void Order()
    {
        foreach (EquipUnit unit in m_EquipUnitList)
        {
            if (unit != null)
                DestroyImmediate(unit.gameObject);
        }
        m_EquipUnitList.Clear();

        foreach (DB_EQUIP_DATA equip in m_OrderObject.GetEquipOrderList(m_Equips))
        {
            EquipUnit unit = EquipUnit.Create(m_Grid.transform);
            unit.SetData(equip);
            // For the element type an equipped item gets no equipped text and can show the locked
            // text instead. For the other types the equipped text wins over the locked one.
            unit.OrderLabel((OrderObject.EquipOrderType)m_OrderObject.m_Index);
            // 已裝備/已鎖定 (the element window may still pick them)
            if (m_CreateType != CreateType.EquipUpdateElement && GData.PlayerParams.GetEquipUser(equip))
                unit.SetMarkLabel(_STRINGDATA_.GetString(434));
            else if (GData.PlayerParams.GetEquipLock(equip))
                unit.SetMarkLabel(_STRINGDATA_.GetString(436));
            unit.m_ClickFunc += ClickEquipUnit;
            m_EquipUnitList.Add(unit);
        }
        // Counts the passed list, not all owned equipment, against the limit.
        m_NumLabel.text = m_Equips.Count + "/" + GData.PlayerParams.GetEquipLimit();
        m_Grid.repositionNow = true;
        m_ScrollView.ResetPosition();
    }

    private void ClickEquipUnit(EquipUnit unit)
    {
        if (OnClickItem != null)
            OnClickItem(this, unit);

        // The owner's handler runs before the count drops, so it sees the picker still open. With
        // selectCount 1, or 0 or less, the first click closes it.
        if (--m_SelectCount <= 0)
            Close(null);
    }

    public void Close(GameObject obj)
    {
        if (m_LastWnd != null)
            m_LastWnd.SetActive(true);
        Destroy(gameObject);
    }

    public void Tutorial_SelectEquip_FirstSelect()
    {
        // Expects at least one row. Index 0 is the first row in the current order.
        ClickEquipUnit(m_EquipUnitList[0]);
    }
}
