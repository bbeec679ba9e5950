/*
 * Shows a one-button notice window that works like the ask dialogs but keeps its own static stack
 * at a separate depth range. Creation plays a sound, sets the content text and OK callback,
 * parents the window to the main panel and calls Order to stack it. The yes button and the
 * backdrop both call the same confirm handler, which closes the window when the callback is null
 * or returns true. Destroying the window unregisters it and restacks the rest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CommonItemYesWnd : MonoBehaviour
{
    public delegate bool Func();

    /// <summary>
    /// This list is separate from CommonAskWnd's list, so the two kinds of window are stacked
    /// independently.
    /// </summary>
    public static List<CommonItemYesWnd> g_Asks = new List<CommonItemYesWnd>();
    public UISprite m_BlackMark;                            //黑色底图模板
    public UILabel m_TitleLabel;                            //标题的Label
    public UILabel m_ContentLabel;                          //内容说明的Label
    public GameObject m_YesBtn;                             //底下的按钮
    public GameObject m_OtherObjs;

    public Func m_OKFunc;                                   //确定按钮的回调函数

    // Use this for initialization
    void Start()
    {
        // Both the yes button and the backdrop confirm, so a click on the dark area also runs
        // m_OKFunc.
        UIEventListener.Get(this.m_YesBtn).onClick = delegate(GameObject go)
        {
            EnterClick();
        };
        UIEventListener.Get(this.m_BlackMark.gameObject).onClick = delegate(GameObject go)
        {
            EnterClick();
        };
        StartCoroutine(ShowDialogEffect());
    }

    void OnDestroy()
    {
        g_Asks.Remove(this);
        Order();
    }

    protected static void Order()                           //框框排序，让后出的框框优先显示在面前，最老的公告显示色板
    {
        for (int i = 0; i < g_Asks.Count; i++)
        {
            // Newer windows move 10 units further along negative z each. For example, indexes 0, 1
            // and 2 sit at -1300, -1310 and -1320, and only index 0 shows the backdrop.
            g_Asks[i].transform.position = new Vector3(0, 0, -1300 - i * 10);
            g_Asks[i].m_BlackMark.enabled = i == 0 ? true : false;
        }
    }

    public static CommonItemYesWnd CreateCommonItemYesWnd(string title, string content, Func ok, CommonItemYesWnd ask)
    {
        return CreateCommonItemYesWnd(title, content, ok, ask, null);
    }
    public static CommonItemYesWnd CreateCommonItemYesWnd(string title, string content, Func ok, CommonItemYesWnd ask, Func extra)
    {
        // The clip is loaded on every call and played only if it was found, so a missing sound
        // does not stop the window.
        AudioClip audioclip = GData.dataLoadManager.LoadAudioClip("Data/snd913");
        if (audioclip != null)
            NGUITools.PlaySound(audioclip);
        if (ask.m_ContentLabel != null)
        {
            ask.m_ContentLabel.text = content;
        }
        ask.m_OKFunc = ok;

        ask.transform.parent = GData.m_MainPanel.transform;
        ask.gameObject.SetActive(true);

        g_Asks.Add(ask);
        Order();
        return ask;
    }

    public static CommonItemYesWnd CreateCommonItemYesWnd(string title, string content, Func ok)
    {
        // Returns null if the prefab cannot be loaded.
        CommonItemYesWnd ask = GData.dataLoadManager.LoadUI<CommonItemYesWnd>("THSGUIEx/Common/CommonItemYesWnd", true);
        if (ask == null)
        {
            return null;
        }
        return CreateCommonItemYesWnd(title, content, ok, ask);
    }

    private void EnterClick()     //底下确定按钮的回调调用
    {
        if (m_OKFunc == null || m_OKFunc())
        {
            Destroy(this.gameObject);
        }
    }

    IEnumerator ShowDialogEffect()                  //从小到大，逐渐出现动画
    {
        // The same grow-and-fade-in effect as the ask dialog: about ten frame steps, then the
        // scale is set to exactly 1.
        m_OtherObjs.transform.localScale = new Vector3(0.1f, 0.1f, 1);
        var temp = m_OtherObjs.GetComponent<UIPanel>();
        temp.alpha = 0;
        while (temp.alpha < 1)
        {
            m_OtherObjs.transform.localScale += new Vector3(0.1f, 0.1f, 0);
            temp.alpha += 0.1f;
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
        m_OtherObjs.transform.localScale = new Vector3(1, 1, 1);
    }
}
