/*
 * Settings window for music, sound effect and voice volume and two on/off options, all stored in
 * PlayerPrefs under the keys below. Start wires every control and draws each one from its stored
 * value. The plus and minus buttons step a volume by 0.1, and dragging shifts it by the horizontal
 * drag delta; both keep it within 0 to 1. Each change redraws the bar and knob and writes the
 * pref. Music and effect changes also apply at once, while voice changes only update the UI and
 * the pref. It opens with a scale-and-fade animation.
 */
using UnityEngine;
using System.Collections;

public class SettingWnd : BaseWnd
{
	// PlayerPrefs保存键值
	public const string PREF_SET_BGM = "TBS-SetBGM";
	public const string PREF_SET_SE = "TBS-SetSE";
	public const string PREF_SET_VOICE = "TBS-SetVOICE";
	public const string PREF_SET_VIEWDOWN = "TBS-SetVIEWDOWN";
	public const string PREF_SET_PUSH = "TBS-SetPUSH";

	// 外部访问接口
	public static SettingWnd g_Instance;
	
	public GameObject m_CloseButton;
	public GameObject m_BlackButton;	
	public GameObject m_BGMAddButton;
	public GameObject m_BGMSubButton;
	public GameObject m_BGMVolumeButton;
	public UISprite m_BGMVolumeBar;
	public GameObject m_SEAddButton;
	public GameObject m_SESubButton;
	public GameObject m_SEVolumeButton;
	public UISprite m_SEVolumeBar;
	public GameObject m_VoiceAddButton;
	public GameObject m_VoiceSubButton;
	public GameObject m_VoiceVolumeButton;
	public UISprite m_VoiceVolumeBar;
	public GameObject m_ViewDownButton;
	public GameObject m_ViewDownOFF;
	public GameObject m_ViewDownON;
	public GameObject m_PushButton;
	public GameObject m_PushOFF;
	public GameObject m_PushON;
	
    /// <summary>
    /// A volume v draws the bar (288 - 18) × v wide and puts the knob at x = 120 + 275 × v; at the
    /// 0.5 default that is width 135 and x 257.5.
    /// </summary>
    int m_BarMin = 18;
    int m_BarMax = 288;
    float m_ButtonXMin = 120;
	float m_ButtonXMax = 395;
	
	/// <summary>
	/// Returns the open window if there is one; otherwise loads the prefab under the main panel at
	/// z -1000.
	/// </summary>
	public static SettingWnd Create()
    {
        if (g_Instance != null)
        {
            return g_Instance;
        }

        g_Instance = GData.dataLoadManager.LoadUI<SettingWnd>("THSGUIEx/SettingWnd/SettingWnd", true);
        g_Instance.transform.SetParent(GData.m_MainPanel.transform);
        g_Instance.transform.localPosition = new Vector3(0, 0, -1000); //寄宿在主界面上
		return g_Instance;
    }
	void Start () 
	{
		UIEventListener.Get(m_CloseButton).onClick = delegate(GameObject go) { Close(); };
		UIEventListener.Get(m_BlackButton).onClick = delegate(GameObject go) { Close(); };
		
		// 响度（BGM）
		UIEventListener.Get(m_BGMAddButton).onClick = OnOptionBGMAdd;
		UIEventListener.Get(m_BGMSubButton).onClick = OnOptionBGMSub;
		UIEventListener.Get(m_BGMVolumeButton).onDrag = OnOptionBGMDrag;
		CountBGMVolume();
		
		// 响度（SE）
		UIEventListener.Get(m_SEAddButton).onClick = OnOptionSEAdd;
		UIEventListener.Get(m_SESubButton).onClick = OnOptionSESub;
		UIEventListener.Get(m_SEVolumeButton).onDrag = OnOptionSEDrag;
		CountSEVolume();
				
		// 响度（Voice）
		UIEventListener.Get(m_VoiceAddButton).onClick = OnOptionVoiceAdd;
		UIEventListener.Get(m_VoiceSubButton).onClick = OnOptionVoiceSub;
		UIEventListener.Get(m_VoiceVolumeButton).onDrag = OnOptionVoiceDrag;
		CountVoiceVolume();
		
		UIEventListener.Get(m_ViewDownButton).onClick = OnOptionViewDown;
		CountViewDown();
		
		UIEventListener.Get(m_PushButton).onClick = OnOptionPush;
		CountPush();
		
		StartCoroutine(ShowDialogEffect());
	}

	void Close()
	{
		DestroyImmediate(gameObject);
	}
	
	/// <summary>
	/// The Count methods only redraw a control from PlayerPrefs, using 0.5 when a volume is unset,
	/// and write nothing.
	/// </summary>
	void CountBGMVolume()
	{
		float fNowVolume = PlayerPrefs.GetFloat(PREF_SET_BGM, 0.5f);
		
		// Convert.ToInt32 rounds to the nearest integer and sends halves to the even one.
		m_BGMVolumeBar.width = System.Convert.ToInt32((m_BarMax - m_BarMin) * fNowVolume);
		m_BGMVolumeButton.transform.localPosition = new Vector3(m_ButtonXMin + (m_ButtonXMax - m_ButtonXMin) * fNowVolume, 0, -4f);
	}
	
