/*
 * Runs the settings menu as a single shared window that lists one entry per setting kind and
 * reacts when an entry is clicked. CreateMenuWnd loads it once and stores the back callback. Start
 * wires the buttons and calls SetData, which rebuilds the entry grid and plays the opening effect.
 * SettingAction is the click target for every entry: it either spawns another window or shows one
 * of two inline dialogs, one for the continue code and one for redeeming a card number, and each
 * dialog posts a packet on OK. Whether the continue-code parts are used depends on
 * GData.g_ServerType.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using TELRELIN.Network.Protocols.GameClient.GameServer;


public class MenuWnd : MonoBehaviour
{
    /// <summary>
    /// SetData creates entries for values 0 up to GetVitem, so GetVitem must stay the last value
    /// for every kind to be listed.
    /// </summary>
    public enum SettingType
    {
        Government,
        Help,
        LoginBoard,
        ContuneLoginBoard,
        Webside,
        ContuneCode,
        GetVitem
    }

    public static MenuWnd g_Instance;
    public GameObject m_BlackBtn;
    public UIGrid m_SettingObjGrid;    
    /// <summary>
    /// Run by OnBackBtn before the menu destroys itself; may be null.
    /// </summary>
    private System.Action m_BackAction;
    private List<SettingObj> m_SettingObjs = new List<SettingObj>();
    public GameObject m_ContinueCodeWnd;
    public GameObject m_ContinueCodeWndBackBtn;
    public GameObject m_ContinueCodeWndBlackBtn;
    public GameObject m_ContinueCodeWndOKBtn;
    public GameObject m_ContinueCodeWndClearBtn;
    public UILabel m_ContinueCodeWndInviteCode;
    public UIInput m_ContinueCodeWndPassword;

    public GameObject m_GetVitemWnd;
    public GameObject m_GetVitemWndBackBtn;
    public GameObject m_GetVitemWndBlackBtn;
    public GameObject m_GetVitemWndOKBtn;
    public GameObject m_GetVitemWndClearBtn;
    public UIInput m_GetVitemWndCardNo;

    public GameObject m_SetObjs;
    public GameObject m_ContinueCodeObjs;
    public GameObject m_GetVItemObjs;
    
    public static MenuWnd CreateMenuWnd(Transform parent, System.Action aBackAction)
    {
        // Under Unity's object equality, a destroyed window compares equal to null, so after Close
        // the next call loads a fresh one.
        if (g_Instance != null)
            return g_Instance;

        g_Instance = GData.dataLoadManager.LoadUI<MenuWnd>("THSGUIEx/MenuWnd/MenuWnd");
        g_Instance.transform.parent = GData.m_MainPanel.transform;

        g_Instance.transform.localPosition = new Vector3(0.0f, 0.0f, -950.0f);
        g_Instance.m_BackAction = aBackAction;

        return g_Instance;
    }

    void Start()
    {
        UIEventListener.Get(m_BlackBtn).onClick = OnBackBtn;

        // The continue-code dialog buttons are wired only for these server types, and
        // SettingAction opens that dialog only under the same check.
        if (GData.g_ServerType == GData.SERVERTYPE.LOCAL || GData.g_ServerType == GData.SERVERTYPE.FY
            || GData.g_ServerType == GData.SERVERTYPE.JP_TEST || GData.g_ServerType == GData.SERVERTYPE.JP)
        {
            UIEventListener.Get(m_ContinueCodeWndBackBtn).onClick = OnContinueCodeWndBackBtn;
            UIEventListener.Get(m_ContinueCodeWndBlackBtn).onClick = OnContinueCodeWndBackBtn;
            UIEventListener.Get(m_ContinueCodeWndOKBtn).onClick = OnContinueCodeWndOKBtn;
            UIEventListener.Get(m_ContinueCodeWndClearBtn).onClick = (GameObject) => { m_ContinueCodeWndPassword.value = string.Empty; };
        }

        UIEventListener.Get(m_GetVitemWndBackBtn).onClick = OnGetVitemWndBackBtn;
        UIEventListener.Get(m_GetVitemWndBlackBtn).onClick = OnGetVitemWndBackBtn;
        UIEventListener.Get(m_GetVitemWndOKBtn).onClick = OnGetVitemWndOKBtn;
        UIEventListener.Get(m_GetVitemWndClearBtn).onClick = (GameObject) => { m_GetVitemWndCardNo.value = string.Empty; };
        m_GetVitemWndCardNo.inputType = UIInput.InputType.Password;

        SetData();
    }

    void SetData()
    {
        if (MainScreenControll.g_Instance != null)
        {
            MainScreenControll.g_Instance.m_DisAbleObj[(int)MainScreenControll.EObj.CARD_BUTTON].SetActive(true);
            MainScreenControll.g_Instance.m_DisAbleObj[(int)MainScreenControll.EObj.BOTTOM_BUTTON].SetActive(false);
            MainScreenControll.g_Instance.m_DisAbleObj[(int)MainScreenControll.EObj.BACK_BUTTON].SetActive(false);
        }

        // Destroy is deferred to the end of the frame, so DetachChildren empties the grid at once
        // and the reposition below sees only the new entries.
        for (int i = 0; i < m_SettingObjGrid.transform.childCount; i++)
        {
            GameObject.Destroy(m_SettingObjGrid.transform.GetChild(i).gameObject);
        }
        m_SettingObjGrid.transform.DetachChildren();

        for (int i = 0; i <= (int)SettingType.GetVitem; i++)
        {
            // On these server types the continue-code entry is skipped. On a type in neither this
            // list nor the one in Start, the entry is shown but clicking it does nothing.
            if (i == (int)SettingType.ContuneCode && (GData.g_ServerType == GData.SERVERTYPE.TW_TEST 
                || GData.g_ServerType == GData.SERVERTYPE.TW || GData.g_ServerType == GData.SERVERTYPE.CN_TEST))
            {
                continue;
            }

            SettingObj tSettingObj = SettingObj.Create(m_SettingObjGrid.transform);
            tSettingObj.gameObject.AddComponent<UIDragScrollView>();
            tSettingObj.SetData((SettingType)i, SettingAction);            
        }
        m_SettingObjGrid.repositionNow = true;

        StartCoroutine(ShowDialogEffect(m_SetObjs));
    }

    void SettingAction(SettingType eType)
    {
        switch (eType)
        {
            case SettingType.Government:
                {
                    // Windows spawned here are parented to the main panel rather than to this
                    // menu, so they are not children of it and survive Close. Help instead passes
                    // this menu's transform to HelpWnd.Create.
                    GovenmentWnd cGovenmentWnd = ((GameObject)GameObject.Instantiate(Resources.Load("THSGUIEx/MenuWnd/GovenmentWnd"))).GetComponent<GovenmentWnd>();
                    if (cGovenmentWnd != null)
                    {
                        cGovenmentWnd.transform.parent = GData.m_MainPanel.transform; ;
                        cGovenmentWnd.m_MainScreenControll = MainScreenControll.g_Instance;
                        cGovenmentWnd.Load();
                    }
                }
                break;
            case SettingType.Help:


                HelpWnd.Create(transform);


                break;
            case SettingType.LoginBoard:
                {
                    MonthLoginControl cMonthLoginControl = ((GameObject)GameObject.Instantiate(Resources.Load("THSGUIEx/MainScreen/MonthLogin"))).GetComponent<MonthLoginControl>();
                    if (cMonthLoginControl != null)
                    {
                        cMonthLoginControl.transform.parent = GData.m_MainPanel.transform; ;
                        cMonthLoginControl.Open(null);
                    }
                }
                break;
            case SettingType.ContuneLoginBoard:
                {
                    ContinueLogin cContinueLogin = ((GameObject)GameObject.Instantiate(Resources.Load("THSGUIEx/MainScreen/ContinueLogin"))).GetComponent<ContinueLogin>();
                    if (cContinueLogin != null)
                    {
                        cContinueLogin.transform.parent = GData.m_MainPanel.transform; ;
                        cContinueLogin.Open(null);
                    }
                }
                break;
            // Webside has an entry but no action.
            case SettingType.Webside:
                break;
            case SettingType.ContuneCode:           
                if (GData.g_ServerType == GData.SERVERTYPE.LOCAL || GData.g_ServerType == GData.SERVERTYPE.FY
                    || GData.g_ServerType == GData.SERVERTYPE.JP_TEST || GData.g_ServerType == GData.SERVERTYPE.JP)
                {
                    m_ContinueCodeWnd.SetActive(true);
                    StartCoroutine(ShowDialogEffect(m_ContinueCodeObjs));
                    // Each time the dialog opens, it shows the invite id and clears the password
                    // field.
                    m_ContinueCodeWndInviteCode.text = GData.PlayerParams.m_pInviteId;
                    m_ContinueCodeWndPassword.value = string.Empty;
                }
                break;
            case SettingType.GetVitem:
                m_GetVitemWnd.SetActive(true);
                StartCoroutine(ShowDialogEffect(m_GetVItemObjs));
                m_GetVitemWndCardNo.value = string.Empty;
                break;
        }
    }

    void OnBackBtn(GameObject obj)
    {
        if (m_BackAction != null)
        {
            m_BackAction();
        }

        Close();
    }

    public void Close()
    {
        Destroy(gameObject);
    }

    void OnContinueCodeWndOKBtn(GameObject obj)
    {
        // Empty input or a filtered word leaves the dialog open and sends nothing.
        if (m_ContinueCodeWndPassword.value == string.Empty || TELRELIN.GameData._STRINGDATA_.IsFilterWord(m_ContinueCodeWndPassword.value))
        {
            return;
        }

        C2M_ProduceContinueCode pPacket = new C2M_ProduceContinueCode();
        // The password bytes come from System.Text.Encoding.Default, and only the result of
        // TELRELIN.Utility.MD5 over them goes into the packet. The input field keeps what was
        // typed.
        pPacket.Password = TELRELIN.Utility.MD5(System.Text.Encoding.Default.GetBytes(m_ContinueCodeWndPassword.value));
        MainScreenControll.g_Instance.PostPacket(pPacket);
    }

    void OnContinueCodeWndBackBtn(GameObject obj)
    {
        m_ContinueCodeWnd.SetActive(false);
    }

    void OnGetVitemWndOKBtn(GameObject obj)
    {
        if (m_GetVitemWndCardNo.value == string.Empty || TELRELIN.GameData._STRINGDATA_.IsFilterWord(m_GetVitemWndCardNo.value))
        {
            return;
        }

        C2M_GetVItemForCardNo pPacket = new C2M_GetVItemForCardNo();
        pPacket.pCardno = m_GetVitemWndCardNo.value;
        MainScreenControll.g_Instance.PostPacket(pPacket);
        // Unlike the continue-code dialog, this one clears the card number after sending but stays
        // open itself.
        m_GetVitemWndCardNo.value = string.Empty;
    }

    void OnGetVitemWndBackBtn(GameObject obj)
    {
        m_GetVitemWnd.SetActive(false);
    }

    /// <summary>
    /// Needs a UIPanel on go. Scale starts at 0.1 and alpha at 0, and each frame adds 0.1 to alpha
    /// and to the x and y scale. After about ten frames alpha reaches 1 and scale is near 1.1; one
    /// more frame passes, then the scale is set to exactly 1.
    /// </summary>
    IEnumerator ShowDialogEffect( GameObject go)
    {
        go.transform.localScale = new Vector3(0.1f, 0.1f, 1.0f);
        UIPanel panel_choose = go.GetComponent<UIPanel>();
        panel_choose.alpha = 0;
        while (panel_choose.alpha < 1)
        {
            go.transform.localScale += new Vector3(0.1f, 0.1f, 0f);
            panel_choose.alpha += 0.1f;
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForEndOfFrame();

        go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }        
}
