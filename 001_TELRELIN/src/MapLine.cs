/*
 * Draws a route segment between two points. The object is placed at their midpoint and rotated to
 * point from start to end, then filled along its local x axis with copies of m_CacheDot that
 * follow a parabola whose coefficients come from CalcParabola with the given height. The line
 * sprite is chosen by bSetOffLine.
 */
using System;
using UnityEngine;
using TELRELIN.CommonFunction;

/// <summary>
/// 路线
/// </summary>
public class MapLine : MonoBehaviour
{
    #region MapLine control

    public GameObject m_CacheDot;                           // 路点cache
    public UISprite m_Sprite;                               // 路线Object

    #endregion

    [HideInInspector]
    public float width;                                     // 长度
    /// <summary>
    /// Coefficients used as y = a*x*x + b*x + c in the line's local frame, where x runs from 0 at
    /// the start to width at the end.
    /// </summary>
    [HideInInspector]
    public float a, b, c;                                   // 抛物线系数
    [HideInInspector]
    public Vector3 m_FirstDot;                              // 第一个路点
    [HideInInspector]
    public Vector3 m_Start;                                 // Line起点
    [HideInInspector]
    public Vector3 m_End;                                   // Line终点
    private float m_Hight;                                  // 高度差



    /// <summary>
    /// 创建路线
    /// </summary>
    /// <param name="start">起点</param>
    /// <param name="end">终点</param>
    /// <param name="hight">高度差</param>
    /// <param name="bSetOffLine">是否是未通行路点</param>
    public void SetMapEditerLine(Vector3 start, Vector3 end, float hight, bool bSetOffLine)
    {
        this.m_Start = start;
        this.m_End = end;
        this.m_Hight = hight;
        if (bSetOffLine)
        {
            m_Sprite.spriteName = "0363";
        }
        else
        {
            m_Sprite.spriteName = "0364";
        }
        UpdateDot();
    }

    /// <summary>
    /// 制作路点
    /// </summary>
    private void UpdateDot()
    {
        Vector3 pos0 = m_Start;
        Vector3 pos1 = m_End;
        Vector3 middle = Vector3.Lerp(pos0, pos1, 0.5f);
        Vector2 v2Pos0 = Vector2.zero;
        // In the local frame the start is at the origin and the end lies on the positive x axis at
        // the segment length, so the rotation alone orients the curve.
        Vector2 v2Pos1 = new Vector2(Vector3.Distance(pos0, pos1), 0);
        transform.localPosition = new Vector3(middle.x, middle.y, 20);
        float ange = Mathf.Atan2(pos1.y - pos0.y, pos1.x - pos0.x);
        ange = ange * 180 / Mathf.PI;
        transform.localEulerAngles = new Vector3(0, 0, ange);
        this.width = Math.Abs(v2Pos1.x - v2Pos0.x);
        CommonFunction.CalcParabola(v2Pos0.x, v2Pos0.y, v2Pos1.x, v2Pos1.y, m_Hight, ref a, ref b, ref c);

        int dot;
        // Dot count: a width of 260 gives 260/25 + 1 = 11 dots, and any width up to 100 gets 5.
        if (width > 100)
        {
            dot = (int)(width / 25) + 1;
        }
        else
        {
            dot = 5;
        }
        Vector2 v2FromPos = v2Pos0;                            // 主计算点
        for (int i = 0; i < dot; i++)
        {
            if (i != 0)
            {
                // x advances by width / dot, so the last dot sits at width * (dot - 1) / dot, for
                // example 236.4 of 260, short of the end.
                float fNewPosX = v2FromPos.x + width / dot;
                float fNewPosY = a * fNewPosX * fNewPosX + b * fNewPosX + c;
                v2FromPos = new Vector2(fNewPosX, fNewPosY);
            }
            GameObject obj = Instantiate(m_CacheDot) as GameObject;
            obj.transform.parent = transform;
            // x is shifted by half the width to centre the dots on the object; z = -(720 - y) /
            // 10, so y 20 gives -70.
            obj.transform.localPosition = new Vector3(v2FromPos.x - width / 2, v2FromPos.y, -(720f - v2FromPos.y) / 10f);//路线位置修正
            obj.SetActive(true);
            if(i == 0)
            {
                m_FirstDot = obj.transform.position;
            }
        }

    }
}
