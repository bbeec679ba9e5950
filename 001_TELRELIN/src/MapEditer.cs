/*
 * Builds a map-layout editor panel for one map area and prints the edited layout to the log.
 * Pressing the refresh button reads an area ID, loads that area's maps in id order, and creates
 * one draggable point per map plus one line between each consecutive pair. Points and lines are
 * kept in dictionaries keyed by index, where line k joins point k and point k+1. Dragged points
 * call SetLine, and lines read positions back through GetPoint on the singleton, so g_Instance and
 * both endpoint points must exist before any line is created. The value button writes positions
 * and line heights back out in the same layout the area data is read from.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRELIN.GameData;

public class MapEditer : MonoBehaviour
{
    public static MapEditer g_Instance;   //单例

    /// <summary>
    /// 地图背景
    /// </summary>
    public UISprite m_MapBG;      
    /// <summary>
    /// 地图区域数据ID输入栏
    /// </summary>
    public UIInput m_InputMapAreaID;    
    /// <summary>
    /// 根据地图区域数据刷新地图按钮
    /// </summary>
    public GameObject m_GeMapAreaBtn;    
    /// <summary>
    /// 获取坐标数据按钮
    /// </summary>
    public GameObject m_GetValueBtn;     

    /// <summary>
    /// 缓冲池，一次性创建，数据显示到Text里面
    /// </summary>
    [HideInInspector] public Dictionary<int, MapEditerMapPoint> m_MapEditerMapPoints = new Dictionary<int, MapEditerMapPoint>();
    /// <summary>
    /// 缓冲池，一次性创建，数据显示到Text里面
    /// </summary>
    [HideInInspector] public Dictionary<int, MapEditerLine> m_MapEditerLines = new Dictionary<int, MapEditerLine>();

    /// <summary>
    /// 创建MapEditer
    /// </summary>
    /// <returns></returns>
    public static MapEditer CreateMapEditer()
    {
        // Once created, the same panel is returned on every later call; nothing shown here clears
        // g_Instance.
        if (g_Instance != null)
        {
            return g_Instance;
        }

        g_Instance = GData.dataLoadManager.LoadUI<MapEditer>("THSGUIEx/MapEditer/MapEditer");
        g_Instance.transform.parent = GData.m_MainPanel.transform;

        return g_Instance;
    }

    /// <summary>
    /// 事件监听初始化
    /// </summary>
    void Start()
    {
        UIEventListener.Get(m_GeMapAreaBtn).onClick = OnGeMapAreaBtn;
        UIEventListener.Get(m_GetValueBtn).onClick = OnGetValueBtn;
    }

    /// <summary>
    /// 根据地图区域数据刷新地图按钮事件处理
    /// </summary>
    /// <param name="obj"></param>
    void OnGeMapAreaBtn(GameObject obj)
    {
        // Convert.ToUInt32 throws on text that is not a number, such as an empty box, so such
        // input fails before the null check.
        _MAPAREADATA_ tMapAreaData = _GAMEDATA_<uint, _MAPAREADATA_>.GetData(System.Convert.ToUInt32(m_InputMapAreaID.value));
        if (tMapAreaData == null)
        {
            return;
        }

        // The position in this array becomes each point's index, so the stored coordinates must
        // follow ascending map id.
        _MAPDATA_[] MapDatas = _GAMEDATA_<uint, _MAPDATA_>.GetDataList().Where(m => m.uAreaXID == tMapAreaData.id).OrderBy(m => m.id).ToArray();

        //清除老按钮和连线
        foreach (MapEditerMapPoint point in m_MapEditerMapPoints.Values)
        {
            // Old points and lines are destroyed and the dictionaries emptied, so pressing the
            // button again rebuilds from the same keys instead of stacking objects.
            DestroyImmediate(point.gameObject);
        }
        m_MapEditerMapPoints.Clear();

        foreach (MapEditerLine line in m_MapEditerLines.Values)
        {
            DestroyImmediate(line.gameObject);
        }
        m_MapEditerLines.Clear();

        // The background changes only when both atlas and sprite are non-empty; otherwise the
        // previous background stays.
        if (tMapAreaData.pAtlas != string.Empty && tMapAreaData.pSprite != string.Empty)
        {
            m_MapBG.atlas = GData.dataLoadManager.LoadAtlas(tMapAreaData.pAtlas);
            m_MapBG.spriteName = tMapAreaData.pSprite;
        }
        

        //这里是没有手工设置过坐标
        //从左到右排序
        if (tMapAreaData.fMapPointVal.Length == 0)
        {
            // Default layout is a row at y 290 with 70 units between points, e.g. the third point
            // (i = 2) sits at x = -596 + 140 = -456; every line starts with height 0.
            for (int i = 0; i < MapDatas.Count(); ++i)
            {
                MapEditerMapPoint point = GData.dataLoadManager.LoadUI<MapEditerMapPoint>("THSGUIEx/MapEditer/MapEditerMapPoint");
                point.transform.parent = this.transform;
                point.transform.localPosition = new Vector3(-596 + i * 70, 290, -43);
                point.SetMapEditerMapPoint(MapDatas[i].pName, i);
                m_MapEditerMapPoints.Add(i, point);

                // Each point is added to the dictionary before its line is made, because
                // SetMapEditerLine immediately reads both endpoints through GetPoint.
                if (i != 0)
                {
                    MapEditerLine tmpline = GData.dataLoadManager.LoadUI<MapEditerLine>("THSGUIEx/MapEditer/MapEditerLine");
                    tmpline.transform.parent = this.transform;
                    tmpline.SetMapEditerLine(i - 1, i, 0);
                    m_MapEditerLines.Add(i - 1, tmpline);
                }
            }
            return;
        }

        //前半是坐标点，后半是每个坐标点的连线高度
        for (int i = 0; i < MapDatas.Count(); ++i)
        {
            // With n maps the array holds n x,y pairs (indices 0 to 2n-1) followed by n-1 line
            // heights, so at least 3n-1 values are needed; e.g. 3 maps use 0-5 for points and 6-7
            // for heights.
            float PointX = tMapAreaData.fMapPointVal[i * 2];
            float PointY = tMapAreaData.fMapPointVal[i * 2 + 1];
            MapEditerMapPoint point = GData.dataLoadManager.LoadUI<MapEditerMapPoint>("THSGUIEx/MapEditer/MapEditerMapPoint");
            point.transform.parent = this.transform;
            // Depth grows with y; y = 290 gives -(720 - 290) / 10 = -43, the same depth the
            // default layout uses.
            point.transform.localPosition = new Vector3(PointX, PointY, -(720 - PointY) / 10f);    //前25，后-24
            point.SetMapEditerMapPoint(MapDatas[i].pName, i);
            m_MapEditerMapPoints.Add(i, point);

            if (i != 0)
            {
                // The height for the line ending at point i is at 2n + i - 1, so the line from
                // point 0 to 1 reads index 2n.
                float CurrHight = tMapAreaData.fMapPointVal[MapDatas.Count() * 2 + i - 1];
                MapEditerLine tmpline = GData.dataLoadManager.LoadUI<MapEditerLine>("THSGUIEx/MapEditer/MapEditerLine");
                tmpline.transform.parent = this.transform;
                tmpline.SetMapEditerLine(i - 1, i, CurrHight);     

                m_MapEditerLines.Add(i - 1, tmpline);
            }
        }      
    }

    /// <summary>
    /// 获得某一点的坐标值
    /// </summary>
    public Vector3 GetPoint(int index)
    {
        // Throws KeyNotFoundException if no point has this index.
        return m_MapEditerMapPoints[index].transform.localPosition;
    }

    /// <summary>
    /// 设置连线起始点坐标，以及连线高度
    /// </summary>
    public void SetLine(int index)
    {
        // Point k is the end of line k-1 and the start of line k; the key checks skip the missing
        // line before the first point and after the last.
        if (m_MapEditerLines.ContainsKey(index - 1))
        {
            m_MapEditerLines[index - 1].UpdateDot();
        }

        if (m_MapEditerLines.ContainsKey(index))
        {
            m_MapEditerLines[index].UpdateDot();
        }
    }

    /// <summary>
    /// 获取数据分析按钮事件处理
    /// </summary>
    /// <param name="obj"></param>
    void OnGetValueBtn(GameObject obj)
    {
        string strResult = string.Empty;

        //xxyyxxyy...,high
        for (int i = 0; i < m_MapEditerMapPoints.Count; ++i)
        {
            // Reads keys 0 to Count-1, which holds because points are added with contiguous keys
            // from 0. Values are rounded by Math.Round, which sends .5 to the even neighbour, and
            // each value is followed by ';', including the last.
            strResult += (System.Math.Round(m_MapEditerMapPoints[i].transform.localPosition.x) + ";" + System.Math.Round(m_MapEditerMapPoints[i].transform.localPosition.y) + ";");
        }
        for (int i = 0; i < m_MapEditerLines.Count; ++i)
        {
            // Heights follow all point pairs, matching the order in which fMapPointVal is read
            // back.
            strResult += (System.Math.Round(m_MapEditerLines[i].m_Hight) + ";");
        }

        Debug.Log(strResult);    //strResult可以直接复制粘贴在导表程序里面
    }
}
