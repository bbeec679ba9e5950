/*
 * Shows modal ask dialogs built from prefabs. The loading overloads load a prefab and pass it to
 * the core CreateCommonAskWnd, which fills in the text, adds line sprites, stores the button
 * callbacks, attaches the window to the main panel and registers it in the static g_Asks list.
 * Order then stacks every open window by list position. Each click handler calls its stored
 * callback and destroys the window when that callback is null or returns true. OnDestroy
 * unregisters the window and restacks the rest, so the oldest remaining window keeps the dark
 * backdrop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;

public class CommonAskWnd :MonoBehaviour
{
    /// <summary>
    /// Button callback type. Returning true lets the window close, and returning false keeps it
    /// open.
    /// </summary>
    public delegate bool Func();

    /// <summary>
    /// Open windows, in the order they were created. Order and Get both read it by index.
    /// </summary>
    public static List<CommonAskWnd> g_Asks = new List<CommonAskWnd>();
    public UISprite m_BlackMark;                            //黑色底图模板
    public UILabel m_TitleLabel;                            //标题的Label
    public UILabel m_ContentLabel;                          //内容说明的Label
    public GameObject[] m_Buttons;                           //底下的按钮
    public UILabel[] m_ButtonLabel;                          //底下按钮的Label
    public GameObject m_OtherObjs;

    public Func m_OKFunc;                                   //确定按钮的回调函数
    public Func m_CancelFunc;                               //关闭取消按钮的回调函数
    public Func m_ExtraFunc;                                //中间按钮的回调函数

    /// <summary>
    /// When set, this replaces m_CancelFunc for the backdrop and cancel-button clicks.
    /// </summary>
    public Func m_ExitFunc;                                 //关闭窗口的特殊回调


    //加横线相关的东西
    public UIGrid m_LinesGrid;                              //横线的Grid
    public UISprite m_LineSprite;                           //横线模板

    public static int AskCount
    {
        get { return g_Asks.Count; }
    }

    // Use this for initialization
    void Awake()
    {
        // A backdrop click counts as cancel, so it goes through the same m_ExitFunc and
        // m_CancelFunc path as the second button.
        UIEventListener.Get(this.m_BlackMark.gameObject).onClick = ExitClick;
        // Wiring depends on the prefab's button count: two buttons means OK plus cancel, and one
        // button means OK only.
        if (m_Buttons.Length == 2)
        {
            UIEventListener.Get(this.m_Buttons[0]).onClick = EnterClick;
            UIEventListener.Get(this.m_Buttons[1]).onClick = ExitClick;
        }
        if (m_Buttons.Length == 1)
        {
            UIEventListener.Get(this.m_Buttons[0]).onClick = EnterClick;
        }
        StartCoroutine(ShowDialogEffect());
    }

    void OnDestroy()
    {
        // Removing the window before Order gives index 0 to the next oldest window, which then
        // takes over the backdrop.
        g_Asks.Remove(this);
        Order();
    }

    protected static void Order()                           //框框排序，让后出的框框优先显示在面前，最老的公告显示色板
    {
        for (int i = 0; i < g_Asks.Count; i++)
        {
            // Each later window sits 20 units further along negative z. For example, index 0 is at
            // -2400, index 1 at -2420 and index 2 at -2440, which per the method's comment puts
            // newer windows in front.
            g_Asks[i].transform.position = new Vector3(0, 0, -2400 - i * 20);
            // Only the oldest window shows the dark mask, so stacked dialogs do not darken the
            // screen more than once.
            g_Asks[i].m_BlackMark.enabled = i == 0 ? true : false;
        }
    }

    public static CommonAskWnd CreateCommonAskWnd(string title, string content, Func ok, Func cancel, CommonAskWnd ask, bool isBlack = true)
    {
        return CreateCommonAskWnd(title, content, ok, cancel, ask, null, isBlack);
    }
    public static CommonAskWnd CreateCommonAskWnd(string title, string content, Func ok, Func cancel, CommonAskWnd ask, Func extra, bool isBlack = true)
    {
        // Every creation plays the same sound and closes any open loading board, so the loading
        // board does not stay up with the dialog.
        GData.PlayAudioClip("06c", null);

        if (LoadingBoard.m_Instance != null)
        {
            LoadingBoard.m_Instance.Close();
        }
        if (ask.m_TitleLabel != null)
        {
            ask.m_TitleLabel.text = title;
        }
        if (ask.m_ContentLabel != null)
        {
            ask.m_ContentLabel.text = content;
            // Adds one copy of the line template for each content line after the first. For
            // example, content that wraps to 3 lines adds 2 sprites to the grid before it is
            // repositioned.
            for (int i = 1; i < ask.m_ContentLabel.nLines; i++)
            {
                UISprite temp = Object.Instantiate(ask.m_LineSprite) as UISprite;
                temp.transform.parent = ask.m_LinesGrid.transform;
                temp.transform.localScale = new Vector3(1, 1, 1);
            }
            ask.m_LinesGrid.Reposition();
            ask.m_LinesGrid.transform.localPosition = new Vector3(0, 35, -10);
        }
        if (isBlack)
        {
            ask.m_ContentLabel.color = Color.black;
        }
        ask.m_OKFunc = ok;
        ask.m_CancelFunc = cancel;

        // The window is parented to the main panel before it is activated and stacked.
        ask.transform.parent = GData.m_MainPanel.transform;

        // With a third callback, the first two buttons each move 40 units toward the centre and
        // the third button at index 2 is shown.
        if (extra != null)
        {
            ask.m_ExtraFunc = extra;
            ask.m_Buttons[0].transform.localPosition += new Vector3(40, 0, 0);
            ask.m_Buttons[1].transform.localPosition -= new Vector3(40, 0, 0);
            ask.m_Buttons[2].SetActive(true);
        }

        ask.gameObject.SetActive(true);

        // Registering the window and then calling Order stacks it at the next z step.
        g_Asks.Add(ask);
        Order();
        return ask;
    }

    public static CommonAskWnd CreateCommonAskWnd(string title, string content, Func ok = null, Func cancel = null)
    {
        // Returns null when the prefab fails to load, so callers must check the result.
        CommonAskWnd ask = GData.dataLoadManager.LoadUI<CommonAskWnd>("THSGUIEx/Common/AlertWnd", true);
        if (ask == null)
        {
            return null;
        }
        return CreateCommonAskWnd(title, content, ok, cancel, ask);
    }

    public static CommonAskWnd CreateCommonYesNoWnd(string title, string content, Func ok, Func cancel = null, bool isBlack = true)
    {
        CommonAskWnd ask = GData.dataLoadManager.LoadUI<CommonAskWnd>("THSGUIEx/Common/AlertYesNoWnd", true);
        if (ask == null)
        {
            return null;
        }
        // Both button captions come from the string table, keyed by these ids.
        ask.m_ButtonLabel[0].text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1018u).pString;
        ask.m_ButtonLabel[1].text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1010u).pString;
        return CreateCommonAskWnd(title, content, ok, cancel, ask, isBlack);
    }

    public static void Clear()      //清除全部的ask框框,返回前用这个前清除
    {
        for (int i = 0; i < g_Asks.Count; i++)
        {
            // Destroy only takes effect later, so the loop still sees every entry. By the time
            // each OnDestroy runs, the list has already been emptied, so its Remove does nothing.
            Destroy(g_Asks[i].gameObject);
        }
        g_Asks.Clear();
    }

    /// <summary>
    /// Matches the GameObject name and returns the earliest created match, or null.
    /// </summary>
    public static CommonAskWnd Get(string name)
    {
        for (int i = 0; i < g_Asks.Count; i++)
        {
            if (g_Asks[i].name == name)
            {
                return g_Asks[i];
            }
        }
        return null;
    }

    public void BlackMarkClick()                //模板背景按钮，点击不会运行，屏蔽被挡住地方的按钮点击
    {
        if (m_CancelFunc == null || m_CancelFunc())
        {
            Destroy(this.gameObject);
        }
    }

    private void ExtraButtonClick()             //额外按钮
    {
        if (m_ExtraFunc == null || m_ExtraFunc())
        {
            Destroy(this.gameObject);
        }
    }

    private void EnterClick(GameObject obj)     //底下确定按钮的回调调用
    {
        if (m_OKFunc == null || m_OKFunc())
        {
            Destroy(this.gameObject);
        }
    }

    private void ExitClick(GameObject obj)      //底下取消按钮的回调调用
    {
        // A set m_ExitFunc takes priority, and m_CancelFunc is then not called at all.
        if (m_ExitFunc != null)
        {
            if (m_ExitFunc())
            {
                Destroy(this.gameObject);
            }
        }
        else if (m_CancelFunc == null || m_CancelFunc())
        {
            Destroy(this.gameObject);
        }
    }

    public void TutorialEnterClick()            //教程专用的回调调用
    {
        if (m_OKFunc == null || m_OKFunc())
        {
            Destroy(this.gameObject);
        }
    }

    IEnumerator ShowDialogEffect()                  //从小到大，逐渐出现动画
    {
        // Starts at 0.1 scale and zero alpha, then adds 0.1 to both once per frame. Because floats
        // add up inexactly, the loop can run an extra step and overshoot the scale, so it is set
        // to exactly 1 at the end.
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
