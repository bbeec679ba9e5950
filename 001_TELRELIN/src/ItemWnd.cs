/*
 * Shows the player's items in a scrolling grid, with a detail panel for the selected item and
 * buttons to use it or find where it drops. CreateItemWnd keeps one shared instance, and Start
 * builds the list through SetItemList, which the sort control also calls back. Selecting an item
 * through ItemUnitClick fills the panel and rebuilds outputList, a table of the unlocked maps and
 * drop modes for that item, which OnFindItemBtn hands on. Using an item either opens another
 * window or sends a request. The two SendOpenBoxCallback overloads turn server results into a
 * summary dialog and then rebuild the list.
 */
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Linq;
using System;

/// <summary>
/// 道具界面
/// </summary>
public class ItemWnd : BaseWnd
{
    /// <summary>
    /// Shared instance; CreateItemWnd returns it instead of loading a second window while it is
    /// set.
    /// </summary>
    public static ItemWnd g_Instance;
    public UISprite m_ItemPic;
    public UILabel m_ItemNameLabel;
    public UILabel m_ItemCommonLabel;
    public GameObject m_UseItemBtn;
    public GameObject m_FindItemBtn;
    public GameObject m_BackBtn;
    public UIGrid m_ItemUnitGrid;
    public UISlider m_Slider;
    /// <summary>
    /// Sort control created in Start with SetItemList as its callback; SetItemList reads it, so the
    /// list cannot be built before Start has run.
    /// </summary>
    OrderObject m_OrderObject;
    List<ItemUnit> m_ItemUnits = new List<ItemUnit>(); //所有的道具
    ItemUnit m_BeSelectItemUnit;    //被选中的道具
    /// <summary>
    /// Maps a map id, in ascending order, to the distinct drop modes under which the selected item
    /// can be obtained there; rebuilt on every selection.
    /// </summary>
    SortedList<uint, List<uint>> outputList = new SortedList<uint, List<uint>>();
    public static ItemWnd CreateItemWnd()
    {
        // An existing instance is returned as is, so OnBackBtn is pushed onto the back-event stack
        // only once per loaded window.
        if (g_Instance != null)
        {
            return g_Instance;
        }

        g_Instance = GData.dataLoadManager.LoadUI<ItemWnd>("THSGUIEx/ItemWnd/ItemWnd", true);
        g_Instance.transform.parent = GData.m_MainPanel.transform;
        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        // Registers OnBackBtn with the main screen's back-event stack, so the shared back action
        // closes this window.
        g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);

