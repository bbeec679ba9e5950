/*
 * Shows, for one item, the stages where it can be found, and lets the player open a stage's detail
 * panel or a formation window from that list. CreateFindItemStageWnd loads the prefab once, stores
 * the item ID and the stage table, and pushes OnBackBtn onto the main screen's back-event stack.
 * Unity's Start then resets the header and builds the grid in SetItemList, which gives each stage
 * object a callback chosen by its area type. Most callbacks raise m_Page and fill m_StageDetail,
 * whose AP button leads to a battle request, and OnBackBtn reads m_Page to choose between hiding
 * the detail panel and closing the window.
 */
using System.Collections.Generic;
using System.Linq;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using GameData = TELRELIN.GameData;

public class FindItemStageWnd : BaseWnd
{
    /// <summary>
    /// Set only in CreateFindItemStageWnd; while it is non-null, later calls return it and ignore
    /// their arguments.
    /// </summary>
    public static FindItemStageWnd g_Instance;
    public UISprite m_ItemPic;
    public UILabel m_ItemNameLabel;
    public UILabel m_ItemCommonLabel;
    public GameObject m_BackBtn;

    public UIGrid m_ItemUnitGrid;
    public UIScrollView m_ItemUnitScrollView;

    public UISlider m_Slider;

    public UILabel m_ItemNoStage;

    /// <summary>
    /// Item whose icon and text fill the header; 0 means none, and ItemUnitClick changes it only
    /// when item data is found.
    /// </summary>
    private uint m_BeSelectItemUnit = 0;

    /// <summary>
    /// 所有的关
    /// </summary>
    private SortedList<uint, List<uint>> m_StageXIDS = new SortedList<uint, List<uint>>(); 
     
    public StageDetail m_StageDetail;

    /// <summary>
    /// Depth of detail panels opened from the list: OnBackBtn treats 0 as the list view and 1 as
    /// the detail panel shown, and acts on no other value.
    /// </summary>
    private int m_Page;

    /// <summary>
    /// 生成窗口
    /// </summary>
    /// <param name="iItemID"></param>
    /// <param name="stageXids"></param>
    /// <returns></returns>
    public static FindItemStageWnd CreateFindItemStageWnd(uint iItemID, SortedList<uint, List<uint>> stageXids)
    {
        // An already open window is returned as is, so a new iItemID or stageXids is not applied
        // to it.
        if (g_Instance != null)
        {
            return g_Instance;
        }

        g_Instance = GData.dataLoadManager.LoadUI<FindItemStageWnd>("THSGUIEx/ItemWnd/FindItemStageWnd", true);
        g_Instance.transform.parent = GData.m_MainPanel.transform;
        g_Instance.transform.localPosition = new Vector3(0, 0, -500);
        g_Instance.m_BeSelectItemUnit = iItemID;
        // Keys are map XIDs, and each value is a list of difficulty numbers that SetItemList reads
        // with Max().
        g_Instance.m_StageXIDS = stageXids;
        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        // OnBackBtn pushes this same handler again after it only hides the detail panel.
        g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
        return g_Instance;
    }

    /// <summary>
    /// Runs after CreateFindItemStageWnd has set the fields; Init puts a placeholder in the header
    /// first, so ItemUnitClick inside SetItemList can overwrite it.
    /// </summary>
    protected override void Start()
    {
        m_BackBtn.SetActive(false);
        Init(); 
        SetItemList();
    }

    protected override void Init()
    {
        // Placeholder icon and empty labels stay until ItemUnitClick finds data for the item.
        m_ItemPic.atlas = GData.dataLoadManager.LoadAtlas("Atlas/Atlas1", false);
        m_ItemPic.spriteName = "0112";

        m_ItemNameLabel.text = string.Empty;
        m_ItemCommonLabel.text = string.Empty;
    }

