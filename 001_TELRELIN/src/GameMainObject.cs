/*
 * Bootstraps the game scene. Awake publishes this object, its panel and its camera to GData, fixes
 * the camera to a 16:9 viewport and reads the saved account. The Start coroutine loads the XML
 * settings, from Resources in TestCut mode and from a patched asset bundle once the patcher
 * finishes, then creates the player data, the login flow controller and the loading notice list.
 * Each frame, Update draws a touch trail, LateUpdate counts frames per real-time second and OnGUI
 * shows that count when m_bFramePerSecond is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO;

public class GameMainObject : MonoBehaviour
{
    public GData.SERVERTYPE g_ServerType = GData.SERVERTYPE.LOCAL;
    public GData.PatchType g_PatchType;
    public GData.LoadType g_LoadType = GData.LoadType.Patch;
    public GData.LanguageType g_LanguageType;
    public UIPanel m_MainPanel;
    public UICamera m_CameraMain;
    public bool m_bFramePerSecond = false;

    public string m_Account = string.Empty;

    public bool m_bCutIn = true;

    public int m_TestValue = 1;

    public bool m_bMomoHeadSet = false;

    public bool m_bRaidBattle;      // レイド中であるか？

    public bool m_bPVP;             // PVP中であるか？
    public bool m_bTutor;           // チュートリアル中であるか？
    public bool m_bEquipRankEffect = false;
    public bool m_bMapEditer;

    // tower;
    public bool m_bTower;

    // association
    public bool m_bAssciation;

	// world boss
	public bool m_bWorldBoss;

    // encounterbattle;
    public bool m_bEncounterBattle;

    // material war;
    public bool m_isMineralWar;

    // guild;
    public bool m_isGuild;

    public bool m_isExchange;

    // BGM AudioSource;
    public AudioSource m_BGMAudioSource;

    // Loading時に表示するお知らせ格納リスト;
    public List<string> m_LoadingNoticeList;

    // ドラッグ;
    GameObject m_DragEffect;
    /// <summary>
    /// Seconds since the pointer was released. Update resets it on every held frame and destroys
    /// the trail once it passes 0.4.
    /// </summary>
    float time = 0;

	int m_LastScreenWidth = 0;
	int m_LastScreenHeight = 0;

	/// <summary>
	/// Native screen size captured once in Awake, before any SetResolution call, so lowering and
	/// restoring always scale from the original size rather than the current one.
	/// </summary>
	int m_FullScreenWidth = 0;
	int m_FullScreenHeight = 0;

	void Awake()
    {
        TELRELIN.Utility.Initialize();    // FYUtilityを初期化;
        Application.runInBackground = true;
        GData.gameMainObject = this;
		Input.multiTouchEnabled = false;    // マルチタップを禁止;
		GData.m_MainPanel = m_MainPanel;
        GData.m_CameraMain = m_CameraMain;
		// Captured before OnResolutionChange so the native size is known before any viewport math.
		m_FullScreenWidth = Screen.width;
		m_FullScreenHeight = Screen.height;
		OnResolutionChange();

        // DataLoadManager must sit on this same GameObject, because Start later takes the settings
        // bundle from it.
        GData.dataLoadManager = GetComponent<DataLoadManager>();
        // ログインIDを取得;
        m_Account = PlayerPrefs.GetString("Account", string.Empty);
        if (string.IsNullOrEmpty(m_Account))
        {
            m_Account = PlayerPrefs.GetString("Account", string.Empty);
        }
    }

    void OnNotifyToken(string token)
    {

    }

    /// <summary>
    /// Runs as a coroutine so it can wait for the patcher before reading the bundle.
    /// </summary>
    IEnumerator Start()
    {
        // 兄貴の設定するXMLファイルを読み込む;
        if(g_LoadType == GData.LoadType.TestCut)
        {
            // TestCut reads the XML through XmlReaderFunc from Resources; if an asset bundle URL
            // is also set, the bundle load below runs too.
            TELRELIN.GameData._GAMEDATA_.LoadDataFromXML1(XmlReaderFunc);
            Resources.UnloadUnusedAssets();
        }

        // 設定データをプログラム側に入れる;
        if (GData.HttpAssetBundleURL != string.Empty)
        {
            // The settings bundle is read only after the patcher reports IsDone.
            PatcherMainObject patcherObj = PatcherMainObject.CreatePatcherMainObject();
            yield return new WaitUntil(() => { return patcherObj.IsDone; });

            string stFolderName = string.Empty;
            // Only Chinese and Japanese map to a folder; any other language leaves the folder name
            // empty.
            switch(g_LanguageType)
            {
                case GData.LanguageType.Chinese:
                stFolderName = "setting";
                    break;
                    case GData.LanguageType.Japanese:
                stFolderName = "setting_jp";
                    break;
            }
            AssetBundle settingData = GData.dataLoadManager.GetAssetBundle(stFolderName);

            TELRELIN.GameData._GAMEDATA_.LoadDataFromXML1(
            (string name) =>
            {
                // For a table named unit under Japanese the path is
                // assets/resources/setting_jp/unit.xml.
                var t = settingData.LoadAsset<TextAsset>("assets/resources/" + stFolderName + "/" + name + ".xml");
                //強さ、ドローカードのXMLはゲーム中には使わないので読み込まなくてもよい
                if(name == "set" || name == "drawcard")
                    return null;

                if (t == null)
                    return null;

                // The reader parses the asset's text from memory through a StringReader.
                return new XmlTextReader(new StringReader(t.text));
            }

            );
        }

        // プレイヤーの情報を新規作成;
        GData.PlayerParams = new TELRELIN.Data.PlayerParams();

        // The login flow controller is created only after the settings and PlayerParams exist.
        GameObject loginflowgo = new GameObject("LoginflowContObject");
        loginflowgo.AddComponent<LoginflowController>();

        // Loading関連;
        for (uint i = 6001u; i <= 6010u; ++i)
        {
            // String IDs 6001 to 6010 inclusive give ten candidates; empty ones are skipped.
            string stLoadingNotice = TELRELIN.GameData._STRINGDATA_.GetString(i);

            // 空っぽだった場合は格納しない;
            if (string.IsNullOrEmpty(stLoadingNotice))
                continue;

            m_LoadingNoticeList.Add(stLoadingNotice);
        }
    }

    // コールバック用メソッド1;
    XmlTextReader XmlReaderFunc(string name)
    {
        //強さ、ドローカードのXMLはゲーム中には使わないので読み込まなくてもよい
        if(name == "set" || name == "drawcard")
            return null;

        TextAsset t;
        // The folder is picked by language, as in the bundle path, and other languages get no
        // asset.
        if(g_LanguageType == GData.LanguageType.Chinese)
            t = Resources.Load("setting/" + name) as TextAsset;
        else if(g_LanguageType == GData.LanguageType.Japanese)
            t = Resources.Load("setting_jp/" + name) as TextAsset;
        else
            t = null;
        if (t != null)
            return new XmlTextReader(new StringReader(t.text));
        else
            return null;
    }

    void Update()
    {
        // While the primary button is held, the release timer resets and the trail follows the
        // pointer; the trail is created on the first held frame.
        if (Input.GetMouseButton(0))
        {
            time = 0;
            // The pointer is turned into a world point through the NGUI main camera, and the
            // effects then use a fixed z of -2990.
            Vector3 t = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
            if (m_DragEffect == null)
            {
                m_DragEffect = GData.CreateEffectObject("Data/par/Sys_effect/sys_light07", m_MainPanel.transform, 0.0f, new Vector3(t.x, t.y, -2990)
                     );
            }

            m_DragEffect.transform.localPosition = new Vector3(t.x, t.y, -2990);

            // Only on the press frame are a click sound and a one-off burst effect added.
            if (Input.GetMouseButtonDown(0))
            {
                GData.PlayAudioClip("001b");
                GData.CreateEffectObject("Data/par/Sys_effect/sys_light6b2", m_MainPanel.transform, 1.0f, new Vector3(t.x, t.y, -2990)
                    );
            }
        }
        else
        {
            if (m_DragEffect != null)
            {
                // After release the trail lingers about 0.4 s. Once destroyed, the reference
                // compares equal to null, so the next press creates a new trail.
                if (time <= 0.4f)
                {
                    time += Time.deltaTime;
                }
                else
                {
                    DestroyImmediate(m_DragEffect.gameObject);
                }
            }
        }
	}

	/// <summary>
	/// Keeps a 16:9 viewport by shrinking the camera rect to a centred band and leaving bars on the
	/// two other sides.
	/// </summary>
	void OnResolutionChange(){
		float AspectRatio = 1.7777778f;
		((Camera)m_CameraMain.GetComponent<Camera>()).aspect = AspectRatio;
		// Screens wider than 16:9 get side bars; all others get bars at top and bottom, or none at
		// exactly 16:9, where the fraction is 1.
		if (((float)Screen.width)>(((float)Screen.height)*AspectRatio))
		{
			// This is the width fraction. On a 2400x1080 screen it is
			// 1080*1.778/2400 = 0.8, so the rect is x 0.1 to 0.9, matching
			// the size check.
			float fPixelRectWidth = ((float)Screen.height)* AspectRatio/((float)Screen.width);
			((Camera)m_CameraMain.GetComponent<Camera>()).rect = new Rect(0.5f - fPixelRectWidth/2.0f,0,fPixelRectWidth,1);
		}
		else
		{
			// Height fraction: on 1440x1080, 1440/1.778/1080 = 0.75, so the rect runs from y 0.125
			// to 0.875.
			float fPixelRectHeight = ((float)Screen.width)/AspectRatio /((float)Screen.height);
			((Camera)m_CameraMain.GetComponent<Camera>()).rect = new Rect(0,0.5f - fPixelRectHeight/2.0f,1,fPixelRectHeight);
		}

		m_LastScreenWidth = Screen.width;
		m_LastScreenHeight = Screen.height;
	}
    public void SetResolution(bool high)
    {
        // Low mode uses three quarters of the native size in integer math, e.g. 2400x1080 becomes
        // 1800x810, and both modes are windowed before the viewport is recomputed.
        if (high)
            Screen.SetResolution(m_FullScreenWidth, m_FullScreenHeight,false);
        else
            Screen.SetResolution(m_FullScreenWidth * 3 / 4, m_FullScreenHeight * 3 / 4,false);

        OnResolutionChange();
    }

    float m_fLastShowFPS = 0f;
    int m_nShowFPS = 0;
    int m_nFrameCount = 0;
    void LateUpdate()
    {
        m_nFrameCount++;

        // Every full real-time second, which timeScale does not affect, the count is copied for
        // display and reset; 60 frames in that second shows 60.
        if((Time.realtimeSinceStartup - m_fLastShowFPS) >= 1f)
        {
            m_fLastShowFPS = Time.realtimeSinceStartup;
            m_nShowFPS = m_nFrameCount;
            m_nFrameCount = 0;
        }
    }

    void OnGUI()
    {
        if (m_bFramePerSecond == true)
        {
            GUI.color = Color.red;
            // The group clips the label to a 100x20 box in the top-left corner.
            GUI.BeginGroup(new Rect(0, 0, 100f, 20f));
            GUILayout.Label("FPS: " + m_nShowFPS);
            GUI.EndGroup();
        }
    }

    // 座標を初期化する;
    public static void InitTransform(Transform tParent, Transform tTarget, Vector3? localPos = null)
    {
        // The parent is set first so the position is relative to it; eulerAngles zeroes the world
        // rotation, not the local one, and the scale is always forced to one.
        tTarget.parent = tParent;
        tTarget.localPosition = localPos != null ? localPos.Value : Vector3.zero;
        tTarget.eulerAngles = Vector3.zero;
        tTarget.localScale = Vector3.one;
    }

    public System.DateTime g_ServerTime;
}
