/*
 * Provides a sort-and-filter control shared by the hero, equipment and item lists. Create loads
 * the view, restores the saved index and direction from PlayerPrefs under a key built from the
 * OrderType, and builds one button per order name. Choosing an order or flipping the direction
 * saves both values and calls the owner's callback, which then asks GetHeroOrderList,
 * GetEquipOrderList or GetItemOrderList for a new list. The direction applies to every order, and
 * the profession orders filter as well as sort.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// 排序按鈕: the sort control of the hero, equipment and item lists. The chosen order is kept in
/// PlayerPrefs ("HeroOrder"/"HeroOrderDescending" are also read by TeamWnd and the hero pickers),
/// and the owner's callback rebuilds its list after each change.
/// </summary>
public class OrderObject : MonoBehaviour
{
    public enum OrderType
    {
        Hero,
        Equip,
        Item,
    }

    /// <summary>
    /// Saber to Archer have the values of _HERODATA_.ProfessionType and show only heroes of that
    /// profession.
    /// </summary>
    public enum HeroOrderType
    {
        None,
        Saber,
        Rider,
        Caster,
        Priest,
        Pope,
        Archer,
        Get,    //入手順
        Rank,   //武將位階
        Attack, //武將攻擊力
    }

    /// <summary>
    /// HeroWarrior to HeroArcher show only equipment for that profession, in the same order as
    /// HeroOrderType.Saber to Archer.
    /// </summary>
    public enum EquipOrderType
    {
        All,
        Star,
        GetTime,
        HeroWarrior,
        HeroKnight,
        HeroMaster,
        HeroSage,
        HeroBishop,
        HeroArcher,
        Attack,
    }

    public GameObject m_OrderBtn;     //打開排序列表
    public UILabel m_OrderLabel;      //目前排序
    public GameObject m_DescendingBtn; //升降序
    public UILabel m_DescendingLabel;
    public GameObject m_ListPanel;
    public UIGrid m_ListGrid;

    /// <summary>
    /// Indexes HeroOrderType or EquipOrderType depending on m_Type. For Item it picks nothing,
    /// because items have a single order.
    /// </summary>
    [HideInInspector]
    public int m_Index;
    [HideInInspector]
    public bool m_IsDescending;

    private OrderType m_Type;
    private Action m_OnChange;

    public static OrderObject Create(Transform parent, Vector3 localPosition, OrderType type, Action onChange)
    {
        OrderObject order = GData.dataLoadManager.LoadUI<OrderObject>("THSGUIEx/Other/OrderObject");
        order.transform.parent = parent;
        order.transform.localPosition = localPosition;
        order.m_Type = type;
        order.m_OnChange = onChange;
        // The saved values are read before Init so the labels show them. The callback is not
        // called here, so the owner must build its first list itself.
        order.m_Index = PlayerPrefs.GetInt(order.PrefsKey, 0);
        order.m_IsDescending = PlayerPrefs.GetInt(order.PrefsKey + "Descending", 0) == 1;
        order.Init();
        return order;
    }

    private string PrefsKey
    {
        // Enum name plus Order: Equip gives the keys EquipOrder and EquipOrderDescending.
        get { return m_Type + "Order"; }
    }

    private void Init()
    {
        // Items get no names, so no buttons are built and the order button is hidden below.
        string[] names = m_Type == OrderType.Hero ? Enum.GetNames(typeof(HeroOrderType))
                       : m_Type == OrderType.Equip ? Enum.GetNames(typeof(EquipOrderType))
                       : new string[0];
        for (int i = 0; i < names.Length; i++)
        {
            // A for-loop variable is shared across iterations, so i is copied to give each click
            // lambda its own index.
            int index = i;
            OrderButton button = OrderButton.Create(m_ListGrid.transform);
            button.gameObject.name = "Order_" + names[i];
            button.m_ButtonLabel.text = names[i];
            UIEventListener.Get(button.gameObject).onClick = x => SelectOrder(index);
        }
        m_ListGrid.repositionNow = true;
        m_ListPanel.SetActive(false);
        m_OrderBtn.SetActive(names.Length > 0);
        UIEventListener.Get(m_OrderBtn).onClick = x => m_ListPanel.SetActive(!m_ListPanel.activeSelf);
        UIEventListener.Get(m_DescendingBtn).onClick = x =>
        {
            m_IsDescending = !m_IsDescending;
            Save();
        };
        ShowLabels();
    }

    /// <summary>
    /// Shows another order without saving it, for a picker opened on a given order.
    /// </summary>
    public void SetIndex(int index)
    {
        // Only the labels are refreshed. m_OnChange is not called, so the caller must rebuild its
        // list after this.
        m_Index = index;
        ShowLabels();
    }

    public void SelectOrder(int index)
    {
        m_Index = index;
        m_ListPanel.SetActive(false);
        Save();
    }

    private void Save()
    {
        PlayerPrefs.SetInt(PrefsKey, m_Index);
        PlayerPrefs.SetInt(PrefsKey + "Descending", m_IsDescending ? 1 : 0);
        ShowLabels();
        if (m_OnChange != null)
        {
            m_OnChange();
        }
    }

    private void ShowLabels()
    {
        m_OrderLabel.text = m_Type == OrderType.Hero ? ((HeroOrderType)m_Index).ToString()
                          : m_Type == OrderType.Equip ? ((EquipOrderType)m_Index).ToString()
                          : string.Empty;
        m_DescendingLabel.text = m_IsDescending ? "▼" : "▲";
    }

    private List<T> Sort<T>(IEnumerable<T> list, Func<T, long> key)
    {
        // OrderBy and OrderByDescending are stable, so items with equal keys keep their input
        // order.
        return (m_IsDescending ? list.OrderByDescending(key) : list.OrderBy(key)).ToList();
    }

    public List<DB_HERO_DATA> GetHeroOrderList(List<DB_HERO_DATA> heros)
    {
        HeroOrderType type = (HeroOrderType)m_Index;
        switch (type)
        {
            case HeroOrderType.Rank:
                // Rank outweighs level while levels stay below 1000: rank 3 at level 45 gives
                // 3045, which is above rank 2 at level 99 (2099).
                return Sort(heros, h => h.rank * 1000L + h.level);
            case HeroOrderType.Attack:
                return Sort(heros, h => GData.PlayerParams.GetHeroBaseAttr(h)[1]);
            case HeroOrderType.None:
            case HeroOrderType.Get:
                // None and Get share the unique ID as their sort key.
                return Sort(heros, h => h.lUniqueID);
            // The remaining values, Saber to Archer, keep only heroes whose profession number
            // equals the enum value and sort them by level. Heroes without HeroData are dropped.
            default:
                // 職業篩選
                return Sort(heros.Where(h => h.HeroData != null && (int)h.HeroData.eProfessionType == (int)type), h => h.level);
        }
    }

    public List<DB_EQUIP_DATA> GetEquipOrderList(List<DB_EQUIP_DATA> equips)
    {
        EquipOrderType type = (EquipOrderType)m_Index;
        switch (type)
        {
            case EquipOrderType.Star:
                // Star uses the same rank-then-level key: cRank 5 with cLevel 20 gives 5020.
                return Sort(equips, e => e.cRank * 1000L + e.cLevel);
            case EquipOrderType.Attack:
                return Sort(equips, e => GData.PlayerParams.GetEquipAttr(e)[0]);
            case EquipOrderType.All:
            case EquipOrderType.GetTime:
                return Sort(equips, e => e.lUniqueID);
            // Any other value is treated as a profession filter and the result is sorted by
            // cLevel. Equipment without EquipData is dropped.
            default:
                // 每個職業用兩種成長公式 (1,2 劍士 ... 11,12 弓手)
                int profession = type - EquipOrderType.HeroWarrior + 1;
                // Integer division pairs the formulas: for HeroKnight the profession is 2, and
                // formulas 3 and 4 both give (3+1)/2 = 2 and (4+1)/2 = 2.
                return Sort(equips.Where(e => e.EquipData != null && (e.EquipData.cGrowUpFormula + 1) / 2 == profession), e => e.cLevel);
        }
    }

    public List<DB_ITEM_DATA> GetItemOrderList(List<DB_ITEM_DATA> items)
    {
        // Items have one order, by ItemID. Only the direction changes the result.
        return Sort(items, i => i.ItemID);
    }
}
