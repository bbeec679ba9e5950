/*
 * Runs the shop window where the player spends points or reputation to draw heroes or equipment.
 * SetData finds the player's activities that are active at server time, fills a hero pool and an
 * equipment pool for each currency from them, builds the tab buttons and selects the first tab.
 * Selecting a tab goes through OnClickShopPageObj to ChangeSellType, which sets m_SellType. That
 * value then decides which pool the three-second carousel shows, which icons and prices appear,
 * and which draw request the two lottery buttons send after a yes/no confirmation. The server's
 * M2C_DrawCard or M2C_DrawEquip reply hands the results to a result window and destroys this one.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;

#endregion

/// <summary>
///     商店
/// </summary>
public class ShopWnd : BaseWnd
{
    #region Shop tyep.

    /// <summary>
    /// Tab kinds for the shop; m_SellType holds the current one, and every switch in this class
    /// branches on it. The first four values are in the same order as the four fixed tabs built in
    /// MakeShopPageObj. The two Special values get a tab only when their activity is active.
    /// </summary>
    public enum Shoptype : byte
    {
        HeroByPoint,
        EquipByPoint,
        HeroByReputation,
        EquipByReputation,
        HeroBySpecial,
        EquipBySpecial,
    }

    #endregion

    [HideInInspector] public GameObject m_LastWnd;
    public GameObject m_ActivityCoin;

    public UISprite m_ActivityIcon;

    public UISprite m_ActivityCoinIcon;

    public UILabel m_ActivityNum;
    public UILabel m_ActivityTitle;

    #region

    /// <summary>
    /// Activity records chosen in SetData, one per pool. Each is null when no active activity of
    /// that type exists. A null record, or a target of 0, makes ChangeSellType use the "0000"
    /// activity icon, and a null special record means MakeShopPageObj adds no tab for it.
    /// </summary>
    public DB_ACTIVITY_DATA m_DrawHeroByPointActivityData;
    public DB_ACTIVITY_DATA m_DrawEquipByPointActivityData;

    public DB_ACTIVITY_DATA m_DrawHeroByReputationActivityData;
    public DB_ACTIVITY_DATA m_DrawEquipByReputationActivityData;

    public DB_ACTIVITY_DATA m_DrawHeroBySpecialActivityData;
    public DB_ACTIVITY_DATA m_DrawEquipBySpecialActivityData;

    /// <summary>
    /// Tab alert marks, set in CheckNewDrawActivityData. Entries 0 and 1 follow IsCanDraw(false)
    /// and entries 2 and 3 follow IsCanDraw(true), so the array needs at least four entries.
    /// </summary>
    public UISprite[] m_ExclamationMarkSprites;

    #endregion

    public UISprite m_TitleIcon;

    //抽取按钮货币表示
    public UISprite m_CoinSpriteOne;
    public UISprite m_CoinSpriteTen;

    public UILabel m_CoinOneLabel;
    public UILabel m_CoinTenLabel;

    //推荐用左边区域
    public GameObject m_Left;
    public GameObject m_Basic;
    public GameObject m_Rank;

    public UISprite m_BasicBG;
    public UISprite m_HPSprite;

    public GameObject m_PhotoObj;

    public UISprite m_Photo;
    public GameObject m_SDIcon;
    public UISprite m_SDIconSprite;

    public UILabel m_HPLabel;
    public UILabel m_ATKLabel;
    public UILabel m_DEFLabel;

    /// <summary>
    /// Stars on the recommendation panel. Star i is shown when i is below the displayed rank, and
    /// both recommendation paths use rank 5, so the first five stars are lit and any further stars
    /// are hidden.
    /// </summary>
    public UISprite[] m_RankStar;

    public UILabel m_RecommedObjName;

    public GameObject m_PagePointObj;

    public UIGrid m_PagePointGrid;

    /// <summary>
    /// Carousel page dots. SwapActivityRecommed reads indices 0 to 5 directly, so this array must
    /// hold at least six sprites or that method throws on every tick.
    /// </summary>
    public UISprite[] m_PagePoint;

    public UISprite m_Attackange;
    public UILabel m_AttackangeLabel;
    public UIGrid m_PageGrid;
    public GameObject m_LotteryOne;
    public GameObject m_LotteryTen;
    public GameObject m_ProbabilityBtn;
    public GameObject m_NoteBtn;
    public GameObject m_StorePointBtn;

    //SelectWnd
    public GameObject m_SelectChargeTypeWnd;
    public GameObject m_BlackBG;
    public GameObject m_ChargeBtn;

    //扩展背包
    public GameObject m_BuyHeroLimitBtn;
    public GameObject m_BuyEquipLimitBtn;

    //购买体力
    public GameObject m_APBtn;

    //回退按钮
    public GameObject m_BackBtn;

    //图集
    private UIAtlas m_ShopUI;
    private UIAtlas m_Atlas1;
    //其他
    private List<ShopPageObj> PageObjList = new List<ShopPageObj>();

    /// <summary>
    /// Position in the current pool of the item the next carousel tick shows. SwapActivityRecommed
    /// advances it after each display and wraps it to 0 after the last entry, and ChangeSellType
    /// resets it to 0.
    /// </summary>
    private int m_RecommedIndex;

    //出售类型
    [HideInInspector] public Shoptype m_SellType;

    //模型
    [HideInInspector] public HeroEquipAttach m_HeroEquipAttachObj;
    /// <summary>
    /// The one live shop window. Create destroys any previous instance before it loads a new one,
    /// and Open and Resume build a window only when this is null.
    /// </summary>
    public static ShopWnd g_Instance = null;

    //商品的ID
    private List<int> herosID = new List<int>();
    private List<int> equipsID = new List<int>();
    private List<int> FriendherosID = new List<int>();
    private List<int> FriendequipsID = new List<int>();

    //其他
    private TweenPosition m_TweenBasic;
    /// <summary>
    /// Tweens from the last recommendation. They are kept so that the next recommendation can play
    /// them in reverse before it snaps the panels back to their start position.
    /// </summary>
    private TweenPosition m_TweenRank;

    #region Init.

    /// <summary>
    /// Pools for the two Special tabs. Like the four other ID lists, SetData replaces them with the
    /// GetActivityParameterList result for the matching activity record, which may be null.
    /// </summary>
    private List<int> m_SpecialHeroIDList = new List<int>();
    private List<int> m_SpecialEquipIDList = new List<int>();

    private void Start()
    {
        // Starts the shop background music as a coroutine owned by this component, passing true as
        // its second argument.
        StartCoroutine(GData.SetBackgroundMusic("06", true));
    }

    //界面创建初始化
    public static ShopWnd Create()
    {
        // Destroying the old instance first keeps two shop windows from both listening for clicks
        // and draw replies.
        if (g_Instance != null)
        {
            Destroy(g_Instance.gameObject);
        }

        //在此检测是否有引导
        if (TutorialWnd.g_Instance == null)
        {
            // Starts the lottery tutorial only when no tutorial window is already open, so this
            // does not stack on a running tutorial.
            TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.LOTTERY));
        }


        g_Instance = GData.dataLoadManager.LoadUI<ShopWnd>("THSGUIEx/ShopWnd/ShopWnd");
        g_Instance.transform.parent = MainScreenControll.g_Instance.transform;
        g_Instance.gameObject.transform.localPosition = Vector3.zero;

        // m_MainScreenControll must be set here, because ClickNote and both draw-reply handlers
        // use this field and not the static instance.
        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        // Pushes OnBackBtn onto the main screen's back-event stack, so the main screen's back
        // handling closes the shop through Back and Destroy.
        g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);

        // SetData runs last, after the window is parented and positioned, because it builds the
        // child tab objects and starts the carousel timer.
        g_Instance.SetData();

        return g_Instance;
    }

    public override void Open()
    {
        // When no window exists, one is built; otherwise a hidden window is turned back on. Both
        // paths clear the main screen lock.
        if (g_Instance == null)
        {
            Create();
        }
        else if (g_Instance != null)
        {
            if (g_Instance.gameObject.activeInHierarchy == false)
                g_Instance.gameObject.SetActive(true);
        }

        MainScreenControll.g_Lock = false;
    }

    public override void Resume()
    {
        // Does the same as Open: builds the window if none exists, otherwise reactivates it, then
        // clears the main screen lock.
        if (g_Instance == null)
        {
            Create();
        }
        else if (g_Instance != null)
        {
            if (g_Instance.gameObject.activeInHierarchy == false)
                g_Instance.gameObject.SetActive(true);
        }

        MainScreenControll.g_Lock = false;
    }

    /// <summary>
    /// Order matters here. The atlases load first because tab and carousel code assigns m_ShopUI
    /// and m_Atlas1. The activity records are filled before MakeShopPageObj, since the special tabs
    /// exist only for records that are not null. The first tab is selected before the timer is
    /// reset, and the button handlers are bound last.
    /// </summary>
    public void SetData()
    {
        //加载图集资源
        m_ShopUI = GData.dataLoadManager.LoadAtlas("Atlas/ShopUI/ShopUI");
        m_Atlas1 = GData.dataLoadManager.LoadAtlas("Atlas/Atlas1");

        //过滤出卡池相关的卡池，并获取其中活动时间内的卡池活动

        var activityDatas =
            from data in GData.PlayerParams.m_Activities
            where data.IsActive(GData.ServerTime)
            select data;


        //获取卡池list

        #region

        //抽英雄通过将领印
        m_DrawHeroByPointActivityData = activityDatas.FirstOrDefault(data => data.type == 21);

        // activityDatas is a deferred LINQ query, so each FirstOrDefault runs the IsActive filter
        // again. Each pool takes the first active activity with its type code: 21, 22, 23, 24, 32
        // and 33. When two active activities share a code, only the one earlier in m_Activities is
        // used.
        herosID = GData.PlayerParams.GetActivityParameterList(m_DrawHeroByPointActivityData);
        //抽装备通过将领印
        m_DrawEquipByPointActivityData = activityDatas.FirstOrDefault(data => data.type == 22);

        equipsID = GData.PlayerParams.GetActivityParameterList(m_DrawEquipByPointActivityData);
        //抽英雄通过友情点
        m_DrawHeroByReputationActivityData = activityDatas.FirstOrDefault(data => data.type == 23);

        FriendherosID = GData.PlayerParams.GetActivityParameterList(m_DrawHeroByReputationActivityData);
        //抽装备通过友情点
        m_DrawEquipByReputationActivityData = activityDatas.FirstOrDefault(data => data.type == 24);

        FriendequipsID = GData.PlayerParams.GetActivityParameterList(m_DrawEquipByReputationActivityData);
        //抢购英雄
        m_DrawHeroBySpecialActivityData = activityDatas.FirstOrDefault(data => data.type == 32);

        m_SpecialHeroIDList = GData.PlayerParams.GetActivityParameterList(m_DrawHeroBySpecialActivityData);
        //抢购装备
        m_DrawEquipBySpecialActivityData = activityDatas.FirstOrDefault(data => data.type == 33);

        m_SpecialEquipIDList = GData.PlayerParams.GetActivityParameterList(m_DrawEquipBySpecialActivityData);

        #endregion

        //显示，首次一定为抽英雄通过将领印
        m_ActivityTitle.text = string.Empty;
        // The activity-coin panel starts hidden. ChangeSellType shows it only on the two
        // reputation tabs, where it holds the friend-point balance.
        m_ActivityCoin.SetActive(false);

        MakeShopPageObj();
        // Selecting the first tab runs ChangeSellType(HeroByPoint). That call stops coroutines,
        // resets the index and schedules Swap. The list always holds the four fixed tabs, so this
        // element is never null.
        OnClickShopPageObj(PageObjList.ElementAtOrDefault(0));

        // Sets the index to 0 again. The Swap scheduled by ChangeSellType has not run yet, so the
        // first tick still shows the first pool entry.
        m_RecommedIndex = 0;

        //开启协程，进行轮播
        CancelInvoke();
        // CancelInvoke removes the Swap timer that ChangeSellType just scheduled, so only one
        // timer runs. The new timer first fires after 0.001 s and then every 3 s.
        InvokeRepeating("Swap", 0.001f, 3f);

        //充值方式
        UIEventListener.Get(m_StorePointBtn).onClick = delegate(GameObject x)
        {
            // The store-point button only opens the charge-type selector. ChargeWnd is created
            // only from m_ChargeBtn inside it.
            m_SelectChargeTypeWnd.SetActive(true);
            return;
        };
        UIEventListener.Get(m_BlackBG).onClick = delegate(GameObject x)
        {
            m_SelectChargeTypeWnd.SetActive(false);
            return;
        };
        // m_BackBtn only hides the charge-type selector. Leaving the shop itself goes through
        // OnBackBtn on the main screen's back stack.
        UIEventListener.Get(m_BackBtn).onClick = delegate(GameObject x)
        {
            m_SelectChargeTypeWnd.SetActive(false);
            return;
        };
        UIEventListener.Get(m_ChargeBtn).onClick = delegate(GameObject x)
        {
            ChargeWnd.CreateChargeWnd();
            return;
        };
        UIEventListener.Get(m_BuyHeroLimitBtn).onClick = delegate(GameObject button) { OnBuyHeroLimitButtonClick(); };
        UIEventListener.Get(m_BuyEquipLimitBtn).onClick = delegate(GameObject button) { OnBuyEquipLimitButtonClick(); };
        UIEventListener.Get(m_APBtn).onClick = delegate(GameObject button)
        {
            GData.PlayAudioClip("002");
            // Does nothing when AP is already at its limit. Otherwise the paid plus free points
            // are compared with the refill price. For example, with 30 paid, 10 free and a price
            // of 50, the sum 40 is short and only a notice appears. With enough points, the yes
            // button calls EnegyResume.
            if (GData.PlayerParams.m_AP < GData.PlayerParams.GetEnergyLimit())
            {
                if (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() <
                    _PRICEDATA_.GetEnergyResume())
                {
                    CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(339).pString);
                }
                else
                {
                    string context = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(509).pString, _PRICEDATA_.GetEnergyResume());
                    CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString, context, this.EnegyResume);
                }
            }
        };
        //说明书
        UIEventListener.Get(m_NoteBtn).onClick = delegate(GameObject x) { ClickNote(); };

        //左侧 推荐
        UIEventListener.Get(m_Left).onClick = delegate(GameObject x) { StartCoroutine("WaitClick"); };
        
        // Attaches the summon effect under the left recommendation area at z -5, so it moves with
        // that area.
        GData.CreateEffectObject("Data/par/Sys_effect/sys_shop_summon", m_Left.transform, 0f, new Vector3(0, 0, -5));

        // The activity icon gets its atlas once here. ChangeSellType only changes its sprite name,
        // to the activity target or "0000".
        m_ActivityIcon.atlas = GData.dataLoadManager.LoadAtlas("Atlas/ShopActivityUI/ShopActivity");

        // The probability button sends a request matched to the current tab, then opens the
        // Probability window.
        UIEventListener.Get(m_ProbabilityBtn).onClick = delegate { SendGetDrawProbability(); };
    }

    private bool EnegyResume()
    {
        // Only posts the energy-resume request. AP is not changed locally here, and the method
        // returns true to the confirmation window.
        C2M_EnergyResume _packet = new C2M_EnergyResume();
        MainScreenControll.g_Instance.PostPacket(_packet);
        return true;
    }

    #endregion

    #region Page Make.

    private void MakePagePoint(List<int> dataList)
    {
        // Lays out the carousel dots for a pool. An empty pool still shows dot 0, centred at x 0.
        // Otherwise one dot is shown for each entry, up to the number of sprites, and the row is
        // shifted left by 12 for each extra entry.
        Vector3 temp_Pos = m_PagePointObj.transform.localPosition;
        if (dataList.Count == 0)
        {
            foreach (UISprite item in m_PagePoint)
            {
                item.gameObject.SetActive(false);
            }
            m_PagePoint[0].gameObject.SetActive(true);
            m_PagePointObj.transform.localPosition = new Vector3(0, temp_Pos.y, temp_Pos.z);
            return;
        }

        for (int i = 0; i < m_PagePoint.Length; i++)
        {
            //1
            //1 2
            //1 2 3
            //1 2 3 4 5 6
            if (i < dataList.Count)
            {
                m_PagePoint[i].gameObject.SetActive(true);

                //绑定事件
                UIEventListener.Get(m_PagePoint[i].gameObject).onClick = SwapActivityRecommed;
            }
            else
            {
                m_PagePoint[i].gameObject.SetActive(false);
            }
        }

        m_PagePointGrid.repositionNow = true;
        // Centres the visible dots. For example, a pool of 3 gives x = -12 × 2 = -24. The offset
        // uses the pool count even when it is larger than the number of dot sprites.
        m_PagePointObj.transform.localPosition = new Vector3(-12 * (dataList.Count - 1), temp_Pos.y, temp_Pos.z);
    }

    #endregion

    #region Recommed Set.

    private void Swap()
    {
        // Called by name through InvokeRepeating. A null sender matches no dot, so the carousel
        // shows whatever index the last tick advanced to.
        SwapActivityRecommed(null);
    }

    private IEnumerator WaitClick()
    {
        // A click on the left area shows the next entry at once. The timer is then restarted with
        // a full 3 s delay, so an automatic swap does not follow right after the click. This
        // coroutine is started by name, so StopAllCoroutines in ChangeSellType also stops it.
        SwapActivityRecommed(m_Left);
        CancelInvoke();
        InvokeRepeating("Swap", 3f, 3f);
        yield return new WaitForSeconds(1.8f);

        yield break;
    }

    private void SwapActivityRecommed(GameObject obj)
    {
        //设定推荐页
        if (obj == m_PagePoint[0].gameObject)
        {
            m_RecommedIndex = 0;
        }
        if (obj == m_PagePoint[1].gameObject)
        {
            m_RecommedIndex = 1;
        }
        if (obj == m_PagePoint[2].gameObject)
        {
            m_RecommedIndex = 2;
        }
        if (obj == m_PagePoint[3].gameObject)
        {
            m_RecommedIndex = 3;
        }
        if (obj == m_PagePoint[4].gameObject)
        {
            m_RecommedIndex = 4;
        }
        if (obj == m_PagePoint[5].gameObject)
        {
            m_RecommedIndex = 5;
        }

        // The dot for the entry about to be shown is highlighted before the list lookup, so it
        // changes even when the lookup below returns early.
        ChangePagePoint(m_RecommedIndex);

        //只有一页时切换
        int tempCountSub = 0;

        switch (m_SellType)
        {
            case Shoptype.HeroByPoint:
            case Shoptype.HeroByReputation:
            case Shoptype.HeroBySpecial:
                List<int> heroIDList = new List<int>();

                switch (m_SellType)
                {
                    case Shoptype.HeroByPoint:
                        heroIDList = herosID;
                        break;
                    case Shoptype.HeroByReputation:
                        heroIDList = FriendherosID;
                        break;
                    case Shoptype.HeroBySpecial:
                        heroIDList = m_SpecialHeroIDList;
                        break;
                }

                // ElementAtOrDefault gives 0 when the index is past the end or the pool is empty,
                // and that 0 is cast to uint as the table key.
                _HERODATA_ hero = _GAMEDATA_<uint, _HERODATA_>.GetData((uint) heroIDList.ElementAtOrDefault(m_RecommedIndex));

                if (hero == null)
                {
                    // Returning here skips the advance at the end, so the next tick tries the same
                    // index again and no recommendation animation starts.
                    return; //Nobody
                }

                StartCoroutine(RecommedHero(hero));
                // Keeps the last valid index of the pool for the wrap check below.
                tempCountSub = heroIDList.Count - 1;
                break;
            case Shoptype.EquipByPoint:
            case Shoptype.EquipByReputation:
            case Shoptype.EquipBySpecial:
                List<int> equipIDList = new List<int>();

                switch (m_SellType)
                {
                    case Shoptype.EquipByPoint:
                        equipIDList = equipsID;
                        break;
                    case Shoptype.EquipByReputation:
                        equipIDList = FriendequipsID;
                        break;
                    case Shoptype.EquipBySpecial:
                        equipIDList = m_SpecialEquipIDList;
                        break;
                }

                _EQUIPDATA_ equip = _GAMEDATA_<uint, _EQUIPDATA_>.GetData((uint) equipIDList.ElementAtOrDefault(m_RecommedIndex));

                if (equip == null)
                {
                    return; //Nobody
                }

                StartCoroutine(RecommedEquip(equip));
                tempCountSub = equipIDList.Count - 1;
                break;
        }

        // Wraps after the last entry. For a pool of 3, tempCountSub is 2, so the ticks show 0, 1,
        // 2, 0 and so on. For a pool of 1, tempCountSub is 0, so the index stays at 0.
        if (m_RecommedIndex >= tempCountSub)
        {
            m_RecommedIndex = 0;
        }
        else
        {
            m_RecommedIndex++;
        }
    }

    /// <summary>
    /// Resets the panel, then plays a staged entrance lasting about 1.2 s, shorter than the 3 s
    /// carousel period. The old model is removed, the old tweens are played in reverse, and the
    /// stat panels are hidden at x 113. A null hero shows a placeholder picture; a real hero gets
    /// its face, model, stats and sliding panels.
    /// </summary>
    private IEnumerator RecommedHero(_HERODATA_ hero = null)
    {
        //更换Photo
        if (m_HeroEquipAttachObj != null)
        {
            Destroy(m_HeroEquipAttachObj.gameObject);
        }

        m_SDIconSprite.gameObject.SetActive(false);

        //反向动画
        if (m_TweenBasic != null)
        {
            m_TweenBasic.Play(false);
        }
        if (m_TweenRank != null)
        {
            m_TweenRank.Play(false);
        }

        //位置设定
        m_Basic.transform.localPosition = new Vector3(113, -74, -15);
        m_Rank.transform.localPosition = new Vector3(113, -170, -15);
        m_Basic.SetActive(false);
        m_Rank.SetActive(false);
        m_SDIcon.SetActive(false);

        //长度调节
        m_BasicBG.height = 112;
        // Hero layout: a shorter stat background of height 112, an HP icon from Atlas1, and the
        // attack-range row hidden, because only equipment shows range.
        m_HPSprite.atlas = m_Atlas1;
        m_HPSprite.spriteName = "0399";

        m_Attackange.gameObject.SetActive(false);
        m_AttackangeLabel.gameObject.SetActive(false);

        m_Photo.gameObject.SetActive(true);

        if (hero == null)
        {
            // Placeholder path: the static SD icon sprite stands in for a model, and the picture
            // comes from the shop atlas at the centre.
            m_SDIconSprite.gameObject.SetActive(true);

            m_Photo.atlas = m_ShopUI;
            m_Photo.spriteName = "0235";
            m_Photo.MakePixelPerfect();
            m_Photo.gameObject.transform.localPosition = Vector3.zero;
        }
        else
        {
            // The picture starts fully transparent so that the TweenAlpha below fades it in over
            // 0.5 s instead of popping in.
            m_Photo.alpha = 0f;
            // The face atlas path is built from the hero id, and the sprite "large-1" is taken
            // from it.
            string atlasPath = "Data/MERC/face/" + hero.id + "/face";
            m_Photo.atlas = GData.dataLoadManager.LoadAtlas(atlasPath);
            m_Photo.spriteName = "large-1";
            m_Photo.MakePixelPerfect();
            m_Photo.gameObject.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            m_Photo.gameObject.transform.localPosition = Vector3.zero;

            // The SD model is built right away; its holder m_SDIcon stays hidden until the last
            // stage below.
            MakeHeroSD(hero);
            TweenAlpha.Begin(m_Photo.gameObject, 0.5f, 1f);
            yield return new WaitForSeconds(0.4f);
            // Stats are computed for a standard copy at level 1 and rank 5, not for any hero the
            // player owns. Entries 0, 1 and 2 of the result fill the HP, ATK and DEF labels.
            DB_HERO_DATA heroStandardData = new DB_HERO_DATA();
            heroStandardData.heroID = hero.id;
            heroStandardData.level = 1;
            heroStandardData.rank = 5;
            int[] attrValue = GData.PlayerParams.GetHeroBaseAttr(heroStandardData);

            m_RecommedObjName.text = hero.pName;
            m_HPLabel.text = attrValue [0].ToString();
            m_ATKLabel.text = attrValue [1].ToString();
            m_DEFLabel.text = attrValue [2].ToString();

            for (int i2 = 0; i2 < m_RankStar.Length; i2++)
            {
                if (i2 < heroStandardData.rank)
                {
                    m_RankStar [i2].gameObject.SetActive(true);
                }
                else
                {
                    m_RankStar [i2].gameObject.SetActive(false);
                }
            }

            m_Basic.SetActive(true);
            // The basic panel slides from x 113 to -74 in 0.4 s. The rank panel then does the
            // same, and the model is shown after it.
            m_TweenBasic = TweenPosition.Begin(m_Basic, 0.4f, new Vector3(-74, -74, -15));
            yield return new WaitForSeconds(0.4f);
            m_Rank.SetActive(true);
            m_TweenRank = TweenPosition.Begin(m_Rank, 0.4f, new Vector3(-74, -170, -15));
            yield return new WaitForSeconds(0.4f);
            m_SDIcon.SetActive(true);
        }
    }

    /// <summary>
    /// Equipment version of the recommendation. It uses a taller background of height 150, shows
    /// the attack-range row, and places the picture higher at y 96 or 100. There is only one wait
    /// stage, so the rank panel starts sliding 0.4 s after the basic panel and the SD icon stays
    /// hidden.
    /// </summary>
    private IEnumerator RecommedEquip(_EQUIPDATA_ equip = null)
    {
        //更换Photo
        if (m_HeroEquipAttachObj != null)
        {
            Destroy(m_HeroEquipAttachObj.gameObject);
        }

        m_SDIconSprite.gameObject.SetActive(false);

        //反向动画
        if (m_TweenBasic != null)
        {
            m_TweenBasic.Play(false);
        }
        if (m_TweenRank != null)
        {
            m_TweenRank.Play(false);
        }

        //位置设定
        m_Basic.transform.localPosition = new Vector3(113, -74, -15);
        m_Rank.transform.localPosition = new Vector3(113, -170, -15);
        m_Basic.SetActive(false);
        m_Rank.SetActive(false);
        m_SDIcon.SetActive(false);

        //长度调节
        m_BasicBG.height = 150;
        m_HPSprite.atlas = m_Atlas1;
        m_HPSprite.spriteName = "0402";

        m_Attackange.gameObject.SetActive(true);
        m_AttackangeLabel.gameObject.SetActive(true);

        if (equip == null)
        {
            m_Photo.gameObject.SetActive(true);

            m_Photo.atlas = m_ShopUI;
            m_Photo.spriteName = "0236";
            m_Photo.MakePixelPerfect();
            m_Photo.gameObject.transform.localPosition = new Vector3(0f, 96f, 0f);
        }
        else
        {
            // Fades the item picture in over 1 s from transparent. The sprite comes from the
            // item's own atlas path plus "/equip" and its sprite name.
            m_Photo.alpha = 0f;

            m_Photo.atlas = GData.dataLoadManager.LoadAtlas(equip.pFaceAtlas + "/equip");
            m_Photo.spriteName = equip.pSprite;
            m_Photo.MakePixelPerfect();
            m_Photo.gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
            m_Photo.gameObject.transform.localPosition = new Vector3(0f, 100f, 0f);

            //动画表现与数值
            TweenAlpha.Begin(m_Photo.gameObject, 1, 1f);

            // Computes stats for a standard copy at level 1 and rank 5. The HP label is reused to
            // show attack speed, entries 0 and 1 fill ATK and DEF, and the range goes in its own
            // label.
            DB_EQUIP_DATA equipStandardData = new DB_EQUIP_DATA();
            equipStandardData.uEquipID = equip.id;
            equipStandardData.cLevel = 1;
            equipStandardData.cRank = 5;
            int[] attrValue = GData.PlayerParams.GetEquipAttr(equipStandardData);

            m_RecommedObjName.text = equip.pName;
            m_HPLabel.text = equip.fAttackSpeed.ToString();
            m_ATKLabel.text = attrValue [0].ToString();
            m_DEFLabel.text = attrValue [1].ToString();
            m_AttackangeLabel.text = equip.iAttackRange.ToString();

            for (int i2 = 0; i2 < m_RankStar.Length; i2++)
            {
                if (i2 < equipStandardData.cRank)
                {
                    m_RankStar [i2].gameObject.SetActive(true);
                }
                else
                {
                    m_RankStar [i2].gameObject.SetActive(false);
                }
            }

            m_Basic.SetActive(true);
            m_TweenBasic = TweenPosition.Begin(m_Basic, 0.4f, new Vector3(-74, -74, -15));
            yield return new WaitForSeconds(0.4f);
            m_Rank.SetActive(true);
            m_TweenRank = TweenPosition.Begin(m_Rank, 0.4f, new Vector3(-74, -170, -15));
        }
    }

    private void MakeHeroSD(_HERODATA_ hero)
    {
        // Replaces any previous model, so at most one SD object exists. The new one is created,
        // given the hero id, kept still, moved to the "Main" layer, and placed under m_SDIcon 60
        // units down.
        if (m_HeroEquipAttachObj != null)
        {
            Destroy(m_HeroEquipAttachObj.gameObject);
        }
        m_SDIconSprite.gameObject.SetActive(false);
        m_HeroEquipAttachObj = HeroEquipAttach.CreateSD();
        m_HeroEquipAttachObj.AddHeroSDObj(hero.id, 0, 0, 0);
        m_HeroEquipAttachObj.SetStay();
        NGUITools.SetLayer(m_HeroEquipAttachObj.gameObject, LayerMask.NameToLayer("Main"));
        GameMainObject.InitTransform(m_SDIcon.transform, m_HeroEquipAttachObj.gameObject.transform, new Vector3(0f, -60f, 0f));
    }

    #endregion

    #region Sell type change.

    private void ChangeSellType(Shoptype type)
    {
        // Switching tabs stops running recommendation animations and WaitClick, cancels the timer,
        // refreshes the tab marks and resets the index. Swap is then restarted to show the new
        // pool after 0.01 s.
        StopAllCoroutines();
        CancelInvoke();
        CheckNewDrawActivityData();
        m_RecommedIndex = 0;
        m_SellType = type;
        InvokeRepeating("Swap", 0.01f, 3f);

        switch (type)
        {
            case Shoptype.HeroByPoint:
                //设定抽取活动类别
                m_ActivityIcon.spriteName = (m_DrawHeroByPointActivityData == null || m_DrawHeroByPointActivityData.target == 0)
                                                ? "0000"
                                                : m_DrawHeroByPointActivityData.target.ToString();

                m_TitleIcon.atlas = m_ShopUI;
                m_TitleIcon.spriteName = "0252";
                m_TitleIcon.MakePixelPerfect();

                m_CoinSpriteOne.atlas = m_ShopUI;
                m_CoinSpriteOne.spriteName = "0252";
                m_CoinSpriteOne.MakePixelPerfect();

                m_CoinSpriteTen.atlas = m_ShopUI;
                m_CoinSpriteTen.spriteName = "0252";
                m_CoinSpriteTen.MakePixelPerfect();

                // The lottery handlers are assigned with =, so each tab switch replaces the
                // previous pair and the buttons always send the current kind of draw.
                UIEventListener.Get(m_LotteryOne).onClick = delegate(GameObject x) { SendLotteryHeroOne(x); };
                UIEventListener.Get(m_LotteryTen).onClick = delegate(GameObject x) { SendLotteryHeroTen(x); };
                m_ActivityCoin.SetActive(false);
                m_ActivityTitle.text = _STRINGDATA_.GetString(3502);
                // Point tabs format price rows 3 and 4 (Point) into text 3508. The equipment
                // Special tab uses rows 11 and 12, and the reputation tabs use rows 1 and 2
                // (Reputation). The confirmation dialogs later reuse these label texts.
                m_CoinOneLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3508).pString, _GAMEDATA_<uint, _PRICEDATA_>.GetData(3).Point);
                m_CoinTenLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3508).pString,
                                                    _GAMEDATA_<uint, _PRICEDATA_>.GetData(4).Point);
                break;
            case Shoptype.EquipByPoint:
                m_ActivityIcon.spriteName = (m_DrawEquipByPointActivityData == null || m_DrawEquipByPointActivityData.target == 0)
                                                ? "0000"
                                                : m_DrawEquipByPointActivityData.target.ToString();

                m_TitleIcon.atlas = m_ShopUI;
                m_TitleIcon.spriteName = "0252";
                m_TitleIcon.MakePixelPerfect();

                m_CoinSpriteOne.atlas = m_ShopUI;
                m_CoinSpriteOne.spriteName = "0252";
                m_CoinSpriteOne.MakePixelPerfect();

                m_CoinSpriteTen.atlas = m_ShopUI;
                m_CoinSpriteTen.spriteName = "0252";
                m_CoinSpriteTen.MakePixelPerfect();

                UIEventListener.Get(m_LotteryOne).onClick = delegate(GameObject x) { SendLotteryEquipOne(x); };
                UIEventListener.Get(m_LotteryTen).onClick = delegate(GameObject x) { SendLotteryEquipTen(x); };
                m_ActivityCoin.SetActive(false);
                m_ActivityTitle.text = _STRINGDATA_.GetString(3503);
                m_CoinOneLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3508).pString,
                                                    _GAMEDATA_<uint, _PRICEDATA_>.GetData(3).Point);
                m_CoinTenLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3508).pString,
                                                    _GAMEDATA_<uint, _PRICEDATA_>.GetData(4).Point);
                break;
            case Shoptype.HeroByReputation:
                m_ActivityIcon.spriteName = (m_DrawHeroByReputationActivityData == null || m_DrawHeroByReputationActivityData.target == 0)
                                                ? "0000"
                                                : m_DrawHeroByReputationActivityData.target.ToString();

                m_TitleIcon.atlas = m_Atlas1;
                m_TitleIcon.spriteName = "0142";
                m_TitleIcon.transform.localScale = new Vector3(1.2f, 1.2f, 1f);

                m_CoinSpriteOne.atlas = m_Atlas1;
                m_CoinSpriteOne.spriteName = "0142";
                m_CoinSpriteOne.transform.localScale = new Vector3(1.2f, 1.2f, 1f);

                m_CoinSpriteTen.atlas = m_Atlas1;
                m_CoinSpriteTen.spriteName = "0142";
                m_CoinSpriteTen.transform.localScale = new Vector3(1.2f, 1.2f, 1f);

                UIEventListener.Get(m_LotteryOne).onClick = delegate(GameObject x) { SendLotteryHeroOne(x); };
                UIEventListener.Get(m_LotteryTen).onClick = delegate(GameObject x) { SendLotteryHeroTen(x); };

                m_ActivityCoin.SetActive(true);
                // Reputation tabs show the activity-coin panel with the player's current
                // friend-point balance and use Atlas1 icons scaled to 1.2.
                m_ActivityNum.text = GData.PlayerParams.GetFriendPoint().ToString();
                m_ActivityTitle.text = _STRINGDATA_.GetString(3531);

                m_CoinOneLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3508).pString,
                                                    _GAMEDATA_<uint, _PRICEDATA_>.GetData(1).Reputation);
                m_CoinTenLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3508).pString,
                                                    _GAMEDATA_<uint, _PRICEDATA_>.GetData(2).Reputation);
                break;
            case Shoptype.EquipByReputation:
                m_ActivityIcon.spriteName = (m_DrawEquipByReputationActivityData == null || m_DrawEquipByReputationActivityData.target == 0)
                                                ? "0000"
                                                : m_DrawEquipByReputationActivityData.target.ToString();

                m_TitleIcon.atlas = m_Atlas1;
                m_TitleIcon.spriteName = "0142";
                m_TitleIcon.transform.localScale = new Vector3(1.2f, 1.2f, 1f);

                m_CoinSpriteOne.atlas = m_Atlas1;
                m_CoinSpriteOne.spriteName = "0142";
                m_CoinSpriteOne.transform.localScale = new Vector3(1.2f, 1.2f, 1f);

                m_CoinSpriteTen.atlas = m_Atlas1;
                m_CoinSpriteTen.spriteName = "0142";
                m_CoinSpriteTen.transform.localScale = new Vector3(1.2f, 1.2f, 1f);

                UIEventListener.Get(m_LotteryOne).onClick = delegate(GameObject x) { SendLotteryEquipOne(x); };
                UIEventListener.Get(m_LotteryTen).onClick = delegate(GameObject x) { SendLotteryEquipTen(x); };

                m_ActivityCoin.SetActive(true);
                m_ActivityNum.text = GData.PlayerParams.GetFriendPoint().ToString();
                m_ActivityTitle.text = _STRINGDATA_.GetString(3532);

                m_CoinOneLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3508).pString,
                                                    _GAMEDATA_<uint, _PRICEDATA_>.GetData(1).Reputation);
                m_CoinTenLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3508).pString,
                                                    _GAMEDATA_<uint, _PRICEDATA_>.GetData(2).Reputation);
                break;
            case Shoptype.HeroBySpecial:
                m_ActivityIcon.spriteName = (m_DrawHeroBySpecialActivityData == null || m_DrawHeroBySpecialActivityData.target == 0)
                                                ? "0000"
                                                : m_DrawHeroBySpecialActivityData.target.ToString();

                m_TitleIcon.atlas = m_ShopUI;
                m_TitleIcon.spriteName = "0252";
                m_TitleIcon.MakePixelPerfect();

                m_CoinSpriteOne.atlas = m_ShopUI;
                m_CoinSpriteOne.spriteName = "0252";
                m_CoinSpriteOne.MakePixelPerfect();

                m_CoinSpriteTen.atlas = m_ShopUI;
                m_CoinSpriteTen.spriteName = "0252";
                m_CoinSpriteTen.MakePixelPerfect();

                UIEventListener.Get(m_LotteryOne).onClick = delegate(GameObject x) { SendLotteryHeroOne(x); };
                UIEventListener.Get(m_LotteryTen).onClick = delegate(GameObject x) { SendLotteryHeroTen(x); };
                m_ActivityCoin.SetActive(false);
                m_ActivityTitle.text = _STRINGDATA_.GetString(3542);
                m_CoinOneLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3508).pString, _GAMEDATA_<uint, _PRICEDATA_>.GetData(3).Point);
                m_CoinTenLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3508).pString,
                                                    _GAMEDATA_<uint, _PRICEDATA_>.GetData(4).Point);
                break;
            case Shoptype.EquipBySpecial:
                m_ActivityIcon.spriteName = (m_DrawEquipBySpecialActivityData == null ||
                                             m_DrawEquipBySpecialActivityData.target == 0)
                                                ? "0000"
                                                : m_DrawEquipBySpecialActivityData.target.ToString();

                m_TitleIcon.atlas = m_ShopUI;
                m_TitleIcon.spriteName = "0252";
                m_TitleIcon.MakePixelPerfect();

                m_CoinSpriteOne.atlas = m_ShopUI;
                m_CoinSpriteOne.spriteName = "0252";
                m_CoinSpriteOne.MakePixelPerfect();

                m_CoinSpriteTen.atlas = m_ShopUI;
                m_CoinSpriteTen.spriteName = "0252";
                m_CoinSpriteTen.MakePixelPerfect();

                UIEventListener.Get(m_LotteryOne).onClick = delegate(GameObject x) { SendLotteryEquipOne(x); };
                UIEventListener.Get(m_LotteryTen).onClick = delegate(GameObject x) { SendLotteryEquipTen(x); };
                m_ActivityCoin.SetActive(false);
                m_ActivityTitle.text = _STRINGDATA_.GetString(3543);
                m_CoinOneLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3508).pString,
                                                    _GAMEDATA_<uint, _PRICEDATA_>.GetData(11).Point);
                m_CoinTenLabel.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3508).pString,
                                                    _GAMEDATA_<uint, _PRICEDATA_>.GetData(12).Point);
                break;
        }
    }

    private void CheckNewDrawActivityData()
    {
        //点击抽卡页签，关闭对应页签提示
        m_ExclamationMarkSprites [0].SetActive(GData.PlayerParams.IsCanDraw(false));
        m_ExclamationMarkSprites [1].SetActive(GData.PlayerParams.IsCanDraw(false));
        m_ExclamationMarkSprites [2].SetActive(GData.PlayerParams.IsCanDraw(true));
        m_ExclamationMarkSprites [3].SetActive(GData.PlayerParams.IsCanDraw(true));
    }

    public void ChangePagePoint(int pageIndex)
    {
        // Gives every dot the shop atlas and the sprite "0273", except the dot at pageIndex, which
        // gets "0272". An index outside the array highlights no dot.
        for (int i = 0; i < m_PagePoint.Length; i++)
        {
            m_PagePoint [i].atlas = m_ShopUI;
            if (i == pageIndex)
            {
                m_PagePoint [i].spriteName = "0272";
            }
            else
            {
                m_PagePoint [i].spriteName = "0273";
            }
        }
    }

    #endregion

    #region Shop Page Make And Check.

    private void MakeShopPageObj()
    {
        // Destroys the ShopPageObj components found under the grid and empties the list before the
        // tabs are built again.
        foreach (ShopPageObj item in m_PageGrid.GetComponentsInChildren<ShopPageObj>())
        {
            Destroy(item);
        }

        PageObjList.Clear();

        //卡池
        List<string> shopPageStrList = new List<string>();
        // The label, tab type and sprite-name lists are parallel, so entry i of each describes the
        // same tab.
        shopPageStrList.Add(_STRINGDATA_.GetString(3502)); //抽英雄通过将领印
        shopPageStrList.Add(_STRINGDATA_.GetString(3503)); //抽装备通过将领印
        shopPageStrList.Add(_STRINGDATA_.GetString(3531)); //抽英雄通过友情点
        shopPageStrList.Add(_STRINGDATA_.GetString(3532)); //抽装备通过友情点

        List<Shoptype> shoptypes = new List<Shoptype>();
        shoptypes.Add(Shoptype.HeroByPoint);
        shoptypes.Add(Shoptype.EquipByPoint);
        shoptypes.Add(Shoptype.HeroByReputation);
        shoptypes.Add(Shoptype.EquipByReputation);

        List<string> arrName = new List<string>();
        arrName.Add("hero1");
        arrName.Add("equip1");
        arrName.Add("hero2");
        arrName.Add("equip2");

        // The tab prefab is loaded once and instantiated for every tab.
        UnityEngine.Object o = Resources.Load("THSGUIEx/ShopWnd/ShopPageObj");

        for (int i = 0; i < shopPageStrList.Count; i++)
        {
            ShopPageObj tempPage = (Instantiate(o) as GameObject).GetComponent<ShopPageObj>();
            tempPage.transform.parent = m_PageGrid.transform;
            tempPage.SetData(shopPageStrList [i], i, arrName [i]);
            tempPage.m_ShopType = shoptypes.ElementAtOrDefault(i);
            // Every tab reports its click to OnClickShopPageObj, which switches the sell type.
            tempPage.OnClick += OnClickShopPageObj;
            PageObjList.Add(tempPage);
        }

        // Special tabs follow the fixed four. addIndex is raised before use, so the hero special
        // tab gets 4 and the equipment special tab gets 5. When only the equipment activity is
        // active, that tab gets 4.
        int addIndex = 3;

        if (m_DrawHeroBySpecialActivityData != null)
        {
            addIndex++;

            ShopPageObj tempPage = (Instantiate(o) as GameObject).GetComponent<ShopPageObj>();
            tempPage.transform.parent = m_PageGrid.transform;
            tempPage.SetData("hero special", addIndex, "hero1");
            tempPage.m_ShopType = Shoptype.HeroBySpecial;
            tempPage.OnClick += OnClickShopPageObj;
            PageObjList.Add(tempPage);
        }

        if (m_DrawEquipBySpecialActivityData != null)
        {
            addIndex ++;

            ShopPageObj tempPage = (Instantiate(o) as GameObject).GetComponent<ShopPageObj>();
            tempPage.transform.parent = m_PageGrid.transform;
            tempPage.SetData("equip special", addIndex, "equip1");
            tempPage.m_ShopType = Shoptype.EquipBySpecial;
            tempPage.OnClick += OnClickShopPageObj;
            PageObjList.Add(tempPage);
        }

        // Asks the grid to reposition its children, so tabs added or removed above are laid out
        // again.
        m_PageGrid.repositionNow = true;
    }

    private void OnClickShopPageObj(ShopPageObj obj)
    {
        //设置所有按钮状态
        foreach (ShopPageObj temPtObj in PageObjList)
        {
            // Every tab is reset to the unselected look first: background sprite, x 0 with y kept,
            // white label with a black outline. OnSelect then restyles only the clicked one, so
            // this reset has to come first.
            temPtObj.m_PageSpriteBG.atlas = m_ShopUI;
            temPtObj.m_PageSpriteBG.spriteName = "0250";
            temPtObj.transform.localPosition = new Vector3(0f, temPtObj.transform.localPosition.y, 0f);
            temPtObj.m_PageLabel.color = Color.white;
            temPtObj.m_PageLabel.effectColor = Color.black;
        }

        obj.OnSelect();
        ChangeSellType(obj.m_ShopType);
    }

    #endregion

    #region LotteryCheck.

    //点击抽1次
    public void SendLotteryHeroOne(GameObject obj)
    {
        // Refuses the draw when the hero bag has no room for 1 more. The draw code depends on the
        // tab: 6 for points, 4 for reputation, 9 for special. The sound for the tab plays when the
        // button is clicked.
        if (GData.PlayerParams.IsHeroFull(1))
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString, _STRINGDATA_.GetString(3034));
            return;
        }
        byte tempDrawType = 6;
        string tempStr = string.Empty;
        switch (m_SellType)
        {
            case Shoptype.HeroByPoint:
                tempDrawType = 6;
                tempStr = _STRINGDATA_.GetString(3522);
                GData.PlayAudioClip("013b");
                break;
            case Shoptype.HeroByReputation:
                tempDrawType = 4;
                tempStr = _STRINGDATA_.GetString(3534);
                GData.PlayAudioClip("013a");
                break;
            case Shoptype.HeroBySpecial:
                tempDrawType = 9;
                tempStr = _STRINGDATA_.GetString(3522);
                GData.PlayAudioClip("013b");
                break;
        }

        // The closure captures the chosen code; the packet is posted only when the player
        // confirms.
        CommonAskWnd.Func yesFun = delegate
                                   {
                                       C2M_DrawCard _send = new C2M_DrawCard();
                                       _send.DrawType = tempDrawType;
                                       MainScreenControll.g_Instance.PostPacket(_send);
                                       return true;
                                   };

        // The confirmation text reuses the price already formatted in m_CoinOneLabel, plus the
        // currency text for the tab.
        string context = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3521).pString, m_CoinOneLabel.text,
            tempStr, _GAMEDATA_<uint, _STRINGDATA_>.GetData(3504).pString);
        CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString, context, yesFun);
    }

    public void SendLotteryHeroTen(GameObject obj)
    {
        // Ten-draw version: it needs room for 10 heroes, always plays the same sound, and uses
        // code 7 for points, 5 for reputation and 10 for special.
        if (GData.PlayerParams.IsHeroFull(10))
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString, _STRINGDATA_.GetString(3034));
            return;
        }
        GData.PlayAudioClip("013c");
        byte tempDrawType = 7;
        string tempStr = string.Empty;
        switch (m_SellType)
        {
            case Shoptype.HeroByPoint:
                tempDrawType = 7;
                tempStr = _STRINGDATA_.GetString(3522);
                break;
            case Shoptype.HeroByReputation:
                tempDrawType = 5;
                tempStr = _STRINGDATA_.GetString(3534);
                break;
            case Shoptype.HeroBySpecial:
                tempDrawType = 10;
                tempStr = _STRINGDATA_.GetString(3522);
                break;
        }

        //确认提示
        CommonAskWnd.Func yesFun = delegate
                                   {
                                       C2M_DrawCard _send = new C2M_DrawCard();
                                       _send.DrawType = tempDrawType;
                                       MainScreenControll.g_Instance.PostPacket(_send);
                                       return true;
                                   };

        string context = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3521).pString, m_CoinTenLabel.text, tempStr,
                                       _GAMEDATA_<uint, _STRINGDATA_>.GetData(3505).pString);
        CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString, context, yesFun);
    }

    //点击抽1次
    public void SendLotteryEquipOne(GameObject obj)
    {
        // Equipment single draw: it needs room for 1 item and uses C2M_DrawEquip codes 3 for
        // points, 6 for reputation and 9 for special. These codes are separate from the hero
        // DrawType numbers even where the values match.
        if (GData.PlayerParams.IsEquipFull(1))
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString, _STRINGDATA_.GetString(3035));
            return;
        }
        byte tempDrawType = 3;
        string tempStr = string.Empty;
        switch (m_SellType)
        {
            case Shoptype.EquipByPoint:
                tempDrawType = 3;
                tempStr = _STRINGDATA_.GetString(3522);
                GData.PlayAudioClip("013b");
                break;
            case Shoptype.EquipByReputation:
                tempDrawType = 6;
                tempStr = _STRINGDATA_.GetString(3534);
                GData.PlayAudioClip("013a");
                break;
            case Shoptype.EquipBySpecial:
                tempDrawType = 9;
                tempStr = _STRINGDATA_.GetString(3522);
                GData.PlayAudioClip("013b");
                break;
        }

        CommonAskWnd.Func yesFun = delegate
                                   {
                                       C2M_DrawEquip _send = new C2M_DrawEquip();
                                       _send.DrawEquipType = tempDrawType;
                                       MainScreenControll.g_Instance.PostPacket(_send);
                                       return true;
                                   };

        string context = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3521).pString, m_CoinOneLabel.text, tempStr,
                                       _GAMEDATA_<uint, _STRINGDATA_>.GetData(3504).pString);
        CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString, context, yesFun);
    }

    public void SendLotteryEquipTen(GameObject obj)
    {
        // Equipment ten-draw: it needs room for 10 items and uses codes 4 for points, 7 for
        // reputation and 10 for special, with the price text from m_CoinTenLabel.
        if (GData.PlayerParams.IsEquipFull(10))
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString, _STRINGDATA_.GetString(3035));
            return;
        }
        GData.PlayAudioClip("013c");
        byte tempDrawType = 4;
        string tempStr = string.Empty;
        switch (m_SellType)
        {
            case Shoptype.EquipByPoint:
                tempDrawType = 4;
                tempStr = _STRINGDATA_.GetString(3522);
                break;
            case Shoptype.EquipByReputation:
                tempDrawType = 7;
                tempStr = _STRINGDATA_.GetString(3534);
                break;
            case Shoptype.EquipBySpecial:
                tempDrawType = 10;
                tempStr = _STRINGDATA_.GetString(3522);
                break;
        }

        //确认提示
        CommonAskWnd.Func yesFun = delegate
                                   {
                                       C2M_DrawEquip _send = new C2M_DrawEquip();
                                       _send.DrawEquipType = tempDrawType;
                                       MainScreenControll.g_Instance.PostPacket(_send);
                                       return true;
                                   };

        string context = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3521).pString, m_CoinTenLabel.text, tempStr,
                                       _GAMEDATA_<uint, _STRINGDATA_>.GetData(3505).pString);
        CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString, context, yesFun);
    }

    #endregion

    #region 抽武将的响应

    public void M2C_DrawCard(M2C_DrawCard recvparam)
    {
        foreach (DB_HERO_DATA heroID in recvparam.heros)
        {
            Debug.LogWarning("M2C_DrawCard :" + heroID.heroID);
        }
        Debug.LogWarning("M2C_DrawCard.ChangeItems :" + recvparam.ChangeItems.Length);

        // A reply with no heroes and no changed items leaves the shop open and unchanged.
        if(recvparam.heros.Length == 0 && recvparam.ChangeItems.Length == 0)
        {
            return;
        }

        if (MainScreenControll.g_Instance != null)
        {
            // Reloads player data before the result window is built, and turns off main-screen
            // object 5.
            MainScreenControll.g_Instance.LoadSelfData();
            MainScreenControll.g_Instance.m_DisAbleObj[5].SetActive(false);
        }

        NowLoading.CreateNowLoading(10f, GData.gameMainObject);
        // Hands the whole reply to MakeHeroWnd as the next window; LOAD_NEXT_WND together with
        // NextStep makes the switch. The shop then hides main-screen objects 4, 7 and 8 and
        // destroys itself.
        m_MainScreenControll.m_NextWnd = MakeHeroWnd.Create();
        m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
        MakeHeroWnd.g_Instance.SetData(recvparam);
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.NextStep();

        if (MainScreenControll.g_Instance != null)
        {
            MainScreenControll.g_Instance.m_DisAbleObj[4].SetActive(false);
            MainScreenControll.g_Instance.m_DisAbleObj[7].SetActive(false);
            MainScreenControll.g_Instance.m_DisAbleObj[8].SetActive(false);
        }
        Destroy(gameObject);
    }

    #endregion

    #region 抽装备的响应

    public void M2C_DrawEquip(M2C_DrawEquip recvparam)
    {
        foreach (DB_EQUIP_DATA equipID in recvparam.DBEquips)
        {
            Debug.LogWarning("M2C_DrawEquip :" + equipID.uEquipID);
        }

        // The equipment reply is dropped only when it has no items; items changed elsewhere are
        // not checked here.
        if(recvparam.DBEquips.Length == 0)
        {
            return;
        }

        if (MainScreenControll.g_Instance != null)
        {
            MainScreenControll.g_Instance.LoadSelfData();
            MainScreenControll.g_Instance.m_DisAbleObj[5].SetActive(false);
        }
        NowLoading.CreateNowLoading(10f, GData.gameMainObject);
        m_MainScreenControll.m_NextWnd = MakeItemWnd.Create();
        m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
        // The result window gets the reply's draw code cast to C2M_DrawEquip.Colume and a List
        // copy of the items.
        MakeItemWnd.g_Instance.m_ShopSellType = (C2M_DrawEquip.Colume) recvparam.DrawEquipType;
        MakeItemWnd.g_Instance.m_DrawBDEquipData = recvparam.DBEquips.ToList();
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.NextStep();

        if (MainScreenControll.g_Instance != null)
        {
            MainScreenControll.g_Instance.m_DisAbleObj[4].SetActive(false);
            MainScreenControll.g_Instance.m_DisAbleObj[7].SetActive(false);
            MainScreenControll.g_Instance.m_DisAbleObj[8].SetActive(false);
        }
        Destroy(gameObject);
    }

    #endregion

    #region Draw Probability

    public void SendGetDrawProbability()
    {
        // Maps the tab to code 1 for points, 2 for reputation or 3 for special, the same within
        // hero and equipment. The packet type decides which of the two the server reports on.
        byte tempDrawType = 0;
        switch (m_SellType)
        {
            case Shoptype.HeroByPoint:
            case Shoptype.HeroByReputation:
            case Shoptype.HeroBySpecial:
                switch (m_SellType)
                {
                    case Shoptype.HeroByPoint:
                        tempDrawType = 1;
                        break;
                    case Shoptype.HeroByReputation:
                        tempDrawType = 2;
                        break;
                    case Shoptype.HeroBySpecial:
                        tempDrawType = 3;
                        break;
                }

                C2M_GetDrawInfo _sendHero = new C2M_GetDrawInfo();
                _sendHero.DrawType = tempDrawType;
                MainScreenControll.g_Instance.PostPacket(_sendHero);
                break;
            case Shoptype.EquipByPoint:
            case Shoptype.EquipByReputation:
            case Shoptype.EquipBySpecial:
                switch (m_SellType)
                {
                    case Shoptype.EquipByPoint:
                        tempDrawType = 1;
                        break;
                    case Shoptype.EquipByReputation:
                        tempDrawType = 2;
                        break;
                    case Shoptype.EquipBySpecial:
                        tempDrawType = 3;
                        break;
                }

                C2M_GetDrawEquipInfo _sendEquip = new C2M_GetDrawEquipInfo();
                _sendEquip.DrawType = tempDrawType;
                MainScreenControll.g_Instance.PostPacket(_sendEquip);
                break;
        }

        // Pushes the shop 1100 units further along z before the probability window opens.
        g_Instance.transform.localPosition = g_Instance.transform.localPosition + new Vector3(0f, 0f, 1100f);

        Probability.ProbabilityCreate();
    }

    #endregion

    #region Buy hero limit.

    public void OnBuyHeroLimitButtonClick()
    {
        // Asks first, showing the expansion price; the hero bag expansion request goes out only on
        // yes.
        CommonAskWnd.Func yesFun = delegate
        {
            C2M_HeroExpand _send = new C2M_HeroExpand();
            MainScreenControll.g_Instance.PostPacket(_send);
            return true;
        };

        CommonAskWnd.CreateCommonYesNoWnd(_STRINGDATA_.GetString(3526),
                                          string.Format(_STRINGDATA_.GetString(1089), _PRICEDATA_.GetFenceExpand()),
                                          yesFun);
    }

    public void OnBuyEquipLimitButtonClick()
    {
        // Equipment bag version, with its own title and text but the same GetFenceExpand price.
        CommonAskWnd.Func yesFun = delegate
        {
            C2M_EquipExpand _send = new C2M_EquipExpand();
            MainScreenControll.g_Instance.PostPacket(_send);
            return true;
        };

        CommonAskWnd.CreateCommonYesNoWnd(_STRINGDATA_.GetString(3527),
                                          string.Format(_STRINGDATA_.GetString(1090), _PRICEDATA_.GetFenceExpand()),
                                          yesFun);
    }

    #endregion

    #region Show Note And Show Pub And Show System Mail Wnd

    public void ClickNote()
    {
        // Opens the note window as the next window through the main screen's step sequence, then
        // destroys the shop.
        m_MainScreenControll.m_NextWnd = NoteWnd.Create();
        m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.NextStep();
        Destroy(gameObject);
    }

    #endregion

    public void OnBackBtn(GameObject obj)
    {
        // Runs the base Back handling first and then destroys this window.
        Back();
        Destroy(gameObject);
    }

//用于点击引导函数
    public void TutorialClickShopPageObj()
    {
        // Tutorial hook: it clicks the tab at index 1, which is EquipByPoint. MakeShopPageObj
        // always builds at least four tabs, so this index exists.
        PageObjList [1].TutorialClickShopPageObj();
    }
}
