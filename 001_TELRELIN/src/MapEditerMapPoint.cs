/*
 * Holds one named, draggable map point. Dragging maps the mouse onto a 1280×720 frame centred on
 * zero, e.g. x 960 on a 1920-wide screen gives 0. That value is set as world position, then
 * MapEditer redraws the lines touching this index.
 */
using TELRELIN.CommonFunction;
using UnityEngine;

public class MapEditerMapPoint : MonoBehaviour
{
    /// <summary>
    /// 名字
    /// </summary>
    public UILabel m_nameLabel;
    /// <summary>
    /// 位置
    /// </summary>
    private int m_Index;

    void Start()
    {
        UIEventListener.Get(this.gameObject).onDrag = OnDragPoint;
    }

    void OnDragPoint(GameObject obj, Vector2 delta)
    {
        float m_ScaleX = 1280f / Screen.width;
        float m_ScaleY = 720f / Screen.height;

        float nWidth = 0;
        float nHight = 0;

        Vector3 v3 = new Vector3(0f, 0f, 0f);
        v3 = Input.mousePosition;
        nWidth = (float)(v3.x * m_ScaleX - 640.0f);
        nHight = (float)(v3.y * m_ScaleY - 360.0f);

        transform.position = new Vector3(nWidth, nHight, -200f);

        MapEditer.g_Instance.SetLine(m_Index);
    }

    /// <summary>
    /// 设置地图编辑点数据
    /// </summary>
    public void SetMapEditerMapPoint(string name, int index)
    {
        //刷新名字
        m_nameLabel.text = name;
        m_Index = index;
    }
}
