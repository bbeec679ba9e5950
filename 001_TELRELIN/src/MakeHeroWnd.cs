/*
 * Shows the result of a hero card draw, from the server reply to the final buttons. SetData copies
 * the M2C_DrawCard lists and builds one HeroCard per hero. The cards are indexed new heroes first,
 * then repeat heroes, then the optional additional hero, and m_AllDrawBDHeroDataList holds the
 * heroes in that same order. The flow runs OpenReadyDialog, then NextStepDialog (a draggable
 * target), then the animation and ShowHeroCards, then ShowDrawResult and the confirm button.
 * ShowDrawDialogs then plays per-hero dialogs and offers a repeat draw and a party link. Clicking
 * a card opens a swipeable three-panel detail view that m_HeroCardIndex tracks.
 */
using UnityEngine;
using System.Collections;
using TELRELIN;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TELRELIN.GameData;
using TELRELIN.Localization;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network.Protocols.GameClient;

public class MakeHeroWnd : BaseWnd
{
	[HideInInspector] public List<DB_HERO_DATA> m_NewDrawBDHeroDataList = new List<DB_HERO_DATA>();			//新抽出英雄ListBD
	[HideInInspector] public List<DB_HERO_DATA> m_RepeatDrawBDHeroDataList = new List<DB_HERO_DATA>();		//重复抽出英雄ListBD
	[HideInInspector] public DB_HERO_DATA m_AdditionalDrawDBHeroData = new DB_HERO_DATA();					//额外抽出英雄BD
	[HideInInspector] public List<DB_ITEM_DATA> m_DrawBDItemData = new List<DB_ITEM_DATA>();					//抽出道具数组
	/// <summary>
	/// Draw kind taken from the reply; SetAgainInfo uses it to price a repeat and SendDrawReq sends
	/// it back unchanged, so a repeat asks for the same kind of draw.
	/// </summary>
	[HideInInspector] public C2M_DrawCard.Colume m_DrawType;
	/// <summary>
	/// Chooses whether the additional card shows stone text or a new icon, and whether
	/// ShowDrawDialogs adds that hero to the new-hero list so it also gets a draw dialog.
	/// </summary>
	[HideInInspector] public bool m_IsAdditionalHeroRepeat;													//額外の英雄可能もう抽出

	/// <summary>
	/// Every drawn hero in card-index order (new, repeat, additional); HeroCard.m_Index and
	/// m_HeroCardIndex index straight into this list, so the order must match the indices
	/// CreateHeroCards hands out.
	/// </summary>
	[HideInInspector] public List<DB_HERO_DATA> m_AllDrawBDHeroDataList = new List<DB_HERO_DATA>();			//抽出英雄List
	private List<HeroCard> m_NewHeroCardList = new List<HeroCard>();										//新抽出英雄カードList
	private List<HeroCard> m_RepeatHeroCardList = new List<HeroCard>();										//重复抽出英雄カードList
	private HeroCard m_AdditionalHeroCard;																	//額外の英雄カード
	public UIGrid m_AboveHeroCardsGrid;																		//１～４枚目英雄カードパネル
	public UIGrid m_FollowingHeroCardsGrid;																	//５～１１枚目英雄カードパネル
	/// <summary>
	/// Index into m_AllDrawBDHeroDataList of the hero whose detail panel sits in the centre;
	/// MakeNewLeftDetail adds one and MakeNewRightDetail subtracts one.
	/// </summary>
	private int m_HeroCardIndex = 0;
	public GameObject m_ConfirmButton;
	public GameObject m_LinkEditPartyButton;
	/// <summary>
	/// Rank threshold for HighRankHero: any new or repeat hero with rank 3 or more turns on the
	/// full special animation.
	/// </summary>
	private int m_RankShow = 3;
	/// <summary>
	/// Centre detail panel at local x 0; m_LeftHeroDetail sits at -1280 and m_RightHeroDetail at
	/// 1280, one screen width apart, and all three move together while swiping.
	/// </summary>
	private HeroDetailWnd m_HeroDetail = new HeroDetailWnd();
	private HeroDetailWnd m_LeftHeroDetail = new HeroDetailWnd();
	private HeroDetailWnd m_RightHeroDetail = new HeroDetailWnd();
	/// <summary>
	/// Tween durations in seconds: sliding a whole panel to a neighbour, and snapping back to the
	/// rest positions when a drag is released short of the threshold.
	/// </summary>
	private float m_MoblloDetailWndSpeed = 0.5f;
	private float m_BackDetailWndSpeed = 0.3f;
	/// <summary>
	/// Set by SetAgainInfo to 1 or 11 and passed to IsHeroFull before a repeat draw is allowed; it
	/// stays 0 if the draw type matched no case.
	/// </summary>
	private int m_AddHeroNum;																				//リーダーシップで再抽出の時にかかる人数
	public MakeHeroAnim m_MakeHeroAnim;
	public GameObject m_Dialog;																				//ダイアログ
	public UILabel m_DialogLabel;																			//ダイアログ説明
	public UISprite m_ShowHoreImage;
	public UISprite[] m_RankStar;																			//英雄の星Level表示
	public UILabel m_HoreName;
	[HideInInspector] public AudioSource m_KeyBoardSound;
	public GameObject m_LeftBtn;
	public GameObject m_RightBtn;
	public Transform m_SDTrans;
	public GameObject m_SayObj;
	
