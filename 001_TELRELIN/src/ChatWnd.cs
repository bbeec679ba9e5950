/*
 * Runs the chat window: it polls the game server for chat history, redraws the message list for
 * the selected tab, and sends text, whispers and expression pictures. Create keeps a single
 * instance. Start wires the buttons, sends a first C2M_ShowChat request and plays the opening
 * animation, and Update repeats that request every m_RefreshTime seconds of server time. The
 * server's reply goes to SetData, which merges new CHAT_DATA by lID into m_ChatDataS, trims it to
 * MAX_CHAT_DATA, rebuilds every talk unit and stores the last lID in m_ChatLID for the next
 * request. SetData and each send reset m_NowTime, which pushes the next poll back by a full
 * interval; the friend, picture and hero popups build their lists once and reuse them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Linq;

public class ChatWnd : BaseWnd
{
    /// <summary>
    /// Upper bound on entries kept in m_ChatDataS; SetData removes the earliest-added entries
    /// beyond this count before drawing.
    /// </summary>
    public const int MAX_CHAT_DATA = 100;

    public GameObject m_SetBtn;
    public GameObject m_CloseBtn;
    public GameObject m_Black;

    public GameObject m_IconBtn;
    public GameObject m_IconBM;
    public GameObject m_FriendList;
    public GameObject m_FriendListBM;
    public GameObject m_TalkBtn;

    //탭관련
    public GameObject m_AllBtn;
    public UILabel m_AllLabel;

    public GameObject m_SecretBtn;
    public UILabel m_SecretLabel;

    public GameObject m_SystemBtn;
    public UILabel m_SystemLabel;

    //환경설정관련
    public GameObject m_OptionCloseBtn;
    public GameObject m_OptionCloseBM;

    //친구리스트, 그림리스트, 그림보기 리스트
    public GameObject m_FriendListObj;
    public GameObject m_PicListObj;
    public GameObject m_PicViewObj;
    public GameObject m_OptionObj;

    //그림보기
    public PicUnit m_ViewPic;

    //인풋 관련
    public UIInput m_TalkTo;
    public UIInput m_TalkContext;

    //출력물
    public GameObject m_TalkGrid;
    public UIScrollView m_TalkScrollView;
    public UISlider m_TalkSlider;

    public UIGrid m_FriendListGrid;
    public UIScrollView m_FriendListScroll;

    public UIGrid m_PicListGrid;
    public UIScrollView m_PicListScroll;

    public UIGrid m_OptionHeroGrid;
    public UIScrollView m_OptionHeroScroll;

    public UISprite m_NowHeroPic;
    public UISprite m_NowHeroFrame;
    public GameObject m_SetChatHeroBtn;


    //다이얼로그 기능 관련
    public GameObject m_OtherObjs;

    //최근 업데이트 시간(2초에 한번씩 새로 갱신해주게 하려고 만들음)
    private long m_NowTime;
    /// <summary>
    /// Selected tab. It decides which flags each poll requests and which cached entries SetData
    /// draws. It starts at ALL, which matches the request sent from Start.
    /// </summary>
    private TalkType m_TalkType;

    /// <summary>
    /// lID of the last cached entry SetData walked, sent as lCID with every poll; the tab handlers
    /// send 0 instead.
    /// </summary>
    public long m_ChatLID;
    /// <summary>
    /// Running y cursor for the next talk unit in m_TalkGrid; SetData resets it to 0 and moves it
    /// down by each unit's height.
    /// </summary>
    private float m_SetYLocal;

    enum TalkType : byte
    {
        ALL,
        SECRET,
        SYSTEM
    }


    //보여지는 그림을 포함하는 유닛의 리스트.
    private List<HeroUnit> m_NowHeroUnitList = new List<HeroUnit>();

    //보여질 그림의 리스트
    private List<_EXPRESSION_> m_CanUsePicUnitList = new List<_EXPRESSION_>();

    //보여질 히어로의 리스트
    private List<DB_HERO_DATA> m_CanUseHeroList = new List<DB_HERO_DATA>();

    //보여질 친구들 리스트
    private List<M2C_DB_FRIEND_DATA> m_CanUseFriendUnit = new List<M2C_DB_FRIEND_DATA>();

    //2초마다 새로 갱신할 때 사용.
    private float m_RefreshTime = 2.0f;

    //전체 대화 리스트
    private List<CHAT_DATA> m_ChatDataS = new List<CHAT_DATA>();

    //내 대화 유니트 리스트
    private List<MyTalkUnit> myTalkUnitList = new List<MyTalkUnit>();


    /// <summary>
    /// Single live window; Create returns it instead of loading a second copy.
    /// </summary>
    public static ChatWnd g_Instance = null;

    /// <summary>
    /// Loads the prefab only when g_Instance is null, then parents it under the main panel so it is
    /// drawn there.
    /// </summary>
    public static ChatWnd Create()
    {
        if (g_Instance != null)
        {
            return g_Instance;
        }

        g_Instance = GData.dataLoadManager.LoadUI<ChatWnd>("THSGUIEx/ChatWnd/ChatWnd", true);
        g_Instance.transform.parent = GData.m_MainPanel.transform;

        return g_Instance;
    }

    protected override void Start()
    {
        // Every button and backdrop is bound here, so handlers are live only after Start has run.
        UIEventListener.Get(m_SetBtn).onClick = OptionOpen;
        UIEventListener.Get(m_OptionCloseBtn).onClick = OptionClose;
        UIEventListener.Get(m_OptionCloseBM).onClick = OptionClose;
        UIEventListener.Get(m_IconBtn).onClick = PicOpen;
        UIEventListener.Get(m_IconBM).onClick = PicClose;
        UIEventListener.Get(m_FriendList).onClick = FriendListOpen;
        UIEventListener.Get(m_FriendListBM).onClick = FriendListClose;
        UIEventListener.Get(m_CloseBtn).onClick = Close;
        UIEventListener.Get(m_Black).onClick = Close;
        UIEventListener.Get(m_TalkBtn).onClick = SendTalk;
        UIEventListener.Get(m_AllBtn).onClick = TabAll;
        UIEventListener.Get(m_SecretBtn).onClick = TabSecret;
        UIEventListener.Get(m_SystemBtn).onClick = TabSystem;

        // The first request asks for both message kinds after m_ChatLID, whatever tab is set. The
        // timer starts after it, so the first Update poll comes one full interval later.
        MainScreenControll.g_Instance.PostPacket(new C2M_ShowChat() { bSWN = true, bSWG = false, bSWS = true, bSWF = false, lCID = m_ChatLID });
        m_NowTime = GData.ServerTime.Ticks;
        StartCoroutine(ShowDialogEffect());
    }


    void Update()
    {
        System.DateTime _time = GData.ServerTime;

        // DateTime ticks are 100 ns, so 2.0 * 10000000 ticks is two seconds. Elapsed time is
        // measured on server time, not frame time.
        if (_time.Ticks - m_NowTime >= m_RefreshTime * 10000000)
        {
            // Flags follow the tab: ALL asks for both bSWN and bSWS, SECRET only bSWS, SYSTEM only
            // bSWN. bSWG and bSWF are always false.
            MainScreenControll.g_Instance.PostPacket(new C2M_ShowChat()
            {
                bSWN = (m_TalkType == TalkType.ALL || m_TalkType == TalkType.SYSTEM),
                bSWG = false,
                bSWS = (m_TalkType == TalkType.SECRET || m_TalkType == TalkType.ALL),
                bSWF = false,
                lCID = m_ChatLID
            });

            m_NowTime = GData.ServerTime.Ticks;
        }

        // Keeps NowLoading.g_DontShow set to true for as long as the window is updating.
        if (NowLoading.g_DontShow == false)
        {
            NowLoading.g_DontShow = true;
        }
    }


    /// <summary>
    /// Rebuilds the whole talk list from the cache on every reply instead of appending only the new
    /// entries, so m_SetYLocal and myTalkUnitList always start from zero.
    /// </summary>
    public void SetData(M2C_ShowChat protocol)
    {
        // An empty reply returns before anything is cleared, so the units already on screen stay,
        // and m_NowTime is not reset.
        if (protocol.ChatDataS.Length == 0)
            return;
        // 클리어.
        for (int i = 0; i < m_TalkGrid.transform.childCount; i++)
        {
            Destroy(m_TalkGrid.transform.GetChild(i).gameObject);
        }
        // Destroy only takes effect at the end of the frame. Detaching makes childCount drop to 0
        // at once, so the childCount check at the end counts only the units built below.
        m_TalkGrid.transform.DetachChildren();
        myTalkUnitList.Clear();
        m_SetYLocal = 0;

        foreach (CHAT_DATA tmp in protocol.ChatDataS)
        {
            // Entries already cached with the same lID are skipped, so overlapping replies do not
            // produce duplicate lines.
            if (!m_ChatDataS.Exists((CHAT_DATA r) => tmp.lID == r.lID))
            {
                m_ChatDataS.Add(tmp);
            }
        }

        //데이터가 100개를 넘으면 오래된 것부터 지워버린다.
        if (m_ChatDataS.Count > MAX_CHAT_DATA)
        {
            // Example: 30 cached entries plus 100 new ones give 130, so RemoveRange(0, 30) drops
            // the 30 entries added earliest and leaves 100.
            m_ChatDataS.RemoveRange(0, m_ChatDataS.Count - MAX_CHAT_DATA);
        }

        // Receiving data counts as a refresh, so the next poll waits a full interval from now.
        m_NowTime = GData.ServerTime.Ticks;


        // Both prefabs are loaded once per redraw: load is for the player's own messages, load2
        // for everyone else's.
        Object load = Resources.Load("THSGUIEx/ChatWnd/MyTalkUnit");
        Object load2 = Resources.Load("THSGUIEx/ChatWnd/OtherTalkUnit");
        for (int tmpInt = 0; tmpInt < m_ChatDataS.Count; tmpInt++)
        {
            if (m_TalkType == TalkType.ALL)
            {

                // An entry counts as the player's own when its sender name equals the player's
                // name. Own units sit at x 225, other units at x 0.
                if (((DB_CHAT)m_ChatDataS[tmpInt]).pSName == GData.PlayerParams.m_pName)
                {
                    GameObject newObj = Instantiate(load) as GameObject;
                    MyTalkUnit Mydata = newObj.GetComponent<MyTalkUnit>();
                    Mydata.transform.parent = m_TalkGrid.transform;
                    Mydata.transform.localPosition = new Vector3(225f, m_SetYLocal, -10f);
                    Mydata.transform.localScale = new Vector3(1f, 1f, 1f);
                    Mydata.m_ClickFunc = ClickMyUnit;
                    // Heights: a sender name equal to that string-table entry takes 100, an
                    // expression picture 230, plain text 160. Example: text, picture, then that
                    // entry puts units at y 0, -160, -390, and the cursor ends at -490.
                    if (((DB_CHAT)m_ChatDataS[tmpInt]).pSName == _STRINGDATA_.GetString(4603))
                    {
                        m_SetYLocal += -100f;
                    }
                    else
                    {
                        if (((DB_CHAT)m_ChatDataS[tmpInt]).bExpression)
                            m_SetYLocal += -230f;
                        else
                            m_SetYLocal += -160f;
                    }

                    Mydata.SetData(m_ChatDataS[tmpInt]);

                    myTalkUnitList.Add(Mydata);
                }
                else
                {
                    GameObject newObj = Instantiate(load2) as GameObject;
                    OtherTalkUnit Otherdata = newObj.GetComponent<OtherTalkUnit>();
                    Otherdata.transform.parent = m_TalkGrid.transform;
                    Otherdata.transform.localPosition = new Vector3(0f, m_SetYLocal, -10f);
                    Otherdata.transform.localScale = new Vector3(1f, 1f, 1f);
                    Otherdata.m_ClickFunc = ClickOtherUnit;

                    if (((DB_CHAT)m_ChatDataS[tmpInt]).pSName == _STRINGDATA_.GetString(4603))
                    {
                        m_SetYLocal += -100f;
                    }
                    else
                    {
                        if (((DB_CHAT)m_ChatDataS[tmpInt]).bExpression)
                            m_SetYLocal += -230f;
                        else
                            m_SetYLocal += -160f;
                    }

                    Otherdata.SetData(m_ChatDataS[tmpInt]);
                }


            }
            else if (m_TalkType == TalkType.SECRET)
            {
                // m_ChatLID is still advanced before skipping, so entries this tab hides still
                // count as seen for the next poll.
                if (((DB_CHAT)m_ChatDataS[tmpInt]).cType != (byte)CHAT_TYPE._CT_CHAT)  // cType이 귓말이 아니면 넘어간다.
                {
                    m_ChatLID = m_ChatDataS[tmpInt].lID;
                    continue;
                }


                if (((DB_CHAT)m_ChatDataS[tmpInt]).pSName == GData.PlayerParams.m_pName)
                {
                    GameObject newObj = Instantiate(load) as GameObject;
                    MyTalkUnit Mydata = newObj.GetComponent<MyTalkUnit>();
                    Mydata.transform.parent = m_TalkGrid.transform;
                    Mydata.transform.localPosition = new Vector3(225f, m_SetYLocal, -10f);
                    Mydata.transform.localScale = new Vector3(1f, 1f, 1f);
                    Mydata.m_ClickFunc = ClickMyUnit;

                    if (((DB_CHAT)m_ChatDataS[tmpInt]).pSName == _STRINGDATA_.GetString(4603))
                    {
                        m_SetYLocal += -100f;
                    }
                    else
                    {
                        if (((DB_CHAT)m_ChatDataS[tmpInt]).bExpression)
                            m_SetYLocal += -230f;
                        else
                            m_SetYLocal += -160f;
                    }

                    Mydata.SetData(m_ChatDataS[tmpInt]);

                    myTalkUnitList.Add(Mydata);
                }
                else
                {
                    GameObject newObj = Instantiate(load2) as GameObject;
                    OtherTalkUnit Otherdata = newObj.GetComponent<OtherTalkUnit>();
                    Otherdata.transform.parent = m_TalkGrid.transform;
                    Otherdata.transform.localPosition = new Vector3(0f, m_SetYLocal, -10f);
                    Otherdata.transform.localScale = new Vector3(1f, 1f, 1f);
                    Otherdata.m_ClickFunc = ClickOtherUnit;

                    if (((DB_CHAT)m_ChatDataS[tmpInt]).pSName == _STRINGDATA_.GetString(4603))
                    {
                        m_SetYLocal += -100f;
                    }
                    else
                    {
                        if (((DB_CHAT)m_ChatDataS[tmpInt]).bExpression)
                            m_SetYLocal += -230f;
                        else
                            m_SetYLocal += -160f;
                    }

                    Otherdata.SetData(m_ChatDataS[tmpInt]);
                }

            }
            else if (m_TalkType == TalkType.SYSTEM)
            {
                // Same as the secret tab: the skipped entry's lID is recorded before moving on.
                if (((DB_CHAT)m_ChatDataS[tmpInt]).cType != (byte)CHAT_TYPE._CT_SYSTEM) // cType이 시스템이 아니면 넘어간다..
                {
                    m_ChatLID = m_ChatDataS[tmpInt].lID;
                    continue;
                }

                // System entries are always drawn as other-units and get no m_ClickFunc, so
                // clicking them opens no detail request.
                GameObject newObj = Instantiate(load2) as GameObject;
                OtherTalkUnit Otherdata = newObj.GetComponent<OtherTalkUnit>();
                Otherdata.transform.parent = m_TalkGrid.transform;
                Otherdata.transform.localPosition = new Vector3(0f, m_SetYLocal, -10f);
                Otherdata.transform.localScale = new Vector3(1f, 1f, 1f);

                if (((DB_CHAT)m_ChatDataS[tmpInt]).pSName == _STRINGDATA_.GetString(4603))
                {
                    m_SetYLocal += -100f;
                }
                else
                {
                    if (((DB_CHAT)m_ChatDataS[tmpInt]).bExpression)
                        m_SetYLocal += -230f;
                    else
                        m_SetYLocal += -160f;
                }

                Otherdata.SetData(m_ChatDataS[tmpInt]);


            }

            // After the loop this holds the lID of the last cached entry, whether or not that
            // entry was drawn.
            m_ChatLID = m_ChatDataS[tmpInt].lID;
        }

        int listSize = m_TalkGrid.transform.childCount;
        if (listSize != 0)
        {
            // The last unit's y is checked against -320. Example: three plain text units sit at 0,
            // -160 and -320, so there is no scroll; a fourth at -480 triggers it.
            if (m_TalkGrid.transform.GetChild(listSize - 1).localPosition.y < -320f)
            {
                StartCoroutine(WaitForMoment());
            }
        }
    }

    /// <summary>
    /// Waits 0.3 seconds, then moves the slider to 1, the end opposite the 0 that the tab handlers
    /// set.
    /// </summary>
    IEnumerator WaitForMoment()
    {
        yield return new WaitForSeconds(0.3f);
        m_TalkSlider.value = 1;
    }

    void TabAll(GameObject go)
    {
        // Clicking the active tab does nothing. SendTalk and SendViewPic call this from SYSTEM,
        // where the check passes.
        if (m_TalkType == TalkType.ALL)
            return;

        m_AllBtn.GetComponent<UISprite>().spriteName = "tab_light";
        m_SecretBtn.GetComponent<UISprite>().spriteName = "tab";
        m_SystemBtn.GetComponent<UISprite>().spriteName = "tab";
        m_AllLabel.color = Color.black;
        m_SecretLabel.color = Color.white;
        m_SystemLabel.color = Color.white;

        //탭을 바꿔준 후 스크롤을 맨 위로.
        m_TalkType = TalkType.ALL;
        // Clears the drawn units but keeps m_ChatDataS, so the reply is merged into the same cache
        // and then filtered for the new tab.
        for (int i = 0; i < m_TalkGrid.transform.childCount; i++)
        {
            Destroy(m_TalkGrid.transform.GetChild(i).gameObject);
        }
        m_TalkGrid.transform.DetachChildren();
        myTalkUnitList.Clear();
        m_TalkSlider.value = 0;

        // lCID 0 asks for history from the start rather than from m_ChatLID, with the same flags
        // Update uses for ALL.
        MainScreenControll.g_Instance.PostPacket(new C2M_ShowChat()
        {
            bSWN = true,
            bSWG = false,
            bSWS = true,
            bSWF = false,
            lCID = 0
        });
    }

    /// <summary>
    /// Same steps as TabAll. The request sets only bSWS, matching the flags Update sends for
    /// SECRET.
    /// </summary>
    void TabSecret(GameObject go)
    {
        if (m_TalkType == TalkType.SECRET)
            return;

        m_AllBtn.GetComponent<UISprite>().spriteName = "tab";
        m_SecretBtn.GetComponent<UISprite>().spriteName = "tab_light";
        m_SystemBtn.GetComponent<UISprite>().spriteName = "tab";
        m_AllLabel.color = Color.white;
        m_SecretLabel.color = Color.black;
        m_SystemLabel.color = Color.white;

        m_TalkType = TalkType.SECRET;
        for (int i = 0; i < m_TalkGrid.transform.childCount; i++)
        {
            Destroy(m_TalkGrid.transform.GetChild(i).gameObject);
        }
        m_TalkGrid.transform.DetachChildren();
        myTalkUnitList.Clear();
        m_TalkSlider.value = 0;

        MainScreenControll.g_Instance.PostPacket(new C2M_ShowChat()
        {
            bSWN = false,
            bSWG = false,
            bSWS = true,
            bSWF = false,
            lCID = 0
        });
    }

    /// <summary>
    /// Same steps as TabAll. The request sets only bSWN, matching the flags Update sends for
    /// SYSTEM.
    /// </summary>
    void TabSystem(GameObject go)
    {
        if (m_TalkType == TalkType.SYSTEM)
            return;

        m_AllBtn.GetComponent<UISprite>().spriteName = "tab";
        m_SecretBtn.GetComponent<UISprite>().spriteName = "tab";
        m_SystemBtn.GetComponent<UISprite>().spriteName = "tab_light";
        m_AllLabel.color = Color.white;
        m_SecretLabel.color = Color.white;
        m_SystemLabel.color = Color.black;

        m_TalkType = TalkType.SYSTEM;
        for (int i = 0; i < m_TalkGrid.transform.childCount; i++)
        {
            Destroy(m_TalkGrid.transform.GetChild(i).gameObject);
        }
        m_TalkGrid.transform.DetachChildren();
        myTalkUnitList.Clear();
        m_TalkSlider.value = 0;

        MainScreenControll.g_Instance.PostPacket(new C2M_ShowChat()
        {
            bSWN = true, // 시스템
            bSWG = false,
            bSWS = false,
            bSWF = false,
            lCID = 0
        });
    }


    void OptionClose(GameObject go)
    {
        m_OptionObj.SetActive(false);
    }

    /// <summary>
    /// Builds the hero picker on the first open only. Later opens just show the panel, so heroes
    /// gained after that first build do not appear.
    /// </summary>
    void OptionOpen(GameObject go)
    {
        if (m_CanUseHeroList.Count != 0)
        {
            m_OptionObj.SetActive(true);
            return;

        }
        // Copies the player's heroes at the moment of opening; this list becomes the cache checked
        // above.
        List<DB_HERO_DATA> test = GData.PlayerParams.m_Heros.Values.ToList();

        m_CanUseHeroList = test;

        m_NowHeroUnitList.Clear();
        for (int i = 0; i < m_OptionHeroGrid.transform.childCount; i++)
        {
            Destroy(m_OptionHeroGrid.transform.GetChild(i).gameObject);
        }
        m_OptionHeroGrid.transform.DetachChildren();

        Object load = Resources.Load("THSGUIEx/HeroWnd/HeroUnit");

        // Each hero gets a HeroUnit whose click only previews the picture through OptionClickHero;
        // nothing is sent until the set button is pressed.
        foreach (DB_HERO_DATA herodata in m_CanUseHeroList)
        {
            GameObject newObj = Instantiate(load) as GameObject;
            HeroUnit Heroobj = newObj.GetComponent<HeroUnit>();
            Heroobj.transform.parent = m_OptionHeroGrid.transform;
            Heroobj.transform.localPosition = new Vector3(0f, 0f, -10f);
            Heroobj.SetData(herodata, false);
            Heroobj.m_ClickFunc = OptionClickHero;
            m_NowHeroUnitList.Add(Heroobj);
        }

        
        //현재 히어로를 설정
        if (GData.PlayerParams.m_ChatPicXid != 0) // 0이 아니면 설정되었음.
        {
            _HERODATA_ heropic = _GAMEDATA_<uint, _HERODATA_>.GetData(GData.PlayerParams.m_ChatPicXid);
            if (heropic == null)
                return;

            m_NowHeroPic.atlas = GData.dataLoadManager.LoadHeroAtlas("Data/ICON/merc1/merc1", gameObject);
            
            m_NowHeroPic.spriteName = heropic.pSprite.ToString();

            // The sprite comes from the game-data row. The player's own hero with the same heroID
            // supplies the rank frame; without one, the frame sprite stays as it was.
            DB_HERO_DATA tmpHeroData = GData.PlayerParams.m_Heros.Values.ToList().Find(r => r.heroID == heropic.id);

            if (tmpHeroData != null)
            {
                m_NowHeroFrame.spriteName = GData.PlayerParams.GetHeroRankSprite(tmpHeroData.rank);
            }
        }

        // Reposition lays out the new children, and ResetPosition then brings the scroll view back
        // to its start.
        m_OptionHeroGrid.Reposition();
        m_OptionHeroScroll.ResetPosition();

        m_OptionObj.SetActive(true);
    }

    /// <summary>
    /// Builds the expression picker from game data, once.
    /// </summary>
    void PicOpen(GameObject go)
    {
        //한번 로드된 것은 다시 로드하지 않음.
        if (m_CanUsePicUnitList.Count != 0)
        {
            m_PicListObj.SetActive(true);
            return;
        }

        List<_EXPRESSION_> test = _GAMEDATA_<uint, _EXPRESSION_>.GetDataList().ToList();
        // Only expressions with both a non-empty atlas and a non-empty sprite are listed, since
        // the others have no image to show.
        test = test.FindAll((_EXPRESSION_ r) => r.pAtlas != string.Empty && r.pSprite != string.Empty);

        m_CanUsePicUnitList = test;

        for (int i = 0; i < m_PicListGrid.transform.childCount; i++)
        {
            Destroy(m_PicListGrid.transform.GetChild(i).gameObject);
        }
        m_PicListGrid.transform.DetachChildren();

        Object load = Resources.Load("THSGUIEx/ChatWnd/PicUnit");

        foreach (_EXPRESSION_ expdata in m_CanUsePicUnitList)
        {
            GameObject newObj = Instantiate(load) as GameObject;
            PicUnit picobj = newObj.GetComponent<PicUnit>();
            picobj.transform.parent = m_PicListGrid.transform;
            picobj.transform.localPosition = new Vector3(0f, 0f, -10f);
            // UIDragScrollView lets a drag that starts on an item scroll the list instead of being
            // caught by the item.
            picobj.gameObject.AddComponent<UIDragScrollView>();
            picobj.SetData(expdata);
            picobj.m_ClickFunc = ViewClickPic;
        }

        m_PicListGrid.Reposition();
        m_PicListScroll.ResetPosition();

        m_PicListObj.SetActive(true);
    }

    /// <summary>
    /// Clearing m_NowExpression means the next picture click previews again instead of sending at
    /// once.
    /// </summary>
    void PicClose(GameObject go)
    {
        m_ViewPic.m_NowExpression = null;
        m_PicListObj.SetActive(false);
        m_PicViewObj.SetActive(false);
    }

    /// <summary>
    /// Lists the player's friends, built once from m_Friends like the other popups.
    /// </summary>
    void FriendListOpen(GameObject go)
    {
        if (m_CanUseFriendUnit.Count != 0)
        {
            m_FriendListObj.SetActive(true);
            return;
        }

        //모든 친구 로드~!
        List<M2C_DB_FRIEND_DATA> test = GData.PlayerParams.m_Friends.Values.ToList();

        m_CanUseFriendUnit = test;

        for (int i = 0; i < m_FriendListGrid.transform.childCount; i++)
        {
            Destroy(m_FriendListGrid.transform.GetChild(i).gameObject);
        }
        m_FriendListGrid.transform.DetachChildren();

        Object load = Resources.Load("THSGUIEx/ChatWnd/ChatFriendUnit");

        foreach (M2C_DB_FRIEND_DATA frienddata in m_CanUseFriendUnit)
        {
            GameObject newObj = Instantiate(load) as GameObject;
            ChatFriendUnit friendobj = newObj.GetComponent<ChatFriendUnit>();
            friendobj.transform.parent = m_FriendListGrid.transform;
            friendobj.transform.localPosition = new Vector3(0f, 0f, -10f);
            friendobj.gameObject.AddComponent<UIDragScrollView>();
            friendobj.SetData(frienddata);
            friendobj.m_ClickFunc = FriendListClick;
        }

        m_FriendListGrid.Reposition();
        m_FriendListScroll.ResetPosition();

        m_FriendListObj.SetActive(true);
    }

    void FriendListClose(GameObject go)
    {
        m_FriendListObj.SetActive(false);
    }

    /// <summary>
    /// Destroys the whole window object; both the close button and the dark backdrop use this.
    /// </summary>
    void Close(GameObject go)
    {
        Destroy(gameObject);
    }

    //다른 유닛을 누르면 이벤트 발생하는 함수. (옵션보기)
    public void OptionClickHero(HeroUnit Herounit)
    {
        // Shows the clicked hero as the chat picture preview; a hero with no game-data row is
        // ignored.
        if (Herounit == null)
            return;

        _HERODATA_ heroXml = _GAMEDATA_<uint, _HERODATA_>.GetData(Herounit.m_DBHeroData.heroID);
        if (heroXml == null)
            return;


        m_NowHeroPic.atlas = GData.dataLoadManager.LoadHeroAtlas("Data/ICON/merc1/merc1", gameObject);
        m_NowHeroPic.spriteName = heroXml.pSprite;

        DB_HERO_DATA tmpHeroData = GData.PlayerParams.m_Heros.Values.ToList().Find(r => r.heroID == heroXml.id);

        if (tmpHeroData != null)
        {
            m_NowHeroFrame.spriteName = GData.PlayerParams.GetHeroRankSprite(tmpHeroData.rank);
        }

        //설정을 눌러야만 적용.
        UIEventListener.Get(m_SetChatHeroBtn).onClick = (go) => 
        {
            // Each hero click replaces the set button's handler, so pressing it sends the hero
            // clicked most recently; the lambda captures that HeroUnit.
            SendChangeChatHeroPic(Herounit.m_DBHeroData.heroID);
        };
    }

    private void SendChangeChatHeroPic(uint changepic)
    {
        // No packet is sent when the chosen hero is already the current chat picture.
        if ( GData.PlayerParams.m_ChatPicXid == changepic)
            return;

        MainScreenControll.g_Instance.PostPacket(new C2M_ChangeChatPic(){nChatPicXID = changepic});
    }

    //그림을 누를 때 마다 이벤트 발생하는 함수(그림보기)
    public void ViewClickPic(_EXPRESSION_ ExpressionData)
    {
        // Two-step send: the first click on a picture opens the preview, and a second click on the
        // same expression object sends it. Both paths end up in SendViewPic.
        if (ExpressionData == null)
            return;

        // Reference comparison: the same _EXPRESSION_ object from the cached list counts as a
        // repeat click.
        if (m_ViewPic.m_NowExpression == ExpressionData)
        {
            SendViewPic(ExpressionData);
        }
        else
        {
            m_ViewPic.SetData(ExpressionData);
            m_ViewPic.m_ClickFunc = SendViewPic;
            m_PicViewObj.SetActive(true);
        }
    }

    private void SendViewPic(_EXPRESSION_ ExpressionData)
    {
        // Routing matches SendTalk: with a recipient set, the picture goes as _CT_CHAT to that
        // name, otherwise as _CT_NORMAL. An expression id of 0 is never sent.
        if (m_TalkType == TalkType.ALL)
        {
            if (m_TalkTo.value != string.Empty)
            {
                if (ExpressionData.id != 0)
                {
                    MainScreenControll.g_Instance.PostPacket(new C2M_SendChat()
                    {
                        cType = (byte)CHAT_TYPE._CT_CHAT,
                        pRCName = m_TalkTo.value,
                        pMessage = string.Empty,
                        bExpression = true,
                        uExpressionXID = ExpressionData.id
                    });
                    m_NowTime = GData.ServerTime.Ticks;
                }
            }
            else
            {
                if (ExpressionData.id != 0)
                {
                    MainScreenControll.g_Instance.PostPacket(new C2M_SendChat()
                    {
                        cType = (byte)CHAT_TYPE._CT_NORMAL,
                        pMessage = string.Empty,
                        bExpression = true,
                        uExpressionXID = ExpressionData.id
                    });
                    m_NowTime = GData.ServerTime.Ticks;
                }
            }
        }
        else if (m_TalkType == TalkType.SECRET)
        {
            // The secret tab sends only when a recipient name is set; otherwise nothing is posted
            // and m_NowTime stays unchanged.
            if (m_TalkTo.value != string.Empty && ExpressionData.id != 0)
            {
                MainScreenControll.g_Instance.PostPacket(new C2M_SendChat()
                {
                    cType = (byte)CHAT_TYPE._CT_CHAT,
                    pRCName = m_TalkTo.value,
                    pMessage = string.Empty,
                    bExpression = true,
                    uExpressionXID = ExpressionData.id
                });
                m_NowTime = GData.ServerTime.Ticks;
            }
        }
        else if (m_TalkType == TalkType.SYSTEM)
        {
            // Sending from the system tab first switches to ALL, so the user sees the conversation
            // the picture goes into.
            TabAll(null);
            if (m_TalkTo.value != string.Empty)
            {
                if (ExpressionData.id != 0)
                {
                    MainScreenControll.g_Instance.PostPacket(new C2M_SendChat()
                    {
                        cType = (byte)CHAT_TYPE._CT_CHAT,
                        pRCName = m_TalkTo.value,
                        pMessage = string.Empty,
                        bExpression = true,
                        uExpressionXID = ExpressionData.id
                    });
                    m_NowTime = GData.ServerTime.Ticks;
                }
            }
            else
            {
                if (ExpressionData.id != 0)
                {
                    MainScreenControll.g_Instance.PostPacket(new C2M_SendChat()
                    {
                        cType = (byte)CHAT_TYPE._CT_NORMAL,
                        pMessage = string.Empty,
                        bExpression = true,
                        uExpressionXID = ExpressionData.id
                    });
                    m_NowTime = GData.ServerTime.Ticks;
                }
            }
        }
        // The picture panels close after any outcome, including when nothing was sent.
        PicClose(null);
    }
    //다른 유닛을 누르면 이벤트 발생하는 함수.
    public void FriendListClick(ChatFriendUnit ChatFriendunit)
    {
        // Copies the friend's displayed name into the recipient field, which makes later sends
        // whispers, then hides the list.
        if (ChatFriendunit == null)
            return;

        m_TalkTo.value = ChatFriendunit.m_PlayerName.text;

        FriendListClose(null);
    }

    //내가 보낸 대화 유닛을 누를 때 발생하는 함수
    private void ClickMyUnit(MyTalkUnit myData)
    {
        // 정보창 열려있으면.
        if (MyDataDetail.g_Instance != null)
            return;

        // Opens the player's own detail window. It returns while a detail window already exists,
        // so only one is shown at a time.
        List<DB_HERO_DATA> UseheroList = new List<DB_HERO_DATA>();

        //파티에 소속된 히어로들만 전송해줌.
        foreach (DB_HERO_DATA tmpData in GData.PlayerParams.m_Heros.Values)
        {
            //i번째 파티에 히어로가 포지션을 가지고 있다.
            foreach (int pos in tmpData.acParty)
            {
                // A hero is added once for each entry in its acParty that equals the last used
                // party number.
                if( pos == GData.PlayerParams.m_nLastUseParty )
                {
                    UseheroList.Add(tmpData);
                }
            }
        }

        MyDataDetail N_myData = MyDataDetail.Create();
        N_myData.gameObject.transform.localPosition = new Vector3(N_myData.gameObject.transform.localPosition.x, N_myData.gameObject.transform.localPosition.y, -1200);
        // Name, level, intro, chat picture and equipment come straight from PlayerParams; nothing
        // is fetched from the server.
        N_myData.SetData(0
            , GData.PlayerParams.m_pName
            , GData.PlayerParams.m_iLevel
            , string.Empty
            , GData.PlayerParams.m_pIntro
            , GData.PlayerParams.m_ChatPicXid
            , UseheroList.ToArray()
            , GData.PlayerParams.m_Equips.Values.ToArray()
            , string.Empty);
    }

    /// <summary>
    /// Other players' details are not known locally, so this only asks the server, keyed by the
    /// unit's m_Uid; it does nothing while a detail window is open.
    /// </summary>
    private void ClickOtherUnit(OtherTalkUnit otherData)
    {
        // 정보창 열려있으면.
        if (MyDataDetail.g_Instance != null)
            return;

        C2M_GetOtherChatDetailData test = new C2M_GetOtherChatDetailData() { lOtherLoginID = otherData.m_Uid };
        MainScreenControll.g_Instance.PostPacket(test);
    }

    void SendTalk(GameObject go)
    {
        // An empty input returns at once; text that _INDECENT_DATA_.CheckContent flags shows a
        // notice dialog and is not sent.
        string chatContext = m_TalkContext.value;

        if (chatContext == string.Empty)
            return;

        if (_INDECENT_DATA_.CheckContent(chatContext))
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
                _STRINGDATA_.GetString(1099),
                null,
                null
                );
            return;
        }

        if (m_TalkType == TalkType.ALL)
        {
            // Line breaks become spaces in the ALL and SYSTEM paths; the secret path sends the
            // text unchanged.
            chatContext = chatContext.Replace("\n", " ");

            if (m_TalkTo.value != string.Empty)
            {
                SendChat((byte)CHAT_TYPE._CT_CHAT, m_TalkTo.value, chatContext);
            }
            else
            {
                SendChat((byte)CHAT_TYPE._CT_NORMAL, string.Empty, chatContext);
            }
        }
        else if (m_TalkType == TalkType.SECRET)
        {
            // The secret tab needs a recipient name. Without one, nothing is sent, but m_NowTime
            // is still reset below.
            if (m_TalkTo.value != string.Empty)
            {
                SendChat((byte)CHAT_TYPE._CT_CHAT, m_TalkTo.value, chatContext);
            }
        }
        else if (m_TalkType == TalkType.SYSTEM)
        {
            // As in SendViewPic, the system tab switches to ALL before sending.
            TabAll(null);

            chatContext = chatContext.Replace("\n", " ");

            if (m_TalkTo.value != string.Empty)
            {
                SendChat((byte)CHAT_TYPE._CT_CHAT, m_TalkTo.value, chatContext);
            }
            else
            {
                SendChat((byte)CHAT_TYPE._CT_NORMAL, string.Empty, chatContext);
            }
        }

        chatContext = string.Empty;
        // Resets the poll timer, so the next refresh comes one full interval after sending.
        m_NowTime = GData.ServerTime.Ticks;
    }

    /// <summary>
    /// Text-only send: bExpression and uExpressionXID are left at their defaults, unlike the
    /// picture packets in SendViewPic.
    /// </summary>
    void SendChat(byte bType, string stRCName, string stMessage)
    {
        MainScreenControll.g_Instance.PostPacket(new C2M_SendChat()
        {
            cType = bType,
            pRCName = stRCName,
            pMessage = stMessage
        });
    }


    /// <summary>
    /// An empty pFriendID is treated as "not found" and shows a message dialog; otherwise a yes/no
    /// dialog offers to add the friend, with InviteClickOK as its callback.
    /// </summary>
    public void SearchResponse(M2C_DB_FRIEND_DATA Friend)
    {
        if (Friend.pFriendID != string.Empty)
        {
            AlertYesNoAddFriendWnd.CreateYesNoWnd(_STRINGDATA_.GetString(4412), string.Empty, Friend, InviteClickOK);
        }
        else
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(39).pString, null, null);
        }
    }

    /// <summary>
    /// Sends the add-friend request, built from the found friend's data and the player's own invite
    /// id.
    /// </summary>
    void InviteClickOK(M2C_DB_FRIEND_DATA Friend)
    {
        MainScreenControll.g_Instance.PostPacket(new C2M_AddFriendApply()
        {
            invitee_id = Friend.pFriendID,
            invite_id = GData.PlayerParams.m_pInviteId,
            invite_name = Friend.pFriendName,
            invite_leader = Friend.Leader.lUniqueID,
            invite_level = Friend.iLevel
        });
    }

    #region Dialog Effect
    /// <summary>
    /// Opening animation for m_OtherObjs: it starts small, faint and offset to (-540, -330), then
    /// grows toward full size.
    /// </summary>
    IEnumerator ShowDialogEffect()
    {
        m_OtherObjs.transform.localPosition = new Vector3(-540, -330, 0);
        m_OtherObjs.transform.localScale = new Vector3(0.1f, 0.1f, 1f);

        UIPanel panel = m_OtherObjs.GetComponent<UIPanel>();
        panel.alpha = 0.1f;

        // Each frame adds 0.1 to alpha and scale and moves the panel by (60, 40). Starting from
        // alpha 0.1, it takes about nine frames to reach 1, which brings the position to about (0,
        // 30).
        while (panel.alpha < 1)
        {
            m_OtherObjs.transform.localScale += new Vector3(0.1f, 0.1f, 0);

            m_OtherObjs.transform.localPosition += new Vector3(60f, 40f, 0);
            panel.alpha += 0.1f;
            yield return new WaitForEndOfFrame();
        }
    }
    #endregion
}
