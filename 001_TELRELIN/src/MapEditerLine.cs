/*
 * Draws a parabolic arc of dots between two editor points, with a draggable top handle that
 * changes the arc height. The line object is placed at the midpoint of its endpoints and rotated
 * to face from start to end. The arc is then computed along local x from 0 to the endpoint
 * distance and shifted left by half that distance. UpdateDot rebuilds every dot whenever the
 * height or an endpoint moves.
 */
using System.Collections.Generic;
using TELRELIN.CommonFunction;
using UnityEngine;

public class MapEditerLine : MonoBehaviour
{
    public UISprite m_TopPoint;             //可以拖动的顶部点
    public GameObject m_CacheDot;           //缓冲点
    /// <summary>
    /// Dots made by the last UpdateDot, destroyed and replaced on the next call.
    /// </summary>
    private List<GameObject> m_agoDots = new List<GameObject>();  
    private int m_Start;                  //起点
    private int m_End;                    //终点
    [HideInInspector]
    public float m_Hight;                 //高度

    void Start()
    {
        UIEventListener.Get(m_TopPoint.gameObject).onDrag = OnDragPoint;
    }

    void OnDragPoint(GameObject obj, Vector2 delta)
    {
        // The raw vertical drag delta is added to the height with no screen scaling.
        m_Hight += delta.y;
        UpdateDot();
    }
   
    /// <summary>
    /// 设置连线
    /// </summary>
    public void SetMapEditerLine(int start, int end, float hight)
    {
        m_Start = start;
        m_End = end;
        m_Hight = hight;
        UpdateDot();
    }

    /// <summary>
    /// 刷新位置和状态，计算起点终点之间的圆心，计算起点终点的距离，计算两点间位置
    /// </summary>
    public void UpdateDot()
    {
        // Needs g_Instance set and both endpoint indices present in its point dictionary.
        Vector3 colormapa = MapEditer.g_Instance.GetPoint(m_Start);
        Vector3 colormapb = MapEditer.g_Instance.GetPoint(m_End);

        //计算两点连线的圆心坐标
        Vector3 here = Vector3.Lerp(colormapa, colormapb, 0.5f);

        //缓动点起始坐标（0，0）单位坐标系
        Vector2 v2a = Vector2.zero;
        //目标点按照起始坐标计算出的坐标
        Vector2 v2b = new Vector2(Vector3.Distance(colormapa, colormapb), 0);

        //生成的点在圆心 对齐点开始旋转
        transform.localPosition = here;
        //计算两者角度，atan2得到的是弧度值，要转换成角度
        float c = Mathf.Atan2(colormapb.y - colormapa.y, colormapb.x - colormapa.x);
        // Radians to degrees, e.g. from (0,0) to (100,100) gives 45.
        c = c * 180 / Mathf.PI;
        //以此角度为缓动点的 Z轴指向
        transform.localEulerAngles = new Vector3(0, 0, c);

        //分段数
        float distance = System.Math.Abs(v2b.x - v2a.x);

        //计算抛物线轨迹
        float m = 0f, n = 0f, p = 0f;
        // The returned m, n and p are used below as y = m·x² + n·x + p along the local axis.
        CommonFunction.CalcParabola(v2a.x, v2a.y, v2b.x, v2b.y, m_Hight, ref m, ref n, ref p);

        //分段数为2为时候不好找落点,至少要3段,每次增加一个段数
        int n_SectionNumber = (distance > 100 ? (int)(distance / 25) + 1 : 5);
        //临时变量 保存已生成的点，为下一次做基准
        Vector2 TmpVec = v2a;
        //销毁以前创建出的点
        m_agoDots.ForEach(x => { DestroyImmediate(x); });
        m_agoDots.Clear();
        // The first dot sits at the start, and each later dot steps x by distance / count, so the
        // last one stops one step short of the end; e.g. distance 100 with 5 dots gives x = 0, 20,
        // 40, 60, 80.
        for (int i = 0; i < n_SectionNumber; i++)
        {
            //此段增量
            if (i != 0)
            {
                float a = TmpVec.x + (distance / n_SectionNumber);
                float b = (m * a * a + n * a + p);

                TmpVec = new Vector2(a, b);
            }
            //生成标记点
            GameObject dot = GameObject.Instantiate(m_CacheDot) as GameObject;
            dot.transform.parent = this.transform;
            //此段增量加上上一段，得到该段真实结束位置
            dot.transform.localPosition = new Vector3(TmpVec.x - (distance / 2), TmpVec.y);
            dot.SetActive(true);
            m_agoDots.Add(dot);
        }

        // The handle sits on the arc at half the distance, which becomes local x 0 after the
        // shift.
        float TarportX = v2a.x + (distance / 2);
        float TarportY = m * TarportX * TarportX + n * TarportX + p;
        m_TopPoint.transform.localPosition = new Vector3(TarportX - (distance / 2), TarportY, -2);
    }
}