	public UILabel m_SDLabel;
	/// <summary>
	/// Set by ShowDrawDialog once the dialog chain passes the last new hero; ShowDrawDialogs waits
	/// on it with WaitUntil.
	/// </summary>
	private bool isShowDrawDialogComplete = false;

	public HeroCard m_HeroCard;
	public GameObject m_ShowHeroCard;																		//RankカードShow
	public Transform m_CardsTransform;
	public UIGrid m_CardGrid;				
	public GameObject m_Target;																				//カード引く為の的
	public UISprite m_TargetSprite;
	public GameObject m_Mask;																				//英雄カードを抽出するマスク
	
	public GameObject m_SkipBtn;																			//スキップボタン
	
	//再抽出ボタン
	public GameObject m_AgainBtn;
	public UISprite m_AgainSprite;
	public UILabel m_AgainTitle;
	public UISprite m_CoinSprite;
	public UILabel m_CoinNum;
	/// <summary>
	/// Cost text built in SetAgainInfo and inserted into OnAgainBtn's confirmation message; it
	/// stays empty until SetAgainInfo has run.
	/// </summary>
	private string m_CoinStr = string.Empty;


	//カードを引く為の的モブロ。
	private IEnumerator MoblloTarget(bool flag)
	{
		// flag never changes inside the loop, so the target keeps bobbing (0.8 s tween to y -13, a
		// 0.85 s wait, then a jump back to y -47) until the coroutine is stopped from outside, for
		// example by StopAllCoroutines in ShowDrawResult.
		while(flag)
		{
			TweenPosition.Begin(m_TargetSprite.gameObject, 0.8f, new Vector3(0, -13, 0));
			yield return new WaitForSeconds(0.85f);
			m_TargetSprite.transform.localPosition = new Vector3(0,-47,0);
		}
	}

	#region Init

	//英雄ウィンドウ
	public static MakeHeroWnd g_Instance = null;
	public static MakeHeroWnd Create()
	{
		// Only one window exists at a time: a previous instance is destroyed before the prefab is
		// loaded again.
		if (g_Instance != null)
			Destroy(g_Instance.gameObject);

		g_Instance = GData.dataLoadManager.LoadUI<MakeHeroWnd>("THSGUIEx/HeroWnd/MakeHeroWnd", true);
		g_Instance.transform.parent = MainScreenControll.g_Instance.transform;
		g_Instance.gameObject.transform.localPosition = Vector3.zero;
		g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
		// Pushes OnBackBtn onto the main screen's back stack so that a back press closes this
		// window; SendDrawReq and HeroInfo later pop entries from the same stack.
		g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
		return g_Instance;
	}

	void Awake()
	{
	}

	void Start()
	{
		StartCoroutine(GData.SetBackgroundMusic("112", true));
	}

	//DBデータを元にカードを作る用意
	public void SetData(M2C_DrawCard protocol)
	{
		// The byte from the protocol is cast back to the request enum so that the same value can
		// be sent again in SendDrawReq.
		m_DrawType = (C2M_DrawCard.Colume)protocol.DrawType;
		m_NewDrawBDHeroDataList = protocol.heros.ToList();
		m_DrawBDItemData = protocol.ChangeItems.ToList();
		m_RepeatDrawBDHeroDataList = protocol.Repeatheros.ToList();
		m_AdditionalDrawDBHeroData = protocol.additionalDBHeroData;
		m_IsAdditionalHeroRepeat = protocol.isAdditionalHeroReapeat;

		// Must run after every list above is filled, because CreateHeroCards reads them to build
		// the cards and m_AllDrawBDHeroDataList.
		CreateHeroCards();
	}

	public void OpenReadyDialog()
	{
		m_SayObj.SetActive(true);
		// Shows the speech bubble; NextStepDialog replaces it with the keyboard and target after
		// 1.5 seconds.
		m_SDLabel.text = _STRINGDATA_.GetString(3031);
		StartCoroutine(NextStepDialog());
	}

	public void OnDragTarget(GameObject obj, Vector2 delta)
	{
		// Any drag on the target, whatever its direction or size, hides the target and starts the
		// produce animation.
		StopCoroutine(MoblloTarget(false));
		m_Target.SetActive(false);
		m_MakeHeroAnim.OpenProduceAnim();
	}

	//抽出した英雄がいる時、会話を出現させる
	public void ShowSD()
	{
		// A draw that yielded no new or repeat heroes skips the speech and card animation
		// entirely.
		if (m_NewDrawBDHeroDataList.Count + m_RepeatDrawBDHeroDataList.Count == 0)
			return;

		StartCoroutine(ActiveHeroSD());
	}