	void CountSEVolume()
	{
		float fNowVolume = PlayerPrefs.GetFloat(PREF_SET_SE, 0.5f);
		
		m_SEVolumeBar.width = System.Convert.ToInt32((m_BarMax - m_BarMin) * fNowVolume);
		m_SEVolumeButton.transform.localPosition = new Vector3(m_ButtonXMin + (m_ButtonXMax - m_ButtonXMin) * fNowVolume, 0, -4f);
	}

	void CountVoiceVolume()
	{
		float fNowVolume = PlayerPrefs.GetFloat(PREF_SET_VOICE, 0.5f);
		
		m_VoiceVolumeBar.width = System.Convert.ToInt32((m_BarMax - m_BarMin) * fNowVolume);
		m_VoiceVolumeButton.transform.localPosition = new Vector3(m_ButtonXMin + (m_ButtonXMax - m_ButtonXMin) * fNowVolume, 0, -4f);
	}
	
	/// <summary>
	/// Any nonzero stored value shows the ON state.
	/// </summary>
	void CountViewDown()
	{
		int nViewDown = PlayerPrefs.GetInt(PREF_SET_VIEWDOWN, 0);
		
		m_ViewDownOFF.SetActive (nViewDown == 0);
		m_ViewDownON.SetActive (!(nViewDown == 0));
	}
	
	void CountPush()
	{
		int nPush = PlayerPrefs.GetInt(PREF_SET_PUSH, 0);
		
		m_PushOFF.SetActive(nPush == 0);
		m_PushON.SetActive(!(nPush == 0));
	}
	
	void OnOptionBGMAdd(GameObject obj)
	{
		float fNowVolume = PlayerPrefs.GetFloat(PREF_SET_BGM, 0.5f);
		// At full volume nothing is written; otherwise 0.1 is added and capped at 1, so 0.95
		// becomes 1.
		if (fNowVolume >= 1) return;
		fNowVolume = Mathf.Min(1.0f, fNowVolume + 0.1f);
		
		SetBackgroundMusicVolume(fNowVolume);
	}
	void OnOptionBGMSub(GameObject obj)
	{
		float fNowVolume = PlayerPrefs.GetFloat(PREF_SET_BGM, 0.5f);
		if (fNowVolume <= 0) return;
		fNowVolume = Mathf.Max(0, fNowVolume - 0.1f);
		
		SetBackgroundMusicVolume(fNowVolume);
	}
	/// <summary>
	/// Mathf.Lerp(0, 1, t) clamps t into 0 to 1, so the result is the stored volume plus drag x /
	/// 250, kept in range; from 0.5, a 25-unit drag to the right gives 0.6.
	/// </summary>
	void OnOptionBGMDrag(GameObject obj, Vector2 v2)
	{
		float fNowVolume = PlayerPrefs.GetFloat(PREF_SET_BGM, 0.5f);
		fNowVolume = Mathf.Lerp(0.0f, 1.0f, (fNowVolume + v2.x / 250.0f));
		
		SetBackgroundMusicVolume(fNowVolume);
	}
	/// <summary>
	/// Redraws, stores and applies the music volume; the audio source is updated only when one
	/// exists.
	/// </summary>
	void SetBackgroundMusicVolume(float fVolume)
	{
		m_BGMVolumeBar.width = System.Convert.ToInt32((m_BarMax - m_BarMin) * fVolume);
		m_BGMVolumeButton.transform.localPosition = new Vector3(m_ButtonXMin + (m_ButtonXMax - m_ButtonXMin) * fVolume, 0, -4f);
		
		PlayerPrefs.SetFloat(PREF_SET_BGM, fVolume);
		
		// 动态设置背景音乐
		if (GData.gameMainObject.m_BGMAudioSource != null)
		{
			GData.gameMainObject.m_BGMAudioSource.volume = fVolume;
		}
	}
	
	void OnOptionSEAdd(GameObject obj)
	{
		float fNowVolume = PlayerPrefs.GetFloat(PREF_SET_SE, 0.5f);
		if (fNowVolume >= 1) return;
		fNowVolume = Mathf.Min(1.0f, fNowVolume + 0.1f);
		
		SetSoundEffectsVolume(fNowVolume);
	}
	void OnOptionSESub(GameObject obj)
	{
		float fNowVolume = PlayerPrefs.GetFloat(PREF_SET_SE, 0.5f);
		if (fNowVolume <= 0) return;
		fNowVolume = Mathf.Max(0, fNowVolume - 0.1f);
		
		SetSoundEffectsVolume(fNowVolume);
	}
	void OnOptionSEDrag(GameObject obj, Vector2 v2)
	{
		float fNowVolume = PlayerPrefs.GetFloat(PREF_SET_SE, 0.5f);
		fNowVolume = Mathf.Lerp(0.0f, 1.0f, (fNowVolume + v2.x / 250.0f));
		
		SetSoundEffectsVolume(fNowVolume);
	}
	void SetSoundEffectsVolume(float fVolume)
	{
		m_SEVolumeBar.width = System.Convert.ToInt32((m_BarMax - m_BarMin) * fVolume);
		m_SEVolumeButton.transform.localPosition = new Vector3(m_ButtonXMin + (m_ButtonXMax - m_ButtonXMin) * fVolume, 0, -4f);
		
		PlayerPrefs.SetFloat(PREF_SET_SE, fVolume);
		
		// 动态设置音效
		NGUITools.soundVolume = fVolume;
	}
	