        return g_Instance;
    }

    protected override void Start()
    {
        m_BackBtn.SetActive(false);
        UIEventListener.Get(m_UseItemBtn).onClick = OnUseItemBtn;
        UIEventListener.Get(m_FindItemBtn).onClick = OnFindItemBtn;
        Init();

        // The sort control calls SetItemList when the order changes; the direct call below builds
        // the first list.
        m_OrderObject = OrderObject.Create(transform, new Vector3(500, 201, -10), OrderObject.OrderType.Item, SetItemList);
        SetItemList();
    }

    protected override void Init()
    {
        // Resets the panel to a placeholder sprite and empty labels with nothing selected, so Use
        // and Find do nothing until an item is selected.
        m_ItemPic.atlas = GData.dataLoadManager.LoadAtlas("Atlas/Atlas1", false);
        m_ItemPic.spriteName = "0112";
        m_ItemNameLabel.text = string.Empty;
        m_ItemCommonLabel.text = string.Empty;
        m_BeSelectItemUnit = null;
    }

    void SetItemList()
    {
        // DestroyImmediate removes the old units at once, whereas Destroy would leave them as grid
        // children until the end of the frame.
        foreach (ItemUnit unit in m_ItemUnits)
        {
            DestroyImmediate(unit.gameObject);
        }
        m_ItemUnits.Clear();

        // The player's items come back in the sort control's current order, and units are created
        // in that order.
        List<DB_ITEM_DATA> items = m_OrderObject.GetItemOrderList(GData.PlayerParams.GetItemList());
        foreach (DB_ITEM_DATA item in items)
        {
            ItemUnit unit = ItemUnit.Create(m_ItemUnitGrid.transform);
            unit.transform.localPosition = m_ItemUnitGrid.transform.localPosition;
            // Lets a drag that starts on a unit scroll the enclosing scroll view.
            unit.gameObject.AddComponent<UIDragScrollView>();
            unit.SetData(item, ItemUnitClick, true);
            //是否为新获得的道具
            if (GData.PlayerParams.IsNewItem(item))
            {
                unit.ShowNew();
                // One SetTempData call under the "Item" key is made for each item reported as new.
                GData.PlayerParams.SetTempData("Item", item.lUniqueID.ToString());
            }
            m_ItemUnits.Add(unit);
        }
        // Scrolls back to the start and asks the grid to lay itself out again. With an empty list,
        // FirstOrDefault gives null and ItemUnitClick returns without selecting anything.
        m_Slider.value = 0;
        m_ItemUnitGrid.repositionNow = true;
        ItemUnitClick(m_ItemUnits.FirstOrDefault());
    }

    /// <summary>
    /// Highlights only the clicked unit, shows its picture, name and comment, and plays the click
    /// sound. It then rebuilds outputList from the item's monster group entries: each entry names a
    /// monster and a mode, each map holding that monster is checked against the player's progress,
    /// and every map that passes is recorded with that mode.
    /// </summary>
    void ItemUnitClick(ItemUnit unit)
    {
        if (unit == null)
        {
            return;
        }

        foreach (ItemUnit unitBase in m_ItemUnits)
        {
            unitBase.m_BeSelectFramePic.gameObject.SetActive(unitBase == unit);
        }

        // Cleared before the lookup, so an item with no monster group entries leaves outputList
        // empty instead of keeping the previous item's maps.
        outputList.Clear();

        m_ItemPic.atlas = GData.dataLoadManager.LoadAtlas(unit.m_DBItem.ItemData.pAtlas, false);
        m_ItemPic.spriteName = unit.m_DBItem.ItemData.pSprite;
        m_ItemNameLabel.text = unit.m_DBItem.ItemData.pName;
        m_ItemCommonLabel.text = unit.m_DBItem.ItemData.pComment;
        m_BeSelectItemUnit = unit;
        if (m_BeSelectItemUnit == null)
        {
            return;
        }
        GData.PlayAudioClip("016b", null);
        List<uint> monsterGroup = new List<uint>();
        if (TELRELIN.GameData._MONSTERDATA_.g_ItemGroup.TryGetValue(m_BeSelectItemUnit.m_DBItem.ItemID, out monsterGroup))
        {
            for (int i = 0; i < monsterGroup.Count; i++)
            {
                // An entry packs the mode into its last decimal digit: 1234 gives monster id 123
                // and mode 4.
                uint mode = monsterGroup[i] % 10;
                uint id = monsterGroup[i] / 10;
                List<uint> mapIDs = new List<uint>();
                // Monsters that appear on no map are skipped.
                if (!TELRELIN.GameData._MAPDATA_.g_MonsterIndex.TryGetValue(id, out mapIDs))
                {
                    continue;
                }

                for (int j = 0; j < mapIDs.Count; j++)
                {
                    TELRELIN.GameData._MAPDATA_ aMapData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._MAPDATA_>.GetData(mapIDs[j]);
                    if (aMapData == null)
                    {
                        continue;
                    }
                    TELRELIN.GameData._MAPAREADATA_ aMapAreaData = TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._MAPAREADATA_>.GetData(aMapData.uAreaXID);
                    if (aMapAreaData == null)
                    {
                        continue;
                    }
                    bool vaild = false;
                    //都没有开启的界面不显示
                    if (aMapAreaData.type == TELRELIN.GameData._MAPAREADATA_.Type.Boss && aMapAreaData.uLastMap == 0)
                    {
                        // Boss areas whose uLastMap is 0 are never listed.
                        continue;
                    }
                    // Boss and Special maps ignore the mode. They pass when they have no
                    // prerequisite map (uPreOpen 0) or the player's maps include that
                    // prerequisite.
                    if (aMapAreaData.type == TELRELIN.GameData._MAPAREADATA_.Type.Boss || aMapAreaData.type == TELRELIN.GameData._MAPAREADATA_.Type.Special)
                    {
                        if (aMapData.uPreOpen == 0)
                        {
                            vaild = true;
                        }
                        else if (GData.PlayerParams.m_Maps.Values.FirstOrDefault(r => r.uMapXID == aMapData.uPreOpen) != null)
                        {
                            vaild = true;
                        }
                    }
                    else if (aMapAreaData.type == TELRELIN.GameData._MAPAREADATA_.Type.Normal || aMapAreaData.type == TELRELIN.GameData._MAPAREADATA_.Type.Elite)
                    {
                        // Mode 1 on Normal or Elite maps uses the same prerequisite rule as Boss
                        // maps.
                        if (mode == 1)
                        {
                            if (aMapData.uPreOpen == 0 || GData.PlayerParams.m_Maps.Values.FirstOrDefault(r => r.uMapXID == aMapData.uPreOpen) != null)
                            {
                                vaild = true;
                            }
                        }
                        else
                        {
                            // Higher modes need a previous difficulty to be cleared. Mode 3 gives
                            // 1 here: the area's first map (map id equal to area id) needs the
                            // area's last map at difficulty 1. Any other map needs its
                            // prerequisite map at difficulty mode - 1, which is 2 for mode 3.
                            byte cBefDefficult = (byte)(mode - 1 - 1);
                            if (aMapData.id == aMapData.uAreaXID)
                            {
                                if (GData.PlayerParams.m_Maps.Values.FirstOrDefault(r => r.uMapXID == aMapAreaData.uLastMap && r.cMapDifficulty == cBefDefficult) != null)
                                {
                                    vaild = true;
                                }
                            }
                            else
                            {
                                if (GData.PlayerParams.m_Maps.Values.FirstOrDefault(r => r.uMapXID == aMapData.uPreOpen && r.cMapDifficulty == (mode - 1)) != null)
                                {
                                    vaild = true;
                                }
                            }
                        }
                    }
                    else if (aMapAreaData.type == TELRELIN.GameData._MAPAREADATA_.Type.Wild)
                    {
                        // A Wild map with no prerequisite passes only when the player owns the
                        // area's first required hero. That hero's level must be at least the first
                        // required level and its feeling at least the first required feeling, each
                        // taken as 0 when its array is empty. An empty hero array means the map
                        // never passes.
                        if (aMapData.uPreOpen == 0)
                        {
                            if (aMapAreaData.aNeedHero.Length > 0)
                            {
                                DB_HERO_DATA aHeroData = GData.PlayerParams.m_Heros.Values.FirstOrDefault(r => r.heroID == aMapAreaData.aNeedHero[0]);
                                if (aHeroData != null)
                                {
                                    uint heroLv = aMapAreaData.aNeedHeroLV.Length > 0 ? aMapAreaData.aNeedHeroLV[0] : 0;
                                    if (aHeroData.level >= heroLv)
                                    {
                                        int heroFenLing = aMapAreaData.aNeedHeroFeel.Length > 0 ? aMapAreaData.aNeedHeroFeel[0] : 0;
                                        if (aHeroData.nFeeling >= heroFenLing)
                                        {
                                            vaild = true;
                                        }
                                    }

                                }
                            }
                        }
                        else
                        {
                            // 判定条件：上一野区要过关 && 可能只存在于在野区

                            if (GData.PlayerParams.m_Maps.Values.FirstOrDefault(r => r.uMapXID == aMapData.uPreOpen) != null)
                            {
                                // The same hero test applies, but only after the prerequisite map
                                // is found among the player's maps.
                                if (aMapAreaData.aNeedHero.Length > 0)
                                {
                                    DB_HERO_DATA aHeroData = GData.PlayerParams.m_Heros.Values.FirstOrDefault(r => r.heroID == aMapAreaData.aNeedHero[0]);
                                    if (aHeroData != null)
                                    {
                                        uint heroLv = aMapAreaData.aNeedHeroLV.Length > 0 ? aMapAreaData.aNeedHeroLV[0] : 0;
                                        if (aHeroData.level >= heroLv)
                                        {
                                            int heroFeel = aMapAreaData.aNeedHeroFeel.Length > 0 ? aMapAreaData.aNeedHeroFeel[0] : 0;
                                            if (aHeroData.nFeeling >= heroFeel)
                                            {
                                                vaild = true;
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                    // Area types not handled above leave vaild false and are skipped.
                    if (!vaild)
                    {
                        continue;
                    }

                    // Each mode is stored once per map. For example, map 5 reached by entries with
                    // modes 1 and 3 ends up as outputList[5] = {1, 3}.
                    if (outputList.ContainsKey(mapIDs[j]))
                    {
                        if (!outputList[mapIDs[j]].Contains(mode))
                        {
                            outputList[mapIDs[j]].Add(mode);
                        }
                    }
                    else
                    {
                        List<uint> paramList = new List<uint>();
                        paramList.Add(mode);
                        outputList.Add(mapIDs[j], paramList);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Dispatches on the selected item's cType. Types 1, 2, 3, 27 and 29 open another window and
    /// destroy this one. Types 22 and 24 to 26 send a request and keep this window open. Any other
    /// type does nothing beyond the click sound.
    /// </summary>
    void OnUseItemBtn(GameObject obj)
    {
        if (m_BeSelectItemUnit == null)
        {
            return;
        }
        GData.PlayAudioClip("016b", null);
        switch (m_BeSelectItemUnit.m_DBItem.ItemData.cType)
        {
            case 1:     //体力道具
                // A Hostel is created only if none exists, with BackAction reopening the item
                // window when it returns; this window is destroyed either way.
                if (Hostel.g_Instance == null)
                {
                    Hostel.Create(BackAction, null);
                }
                Destroy(gameObject);
                break;
            case 2:     //英雄升级道具
                MainScreenControll.g_Instance.OpenHeroRankUpWnd();
                Destroy(gameObject);
                break;
            case 3:     //装备升级道具
                MainScreenControll.g_Instance.OpenEquipRankUpWnd();
                Destroy(gameObject);
                break;
            case 22:    //宝箱类型
                // Sends the box's unique id and keeps this window open; the SendOpenBoxCallback
                // overload that takes an M2C_SendOpenBox rebuilds the list from such a result.
                C2M_SendOpenBox sendOpenBox = new C2M_SendOpenBox();
                sendOpenBox.item_uid = m_BeSelectItemUnit.m_DBItem.lUniqueID;
                MainScreenControll.g_Instance.PostPacket(sendOpenBox);
                break;
            case 27:    //英雄晋级道具
                MainScreenControll.g_Instance.OpenHeroExceedWnd();
                Destroy(gameObject);
                break;
            case 29:    //装备属性刷新道具
                MainScreenControll.g_Instance.OpenEquipUpdateElementWnd();
                Destroy(gameObject);
                break;
            case 24:    //英雄碎片
            case 25:    //装备碎片
            case 26:    //技能配置碎片
                C2M_UseFragmentItem c2m_UseFragmentItem = new C2M_UseFragmentItem();
                c2m_UseFragmentItem.item = m_BeSelectItemUnit.m_DBItem.lUniqueID;
                MainScreenControll.g_Instance.PostPacket(c2m_UseFragmentItem);
                break;
            default: break;
        }
    }

    /// <summary>
    /// Builds the stage window from the selected item's id and the outputList instance built for
    /// that selection, keeps it hidden as the next window, and sets LOAD_NEXT_WND. m_NextWnd and
    /// m_NextAction are set before the current window is asked to leave, or before NextStep is
    /// called directly when there is no current window.
    /// </summary>
    void OnFindItemBtn(GameObject go)
    {
        if (m_BeSelectItemUnit == null)
        {
            return;
        }
        m_MainScreenControll.m_NextWnd = FindItemStageWnd.CreateFindItemStageWnd(m_BeSelectItemUnit.m_DBItem.ItemID, outputList);
        m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);
        if (m_MainScreenControll.m_NowWnd != null)
        {
            m_MainScreenControll.m_NowWnd.Leave();
        }
        else
        {
            m_MainScreenControll.NextStep();
        }
    }


    //帮助界面返回
    void BackAction()
    {
        MainScreenControll.g_Instance.OpenItemWnd();
    }

    /// <summary>
    /// Runs Back, destroys this window, and opens the main screen when the disabled object at index
    /// 8 is active.
    /// </summary>
    void OnBackBtn(GameObject obj)
    {
        Back();
        Destroy(gameObject);
        if (m_MainScreenControll.m_DisAbleObj[8].activeSelf)
        {
            m_MainScreenControll.OpenMainScreen();
        }
    }
    /// <summary>
    /// Needs a selected item. The text starts with string 2512 plus the name of any returned item
    /// whose unique id matches the used box. Then come other items after string 2514, heroes by id
    /// after 2513, and money after 3522 when positive. Each non-empty part goes on its own line;
    /// items [box, potion] with money 50 give three lines. The list is then rebuilt and the used
    /// item reselected if it is still held.
    /// </summary>
    public void SendOpenBoxCallback(M2C_SendOpenBox protocol)
    {
        // The id is read before SetItemList destroys the unit that holds it, and is used
        // afterwards to find the matching new unit.
        long tBeUseItemUID = m_BeSelectItemUnit.m_DBItem.lUniqueID;
        string openBoxResult = TELRELIN.GameData._STRINGDATA_.GetString(2512);
        string itemResult = string.Empty;
        string herosResult = string.Empty;
        string moneyResult = string.Empty;
        foreach (DB_ITEM_DATA item in protocol.items)
        {
            if (item.lUniqueID == tBeUseItemUID)
            {
                openBoxResult += item.ItemData.pName;
            }
            else
            {
                if (itemResult == string.Empty)
                {
                    itemResult = TELRELIN.GameData._STRINGDATA_.GetString(2514);
                }
                itemResult += (item.ItemData.pName + ". ");
            }
        }
        foreach (DB_HERO_DATA hero in protocol.heros)
        {
            if (herosResult == string.Empty)
            {
                herosResult = TELRELIN.GameData._STRINGDATA_.GetString(2513);
            }
            herosResult += (hero.heroID + ". ");
        }
        if (protocol.money > 0)
        {
            moneyResult += (TELRELIN.GameData._STRINGDATA_.GetString(3522) + ": " + protocol.money + ". ");
        }

        string res = string.Empty;
        res = openBoxResult;
        if (herosResult != string.Empty)
        {
            res += ("\n" + herosResult);
        }
        if (itemResult != string.Empty)
        {
            res += (("\n" + itemResult));
        }
        if (moneyResult != string.Empty)
        {
            res += (("\n" + moneyResult));
        }
        CommonAskWnd.CreateCommonAskWnd(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(2502).pString, res, null, null);
        SetItemList();

        ItemUnit itemUnit = m_ItemUnits.Find((r) => { return r.m_DBItem.lUniqueID == tBeUseItemUID; });
        if (itemUnit != null)
        {
            ItemUnitClick(itemUnit);
        }

    }
    //实地探索地图回调
    public void SendOpenBoxCallback(BattleResultGet resultGet)
    {
        long beUseItemUID = m_BeSelectItemUnit.m_DBItem.lUniqueID;
        string openBox = TELRELIN.GameData._STRINGDATA_.GetString(2512);
        string _item = string.Empty;
        string hero = string.Empty;
        string equipResult = string.Empty;
        foreach (DB_ITEM_DATA item in resultGet.ItemDatas)
        {
            if (item.lUniqueID == beUseItemUID)
            {
                openBox += item.ItemData.pName;
            }
            else
            {
                if (_item == string.Empty)
                {
                    _item = TELRELIN.GameData._STRINGDATA_.GetString(2514);
                }
                _item += (item.ItemData.pName + ". ");
            }
        }
        foreach (DB_HERO_DATA heroData in resultGet.HeroDatas)
        {
            if (hero == string.Empty)
            {
                hero = TELRELIN.GameData._STRINGDATA_.GetString(2513);
            }
            hero += (heroData.HeroData.pName + ". ");
        }
        foreach (DB_EQUIP_DATA equip in resultGet.EquipDatas)
        {
            if (equipResult == string.Empty)
            {
                equipResult = TELRELIN.GameData._STRINGDATA_.GetString(414) + ":";
            }
            equipResult += (equip.EquipData.pName + ". ");
        }

        string res = string.Empty;
        res = openBox;
        if (hero != string.Empty)
        {
            res += ("\n" + hero);
        }
        if (_item != string.Empty)
        {
            res += ("\n" + _item);
        }
        if (equipResult != string.Empty)
        {
            res += (("\n" + equipResult));
        }
        CommonAskWnd.CreateCommonAskWnd(TELRELIN.GameData._GAMEDATA_<uint, TELRELIN.GameData._STRINGDATA_>.GetData(2502).pString, res, null, null);
        SetItemList();
    }
}