	IEnumerator NextStepDialog()
	{
		yield return new WaitForSeconds(1.50f);

		// The AudioSource is added at runtime and kept in m_KeyBoardSound so that the keyboard
		// sound plays from this window.
		m_KeyBoardSound = gameObject.AddComponent<AudioSource>();
		GData.PlayAudioClip("02b", m_KeyBoardSound);
		
		m_SayObj.SetActive(false);
		m_SDTrans.GetComponent<BoxCollider>().enabled = false;
		m_MakeHeroAnim.OpenHeroKeyboard();
		m_Target.SetActive(true);
		// += adds a handler each time this runs, so every pass through NextStepDialog adds one
		// more drag callback on the target.
		UIEventListener.Get(m_Target).onDrag += OnDragTarget;
		StartCoroutine(MoblloTarget(true));

		//チュートリアル中の時、アニメスキップボタンを消す
		if(TutorialWnd.g_Instance == null)
		{
			while(m_KeyBoardSound == null)
			{
				yield return null;
			}
			//アニメスキップボタンをつける
			m_SkipBtn.SetActive(true);
			// = replaces any earlier click handler; the skip button hands straight to
			// MakeHeroAnim.Skip.
			UIEventListener.Get(m_SkipBtn).onClick = m_MakeHeroAnim.Skip;
		}
		yield break;
	}

	//ドローしたカードウィンドウを作る
	private void CreateHeroCards()
	{
		// One counter runs across all three groups. For example, 3 new heroes, 7 repeats and an
		// additional hero get indices 0 to 2, 3 to 9 and 10.
		int index = 0;
		foreach (DB_HERO_DATA newDrawBDHero in m_NewDrawBDHeroDataList)
		{
			HeroCard heroCard = CreateHeroCard(newDrawBDHero, index++);
			m_AllDrawBDHeroDataList.Add(newDrawBDHero);
			m_NewHeroCardList.Add(heroCard);
		}
		foreach (DB_HERO_DATA repeatDrawBDHero in m_RepeatDrawBDHeroDataList)
		{
			HeroCard heroCard = CreateHeroCard(repeatDrawBDHero, index++);
			m_AllDrawBDHeroDataList.Add(repeatDrawBDHero);
			m_RepeatHeroCardList.Add(heroCard);
		}
		// A heroID of 0 means there is no additional hero; its card is held alone in
		// m_AdditionalHeroCard rather than in either card list.
		if (m_AdditionalDrawDBHeroData.heroID != 0)
		{
			m_AdditionalHeroCard = CreateHeroCard(m_AdditionalDrawDBHeroData, index++);
			m_AllDrawBDHeroDataList.Add(m_AdditionalDrawDBHeroData);
		}
	}

	//リーダーシップ再抽出時、会話を出現させる
	IEnumerator ActiveHeroSD()
	{
		GData.PlayAudioClip("hit/charge003", null);

		// Expects the call effect object to be in m_EffectObjList already; only the first child
		// particle system named light04-1 is switched off.
		foreach (ParticleSystem effect in m_MakeHeroAnim.m_EffectObjList.FirstOrDefault(x => x.name == "sys_call02a2(Clone)").GetComponentsInChildren<ParticleSystem>())
		{
			if (effect.name == "light04-1")
			{
				effect.gameObject.SetActive(false);
				break;
			}
		}

		yield return new WaitForSeconds(1.50f);

		// The card animation opens 1.5 seconds after the charge sound starts.
		m_MakeHeroAnim.OpenCardAnim();

		yield break;
	}

	public IEnumerator ShowHeroCards()
	{
		//一旦初めのカードを削除する。
		foreach (HeroCard heroCard in m_CardGrid.GetComponentsInChildren<HeroCard>())
		{
			// Clears any HeroCard left under m_CardGrid before the drawn cards are revealed.
			Destroy(heroCard.gameObject);
		}

		//カードのSHOW。
		m_Mask.SetActive(true);
		m_ShowHeroCard.gameObject.SetActive(true);
		foreach (HeroCard heroCard in m_NewHeroCardList)
		{
			// Yielding each ShowCard reveals the new cards one after another rather than all at
			// once; the repeat cards below pass true to ShowCard.
			yield return heroCard.ShowCard();
		}
		foreach (HeroCard heroCard in m_RepeatHeroCardList)
		{
			yield return heroCard.ShowCard(true);
		}
		if (m_AdditionalHeroCard != null)
		{
			m_AdditionalHeroCard.ShowCard(m_IsAdditionalHeroRepeat);
		}

		m_SayObj.SetActive(true);									
		m_SDLabel.text = _STRINGDATA_.GetString(3032);				//引い結果をSDに話させる。
		// The result line stays up for 2 seconds before the cards are laid out.
		yield return new WaitForSeconds(2);

		//引いたカードの自動整理。
		ShowDrawResult();
	}
	
	/// <summary>
	/// HeroCardのカードを作る
	/// </summary>
	private HeroCard CreateHeroCard(DB_HERO_DATA dbHeroData, int nIndex)
	{
		// Copies the m_HeroCard template under m_CardsTransform; the hero portrait stays hidden
		// until SetHeroCardParent places the card in a grid.
		HeroCard heroCard = (HeroCard)Instantiate(m_HeroCard);
		heroCard.transform.SetParent(m_CardsTransform);
		heroCard.SetData(dbHeroData, nIndex);
		heroCard.m_HeroSD.SetActive(false);
		
		return heroCard;
	}
	
	/// <summary>
	/// HeroCardの位置を決める
	/// 上段には1～4枚後のカード
	/// 下段には4枚以上後のカード
	/// </summary>
	private void SetHeroCardParent(HeroCard heroCard)
	{
		// The split uses the zero-based index: cards 0 to 4 (five cards) go to the upper grid and
		// 5 and above to the lower grid, so an 11-card draw puts 5 above and 6 below.
		if (heroCard.m_Index <= 4)
		{
			heroCard.transform.SetParent(m_AboveHeroCardsGrid.transform);
		}
		else
		{
			heroCard.transform.SetParent(m_FollowingHeroCardsGrid.transform);
		}

		heroCard.m_HeroSD.SetActive(true);

		//カードをクリックしたら英雄詳細が見られる
		heroCard.OnClick += OpenHeroInfo;
		heroCard.gameObject.SetActive(true);
	}