    /// <summary>
    /// 设置所有材料列表
    /// </summary>
    private void SetItemList()
    {
        // Destroy only takes effect at the end of the frame, so childCount stays stable here;
        // DetachChildren then removes the old rows from the grid at once, before new ones are
        // added.
        for (int i = 0; i < m_ItemUnitGrid.transform.childCount; ++i)
        {  
            Destroy(m_ItemUnitGrid.transform.GetChild(i).gameObject);
        }
        m_ItemUnitGrid.transform.DetachChildren();

        // With no stages, the no-stage label is shown, but the header is still filled for the
        // item.
        if (m_StageXIDS.Count <= 0)
        {
            m_ItemNoStage.gameObject.SetActive(true);
            if (m_BeSelectItemUnit != 0)
            {
                ItemUnitClick(m_BeSelectItemUnit);
            }
            return;
        }
        m_ItemNoStage.gameObject.SetActive(false);

        var stageObjList = new List<StageObj>();
        foreach (var keyValuePair in m_StageXIDS)
        {
            // Entries whose map or area record is missing are skipped with no message.
            var mapData = TELRELIN.GameData._GAMEDATA_<uint, _MAPDATA_>.GetData(keyValuePair.Key);
            if (mapData == null)
            {
                continue;
            }

            var mapAreaData = TELRELIN.GameData._GAMEDATA_<uint, _MAPAREADATA_>.GetData(mapData.uAreaXID);
            if (mapAreaData == null)
            {
                continue;
            }

            //定义一个假的数据
            DB_MAP_DATA tempDBMapData = null;
            //如果是活动、收藏或协力关卡
            if (mapAreaData.type == _MAPAREADATA_.Type.ActivityMap || mapAreaData.type == _MAPAREADATA_.Type.FavoriteType ||
                mapAreaData.type == _MAPAREADATA_.Type.FightTogetherType)
            {
                // Activity, favorite and fight-together stages are shown at difficulty 0;
                // bFakeData marks the record as built here rather than received.
                tempDBMapData = new DB_MAP_DATA()
                {
                    uMapXID = mapData.id,
                    cMapDifficulty = 0, //这些关卡的难度都是 0
                    bFakeData = true
                };
            }
            else if (mapAreaData.type == _MAPAREADATA_.Type.NormalType || mapAreaData.type == _MAPAREADATA_.Type.SupportType)
            {
                // Difficulty is the largest listed value minus one, e.g. values {1, 3} give 2; the
                // list must not be empty, or Max throws.
                tempDBMapData = new DB_MAP_DATA()
                {
                    uMapXID = mapData.id,
                    cMapDifficulty = (byte)(keyValuePair.Value.Max() - 1), //普通关卡的难度都打到创建角色后最大的难度了
                    bFakeData = true
                };
            }

            // Area types other than the five above get no stage object.
            if (tempDBMapData == null)
            {
                continue;
            } 
            
            //开始生成对象
            var stageObj = GData.dataLoadManager.LoadUI<StageObj>("THSGUIEx/MapWnd/StageObj", true);

            stageObj.transform.parent = m_ItemUnitGrid.transform;
            stageObj.gameObject.AddComponent<UIDragScrollView>();

            // Placed far off screen until the grid repositions its children.
            stageObj.transform.localPosition = new Vector3(-2000, -2000, m_ItemUnitGrid.transform.localPosition.z);

            //普通关
            if (mapAreaData.type == _MAPAREADATA_.Type.NormalType)
            {
                stageObj.m_StageBG.spriteName = "M_StageBG";
                stageObj.SetNormalStageCreateStageObj(mapData, tempDBMapData, NormalStageCreateDelegate);
            }
            else if (mapAreaData.type == _MAPAREADATA_.Type.SupportType) //扫荡关
            {
                stageObj.m_StageBG.spriteName = "S_StageBG";
                stageObj.SetNormalStageCreateStageObj(mapData, tempDBMapData, SupportTypeDelegate);
            }
            else if (mapAreaData.type == _MAPAREADATA_.Type.FightTogetherType)
            {
                stageObj.m_StageBG.spriteName = "T_StageBG";
                stageObj.SetNormalStageCreateStageObj(mapData, tempDBMapData, FightTogetherTypeDelegate);
            }
            else if (mapAreaData.type == _MAPAREADATA_.Type.ActivityMap) //如果是活动 
            {
                // An activity area with any other number gets no callback but is still added to
                // the list.
                if (mapAreaData.number == _MAPAREADATA_.Number.ActivityNormal)
                {
                    stageObj.m_StageBG.spriteName = "M_StageBG";
                    stageObj.SetNormalStageCreateStageObj(mapData, tempDBMapData, ActivityOneTypeDelegate);
                }
                else if (mapAreaData.number == _MAPAREADATA_.Number.ActivitySupportType)
                {
                    stageObj.m_StageBG.spriteName = "S_StageBG";
                    stageObj.SetNormalStageCreateStageObj(mapData, tempDBMapData, ActivitySupportTypeDelegate);
                }
                else if (mapAreaData.number == _MAPAREADATA_.Number.ActivityFightTogetherType)
                {
                    stageObj.m_StageBG.spriteName = "T_StageBG"; 
                    stageObj.SetNormalStageCreateStageObj(mapData, tempDBMapData, ActivityFightTogetherTypeDelegate);
                }
            }
            else if (mapAreaData.type == _MAPAREADATA_.Type.FavoriteType)
            {
                // Favorite stages keep the prefab's default background sprite.
                stageObj.SetNormalStageCreateStageObj(mapData, tempDBMapData, FavoriteTypeDelegate);
            }

            stageObjList.Add(stageObj);
        }

        //运行完毕后，让Grid重新排列位置
        m_ItemUnitGrid.repositionNow = true;

        // With two or fewer rows, the scroll view is reset to its start position.
        if (stageObjList.Count <= 2)
        {
            m_ItemUnitScrollView.ResetPosition();
        }

        // The header is filled after the grid is built, the same as on the empty path.
        if (m_BeSelectItemUnit != 0)
        {
            ItemUnitClick(m_BeSelectItemUnit);
        }
    }