	/// <summary>
	/// The voice handlers repeat the bar and knob math inline and only store the value; nothing in
	/// this file applies it to audio.
	/// </summary>
	void OnOptionVoiceAdd(GameObject obj)
	{
		float fNowVolume = PlayerPrefs.GetFloat(PREF_SET_VOICE, 0.5f);
		if (fNowVolume >= 1) return;
		fNowVolume = Mathf.Min(1.0f, fNowVolume + 0.1f);
		
		m_VoiceVolumeBar.width = System.Convert.ToInt32((m_BarMax - m_BarMin) * fNowVolume);
		m_VoiceVolumeButton.transform.localPosition = new Vector3(m_ButtonXMin + (m_ButtonXMax - m_ButtonXMin) * fNowVolume, 0, -4f);
		
		PlayerPrefs.SetFloat(PREF_SET_VOICE, fNowVolume);
	}
	void OnOptionVoiceSub(GameObject obj)
	{
		float fNowVolume = PlayerPrefs.GetFloat(PREF_SET_VOICE, 0.5f);
		if (fNowVolume <= 0) return;
		fNowVolume = Mathf.Max(0, fNowVolume - 0.1f);
	
		m_VoiceVolumeBar.width = System.Convert.ToInt32((m_BarMax - m_BarMin) * fNowVolume);
		m_VoiceVolumeButton.transform.localPosition = new Vector3(m_ButtonXMin + (m_ButtonXMax - m_ButtonXMin) * fNowVolume, 0, -4f);
		
		PlayerPrefs.SetFloat(PREF_SET_VOICE, fNowVolume);
	}
	void OnOptionVoiceDrag(GameObject obj, Vector2 v2)
	{
		float fNowVolume = PlayerPrefs.GetFloat(PREF_SET_VOICE, 0.5f);
		fNowVolume = Mathf.Lerp(0.0f, 1.0f, (fNowVolume + v2.x / 250.0f));
		
		m_VoiceVolumeBar.width = System.Convert.ToInt32((m_BarMax - m_BarMin) * fNowVolume);
		m_VoiceVolumeButton.transform.localPosition = new Vector3(m_ButtonXMin + (m_ButtonXMax - m_ButtonXMin) * fNowVolume, 0, -4f);
		
		PlayerPrefs.SetFloat(PREF_SET_VOICE, fNowVolume);
	}
	
	/// <summary>
	/// Swaps 0 and 1; any other stored value is left as it is and keeps showing ON.
	/// </summary>
	void OnOptionViewDown(GameObject obj)
	{
		int nViewDown = PlayerPrefs.GetInt(PREF_SET_VIEWDOWN, 0);
		
		if (nViewDown == 0)
		{
			nViewDown = 1;
		}
		else if (nViewDown == 1)
		{
			nViewDown = 0;
		}
		
		m_ViewDownOFF.SetActive(nViewDown == 0);
		m_ViewDownON.SetActive(!(nViewDown == 0));
		
		PlayerPrefs.SetInt(PREF_SET_VIEWDOWN, nViewDown);
	}
	
	/// <summary>
	/// Same toggle rule as OnOptionViewDown, under the push key.
	/// </summary>
	void OnOptionPush(GameObject obj)
	{
		int nPush = PlayerPrefs.GetInt(PREF_SET_PUSH, 0);
		
		if (nPush == 0)
		{
			nPush = 1;
		}
		else if (nPush == 1)
		{
			nPush = 0;
		}
		
		m_PushOFF.SetActive(nPush == 0);
		m_PushON.SetActive(!(nPush == 0));

		PlayerPrefs.SetInt(PREF_SET_PUSH, nPush);
	}

    /// <summary>
    /// Scales the window up from 0.1 and fades it in from 0, in steps of 0.1 per frame. After about
    /// ten steps the scale is near 1.1, so it is set back to exactly 1 once alpha reaches 1.
    /// </summary>
    IEnumerator ShowDialogEffect()
    {
        transform.localScale = new Vector3(0.1f, 0.1f, 1);
        UIPanel uiPanel = GetComponent<UIPanel>();
        uiPanel.alpha = 0;
        while (uiPanel.alpha < 1)
        {
            transform.localScale += new Vector3(0.1f, 0.1f, 0);
            uiPanel.alpha += 0.1f;
            yield return new WaitForEndOfFrame();
        }
        transform.localScale = new Vector3(1, 1, 1);
        yield break;
    }
}
