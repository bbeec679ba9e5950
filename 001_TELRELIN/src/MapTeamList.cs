/*
 * Shows one saved hero team at a time on a map screen, with arrows to step between teams and a
 * button that opens the team editor. SetData loads the team's heroes into the fixed row of
 * MapTeamListHero slots and writes the team's total power, while SetPage redraws the page title,
 * dots and arrows from the same m_NowTeam. The arrow handlers change m_NowTeam, save it and
 * refresh both. OnEditTeamBtn hides the open map window and registers OnClickTeamBack, which sends
 * the edited team, shows that window again and pops the window stack.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN;
using TELRELIN.GameData;

public class MapTeamList : MonoBehaviour {
    public UISprite m_PageSprite; //  大标 队1队2队3队4队5队6
    public UILabel m_PowerNumLabel; // 战斗力值
    public MapTeamListHero[] m_MapTeamListHeros;  //  6栏英雄
    public GameObject m_EditTeamBtn; // 编辑任务队伍
    public UISprite[] m_PageDotSprite; // 左小点
    public GameObject m_LeftBtn;
    public GameObject m_RightBtn;
    /// <summary>
    /// One-based team number: the dot for team n is m_PageDotSprite[n - 1], and the number of dots
    /// is treated as the number of teams.
    /// </summary>
    [HideInInspector]
    public int m_NowTeam;
    // Use this for initialization
    void Start () {
        UIEventListener.Get(m_EditTeamBtn).onClick = delegate(GameObject go) { OnEditTeamBtn(); };
        UIEventListener.Get(m_LeftBtn).onClick = delegate(GameObject go) { OnLeftBtn(); };
        UIEventListener.Get(m_RightBtn).onClick = delegate(GameObject go) { OnRightBtn(); };
    }
    
    /// <summary>
    /// Passes the new team window to MainScreenControll as the next window and advances it, then
    /// sets the back action so that closing the editor returns through OnClickTeamBack.
    /// </summary>
    public void OnEditTeamBtn() {
        MainScreenControll.g_Instance.m_NextWnd = TeamWnd.Create(TeamWnd.OpenType.Normal);
        MainScreenControll.g_Instance.m_NextWnd.transform.parent = MainScreenControll.g_Instance.transform;
        MainScreenControll.g_Instance.m_NextWnd.transform.localPosition = new Vector3(0, 0, -200);
        MainScreenControll.g_Instance.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        MainScreenControll.g_Instance.NextStep();
        TeamWnd.g_Instance.m_BackAction = OnClickTeamBack;
        if (MainMapWnd .g_Instance != null )
        {
            MainMapWnd.g_Instance.gameObject.SetActive(false);
        }
        if ( ActivityMapWnd.g_Instance != null )
        {
            ActivityMapWnd.g_Instance.gameObject.SetActive(false);
        }
    }

    public void OnLeftBtn() {
        m_NowTeam--;
       
        // The saved "HeroTeam" value is zero-based, so team 2 is stored as 1.
        PlayerPrefs.SetInt("HeroTeam", (m_NowTeam - 1));
        SetPage();
        SetData();
    }

    public void OnRightBtn() {
        m_NowTeam++;
        
        PlayerPrefs.SetInt("HeroTeam", (m_NowTeam - 1));
        SetPage();
        SetData();
    }
    /** 
     * 设置数据
     * @param index  队伍的下标
    */
    public void SetData(int index =0)
    {
        // Zero means keep the current team, so calling SetData() with no argument just redraws the
        // team already in m_NowTeam.
        if (index != 0)
        {
            m_NowTeam = index;
        }
        SetPage();
        Dictionary<int, DB_HERO_DATA> myTeamHeros = GData.PlayerParams.GetHerosByParty(m_NowTeam); // 队伍的英雄数据
        for (int i = 0; i < m_MapTeamListHeros.Length; i++)
        {
            DB_HERO_DATA dBHeroData = null;
            // A slot with no hero at that position gets null, which clears the slot.
            myTeamHeros.TryGetValue(i, out dBHeroData);
            m_MapTeamListHeros[i].SetData(dBHeroData);
        }
        m_PowerNumLabel.text = _STRINGDATA_.GetString(3003) + " " + GData.PlayerParams.GetPartyHerosTotalForce(m_NowTeam) ;
    }

    private void SetPage() {
        // The title sprite name is "0" followed by 24 plus the team number, so team 1 gives "025"
        // and team 3 gives "027".
        int index = 24 + m_NowTeam;
        m_PageSprite.spriteName = "0" +index;
        for (int i = 0; i < m_PageDotSprite.Length; i++) {
            if (i ==  m_NowTeam-1) {
                m_PageDotSprite[i].spriteName = "021";
            } else {
                m_PageDotSprite[i].spriteName = "020";
            }

        }
        // The left arrow is hidden on the first team and the right arrow on the last.
        if (m_NowTeam == 1) {
            m_LeftBtn.SetActive(false);
            m_RightBtn.SetActive(true);
        } else if(m_NowTeam == m_PageDotSprite.Length){
            m_LeftBtn.SetActive(true);
            m_RightBtn.SetActive(false);
        }else{
            m_LeftBtn.SetActive(true);
            m_RightBtn.SetActive(true);
        }
    }
    /// <summary>
    /// Only the first open window found, in this order, is restored, and the window stack is popped
    /// only when it is not empty.
    /// </summary>
    void OnClickTeamBack() {
        if ( MainMapWnd .g_Instance != null )
        {
            TeamList.g_Instance.SendTeamHeroData();
            MainMapWnd.g_Instance.gameObject.SetActive(true);
            if (MainScreenControll.g_Instance.m_WndStack.Count > 0) {
                MainScreenControll.g_Instance.m_WndStack.Pop();
            }
        }
        else if(ActivityMapWnd.g_Instance != null)
        {
            TeamList.g_Instance.SendTeamHeroData();
            ActivityMapWnd.g_Instance.gameObject.SetActive(true);
            if (MainScreenControll.g_Instance.m_WndStack.Count > 0) {
                MainScreenControll.g_Instance.m_WndStack.Pop();
            }
        }
        else if (ActivityWorldBossWnd.g_Instance != null)
        {
            TeamList.g_Instance.SendTeamHeroData();
            ActivityWorldBossWnd.g_Instance.gameObject.SetActive(true);
            if (MainScreenControll.g_Instance.m_WndStack.Count > 0)
            {
                MainScreenControll.g_Instance.m_WndStack.Pop();
            }


        }
    }
}
