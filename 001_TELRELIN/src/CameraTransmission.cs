/*
 * Moves an orthographic camera toward a target position and zoom while keeping its view inside a
 * fixed map area. It then jumps back to the start and plays a damped bounce of the zoom, after
 * which it restores the original state and invokes the callback. SetData captures the start values
 * and starts the coroutine. OnDestory restores the camera, calls back and removes only this
 * component, leaving the camera object in place.
 */
using TELRELIN;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class CameraTransmission : MonoBehaviour
{
    /// <summary>
    /// Visible width and height at the starting zoom. The map bounds below are half of these, so at
    /// the original zoom the clamping pins the camera to x 0, y 0.
    /// </summary>
    private const float screenSize_X = 1280;
    private const float screenSize_Y = 720;
    //地图上边界坐标
    private const float map_Top = 360;
    //地图右边界坐标
    private const float map_Right = 640;

    private Camera m_Camera;
    private System.Action m_CallBack;

    private Vector3 m_OldPos;
    private float m_OldSize;
    private Vector3 m_TarPos;
    private float m_TarSize;
    private float m_Time;

    /// <summary>
    /// 拉伸
    /// </summary>
    /// <param name="to">拖拽目标</param>
    /// <param name="sizeScale">变大或者变小的过程 近大远小 sizeScale>1大,<1小</param>
    /// <param name="time_second">消耗时间（s）</param>
    /// <param name="callBack">完成调用回调，刷新场景</param>
    public void SetData(Vector3 to, float sizeScale, float time_second, System.Action callBack)
    {
        m_CallBack = callBack;
        m_Camera = gameObject.GetComponent<Camera>();
        if (m_Camera == null)
        {
            // Without a Camera, a non-null callback still runs at once and the component removes
            // itself.
            OnDestory();
            return;
        }
        m_OldPos = transform.position;
        m_OldSize = m_Camera.orthographicSize;
        m_TarPos = to;
        // sizeScale multiplies orthographicSize: 0.5 halves the visible height and width, and 2
        // doubles them.
        m_TarSize = m_OldSize * sizeScale;
        m_Time = time_second;
        this.StartCoroutine(StartShow());
    }
    IEnumerator StartShow()
    {
        float startTime = Time.time;
        float endTime = startTime + m_Time;
        float difSize = m_OldSize - m_TarSize;
        // A time_second of 0 or less makes endTime no later than now, so the move is skipped and
        // only the bounce runs.
        while (endTime > Time.time)
        {
            float timeScale = (Time.time - startTime) / m_Time;
            m_Camera.orthographicSize = m_OldSize - difSize * timeScale;
            Vector3 newPos = Vector3.Lerp(m_OldPos, m_TarPos, timeScale);
            float sizeScale = m_Camera.orthographicSize / m_OldSize;
            float sx = map_Right;
            float sy = map_Top;
            // Half the visible extent at the current zoom. At sizeScale 0.5 the half-width is 320,
            // so newPos.x is clamped to between -320 and 320 and the view stays within ±640.
            float x = screenSize_X * sizeScale / 2;
            float y = screenSize_Y * sizeScale / 2;
            if (newPos.x + x > sx)
            {
                newPos.x = sx - x;
            }
            if (newPos.x - x < -sx)
            {
                newPos.x = -sx + x;
            }
            if (newPos.y + y > sy)
            {
                newPos.y = sy - y;
            }
            if (newPos.y - y < -sy)
            {
                newPos.y = -sy + y;
            }
            transform.position = newPos;
            yield return new WaitForEndOfFrame();
        }
        // The move ends by jumping back to the start position. The bounce then begins 20 units
        // below the original size.
        transform.position = m_OldPos;
        float allot = 20;
        m_Camera.orthographicSize = m_OldSize - allot;
        float scale = 1.0f;
        // Size rises by 1 per frame up to the original and then falls. Each time it reaches the
        // original, the allowed dip shrinks by 4 (20, 16, 12 and so on). The loop ends when the
        // top is reached with no dip left.
        while (true)
        {
            m_Camera.orthographicSize += scale;
            if (m_Camera.orthographicSize > m_OldSize)
            {
                m_Camera.orthographicSize = m_OldSize;
                if (allot <= 0)
                {
                    break;
                }
                scale *= (-1);
                allot -= 0.2f * 20.0f;
            }
            if (m_Camera.orthographicSize < m_OldSize - allot)
            {
                m_Camera.orthographicSize = m_OldSize - allot;
                scale *= (-1);
            }
            yield return 0;
        }
        OnDestory();
    }
    void OnDestory()
    {
        if (m_Camera != null)
        {
            transform.position = m_OldPos;
            m_Camera.orthographicSize = m_OldSize;
        }
        if (m_CallBack != null)
        {
            m_CallBack();
        }
        Destroy(this);
    }
}