	//全ての英雄カードのアドレスが正しく配置したら。
	public void ShowDrawResult()
	{
		// Reached from the end of ShowHeroCards or through the skip path. StopAllCoroutines halts
		// any reveal, the target bobbing and the other running coroutines.
		m_SkipBtn.SetActive(false);

		StopAllCoroutines();

		//確認ボタンを押してから抽出英雄を「新規抽出」と「重複抽出）に分けるのでここで英雄カードの座標が同じ

		if (m_AllDrawBDHeroDataList.Count == 1)
		{
			if (m_NewHeroCardList.Count == 1)
			{
				SetHeroCardParent(m_NewHeroCardList[0]);
				m_NewHeroCardList[0].ShowNewIcon();
			}
			else if (m_RepeatHeroCardList.Count == 1)
			{
				SetHeroCardParent(m_RepeatHeroCardList[0]);
				m_RepeatHeroCardList[0].ShowGetStoneText();
			}
		}
		else if (m_AllDrawBDHeroDataList.Count == 11)
		{
			foreach (HeroCard newHeroCard in m_NewHeroCardList)
			{
				SetHeroCardParent(newHeroCard);
				newHeroCard.ShowNewIcon();
			}
			foreach (HeroCard newHeroCard in m_RepeatHeroCardList)
			{
				SetHeroCardParent(newHeroCard);
				newHeroCard.ShowGetStoneText();
			}
			// In the 11-hero branch the additional card is placed without a null check.
			SetHeroCardParent(m_AdditionalHeroCard);
			if (m_IsAdditionalHeroRepeat)
			{
				m_AdditionalHeroCard.ShowGetStoneText();
			}
			else
			{
				m_AdditionalHeroCard.ShowNewIcon();
			}
			// Reposition is needed after reparenting so each grid lays out its new children.
			m_AboveHeroCardsGrid.Reposition();
			m_FollowingHeroCardsGrid.Reposition();
		}

		// = replaces any earlier confirm handler.
		UIEventListener.Get(m_ConfirmButton).onClick = _ => OnConfirmButtonClick();
		m_ConfirmButton.SetActive(true);
	}
	
	#endregion
	
	#region Quick

	/// <summary>
	/// 手に入った英雄
	/// </summary>
	private void OnConfirmButtonClick()
	{
		StartCoroutine(ShowDrawDialogs());
	}
	
	/// <summary>
	/// 確認ボタンを押してからの様々なインフォ表示
	/// </summary>
	private IEnumerator ShowDrawDialogs()
	{
		// A non-repeat additional hero joins the new list here so that it also gets a draw dialog.
		if (m_AdditionalHeroCard != null && m_IsAdditionalHeroRepeat == false)
		{
			m_NewDrawBDHeroDataList.Add(m_AdditionalDrawDBHeroData);
		}
		// Starts the dialog chain at the first new hero; each dialog's close callback moves it on.
		ShowDrawDialog(0);

		// Waits until ShowDrawDialog has run past the last new hero.
		yield return new WaitUntil(() => isShowDrawDialogComplete);
		SetAgainInfo();

		foreach (HeroCard repeatHeroCard in m_RepeatHeroCardList)
		{
			// Repeat cards, and below a repeated additional card, switch from stone text to the
			// hero icon once the dialogs are done.
			repeatHeroCard.ShowHeroIcon();
		}
		if (m_AdditionalHeroCard != null && m_IsAdditionalHeroRepeat)
		{
			m_AdditionalHeroCard.ShowHeroIcon();
		}

		//テュートリアル終了時、ボタン有効化
		if (MainScreenControll.g_Instance != null)
		{
			// Re-enables entry 8 of the main screen's m_DisAbleObj.
			MainScreenControll.g_Instance.m_DisAbleObj[8].SetActive(true);
		}
		
		//テュートリアル中の時、次の処理へ進める
		if (TutorialWnd.g_Instance != null && TutorialWnd.g_Instance.TutorialXML.pSendMessage == "Send_OnShopDrawHero")
		{
			TutorialWnd.g_Instance.ServerResponse();
		}
		UIEventListener.Get(m_LinkEditPartyButton).onClick = _ => LinkEditPartyWindow();
		m_LinkEditPartyButton.SetActive(true);
		yield break;
	}

	/// <summary>
	/// DeviceDrawシグナル
	/// </summary>
	private void ShowDrawDialog(int nIndex)
	{
		// Chains itself through DialogWnd callbacks. With 2 new heroes it opens the dialog for
		// index 0, then index 1, and the call with index 2 sets the completion flag; with no new
		// heroes the flag is set at once.
		if (nIndex < m_NewDrawBDHeroDataList.Count)
		{
			_HERODATA_ heroData = _GAMEDATA_<uint, _HERODATA_>.GetData(m_NewDrawBDHeroDataList[nIndex].heroID);
			if (heroData != null)
			{
				// ++nIndex inside the delegate moves the captured index forward just before the
				// next call.
				DialogWnd.Create(heroData.unDrawDialogXID, delegate { ShowDrawDialog(++nIndex); });
			}
		}
		else
		{
			isShowDrawDialogComplete = true;
		}
	}
	#endregion

