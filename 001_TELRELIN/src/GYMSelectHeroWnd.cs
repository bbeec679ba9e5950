/*
 * Lets the player pick one of their heroes to send to a training slot and previews what the
 * training would give. Start creates a sort control whose callback is Order, so each re-sort
 * rebuilds the hero grid. Order makes one HeroUnit per sorted hero and selects the first one.
 * Clicking a unit runs HeroClick and SetMainHeroInfo, which set m_NowSelectHero and fill in the
 * level, experience bars and stats before and after training. The info button runs OnInfoBtn,
 * which may ask for confirmation; it then reaches CheckGoGYM, which passes the hero to m_ClickOK
 * and closes the window.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.CommonFunction;
using TELRELIN.Network.Protocols.GameClient.GameServer;

public class GYMSelectHeroWnd : BaseWnd
{
    /// <summary>
    /// Signature of the callback the opener assigns to m_ClickOK; it receives the hero the player
    /// confirmed.
    /// </summary>
    public delegate void ClickOK(DB_HERO_DATA heroDBData);

    public UILabel m_NumLabel;

    public UISprite m_HeroIcon;
    public UILabel m_HeroName;
    public UILabel m_HeroLevel;
    public UILabel m_HeroGetExp;

    public UILabel m_OldAtk;
    public UILabel m_OldDef;
    public UILabel m_OldHp;
    public UILabel m_NewAtk;
    public UILabel m_NewDef;
    public UILabel m_NewHp;
    public UILabel m_NeedTime;
    public UISprite m_OldExp;
    public UISprite m_AddExp;

    public GameObject[] m_HeroStar = new GameObject[5];

    public UIGrid m_Grid;
    public UIScrollView m_ScrollView;

    public GameObject m_BackBtn;
    public GameObject m_InfoBtn;

    /// <summary>
    /// Heroes in the current sort order, replaced by each call to Order.
    /// </summary>
    List<DB_HERO_DATA> m_AllDBHero = new List<DB_HERO_DATA>();
    /// <summary>
    /// Grid entries built by Order, one for each distinct heroID in m_AllDBHero.
    /// </summary>
    protected List<HeroUnit> m_HeroUnitObjS = new List<HeroUnit>();

    /// <summary>
    /// Set only by SetMainHeroInfo; OnInfoBtn and CheckGoGYM act on it.
    /// </summary>
    protected DB_HERO_DATA m_NowSelectHero;

    public ClickOK m_ClickOK;

    private OrderObject m_OrderObject;

    protected override void Start()
    {
        m_BackBtn.SetActive(false);
        MainScreenControll.g_Instance.m_DisAbleObj[7].SetActive(true);
        MainScreenControll.g_Instance.m_DisAbleObj[8].SetActive(true);
        
        UIEventListener.Get(m_InfoBtn).onClick = new UIEventListener.VoidDelegate(OnInfoBtn);
       
        // The sort control must exist before Order runs, because Order reads its sort list and
        // m_Index. It calls Order again whenever the sort changes.
        m_OrderObject = OrderObject.Create(transform, new Vector3(490, 200, -30), 
            OrderObject.OrderType.Hero, new System.Action(Order));
        Order();
    }

    public void OnBackBtn(GameObject obj)
    {
        Destroy(gameObject);
    }

    public void OnInfoBtn(GameObject obj)
    {
        string str = string.Empty;
        // Collects every party number in which this hero is the only member. If any are found, a
        // message is shown and the hero is not sent.
        foreach (int item in m_NowSelectHero.acParty)
        {
            if (GData.PlayerParams.GetHerosByParty(item).Count == 1)
            {
                str += item + " ";
            }
        }
        if (!string.IsNullOrEmpty(str))
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(1011), string.Format(_STRINGDATA_.GetString(1088), str), null, null);
        }
        else
        {
            int initLV = 0;
            // The level cap is ten times the rank plus five per exceed step. For example, rank 3
            // with nExceed 2 gives 30 + 10 = 40. A rank outside 1 to 6 leaves the base at 0.
            switch (m_NowSelectHero.rank)
            {
                case 1:
                    initLV = 10;
                    break;
                case 2:
                    initLV = 20;
                    break;
                case 3:
                    initLV = 30;
                    break;
                case 4:
                    initLV = 40;
                    break;
                case 5:
                    initLV = 50;
                    break;
                case 6:
                    initLV = 60;
                    break;
            }
            int HeroMaxLV = initLV + 5 * m_NowSelectHero.nExceed;
      
            // The hero already holds the experience needed for the level above the cap. The
            // message has no yes callback, so nothing is sent.
            if (m_NowSelectHero.exp >= _EXPDATA_.g_HeroExp.GetExp(HeroMaxLV + 1))
            {
                CommonAskWnd.CreateCommonYesNoWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(4318), null, null, true);
                return;
            }

          
            int temp = 0;
            int.TryParse(m_HeroGetExp.text, out temp); //啟練所會得到經驗的值
            // The training experience shown in m_HeroGetExp would reach the cap. Training goes
            // ahead only if the player confirms.
            if (m_NowSelectHero.exp + temp >= _EXPDATA_.g_HeroExp.GetExp(HeroMaxLV + 1))
            {
                CommonAskWnd.CreateCommonYesNoWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(4317), CheckGoGYM, null, true);
                return;
            }          
          
            // The hero belongs to at least one party (a nonzero entry), so the player must confirm
            // first.
            if (m_NowSelectHero.acParty.ToList().Exists(r => r != 0))
            {
                CommonAskWnd.CreateCommonYesNoWnd(_STRINGDATA_.GetString(3006), _STRINGDATA_.GetString(4316), CheckGoGYM, null, true);
                return;
            }

          CheckGoGYM();
        }
    }

    /// <summary>
    /// Returns bool so it can serve as the yes callback of CreateCommonYesNoWnd. The window closes
    /// on every path.
    /// </summary>
    bool CheckGoGYM()
    {
        if (m_ClickOK != null && m_NowSelectHero != null && !new WholeHero(m_NowSelectHero).IsGYM())
        {
            m_ClickOK(m_NowSelectHero);
        }
        else if (new WholeHero(m_NowSelectHero).IsGYM())
        {
            MainScreenControll.g_Instance.m_BackEvent.Pop();
        }
        Destroy(gameObject);
       
        return true;//給預設值
    }

    void HeroClick(HeroUnit NowHero)
    {
        // Clears every highlight first; SetMainHeroInfo then highlights only the clicked unit.
        foreach (HeroUnit temp in m_HeroUnitObjS)
        {
            temp.m_Select.SetActive(false);
        }
        SetMainHeroInfo(NowHero);
    }

    public void SetMainHeroInfo(HeroUnit NowHero)
    {
        DB_HERO_DATA hero = NowHero.m_DBHeroData;

        _HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(hero.heroID);
        // If the hero has no static data, the method returns before changing the selection, so no
        // unit stays highlighted.
        if(heroData == null)
        {
            return;
        }

        m_NowSelectHero = hero;
        NowHero.m_Select.SetActive(true);
        m_HeroName.text = heroData.pName;

        // Training strength comes from building 1's level. While that building's time stamp is
        // still ahead of server time, the level below it is used.
        DB_BUILD_DATA tempBuildData = GData.PlayerParams.m_BuildDataS.Values.ToList().Find(r => r.uBuildID == 1);
        uint GymLV = 0;
        if (tempBuildData != null)
        {
            if (new DateTime(tempBuildData.lGetTime) > GData.ServerTime)
            {//升級中
                GymLV = Convert.ToUInt32(tempBuildData.cLevel - 1);
            }
            else
            {
                GymLV = Convert.ToUInt32(tempBuildData.cLevel);
            }
        }

        _GYM_ gymData = _GAMEDATA_<uint, _GYM_>.GetData(GymLV);

        m_HeroGetExp.text = "+" + gymData.uExpAdd.ToString();

        int initLV = 0;
        switch(hero.rank)
        {
            case 1:
                initLV = 10;
                break;
            case 2:
                initLV = 20;
                break;
            case 3:
                initLV = 30;
                break;
            case 4:
                initLV = 40;
                break;
            case 5:
                initLV = 50;
                break;
            case 6:
                initLV = 60;
                break;
        }

        // Shown as current level over cap. For example, level 25 at rank 3 with nExceed 2 reads
        // "LV.25/40".
        m_HeroLevel.text = "LV." + hero.level.ToString() + "/" + (initLV + 5 * hero.nExceed).ToString();

        //exp
        float preRate = 0.2f + 0.8f * _EXPDATA_.g_HeroExp.GetExpRate(hero.level, hero.exp);
        // Each bar maps progress to the range 0.2 to 1.0, so an empty bar still shows a fifth. A
        // rate of 0.5 gives a fill of 0.6. The second bar shows progress after adding the training
        // experience.
        m_OldExp.fillAmount = preRate;
        m_AddExp.fillAmount = 0.2f + 0.8f * _EXPDATA_.g_HeroExp.GetExpRate(hero.level, gymData.uExpAdd + hero.exp);

        string spriteName = "Data/MERC/face/" + hero.heroID + "/face";
        if (!string.IsNullOrEmpty(spriteName))
        {
            m_HeroIcon.atlas = GData.dataLoadManager.LoadHeroAtlas("Data/ICON/merc1/merc1", gameObject);
            m_HeroIcon.spriteName = hero.heroID.ToString();
        }

        

        int[] attri = new int[3];
        // The returned array is read as HP, attack, defence, in that order.
        attri = GData.PlayerParams.GetHeroBaseAttr(hero);
        m_OldHp.text = attri[0].ToString();
        m_OldAtk.text = attri[1].ToString();
        m_OldDef.text = attri[2].ToString();

        // The level the hero would reach after training, limited to the same rank and exceed cap.
        // For example, a found level of 43 with a cap of 40 becomes 40.
        byte newLV = _EXPDATA_.g_HeroExp.FindLevel(hero.exp + gymData.uExpAdd);
        initLV = 0;
        switch(hero.rank)
        {
            case 1:
                initLV = 10;
                break;
            case 2:
                initLV = 20;
                break;
            case 3:
                initLV = 30;
                break;
            case 4:
                initLV = 40;
                break;
            case 5:
                initLV = 50;
                break;
            case 6:
                initLV = 60;
                break;
        }
        if (newLV > initLV + 5 * hero.nExceed)
        {
            newLV = Convert.ToByte(initLV + 5 * hero.nExceed);
        }

        // A temporary record holding only id, rank and the projected level, used to compute the
        // stats after training.
        DB_HERO_DATA afterDB = new DB_HERO_DATA();
        afterDB.heroID = hero.heroID;
        afterDB.rank = hero.rank;
        afterDB.level = newLV;
        attri = new int[3];
        attri = GData.PlayerParams.GetHeroBaseAttr(afterDB);
        m_NewHp.text = attri[0].ToString();
        m_NewAtk.text = attri[1].ToString();
        m_NewDef.text = attri[2].ToString();

        for (int i = 0; i < m_HeroStar.Length; i++) //星等
        {
            // Stars with index below rank are shown. Rank 3 shows stars 0, 1 and 2 and hides the
            // rest.
            if (hero.rank - 1 >= i)
            {
                m_HeroStar[i].SetActive(true);
            }
            else
            {
                m_HeroStar[i].SetActive(false);
            }
        }

        m_NeedTime.text = (gymData.uTimeAdd).ToString() + _STRINGDATA_.GetString(4201);
    }

    public void Order()
    {
        // Clears the old units before rebuilding. m_HeroUnitObjS is destroyed immediately so the
        // grid repositions without the old children.
        HeroUnit[] TempHeroUnit = m_Grid.GetComponents<HeroUnit>();
        foreach (HeroUnit temp in TempHeroUnit)
        {
            Destroy(temp.gameObject);
        }

        foreach (HeroUnit temp in m_HeroUnitObjS)
        {
            if (temp != null)
            {
                DestroyImmediate(temp.gameObject);
            }
        }
        m_HeroUnitObjS.Clear();
        m_AllDBHero.Clear();

        m_AllDBHero = m_OrderObject.GetHeroOrderList(GData.PlayerParams.m_Heros.Values.ToList());

        foreach (DB_HERO_DATA temp in m_AllDBHero)
        {
            DB_HERO_DATA tempDBHero = temp;
            // A hero whose heroID already has a unit gets no second one.
            HeroUnit unit = m_HeroUnitObjS.FirstOrDefault(x => x.m_DBHeroData.heroID == tempDBHero.heroID);
            if (unit != null)
            {

            }
            else
            {
                HeroUnit heroUnit = HeroUnit.Create(m_Grid.transform);
                heroUnit.SetData(tempDBHero, true);
                heroUnit.m_ClickFunc += HeroClick;
                heroUnit.m_HeroInfo.SetActive(false); //隱藏
                heroUnit.m_Mark.SetActive(false); 
                heroUnit.HeroJobSprite(tempDBHero); //職業圖片
                heroUnit.OrderLabel((OrderObject.HeroOrderType)m_OrderObject.m_Index); //主要數值
                // Sizes the click area to a full grid cell so the whole cell responds to taps.
                heroUnit.GetComponent<BoxCollider>().size = new Vector3(m_Grid.cellWidth,m_Grid.cellHeight, 1);

                m_HeroUnitObjS.Add(heroUnit); 
            }
        }
        m_Grid.repositionNow = true;
        m_ScrollView.ResetPosition();
       
        // Shows owned heroes over the hero limit.
        m_NumLabel.text = GData.PlayerParams.m_Heros.Values.Count.ToString() + "/" + GData.PlayerParams.GetHeroLimit();

        if (m_HeroUnitObjS.Count > 0)
        {
            SetMainHeroInfo(m_HeroUnitObjS[0]);
        }
    }

    #region Tutorial
    /// <summary>
    /// Sends the selected hero to the callback and closes, skipping every check OnInfoBtn makes.
    /// </summary>
    public void TutorialOnInfoBtn()
    {       
        m_ClickOK(m_NowSelectHero);
        Destroy(gameObject);
    }
    #endregion
}
