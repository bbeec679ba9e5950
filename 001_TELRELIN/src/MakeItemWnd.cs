/*
 * Runs the equipment draw screen, from the match-strike intro through the card reveal to browsing
 * each drawn item and drawing again. Create loads the single instance and pushes OnBackBtn on the
 * main screen's back stack, and the caller then fills m_DrawBDEquipData and m_ShopSellType before
 * Start builds one EquipCard per entry. The player drags the solution sprite up to trigger the
 * animation, then OpenEquipCard reveals the cards and ShowDrawResult lays them out. Tapping a card
 * opens a three-slot detail carousel (left, center, right) that equipCardIndex keeps in step with
 * m_DrawBDEquipData. The again button sends a new C2M_DrawEquip of the same type.
 */
using TELRELIN;
using System;
using UnityEngine;
using System.Collections.Generic;

using System.Text;
using System.Collections;
using TELRELIN.GameData;
using System.Linq;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network.Protocols;

public class MakeItemWnd : BaseWnd
{
    /// <summary>
    /// The one live window. Create destroys any earlier instance before replacing it, and the
    /// static members read it directly.
    /// </summary>
    public static MakeItemWnd g_Instance = null;

    /// <summary>
    /// 抽卡的類別
    /// </summary>
    [HideInInspector]
    public C2M_DrawEquip.Colume m_ShopSellType;

	/// 牌的物件傳送點
    public Transform m_CardsTransform;
    /// <summary>
    /// For an 11-card result, cards with index 0–4 go into this grid and the other six go into the
    /// following grid.
    /// </summary>
    public UIGrid m_AboveEquipCardsGrid;
    public UIGrid m_FollowingEquipCardsGrid;

	// 連結至裝備宛窗口的按鈕
    public GameObject m_LinkEquipWindowButton;

    /// <summary>
    /// Index in m_DrawBDEquipData of the item shown in the center detail window. The slide handlers
    /// move it up or down by one.
    /// </summary>
    private int equipCardIndex;
    
    [HideInInspector]
    public List<DB_EQUIP_DATA> m_DrawBDEquipData = new List<DB_EQUIP_DATA>();
    [HideInInspector]
    public List<EquipCard> m_EquipCardList = new List<EquipCard>();

    /// <summary>
    /// The three carousel slots. OpenEquipInfo and the slide handlers replace them, and they sit at
    /// x = 0, -1280 and 1280.
    /// </summary>
    private EquipDetailWnd m_EquipDetail = new EquipDetailWnd();
    private EquipDetailWnd m_LeftEquipDetail = new EquipDetailWnd();
    private EquipDetailWnd m_RightEquipDetail = new EquipDetailWnd();

    /// <summary>
    /// Rank threshold used by HighRankEquip. Awake sets it to 3.
    /// </summary>
    private int m_RankShow;
    public MakeItemAnim m_MakeItemAnim;
    public GameObject m_Dialog;
    public UILabel m_DialogLabel;
    public GameObject m_Solution;
    public GameObject m_ShowEquuip;
    public GameObject m_EquipSprite;                 // 裝備卡片底層
    public Transform m_SDTrans;
    public GameObject m_SayObj;
    public UILabel m_SDLabel;
    public EquipCard m_EquipCard;
    public GameObject m_ShowEquipCard;
    public UIGrid m_CardGrid;
    public UISprite m_FingerSprite;
    public GameObject m_SkipBtn;

    public GameObject m_AgainBtn;
    public UISprite m_AgainSprite;
    public UILabel m_AgainTitle;
    public UISprite m_CoinSprite;
    public UILabel m_CoinNum;
    public GameObject m_LeftBtn;
    public GameObject m_RightBtn;
    /// <summary>
    /// Formatted cost text, built in SetAgainInfo and placed into the confirm message in
    /// OnAgainBtn. It stays empty if the draw type matches no case.
    /// </summary>
    private string m_CoinStr = string.Empty;
    
    private float m_EquipMobSpeed;
    private float m_PlayMobSpeed;
    private float m_FingerMobSpeed;
    private float m_2DEquipSpeed;
    private float m_MoblloDetailWndSpeed;
    private float m_BackDetailWndSpeed;
    /// <summary>
    /// Number of items the next draw would add: 1 or 11. OnAgainBtn checks it against equipment
    /// capacity.
    /// </summary>
    private int m_AddHeroNum;

    private void Awake()
    {
        // Animation timings in seconds. m_PlayMobSpeed is the step interval of the automatic match
        // movement, and m_FingerMobSpeed is one cycle of the hint finger.
        m_RankShow = 3;
        m_EquipMobSpeed = 0.8f;
        m_PlayMobSpeed = 0.03f;
        m_FingerMobSpeed = 0.85f;
        m_2DEquipSpeed = 0.2f;
        m_MoblloDetailWndSpeed = 0.5f;
        m_BackDetailWndSpeed = 0.3f;
    }

    private void Start()
    {
        // Starts the draw music, then builds the cards. m_DrawBDEquipData must already be filled
        // at this point, or no cards are made.
        StartCoroutine(GData.SetBackgroundMusic("113", true));
        CreateEquipCards();

        this.m_SkipBtn.SetActive(true);
        // Replaces, rather than adds to, the skip button's click handler.
        UIEventListener.Get(this.m_SkipBtn).onClick = obj =>
        {
            StartCoroutine(this.m_MakeItemAnim.Skip());
        };
    }

    private void CreateEquipCards()
    {
        // i is the card's index and follows list order, so card i matches m_DrawBDEquipData[i].
        var i = 0;
        foreach (var dbEquipData in m_DrawBDEquipData)
        {
            EquipCard equipCard = (EquipCard)Instantiate(m_EquipCard);
            equipCard.transform.SetParent(m_CardsTransform);
            equipCard.SetData(dbEquipData, i++);
            m_EquipCardList.Add(equipCard);
        }
    }

