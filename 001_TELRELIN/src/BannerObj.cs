/*
 * A simple clickable banner. Create loads and parents the prefab, SetData stores an id and a
 * callback and sets a fixed label, and each tap passes that id to the callback.
 */
using UnityEngine;

public class BannerObj : MonoBehaviour
{
    public UISprite m_BannerPic;
    public UILabel m_BannerLabel;

    private int m_iBannerID;
    public System.Action<int> m_ClickAction;
    /// <summary>
    /// 工厂
    /// </summary>
    public static BannerObj Create(Transform tParent)
    {
        BannerObj iBannerObj = GData.dataLoadManager.LoadUI<BannerObj>("THSGUIEx/MenuWnd/BannerObj");
        iBannerObj.transform.parent = tParent;
        iBannerObj.transform.localPosition = Vector3.zero;

        return iBannerObj;
    }

    void Start()
    {
        UIEventListener.Get(gameObject).onClick = Click;
    }

    void Click(GameObject obj)
    {
        if (null != m_ClickAction)
        {
            // Only the stored id is passed, not the banner object.
            m_ClickAction(m_iBannerID);
        }
    }

    public void SetData(int iBannerID, System.Action<int> aClick)
    {
        m_iBannerID = iBannerID;
        m_ClickAction = aClick;
        m_BannerLabel.text = "- BANNER -";
    }
}
