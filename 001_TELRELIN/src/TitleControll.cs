/*
 * Drives the title screen. Awake wires the buttons, with continue-code input only on some server
 * types and a map-editor button only in editor builds. The Start coroutine plays the logo fades,
 * can wait for a manifest download, then shows the start button and loads the connection record
 * for the current server type. Start leads to a platform login, and on success the loading board
 * is shown and OnStartClickDelegate gets the connection record. The continue-code dialog checks
 * the password and asks for confirmation before passing ID and password to
 * OnContinueCodeOKDelegate. Both delegates are called without a null check, so other code must set
 * them first.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.IO;
using TELRELIN.GameData;

public class TitleControll : MonoBehaviour {

    public UISprite m_MainLogo;
    public UISprite m_OperatorLogo;
    public UISprite m_LogoMask;
    public GameObject m_StartBtn;
    public GameObject m_ContinueCodeBtn;
    public GameObject m_ContinueCodeWnd;
    public GameObject m_ContinueCodeBackBtn;
    public GameObject m_ContinueCodeBlackBtn;
    public GameObject m_ContinueCodeOKBtn;
    public GameObject m_ContinueCodeClearBtn;
    public UIInput m_ContinueCodeID;
    public UIInput m_ContinueCodePassWord;
    public GameObject m_MapEditerBtn;
    public UILabel m_Version;

    bool LoadConnectionSuccess = false;
    [HideInInspector]
    public static WWW m_Connection = null;

    protected _CONNECTION_ _ConnectionData;
    public _CONNECTION_ m_ConnectionData
    {
        get { return _ConnectionData; }
        set
        {
            if (_ConnectionData != value) _ConnectionData = value;
        }
    }

    public System.Action<_CONNECTION_> OnStartClickDelegate;
    public System.Action<string, string> OnContinueCodeOKDelegate;
    private AudioSource audioSource;

    //--------------------------------------------------------------------------------

    void Awake()
    {
        Init();
    }

    void Init()
    {
        // The click-time check drops taps arriving too soon after an earlier one, so login starts
        // only once per tap.
        UIEventListener.Get(m_StartBtn).onClick = delegate(GameObject obj)
        {
            if (GData.PlayerParams.CanClickBtn(TouchTime.OnlyTime))
                ProcessLogin();
        };

        switch (GData.g_ServerType)
        {

            case GData.SERVERTYPE.LOCAL:
            case GData.SERVERTYPE.FY:
            case GData.SERVERTYPE.JP:
            case GData.SERVERTYPE.JP_TEST:

                // Strings 746 and 747 are both the placeholder and the starting value.
                // ContinueCodeOpen sets them again each time the dialog opens.
                m_ContinueCodeID.defaultText = _GAMEDATA_<uint, _STRINGDATA_>.GetData(746).pString;
                m_ContinueCodeID.value = _GAMEDATA_<uint, _STRINGDATA_>.GetData(746).pString;

                m_ContinueCodePassWord.defaultText = _GAMEDATA_<uint, _STRINGDATA_>.GetData(747).pString;
                m_ContinueCodePassWord.value = _GAMEDATA_<uint, _STRINGDATA_>.GetData(747).pString;

                UIEventListener.Get(m_ContinueCodeBtn).onClick = delegate(GameObject obj)
                {
                    ContinueCodeOpen();
                };

                UIEventListener.Get(m_ContinueCodeBackBtn).onClick = delegate(GameObject obj)
                {
                    ContinueCodeClose();
                };

                UIEventListener.Get(m_ContinueCodeBlackBtn).onClick = delegate(GameObject obj)
                {
                    ContinueCodeClose();
                };

                UIEventListener.Get(m_ContinueCodeOKBtn).onClick = delegate(GameObject obj)
                {
                    ContinueCodeEnter();
                };

                UIEventListener.Get(m_ContinueCodeClearBtn).onClick = delegate(GameObject obj)
                {
                    m_ContinueCodeID.value = string.Empty;
                    m_ContinueCodePassWord.value = string.Empty;
                };

                m_ContinueCodePassWord.inputType = UIInput.InputType.Password;

                break;

            // These server types hide the continue-code button and leave its handlers unset. Other
            // server types match neither branch and change nothing here.
            case GData.SERVERTYPE.TW:
            case GData.SERVERTYPE.TW_TEST:
            case GData.SERVERTYPE.CN_TEST:
                m_ContinueCodeBtn.SetActive(false);
                break;
        }
        UIEventListener.Get(m_MapEditerBtn).onClick = delegate(GameObject obj)
        {
            MapEditer.CreateMapEditer();
            gameObject.SetActive(false);
        };

        m_MapEditerBtn.SetActive(GData.IsMapEditer);

        if (GData.g_LanguageType == GData.LanguageType.TChinese)
        {
            // Only Traditional Chinese and Japanese change the operator logo; other languages keep
            // the sprite it already has.
            m_OperatorLogo.spriteName = "Operator_TW";
        }
        else if (GData.g_LanguageType == GData.LanguageType.Japanese)
        {
            m_OperatorLogo.spriteName = "Operator_JP";
        }
    }

    //--------------------------------------------------------------------------------

    IEnumerator ShowLogo()
    {
        // Each logo fades in over 1 second and stays up for 2 seconds in all before it is hidden;
        // the mask goes after both logos.
        float fDuration = 1;

        if (m_MainLogo.isValid)
        {
            TweenAlpha mainLogoTweenAlpha = m_MainLogo.GetComponent<TweenAlpha>();
            mainLogoTweenAlpha.duration = fDuration;
            mainLogoTweenAlpha.enabled = true;
            yield return new WaitForSeconds(fDuration * 2);
            m_MainLogo.SetActive(false);
        }

        if (m_OperatorLogo.isValid)
        {
            TweenAlpha operatorLogoTweenAlpha = m_OperatorLogo.GetComponent<TweenAlpha>();
            operatorLogoTweenAlpha.duration = fDuration;
            operatorLogoTweenAlpha.enabled = true;
            yield return new WaitForSeconds(fDuration * 2);
            m_OperatorLogo.SetActive(false);
        }

        m_LogoMask.SetActive(false);

        StartCoroutine(GData.SetBackgroundMusic("102", true));
    }

    IEnumerator Start()
    {
        yield return ShowLogo();

        // Price entry 52, parameter 0, works as a switch: the manifest is fetched only when it is
        // 1, a manifest URL is set and the build loads patches.
        if (GData.HttpManifestURL != string.Empty && GData.g_LoadType == GData.LoadType.Patch && _GAMEDATA_<uint, _PRICEDATA_>.GetData(52).nParam[0] == 1)
        {
            StartCoroutine(LoadConnection());
            while (!LoadConnectionSuccess) yield return null;
            m_StartBtn.SetActive(true);
        }
        else
        {
            m_StartBtn.SetActive(true);
        }

        m_Version.text = TELRELIN.Native.GetVersionName();

        audioSource = gameObject.AddComponent<AudioSource>();
        GData.PlayAudioClip("08a", audioSource);

        GData.CreateEffectObject("Data/par/Sys_effect/sys_title_glass", transform, 1, new Vector3(0, 0, -5));
        GData.CreateEffectObject("Data/par/Sys_effect/sys_light_lamp", transform, 0, new Vector3(0, 0, -5));

        // Runs in the same frame the start button is shown, with no yield after it, so the record
        // is set before any click can reach OnStartButtonClick.
        m_ConnectionData = _GAMEDATA_<uint, _CONNECTION_>.GetData((uint)GData.g_ServerType);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Both dialog answers go through IsQuit, and choosing yes closes the application.
            CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(1023).pString, IsQuit);
        }
    }

    //--------------------------------------------------------------------------------

    void ProcessLogin()
    {
        // Login
        GameBossPlugin.g_Instance.GameBossLogin(LoginSucceeded, LoginFailed);
    }

    void LoginSucceeded(string userID)
    {
        GData.g_pAccount = userID;

        Debug.Log("LoginSucceed..." + userID);

        // A successful login stores the account ID and then begins the loading sequence.
        StartCoroutine(OnStartButtonClick());
    }

    void LoginFailed(string msg)
    {
        Debug.Log("LoginFailed..." + msg);

        CommonAskWnd.CreateCommonAskWnd(string.Empty, msg, null, null);
    }

    IEnumerator OnStartButtonClick()
    {
        // Removes the title audio source and stops the background music before the loading board
        // appears.
        DestroyImmediate(audioSource);

        GData.StopBackgroundMusic();

        yield return LoadingBoard.CreateLoadingBoard();

        OnStartClickDelegate(m_ConnectionData);
    }

    bool IsQuit()
    {
        Application.Quit();
        return true;
    }

    void ContinueCodeOpen()
    {
        m_ContinueCodeWnd.SetActive(true);

        m_ContinueCodeID.value = _GAMEDATA_<uint, _STRINGDATA_>.GetData(746).pString;
        m_ContinueCodePassWord.value = _GAMEDATA_<uint, _STRINGDATA_>.GetData(747).pString;
    }

    void ContinueCodeClose()
    {
        m_ContinueCodeWnd.SetActive(false);
    }

    void ContinueCodeEnter()
    {
        // Passwords longer than 12 characters get the error dialog (strings 1059 and 743) and no
        // confirmation.
        if (m_ContinueCodePassWord.value.Length > 12)
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1059).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(743).pString);
            return;
        }

        foreach (char c in m_ContinueCodePassWord.value)
        {
            // char.IsLetter and char.IsNumber accept Unicode letters and digits, so "abc123"
            // passes and "ab-12" fails on the '-'. An empty password passes here and is checked in
            // IsOK.
            if (!char.IsNumber(c) && !char.IsLetter(c))
            {
                CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1059).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(743).pString);
                return;
            }
        }

        // The format string receives the ID as its first argument and the password as its second.
        CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(749).pString, m_ContinueCodeID.value, m_ContinueCodePassWord.value), IsOK, null);
    }

    bool IsOK()
    {
        // An empty or filtered ID or password skips the delegate. The method returns true in both
        // cases.
        if (m_ContinueCodeID.value == string.Empty || _STRINGDATA_.IsFilterWord(m_ContinueCodeID.value) || m_ContinueCodePassWord.value == string.Empty || _STRINGDATA_.IsFilterWord(m_ContinueCodePassWord.value))
            return true;

        OnContinueCodeOKDelegate(m_ContinueCodeID.value, m_ContinueCodePassWord.value);

        return true;
    }

    public IEnumerator LoadConnection()
    {
        Debug.Log("LoadConnectionCoroutine_Start");

        Debug.Log("HttpFrontURL = " + GData.HttpManifestURL);

        m_Connection = new WWW(GData.HttpManifestURL);
        if (m_Connection != null)
        {
            yield return m_Connection;
        }

        // A download with no error sets the flag that Start's wait loop checks.
        if (string.IsNullOrEmpty(m_Connection.error))
        {
            XmlTextReader reader_remote = new XmlTextReader(new StringReader(m_Connection.text));
            LoadConnectionSuccess = true;
            Debug.Log("LoadConnectionCoroutine_Complete");
        }
        else
        {
            // Both dialog callbacks restart the download, so the only way forward is another try.
            CommonAskWnd.CreateCommonAskWnd(string.Empty, "ConnectionError", ReloadConnection, ReloadConnection);
            Debug.Log("LoadConnectionCoroutine_Fail");
        }
    }

    bool ReloadConnection()
    {
        StartCoroutine(LoadConnection());
        return true;
    }
}