    /// <summary>
    /// 副本详细面板准备按钮回调
    /// </summary>
    public void StageDetailReadyBtnDelegate()
    {
    }

    /// <summary>
    /// Each of these detail callbacks raises m_Page to mark the panel as open; they differ only in
    /// the ActionMode passed, and all of them route the AP button to StageDetailApBtnDelegate.
    /// </summary>
    private void NormalStageCreateDelegate(DB_MAP_DATA aDBMapData)
    {
        m_Page += 1;
        m_StageDetail.SetStageDetailByDBMapData(aDBMapData, false, StageDetail.ActionMode.Main,
                                                        StageDetailReadyBtnDelegate, StageDetailApBtnDelegate);
    }

    private void SupportTypeDelegate(DB_MAP_DATA aDBMapData)
    {
        m_Page += 1;
        m_StageDetail.SetStageDetailByDBMapData(aDBMapData, false, StageDetail.ActionMode.Support,
                                                  StageDetailReadyBtnDelegate, StageDetailApBtnDelegate);
    }

    private void FightTogetherTypeDelegate(DB_MAP_DATA aDBMapData)
    {
        m_Page += 1;
        m_StageDetail.SetStageDetailByDBMapData(aDBMapData, false, StageDetail.ActionMode.FightTogether,
                                            StageDetailReadyBtnDelegate, StageDetailApBtnDelegate);
    }

    private void ActivityOneTypeDelegate(DB_MAP_DATA aDBMapData)
    {
        m_Page += 1;
        m_StageDetail.SetStageDetailByDBMapData(aDBMapData, false, StageDetail.ActionMode.ActivitySingel,
                                                StageDetailReadyBtnDelegate, StageDetailApBtnDelegate);
    }

    private void ActivitySupportTypeDelegate(DB_MAP_DATA aDBMapData)
    {
        m_Page += 1;
        m_StageDetail.SetStageDetailByDBMapData(aDBMapData, false, StageDetail.ActionMode.ActivitySupport,
                                                    StageDetailReadyBtnDelegate, StageDetailApBtnDelegate);
    }

    private void ActivityFightTogetherTypeDelegate(DB_MAP_DATA aDBMapData)
    {
        m_Page += 1;
        m_StageDetail.SetStageDetailByDBMapData(aDBMapData, false, StageDetail.ActionMode.ActivityFightTogether,
                                                  StageDetailReadyBtnDelegate, StageDetailApBtnDelegate);
    }

