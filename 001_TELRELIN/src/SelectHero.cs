/*
 * Builds a hero picker over all the player's heroes. Create makes a sort control, overrides its
 * saved order with the caller's orderType without saving it, and lists the heroes at once. A row
 * gets the "!" mark when the picker's window can act on that hero. A click raises OnClickItem and
 * counts down the picks until Close reactivates m_LastWnd and destroys the picker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// 選擇英雄: hero picker laid over the equip, limit-break and rank-up windows. The heroes are
/// listed at once in Create, so callers can reach m_HeroUnitList right away. After m_SelectCount
/// picks the picker closes itself and its owner (m_LastWnd) stays.
/// </summary>
public class SelectHero : MonoBehaviour
{
    public enum CreateType
    {
        HeroEquip,
        HeroExceed,
        HeroUpgrade,
    }

    public UIGrid m_Grid;
    public UIScrollView m_ScrollView;
    public UILabel m_NumLabel;
    public GameObject m_CloseBtn;

    [HideInInspector]
    public GameObject m_LastWnd;
    [HideInInspector]
    public List<HeroUnit> m_HeroUnitList = new List<HeroUnit>();

    public event Action<SelectHero, HeroUnit> OnClickItem;

    private CreateType m_CreateType;
    private int m_SelectCount;
    private OrderObject m_OrderObject;

    public static SelectHero Create(CreateType type, Transform parent, Vector3 localPosition, int selectCount, OrderObject.HeroOrderType orderType)
    {
        SelectHero select = GData.dataLoadManager.LoadUI<SelectHero>("THSGUIEx/HeroWnd/SelectHero", true);
        select.transform.parent = parent;
        select.transform.localPosition = localPosition;
        select.m_CreateType = type;
        select.m_SelectCount = selectCount;
        select.m_OrderObject = OrderObject.Create(select.transform, new Vector3(500, 204, -10), OrderObject.OrderType.Hero, select.Order);
        // SetIndex neither saves nor calls back, so the caller's order is shown without changing
        // the stored one. Order below then builds the list once. A sort the user picks later is
        // saved.
        select.m_OrderObject.SetIndex((int)orderType);
        UIEventListener.Get(select.m_CloseBtn).onClick = select.Close;
        select.Order();
        return select;
    }

    public void Order()
    {
        foreach (HeroUnit unit in m_HeroUnitList)
        {
            if (unit != null)
                DestroyImmediate(unit.gameObject);
        }
        m_HeroUnitList.Clear();

        // A profession order lists only that profession, but m_NumLabel still counts every hero.
        foreach (DB_HERO_DATA hero in m_OrderObject.GetHeroOrderList(GData.PlayerParams.m_Heros.Values.ToList()))
        {
            HeroUnit unit = HeroUnit.Create(m_Grid.transform);
            unit.SetData(hero, true);
            unit.HeroJobSprite(hero);
            unit.OrderLabel((OrderObject.HeroOrderType)m_OrderObject.m_Index);
            if (IsMarked(hero))
                unit.ShowExclamationMark();
            unit.m_ClickFunc += ClickHeroUnit;
            m_HeroUnitList.Add(unit);
        }
        m_NumLabel.text = GData.PlayerParams.m_Heros.Count + "/" + GData.PlayerParams.GetHeroLimit();
        m_Grid.repositionNow = true;
        m_ScrollView.ResetPosition();
    }

    /// <summary>
    /// The "!" mark shows the heroes this picker's window can act on now.
    /// </summary>
    private bool IsMarked(DB_HERO_DATA hero)
    {
        switch (m_CreateType)
        {
            case CreateType.HeroExceed:
                return GData.PlayerParams.IsHeroCanExceed(hero);
            case CreateType.HeroUpgrade:
                return GData.PlayerParams.IsHeroCanUpgrade(hero);
            default:
                // For the equip picker, a hero is marked when any equipment from GetNoSetEquipS
                // both fits it and counts as new for it.
                return GData.PlayerParams.GetNoSetEquipS().Exists(e => GData.PlayerParams.IsCanEquip(hero, e) && GData.PlayerParams.IsNewHeroEquip(hero, e));
        }
    }

    private void ClickHeroUnit(HeroUnit unit)
    {
        if (OnClickItem != null)
            OnClickItem(this, unit);

        // Same countdown as in SelectEquip: the handler runs first, and at zero or below the
        // picker closes.
        if (--m_SelectCount <= 0)
            Close(null);
    }

    public void Close(GameObject obj)
    {
        if (m_LastWnd != null)
            m_LastWnd.SetActive(true);
        Destroy(gameObject);
    }

    public void TutorialClickOnItem()
    {
        // Expects at least one row. Index 0 is the first hero in the current order.
        ClickHeroUnit(m_HeroUnitList[0]);
    }
}
