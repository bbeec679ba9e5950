/*
 * Lists the player's equipment as selectable units so the user can pick items to sell or, when a
 * parent window is attached, to hand to that parent. CreateEquipSelldWnd loads the singleton
 * g_Instance and sets m_Parent, then calls Init, which binds buttons for the mode, builds the sort
 * control and calls UpdatePage. UpdatePage rebuilds every unit from GData.PlayerParams and gives
 * each a click handler that depends on its state. Clicks toggle m_NowSelectList and recompute
 * totals through UpdateSelectList or UpdateSelectListForMerge. In sale mode, CheckOKBtn shows a
 * confirmation panel and ClickOK posts C2M_SellEquipS; in parent mode, CheckOKBtnForMerge passes
 * the selection to m_Parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class EquipSellWnd : BaseWnd
{
    /// <summary>
    /// Units currently under m_ItemGrid, in the order the OrderObject returned; UpdatePage discards
    /// and rebuilds them.
    /// </summary>
    public List<EquipUnit> m_EquipUnitList = new List<EquipUnit>();
    /// <summary>列表容量</summary>
    public const Int32 ITEM_OBJ_CNT = 32;

    /// <summary>
    /// Singleton; while it is set, CreateEquipSelldWnd returns it unchanged, so m_Parent and Init
    /// are applied only on first creation.
    /// </summary>
    public static EquipSellWnd g_Instance;

    public GameObject m_BackBtn;
    public UIGrid m_ItemGrid;
    public UIScrollView m_Scroll;
    public UISlider m_Slider;
    public GameObject m_CheckObject;
    public UIGrid m_SellEquipUintGrid;
    public UILabel m_SellLabel;
    // 排序工具
    public Transform m_OrderObjectParentTransform;
    /// <summary>
    /// Built in Init with UpdatePage as its callback, so changing the sort order rebuilds the whole
    /// list; UpdatePage reads its m_Index and ordering.
    /// </summary>
    private OrderObject m_OrderObject;

    public GameObject m_OKBtn;
    public GameObject m_AutoSelectButton;

    public GameObject m_ClearBtn;

    public UILabel m_SellTitle;
    public UILabel m_SellMoneyTitle;
    public UILabel m_SellMoney;
    public UILabel m_SellCountTitle;
    public UILabel m_SellCount;
    public UILabel m_EquipNum;
    public UISprite m_EquipSellMoneyIcon;

    [HideInInspector]
    public List<DB_EQUIP_DATA> m_EquipList = new List<DB_EQUIP_DATA>();
    /// <summary>
    /// Chosen units in click order; a unit's position here becomes the number drawn on it, and the
    /// size is capped by m_nSelectLimit.
    /// </summary>
    protected List<EquipUnit> m_NowSelectList = new List<EquipUnit>();

    [HideInInspector]
    public EquipMergeWnd m_Parent;

    [HideInInspector]
    public Int32 m_nSelectLimit = 10;

    protected override void Start()
    {
        // The on-screen back button stays hidden; closing goes through OnBackBtn, which
        // CreateEquipSelldWnd pushes on the main screen's back stack.
        m_BackBtn.SetActive(false);
    }

    protected override void Init()
    {
        // m_Parent is assigned before Init runs, so the mode chosen here stays fixed for the
        // window's life.
        if (m_Parent == null)
        {
            // Sale mode: OK opens the confirmation panel, and auto-select is offered.
            UIEventListener.Get(m_OKBtn).onClick += CheckOKBtn;
            UIEventListener.Get(m_AutoSelectButton).onClick = x => OnClickAutoSelect();
        }
        else
        {
            // Parent mode: OK passes the selection to the parent, the cap drops to 8, and
            // auto-select is hidden.
            UIEventListener.Get(m_OKBtn).onClick = CheckOKBtnForMerge;

            m_nSelectLimit = 8;
            m_AutoSelectButton.SetActive(false);
        }

        UIEventListener.Get(m_ClearBtn).onClick = ClickClear;

        // Must exist before UpdatePage, which reads m_OrderObject on its first line of ordering.
        m_OrderObject = OrderObject.Create(m_OrderObjectParentTransform,
            new Vector3(700, 184, -10), OrderObject.OrderType.Equip, UpdatePage);

        UpdatePage();
    }

    public void OnBackBtn(GameObject obj)
    {
        // Runs Back first, then destroys the window object itself.
        Back();

        Destroy(gameObject);
    }

    /// <summary>
    /// Creates the window if no instance exists, otherwise reactivates a hidden one; g_Lock is
    /// cleared either way.
    /// </summary>
    public override void Open()
    {
        if (g_Instance == null)
        {
            CreateEquipSelldWnd();
        }
        else if ((g_Instance != null) && (!g_Instance.gameObject.activeInHierarchy))
            g_Instance.gameObject.SetActive(true);

        MainScreenControll.g_Lock = false;
    }

    /// <summary>
    /// Same steps as Open.
    /// </summary>
    public override void Resume()
    {
        if (g_Instance == null)
        {
            CreateEquipSelldWnd();
        }
        else if ((g_Instance != null) && (!g_Instance.gameObject.activeInHierarchy))
            g_Instance.gameObject.SetActive(true);

        MainScreenControll.g_Lock = false;
    }

    /// <summary>
    /// Resets each unit's data and empties both lists, then puts the slider back at 0; the unit
    /// GameObjects are not destroyed here.
    /// </summary>
    public void ResetAllUnit()
    {
        foreach (var List in m_EquipUnitList)
        {
            List.ResetData();
        }
        m_EquipUnitList.Clear();
        m_NowSelectList.Clear();
        m_Slider.value = 0.0f;
    }

    public void UpdatePage()
    {
        // Takes a fresh snapshot of all owned equipment; the OrderObject decides the display order
        // on the next line.
        m_EquipList = GData.PlayerParams.m_Equips.Values.ToList();

        var equipList = m_OrderObject.GetEquipOrderList(m_EquipList);
        // 清理 
        for (var i = 0; i < m_ItemGrid.transform.childCount; ++i)
        {
            GameObject.Destroy(m_ItemGrid.transform.GetChild(i).gameObject);
        }
        m_ItemGrid.transform.DetachChildren();

        m_EquipUnitList.Clear();
        // Any previous selection is dropped on every rebuild, including a change of sort order.
        m_NowSelectList.Clear();

        foreach (var itemData in equipList)
        {
            EquipUnit item = EquipUnit.Create(m_ItemGrid.transform);
            item.SetData(itemData);
            item.OrderLabel((OrderObject.EquipOrderType)m_OrderObject.m_Index);

            // Equipped takes precedence over locked, which takes precedence over free; equipped
            // and locked units get a mark and a handler that only shows a message, so they can
            // never enter the selection.
            if (GData.PlayerParams.GetEquipUser(itemData))
            {
                item.SetMarkLabel(_STRINGDATA_.GetString(434));
                item.m_Mark.SetActive(true);
                item.m_ClickFunc += ClickOnItemForSetHero;

            }
            else if (GData.PlayerParams.GetEquipLock(itemData))
            {
                item.SetMarkLabel(_STRINGDATA_.GetString(436));
                item.m_Mark.SetActive(true);
                item.m_ClickFunc += ClickOnItemForLock;
            }
            else
            {
                if (m_Parent == null)
                {
                    item.m_ClickFunc += ClickOnItem;

                }
                else
                {
                    // In parent mode, if the parent has no equipment, free units get no click
                    // handler at all and cannot be picked.
                    var CompareEquip = m_Parent.m_Equip;
                    if (CompareEquip != null)
                    {
                        // The parent's own item is marked and only shows a message when clicked.
                        if (CompareEquip == itemData)
                        {
                            item.SetMarkLabel(_STRINGDATA_.GetString(1020));
                            item.m_Mark.SetActive(true);
                            item.m_ClickFunc += ClickOnItemForTargetObj;
                        }
                        else
                        {
                            // Same table id gives a red "200%" label; otherwise the same
                            // cGrowUpFormula gives a green "150%"; if either table entry is
                            // missing, no label is set. These match the ×2 and ×1.5 factors in
                            // UpdateSelectListForMerge.
                            var Data1 = _GAMEDATA_<UInt32, _EQUIPDATA_>.GetData(CompareEquip.uEquipID);
                            var Data2 = _GAMEDATA_<UInt32, _EQUIPDATA_>.GetData(itemData.uEquipID);
                            if (Data1 != null && Data2 != null)
                                if (Data1.id == Data2.id)
                                {
                                    item.SetMarkLabel("200%");
                                    item.SetMarkLabelColor(Color.red);
                                }
                                else if (Data1.cGrowUpFormula == Data2.cGrowUpFormula)
                                {
                                    item.SetMarkLabel("150%");
                                    item.SetMarkLabelColor(Color.green);
                                }
                            item.m_ClickFunc += ClickOnItemForMerge;
                            item.m_Mark.SetActive(false);
                        }
                    }
                }
            }

            // The gear is shown only on selected units, by the totals methods.
            item.m_Gear.SetActive(false);
            m_EquipUnitList.Add(item);
        }

        // Shown as "count/limit" from GetNoSetEquipS and GetEquipLimit.
        m_EquipNum.text = GData.PlayerParams.GetNoSetEquipS().Count.ToString() + "/" + GData.PlayerParams.GetEquipLimit();

        // The selection was just cleared, so this shows a count of 0 and a total of 0.
        if (m_Parent == null)
        {
            UpdateSelectList();
        }
        else
        {
            UpdateSelectListForMerge();
        }

        m_ItemGrid.repositionNow = true;
        m_Scroll.ResetPosition();
    }

    /// <summary>
    /// Toggles the unit in the selection. When the cap is reached, for example an 11th pick with a
    /// limit of 10, it shows a message formatted with the cap and leaves the list unchanged; the
    /// totals are redrawn either way.
    /// </summary>
    protected void ClickOnItem(EquipUnit itemObj)
    {
        if (itemObj == null)
        {
            return;
        }

        if (m_NowSelectList.Contains(itemObj))
        {
            m_NowSelectList.Remove(itemObj);
        }
        else
        {
            if (m_NowSelectList.Count < m_nSelectLimit)
            {
                m_NowSelectList.Add(itemObj);

            }
            else
            {

                var t = string.Format(_GAMEDATA_<UInt32, _STRINGDATA_>.GetData(3038).pString, m_nSelectLimit.ToString());

                CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<UInt32, _STRINGDATA_>.GetData(3006).pString, t);
            }
        }

        UpdateSelectList();
    }

    /// <summary>
    /// This handler and the next two only explain why the unit cannot be picked; the selection is
    /// never touched.
    /// </summary>
    protected void ClickOnItemForSetHero(EquipUnit itemObj)
    {
        CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(2864));
    }
    protected void ClickOnItemForLock(EquipUnit itemObj)
    {
        CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(2863));
    }
    protected void ClickOnItemForTargetObj(EquipUnit itemObj)
    {
        CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(2862));
    }

    /// <summary>
    /// Same toggle and cap rules as ClickOnItem, but redraws with the parent-mode totals.
    /// </summary>
    protected void ClickOnItemForMerge(EquipUnit itemObj)
    {
        if (itemObj == null)
        {
            return;
        }

        if (m_NowSelectList.Contains(itemObj))
        {
            m_NowSelectList.Remove(itemObj);
        }
        else
        {
            if (m_NowSelectList.Count < m_nSelectLimit)
            {
                m_NowSelectList.Add(itemObj);
            }
            else
            {
                string t = string.Format(_GAMEDATA_<UInt32, _STRINGDATA_>.GetData(3038).pString, m_nSelectLimit.ToString());
                CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<UInt32, _STRINGDATA_>.GetData(3006).pString, t);
            }
        }

        UpdateSelectListForMerge();
    }

    protected void UpdateSelectList()
    {
        // Row 12004 holds one amount per rank in Val1..Val6; if the row is missing, the method
        // returns before touching any unit or label.
        var Val1 = _GAMEDATA_<uint, _GAMEVAL_>.GetData(12004);
        if (Val1 == null)
            return;

        if (m_EquipUnitList == null)
            return;

        // First pass: clear every number and gear, and keep the mark only on equipped or locked
        // units.
        foreach (var Temp in m_EquipUnitList)
        {
            Temp.m_Mark.SetActive(false);
            if (GData.PlayerParams.GetEquipUser(Temp.m_DBEquipData))
            {
                Temp.m_Mark.SetActive(true);
            }
            else if (GData.PlayerParams.GetEquipLock(Temp.m_DBEquipData))
            {
                Temp.m_Mark.SetActive(true);
            }
            Temp.m_Gear.SetActive(false);
            Temp.m_Text.text = String.Empty;
        }

        var num = 0;
        var SellMoney = 0;

        // Second pass: each selected unit is matched to a displayed unit by lUniqueID, then
        // marked, numbered 1, 2, … and its rank amount is added. For example, picking a rank 1
        // item and then a rank 3 item gives labels 1 and 2 and a total of Val1+Val3. Ranks outside
        // 1–6 add nothing.
        foreach (var Data in m_NowSelectList)
        {
            foreach (var Temp in m_EquipUnitList)
            {
                if (Data.m_DBEquipData != null && Temp.m_DBEquipData != null)
                    if (Data.m_DBEquipData.lUniqueID == Temp.m_DBEquipData.lUniqueID)
                    {
                        Temp.m_Mark.SetActive(true);
                        Temp.m_Gear.SetActive(true);

                        Temp.m_Text.text = (++num).ToString();

                        switch (Data.m_DBEquipData.cRank)
                        {
                            case 1:
                                SellMoney += Val1.Val1;
                                break;
                            case 2:
                                SellMoney += Val1.Val2;
                                break;
                            case 3:
                                SellMoney += Val1.Val3;
                                break;
                            case 4:
                                SellMoney += Val1.Val4;
                                break;
                            case 5:
                                SellMoney += Val1.Val5;
                                break;
                            case 6:
                                SellMoney += Val1.Val6;
                                break;
                        }
                    }
            }
        }

        // Sale-mode titles, with the money icon shown.
        m_SellTitle.text = _STRINGDATA_.GetString(2825); ;
        m_SellMoneyTitle.text = _STRINGDATA_.GetString(2813); ;
        m_SellCountTitle.text = _STRINGDATA_.GetString(2827);

        m_EquipSellMoneyIcon.gameObject.SetActive(true);

        // For example, "3/10".
        m_SellCount.text = m_NowSelectList.Count.ToString() + "/" + m_nSelectLimit;
        m_SellMoney.text = SellMoney.ToString();
    }

    protected void UpdateSelectListForMerge()
    {
        // Needs the parent's equipment and row 12002; if either is missing, it returns without
        // redrawing anything.
        if (m_Parent == null || m_Parent.m_Equip == null)
            return;

        var Val2 = _GAMEDATA_<uint, _GAMEVAL_>.GetData(12002);
        if (Val2 == null)
            return;

        if (m_EquipUnitList == null)
            return;

        foreach (var Temp in m_EquipUnitList)
        {
            Temp.m_Mark.SetActive(false);
            // The parent's own item also keeps its mark, next to equipped and locked ones.
            if (GData.PlayerParams.GetEquipUser(Temp.m_DBEquipData) || Temp.m_DBEquipData == m_Parent.m_Equip || GData.PlayerParams.GetEquipLock(Temp.m_DBEquipData))
            {
                Temp.m_Mark.SetActive(true);
            }
            Temp.m_Gear.SetActive(false);
            Temp.m_Text.text = String.Empty;
        }
        var num = 0;
        var SellMoney = 0;

        // Unlike the sale pass, this decorates the selected units directly instead of matching
        // them by unique ID.
        foreach (var Data in m_NowSelectList)
        {
            if (Data.m_DBEquipData != null)
            {
                Data.m_Mark.SetActive(true);
                Data.m_Gear.SetActive(true);

                Data.m_Text.text = (++num).ToString();

                var RankFactor = 0;
                switch (Data.m_DBEquipData.cRank)
                {
                    case 1:
                        RankFactor = Val2.Val1;
                        break;
                    case 2:
                        RankFactor = Val2.Val2;
                        break;
                    case 3:
                        RankFactor = Val2.Val3;
                        break;
                    case 4:
                        RankFactor = Val2.Val4;
                        break;
                    case 5:
                        RankFactor = Val2.Val5;
                        break;
                    case 6:
                        RankFactor = Val2.Val6;
                        break;
                }

                // The rank amount doubles when uEquipID matches the parent's; otherwise it is
                // multiplied by 1.5 and truncated when cGrowUpFormula matches. For example, 25
                // becomes 50, or (int)37.5 = 37.
                if (m_Parent.m_Equip.uEquipID == Data.m_DBEquipData.uEquipID)
                {
                    RankFactor *= 2;
                }
                else
                {
                    _EQUIPDATA_ CompareEquip = _GAMEDATA_<UInt32, _EQUIPDATA_>.GetData(m_Parent.m_Equip.uEquipID);
                    _EQUIPDATA_ Equip = _GAMEDATA_<UInt32, _EQUIPDATA_>.GetData(Data.m_DBEquipData.uEquipID);

                    if (CompareEquip != null && Equip != null && CompareEquip.cGrowUpFormula == Equip.cGrowUpFormula)
                    {
                        RankFactor = (int)(RankFactor * 1.5f);
                    }
                }

                SellMoney += RankFactor;
            }
        }

        m_SellTitle.text = _STRINGDATA_.GetString(2821); ;
        m_SellMoneyTitle.text = _STRINGDATA_.GetString(2857); ;
        m_SellCountTitle.text = _STRINGDATA_.GetString(2858);

        // Parent-mode titles hide the money icon.
        m_EquipSellMoneyIcon.gameObject.SetActive(false);

        m_SellCount.text = m_NowSelectList.Count.ToString() + "/" + m_nSelectLimit;
        m_SellMoney.text = SellMoney.ToString();
    }

    public void CheckOKBtn(GameObject go)
    {
        // With nothing selected, the button does nothing.
        if (m_NowSelectList.Count <= 0)
        {
            return;
        }

        GData.PlayAudioClip("016a", null);

        // Clears the previews from any earlier confirmation before building new ones.
        var equipUnits = this.m_SellEquipUintGrid.GetComponentsInChildren<EquipUnit>();
        foreach (var equipUnit in equipUnits)
        {
            Destroy(equipUnit.gameObject);
        }

        m_CheckObject.SetActive(true);

        var selectList = new List<DB_EQUIP_DATA>();

        foreach (var equipObj in m_NowSelectList)
        {
            selectList.Add(equipObj.m_DBEquipData);
        }

        // Shifts the preview grid left as the count grows: 1→0, 2→−40, 3→−80, 4→−120, 5→−157. Six
        // or more keep −157 but use y 81 instead of 45.
        if (selectList.Count == 1)
            m_SellEquipUintGrid.transform.localPosition = new Vector3(0.0f, 45.0f, -10.0f);
        else if (selectList.Count == 2)
            m_SellEquipUintGrid.transform.localPosition = new Vector3(-40, 45.0f, -10.0f);
        else if (selectList.Count == 3)
            m_SellEquipUintGrid.transform.localPosition = new Vector3(-80, 45.0f, -10.0f);
        else if (selectList.Count == 4)
            m_SellEquipUintGrid.transform.localPosition = new Vector3(-120, 45.0f, -10.0f);
        else if (selectList.Count == 5)
            m_SellEquipUintGrid.transform.localPosition = new Vector3(-157, 45.0f, -10.0f);
        else
            m_SellEquipUintGrid.transform.localPosition = new Vector3(-157, 81.0f, -10.0f);
        foreach (var equipData in selectList)
        {
            EquipUnit item = EquipUnit.Create(m_SellEquipUintGrid.transform);

            item.SetData(equipData);
            item.m_Mark.SetActive(false);
            item.m_Gear.SetActive(false);
        }

        // Reuses the total text already drawn by UpdateSelectList, so that must have run for the
        // current selection.
        var FormatString = string.Format(_GAMEDATA_<UInt32, _STRINGDATA_>.GetData(3037).pString, _GAMEDATA_<UInt32, _STRINGDATA_>.GetData(414).pString, m_SellMoney.text);
        m_SellLabel.text = FormatString;
        m_SellEquipUintGrid.repositionNow = true;
    }

    /// <summary>
    /// Passes the selected units as an array to the parent, then invokes the main screen's back
    /// event.
    /// </summary>
    public void CheckOKBtnForMerge(GameObject go)
    {
        if (m_NowSelectList.Count <= 0)
        {
            return;
        }

        if (m_Parent != null)
        {
            m_Parent.OnClickSelectMainEquipS(null, m_NowSelectList.ToArray());
        }

        m_MainScreenControll.OnBackEvent(null);
    }

    /// <summary>
    /// Hides the confirmation panel; the selection is kept.
    /// </summary>
    public void CheckNOBtn(GameObject go)
    {
        m_CheckObject.SetActive(false);
    }

    /// <summary>
    /// Empties the selection. The loop only changes units when m_Parent is set and the unit is
    /// neither equipped nor the parent's item; the totals redraw that follows resets numbers and
    /// gears on every unit in both modes.
    /// </summary>
    public void ClickClear(GameObject go)
    {
        m_NowSelectList.Clear();
        foreach (var ele in m_EquipUnitList)
        {
            if (!GData.PlayerParams.GetEquipUser(ele.m_DBEquipData) && m_Parent != null && ele.m_DBEquipData != m_Parent.m_Equip)
            {
                ele.m_Mark.SetActive(false);
                ele.m_Gear.SetActive(false);
                ele.m_Text.text = String.Empty;
            }
        }

        if (m_Parent == null)
            UpdateSelectList();
        else
            UpdateSelectListForMerge();
    }

    public void ClickOK(GameObject go)
    {
        // Collects the lUniqueID of each selected unit into the sell packet; the list and
        // selection are left as they are here.
        var arrayEquipID = new List<long>();

        foreach (var equipObj in m_NowSelectList)
        {
            arrayEquipID.Add(equipObj.m_DBEquipData.lUniqueID);
        }

        var packet = new C2M_SellEquipS();
        packet.equips = arrayEquipID.ToArray();
        MainScreenControll.g_Instance.PostPacket(packet);

        m_CheckObject.SetActive(false);
    }

    /// <summary>
    /// 一键选择
    /// </summary>
    public void OnClickAutoSelect()
    {
        // Auto-select only acts in sale mode.
        if (m_Parent == null)
        {
            {
                // Auto-pick skips equipped and locked items. It then keeps those below rank 3 and takes
                // at most the first 10 in display order.
                var List = m_EquipUnitList.FindAll((EquipUnit data) =>
                {
                    return !GData.PlayerParams.GetEquipUser(data.m_DBEquipData) && !GData.PlayerParams.GetEquipLock(data.m_DBEquipData);
                });
                // One message is used when every unit is equipped or locked, another when none of
                // the free units qualifies by rank.
                if (List.Count == 0)
                {
                    CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(1097));
                }
                else
                {
                    var List1 = List.FindAll((EquipUnit data) =>
                    {
                        return data.m_DBEquipData.cRank < 3;
                    });
                    if (List1.Count == 0)
                    {
                        CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(1098));
                    }
                    else
                    {
                        // Replaces the whole selection, so earlier manual picks are dropped; the
                        // totals are then redrawn.
                        m_NowSelectList.Clear();
                        m_NowSelectList = List1.Take(10).ToList();
                        UpdateSelectList();
                    }
                }
            }
        }
    }
    /// <summary>
    /// If an instance exists, it is returned as is and obj is ignored. Otherwise the tutorial check
    /// runs, the prefab is loaded, it is pushed to z −1000 and OnBackBtn is registered on the back
    /// stack. m_Parent is set before Init so that Init picks the right mode.
    /// </summary>
    public static EquipSellWnd CreateEquipSelldWnd(EquipMergeWnd obj = null)
    {
        if (g_Instance != null)
            return g_Instance;
        TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.SELL_EQUIP_WND_OPEN));
        g_Instance = GData.dataLoadManager.LoadUI<EquipSellWnd>("THSGUIEx/EquipWnd/EquipSellWnd", true);
        g_Instance.transform.localPosition = new Vector3(g_Instance.transform.localPosition.x, g_Instance.transform.localPosition.y, -1000.0f);
        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;

        g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
        if (obj != null)
        {
            g_Instance.m_Parent = obj;
        }
        g_Instance.Init();
        return g_Instance;
    }
}
