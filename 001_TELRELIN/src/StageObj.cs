using System;
using System.Linq;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// 關卡按鈕: one entry of the stage lists of the map windows: a stage, an area or another
/// player's room. The owner sets m_StageBG itself; a tap hands the entry to the owner's delegate.
/// </summary>
public class StageObj : MonoBehaviour
{
    public UISprite m_StageBG;
    public UISprite m_StagePic;
    public UILabel m_StageName;
    public UILabel m_StageInfo;
    public GameObject m_ClearMark;

    private Action m_OnClick;

    void Awake()
    {
        UIEventListener.Get(gameObject).onClick = OnClickStageObj;
    }

    /// <summary>
    /// A stage of the player's map data; the info shows its AP cost at the map's difficulty.
    /// </summary>
    public void SetNormalStageCreateStageObj(_MAPDATA_ mapData, DB_MAP_DATA dbMapData, Action<DB_MAP_DATA> onClick)
    {
        gameObject.name = "Stage_" + mapData.id;
        m_StageName.text = mapData.pName;
        m_StageInfo.text = "AP " + mapData.nCostAP.ElementAtOrDefault(dbMapData.cMapDifficulty);
        m_StagePic.gameObject.SetActive(false);
        m_ClearMark.SetActive(!dbMapData.bFakeData && dbMapData.lClearTime != DateTime.MinValue);
        m_OnClick = () => onClick(dbMapData);
    }

    /// <summary>
    /// A stage for which the player creates a room; it shows like a normal stage.
    /// </summary>
    public void SetFightTogetherCreateTypeStageObj(_MAPDATA_ mapData, DB_MAP_DATA dbMapData, Action<DB_MAP_DATA> onClick)
    {
        SetNormalStageCreateStageObj(mapData, dbMapData, onClick);
    }

    /// <summary>
    /// An area; a tap opens its stages.
    /// </summary>
    public void SetFightTogetherTypeStageObj(_MAPAREADATA_ mapAreaData, Action<_MAPAREADATA_> onClick)
    {
        gameObject.name = "Area_" + mapAreaData.id;
        m_StageName.text = mapAreaData.pName;
        m_StageInfo.text = string.Empty;
        m_StagePic.gameObject.SetActive(true);
        m_StagePic.atlas = GData.dataLoadManager.LoadAtlas(mapAreaData.pAtlas, false);
        m_StagePic.spriteName = mapAreaData.pSprite;
        m_ClearMark.SetActive(false);
        m_OnClick = () => onClick(mapAreaData);
    }

    /// <summary>
    /// Another player's room: its stage, leader and number of players.
    /// </summary>
    public void SetSupportTypeStageObj(RoomObj roomObj, Action<RoomObj> onClick)
    {
        _MAPDATA_ mapData = _GAMEDATA_<uint, _MAPDATA_>.GetData(roomObj.uMapXID);
        gameObject.name = "Room_" + roomObj.sRoomName;
        m_StageName.text = mapData != null ? mapData.pName : roomObj.sRoomName;
        m_StageInfo.text = roomObj.sLeaderName + "  " + roomObj.iBattlePlayerNum + "/" + roomObj.iMaxPeople;
        m_StagePic.gameObject.SetActive(false);
        m_ClearMark.SetActive(false);
        m_OnClick = () => onClick(roomObj);
    }

    public void OnClickStageObj(GameObject obj)
    {
        if (m_OnClick != null)
        {
            m_OnClick();
        }
    }
}
