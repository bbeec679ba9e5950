/*
 * Builds and drives a paged window of training slots. SetData rebuilds one unit per slot from the
 * gym table row with the highest key and unlocks as many slots as the level of the player's
 * building with ID 1. Start then stores one grid X offset per page of four. The left and right
 * buttons move a page counter and start RunConveyor, which slides the grid toward that page's
 * offset. SetResult fills a result panel from a server finish message and plays a scale-and-fade
 * pop-in, and Create keeps one static instance.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Network;
using System.Linq;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.GameData;

//精灵培养界面
public class GYMWnd : BaseWnd
{
    /// <summary>
    /// Star objects on the result panel; SetResult shows the first rank of them and hides the rest.
    /// </summary>
    public GameObject[] m_HeroStar = new GameObject[5];
    public UIGrid m_Grid;
    public GameObject m_BackBtn;
    public GameObject m_BackMainWndBtn;
    public GameObject m_RightBtn;
    public GameObject m_LeftBtn;
    public UILabel m_WndTitle;

    public GameObject m_Result;
    public GameObject m_ResultClose;
    public UISprite m_HeroIcon;
    public UISprite m_HeroFrame;
    public UILabel m_HeroName;
    public UILabel m_HeroLevel;
    public UILabel m_HeroGetExp;
    public UILabel m_NewAtk;
    public UILabel m_NewDef;
    public UILabel m_NewHp;

    public UISprite m_OldExp;
    public UISprite m_AddExp;

    [HideInInspector]
    protected DB_HERO_DATA m_NowSelectHero = null;



    /// <summary>
    /// Set by SetData before Start reads it; m_NowPage is 1-based, so page n uses m_PosXs[n - 1].
    /// </summary>
    private uint m_TotalPage = 1;
    private int m_NowPage = 1;
    /// <summary>
    /// One target grid X per page, filled in Start after SetData so its count matches m_TotalPage.
    /// </summary>
    private List<float> m_PosXs = new List<float>();

    private List<GYMUnit> m_UnitS = new List<GYMUnit>();
    //保存otherObjs物体,用于面板弹出动画
    public GameObject m_OtherObjs;

    public static GYMWnd g_Instance = null;
    
    System.Action m_BackAction = null;

    /// <summary>
    /// A second call while an instance exists does nothing, so its backAction is dropped. OnBackBtn
    /// is pushed onto the main screen's back event stack so the shared back input closes this
    /// window.
    /// </summary>
    public static void Create(System.Action backAction)
    {
        if (g_Instance != null)
        {
            //防止点击多次创建,根据bug:396 这里直接返回
            return;
        }
        g_Instance = GData.dataLoadManager.LoadUI<GYMWnd>("THSGUIEx/GYMWnd/GYMWnd");

        g_Instance.transform.parent = GData.m_MainPanel.transform;
        g_Instance.m_BackAction = backAction;

		
		g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
		g_Instance.m_MainScreenControll.m_BackEvent.Push ( g_Instance.OnBackBtn );
		
		
		//屏蔽对应控件
		if( MainScreenControll.g_Instance != null ){
			// Fixed indices into the main screen's control array are switched on or off while this
			// window is open.
			MainScreenControll.g_Instance.m_DisAbleObj[ 4 ].SetActive ( true );
			MainScreenControll.g_Instance.m_DisAbleObj[ 1 ].SetActive ( false );
			MainScreenControll.g_Instance.m_DisAbleObj[ 2 ].SetActive ( false );
			MainScreenControll.g_Instance.m_DisAbleObj[ 7 ].SetActive ( true );
			MainScreenControll.g_Instance.m_DisAbleObj[ 8 ].SetActive ( true );
		}
    }

    protected override void Start()
    {
        // Must run first, because the loop below reads m_TotalPage, which SetData computes.
        SetData();
        for (int i = 0; i < m_TotalPage; i++)
        {
            // Pages sit 1180 units apart: page 1 is at -440, page 2 at -1620 and page 3 at -2800.
            m_PosXs.Add(-440f - 1180f * i);
        }

        m_BackMainWndBtn.SetActive(false);
        m_BackBtn.SetActive(false);

        UIEventListener.Get(m_RightBtn).onClick = ClickRight;
        UIEventListener.Get(m_LeftBtn).onClick = ClickLeft;
        UIEventListener.Get(m_ResultClose).onClick = OnResultClose;
    }

    void Update()
    {
    }

    /// <summary>
    /// The window closes only when a back action was supplied; the callback runs before the object
    /// is destroyed.
    /// </summary>
    public void OnBackBtn(GameObject obj)
    {
        if (m_BackAction != null)
        {
            m_BackAction();
            Destroy(gameObject);
        }
    }

    public void OnResultClose(GameObject go)
    {
        m_Result.SetActive(false);
    }

    public void OnBackMainWnd(GameObject obj)
    {
        OnBackBtn(null);
        if (TownWnd.g_Instance != null)
        {
            TownWnd.g_Instance.Close(null);
        }
    }

    //右拨盘被转动
    public void ClickRight(GameObject go)
    {
        // The page counter advances before the position check below, so it can change even when no
        // slide starts.
        if (m_NowPage >= m_TotalPage) return;
        m_NowPage++;

        if (m_Grid.gameObject.transform.localPosition.x <= m_PosXs[m_NowPage - 1]) return;
        StartCoroutine(RunConveyor(m_PosXs[m_NowPage - 1], true));
    }

    //左拨盘被转动
    public void ClickLeft(GameObject go)
    {
        if (m_NowPage <= 1) return;
        m_NowPage--;

        if (m_Grid.gameObject.transform.localPosition.x >= m_PosXs[m_NowPage - 1]) return;
        StartCoroutine(RunConveyor(m_PosXs[m_NowPage - 1], false));
    }

    /// <summary>
    /// Moves 59 units per step and stops once the grid reaches or passes the target, so it can
    /// overshoot by less than one step. From -440 to -1620 takes exactly 20 steps. Forward steps
    /// wait 0.01 s and backward steps 0.005 s.
    /// </summary>
    IEnumerator RunConveyor(float vPosX, bool bRight)
    {
        //前进
        if (bRight)
        {
            while (vPosX < m_Grid.gameObject.transform.localPosition.x)
            {
                m_Grid.gameObject.transform.localPosition -= new Vector3(59, 0, 0);
                yield return new WaitForSeconds(0.01f);
            }
        }
        else//后退
        {
            while (vPosX > m_Grid.gameObject.transform.localPosition.x)
            {
                m_Grid.gameObject.transform.localPosition += new Vector3(59, 0, 0);
                yield return new WaitForSeconds(0.005f);
            }
        }
    }

    public void SetData()
    {
        //先销毁
        for (int i = 0; i < m_Grid.transform.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so DetachChildren below unparents the
            // old units at once. This keeps Reposition and later child lookups from seeing them.
            Destroy(m_Grid.transform.GetChild(i).gameObject);
        }
        m_Grid.transform.DetachChildren();

        //读取资源
        UnityEngine.Object _temp = Resources.Load("THSGUIEx/GYMWnd/GYMUnit");

        // The slot count comes from the row with the largest key in the gym table.
        uint _heroMax = _GAMEDATA_<uint, _GYM_>.GetData(_GAMEDATA_<uint, _GYM_>.GetMaxKey()).uHeroMax;

        //总页数
        m_TotalPage = _heroMax % 4 == 0 ? _heroMax / 4 : _heroMax / 4 + 1;

        DB_BUILD_DATA _dbBuild = GData.PlayerParams.m_BuildDataS.Values.ToList().Find(r => r.uBuildID == 1);
        int _level = 0;
        if (_dbBuild != null)
        {
            // lGetTime is read as DateTime ticks; until the server time passes it, the building
            // counts as one level lower.
            if (new System.DateTime(_dbBuild.lGetTime) > GData.ServerTime)
            {
                _level = _dbBuild.cLevel - 1;
            }
            else
            {
                _level = _dbBuild.cLevel;
            }
        }       
        m_WndTitle.text = _STRINGDATA_.GetString(4001) +" Lv." + _level;

        for (int i = 0; i < _heroMax; i++)
        {
            GYMUnit _unit = (Instantiate(_temp) as GameObject).GetComponent<GYMUnit>();

            _unit.transform.parent = m_Grid.transform;
            _unit.transform.localPosition = new Vector3(_unit.transform.localPosition.x, _unit.transform.localPosition.y, 0);

            // Slots with an index below the building level are open, so level 3 opens slots 1 to
            // 3. Gym data is keyed by the 1-based slot byte, and a missing key passes null to the
            // unit.
            if (i < _level)
            {
                _unit.SetOpenOrLock(false);

                DB_GYM_DATA _db = null;
                GData.PlayerParams.m_GYMDataS.TryGetValue(Convert.ToByte(i + 1), out _db);
                _unit.SetData(_db);
            }
            else
            {
                _unit.SetOpenOrLock(true);
                _unit.m_TopGlass.gameObject.SetActive(true);
                _unit.m_BottomGlass.gameObject.SetActive(true);
                _unit.m_MidGlass.gameObject.SetActive(true);
                // Locked slots show all three glass parts, with the middle one stretched to a
                // fixed height.
                _unit.m_MidGlass.height = 291;
            }
            // The unit's 1-based slot number, the same key used for the gym data lookup.
            _unit.m_Position = Convert.ToByte(i + 1);
            m_UnitS.Add(_unit);
        }

        m_Grid.Reposition();
    }

    //设置结算界面的值
    public void SetResult(M2C_FinishGYM data)
    {
        m_Result.SetActive(true);

        DB_HERO_DATA _heroDataBase = data.HeroData;
        _HERODATA_ _hero = _GAMEDATA_<uint, _HERODATA_>.GetData(_heroDataBase.heroID);
        if (_hero == null) return;

        m_NowSelectHero = _heroDataBase;

        m_HeroFrame.spriteName = GData.PlayerParams.GetHeroRankSprite(_heroDataBase.rank);
        m_HeroFrame.MakePixelPerfect();

        m_HeroName.text = _hero.pName;
        // At level 80 the target is the level-80 threshold itself rather than that of the next
        // level.
        if (_heroDataBase.level == 80)
        {
            m_HeroGetExp.text = ((int)_heroDataBase.exp).ToString() + "/" + ((int)(_EXPDATA_.g_HeroExp.GetExp(80))).ToString();
        }
        else
        {
            m_HeroGetExp.text = ((int)_heroDataBase.exp).ToString() + "/" + ((int)(_EXPDATA_.g_HeroExp.GetExp((byte)(_heroDataBase.level + 1)))).ToString();
        }

        // The shown level is derived from total exp, not from the stored level field.
        byte _oldLevel = _EXPDATA_.g_HeroExp.FindLevel(_heroDataBase.exp);
        int _maxLeverl = 0;
        // The cap is 10 levels per rank for ranks 1 to 6 and 0 otherwise, plus 5 per nExceed. Rank
        // 3 with nExceed 2 gives 40, and a higher exp-derived level is clamped to it.
        switch (_heroDataBase.rank)
        {
            case 1:
                _maxLeverl = 10;
                break;
            case 2:
                _maxLeverl = 20;
                break;
            case 3:
                _maxLeverl = 30;
                break;
            case 4:
                _maxLeverl = 40;
                break;

            case 5:
                _maxLeverl = 50;
                break;
            case 6:
                _maxLeverl = 60;
                break;
            default:
                break;
        }

        _maxLeverl += 5 * m_NowSelectHero.nExceed;
        if (_oldLevel > _maxLeverl) _oldLevel = Convert.ToByte(_maxLeverl);
        m_HeroLevel.text = "LV." + _oldLevel + "/" + _maxLeverl;
		
        // Maps the progress rate onto 20% to 100% of the bar: a rate of 0.5 gives 0.6. Both bars
        // start at the same fill.
        float _avg = 0.2f + 0.8f * _EXPDATA_.g_HeroExp.GetExpRate(_oldLevel, _heroDataBase.exp);
        m_OldExp.fillAmount = _avg;
        m_AddExp.fillAmount = _avg;

        string _str = "Data/MERC/face/" + _heroDataBase.heroID + "/face";
        if (!string.IsNullOrEmpty(_str))
        {
            // The icon comes from one fixed atlas, with the sprite named after the hero ID.
            m_HeroIcon.atlas = GData.dataLoadManager.LoadHeroAtlas(
                "Data/ICON/merc1/merc1",
                this.gameObject);
            m_HeroIcon.spriteName = _heroDataBase.heroID.ToString();
        }


        int[] _attrNews = new int[3];
        // The returned array is read as hp, attack and defence at indices 0, 1 and 2.
        _attrNews = GData.PlayerParams.GetHeroBaseAttr(_heroDataBase);
        m_NewHp.text = _attrNews[0].ToString();
        m_NewAtk.text = _attrNews[1].ToString();
        m_NewDef.text = _attrNews[2].ToString();
        
        //星级
        for (int i = 0; i < m_HeroStar.Length; i++)
        {
            // Star i is shown when rank - 1 >= i, so rank 3 lights stars 0 to 2.
            if (_heroDataBase.rank - 1 >= (byte)i)
            {
                m_HeroStar[i].SetActive(true);
            }
            else
            {
                m_HeroStar[i].SetActive(false);
            }
        }
        StartCoroutine(ShowDialogEffect());
    }

    public void TutorialClickGYMUnit()
    {
        // These tutorial hooks all act on the first slot and need SetData to have created at least
        // one unit.
        m_UnitS[0].TutorialClickSelf();
    }

    public void TutorialSendLVUp()
    {
        m_UnitS[0].m_TutorialGYMSelectHeroWnd.TutorialOnInfoBtn();
    }
    
    public void TutorialClickGYMSpeedUpLVUp()
    {
        m_UnitS[0].TutorialClickSpeedUp();
    }

    //面板弹出动画
    IEnumerator ShowDialogEffect()
    {
        // Starts at 0.1 scale and zero alpha, then adds 0.1 to both each frame. Alpha reaches 1
        // after about ten frames, when the scale is near 1.1, so it is snapped back to 1 at the
        // end.
        m_OtherObjs.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
        UIPanel _panel = m_OtherObjs.GetComponent<UIPanel>();
        _panel.alpha = 0.0f;
        while (_panel.alpha < 1f)
        {
            m_OtherObjs.transform.localScale += new Vector3(0.1f, 0.1f, 0);
            _panel.alpha += 0.1f;
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForEndOfFrame();
        m_OtherObjs.transform.localScale = new Vector3(1, 1, 1);
    }
}
