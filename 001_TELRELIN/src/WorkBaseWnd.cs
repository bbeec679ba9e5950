/*
 * Equipment-breaking window, opened once through Create. Start builds a sort control and calls
 * SetData, which lists the player's equipment and selects the first entry. Clicking an entry that
 * is not in use runs HeroClick, then SetEquipInfo, which looks up the _WORKBASE_ row for that
 * equipment and shows up to four obtainable items and the cost. OK opens a yes/no dialog whose
 * confirm step sends C2M_BreakEquip for the stored m_Equip. ShowResult displays the server's
 * reply, and dismissing it rebuilds the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using UnityEngine;
using MonoBehaviourEx = UnityEngine.MonoBehaviour;

using GameClient = TELRELIN.Network.Protocols.GameClient;
using GameServer = TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network.Protocols;
using TELRELIN.GameData;
using TELRELIN.Tasks;
using TELRELIN.Tasks.Base;

public class WorkBaseWnd : BaseWnd
{
    public GameObject m_BackBtn;                //后退按钮
    public GameObject m_BackMainWndBtn;         //返回主界面按钮
    public GameObject m_OKBtn;                  //确定按钮

    //装备信息
    public UILabel m_WndTitle;
    public UILabel m_ItemNum;
    public UIGrid m_ObjGrid;
    public EquipUnit m_SelectEquipUnit;
    List<EquipUnit> m_EquipUnitList = new List<EquipUnit>();
    GameServer.DB_EQUIP_DATA m_Equip = new GameServer.DB_EQUIP_DATA();
    _WORKBASE_ m_WorkBaseXml = new _WORKBASE_();

    public ItemUnit[] m_CanGetItemUnits = new ItemUnit[4];
    public UILabel m_CostMoney;

    //解体结果
    public GameObject m_ResultOKBtn;            //结果确定按钮
    public GameObject m_ResultBlack;            //结果背影
    public GameObject m_ResultObj;              //结果面板
    public EquipUnit m_BreakEquipUnit;          //解体装备
    public UILabel m_BreakEquipName;            //解体装备名
    public UIGrid m_BreakResultGrid;

    private OrderObject m_OrderObject;
    private Action m_BackAction;

    public static WorkBaseWnd g_Instance = null;
    /// <summary>
    /// A second call while the window exists does nothing; the back action is bound only on the
    /// first call.
    /// </summary>
    public static void Create(Action backAction)
    {
        if (g_Instance != null)
        {
            return;
        }

        TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(GameServer.C2M_SendTutorFlag.TUTOR_FLAG.FINISH_SHOW_WORKHOUSE));
        g_Instance = GData.dataLoadManager.LoadUI<WorkBaseWnd>("THSGUIEx/WorkBaseWnd/WorkBaseWnd");
        g_Instance.transform.parent = GData.m_MainPanel.transform;
        g_Instance.m_BackAction = backAction;
        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        // Pushing OnBackBtn onto the main screen's back-event stack makes the shared back
        // navigation close this window.
        g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);

        if (MainScreenControll.g_Instance != null)
        {
            // Turns the Work, MainBack and leftTop overlays on and the Recruit and BackHome
            // overlays off while this window is open.
            MainScreenControll.g_Instance.m_DisAbleObj[(int)MainScreenControll.DisAbleType.DisAble_Work].SetActive(true);
            MainScreenControll.g_Instance.m_DisAbleObj[(int)MainScreenControll.DisAbleType.DisAble_Recruit].SetActive(false);
            MainScreenControll.g_Instance.m_DisAbleObj[(int)MainScreenControll.DisAbleType.DisAble_BackHome].SetActive(false);
            MainScreenControll.g_Instance.m_DisAbleObj[(int)MainScreenControll.DisAbleType.DisAble_MainBack].SetActive(true);
            MainScreenControll.g_Instance.m_DisAbleObj[(int)MainScreenControll.DisAbleType.DisAble_leftTop].SetActive(true);
        }
    }

    #region Function Methods

    protected override void Start()
    {
        //给次WND的tab页面,执行初始化
        m_OrderObject = OrderObject.Create(this.transform, new Vector3(-250, 202, -10), OrderObject.OrderType.Equip, SetData);
        // SetData is also handed to OrderObject as its callback, so changing the sort order
        // rebuilds the equipment list.
        SetData();

        // The result panel starts hidden; only ShowResult opens it.
        m_ResultObj.SetActive(false);

        //按钮事件
        m_BackBtn.SetActive(false);
        m_BackMainWndBtn.SetActive(false);
        UIEventListener.Get(m_OKBtn).onClick = OnOKBtn;
        UIEventListener.Get(m_ResultOKBtn).onClick = OnResultOKBtn;
        // Clicking the dark backdrop dismisses the result the same way the OK button does.
        UIEventListener.Get(m_ResultBlack).onClick = OnResultOKBtn;
    }

    /// <summary>
    /// 设定UI上的信息
    /// </summary>
    public void SetData()
    {
        // Finds the building record with uBuildID 4; if there is none, level stays 0 and the title
        // text is left as it was.
        GameServer.DB_BUILD_DATA build = GData.PlayerParams.m_BuildDataS.Values.ToList().Find(r => r.uBuildID == 4);
        uint level = 0;
        if (build != null)
        {
            //当主动升级时,解体的等级比实际建筑等级低
            if (new DateTime(build.lGetTime) > GData.ServerTime)
            {
                // lGetTime is read as DateTime ticks; for example, cLevel 3 with a future time
                // shows Lv.2.
                level = Convert.ToUInt32(build.cLevel - 1);
            }
            else
            {
                level = Convert.ToUInt32(build.cLevel);
            }
        }
        //设定建筑名
        if (level != 0)
        {
            m_WndTitle.text = _STRINGDATA_.GetString(4003u) + " Lv." + level;
        }

        //删除以前的物件
        for (int i = 0; i < m_ObjGrid.transform.childCount; i++)
        {
            // Destroy takes effect only at the end of the frame, so DetachChildren below is what
            // actually empties the grid before new units are added and repositioned.
            GameObject.Destroy(m_ObjGrid.transform.GetChild(i).gameObject);
        }
        m_ObjGrid.transform.DetachChildren();

        m_EquipUnitList.Clear();
        m_SelectEquipUnit.gameObject.SetActive(false);

        foreach (ItemUnit unit in m_CanGetItemUnits)
        {
            unit.gameObject.SetActive(false);
        }

        //显示新植入的物件
        List<GameServer.DB_EQUIP_DATA> equipList = m_OrderObject.GetEquipOrderList(GData.PlayerParams.m_Equips.Values.ToList());

        // Only free equipment is counted; for example, 7 items with 2 in use show 5/7.
        int num = 0;//现存装备
        foreach (GameServer.DB_EQUIP_DATA equip in equipList)
        {
            EquipUnit soldierUnit = EquipUnit.Create(m_ObjGrid.transform);
            soldierUnit.transform.localPosition = m_ObjGrid.transform.localPosition;
            soldierUnit.SetData(equip);

            //当装备被使用时要做特殊处理
            if (GData.PlayerParams.GetEquipUser(equip))
            {
                // In-use equipment gets a mark and no click handler, so it cannot be picked by
                // clicking.
                soldierUnit.SetMarkLabel(_STRINGDATA_.GetString(434u));
                soldierUnit.m_Mark.SetActive(true);

            }
            else
            {
                soldierUnit.m_ClickFunc += HeroClick;
                soldierUnit.m_Mark.SetActive(false);
                num++;
            }
            soldierUnit.gameObject.AddComponent<UIDragScrollView>();
            m_EquipUnitList.Add(soldierUnit);
        }
        m_ObjGrid.Reposition();

        //默认显示第一个装备信息
        if (m_EquipUnitList.Count != 0)
        {
            // The first entry in sort order is shown even when it is in use, because no check of
            // the mark is made here.
            EquipUnit select = m_EquipUnitList.First();
            select.SetSelect();
            SetEquipInfo(select.m_DBEquipData);
        }

        m_ItemNum.text = _STRINGDATA_.GetString(2828u) + "　" + num + "/" + GData.PlayerParams.m_Equips.Values.Count;
    }

    /// <summary>
    /// Clears every highlight and then lights the clicked unit, so exactly one entry appears
    /// selected.
    /// </summary>
    private void HeroClick(EquipUnit nowSelectEquipUnit)
    {
        foreach (EquipUnit unit in m_EquipUnitList)
        {
            unit.m_SelectObj.gameObject.SetActive(false);
        }
        nowSelectEquipUnit.m_SelectObj.SetActive(true);

        if (nowSelectEquipUnit.m_DBEquipData != null)
        {
            SetEquipInfo(nowSelectEquipUnit.m_DBEquipData);
        }
    }

    public void SetEquipInfo(GameServer.DB_EQUIP_DATA dbEquipData)
    {
        m_SelectEquipUnit.SetData(dbEquipData);
        // Shows the selected-equipment panel only when equipment data exists for this ID.
        _EQUIPDATA_ xml = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(dbEquipData.uEquipID);
        if (xml != null)
            m_SelectEquipUnit.gameObject.SetActive(true);
        else
            m_SelectEquipUnit.gameObject.SetActive(false);

        GameServer.DB_BUILD_DATA build = GData.PlayerParams.m_BuildDataS.Values.ToList().Find(r => r.uBuildID == 4);
        if (build != null)
        {
            // Row key is rank * 100 + building level; rank 2 with cLevel 5 gives 205. The raw
            // cLevel is used here, not the level SetData lowers during an upgrade.
            uint useID = Convert.ToUInt32(dbEquipData.cRank * 100 + build.cLevel);
            _WORKBASE_ workBase = _GAMEDATA_<uint, _WORKBASE_>.GetData(useID);

            // These are the values OnOKBtn and SendData act on later; without a building record,
            // both keep their previous values.
            m_Equip = dbEquipData;
            m_WorkBaseXml = workBase;

            // The four slots line up with m_CanGetItemUnits; a slot stays hidden when its item ID
            // is 0 or no item data exists for it.
            for (int i = 0; i <= 3; i++)
            {
                if (workBase.unItemIDs[i] != 0)
                {
                    _ITEMDATA_ item = _GAMEDATA_<uint, _ITEMDATA_>.GetData(workBase.unItemIDs[i]);
                    if (item != null)
                    {
                        m_CanGetItemUnits[i].gameObject.SetActive(true);
                        GameServer.DB_ITEM_DATA dbItem = new GameServer.DB_ITEM_DATA();
                        dbItem.ItemID = item.id;
                        dbItem.Num = 1;
                        m_CanGetItemUnits[i].SetData(dbItem);
                    }
                    else
                    {
                        m_CanGetItemUnits[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    m_CanGetItemUnits[i].gameObject.SetActive(false);
                }
            }

            // The cost shown here is the same uCost that OnOKBtn puts into the confirmation text.
            m_CostMoney.text = workBase.uCost.ToString();
        }
    }

    public void OnBackBtn(GameObject obj)
    {
        // With no back action set, the button does nothing, and the window is not destroyed
        // either.
        if (m_BackAction != null)
        {
            m_BackAction();
            GameObject.Destroy(this.gameObject);
        }
    }

    public void OnBackMainWnd(GameObject obj)
    {
        OnBackBtn(null);
        if (TownWnd.g_Instance != null)
        {
            TownWnd.g_Instance.Close(null);
        }
    }

    public void OnOKBtn(GameObject obj)
    {
        if (m_Equip != null)
        {
            _EQUIPDATA_ equip = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(m_Equip.uEquipID);
            if (equip != null)
            {
                string strName = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1011u).pString;

                // SendData runs only when the player confirms; the message is filled with the
                // equipment name and the row's cost.
                CommonAskWnd.CreateCommonYesNoWnd(
                        strName,
                        string.Format(_STRINGDATA_.GetString(1087u), equip.pName, m_WorkBaseXml.uCost),
                        SendData);
            }
        }
    }

    public void OnResultOKBtn(GameObject obj)
    {
        m_ResultObj.SetActive(false);
        SetData();
    }

    /// <summary>
    /// Sends whatever m_Equip the last SetEquipInfo stored. The list is not refreshed here; the
    /// result comes back through ShowResult.
    /// </summary>
    private bool SendData()
    {
        GameServer.C2M_BreakEquip protocol = new GameServer.C2M_BreakEquip();
        protocol.Equip = m_Equip;

        MainScreenControll.g_Instance.PostPacket(protocol);
        return true;
    }

    /// <summary>
    /// Fills the result panel from the server reply: the broken equipment, its name if equipment
    /// data exists, and one item unit per entry in ItemIDS.
    /// </summary>
    public void ShowResult(GameServer.M2C_BreakEquip protocol)
    {
        m_ResultObj.SetActive(true);
        m_BreakEquipUnit.SetData(protocol.Equip);

        _EQUIPDATA_ xml = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(protocol.Equip.uEquipID);
        if (xml != null)
        {
            m_BreakEquipName.text = xml.pName;
        }

        //删除以前的物件
        for (int i = 0; i < m_BreakResultGrid.transform.childCount; i++)
        {
            UnityEngine.GameObject.Destroy(m_BreakResultGrid.transform.GetChild(i).gameObject);
        }
        // As in SetData, detaching here keeps the units waiting on deferred Destroy out of
        // Reposition.
        m_BreakResultGrid.transform.DetachChildren();

        //显示新植入的物件
        for (int i = 0; i < protocol.ItemIDS.Length; i++)
        {
            ItemUnit itemUnit = ItemUnit.Create(m_BreakResultGrid.transform);
            itemUnit.transform.localPosition = m_BreakResultGrid.transform.localPosition;

            GameServer.DB_ITEM_DATA dbItem = new GameServer.DB_ITEM_DATA();
            dbItem.ItemID = protocol.ItemIDS[i];
            dbItem.Num = 1;
            // Each received ID is shown as a single item with count 1.
            itemUnit.SetData(dbItem);
            itemUnit.gameObject.AddComponent<UIDragScrollView>();
        }
        // The equipment list stays stale until OnResultOKBtn calls SetData.
        m_BreakResultGrid.Reposition();
    }

    #endregion
}
