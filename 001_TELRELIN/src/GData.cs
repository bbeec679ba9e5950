/*
 * Serves as a static hub for game-wide state and services: mode flags, server and patch types,
 * language, account and clock are read through to the shared GameMainObject, task control is
 * forwarded to a TaskScheduler, and sounds, music and effect prefabs are loaded through a
 * DataLoadManager. GData holds no copies of these values; nearly every member dereferences
 * gameMainObject, taskScheduler or dataLoadManager, so those static references must be assigned
 * before any member that uses them is called. Audio loading runs as coroutines started on
 * gameMainObject. The patch URLs and the settings reload pick their data from the current patch
 * type and bundled resources.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.IO;
using TELRELIN.GameData;
using TELRELIN.Tasks;
using TELRELIN.Tasks.Base;
using TELRELIN.Data;
using TELRELIN.GameWorld;

/// <summary>
/// Static only; the three service references below are public and assigned from outside, and
/// members here throw NullReferenceException if used while the reference they need is still null.
/// </summary>
public static class GData
{
    public enum SERVERTYPE: byte
    {
        LOCAL = 1,
        TELRELIN   =2,
        TW_TEST = 3,
        TW      =4,
        JP_TEST = 5,
        JP      = 6,
        CN_TEST = 7,
        FY = TELRELIN, // the name the title, menu and loading windows use (the connection table's "fy" column)
    }

    public enum PatchType
    {
        NONE = 0,
        FY_ANDROID = 1,       //測試用Android
        FY_IPHONE = 2,        //測試用iPhone(沒有使用了)
        TW_TEST_ANDROID = 3,  //台灣測試伺服器
        TW_TEST_IPHONE = 4,   //台灣測試伺服器
        TW_ANDROID = 5,       //台灣驗收伺服器(目前上架伺服器)
        TW_IPHONE = 6,        //台灣驗收伺服器(目前上架伺服器)
        JP_TEST_ANDROID = 7,  //日本測試伺服器
        JP_TEST_IPHONE = 8,   //日本測試伺服器
        JP_ANDROID = 9,       //日本驗收(稍後改上線用的client)
        JP_IPHONE = 10,       //日本驗收(稍後改上線用的client)
        JP_IPHONE2 = 11,       //日本驗收(稍後改上線用的client)
        CN_TEST_ANDROID = 12  //中国测试服务器
    }

    public enum LoadType
    {
        Loacl,
        Patch,
        TestCut = Loacl, // the name GameMainObject uses for loading the bundled settings
    }

    public static UIPanel m_MainPanel = null;
    public static UICamera m_CameraMain = null;

	/// <summary>
	/// Target of every task and message wrapper in the task region.
	/// </summary>
	public static TaskScheduler taskScheduler = null;
	/// <summary>
	/// Owns the mode flags, server, patch, load and language types, the account, the server-time
	/// base and the background-music AudioSource that this class reads and writes.
	/// </summary>
	public static GameMainObject gameMainObject = null;
	public static DataLoadManager dataLoadManager = null;
	static TELRELIN.GameData._GAMEDATA_.XmlReaderFunc xmlReaderFunc = null;

    public static TELRELIN.Data.PlayerParams PlayerParams { get; set; }
    /// <summary>The player's stage records, as DataTip looks them up by map id.</summary>
    public static System.Collections.Generic.List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_MAP_DATA> DB_Map
    {
        // Builds a new List from the values of PlayerParams.m_Maps on every read, so adding to or
        // removing from the returned list never changes the player's map table; the order is the
        // dictionary's enumeration order.
        get { return new System.Collections.Generic.List<TELRELIN.Network.Protocols.GameClient.GameServer.DB_MAP_DATA>(PlayerParams.m_Maps.Values); }
    }
    public static GameObject m_TitleLogo = null;

    public static bool IsTower { get { return gameMainObject.m_bTower; } }
    public static bool IsAssciation { get { return gameMainObject.m_bAssciation;} }
    public static bool IsTutorial { get { return gameMainObject.m_bTutor; } }
    public static bool IsCutIn { get { return gameMainObject.m_bCutIn; } }
    public static bool IsEquipRankEffect { get { return gameMainObject.m_bEquipRankEffect; } }
    public static bool IsMapEditer { get { return gameMainObject.m_bMapEditer; } }
    /// <summary>
    /// Fixed at false, unlike the neighbouring flags which read the current GameMainObject fields.
    /// </summary>
    public static bool IsSelfDebugMode { get { return false; } }
    public static bool IsWorldBoss { get {return gameMainObject.m_bWorldBoss; } }
    public static bool IsEncounterBattle { get { return gameMainObject.m_bEncounterBattle; } }
    public static bool IsMineralWar { get { return gameMainObject.m_isMineralWar; } }
    public static bool IsGuild { get { return gameMainObject.m_isGuild; } }
    public static bool IsExchange { get { return gameMainObject.m_isExchange; } }
    public static int TestInt { get { return gameMainObject.m_TestValue; } }
    /// <summary>
    /// Stores the server clock as a base time minus the seconds since startup and adds the current
    /// seconds back on read, so the value keeps advancing without further updates. Example: setting
    /// 12:00:00 at realtimeSinceStartup 100 stores 11:58:20; reading at 160 returns 12:01:00.
    /// </summary>
    public static System.DateTime ServerTime
    {
        get
        {
            return gameMainObject.g_ServerTime.AddSeconds(Time.realtimeSinceStartup);
        }
        set
        {
            gameMainObject.g_ServerTime = value.AddSeconds(-Time.realtimeSinceStartup);
        }
    }

    /// <summary>
    /// Base folder for asset-bundle downloads, chosen only by g_PatchType; NONE or any value with
    /// no case falls through to string.Empty.
    /// </summary>
    public static string HttpAssetBundleURL
    {
        get
        {
            switch (g_PatchType)
            {
                #region 自己測試
                case PatchType.FY_ANDROID:
                    return "http://192.168.0.120/TBS/patch/Android/";
                case PatchType.FY_IPHONE:
                    return "http://203.0.113.10/rgzs/iPhone/";
                #endregion
                #region 台灣
                case PatchType.TW_TEST_ANDROID:
                    return "http://203.0.113.11/tbs_res/Android/";
                case PatchType.TW_TEST_IPHONE:
                    return "http://203.0.113.11/tbs_res/iOS/";
                case PatchType.TW_ANDROID:
                    return "http://203.0.113.12/tbs_res/Android/";
                case PatchType.TW_IPHONE:
                    return "http://203.0.113.12/tbs_res/iOS/";
                #endregion
                #region 日本
                case PatchType.JP_TEST_ANDROID:
                    return "http://203.0.113.13:2080/tbs_res/Android/";
                case PatchType.JP_TEST_IPHONE:
                    return "http://203.0.113.13:2080/tbs_res/iOS/";
                case PatchType.JP_ANDROID:            
                    return  "http://patch.mobilegame.example/rgzs/Android/";
				case PatchType.JP_IPHONE:
					return "http://patch.mobilegame.example/rgzs/iPhone/";

                case PatchType.JP_IPHONE2:
                    return "http://patch.mobilegame.example/rgzs/iPhone2/";
				
                #endregion
                #region 中國
                case PatchType.CN_TEST_ANDROID:
                    return "http://203.0.113.14:8070/Tbs/patch/android/" ;
                #endregion


            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Manifest location for the same patch type. For most types it is the bundle folder plus a
    /// last segment repeating the platform folder name, while the JP live and iPhone2 entries
    /// return the same string as HttpAssetBundleURL. NONE or an unlisted value gives string.Empty.
    /// </summary>
    public static string HttpManifestURL
    {
        get
        {
           
            switch (g_PatchType)
            {
                #region 自己測試
                case PatchType.FY_ANDROID:
                    return "http://192.168.0.120/TBS/patch/Android/Android";
                case PatchType.FY_IPHONE:
                    return "http://203.0.113.10/rgzs/iPhone/";
                #endregion
                #region 台灣
                case PatchType.TW_TEST_ANDROID:
                    return "http://203.0.113.11/tbs_res/Android/Android";
                case PatchType.TW_TEST_IPHONE:
                    return "http://203.0.113.11/tbs_res/iOS/iOS";
                case PatchType.TW_ANDROID:
                    return "http://203.0.113.12/tbs_res/Android/Android";
                case PatchType.TW_IPHONE:
                    return "http://203.0.113.12/tbs_res/iOS/iOS";
                #endregion
                #region 日本
                case PatchType.JP_TEST_ANDROID:
                    return "http://203.0.113.13:2080/tbs_res/Android/Android";
                case PatchType.JP_TEST_IPHONE:
                    return "http://203.0.113.13:2080/tbs_res/iOS/iOS";
                case PatchType.JP_ANDROID:
                    return "http://patch.mobilegame.example/rgzs/Android/";
				case PatchType.JP_IPHONE:
					return "http://patch.mobilegame.example/rgzs/iPhone/";

                //目前沒在使用
                case PatchType.JP_IPHONE2:
                    return "http://patch.mobilegame.example/rgzs/iPhone2/";
                #endregion
                #region 中國
                case PatchType.CN_TEST_ANDROID:
                    return "http://203.0.113.14:8070/Tbs/patch/android/" + "Android";
                #endregion
    
            }

            return string.Empty;
        }
    }

    #region 工作相关

    /// <summary>
    /// The wrappers in this region only forward to taskScheduler and return its result unchanged.
    /// </summary>
    public static uint AddTask(Task task)
	{
		return taskScheduler.AddTask(task);
	}

	public static void ReleaseTask(TaskType taskType)
	{
		taskScheduler.ReleaseTask(taskType);
	}

	public static void ReleaseTask(Task task)
	{
		taskScheduler.ReleaseTask(task);
	}

	public static void ReleaseTask(uint taskId)
	{
		taskScheduler.ReleaseTask(taskId);
	}
	
	public static void ReleaseAllTask()
	{
		taskScheduler.ReleaseAllTask();
	}
	
	public static void SendMessage(TaskType targetTaskType, int messageID, object param)
	{
		taskScheduler.SendMessage(targetTaskType, messageID, param);
	}

	public static void SendMessage(uint targetTaskId, int messageID, object param)
	{
		taskScheduler.SendMessage(targetTaskId, messageID, param);
	}
	
	/// <summary>
	/// Unlike SendMessage, the PostMessage overloads pass back the scheduler's return object.
	/// </summary>
	public static object PostMessage(TaskType targetTaskType, int messageID, object param)
	{
		return taskScheduler.PostMessage(targetTaskType, messageID, param);
	}
	
	public static object PostMessage(uint targetTaskId, int messageID, object param)
	{
		return taskScheduler.PostMessage(targetTaskId, messageID, param);
	}

	public static object PostMessage(Message msg)
	{
		return taskScheduler.PostMessage(msg);
	}

	public static bool TryGetTask(TaskType taskType)
	{
		return taskScheduler.TryGetTask(taskType);
	}

	public static Task GetTask(TaskType taskType)
	{
		return taskScheduler.GetTask(taskType);
	}

	/// <summary>
	/// Posts to the field task but drops the object PostMessage returns; call PostMessage with
	/// TaskType.FieldTask directly when the result is needed.
	/// </summary>
	public static void PostMessageForFieldTask(int messageID, object param)
	{
		taskScheduler.PostMessage(TaskType.FieldTask, messageID, param);
	}

	public static void SendMessageForFieldTask(int messageID, object param)
	{
		// Goes through SendMessage like the other SendMessage helpers.
		taskScheduler.SendMessage(TaskType.FieldTask, messageID, param);
	}

	#endregion


	public enum LanguageType
	{
		Chinese = 0,
		Japanese = 1,
		TChinese = Chinese, // the name TitleControll uses
	}

	public static SERVERTYPE g_ServerType
	{
		get
		{
			return gameMainObject.g_ServerType;
		}
	}

    public static PatchType g_PatchType
    {
        get
        {
            return gameMainObject.g_PatchType;
        }
    }

    public static LoadType g_LoadType
    {
        get
        {
            return gameMainObject.g_LoadType;
        }
    }

	public static LanguageType g_LanguageType
	{
		get
		{
			return gameMainObject.g_LanguageType;
		}
	}

	public static string g_pAccount
	{
		get
		{
			return gameMainObject.m_Account;
		}
		set
		{
			gameMainObject.m_Account = value;
		}
	}

	/// <summary>
	/// These switches are constants (GooglePlay and guild on, MyCard and daily activity off), while
	/// raid, PVP and head-set come from GameMainObject; note IsGuild above reads m_isGuild and is
	/// separate from g_bGuild.
	/// </summary>
	public static bool g_bGooglePlay
	{
		get
		{
			return true;
		}
	}

	public static bool g_bMyCard
	{
		get
		{
			return false;
		}
	}

	public static bool g_bRaidBattle
	{
		get
		{
			return gameMainObject.m_bRaidBattle;
		}
	}

	public static bool g_bGuild
	{
		get
		{
			return true;
		}
	}
	
	public static bool g_bPVP
	{
		get
		{
			return gameMainObject.m_bPVP;
		}
	}

	public static bool g_bDailyActivity
	{
		get
		{
			return false;
		}
	}

	//for UniServer(CN-NC的义理之心)
	public static bool g_bMomoHeadSet
	{
		get
		{
			return gameMainObject.m_bMomoHeadSet;
		}
	}
	
	/// <summary>
	/// Reloads game data through _GAMEDATA_.LoadDataFromXML1, supplying a callback that turns each
	/// data name into an XML reader; returning null from the callback is how a file is reported as
	/// unavailable.
	/// </summary>
	public static void ReloadSetting()
	{
		//暫時對策(因為讀PC檔案會導致閃退)
	    _GAMEDATA_.LoadDataFromXML1(delegate (string name) {
			//"set"屬於PC文件，先不讀
			//"drawcard"屬於PC文件，先不讀, 變成加上"xml"擋掉
			//其他文件由android,iphone去讀
			if(name == "set" || name == "drawcard") {
				return null;
			} else {
				// Reads the bundled text asset at Resources "setting/<name>" and wraps its whole
				// text in an XmlTextReader over a StringReader; a missing asset also yields null.
				TextAsset textAsset = Resources.Load("setting/"+name) as TextAsset;
				if(textAsset != null) {
					return new XmlTextReader(new StringReader(textAsset.text));
				} else {
					return null;
				}
			}
		});
	}

    #region 音效、音乐相关
    /// <summary>
    /// Names containing "hit" (case-sensitive) load from the Audio root, all others from the
    /// SoundEffects subfolder: "hit01" gives "Data/Audio/hit01", "click" gives
    /// "Data/Audio/SoundEffects/click". With no AudioSource the clip plays once through NGUI; with
    /// one, the clip is assigned to it and looped.
    /// </summary>
    public static void PlayAudioClip(string stSoundEffectsName, AudioSource audioSource = null)
    {
        string stPath = string.Empty;
        if (stSoundEffectsName.Contains("hit") == true)
        {
            stPath = "Data/Audio/" + stSoundEffectsName;
        }
        else
        {
            stPath = "Data/Audio/SoundEffects/" + stSoundEffectsName;
        }

        if (audioSource == null)
        {
            // The coroutines run on gameMainObject, so they stop if that object is disabled or
            // destroyed before the clip finishes loading.
            gameMainObject.StartCoroutine(PlayAudioClipCo(stPath));
        }
        else
        {
            gameMainObject.StartCoroutine(PlayAudioClipLoopCo(stPath, audioSource));
        }
    }

    public static IEnumerator PlayAudioClipCo(string stPath)
    {
        yield return dataLoadManager.LoadAudioClipAsync(stPath, delegate(AudioClip audioClip) {
            // Plays the loaded clip as a one-shot through NGUITools.PlaySound.
            NGUITools.PlaySound(audioClip);
        });
    }

    public static IEnumerator PlayAudioClipLoopCo(string stPath, AudioSource audioSource)
    {
        yield return dataLoadManager.LoadAudioClipAsync(stPath, delegate(AudioClip audioClip) {
            // Replaces whatever clip the caller's source held before starting the loop at volume
            // and pitch 1.
            audioSource.clip = audioClip;
            NGUITools.PlaySoundLoop(audioSource, 1, 1);
        });
    }

    /// <summary>
    /// Coroutine; a request for the clip already assigned skips loading and only resumes playback
    /// if it is stopped and justPlay is true. Any other clip is stopped first, the new one is
    /// loaded and assigned, and played only when justPlay is true, so passing false just preloads
    /// it.
    /// </summary>
    public static IEnumerator SetBackgroundMusic(string stBGMName, bool justPlay = true)
    {
        if (gameMainObject.m_BGMAudioSource.clip != null)
        {
            // Matches by clip name against the requested name without its folder path.
            if(gameMainObject.m_BGMAudioSource.clip.name == stBGMName)
            {
                if(gameMainObject.m_BGMAudioSource.isPlaying == false && justPlay == true)
                {
                    PlayBackgroundMusic();
                }
                yield break;
            }
            else
            {
                StopBackgroundMusic();
            }
        }

        yield return dataLoadManager.LoadAudioClipAsync("Data/Audio/BackgroundMusic/" + stBGMName, delegate(AudioClip audioClip) {
            gameMainObject.m_BGMAudioSource.clip = audioClip;
        });

        if (justPlay == true)
        {
            PlayBackgroundMusic();
        }
    }

    /// <summary>
    /// Guard shared by Play, Pause and Stop so they log and do nothing instead of acting on an
    /// empty BGM source.
    /// </summary>
    private static bool CheckBackgroundMusicClip()
    {
        if (gameMainObject.m_BGMAudioSource.clip == null)
        {
            Debug.Log("The BGM has not been found !");
            return false;
        }

        return true;
    }

    public static void PlayBackgroundMusic()
    {
        if(CheckBackgroundMusicClip() == true)
        {
            gameMainObject.m_BGMAudioSource.Play();
        }
    }

    public static void PauseBackgroundMusic()
    {
        if (CheckBackgroundMusicClip() == true)
        {
            gameMainObject.m_BGMAudioSource.Pause();
        }
    }

    public static void StopBackgroundMusic()
    {
        if (CheckBackgroundMusicClip() == true)
        {
            gameMainObject.m_BGMAudioSource.Stop();
        }
    }
    #endregion

    #region Prefab 建立
    /// <summary>
    /// Loads a prefab through dataLoadManager and returns a configured instance under
    /// parentTransform, or null when the prefab cannot be loaded. Omitted transform values default
    /// to zero position, zero rotation and unit scale relative to the parent.
    /// </summary>
    public static GameObject CreateEffectObject(
        string stPath, 
        Transform parentTransform, 
        float destroyTime = 0, 
        Vector3? localPosition = null,
        Vector3? localEulerAngles = null,
        Vector3? localScale = null)
    {
        GameObject effectGameObject = dataLoadManager.LoadObject(stPath);

        if(effectGameObject == null)
        {
            return null;
        }

        // Clones the loaded template; all changes below apply to the copy only.
        effectGameObject = GameObject.Instantiate(effectGameObject) as GameObject;

        // Puts the effect on the "Main" layer so it is drawn like the rest of that layer.
        NGUITools.SetLayer(effectGameObject, LayerMask.NameToLayer("Main"));
        effectGameObject.transform.parent = parentTransform;
        effectGameObject.transform.localPosition = localPosition.HasValue ? localPosition.Value : Vector3.zero;
        effectGameObject.transform.localEulerAngles = localEulerAngles.HasValue ? localEulerAngles.Value : Vector3.zero;
        effectGameObject.transform.localScale = localScale.HasValue ? localScale.Value : Vector3.one;

        //兩個方法以下 如有增加相依的Component可再加入
        var particleSystemList = effectGameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (var val in particleSystemList)
        {
            val.gameObject.AddComponent<ParticleScaler>();
        }
        var particleEmitters = effectGameObject.GetComponentsInChildren<ParticleEmitter>();
        foreach (var val in particleEmitters)
        {
            val.gameObject.AddComponent<ParticleScaler>();
        }

        // Hands the instance to RenderQueueController after the particle setup.
        RenderQueueController.AddRenderQueueController(effectGameObject);

        // Zero means the effect stays until the caller destroys it; any other value schedules
        // destruction that many seconds later.
        if(destroyTime != 0.0f)
        {
            GameObject.Destroy(effectGameObject, destroyTime);
        }
        // Activated last so a prefab saved inactive starts only after parenting, transform,
        // scalers and render-queue setup are in place.
        effectGameObject.SetActive(true);
        return effectGameObject;
    }
    #endregion

}
