/*
 * Shows a modal confirm dialog about one building and routes its button clicks to caller-supplied
 * callbacks. CreateCommonAskWnd loads the prefab, fills the labels, stores the building and the
 * OK/cancel callbacks, and adds the window to the shared static list g_Asks. Order then restacks
 * every open dialog. OnDestroy removes the window from g_Asks and restacks again, so the list only
 * holds live dialogs. Each click handler closes the window only when its callback is null or
 * returns true.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

public class AlertForBuild : MonoBehaviour
{
    /// <summary>
    /// A callback returns true to let the dialog close; false keeps it open.
    /// </summary>
    public delegate bool Func(DB_BUILD_DATA dbBuild);

    #region public fields

    public UISprite m_BlackMark = null;

    public UILabel m_TitleLabel = null;
    public UILabel m_ContentLabel1 = null;
    public UILabel m_ContentLabel2 = null;
    public UILabel m_ContentLabel3 = null;

    public GameObject[] m_Buttons = null;
    public UILabel[] m_ButtonLabel = null;

    public GameObject m_OtherObjs = null;

    public Func m_OKFunc = null;
    public Func m_CancelFunc = null;
    public Func m_ExitFunc = null;

    #endregion

    /// <summary>
    /// Per dialog, so every open dialog passes its own building to its callbacks.
    /// </summary>
    DB_BUILD_DATA m_DBBuild = null;

    /// <summary>
    /// Open dialogs in creation order; index 0 is the only one whose black mark is enabled.
    /// </summary>
    public static List<AlertForBuild> g_Asks = new List<AlertForBuild>();

    public static int AskCount { get { return g_Asks.Count; } }

    void Awake()
    {
        // A click on the backdrop counts as an exit, not as a cancel.
        UIEventListener.Get(m_BlackMark.gameObject).onClick = ExitClick;

        // With two buttons the first confirms and the second exits; with one button it only
        // confirms, and other counts wire no button.
        if (m_Buttons.Length == 2)
        {
            UIEventListener.Get(m_Buttons[0]).onClick = EnterClick;
            UIEventListener.Get(m_Buttons[1]).onClick = ExitClick;
        }
        if (m_Buttons.Length == 1)
        {
            UIEventListener.Get(m_Buttons[0]).onClick = EnterClick;
        }

        StartCoroutine(ShowDialogEffect());
    }

    void OnDestroy()
    {
        g_Asks.Remove(this);
        AlertForBuild.Order();
    }

    protected static void Order()
    {
        for (int i = 0; i < g_Asks.Count; i++)
        {
            // Spaces dialogs 10 units apart along z: index 0 sits at -1300 and index 1 at -1310.
            g_Asks[i].transform.position = new Vector3(0, 0, -1300 - i * 10);
            g_Asks[i].m_BlackMark.enabled = (i == 0);
        }
    }

    public static AlertForBuild CreateCommonAskWnd(string title, string content1, string content2, string content3, DB_BUILD_DATA dbBuild, Func ok, Func cancel)
    {
        var wnd = GData.dataLoadManager.LoadUI<AlertForBuild>("THSGUIEx/Common/AlertForBuild", true);
        if (wnd == null)
            return null;

        // Button captions come from the string table by id, not from the caller.
        wnd.m_ButtonLabel[0].text =  _GAMEDATA_<uint, _STRINGDATA_>.GetData(1018).pString;
        wnd.m_ButtonLabel[1].text = _GAMEDATA_<uint, _STRINGDATA_>.GetData(1010).pString;

        var mp3File = GData.dataLoadManager.LoadAudioClip("Data/snd913");
        if (mp3File != null)
            NGUITools.PlaySound(mp3File);

        if (wnd.m_TitleLabel != null)
            wnd.m_TitleLabel.text = title;

        // The stored building is the argument passed to every callback below.
        wnd.m_DBBuild = dbBuild;

        wnd.m_ContentLabel1.text = content1;
        wnd.m_ContentLabel2.text = content2;
        wnd.m_ContentLabel3.text = content3;

        wnd.m_OKFunc = ok;
        wnd.m_CancelFunc = cancel;

        wnd.transform.parent = GData.m_MainPanel.transform;
        wnd.gameObject.SetActive(true);

        AlertForBuild.g_Asks.Add(wnd);
        // Restacks the dialogs so the new window gets its depth and black-mark state.
        AlertForBuild.Order();

        return wnd;
    }

    /// <summary>
    /// Uses only the cancel callback and ignores m_ExitFunc, unlike ExitClick.
    /// </summary>
    public void BlackMarkClick()
    {
        if (m_CancelFunc == null || m_CancelFunc(m_DBBuild))
        {
            Destroy(this.gameObject);
        }
    }

    private void EnterClick(GameObject obj)
    {
        if (m_OKFunc == null || m_OKFunc(m_DBBuild))
        {
            Destroy(this.gameObject);
        }
    }

    private void ExitClick(GameObject obj)
    {
        // When an exit callback is set it takes priority. If it returns false the dialog stays
        // open and the cancel callback is not tried.
        if (m_ExitFunc != null)
        {
            if (m_ExitFunc(m_DBBuild))
            {
                Destroy(this.gameObject);
            }
        }
        else if (m_CancelFunc == null || m_CancelFunc(m_DBBuild))
        {
            Destroy(this.gameObject);
        }
    }

    public void TutorialEnterClick()
    {
        if (m_OKFunc == null || m_OKFunc(m_DBBuild))
        {
            Destroy(this.gameObject);
        }
    }

    IEnumerator ShowDialogEffect()
    {
        // Pops in from 10% scale. Alpha and scale each grow by 0.1 per frame, so it takes about
        // ten frames.
        m_OtherObjs.transform.localScale = new Vector3(.1f, .1f, 1f);
        var p = m_OtherObjs.GetComponent<UIPanel>();
        p.alpha = 0;
        while (p.alpha < 1)
        {
            m_OtherObjs.transform.localScale += new Vector3(0.1f, 0.1f, 0);
            p.alpha += .1f;
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForEndOfFrame();

        // Growth stops near 1.1 scale, so the scale is snapped back to exactly 1.
        m_OtherObjs.transform.localScale = new Vector3(1, 1, 1);
    }
}