	//パーティ設定のLinkボタン
	private void LinkEditPartyWindow()
	{
		//このウィンドウと一つ前のWindowを閉じる。
		MainScreenControll.g_Instance.OnBackEvent(null);
		// The back event runs twice, closing this window and the one behind it, before the hero
		// window and its party view open.
		MainScreenControll.g_Instance.OnBackEvent(null);
		
		//英雄ウィンドウを開く
		MainScreenControll.g_Instance.HeroOnClick(null);
		SelectHeroWnd.g_Instance.onClickHeroPrtyBtn(null);
	}

	private void SetAgainInfo()
	{
		// Each case picks a price row and a currency field, a sprite and a title count, and sets
		// the slot count. The ten-draw cases use 11 slots, matching the 11 cards of a ten draw.
		m_CoinSprite.atlas = GData.dataLoadManager.LoadAtlas("Atlas/Atlas1", false);
		switch (m_DrawType)
		{
			//リーダーシップ１回目
			case C2M_DrawCard.Colume.ONECOMMON:
			m_CoinStr = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3508).pString, _GAMEDATA_<uint, _PRICEDATA_>.GetData(3).Point);
			m_CoinSprite.spriteName = "0128";
			m_AgainTitle.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3540).pString, "1");
			m_CoinNum.text = _GAMEDATA_<uint, _PRICEDATA_>.GetData(3).Point.ToString();
			m_AddHeroNum = 1;
			break;
			//リーダーシップ10回目
			case C2M_DrawCard.Colume.TENCOMMON:
			m_CoinStr = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3508).pString, _GAMEDATA_<uint, _PRICEDATA_>.GetData(4).Point);
			m_CoinSprite.spriteName = "0128";
			m_AgainTitle.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3540).pString, "10");
			m_CoinNum.text = _GAMEDATA_<uint, _PRICEDATA_>.GetData(4).Point.ToString();
			m_AddHeroNum = 11;
			break;
			//リーダーシップ繁租１回目
			case C2M_DrawCard.Colume.ONEUNCOMMON:
		    
			m_CoinStr = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3508).pString, _GAMEDATA_<uint, _PRICEDATA_>.GetData(1).Reputation);
			m_CoinSprite.spriteName = "0142";
			m_AgainTitle.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3540).pString, "1");
			m_CoinNum.text = _GAMEDATA_<uint, _PRICEDATA_>.GetData(1).Reputation.ToString();
			m_AddHeroNum = 1;
			break;
			//リーダーシップ家租１回目
			case C2M_DrawCard.Colume.TENUNCOMMON:
		    
			m_CoinStr = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3508).pString, _GAMEDATA_<uint, _PRICEDATA_>.GetData(2).Reputation);
			m_CoinSprite.spriteName = "0142";
			m_AgainTitle.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3540).pString, "10");
			m_CoinNum.text = _GAMEDATA_<uint, _PRICEDATA_>.GetData(2).Reputation.ToString();
			m_AddHeroNum = 11;
			break;
			//外交１回目
			case C2M_DrawCard.Colume.ONERARE:
			m_CoinStr = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3508).pString, _GAMEDATA_<uint, _PRICEDATA_>.GetData(11).Point);
			m_CoinSprite.spriteName = "0128";
			m_AgainTitle.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3540).pString, "1");
			m_CoinNum.text = _GAMEDATA_<uint, _PRICEDATA_>.GetData(11).Point.ToString();
			m_AddHeroNum = 1;
			break;
			//外交１０回目
			case C2M_DrawCard.Colume.TENRARE:
			m_CoinStr = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3508).pString, _GAMEDATA_<uint, _PRICEDATA_>.GetData(12).Point);
			m_CoinSprite.spriteName = "0128";
			m_AgainTitle.text = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3540).pString, "10");
			m_CoinNum.text = _GAMEDATA_<uint, _PRICEDATA_>.GetData(12).Point.ToString();
			m_AddHeroNum = 11;
			break;
		}

		// Starts the endless pulse on the repeat button; it runs until the window's coroutines are
		// stopped or the window is destroyed.
		StartCoroutine(AgainSprite());
		UIEventListener.Get(m_AgainBtn).onClick = OnAgainBtn;
		m_AgainBtn.SetActive(true);
	}

	private IEnumerator AgainSprite(bool flag = true)
	{
		while (flag)
		{
			// Each 0.6 s cycle shrinks the sprite to 0.8 scale over 0.3 s and grows it back to 1.
			TweenScale.Begin(m_AgainSprite.gameObject, 0.3f, new Vector3(0.8f, 0.8f, 1));
			yield return new WaitForSeconds(0.3f);
			TweenScale.Begin(m_AgainSprite.gameObject, 0.3f, new Vector3(1, 1, 1));
			yield return new WaitForSeconds(0.3f);
		}
	}
	
	//リーダーシップ１、１０を再抽出
	public void OnAgainBtn(GameObject obj)
	{
		var func = new CommonAskWnd.Func(SendDrawReq);
		// Blocks a repeat draw when the hero roster cannot take m_AddHeroNum more heroes; the
		// alert offers no action and nothing is sent.
		if (GData.PlayerParams.IsHeroFull(m_AddHeroNum))
		{
			//英雄席満室アラート
			CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString, _STRINGDATA_.GetString(3034), null, null);
			return;
		}

		string countString = string.Empty;
		// A slot count of 1 or less picks the single-draw wording; anything larger picks the other
		// wording.
		if (m_AddHeroNum <= 1)
			countString = _STRINGDATA_.GetString(3504);
		else
			countString = _STRINGDATA_.GetString(3505);

		
		//通貨を消費し、もう一回連絡ウィンドウ
		string desc = string.Format(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3521).pString,
		                                 m_CoinStr, _GAMEDATA_<uint, _STRINGDATA_>.GetData(3522).pString, 
			countString);
		
		// Choosing yes runs SendDrawReq.
		CommonAskWnd.CreateCommonYesNoWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString, desc, func, null, true);
	}

	public void OnBackBtn(GameObject obj)
	{
		if (MainScreenControll.g_Instance != null)
		{
			// Re-enables entries 4 and 7 of m_DisAbleObj before the window closes.
			MainScreenControll.g_Instance.m_DisAbleObj[4].SetActive(true);
			MainScreenControll.g_Instance.m_DisAbleObj[7].SetActive(true);
		}
		
		Back();
		// Back() runs before the window object is destroyed.
		Destroy(this.gameObject);
	}

	public void HighRankHero()
	{
		//LV３以上英雄抽出は、演出を全部見せる仕掛け。
		bool a = m_NewDrawBDHeroDataList.Any(x => x.rank >= (byte)m_RankShow);
		bool b = m_RepeatDrawBDHeroDataList.Any(x => x.rank >= (byte)m_RankShow);

		m_MakeHeroAnim.m_SpecialShow = (a || b);
	}
	
	#region Details

	//英雄詳細ウィンドウを作る
	private void HeroInfo(DB_HERO_DATA dbHero, float posX = 0)
	{
		// Builds one detail panel at x = posX under the main screen, hides its action buttons and
		// pins its layout, then stores it in a slot chosen by posX.
		HeroDetailWnd heroInfo = HeroDetailWnd.CreateHeroDetailWnd(true);
		heroInfo.transform.parent = m_MainScreenControll.transform;
		Vector3 newVector = heroInfo.transform.localPosition;

		heroInfo.transform.localPosition = new Vector3(posX, newVector.y, newVector.z);
		heroInfo.setHeroData(dbHero);
		heroInfo.m_WndObj = g_Instance.gameObject;
		heroInfo.m_GYMBtn.SetActive(false);							//限界突破を隠す。
		heroInfo.m_RankUpBtn.SetActive(false);						//レベルアップを隠す。
		heroInfo.m_ExceedBtn.SetActive(false);						//ランク上げを隠す。
		heroInfo.m_InfoBtn.SetActive(false);						//英雄情報を隠す。
		heroInfo.m_MainHeroInfo.m_Leader.gameObject.SetActive(false);	//リーダーシップを隠す
		heroInfo.m_MainHeroInfo.transform.localPosition = new Vector3(-391,-26,-10);
		heroInfo.m_HeroEquipUnit.GetComponent<BoxCollider>().enabled = false;

		//カードから出た英雄詳細ウィンドウが英雄ウィンドウに連携しないように
		this.gameObject.SetActive(false);

		// With more than one hero, a 1280×630 collider over the panel catches drags and releases
		// for swiping, and one back-stack entry is popped for each panel built.
		if (m_AllDrawBDHeroDataList.Count > 1)
		{
			BoxCollider heroDetailBoxCollider = heroInfo.gameObject.AddComponent<BoxCollider>();
			heroDetailBoxCollider.center = new Vector3(0, -36, 0);
			heroDetailBoxCollider.size = new Vector3(1280, 630, 1);

			UIEventListener.Get(heroInfo.gameObject).onDrag += OnDragHeroDetail;
			UIEventListener.Get(heroInfo.gameObject).onPress += OnPressHeroDetail;
			m_MainScreenControll.m_BackEvent.Pop();
		}

		// Only 0, -1280 and 1280 are stored; a panel built at any other x is kept in no field.
		if (posX == 0)
		{
			m_HeroDetail = heroInfo;
			Vector3 newPosition = m_HeroDetail.transform.localPosition;
			m_HeroDetail.transform.localPosition = new Vector3(0, newPosition.y, newPosition.z);
		}
		else if (posX == -1280)
		{
			m_LeftHeroDetail = heroInfo;
			Vector3 newPosition = m_LeftHeroDetail.transform.localPosition;
			m_LeftHeroDetail.transform.localPosition = new Vector3(posX, newPosition.y, newPosition.z);
		}
		else if (posX == 1280)
		{
			m_RightHeroDetail = heroInfo;
			Vector3 newPosition = m_RightHeroDetail.transform.localPosition;
			m_RightHeroDetail.transform.localPosition = new Vector3(posX, newPosition.y, newPosition.z);
		}
		
		if (MainScreenControll.g_Instance != null)
		{
			//テュートリアル終了時、ボタン有効化
			m_MainScreenControll.m_DisAbleObj[8].SetActive(true);
		}
	}

	public void OpenHeroInfo(HeroCard obj)
	{
		// Clears any panels left from a previous opening before the new set is built.
		if (m_HeroDetail != null)
		{
			Destroy(m_HeroDetail.gameObject);
		}

		if (m_LeftHeroDetail != null)
		{
			Destroy(m_LeftHeroDetail.gameObject);
		}

		if (m_RightHeroDetail != null)
		{
			Destroy(m_RightHeroDetail.gameObject);
		}

		if (m_AllDrawBDHeroDataList.Count > 1)
		{
			// CloseAllHeroDetail goes on the back stack so that back closes every panel at once.
			MainScreenControll.g_Instance.m_BackEvent.Push(CloseAllHeroDetail);
		}

		// Builds the neighbours only where they exist. Clicking index 0 of 11 builds the centre
		// and right panels; clicking index 10 builds the left and centre panels.
		if (obj.m_Index > 0)
		{
			HeroInfo(m_AllDrawBDHeroDataList[obj.m_Index - 1], -1280);
			m_LeftBtn.SetActive(true);
		}

		HeroInfo(obj.m_DBHero);
		m_HeroCardIndex = obj.m_Index;

		if (obj.m_Index < m_AllDrawBDHeroDataList.Count - 1)
		{
			HeroInfo(m_AllDrawBDHeroDataList[obj.m_Index + 1], 1280);
			m_RightBtn.SetActive(true);
		}

		// The arrows move under the main screen so they stay visible while this window is
		// inactive; CloseAllHeroDetail moves them back.
		m_LeftBtn.transform.parent = m_MainScreenControll.transform;
		m_RightBtn.transform.parent = m_MainScreenControll.transform;

		// The left arrow slides the panels right (RightMobllo) to show the previous hero, and the
		// right arrow does the opposite.
		UIEventListener.Get(m_LeftBtn).onClick = RightMobllo;

		UIEventListener.Get(m_RightBtn).onClick = LeftMobllo;
	}

	//ドラッグ
	public void OnDragHeroDetail(GameObject obj, Vector2 delta)
	{
		// Only the horizontal part of the drag is used. A drag toward a missing neighbour is
		// cancelled: dragging right needs a left panel and dragging left needs a right panel.
		Vector3 v = new Vector3(delta.x, 0, 0);
		if (m_LeftHeroDetail == null && delta.x > 0)
		{
			v = Vector3.zero;
		}

		if (m_RightHeroDetail == null && delta.x < 0)
		{
			v = Vector3.zero;
		}

		m_HeroDetail.transform.localPosition += v;
		
		
		if (m_LeftHeroDetail != null)
		{
			m_LeftHeroDetail.transform.localPosition += v;
		}

		if (m_RightHeroDetail != null)
		{
			m_RightHeroDetail.transform.localPosition += v;
		}
	}
	//離す
	public void OnPressHeroDetail(GameObject obj, bool flag)
	{
		// On release, a centre panel at x -320 or less moves on to the next hero and one at x 320
		// or more moves back to the previous hero. Anything between snaps every panel back to
		// -1280, 0 and 1280.
		if (!flag)
		{
			if (m_HeroDetail.transform.localPosition.x <= -320)
			{
				//左へ魔法陣する
				LeftMobllo(null);
			}

			if (m_HeroDetail.transform.localPosition.x >= 320)
			{
				//右へ魔法陣する
				RightMobllo(null);
			}

			if (m_HeroDetail.transform.localPosition.x > -320)
			{
				if (m_HeroDetail.transform.localPosition.x < 320)
				{
					//デフォルトの位置へ魔法陣
					Vector3 newVec1 = m_HeroDetail.transform.localPosition;
					TweenPosition.Begin(m_HeroDetail.gameObject, m_BackDetailWndSpeed, new Vector3(0, newVec1.y, newVec1.z));
					if (m_LeftHeroDetail != null)
					{
						Vector3 newVec2 = m_LeftHeroDetail.transform.localPosition;
						TweenPosition.Begin(m_LeftHeroDetail.gameObject, m_BackDetailWndSpeed, new Vector3(-1280, newVec2.y, newVec2.z));
					}

					if (m_RightHeroDetail != null)
					{
						Vector3 newVec3 = m_RightHeroDetail.transform.localPosition;
						TweenPosition.Begin(m_RightHeroDetail.gameObject, m_BackDetailWndSpeed, new Vector3(1280, newVec3.y, newVec3.z));
					}
				}
			}
		}
	}

	//左のカードの英雄情報を見せる
	private void LeftMobllo(GameObject obj)
	{
		// Shifts every panel one width left (-1280, -2560, 0) over 0.5 s; when the centre's tween
		// finishes, MakeNewLeftDetail rebuilds the set.
		Vector3 v1 = m_HeroDetail.transform.localPosition;
		TweenPosition.Begin(m_HeroDetail.gameObject, m_MoblloDetailWndSpeed, new Vector3(-1280, v1.y, v1.z)).AddOnFinished(MakeNewLeftDetail);
		if (m_LeftHeroDetail != null)
		{
			Vector3 v2 = m_LeftHeroDetail.transform.localPosition;
			TweenPosition.Begin(m_LeftHeroDetail.gameObject, m_MoblloDetailWndSpeed, new Vector3(-2560, v2.y, v2.z));
		}

		if (m_RightHeroDetail != null)
		{
			Vector3 v3 = m_RightHeroDetail.transform.localPosition;
			TweenPosition.Begin(m_RightHeroDetail.gameObject, m_MoblloDetailWndSpeed, new Vector3(0, v3.y, v3.z));
		}
	}
	public void MakeNewLeftDetail()
	{
		// Moves the view to the next hero. From index 3 the set becomes left = hero 3 and centre =
		// hero 4, then right = hero 5 if the list has one.
		Destroy(m_HeroDetail.gameObject);
		if (m_LeftHeroDetail != null)
		{
			Destroy(m_LeftHeroDetail.gameObject);
		}

		m_HeroCardIndex++;

		HeroInfo(m_AllDrawBDHeroDataList[m_HeroCardIndex - 1], -1280);
		HeroInfo(m_AllDrawBDHeroDataList[m_HeroCardIndex]);
		// Expects a right panel to exist. The old right panel, which slid to x 0, is destroyed
		// before a new right panel is built, because HeroInfo would otherwise overwrite the field
		// that still points to it.
		Destroy(m_RightHeroDetail.gameObject);

		m_LeftBtn.SetActive(true);
		if (m_HeroCardIndex + 1 < m_AllDrawBDHeroDataList.Count)
		{
			HeroInfo(m_AllDrawBDHeroDataList[m_HeroCardIndex + 1], 1280);
			m_RightBtn.SetActive(true);
		}
		else
		{
			m_RightBtn.SetActive(false);
		}
	}

	//右へ魔法陣
	private void RightMobllo(GameObject obj)
	{
		Vector3 v1 = m_HeroDetail.transform.localPosition;
		// Mirrors LeftMobllo: the panels shift one width right (0, 1280, 2560) and
		// MakeNewRightDetail runs when the centre's tween ends.
		TweenPosition.Begin(m_HeroDetail.gameObject, m_MoblloDetailWndSpeed, new Vector3(1280, v1.y, v1.z)).AddOnFinished(MakeNewRightDetail);
		if (m_LeftHeroDetail != null)
		{
			Vector3 v2 = m_LeftHeroDetail.transform.localPosition;
			TweenPosition.Begin(m_LeftHeroDetail.gameObject, m_MoblloDetailWndSpeed, new Vector3(0, v2.y, v2.z));
		}

		if (m_RightHeroDetail != null)
		{
			Vector3 v3 = m_RightHeroDetail.transform.localPosition;
			TweenPosition.Begin(m_RightHeroDetail.gameObject, m_MoblloDetailWndSpeed, new Vector3(2560, v3.y, v3.z));
		}
	}
	//右へ魔法陣
	private void MakeNewRightDetail()
	{
		// Moves the view to the previous hero. From index 4 the set becomes right = hero 4 and
		// centre = hero 3, then left = hero 2 if the index is above 0.
		Destroy(m_HeroDetail.gameObject);
		if (m_RightHeroDetail != null)
		{
			Destroy(m_RightHeroDetail.gameObject);
		}

		m_HeroCardIndex--;

		HeroInfo(m_AllDrawBDHeroDataList[m_HeroCardIndex + 1], 1280);
		HeroInfo(m_AllDrawBDHeroDataList[m_HeroCardIndex]);
		// The old left panel is destroyed before a new left panel is built, so that the field is
		// not overwritten while it still points to that panel.
		Destroy(m_LeftHeroDetail.gameObject);

		m_RightBtn.SetActive(true);
		if (m_HeroCardIndex > 0)
		{
			HeroInfo(m_AllDrawBDHeroDataList[m_HeroCardIndex - 1], -1280);
			m_LeftBtn.SetActive(true);
		}
		else
		{
			m_LeftBtn.SetActive(false);
		}
	}

	private void BackFromHeroDetail()
	{
		// Entry 8 of m_DisAbleObj is turned off only while the repeat button has not yet appeared.
		if (m_AgainBtn.activeSelf == false)
		{
			m_MainScreenControll.m_DisAbleObj[8].SetActive(false);
		}
	}

	public void CloseAllHeroDetail(GameObject obj)
	{
		// Returns the arrows to this window and hides them, undoing the reparenting done in
		// OpenHeroInfo.
		m_LeftBtn.transform.parent = this.gameObject.transform;
		m_RightBtn.transform.parent = this.gameObject.transform;
		m_LeftBtn.SetActive(false);
		m_RightBtn.SetActive(false);

		if (m_HeroDetail != null)
		{
			Destroy(m_HeroDetail.gameObject);
		}

		if (m_LeftHeroDetail != null)
		{
			Destroy(m_LeftHeroDetail.gameObject);
		}

		if (m_RightHeroDetail != null)
		{
			Destroy(m_RightHeroDetail.gameObject);
		}
		// Reactivates this window, which HeroInfo deactivated while panels were shown.
		this.gameObject.SetActive(true);
	}

	//プロトコルに送る
	private bool SendDrawReq()
	{
		C2M_DrawCard req = new C2M_DrawCard();
		// Sends the same draw type as the result being shown, so a repeat asks for the same kind
		// of draw.
		req.DrawType = (byte)m_DrawType;
		
		MainScreenControll.g_Instance.PostPacket(req);
		
		// Pops the top entry of the main screen's back stack once the request is posted.
		g_Instance.m_MainScreenControll.m_BackEvent.Pop();
		
		return true;
	}
	#endregion
}
