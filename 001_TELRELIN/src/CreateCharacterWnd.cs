/*
 * Shows the character creation window as a single instance under the main panel and checks the
 * name the player typed before passing it on. Pressing start runs the name through a length check,
 * a filter word check and a content check, and shows a popup for the first one that fails. A name
 * that passes goes to OnStartClickDelegate when the click gate allows it. The random name button
 * fills the label with a generated name, and saved PlayerPrefs are cleared both on creation and in
 * Start.
 */
using System;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// Default thresholds a caller can override: press 0.7, tap 0.3 and drag distance 0.3, with no
/// collider set.
/// </summary>
public class UIEventDispatcherInitParams
{
    public GameObject collider = null;
    public float PressTime = 0.7f;
    public float TapTime = 0.3f;
    public float DragDistance = 0.3f;
}

public class CreateCharacterWnd : MonoBehaviour 
{
	public static CreateCharacterWnd g_Instance = null;

    public GameObject m_StartBtn;
    public GameObject m_RandomNameBtn;

    public UILabel m_nameLabel;

    [HideInInspector]
    public System.Action<string> OnStartClickDelegate;

    /// <summary>
    /// Does nothing if a window already exists, so repeated calls keep one instance.
    /// </summary>
    public static void CreateCreateCharacterWnd()
    {
        if (g_Instance != null)
            return;

        g_Instance = GData.dataLoadManager.LoadUI<CreateCharacterWnd>("CalraRio/CreateCharacterWnd/CreateCharacterWnd");
        g_Instance.transform.parent = GData.m_MainPanel.transform;

        PlayerPrefs.DeleteAll();
    }

	// Use this for initialization
    void Start()
    {
        GData.PlayerParams.m_ClickBtnTick = 0;

        UIEventListener.Get(m_StartBtn).onClick = delegate(GameObject go)
        {
            Debug.Log(m_nameLabel.text);
            // Names must be 1 to 8 characters long, so a 9-character name gets the first popup.
            if (m_nameLabel.text == string.Empty || m_nameLabel.text.Length < 1 || m_nameLabel.text.Length > 8)
            {
                CommonAskWnd.CreateCommonAskWnd(TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData(600).pString,
                    TELRELIN.GameData._STRINGDATA_.GetString(607));
            }
            else if (TELRELIN.GameData._STRINGDATA_.IsFilterWord(m_nameLabel.text))
            {
                CommonAskWnd.CreateCommonAskWnd(TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData(600).pString,
                    TELRELIN.GameData._STRINGDATA_.GetString(613));
            }
            else if (TELRELIN.GameData._INDECENT_DATA_.CheckContent(m_nameLabel.text))
            {
                CommonAskWnd.CreateCommonAskWnd(TELRELIN.GameData._GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString, 
                    TELRELIN.GameData._STRINGDATA_.GetString(1099));
            }
            else
            {
                // The delegate is only called when CanClickBtn(3) allows it, so a refused click
                // passes nothing on.
                if (GData.PlayerParams.CanClickBtn(3))
                {
                    OnStartClickDelegate(m_nameLabel.text);
                }
            }
            return;
        };

        UIEventListener.Get(m_RandomNameBtn).onClick = RandomNameClick;

        PlayerPrefs.DeleteAll();
    }

    void RandomNameClick(GameObject obj)
    {
        m_nameLabel.text = _RANDOMNAME_.GetRandomName();
    }
}
