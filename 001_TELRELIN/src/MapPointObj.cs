/*
 * Sets up one clickable map node for a map and difficulty. It looks up the player's record for
 * that pair, and if none exists it builds a placeholder record flagged bFakeData when the unlock
 * rule holds. The base sprite reflects a missing, placeholder or ranked record, and the name
 * background widens with the label. A click passes the record and this node to the stored delegate
 * only when some record exists.
 */
using System.Linq;
using static GData;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// 地图点
/// </summary>
public class MapPointObj : MonoBehaviour
{
    #region MapPointObj control

    public UISprite m_ButtomSprite;                             // 底层
    public UISprite m_nameBGSprite;                             // 名字底
    public UILabel m_nameLabel;                                 // 地图名字
    public GameObject m_NewObj;                                 // New Label
    public GameObject m_StepObj;                                // 步骤
    public GameObject m_StepEffect;                             // 步骤显示

    #endregion

    public delegate void MapPointObjDelegate(DB_MAP_DATA dbMapData, MapPointObj thisMapPointObj);
    public MapPointObjDelegate m_MapPointObjDelegate;
    [HideInInspector]
    public int m_Index;
    private _MAPDATA_ m_MapData;
    private byte m_MapDefficult;
    private DB_MAP_DATA m_DBMapData;

    /// <summary>
    /// 设置地图点
    /// </summary>
    /// <param name="index">index</param>
    /// <param name="aMapData">地图数据</param>
    /// <param name="cDefficult">地图难度</param>
    public void SetMapPointObj(int index, _MAPDATA_ aMapData, byte cDefficult, MapPointObjDelegate cFunc)
    {
        this.m_Index = index;
        this.m_MapData = aMapData;
        this.m_MapDefficult = cDefficult;
        this.m_MapPointObjDelegate = cFunc;
        // Takes the first record for this map id at exactly this difficulty.
        this.m_DBMapData = PlayerParams.m_Maps.Values.FirstOrDefault(
            r => r.uMapXID == m_MapData.id && r.cMapDifficulty == m_MapDefficult);

        if(m_DBMapData == null)
        {
            // Difficulty 0 opens when uPreOpen is 0, or when any record exists for the uPreOpen
            // map at any difficulty.
            if(m_MapDefficult == 0)
            {
                if(m_MapData.uPreOpen == 0)
                {
                    m_DBMapData = new DB_MAP_DATA();
                    m_DBMapData.uMapXID = m_MapData.id;
                    m_DBMapData.cMapDifficulty = m_MapDefficult;
                    m_DBMapData.bFakeData = true;
                }
                else
                {
                    DB_MAP_DATA dbMapData = PlayerParams.m_Maps.Values.FirstOrDefault(r => r.uMapXID == m_MapData.uPreOpen);
                    if(dbMapData != null)
                    {
                        m_DBMapData = new DB_MAP_DATA();
                        m_DBMapData.uMapXID = m_MapData.id;
                        m_DBMapData.cMapDifficulty = m_MapDefficult;
                        m_DBMapData.bFakeData = true;
                    }
                }
            }
            else
            {
                // At a higher difficulty, a map whose id equals its uAreaXID needs a record for
                // the area's uLastMap one difficulty lower (difficulty 2 checks 1); any other map
                // needs a record for its uPreOpen map at the same difficulty.
                byte cBefDefficult = (byte)(m_MapDefficult - 1);
                _MAPAREADATA_ aMapAreaData = _GAMEDATA_<uint, _MAPAREADATA_>.GetData(m_MapData.uAreaXID);
                if(m_MapData.id == m_MapData.uAreaXID)
                {
                    DB_MAP_DATA dbMapData = PlayerParams.m_Maps.Values.FirstOrDefault(r => r.uMapXID == aMapAreaData.uLastMap && r.cMapDifficulty == cBefDefficult);
                    if(dbMapData != null)
                    {
                        m_DBMapData = new DB_MAP_DATA();
                        m_DBMapData.uMapXID = m_MapData.id;
                        m_DBMapData.cMapDifficulty = m_MapDefficult;
                        m_DBMapData.bFakeData = true;
                    }
                }
                else
                {
                    DB_MAP_DATA dbMapData = PlayerParams.m_Maps.Values.FirstOrDefault(r => r.uMapXID == m_MapData.uPreOpen && r.cMapDifficulty == m_MapDefficult);
                    if(dbMapData != null)
                    {
                        m_DBMapData = new DB_MAP_DATA();
                        m_DBMapData.uMapXID = m_MapData.id;
                        m_DBMapData.cMapDifficulty = m_MapDefficult;
                        m_DBMapData.bFakeData = true;
                    }
                }
            }
            // Still null means the node is locked and clicks are ignored; otherwise the record is
            // a placeholder.
            m_ButtomSprite.spriteName = m_DBMapData == null ? "0141" : "0140";
        }
        else if(m_DBMapData.cRank == 1)
        {
            m_ButtomSprite.spriteName = "0137";
        }
        else if(m_DBMapData.cRank == 2)
        {
            m_ButtomSprite.spriteName = "0138";
        }
        else if(m_DBMapData.cRank == 3)
        {
            m_ButtomSprite.spriteName = "0139";
        }
        m_ButtomSprite.MakePixelPerfect();
        m_nameLabel.text = m_MapData.pName;
        // The background is 82 wide for labels up to 38 wide and grows by the excess, so a label
        // of width 50 gives 94.
        m_nameBGSprite.width = m_nameLabel.width > 38 ? 82 + m_nameLabel.width - 38 : 82;
        RenderQueueController rq = RenderQueueController.AddRenderQueueController(m_StepEffect);
        UIEventListener uiel_StepObj = UIEventListener.Get(this.gameObject);
        uiel_StepObj.onClick = ClickMapPointObj;
    }

    /// <summary>
    /// Placeholder records are passed as well; the receiver can tell them apart by bFakeData.
    /// </summary>
    public void ClickMapPointObj(GameObject obj)
    {
        if(m_DBMapData != null)
        {
            m_MapPointObjDelegate(m_DBMapData, this);
        }
    }
}