    /// <summary>
    /// 物件的實體化
    /// </summary>
    /// <returns></returns>
    public static MakeItemWnd Create()
    {
        // 如果存在時把物件清除
        if (g_Instance != null)
        {
            // Destroy takes effect later in the frame, but g_Instance is reassigned just below, so
            // the old window is no longer reachable through the static.
            Destroy(g_Instance.gameObject);
        }

        // 如果不存在時則物件實體化
        g_Instance = GData.dataLoadManager.LoadUI<MakeItemWnd>("THSGUIEx/ItemWnd/MakeItemWnd", true);
        // Parents the window under the main screen and pushes OnBackBtn on its back stack.
        // ConfirmDrawAgain later pops that entry.
        g_Instance.transform.parent = MainScreenControll.g_Instance.transform;
        g_Instance.gameObject.transform.localPosition = Vector3.zero;
        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);

        NowLoading.DestroyNowLoading();
        return g_Instance;
    }

    /// <summary>
    /// 引用物件時把自己實體化
    /// </summary>
    public override void Open()
    {
        // Same logic as Resume: create the window if it does not exist, otherwise re-show a hidden
        // instance. Either way the main screen lock is released.
        if (g_Instance == null)
        {
            Create();
        }
        else if (g_Instance != null && !g_Instance.gameObject.activeInHierarchy)
        {
            g_Instance.gameObject.SetActive(true);
        }

        MainScreenControll.g_Lock = false;
    }

    /// <summary>
    /// 重新實體化
    /// </summary>
    public override void Resume()
    {
        if (g_Instance == null)
        {
            Create();
        }
        else if (g_Instance != null && !g_Instance.gameObject.activeInHierarchy)
        {
            g_Instance.gameObject.SetActive(true);
        }
        
        MainScreenControll.g_Lock = false;
    }

    /// <summary>
    /// 開啟背起的說明
    /// </summary>
    public void OpenReadyDialog()
    {
        // Plays the hero's speak animation once, without looping, and shows the speech bubble.
        m_MakeItemAnim.m_HeroAni.loop = false;
        m_MakeItemAnim.m_HeroAni.AnimationName = "speak";
        m_SayObj.SetActive(true);
    }

    /// <summary>
    /// 開啟裝備抽卡的解決動畫
    /// </summary>
    public void OpenSolution()
    {
        // During the tutorial step for the equipment draw, the tutorial's finger is used and the
        // tutorial collider is disabled. Outside the tutorial, this window's own hint finger loops
        // instead.
        if (TutorialWnd.g_Instance != null)
        {
            if (TutorialWnd.g_Instance.TutorialXML.pSendMessage == "Send_OnShopDrawEquip")
            {
                TutorialWnd.g_Instance.gameObject.GetComponent<BoxCollider>().enabled = false;
                TutorialWnd.g_Instance.m_FingerObj.SetActive(true);
                // The tutorial finger loops upward between y -266 and y -126.
                TutorialWnd.g_Instance.m_FingerObj.transform.localPosition = new Vector3(72, -266, 0);
                TweenPosition pos = TutorialWnd.g_Instance.m_FingerObj.GetComponent<TweenPosition>();
                pos.from = TutorialWnd.g_Instance.m_FingerObj.transform.localPosition;
                pos.to = new Vector3(72, -126, 0);
                pos.style = UITweener.Style.Loop;
                pos.ResetToPlay(true);
            }
        }
        else
        {
            this.m_FingerSprite.gameObject.SetActive(true);
            StartCoroutine(MoblloFinger(true));
        }
        
        m_Solution.SetActive(true);
        var solution = m_Solution.GetComponentInChildren<UISprite>();
        solution.atlas = GData.dataLoadManager.LoadAtlas("Atlas/Atlas4", false);
        // Picks the solution sprite by draw size: 10 or more entries use one sprite, fewer use the
        // other.
        if (this.m_DrawBDEquipData.Count >= 10)
        {
            solution.spriteName = "0278";
        }
        else
        {
            solution.spriteName = "0277";
        }

        var solutionBoxCollider = m_Solution.GetComponentInChildren<BoxCollider>();

        // Handlers are added with +=, so each call to OpenSolution attaches another pair.
        UIEventListener.Get(solutionBoxCollider.gameObject).onDrag += OnDragSolution;
        UIEventListener.Get(solutionBoxCollider.gameObject).onPress += OnPressSolution;
    }

    #region Solution方法

    /// <summary>
    /// 指示框的動畫
    /// </summary>
    /// <param name="flag"></param>
    /// <returns></returns>
    private IEnumerator MoblloFinger(bool flag)
    {
        // Each pass tweens the finger from y -318 up to y -190 over 0.80 s, waits the full 0.85 s,
        // then snaps it back to -318. It repeats for as long as the coroutine runs.
        while(flag)
        {
            TweenPosition.Begin(m_FingerSprite.gameObject, m_FingerMobSpeed - 0.05f, new Vector3(44, -190, -310));
            yield return new WaitForSeconds(m_FingerMobSpeed);
            m_FingerSprite.transform.localPosition = new Vector3(44, -318, -310);
        }
    }

    /// <summary>
    /// 拉動火柴的動畫
    /// </summary>
    /// <param name="go"></param>
    /// <param name="delta"></param>
    protected void OnDragSolution(GameObject go, Vector2 delta)
    {
        m_FingerSprite.gameObject.SetActive(false);
        StopCoroutine(MoblloFinger(false));
        // Moves the solution vertically only, and scales it by (y + 163) / 100 with both axes
        // negated. For example, y = -253 gives -0.9, so the scale is (0.9, 0.9). The scale shrinks
        // to 0 as y rises to -163.
        var pos = m_Solution.transform.localPosition;
        Vector3 temp = new Vector3(0, delta.y, 0);
        m_Solution.transform.localPosition += temp;
        var narrow = (m_Solution.transform.localPosition.y + 163) / 100.0f;
        m_Solution.transform.localScale = new Vector3(-narrow, -narrow, 1);
        // The scale is set before this clamp, so a drag below -253 can leave a slightly larger
        // scale until the next drag event.
        if (m_Solution.transform.localPosition.y < -253)
        {
            m_Solution.transform.localPosition = new Vector3(pos.x, -253, pos.z);
        }
        // Dragging to y -168 or higher completes the strike: a sound plays, the solution hides,
        // and the astigmatism animation starts.
        if (m_Solution.transform.localPosition.y >= -168)
        {
            GData.PlayAudioClip("03e", null);
            m_Solution.SetActive(false);
            m_MakeItemAnim.AniAstigmatism();
        }
    }

    /// <summary>
    /// 拉動火柴盒按壓說
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="flag"></param>
    public void OnPressSolution(GameObject obj, bool flag)
    {
        // On release, the resting height decides the outcome. From -240 up to just under -163, the
        // solution finishes automatically (AutoMobllo). Between -253 and -240 (both exclusive), it
        // slides back down (ReplayMobllo). Exactly -253 does nothing.
        if (!flag)
        {
            if (m_Solution.transform.localPosition.y >= -240)
            {
                if (m_Solution.transform.localPosition.y < -163)
                {
                    StartCoroutine(AutoMobllo());
                }
            }
        }
        if (!flag)
        {
            if (m_Solution.transform.localPosition.y < -240)
            {
                if (m_Solution.transform.localPosition.y > -253)
                {
                    StartCoroutine(ReplayMobllo());
                }
            }
        }
    }

    /// <summary>
    /// 自動的火柴盒進場
    /// </summary>
    /// <returns></returns>
    private IEnumerator AutoMobllo()
    {
        // Raises the solution 5 units every m_PlayMobSpeed until y passes -163, updating the scale
        // each step. For example, from y -200 it takes 8 steps (-160), about 0.24 s, and then it
        // triggers the same finish as a completed drag.
        var pos = new Vector3(0, 5, 0);
        while (m_Solution.transform.localPosition.y <= -163)
        {
            var narrow = (m_Solution.transform.localPosition.y + 163) / 100.0f;
            m_Solution.transform.localScale = new Vector3(-narrow, -narrow, 1);
            m_Solution.transform.localPosition += pos;
            yield return new WaitForSeconds(m_PlayMobSpeed);
        }
        m_Solution.SetActive(false);
        m_MakeItemAnim.AniAstigmatism();
    }

    /// <summary>
    /// 自動回歸的火柴退場
    /// </summary>
    /// <returns></returns>
    private IEnumerator ReplayMobllo()
    {
        // Lowers the solution 5 units per step until y is -260 or below. For example, from -250 it
        // takes two steps: -255, then -260.
        var pos = new Vector3(0, -5, 0);
        while (m_Solution.transform.localPosition.y > -260)
        {
            var narrow = (m_Solution.transform.localPosition.y + 163) / 100.0f;
            m_Solution.transform.localScale = new Vector3(-narrow, -narrow, 1);
            m_Solution.transform.localPosition += pos;
            yield return new WaitForSeconds(m_PlayMobSpeed);
        }
    }
    #endregion

    /// <summary>
    /// 開啟下一步引導的說明
    /// </summary>
    public void NextStepDialog()
    {
        if (TutorialWnd.g_Instance != null)
        {
            // Re-enables the tutorial collider that OpenSolution disabled, then swaps the speech
            // bubble for the next guide text.
            TutorialWnd.g_Instance.GetComponent<BoxCollider>().enabled = true;
        }
        m_SayObj.SetActive(false);
        m_SDLabel.text = _STRINGDATA_.GetString(3031);
        m_SDTrans.GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// 更換抽到的裝備展示
    /// </summary>
    public void ChangeShow(GameObject obj = null)
    {
        // Returns only when the list is null; an empty list still starts the show.
        if (m_DrawBDEquipData == null )
        {
            return;
        }
        m_ShowEquuip.SetActive(true);

        StartCoroutine(ShowEquip());
    }

    /// <summary>
    /// 遮住特效消失開始裝備展示
    /// </summary>
    /// <returns></returns>
    private IEnumerator ShowEquip()
    {
        // Starts the cover effect and the card animation, then finishes in the same frame. The
        // coroutine waits on nothing.
        var pos = new Vector3(0, -165, 0);
        var spriteX = new int[]
        {
            0, 40, -40, 80, 0, -80, 120, 40, -40, -120, 0,
        };
        var spriteY = new int[]
        {
            0, 30, 30, 60, 60, 60, 90, 90, 90, 90, 120,
        };
        m_MakeItemAnim.SpecialEffect("sys_call04ex", m_MakeItemAnim.m_PondWate.transform, new Vector3(0, -46, -180), 0f);
        m_MakeItemAnim.AniCard();
        yield break;
    }

    /// <summary>
    /// 顯示裝備卡
    /// </summary>
    public void ShowEquipCards()
    {
        StartCoroutine(OpenEquipCard());
    }

    private IEnumerator OpenEquipCard()
    {
        // Removes the leftover call effect and any cards already under m_CardGrid before the
        // reveal.
        if(m_MakeItemAnim.m_Effectcall02a != null)
        {
            Destroy(m_MakeItemAnim.m_Effectcall02a);    
        }

        foreach (EquipCard tar in m_CardGrid.GetComponentsInChildren<EquipCard>())
        {
            Destroy(tar.gameObject);
        }

        m_ShowEquipCard.gameObject.SetActive(true);

        // Reveals the cards one after another, in list order, by yielding each card's ShowCard.
        foreach (var equipCard in m_EquipCardList)
        {
            yield return equipCard.ShowCard();
        }

        m_SayObj.SetActive(true);
        m_SDLabel.text = _STRINGDATA_.GetString(3033);

        // Holds the final guide text for 2 seconds before laying out the results.
        yield return new WaitForSeconds(2);
        ShowDrawResult();
    }

    /// <summary>
    /// 顯示抽到的卡
    /// </summary>
    public void ShowDrawResult()
    {
        this.m_SkipBtn.SetActive(false);
        // Stops every coroutine on this window, including the finger and match loops. SetAgainInfo
        // runs afterwards, so the again-button pulse it starts keeps running.
        this.StopAllCoroutines();
        // Only a single draw or an 11-card draw gets a layout here. Any other count skips card
        // placement but still sets up the again button and links.
        if (this.m_EquipCardList.Count == 1)
        {
            EquipCard equipCard = this.m_EquipCardList[0];
            equipCard.OnClick += OpenEquipInfo;
            equipCard.ShowCardResult();
            equipCard.transform.localPosition = new Vector3(0, 0, -100);
        }
        else if (this.m_EquipCardList.Count == 11)
        {
            foreach (var equipCard in this.m_EquipCardList)
            {
                this.ShowEquipCardAndSetParent(equipCard);
            }

            this.m_AboveEquipCardsGrid.Reposition();
            this.m_FollowingEquipCardsGrid.Reposition();
        }

        this.SetAgainInfo();

        #region 確認是否關閉客戶端

        if (MainScreenControll.g_Instance != null)
        {
            // Re-enables entry 8 of the main screen's disabled-object list.
            MainScreenControll.g_Instance.m_DisAbleObj[8].SetActive(true);
        }

        #endregion

        #region 引導流程

        // Reports back to the tutorial only while it waits on the equipment draw step.
        if (TutorialWnd.g_Instance != null && TutorialWnd.g_Instance.TutorialXML.pSendMessage == "Send_OnShopDrawEquip")
        {
            TutorialWnd.g_Instance.ServerResponse();
        }

        #endregion

        #region 連結至裝備視窗
        UIEventListener.Get(m_LinkEquipWindowButton).onClick = obj =>
        {
            this.LinkEquipWindow();
        };

        m_LinkEquipWindowButton.SetActive(true);
        #endregion
    }

    private void ShowEquipCardAndSetParent(EquipCard equipCard)
    {
        // Indices 0–4 fill the upper grid (five cards), and indices 5 and above fill the lower
        // one. Each card gets OpenEquipInfo as its click handler.
        if(equipCard.m_Index <= 4)
        {
            equipCard.transform.SetParent(this.m_AboveEquipCardsGrid.transform);
        }
        else
        {
            equipCard.transform.SetParent(this.m_FollowingEquipCardsGrid.transform);
        }
        equipCard.OnClick += OpenEquipInfo;
        equipCard.ShowCardResult();
    }

    /// <summary>
    /// 連結至自己所選擇的視窗
    /// </summary>
    void LinkEquipWindow()
    {
        // Two back events unwind the main screen before the equipment view and its equipment tab
        // are opened.
        MainScreenControll.g_Instance.OnBackEvent(null);
        MainScreenControll.g_Instance.OnBackEvent(null);
        MainScreenControll.g_Instance.EquipOnClick(null);
        SelectEquipWnd.g_Instance.onClickEquipWndBtn(null);
    }

    /// <summary>
    /// 裝備物件的現實
    /// </summary>
    /// <param name="equipObj"></param>
    /// <param name="posY"></param>
    /// <param name="flag"></param>
    /// <returns></returns>
    private IEnumerator EquipMobllo(GameObject equipObj, float posY, bool flag = true)
    {
        // First tweens the object to posY. Then, while flag holds, it bobs: the target starts at
        // posY + 10; after reaching it, mobY becomes -10; after reaching posY - 10, the check (>=
        // posY - 10) sets it back to +10.
        var pos = equipObj.transform.localPosition;
        var mobY = 10.0f;
        TweenPosition.Begin(equipObj, m_EquipMobSpeed, new Vector3(pos.x, posY, pos.z));
        yield return new WaitForSeconds(m_EquipMobSpeed);
        while (flag)
        {
            TweenPosition.Begin(equipObj, m_EquipMobSpeed, new Vector3(pos.x, posY + mobY, pos.z));
            yield return new WaitForSeconds(m_EquipMobSpeed);

            if (equipObj.transform.localPosition.y >= posY + 10.0f)
            {
                mobY = -10.0f;
            }
            else if (equipObj.transform.localPosition.y >= posY - 10.0f)
            {
                mobY = 10.0f;
            }
        }
    }

    #region 附加說明

    /// <summary>
    /// 設置更新最後的請求包
    /// </summary>
    private void SetAgainInfo()
    {
        // Each case fills in the cost text, the currency sprite, the title count and m_AddHeroNum
        // for a repeat of the same draw type. Price rows are looked up by fixed ids, and the
        // 1_POINT and 1_REP cases read Point and Reputation respectively.
        this.m_CoinSprite.atlas = GData.dataLoadManager.LoadAtlas("Atlas/Atlas1", false);
        switch (this.m_ShopSellType)
        {
            case C2M_DrawEquip.Colume.EQUIP_DRAW_1_POINT:
                this.m_CoinStr = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3508).pString,
                    _GAMEDATA_<uint, _PRICEDATA_>.GetData(3).Point);
                this.m_CoinSprite.spriteName = "0128";
                m_AgainTitle.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3540).pString, "1");
                m_CoinNum.text = _GAMEDATA_<uint, _PRICEDATA_>.GetData(3).Point.ToString();
                m_AddHeroNum = 1;
                break;
            case C2M_DrawEquip.Colume.EQUIP_DRAW_11_POINT:
                this.m_CoinStr = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3508).pString,
                    _GAMEDATA_<uint, _PRICEDATA_>.GetData(4).Point);
                this.m_CoinSprite.spriteName = "0128";
                // The title uses "10" while m_AddHeroNum is 11 for multi draws.
                m_AgainTitle.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3540).pString, "10");
                m_CoinNum.text = _GAMEDATA_<uint, _PRICEDATA_>.GetData(4).Point.ToString();
                m_AddHeroNum = 11;
                break;
            case C2M_DrawEquip.Colume.EQUIP_DRAW_1_REP:
                this.m_CoinStr = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3508).pString,
                    _GAMEDATA_<uint, _PRICEDATA_>.GetData(1).Reputation);
                this.m_CoinSprite.spriteName = "0142";
                m_AgainTitle.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3540).pString, "1");
                m_CoinNum.text = _GAMEDATA_<uint, _PRICEDATA_>.GetData(1).Reputation.ToString();
                m_AddHeroNum = 1;
                break;
            case C2M_DrawEquip.Colume.EQUIP_DRAW_11_REP:
                this.m_CoinStr = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3508).pString,
                    _GAMEDATA_<uint, _PRICEDATA_>.GetData(2).Reputation);
                this.m_CoinSprite.spriteName = "0142";
                m_AgainTitle.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3540).pString, "10");
                m_CoinNum.text = _GAMEDATA_<uint, _PRICEDATA_>.GetData(2).Reputation.ToString();
                m_AddHeroNum = 11;
                break;
            case C2M_DrawEquip.Colume.EQUIP_DRAW_GREAT_1_POINT:
                this.m_CoinStr = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3508).pString,
                    _GAMEDATA_<uint, _PRICEDATA_>.GetData(11).Point);
                this.m_CoinSprite.spriteName = "0128";
                m_AgainTitle.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3540).pString, "1");
                m_CoinNum.text = _GAMEDATA_<uint, _PRICEDATA_>.GetData(11).Point.ToString();
                m_AddHeroNum = 1;
                break;
            case C2M_DrawEquip.Colume.EQUIP_DRAW_GREAT_10_POINT:
                this.m_CoinStr = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3508).pString,
                    _GAMEDATA_<uint, _PRICEDATA_>.GetData(12).Point);
                this.m_CoinSprite.spriteName = "0128";
                m_AgainTitle.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3540).pString, "10");
                m_CoinNum.text = _GAMEDATA_<uint, _PRICEDATA_>.GetData(12).Point.ToString();
                m_AddHeroNum = 11;
                break;
        }
        // Starts the pulsing again sprite and replaces the again button's click handler.
        StartCoroutine(AgainSprite(true));
        this.m_AgainBtn.SetActive(true);
        UIEventListener.Get(m_AgainBtn).onClick = OnAgainBtn;
    }

    private IEnumerator AgainSprite(bool flag = true)
    {
        // Pulses the sprite between scale 0.8 and 1.0, 0.3 s each way, for as long as the
        // coroutine runs.
        while(flag)
        {
            TweenScale.Begin(m_AgainSprite.gameObject, 0.3f, new Vector3(0.8f, 0.8f, 1f));
            yield return new WaitForSeconds(0.3f);
            TweenScale.Begin(m_AgainSprite.gameObject, 0.3f, new Vector3(1f, 1f, 1f));
            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// 請求再次抽裝備
    /// </summary>
    /// <returns></returns>
    public void OnAgainBtn(GameObject obj)
    {
        CommonAskWnd.Func f = this.ConfirmDrawAgain;
        // If the bag cannot hold m_AddHeroNum more items, a notice with no callback is shown and
        // nothing is sent.
        if (GData.PlayerParams.IsEquipFull(this.m_AddHeroNum))
        {
            CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString,
                _STRINGDATA_.GetString(3035), null, null);
            return;
        }
        else
        {
            var text = string.Empty;
            // The confirm text varies with draw size: string 3505 for multi draws, 3504 for a
            // single one. It is combined with the cost string into format 3521.
            if (m_DrawBDEquipData.Count > 1)
            {
                text = _STRINGDATA_.GetString(3505);
            }
            else
            {
                text = _STRINGDATA_.GetString(3504);
            }
            string checkString = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3521).pString,
                this.m_CoinStr,
                _GAMEDATA_<uint, _STRINGDATA_>.GetData(3522).pString,
                text);

            // The yes callback, ConfirmDrawAgain, is what actually sends the draw request.
            CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString, checkString, f, null, true);
        }
    }

    /// <summary>
    /// 回復至第一層去
    /// </summary>
    /// <returns></returns>
    public void OnBackBtn(GameObject obj)
    {
        // Restores main screen objects 4 and 7, runs the base Back, and destroys this window.
        m_SDTrans.GetComponent<BoxCollider>().enabled = false;
        if (MainScreenControll.g_Instance != null)
        {
            MainScreenControll.g_Instance.m_DisAbleObj[4].SetActive(true);
            MainScreenControll.g_Instance.m_DisAbleObj[7].SetActive(true);
        }
        Back();
        Destroy(this.gameObject);
    }

    /// <summary>
    /// 將物件類型轉換成指定文字
    /// </summary>
    /// <param name="equip"></param>
    /// <returns></returns>
    public string GetEquipClassAddress(_EQUIPDATA_ equip)
    {
        // A null item yields an empty path.
        if (equip == null)
        {
            return string.Empty;
        }

        var endString = string.Empty;
        // Maps in two steps: growth formula to profession, then profession to a folder. For
        // example, WIZARD or WIZARD_DEF becomes PRIEST and then "Data/Equip/4_Priest/" + pPics.
        // GOD becomes ENGINEER and then "3_Caster". An unlisted formula leaves titleIndex at the
        // enum default.
        var titleIndex = default(_HERODATA_.ProfessionType);
        switch (equip.cGrowUpFormula)
        {
            case (byte)C2M_DrawEquip.GrowUpFormula.SABER:
            case (byte)C2M_DrawEquip.GrowUpFormula.SABER_DEF:
                titleIndex = _HERODATA_.ProfessionType.KNIGHT;
                break;
            case (byte)C2M_DrawEquip.GrowUpFormula.RIDER:
            case (byte)C2M_DrawEquip.GrowUpFormula.RIDER_DEF:
                titleIndex = _HERODATA_.ProfessionType.FIGHTER;
                break;
            case (byte)C2M_DrawEquip.GrowUpFormula.WIZARD:
            case (byte)C2M_DrawEquip.GrowUpFormula.WIZARD_DEF:
                titleIndex = _HERODATA_.ProfessionType.PRIEST;
                break;
            case (byte)C2M_DrawEquip.GrowUpFormula.GOD:
            case (byte)C2M_DrawEquip.GrowUpFormula.GOD_DEF:
                titleIndex = _HERODATA_.ProfessionType.ENGINEER;
                break;
            case (byte)C2M_DrawEquip.GrowUpFormula.VIRGIN:
            case (byte)C2M_DrawEquip.GrowUpFormula.VIRGIN_DEF:
                titleIndex = _HERODATA_.ProfessionType.POPE;
                break;
            case (byte)C2M_DrawEquip.GrowUpFormula.ARCHER:
            case (byte)C2M_DrawEquip.GrowUpFormula.ARCHER_DEF:
                titleIndex = _HERODATA_.ProfessionType.GAIN;
                break;
        }
        switch (titleIndex)
        {
            case _HERODATA_.ProfessionType.KNIGHT:
                endString = "Data/Equip/1_Saber/" + equip.pPics;
                break;
            case _HERODATA_.ProfessionType.FIGHTER:
                endString = "Data/Equip/2_Rider/" + equip.pPics;
                break;
            case _HERODATA_.ProfessionType.ENGINEER:
                endString = "Data/Equip/3_Caster/" + equip.pPics;
                break;
            case _HERODATA_.ProfessionType.PRIEST:
                endString = "Data/Equip/4_Priest/" + equip.pPics;
                break;
            case _HERODATA_.ProfessionType.POPE:
                endString = "Data/Equip/5_Pope/" + equip.pPics;
                break;
            case _HERODATA_.ProfessionType.GAIN:
                endString = "Data/Equip/6_Archer/" + equip.pPics;
                break;
        }
        return endString;
    }
    #endregion

    /// <summary>
    /// 看看是否抽到稀有裝備
    /// </summary>
    public void HighRankEquip()
    {
        // Sets the special show flag when any drawn item has cRank of 3 or more. An empty list
        // gives false.
        this.m_MakeItemAnim.m_SpecialShow = this.m_DrawBDEquipData.Any((x) =>
        {
            return x.cRank >= (byte)this.m_RankShow;
        });
    }

    /// <summary>
    /// 傳值比較物件的位置
    /// </summary>
    /// <param name="dbEquip"></param>
    public void EquipInfo(DB_EQUIP_DATA dbEquip, float posX = 0)
    {
        // Hides this window and opens a detail window under the main screen, with its selection,
        // name, rank and skill parts moved to fixed positions and its buttons hidden.
        g_Instance.gameObject.SetActive(false);
        var equipDetail = EquipDetailWnd.Create(true);
        equipDetail.m_WndObj = g_Instance.gameObject;
        equipDetail.transform.parent = this.m_MainScreenControll.transform;
        equipDetail.transform.localPosition = new Vector3(0, 0, -5);
        equipDetail.m_ButtonObj.SetActive(false);
        equipDetail.m_SelectEquipObj.transform.localPosition = new Vector3(-305, 108, -8);
        equipDetail.m_EquipNameObj.transform.localPosition = new Vector3(-305, 10, -5);
        equipDetail.m_SelectRankObj.transform.localPosition = new Vector3(-375, -40, -10);
        equipDetail.m_SkillCommonObj.transform.localPosition = new Vector3(-305, -162, -10);
        equipDetail.SetData(dbEquip);

        // For multi draws, adds a 1280×630 collider so the detail can be swiped. It also pops one
        // entry off the back stack for each detail created this way.
        if (this.m_DrawBDEquipData.Count > 1)
        {
            var boxCollider = equipDetail.gameObject.AddComponent<BoxCollider>();
            boxCollider.center = new Vector3(0, -36, 0);
            boxCollider.size = new Vector3(1280, 630, 1);
            UIEventListener.Get(equipDetail.gameObject).onDrag += OnDragEquipDetail;
            UIEventListener.Get(equipDetail.gameObject).onPress += OnPressEquipDetail;
            m_MainScreenControll.m_BackEvent.Pop();
        }

        // posX chooses the slot: 0 is center, -1280 is left, 1280 is right. Any other value shows
        // the window but stores it in no slot.
        if (posX == 0f)
        {
            m_EquipDetail = equipDetail;
            var pos = m_EquipDetail.transform.localPosition;
            m_EquipDetail.transform.localPosition = new Vector3(0f, pos.y, pos.z);
        }
        else if (posX == -1280f)
        {
            m_LeftEquipDetail = equipDetail;
            var pos = m_LeftEquipDetail.transform.localPosition;
            m_LeftEquipDetail.transform.localPosition = new Vector3(posX, pos.y, pos.z);
        }
        else if (posX == 1280f)
        {
            m_RightEquipDetail = equipDetail;
            var pos = m_RightEquipDetail.transform.localPosition;
            m_RightEquipDetail.transform.localPosition = new Vector3(posX, pos.y, pos.z);
        }

        if (MainScreenControll.g_Instance != null)
        {
            this.m_MainScreenControll.m_DisAbleObj[8].SetActive(true);
        }
    }

    public void OpenEquipInfo(EquipCard obj)
    {
        // Clears all three slots before rebuilding them around the tapped card.
        if (m_EquipDetail != null)
        {
            Destroy(m_EquipDetail.gameObject);
        }
        if (m_LeftEquipDetail != null)
        {
            Destroy(m_LeftEquipDetail.gameObject);
        }
        if (m_RightEquipDetail != null)
        {
            Destroy(m_RightEquipDetail.gameObject);
        }

        // For multi draws, back closes the whole carousel via CloseAllEquipDetail.
        if (m_DrawBDEquipData.Count > 1)
        {
            MainScreenControll.g_Instance.m_BackEvent.Push(CloseAllEquipDetail);
        }

        // Builds the left neighbour only when the card is not the first, and the right neighbour
        // only when it is not the last. For example, index 0 of 11 gets center and right; index 10
        // gets left and center.
        if (obj.m_Index > 0)
        {
            EquipInfo(m_DrawBDEquipData[obj.m_Index - 1], -1280f);
            m_LeftBtn.SetActive(true);
        }

        EquipInfo(obj.m_DBEquip, 0f);
        equipCardIndex = obj.m_Index;

        if (obj.m_Index < m_DrawBDEquipData.Count - 1)
        {
            EquipInfo(m_DrawBDEquipData[obj.m_Index + 1], 1280f);
            m_RightBtn.SetActive(true);
        }
        // The arrows are moved under the main screen so they stay visible while EquipInfo has this
        // window hidden.
        m_LeftBtn.transform.parent = m_MainScreenControll.gameObject.transform;
        m_RightBtn.transform.parent = m_MainScreenControll.gameObject.transform;
        // The left arrow calls RightMobllo, which slides content right to show the previous item.
        // The right arrow calls LeftMobllo to show the next.
        UIEventListener.Get(m_LeftBtn).onClick = RightMobllo;
        UIEventListener.Get(m_RightBtn).onClick = LeftMobllo;
    }

    #region 裝備資訊的處理方式
    public void OnDragEquipDetail(GameObject obj, Vector2 delta)
    {
        // Moves all present slots together horizontally. Dragging right is blocked when there is
        // no left neighbour, and dragging left when there is no right one.
        Vector3 temp = new Vector3(delta.x, 0, 0);
        if (m_LeftEquipDetail == null)
        {
            if (delta.x > 0)
            {
                temp = Vector3.zero;
            }
        }
        if (m_RightEquipDetail == null)
        {
            if (delta.x < 0)
            {
                temp = Vector3.zero;
            }
        }

        m_EquipDetail.transform.localPosition += temp;
        if (m_LeftEquipDetail != null)
        {
            m_LeftEquipDetail.transform.localPosition += temp;
        }
        if (m_RightEquipDetail != null)
        {
            m_RightEquipDetail.transform.localPosition += temp;
        }
    }

    public void OnPressEquipDetail(GameObject obj, bool flag)
    {
        if (!flag)
        {
            // On release, a center x at or beyond ±320, a quarter of the 1280 slot width, commits
            // the slide. Otherwise all slots tween back to -1280, 0 and 1280 over
            // m_BackDetailWndSpeed.
            if (m_EquipDetail.transform.localPosition.x <= -320)
            {
                LeftMobllo(null);
            }
            if (m_EquipDetail.transform.localPosition.x >= 320)
            {
                RightMobllo(null);
            }
            if (m_EquipDetail.transform.localPosition.x > -320)
            {
                if (m_EquipDetail.transform.localPosition.x < 320)
                {
                    var pos = m_EquipDetail.transform.localPosition;
                    TweenPosition.Begin(m_EquipDetail.gameObject, m_BackDetailWndSpeed, new Vector3(0f, pos.y, pos.z));
                    if (m_LeftEquipDetail != null)
                    {
                        var PosLeft = m_LeftEquipDetail.transform.localPosition;
                        TweenPosition.Begin(m_LeftEquipDetail.gameObject, m_BackDetailWndSpeed, new Vector3(-1280f, PosLeft.y, PosLeft.z));
                    }
                    if (m_RightEquipDetail != null)
                    {
                        var PosRight = m_RightEquipDetail.transform.localPosition;
                        TweenPosition.Begin(m_RightEquipDetail.gameObject, m_BackDetailWndSpeed, new Vector3(1280f, PosRight.y, PosRight.z));
                    }
                }
            }
        }
    }

    /// <summary>
    /// 裝備礼包裝備向左滑動
    /// </summary>
    /// <param name="obj"></param>
    private void LeftMobllo(GameObject obj)
    {
        // Slides every slot one width left over m_MoblloDetailWndSpeed. The center's finish
        // callback rebuilds the slots for the next index.
        var posCenter = m_EquipDetail.transform.localPosition;
        TweenPosition.Begin(m_EquipDetail.gameObject, m_MoblloDetailWndSpeed, new Vector3(-1280f, posCenter.y, posCenter.z)).AddOnFinished(MakeNewLeftrDetail);
        if (m_LeftEquipDetail != null)
        {
            var posLeft = m_LeftEquipDetail.transform.localPosition;
            TweenPosition.Begin(m_LeftEquipDetail.gameObject, m_MoblloDetailWndSpeed, new Vector3(-2560f, posLeft.y, posLeft.z));
        }
        if (m_RightEquipDetail != null)
        {
            var posRight = m_RightEquipDetail.transform.localPosition;
            TweenPosition.Begin(m_RightEquipDetail.gameObject, m_MoblloDetailWndSpeed, new Vector3(0f, posRight.y, posRight.z));
        }
    }

    /// <summary>
    /// 設置最左邊的位置
    /// </summary>
    public void MakeNewLeftrDetail()
    {
        // Expects a right neighbour to exist. The center and left windows are destroyed and
        // equipCardIndex advances, for example from 3 to 4, giving left 3, center 4, right 5.
        Destroy(m_EquipDetail.gameObject);
        if (m_LeftEquipDetail != null)
        {
            Destroy(m_LeftEquipDetail.gameObject);
        }

        equipCardIndex++;
        EquipInfo(m_DrawBDEquipData[equipCardIndex - 1], -1280f);
        EquipInfo(m_DrawBDEquipData[equipCardIndex], 0f);
        // m_RightEquipDetail still holds the old right window here, because the two calls above
        // only replace the left and center slots. That is why it is destroyed only after the new
        // center is built.
        Destroy(m_RightEquipDetail.gameObject);
        m_LeftBtn.SetActive(true);

        // On the last item, for example index 10 of 11, no right window is built and the right
        // arrow hides.
        if (equipCardIndex + 1 < m_DrawBDEquipData.Count)
        {
            EquipInfo(m_DrawBDEquipData[equipCardIndex + 1], 1280f);
            m_RightBtn.SetActive(true);
        }
        else
        {
            m_RightBtn.SetActive(false);
        }
    }

    /// <summary>
    /// 裝備礼包裝備向右滑動
    /// </summary>
    /// <param name="obj"></param>
    private void RightMobllo(GameObject obj)
    {
        // Mirror of LeftMobllo: slides every slot one width right. When the center finishes
        // moving, MakeNewRightDetail steps back one index.
        var posCenter = m_EquipDetail.transform.localPosition;
        TweenPosition.Begin(m_EquipDetail.gameObject, m_MoblloDetailWndSpeed, new Vector3(1280f, posCenter.y, posCenter.z)).AddOnFinished(MakeNewRightDetail);
        if (m_LeftEquipDetail != null)
        {
            var posLeft = m_LeftEquipDetail.transform.localPosition;
            TweenPosition.Begin(m_LeftEquipDetail.gameObject, m_MoblloDetailWndSpeed, new Vector3(0f, posLeft.y, posLeft.z));
        }
        if (m_RightEquipDetail != null)
        {
            var posRight = m_RightEquipDetail.transform.localPosition;
            TweenPosition.Begin(m_RightEquipDetail.gameObject, m_MoblloDetailWndSpeed, new Vector3(2560f, posRight.y, posRight.z));
        }
    }

    /// <summary>
    /// 設置最右邊的位置
    /// </summary>
    private void MakeNewRightDetail()
    {
        // Expects a left neighbour. equipCardIndex goes down, for example from 4 to 3, giving
        // right 4, center 3 and left 2 when the index is above 0.
        Destroy(m_EquipDetail.gameObject);
        if (m_RightEquipDetail != null)
        {
            Destroy(m_RightEquipDetail.gameObject);
        }

        equipCardIndex--;
        EquipInfo(m_DrawBDEquipData[equipCardIndex + 1], 1280f);
        EquipInfo(m_DrawBDEquipData[equipCardIndex], 0f);
        // The left slot still holds the old left window, because only the right and center slots
        // were replaced above.
        Destroy(m_LeftEquipDetail.gameObject);
        m_RightBtn.SetActive(true);

        if (equipCardIndex > 0)
        {
            EquipInfo(m_DrawBDEquipData[equipCardIndex - 1], -1280f);
            m_LeftBtn.SetActive(true);
        }
        else
        {
            m_LeftBtn.SetActive(false);
        }
    }

    public void CloseAllEquipDetail(GameObject obj)
    {
        // Returns the arrows to this window, hides them, destroys every detail window and shows
        // the draw result again.
        m_LeftBtn.transform.parent = gameObject.transform;
        m_RightBtn.transform.parent = gameObject.transform;
        m_LeftBtn.SetActive(false);
        m_RightBtn.SetActive(false);

        if (m_EquipDetail != null)
        {
            Destroy(m_EquipDetail.gameObject);
        }
        if (m_LeftEquipDetail != null)
        {
            Destroy(m_LeftEquipDetail.gameObject);
        }
        if (m_RightEquipDetail != null)
        {
            Destroy(m_RightEquipDetail.gameObject);
        }

        this.gameObject.SetActive(true);
    }
    #endregion

    #region 再行抽取一張卡
    /// <summary>
    /// 確認再行抽取一張裝備卡
    /// </summary>
    private bool ConfirmDrawAgain()
    {
        // Sends a draw request of the same type as the current one, then pops the top back-stack
        // entry.
        var drawEquip = new C2M_DrawEquip();
        drawEquip.DrawEquipType = (byte)this.m_ShopSellType;
        MainScreenControll.g_Instance.PostPacket(drawEquip);
        g_Instance.m_MainScreenControll.m_BackEvent.Pop();
        return true;
    }

    #endregion


}
