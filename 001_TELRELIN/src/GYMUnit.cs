/*
 * Drives one training slot in the gym view: its lock state, the hero model inside the glass tube,
 * the countdown and the server requests. An empty slot opens GYMSelectHeroWnd when tapped. The
 * window's confirm callback, SendGYMData, plays the tube-filling animation and then sends
 * C2M_StartGYM. SetData fills the slot from a DB_GYM_DATA record and starts CountTime. After that,
 * tapping m_View either finishes the training or asks to speed it up. Running coroutines are kept
 * in m_CorList by name so SetData can stop them before starting a new countdown.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class GYMUnit : MonoBehaviour
{
    public GameObject m_HeroIcon;
    public UILabel m_Time;
    public UILabel m_Detail;

    public GameObject m_Click; //點擊事件
    public GameObject m_Glass;
    public UISprite m_TopGlass;
    public UISprite m_MidGlass;
    public UISprite m_BottomGlass;
    public GameObject m_ComputerLight;
    public GameObject m_View; //浮游瓶 
    public GameObject m_Lock;
    /// <summary>
    /// When true, taps only show a message (ClickSelf) or are ignored (SpeedOrFinish).
    /// </summary>
    bool m_bLock = false;

    #region Private 
    [HideInInspector]
    public DB_GYM_DATA m_GYM;
    [HideInInspector]
    public byte m_Position;
    [HideInInspector]
    public HeroEquipAttach m_HeroEquipAttachObj;
    /// <summary>
    /// Coroutines keyed by purpose; assigning a key again overwrites the stored handle.
    /// </summary>
    Dictionary<string, Coroutine> m_CorList = new Dictionary<string, Coroutine>();
    #endregion

    public GYMSelectHeroWnd m_TutorialGYMSelectHeroWnd;

    void Start()
    {
        UIEventListener.Get(m_Click).onClick = ClickSelf;
        UIEventListener.Get(m_View).onClick = SpeedOrFinish;
    }

    public void SetData(DB_GYM_DATA gym)
    {
        if (gym == null)
        {
            return;
        }

        // A record with finish time 0 means an empty slot, so the unit keeps its current display.
        if (gym.lFinishTime == 0)
        {
            return;
        }

        m_GYM = gym;

        // Indexes m_Heros by unique id, so the hero must be present there.
        DB_HERO_DATA hero = GData.PlayerParams.m_Heros[gym.lHeroUniqueID];

        m_HeroIcon.SetActive(true);
        // Replaces any earlier model so only one hero figure sits in the tube.
        if (m_HeroEquipAttachObj != null)
        {
            DestroyImmediate(m_HeroEquipAttachObj.gameObject);
        }
        m_HeroEquipAttachObj = HeroEquipAttach.CreateSD();
        m_HeroEquipAttachObj.AddHeroSDObj(hero.heroID, 0, 0, 0);
        m_HeroEquipAttachObj.SetStay();
        GameMainObject.InitTransform(m_HeroIcon.gameObject.transform,
            (m_HeroEquipAttachObj).transform, Vector3.zero);

        // 291 is the height at which MoveAni stops growing the tube, so an existing training
        // session appears fully raised right away.
        m_MidGlass.height = 291;
        m_Glass.SetActive(true);
        m_ComputerLight.SetActive(true);
        m_View.SetActive(true);

        // Picks the finished or in-progress text by comparing the finish time with server time.
        if (new DateTime(gym.lFinishTime) < GData.ServerTime)
        {
            m_Detail.text = _STRINGDATA_.GetString(4303);
        }
        else
        {
            m_Detail.text = _STRINGDATA_.GetString(4304);
        }
        m_Detail.gameObject.SetActive(true);
        // Stops every tracked coroutine, including a running move animation, before the new
        // countdown begins.
        foreach (KeyValuePair<string, Coroutine> cor in m_CorList)
        {
            StopCoroutine(cor.Value);
        }
        m_CorList["CountTime"] = StartCoroutine(CountTime(gym.lFinishTime));
    }

    public void SetOpenOrLock(bool bLock)
    {
        m_bLock = bLock;
        // Locked shows the glass and lock icon and hides the light and the three tube sprites;
        // unlocked is the reverse.
        m_Glass.SetActive(bLock);
        m_ComputerLight.SetActive(!bLock);
        m_Lock.SetActive(bLock);
        m_TopGlass.gameObject.SetActive(!bLock);
        m_MidGlass.gameObject.SetActive(!bLock);
        m_BottomGlass.gameObject.SetActive(!bLock);
    }

    void ClickSelf(GameObject go)
    {
        if (m_bLock)
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(1018), _STRINGDATA_.GetString(4302), null, null);
            return;
        }

        // Only an empty slot opens the selection window. The window's OnBackBtn is pushed on the
        // back stack, and SendGYMData pops it after confirmation.
        if (m_GYM == null || m_GYM.lFinishTime == 0)
        {
            GYMSelectHeroWnd GYMSelectHeroWndObj = GData.dataLoadManager.LoadUI<GYMSelectHeroWnd>("THSGUIEx/GYMWnd/GYMSelectHeroWnd", true);
            GYMSelectHeroWndObj.transform.parent = GData.m_MainPanel.transform;
            GYMSelectHeroWndObj.transform.localPosition = new Vector3(GYMSelectHeroWndObj.transform.localPosition.x, GYMSelectHeroWndObj.transform.localPosition.y, -1000);
            GYMSelectHeroWndObj.m_MainScreenControll = MainScreenControll.g_Instance;
            GYMSelectHeroWndObj.m_MainScreenControll.m_BackEvent.Push(GYMSelectHeroWndObj.OnBackBtn);
            GYMSelectHeroWndObj.m_ClickOK = SendGYMData;
        }
    }

    void SpeedOrFinish(GameObject go)
    {
        if (m_bLock)
        {
            return;
        }

        if (m_GYM == null)
        {
            return;
        }

        // The slot's level must have gym data with cOpen set, otherwise the tap does nothing.
        _GYM_ GMData = _GAMEDATA_<uint, _GYM_>.GetData(m_GYM.uGYMLevel);
        if (GMData == null)
        {
            return;
        }

        if (GMData.cOpen == 0)
        {
            return;
        }

        // When training is over, plays feedback and requests completion. Otherwise the player is
        // asked whether to pay nSpeedNeedPoint to speed up.
        if (new DateTime(m_GYM.lFinishTime) < GData.ServerTime) 
        {
            GData.PlayAudioClip("01b", null);
            GData.CreateEffectObject("Data/par/Sys_effect/sys_light08b", transform, 
                1, new Vector3(0, -105, -5), null, null);
            C2M_FinishGYM finishGYM = new C2M_FinishGYM();
            finishGYM.lUniqueID = m_GYM.lGID;
            MainScreenControll.g_Instance.PostPacket(finishGYM); 
        }else
        {
            CommonAskWnd.CreateCommonYesNoWnd(_STRINGDATA_.GetString(1018), string.Format(_STRINGDATA_.GetString(4202), GMData.nSpeedNeedPoint.ToString()), SendSpeedUp, null, true);
        }
    }

    /// <summary>
    /// Returns bool to fit the yes callback of the confirmation window.
    /// </summary>
    bool SendSpeedUp()
    {
        C2M_OnSpeedUpGYM speedUpGym = new C2M_OnSpeedUpGYM();
        speedUpGym.lUniqueID = m_GYM.lGID;
        MainScreenControll.g_Instance.PostPacket(speedUpGym);
        return true; //給預設值
    }

    void SendGYMData(DB_HERO_DATA dbHeroData) //CLICK OK
    {
        if (MainScreenControll.g_Instance != null) { MainScreenControll.g_Instance.m_BackEvent.Pop(); }
        // Stored under its own key so a later SetData can stop it.
        m_CorList["MoveAni"] = StartCoroutine(MoveAni(dbHeroData));
    }

    IEnumerator MoveAni(DB_HERO_DATA dbHeroData)
    {      
        //生成模種
        m_HeroIcon.SetActive(true);
        m_BottomGlass.gameObject.SetActive(false);
        if (m_HeroEquipAttachObj != null)
        {
            DestroyImmediate(m_HeroEquipAttachObj.gameObject);
        }
        m_HeroEquipAttachObj = HeroEquipAttach.CreateSD();
        m_HeroEquipAttachObj.AddHeroSDObj(dbHeroData.heroID, 0, 0, 0);
        m_HeroEquipAttachObj.SetStay();
        GameMainObject.InitTransform(m_HeroIcon.gameObject.transform,
                (m_HeroEquipAttachObj).transform, Vector3.zero);

        //往上移動ANI        
        yield return new WaitForEndOfFrame();
        GData.PlayAudioClip("01a", null);
        m_Glass.SetActive(true);
        // Grows 12 units per step until the height reaches 291. Starting from 0 that takes 25
        // steps and ends at 300.
        while (m_MidGlass.height < 291)
        {
            m_MidGlass.height += 12;
            yield return new WaitForSeconds(0.005f);
        }

        
        
        // Shows the bottom glass, the light and the view one frame apart.
        m_BottomGlass.gameObject.SetActive(true);
        yield return new WaitForEndOfFrame();
        m_ComputerLight.SetActive(true);
        yield return new WaitForEndOfFrame();
        m_View.SetActive(true);
        yield return new WaitForEndOfFrame();

        m_Time.gameObject.SetActive(true);
        m_Detail.gameObject.SetActive(true);

        C2M_StartGYM send = new C2M_StartGYM();
        send.lHeroUniqueID = dbHeroData.lUniqueID;
        // An existing record supplies the slot position; otherwise the unit's own m_Position is
        // sent.
        if (m_GYM != null)
        {
            send.cPosition = m_GYM.cPosition;
        }
        else
        {
            send.cPosition = m_Position;
        }
        MainScreenControll.g_Instance.PostPacket(send);
    }

    IEnumerator CountTime(long lFinishTime)
    {
        // Adds a new AudioSource component on every call.
        GData.PlayAudioClip("08a", gameObject.AddComponent<AudioSource>());
        GData.CreateEffectObject("Data/par/Sys_effect/sys_light08a", transform,
                                0.0f, new Vector3(0, -105, -5), null, null);
        m_Time.gameObject.SetActive(true);

        // Remaining time in DateTime ticks (100 ns each), recomputed each second from server time.
        long lDT = lFinishTime - GData.ServerTime.Ticks;
        while (lDT > 0)
        {
            lDT = lFinishTime - GData.ServerTime.Ticks;
            if (lDT > 0)
            {
                // Shows only the hours, minutes and seconds parts. For example, 90 minutes left
                // reads 01:30:00.
                m_Time.text = _STRINGDATA_.GetString(4305) + "\n" +
                    new System.TimeSpan(lDT).Hours.ToString("00") + ":" +
                    new System.TimeSpan(lDT).Minutes.ToString("00") + ":" +
                    new System.TimeSpan(lDT).Seconds.ToString("00");
            }
            else
            {
                m_Time.text = _STRINGDATA_.GetString(4305) + "\n" + "00:00:00";
            }
            yield return new WaitForSeconds(1.0f);
        }
        // Runs once the loop ends and sets the finished or in-progress text from the finish time.
        if (new System.DateTime(lFinishTime) < GData.ServerTime)
        {
            m_Detail.text = _STRINGDATA_.GetString(4303);
        }
        else
        {
            m_Detail.text = _STRINGDATA_.GetString(4304);
        }
        if(lDT <= 0)
        {
            m_Time.text = _STRINGDATA_.GetString(4305) + "\n" + "00:00:00";
        }

    }
    #region Tutorial
    /// <summary>
    /// Opens the selection window as ClickSelf does, but keeps a reference for the tutorial and
    /// routes confirmation to TutorialSendGYMData.
    /// </summary>
    public void TutorialClickSelf()
    {
        m_TutorialGYMSelectHeroWnd = GData.dataLoadManager.LoadUI<GYMSelectHeroWnd>("THSGUIEx/GYMWnd/GYMSelectHeroWnd", true);
        m_TutorialGYMSelectHeroWnd.transform.parent = GData.m_MainPanel.transform;
        m_TutorialGYMSelectHeroWnd.transform.localPosition = new Vector3(m_TutorialGYMSelectHeroWnd.transform.localPosition.x, m_TutorialGYMSelectHeroWnd.transform.localPosition.y, -1000);
        m_TutorialGYMSelectHeroWnd.m_MainScreenControll = MainScreenControll.g_Instance;
        m_TutorialGYMSelectHeroWnd.m_MainScreenControll.m_BackEvent.Push(m_TutorialGYMSelectHeroWnd.OnBackBtn);
        m_TutorialGYMSelectHeroWnd.m_ClickOK = TutorialSendGYMData;
    }
    void TutorialSendGYMData(DB_HERO_DATA dbHeroData) //CLICK OK
    {
        if (MainScreenControll.g_Instance != null) { MainScreenControll.g_Instance.m_BackEvent.Pop(); }
        m_CorList["TutorialMoveAni"] = StartCoroutine(TutorialMoveAni(dbHeroData));
    }

    /// <summary>
    /// Plays the same tube animation as MoveAni but sends no packet. It tells the tutorial to
    /// continue once the animation ends.
    /// </summary>
    IEnumerator TutorialMoveAni(DB_HERO_DATA dbHeroData)
    {
        //生成模種
        m_HeroIcon.SetActive(true);
        m_BottomGlass.gameObject.SetActive(false);
        if (m_HeroEquipAttachObj != null)
        {
            DestroyImmediate(m_HeroEquipAttachObj.gameObject);
        }
        m_HeroEquipAttachObj = HeroEquipAttach.CreateSD();
        m_HeroEquipAttachObj.AddHeroSDObj(dbHeroData.heroID, 0, 0, 0);
        m_HeroEquipAttachObj.SetStay();
        GameMainObject.InitTransform(m_HeroIcon.gameObject.transform,
                (m_HeroEquipAttachObj).transform, Vector3.zero);

        //往上移動ANI        
        GData.PlayAudioClip("01a", null);
        yield return new WaitForEndOfFrame();

        m_Glass.SetActive(true);

        while (m_MidGlass.height < 291)
        {
            m_MidGlass.height += 12;
            yield return new WaitForSeconds(0.005f);
        }
        m_BottomGlass.gameObject.SetActive(true);
        yield return new WaitForEndOfFrame();
        m_ComputerLight.SetActive(true);
        yield return new WaitForEndOfFrame();
        m_View.SetActive(true);
        yield return new WaitForEndOfFrame();

        m_Time.gameObject.SetActive(true);
        m_Detail.gameObject.SetActive(true);
        TutorialWnd.g_Instance.ServerResponse();
    }

    /// <summary>
    /// Shows the finished state locally without contacting the server.
    /// </summary>
    public void TutorialClickSpeedUp()
    {
        m_Time.text = _STRINGDATA_.GetString(4305) + "\n" + "00:00:00";
        m_Detail.text = _STRINGDATA_.GetString(4303);
    }
    #endregion
}