    /// <summary>
    /// Leaves m_Page unchanged, because it opens a formation window instead of the detail panel; it
    /// stops early if the map, its area or the area's required heroes are missing.
    /// </summary>
    private void FavoriteTypeDelegate(DB_MAP_DATA aDBMapData)
    { 
        //打开 编队界面
        _MAPDATA_ mapdata = TELRELIN.GameData._GAMEDATA_<uint, _MAPDATA_>.GetData(aDBMapData.uMapXID);
        if (mapdata == null)
        {
            return;
        }

        //获取地图区域数据
        _MAPAREADATA_ mapAreadata = _GAMEDATA_<uint, _MAPAREADATA_>.GetData(mapdata.uAreaXID);
        if (mapAreadata == null)
        {
            return;
        }

        if (mapAreadata.aNeedHero.Length <= 0)
        {
            return;
        }
        // The team window is handed to the main screen controller as its next window and loaded
        // through NextStep; only after that is it fed the first required hero and moved under this
        // window at z -100.
        TeamWnd teamWnd = TeamWnd.Create(TeamWnd.OpenType.Feel);
        m_MainScreenControll.m_NextWnd = teamWnd;
        m_MainScreenControll.m_NextWnd.transform.parent = MainScreenControll.g_Instance.transform;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.NextStep();

        teamWnd.SetFeelMapData(mapAreadata.aNeedHero[0], mapdata);
        teamWnd.transform.parent = transform;
        teamWnd.transform.localPosition = new Vector3(0, 0, -100);
    }

    /// <summary>
    /// 点击物品图标
    /// </summary>
    /// <param name="itemid"></param>
    private void ItemUnitClick(uint itemid)
    {
        // 0 is the "no item" value, so the header keeps its current contents.
        if (itemid == 0)
        {
            return;
        }

        _ITEMDATA_ itemdata = GameData._GAMEDATA_<uint, _ITEMDATA_>.GetData(itemid);
        if (itemdata == null)
        {
            return;
        }

        m_ItemPic.atlas = GData.dataLoadManager.LoadAtlas(itemdata.pAtlas, false);
        m_ItemPic.spriteName = itemdata.pSprite;
        m_ItemNameLabel.text = itemdata.pName;
        m_ItemCommonLabel.text = itemdata.pComment;

        // Only a found item becomes the selection.
        m_BeSelectItemUnit = itemid;
    }

    /// <summary>
    /// Looks up the map only to get its pre-battle talk; the request is built and posted in the
    /// dialog's callback, so heroUIDs is read into an array at that moment.
    /// </summary>
    public void StageDetailApBtnDelegate(DB_MAP_DATA dbMapData, List<long> heroUIDs, int iParty)
    { 
        _MAPDATA_ mapData = _GAMEDATA_<uint, _MAPDATA_>.GetData(dbMapData.uMapXID);
        if (mapData == null)
        {
            return;
        }

        DialogWnd.Create(mapData.uPreBattleTalk, () =>
        {
            var reqeust = new C2M_CreateBattle();
            reqeust.cBattleType = 2;
            reqeust.lMapUID = dbMapData.lUID;
            reqeust.uMapID = dbMapData.uMapXID;
            reqeust.cMapDifficulty = dbMapData.cMapDifficulty;
            reqeust.cParty = iParty;
            reqeust.aHeroUIDs = heroUIDs.ToArray();
            MainScreenControll.g_Instance.PostPacket(reqeust);
        });
    }


    /// <summary>
    /// At m_Page 0 the window goes back and destroys itself, and when no ItemWnd instance exists it
    /// also closes the main screen; at m_Page 1 it hides the detail panel and stays open.
    /// </summary>
    private void OnBackBtn(GameObject obj)
    {
        if (m_Page == 0)
        { 
            if (ItemWnd.g_Instance != null)
            {
                Back();
                Destroy(gameObject);
            }
            else //关掉
            {
                Back();
                Destroy(gameObject);
                m_MainScreenControll.CloseMainScreen(); 
            }
        }
        else if (m_Page == 1)
        {
            m_Page -= 1; 
            m_StageDetail.gameObject.SetActive(false);
            g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
        }
    }
}
