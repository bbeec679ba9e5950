/*
 * Shows a short-lived bubble above a character. CreateDialog loads the prefab under the given
 * parent and raises it 160 units. It hides the three icons and the label, then enables the single
 * element chosen by Content. The bubble is destroyed five seconds later. g_Instance is replaced on
 * every call, so it refers only to the latest bubble.
 */
using UnityEngine;

public class Dialog : MonoBehaviour
{

    public static Dialog g_Instance = new Dialog();
    /// <summary>
    /// Values start at 1; each of the first four has a case in CreateDialog.
    /// </summary>
    public enum Content : byte
    {
        Herat=1,
        Angry,
        Happy,
        TXT,
        New,
    };

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    public UISprite m_Icon1;
    public UISprite m_Icon2;
    public UISprite m_Icon3;

    public UILabel m_TXT;
    public static void CreateDialog(Content Type, Transform tParent)
    {
        //创建钦点对话窗口
        g_Instance = GData.dataLoadManager.LoadUI<Dialog>("THSGUIEx/TownWnd/Dialog");
        //设置父节点,必须
        g_Instance.transform.parent = tParent;
        //设置偏移,为了人物清晰
        g_Instance.transform.localPosition = new Vector3(0, 160);
        //初始化
        g_Instance.m_Icon1.gameObject.SetActive(false);
        g_Instance.m_Icon2.gameObject.SetActive(false);
        g_Instance.m_Icon3.gameObject.SetActive(false);
        g_Instance.m_TXT.gameObject.SetActive(false);
        // Content.New matches no case, so that bubble shows nothing for its five seconds.
        switch (Type)
        {
            case Content.Herat:
                g_Instance.m_Icon1.gameObject.SetActive(true);//显示需要对话框
                break;
            case Content.Angry:
                g_Instance.m_Icon2.gameObject.SetActive(true);//显示需要对话框
                break;
            case Content.Happy:
                g_Instance.m_Icon3.gameObject.SetActive(true);//显示需要对话框
                break;
            case Content.TXT:
                // TXT always shows this fixed text.
                g_Instance.m_TXT.text = "HI~~~";
                g_Instance.m_TXT.gameObject.SetActive(true);//显示需要对话框
                break;
        }
        Destroy(g_Instance.gameObject, 5.0f);//5秒后删除,若无需操作均采用此方法
    }
}
