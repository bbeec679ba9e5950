using UnityEngine;

/// <summary>
/// Turns the NGUI press/drag/click messages of its object into gestures: a press released within
/// TapTime is a tap, a press held PressTime without dragging is a long press (onPressed), a drag of
/// at least DragDistance reports onDragging, and every release reports onRelease. Disabled, it
/// reports nothing.
/// </summary>
public class UIEventDispatcher : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onTap;
    public VoidDelegate onPressed;
    public VoidDelegate onRelease;
    public VectorDelegate onDragging;

    [HideInInspector]
    public UIEventDispatcherInitParams m_InitParams = new UIEventDispatcherInitParams();

    bool m_bPress = false;
    bool m_bLongPressed = false;
    bool m_bDragging = false;
    bool m_bPressSeen = false;
    float m_PressTime;
    float m_DragX;
    float m_DragY;

    public static UIEventDispatcher Get(GameObject go)
    {
        UIEventDispatcher dispatcher = go.GetComponent<UIEventDispatcher>();
        if (dispatcher == null)
        {
            dispatcher = go.AddComponent<UIEventDispatcher>();
        }
        return dispatcher;
    }

    /// <summary>
    /// The object the gestures are reported for: the params' collider when one is set.
    /// </summary>
    GameObject Target
    {
        get { return m_InitParams.collider != null ? m_InitParams.collider : gameObject; }
    }

    void OnPress(bool isPressed)
    {
        if (!enabled)
        {
            return;
        }

        if (isPressed)
        {
            m_bPress = true;
            m_bLongPressed = false;
            m_bDragging = false;
            m_bPressSeen = true;
            m_DragX = m_DragY = 0f;
            m_PressTime = Time.realtimeSinceStartup;
            return;
        }

        if (!m_bPress)
        {
            return;
        }
        m_bPress = false;
        if (!m_bLongPressed && !m_bDragging && Time.realtimeSinceStartup - m_PressTime <= m_InitParams.TapTime && onTap != null)
        {
            onTap(Target);
        }
        if (onRelease != null)
        {
            onRelease(Target);
        }
    }

    /// <summary>
    /// A click that came without a press before it (a tap sent on its own) is a tap.
    /// </summary>
    void OnClick()
    {
        if (enabled && !m_bPressSeen && onTap != null)
        {
            onTap(Target);
        }
        m_bPressSeen = false;
    }

    void OnDrag(Vector2 delta)
    {
        if (!enabled || !m_bPress)
        {
            return;
        }

        m_DragX += delta.x;
        m_DragY += delta.y;
        if (!m_bDragging && System.Math.Sqrt(m_DragX * m_DragX + m_DragY * m_DragY) >= m_InitParams.DragDistance)
        {
            m_bDragging = true;
        }
        if (m_bDragging && onDragging != null)
        {
            onDragging(Target, delta);
        }
    }

    void Update()
    {
        if (m_bPress && !m_bLongPressed && !m_bDragging && Time.realtimeSinceStartup - m_PressTime >= m_InitParams.PressTime)
        {
            m_bLongPressed = true;
            if (onPressed != null)
            {
                onPressed(Target);
            }
        }
    }
}
