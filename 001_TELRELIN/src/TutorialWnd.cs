/*
 * Runs a single on-screen tutorial overlay that walks the player through the ordered steps of a
 * tutorial group. RunTutorial loads the window once under the main panel, and RunGroup hands the
 * group's first record to SetData. SetData draws one step: a portrait or animated hero, a text
 * bubble, a highlight frame, an arrow and dimmed corners, or a DialogWnd. Clicks, and closing the
 * dialog, go to CheckClickEvent, which clears the overlay. It then either calls the step's named
 * Send_ method through Unity's SendMessage or moves to the next record through TutorialBack. Most
 * Send_ handlers act on another window and then advance; some post a packet and wait, leaving
 * ServerResponse or a new RunTutorial to resume.
 */
using UnityEngine;
using System.IO;
using System.Linq;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.PublicSocietyServer;
using TELRELIN.Network.Protocols;
using TELRELIN.Network.Protocols.GameClient.LoginServer;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Network.Protocols.GameServerToGameClient.GameServer;

public class TutorialWnd : MonoBehaviour
{
	/// <summary>
	/// Invoked once by FinishAndDestroy and then cleared; RunTutorial replaces the current handler,
	/// rather than adding one, whenever it is given a non-null callback.
	/// </summary>
	public event System.Action OnFinishBack;
	/// <summary>
	/// Replaced by RunTutorial whenever a non-null callback is passed, the same way as
	/// OnFinishBack.
	/// </summary>
	public event System.Action OnEventBack;

	/// <summary>
	/// Set by RunTutorial when it first loads the window and cleared by FinishAndDestroy; SetAni
	/// also reads it to decide whether a hero animation may be built.
	/// </summary>
	public static TutorialWnd g_Instance;

	/// <summary>
	/// Highlight frame that SetSlt sizes and moves to the step's selection rectangle; it stays
	/// hidden when that rectangle is zero by zero.
	/// </summary>
	public UISprite m_Slt;
	/// <summary>
	/// When enabled, ClickOnObj ignores clicks on the background, so only a click on the frame
	/// advances the step.
	/// </summary>
	public BoxCollider m_SltCollider;
	public UISprite m_Pic;
	public GameObject m_TextObj;
	public UILabel m_Text;
	public UISprite m_TextBG;
	public GameObject m_Arrow;
	/// <summary>
	/// Four dimming pieces placed at the corners of the selection rectangle by SetSlt; they are
	/// shown only when the step's bBlack is set.
	/// </summary>
	public GameObject[] m_BlackS = new GameObject[4];

	/// <summary>
	/// Parent of the hero animation; SetText moves it below the text bubble.
	/// </summary>
	public GameObject m_SecretObj;
	public GameObject m_FingerObj;
	public GameObject m_GearUp;
	public GameObject m_GearDown;
	public GameObject m_GearBackLeft;
	public GameObject m_GearBackRight;
	/// <summary>
	/// Shown only for groups above 10000; its click opens a confirm box that leads to
	/// DoSkipCurrent.
	/// </summary>
	public GameObject m_SkipBtn;
	/// <summary>
	/// Gives direct access to the current record; setting it changes which record CheckClickEvent
	/// and TutorialBack continue from, without redrawing anything.
	/// </summary>
	public _TUTORIAL_ TutorialXML
	{
		// assessor
		get{return m_Tutorial;}
		set{m_Tutorial = value;}
	}

	//锁
	public bool locked = false;

	// don't repeat
	public bool bSetEvent = false;

	/// <summary>
	/// Hero animation kept across steps while the hero id stays the same; SetAni replaces it when a
	/// step names a different hero.
	/// </summary>
	protected HeroEquipAttach m_HeroAni;
	// the data
	protected _TUTORIAL_ m_Tutorial;


	// Use this for initialization
	void Awake ()
	{
		// Places the label inside the bubble using the bubble sprite's border values, so text
		// starts clear of the sliced edge.
		m_Text.transform.
			localPosition = 
				new Vector3 (m_TextBG.border.x-29f, -m_TextBG.border.w, -5f);

		// The frame and the full-window collider both end in CheckClickEvent; ClickOnObj drops
		// background clicks while the frame's collider is enabled.
		UIEventListener.Get (m_Slt.gameObject).onClick += ClickOnSlt;
		UIEventListener.Get (gameObject).onClick += ClickOnObj;
		// Assigned with = rather than +=, so it replaces any handler already on the skip button.
		UIEventListener.Get (m_SkipBtn).onClick = SkipCurrent;
		Empty ();
	}

	// empty all data / hide all object
	public void Empty ()
	{
		// The window itself stays active; only its parts are hidden. The window's own collider is
		// turned back on here because the finger handlers turn it off.
		gameObject.SetActive (true);
		m_Slt.gameObject.SetActive (false);
		m_SltCollider.enabled = false;
		m_Pic.gameObject.SetActive (false);
		m_GearUp.gameObject.SetActive (false);
		m_GearDown.gameObject.SetActive (false);
		m_GearBackLeft.gameObject.SetActive (false);
		m_GearBackRight.gameObject.SetActive (false);
		m_TextObj.SetActive (false);
		m_Arrow.SetActive (false);
		m_FingerObj.SetActive (false);
		gameObject.GetComponent<BoxCollider>().enabled = true;
		for ( int i = 0; i < m_BlackS.Length; ++i ) {
			m_BlackS[i].SetActive (false);
		}
	}
	
	/// <summary>
	/// Sizes the bubble to the label plus its borders, with 20 less in width. Example: a 300x80
	/// label and border (40,20,40,30) give width 300+40+40-20 = 360 and height 80+30+20 = 130.
	/// </summary>
	protected void SetTextBG ()
	{
		Vector4 xBorder = m_TextBG.border;
		m_TextBG.width = (int)(m_Text.localSize.x + xBorder.x + xBorder.z-20f);
		m_TextBG.height = (int)(m_Text.localSize.y + xBorder.w + xBorder.y);
	}

	// set data
	protected void SetData ( _TUTORIAL_ tutorial )
	{
		// Clears the previous step first, so nothing from it stays on screen. A null record ends
		// the run: TutorialBack sees the null m_Tutorial and calls FinishAndDestroy.
		Empty ();
		m_Tutorial = tutorial;
		if (tutorial == null) {
			TutorialBack();
			return;
		}

		// Only groups above 10000 can be skipped one at a time; for example 10001 shows the button
		// and 9 hides it.
		m_SkipBtn.SetActive ((tutorial.uGroupID > 10000) ? true : false);

		// Re-arms the guard in CheckClickEvent, so this new step can advance exactly once.
		bSetEvent = false;
		// check type
		if (tutorial.actType == _TUTORIAL_.ActType.TEACH) {

			// pPic names a portrait atlas only in TEXT state; in any other state it is read as a
			// hero id for the animation.
			if (tutorial.sdState == _TUTORIAL_.SDState.TEXT && !string.IsNullOrEmpty (tutorial.pPic)) {
				SetPic (tutorial.pAtlas, tutorial.pPic, tutorial.fPicPosX, tutorial.fPicPosY);
			} else if (!string.IsNullOrEmpty (tutorial.pPic)) {
				SetAni (tutorial.pPic);
			}
			// The text comes before the selection frame and the arrow because SetText also places
			// the hero below the bubble and SetAutoArrow reads the text object's z.
			SetText (tutorial.pText, tutorial.fTextPosX, tutorial.fTextPosY, tutorial.sdState);
			SetSlt (tutorial.fSltPosX, tutorial.fSltPosY, tutorial.nSltW, tutorial.nSltH, tutorial.bSltClick);
			// An automatic arrow is placed relative to the selection rectangle; otherwise the
			// arrow uses the record's own arrow coordinates.
			if (tutorial.bAutoArrow) {
				SetAutoArrow (tutorial.arrowType,
				              tutorial.fSltPosX, tutorial.fSltPosY, tutorial.nSltW, tutorial.nSltH);
			} else {
				SetArrow (tutorial.arrowType, 
				          tutorial.fArrowPosX, tutorial.fArrowPosY);
			}
			for ( int i = 0; i < m_BlackS.Length; ++i ) {
				m_BlackS[i].SetActive (tutorial.bBlack);
			}
		} else if (tutorial.actType == _TUTORIAL_.ActType.DIALOG) {
			// Only the first dialog id is used. If the list is empty or no dialog is created, the
			// step advances at once through OnDialogBack.
			DialogWnd dialog = null;
			if (tutorial.uDialogID.Length > 0) {
				dialog = DialogWnd.Create (
					tutorial.uDialogID[0], OnDialogBack);
			}

			if (dialog == null)
				OnDialogBack ();
		}
		// This step sends the group's flag and locks as soon as it is shown. The handler of the
		// same name, reached later through SendMessage, sends the flag again and unlocks.
		if (tutorial.pSendMessage == "Send_CloseFirstLogin") {
			Send_TutorFlag();
			locked = true;
		}
	}
	
	protected void SetPic ( string pAtlas, string pPic,
	                       float fX, float fY )
	{
		// An empty picture name leaves the portrait and its gear decorations hidden, as Empty left
		// them.
		if (string.IsNullOrEmpty (pPic)) {
			return;
		}
		m_Pic.gameObject.SetActive (true);
		m_GearUp.gameObject.SetActive (true);
		m_GearDown.gameObject.SetActive (true);
		m_GearBackLeft.gameObject.SetActive (true);
		m_GearBackRight.gameObject.SetActive (true);
		// Builds the atlas path from the picture name and always shows that atlas's "large-1"
		// sprite at its native pixel size.
		string pic = "Data/MERC/face/" + pPic + "/face";
		m_Pic.atlas = GData.dataLoadManager.LoadAtlas(pic);
		m_Pic.spriteName = "large-1";
		m_Pic.MakePixelPerfect ();
		m_Pic.transform.localPosition = 
			new Vector3 (fX, fY, -5);
	}

	protected void SetAni (string pPic)
	{
		// Without a live g_Instance, any existing animation is destroyed and no new one is built.
		if(g_Instance == null)
		{
			if (m_HeroAni != null)
				DestroyImmediate (m_HeroAni.gameObject);
			return;
		}
		uint heroId;
		// pPic must parse as an unsigned hero id that has hero data; if not, the current animation
		// is only hidden, not destroyed.
		if (uint.TryParse (pPic, out heroId)) {
			var xHero = _HERODATA_.GetData(heroId);
			if (xHero != null) {
				// The animation is rebuilt only for a different hero; the same hero keeps its
				// object, and SetText later sets its pose.
				if ( m_HeroAni != null && m_HeroAni.NowHeroId != heroId ) {
					DestroyImmediate (m_HeroAni.gameObject);
				}
				if ( m_HeroAni == null )
				{
					m_HeroAni = HeroEquipAttach.CreateSD();
					// The new animation sits at the origin of m_SecretObj and starts in the STAY
					// pose.
					GameMainObject.InitTransform(m_SecretObj.transform, m_HeroAni.transform, Vector3.zero);
					m_HeroAni.AddHeroSDObj(xHero.id, xHero.uInitEquip, 0, 0);
					m_HeroAni.gameObject.SetActive(true);
					SetSDState (_TUTORIAL_.SDState.STAY);
				}
				return;
			}
		}
		if (m_HeroAni != null)
			m_HeroAni.gameObject.SetActive(false);
	}

	protected void SetText ( string pText, float fX, float fY , 
	                        _TUTORIAL_.SDState sdState )
	{
		// The label first resizes freely to the text's natural size, then switches to ResizeHeight
		// so its width stays fixed (plus 10) and only the height follows the text.
		m_Text.overflowMethod = UILabel.Overflow.ResizeFreely;
		if (string.IsNullOrEmpty (pText)) {
			return;
		}
		m_TextObj.SetActive (true);
		// Player name substitution runs only when the text contains {0}; other text is assigned as
		// written and never passes through string.Format.
		if (pText.IndexOf ("{0}") >= 0) {
			m_Text.text = string.Format (pText, GData.PlayerParams.m_pName);
		} else {
			m_Text.text = pText;
		}
		m_Text.overflowMethod = UILabel.Overflow.ResizeHeight;
		m_Text.width = m_Text.width + 10;
		SetTextBG ();
		// Puts the hero below the bubble: with a bubble 130 high, y becomes -(130+128) = -258, and
		// z is kept.
		if (sdState != _TUTORIAL_.SDState.TEXT && m_HeroAni != null) {
			m_SecretObj.transform.localPosition = new Vector3 (20, -(m_TextBG.height + 128), m_SecretObj.transform.localPosition.z);
		}
		// In TEXT state SetSDState falls to its default branch and hides the hero, so a portrait
		// step never shows both.
		SetSDState (sdState);
		m_TextObj.transform.localPosition = 
			new Vector3 (fX, fY, -55f);
	}
	
	/// <summary>
	/// Each animated state first makes sure the hero is active. Any state not listed, TEXT
	/// included, hides it.
	/// </summary>
	protected void SetSDState ( _TUTORIAL_.SDState sdState )
	{
		if (m_HeroAni == null) {
			return;
		}
		switch (sdState) {
		case _TUTORIAL_.SDState.STAY:
			if (!m_HeroAni.gameObject.activeSelf) {
				m_HeroAni.gameObject.SetActive(true);
			}
			m_HeroAni.SetStay();
			break;
		case _TUTORIAL_.SDState.MOVE:
			if (!m_HeroAni.gameObject.activeSelf) {
				m_HeroAni.gameObject.SetActive(true);
			}
			m_HeroAni.SetMove();
			break;
		case _TUTORIAL_.SDState.ATTACK:
			if (!m_HeroAni.gameObject.activeSelf) {
				m_HeroAni.gameObject.SetActive(true);
			}
			m_HeroAni.SetAttach();
			break;
		case _TUTORIAL_.SDState.HURT:
			if (!m_HeroAni.gameObject.activeSelf) {
				m_HeroAni.gameObject.SetActive(true);
			}
			m_HeroAni.SetHurt(true);
			break;
		case _TUTORIAL_.SDState.SKILL:
			if (!m_HeroAni.gameObject.activeSelf) {
				m_HeroAni.gameObject.SetActive(true);
			}
			m_HeroAni.SetCast();
			break;
		default:
			if (m_HeroAni.gameObject.activeSelf) {
				m_HeroAni.gameObject.SetActive(false);
			}
			break;
		}
	}

	protected void SetSlt ( float fX, float fY, int nW, int nH, bool bSltClick  )
	{
		// The frame appears only if the rectangle has some size; whether clicking it advances
		// comes from bSltClick.
		if (nW != 0 || nH != 0) {
			m_Slt.gameObject.SetActive (true);
			m_Slt.width = nW;
			m_Slt.height = nH;
			m_Slt.transform.localPosition =
				new Vector3 (fX, fY, m_Slt.transform.localPosition.z);
			m_SltCollider.enabled = bSltClick;
		}

		// A zero-size rectangle puts all four pieces on (fX,fY). Otherwise they are inset by 15:
		// fX=100, fY=-50, nW=200, nH=80 gives (115,-65), (285,-65), (285,-115), (115,-115).
		if (nW == 0 && nH == 0) {
			m_BlackS[0].transform.localPosition = new Vector3 (fX, fY, 0);
			m_BlackS[1].transform.localPosition = new Vector3 (fX + nW, fY, 0);
			m_BlackS[2].transform.localPosition = new Vector3 (fX + nW, fY - nH, 0);
			m_BlackS[3].transform.localPosition = new Vector3 (fX, fY - nH, 0);
		} else {
			m_BlackS[0].transform.localPosition = new Vector3 (fX + 15, fY - 15, 0);
			m_BlackS[1].transform.localPosition = new Vector3 (fX - 15 + nW, fY - 15, 0);
			m_BlackS[2].transform.localPosition = new Vector3 (fX + nW - 15, fY - nH + 15, 0);
			m_BlackS[3].transform.localPosition = new Vector3 (fX + 15, fY - nH + 15, 0);
		}
	}

	/// <summary>
	/// NONE returns before activating, so the arrow stays hidden as Empty left it. The rotations
	/// are UP 0, RIGHT 90, DOWN 180 and LEFT 270 degrees.
	/// </summary>
	protected void SetArrow ( _TUTORIAL_.ArrowType arrowType, float fX, float fY )
	{
		if (arrowType == _TUTORIAL_.ArrowType.NONE) {
			return;
		}
		m_Arrow.SetActive (true);
		m_Arrow.transform.localPosition =
			new Vector3 (fX, fY, -15f);
		switch (arrowType) {
		case _TUTORIAL_.ArrowType.UP:
			m_Arrow.transform.localEulerAngles = new Vector3( 0, 0, 0 );
			break;
		case _TUTORIAL_.ArrowType.DOWN:
			m_Arrow.transform.localEulerAngles = new Vector3( 0, 0, 180 );
			break;
		case _TUTORIAL_.ArrowType.RIGHT:
			m_Arrow.transform.localEulerAngles = new Vector3( 0, 0, 90 );
			break;
		case _TUTORIAL_.ArrowType.LEFT:
			m_Arrow.transform.localEulerAngles = new Vector3( 0, 0, 270 );
			break;
		}
	}

	/// <summary>
	/// Sizes below 100 are raised to 100, and the arrow sits 55 units outside the chosen edge. For
	/// RIGHT with fX=100, fY=-50, nW=60, nH=150: nW becomes 100, x = 100+100+55 = 255, y = -50-75 =
	/// -125, using integer halving.
	/// </summary>
	protected void SetAutoArrow(_TUTORIAL_.ArrowType arrowType, float fX, float fY, int nW, int nH)
	{
		if (arrowType == _TUTORIAL_.ArrowType.NONE) {
			return;
		}
		m_Arrow.SetActive (true);
		if (nW < 100)
			nW = 100;
		if (nH < 100)
			nH = 100;
		float targetX = 0f;
		float targetY = 0f;
		if ( arrowType == _TUTORIAL_.ArrowType.RIGHT ) {
			targetX = fX + nW + 55f;
			targetY = fY - nH / 2;
			m_Arrow.transform.localEulerAngles = new Vector3( 0, 0, 90 );
		} else if ( arrowType == _TUTORIAL_.ArrowType.LEFT ) {
			targetX = fX - 55f;
			targetY = fY - nH/2;
			m_Arrow.transform.localEulerAngles = new Vector3( 0, 0, 270 );
		} else if ( arrowType == _TUTORIAL_.ArrowType.UP ) {
			targetX = fX + nW / 2;
			targetY = fY - nH - 55f;
			m_Arrow.transform.localEulerAngles = new Vector3( 0, 0, 0 );
		} else if ( arrowType == _TUTORIAL_.ArrowType.DOWN ) {
			targetX = fX + nW / 2;
			targetY = fY + 55f;
			m_Arrow.transform.localEulerAngles = new Vector3( 0, 0, 180 );
		}
		// z is taken from the text object's current z, which SetText sets to -55 when the step has
		// text.
		m_Arrow.transform.localPosition = new Vector3(targetX, targetY, m_TextObj.transform.localPosition.z);
	}


	/// <summary>
	/// While the frame is clickable, background clicks are ignored, so the player must hit the
	/// highlighted area.
	/// </summary>
	protected void ClickOnObj ( GameObject go )
	{
		if (m_SltCollider.enabled) {
			return;
		}
		CheckClickEvent ();
	}

	protected void ClickOnSlt ( GameObject go )
	{
		CheckClickEvent ();
	}

	/// <summary>
	/// Closing the dialog counts as a click, so DIALOG steps advance through the same guard.
	/// </summary>
	protected void OnDialogBack ()
	{
		CheckClickEvent ();
	}

	/// <summary>
	/// The confirm box's background click is removed so it cannot be dismissed by tapping outside.
	/// It is also taken out of CommonAskWnd.g_Asks and set to z -2200, beyond the tutorial's -2100.
	/// </summary>
	protected void SkipCurrent(GameObject go)
	{
		CommonAskWnd ask = CommonAskWnd.CreateCommonYesNoWnd(
			_STRINGDATA_.GetString(1018),
			_STRINGDATA_.GetString(7105), DoSkipCurrent);
		UIEventListener.Get (ask.m_BlackMark.gameObject).onClick = null;
		ask.m_BlackMark.enabled = true;
		CommonAskWnd.g_Asks.Remove (ask);
		ask.transform.localPosition = new Vector3 (0, 0, -2200f);
	}

	/// <summary>
	/// Sends the current group's flag and then closes the whole tutorial, rather than moving to the
	/// next step.
	/// </summary>
	bool DoSkipCurrent()
	{
		Send_TutorFlag();
		FinishAndDestroy ();
		return true;
	}

	/// <summary>
	/// bSetEvent makes a step advance only once, even with several clicks. SendMessage calls the
	/// named method on this GameObject's components, and that handler decides whether to call
	/// TutorialBack; an empty message name advances directly.
	/// </summary>
	protected void CheckClickEvent ()
	{
		if (bSetEvent) {
			return;
		}
		if (m_Tutorial == null) {
			FinishAndDestroy ();
			return;
		}
		bSetEvent = true;
		Empty ();
		if (m_Tutorial.pSendMessage != string.Empty) {
			gameObject.SendMessage (m_Tutorial.pSendMessage);
		} else {
			TutorialBack ();
		}
	}

	/// <summary>
	/// Asks for the record after the current id in the same group. At the end of a group, GROUP
	/// start types call SaveStep instead of FinishAndDestroy.
	/// </summary>
	protected void TutorialBack ()
	{
		if (m_Tutorial == null) {
			FinishAndDestroy ();
			return;
		}
		_TUTORIAL_ tutorial = _TUTORIAL_.GetNextTutorial (m_Tutorial.uGroupID, m_Tutorial.id);
		if (tutorial == null) {
			if (m_Tutorial.startType == _TUTORIAL_.StartType.GROUP) {
				SaveStep();
			} else {
				FinishAndDestroy ();
			}
		} else {
			SetData (tutorial);
		}
	}


	// destroy all things
	public void FinishAndDestroy ()
	{
		if ( OnFinishBack != null ) {
			OnFinishBack ();
		}
		OnFinishBack = null;
		Destroy (gameObject);
		g_Instance = null;
	}

	public void SaveStep ()
	{

	}

	/// <summary>
	/// Boxes the id into an object for GroupBack, whose cast needs a boxed uint exactly.
	/// </summary>
	protected void RunGroup ( uint uGroupID )
	{
		GroupBack ( uGroupID );
	}

	// 組的第一句
	protected void GroupBack ( System.Object obj )
	{
		// Unboxing with (uint) throws if obj holds any other type, even another integer type.
		uint uGroupID = (uint)obj;
		_TUTORIAL_ tutorial = _TUTORIAL_.GetGroupStart (uGroupID);
		if (tutorial == null) {
			FinishAndDestroy ();
			return;
		}

		SetData (tutorial);
	}

	/// <summary>
	/// Lets outside code advance steps whose handler posted a packet without advancing.
	/// </summary>
	public void ServerResponse ()
	{
		TutorialBack ();
	}

	public static void RunTutorial ( uint uGroupID )
	{
		RunTutorial (uGroupID, null, null);
	}

	// set guid / event back / finish back
	public static void RunTutorial ( uint uGroupID, System.Action eventBack, System.Action finishBack )
	{
		// Group 0 is ignored, and nothing runs while GData.IsTutorial is false.
		if (uGroupID == 0) {
			return;
		}
		if (!GData.IsTutorial)
			return;

		// Loaded only once, under the main panel at z -2100. Later calls reuse the window and
		// restart it on the new group, dropping the current step.
		if (g_Instance == null) {
			g_Instance = GData.dataLoadManager.LoadUI <TutorialWnd>("THSGUIEx/Common/TutorialWnd");
			g_Instance.transform.parent = GData.m_MainPanel.transform;
			g_Instance.transform.localPosition = new Vector3 (0, 0, -2100f);
		}
		if (g_Instance != null) {
			if ( eventBack != null ) {
				g_Instance.OnEventBack = eventBack;
			}
			if ( finishBack != null ) {
				g_Instance.OnFinishBack = finishBack;
			}
			g_Instance.gameObject.SetActive (true);
			g_Instance.RunGroup (uGroupID);
		}
	}
	 

	/// <summary>
	/// Maps the current group to one bit for the server to add; for example, group 10003 sends
	/// 1&lt;&lt;14 = 16384. It reads m_Tutorial.uGroupID, so a current record must exist.
	/// </summary>
	void Send_TutorFlag()
	{
		C2M_SendTutorFlag tutorialFlag = new C2M_SendTutorFlag();
		switch (m_Tutorial.uGroupID) {
		case 1:	//繼續
			tutorialFlag.uAddTutorFlag = 1 << 0;
			break;
		case 2:	//希亞的歡迎
			tutorialFlag.uAddTutorFlag = 1 << 1;
			break;
		case 5:	//教學抽卡
			tutorialFlag.uAddTutorFlag = 1 << 4;
			break;
		case 9:	//誘導前往戰鬥
			tutorialFlag.uAddTutorFlag = 1 << 8;
			break;
		case 10001:	//從主頁面開始
			tutorialFlag.uAddTutorFlag = 1 << 12;
			break;
		case 10002:	//點開地圖頁面
			tutorialFlag.uAddTutorFlag = 1 << 13;
			break;
		case 10003:	//點開第1個關卡
			tutorialFlag.uAddTutorFlag = 1 << 14;
			break;
		case 10004:	//赫亞的解釋
			tutorialFlag.uAddTutorFlag = 1 << 15;
			break;
		case 10005:	//赫亞的戰前解說
			tutorialFlag.uAddTutorFlag = 1 << 16;
			break;
		case 10006:	//戰鬥開始
			tutorialFlag.uAddTutorFlag = 1 << 17;
			break;
		case 10007:	//首次戰鬥失敗，彈出釋出技能的提示
			tutorialFlag.uAddTutorFlag = 1 << 18;
			break;
		case 10008:	//首次戰鬥失敗，彈出釋出技能的提示
			tutorialFlag.uAddTutorFlag = 1 << 19;
			break;
		case 10009:	//第2次當戰鬥失敗的時候
			tutorialFlag.uAddTutorFlag = 1 << 20;
			break;
		case 10010:	//第1次勝利
			tutorialFlag.uAddTutorFlag = 1 << 21;
			break;
		case 10011:	//商店 逐光商店 瑟拉菲娜的誘導
			tutorialFlag.uAddTutorFlag = 1 << 22;
			break;
		case 10012:	//逐光商店 希沃爾的引導
			tutorialFlag.uAddTutorFlag = 1 << 23;
			break;
		case 10013:	//逐光商店  希亞誘導裝備池頁數的更換、
			tutorialFlag.uAddTutorFlag = 1 << 24;
			break;
		case 10014:	//逐光商店  瑟拉菲娜的換裝提示
			tutorialFlag.uAddTutorFlag = 1 << 25;
			break;
		case 10015:	//逐光商店  瑟拉菲娜的換裝提示 最後
			tutorialFlag.uAddTutorFlag = 1 << 26;
			break;
		case 10016:	//主頁面 瑟拉菲娜的無魂戰記紀錄 第1次戰鬥開始後，回到主菜單後觸發
			tutorialFlag.uAddTutorFlag = 1 << 27;
			break;
		case 10017:	//商店 逐光商店 瑟拉菲娜的誘導
			tutorialFlag.uAddTutorFlag = 1 << 28;
			break;
		case 10018:	//逐光商店 希沃爾的引導
			tutorialFlag.uAddTutorFlag = 1 << 29;
			break;
		case 10019:	//逐光商店  希亞誘導裝備池頁數的更換
			tutorialFlag.uAddTutorFlag = 1 << 30;
			break;
		case 10020:	//逐光商店  瑟拉菲娜的抽卡提示
			// From bit 31 on, the shift uses a long literal: as an int, 1<<31 is negative and
			// 1<<32 wraps to 1 because C# masks int shift counts to five bits.
			tutorialFlag.uAddTutorFlag = 1L << 31;
			break;
		case 10021:	//逐光商店  瑟拉菲娜的抽卡提示 最後 （換裝）
			tutorialFlag.uAddTutorFlag = 1L << 32;
			break;
		case 10022:		//商店抽卡 隨機紀念抽誘導
			tutorialFlag.uAddTutorFlag = 1L << 33;
			break;
		default:
			break;
		}
		MainScreenControll.g_Instance.PostPacket(tutorialFlag);
	}

	void Send_CreateTeachBattle()
	{
		// The coroutine runs on this component, so Unity stops it if this window is destroyed
		// first.
		StartCoroutine(BattleWnd.CreateTutorialBattleWnd());
	}

	/// <summary>
	/// First box of a two-step skip, with custom button labels. ConfirmSkipTutorial then opens a
	/// second box that leads to DoSkipTutorial.
	/// </summary>
	public void AskSkipTutorial()
	{
		CommonAskWnd ask = CommonAskWnd.CreateCommonYesNoWnd(
			_STRINGDATA_.GetString(7103),
			_STRINGDATA_.GetString(7104), null, ConfirmSkipTutorial);
		UIEventListener.Get (ask.m_BlackMark.gameObject).onClick = null;
		ask.m_BlackMark.enabled = true;
		CommonAskWnd.g_Asks.Remove (ask);
		ask.m_ButtonLabel[0].text = _STRINGDATA_.GetString(7101);
		ask.m_ButtonLabel[1].text = _STRINGDATA_.GetString(7102);
		ask.transform.localPosition = new Vector3 (0, 0, -2200f);
	}

	bool ConfirmSkipTutorial()
	{
		CommonAskWnd ask = CommonAskWnd.CreateCommonYesNoWnd(
			_STRINGDATA_.GetString(1018),
			_STRINGDATA_.GetString(7105), DoSkipTutorial);
		UIEventListener.Get (ask.m_BlackMark.gameObject).onClick = null;
		ask.m_BlackMark.enabled = true;
		CommonAskWnd.g_Asks.Remove (ask);
		ask.transform.localPosition = new Vector3 (0, 0, -2200f);
		return true;
	}

	/// <summary>
	/// Skipping the whole tutorial closes any battle, opens the draw screen, starts group 101 and
	/// locks. It sets flag bits 0 to 8 (0x01FF) locally and sends the same bits to the server.
	/// </summary>
	bool DoSkipTutorial()
	{
		if(BattleWnd.g_Instance != null)
		{
			DestroyImmediate(BattleWnd.g_Instance.gameObject);
		}

		MainScreenControll.g_Instance.DrawOnClick(null);
		RunGroup(101);
		locked = true;
		GData.PlayerParams.m_lTutorFlag = GData.PlayerParams.m_lTutorFlag | 0x01FF;	//將教學結束的flag打開
		C2M_SendTutorFlag tutorialFlag = new C2M_SendTutorFlag();
		tutorialFlag.uAddTutorFlag = 0x01FF;	//將所有教學的flag打開
		MainScreenControll.g_Instance.PostPacket(tutorialFlag);
		return true;
	}

	void Send_SetFingerForTeachMove()
	{
		// Turning off the window's collider lets input through to the game below while the finger
		// loops from (-128,24) to (128,24) every 1.2 s; the next Empty turns it back on.
		gameObject.GetComponent<BoxCollider>().enabled = false;
		m_FingerObj.SetActive(true);
		m_FingerObj.transform.localPosition = new Vector3 (-128, 24, 0);
		TweenPosition fingerTween = m_FingerObj.GetComponent <TweenPosition >();
		fingerTween.from = m_FingerObj.transform.localPosition;
		fingerTween.to = new Vector3 (128, 24, 0);
		fingerTween.duration = 1.2f;
		fingerTween.style = UITweener.Style.Loop;
		fingerTween.Play (true);
	}

	void Send_SetFingerForTeachUseHeroSkill()
	{
		// Same as the move hint, but the finger loops from (-58,-276) to (4,24) and restarts with
		// ResetToPlay.
		gameObject.GetComponent<BoxCollider>().enabled = false;
		m_FingerObj.SetActive(true);
		m_FingerObj.transform.localPosition = new Vector3(-58f, -276,0);
		TweenPosition fingerTween = m_FingerObj.GetComponent <TweenPosition >();
		fingerTween.from = m_FingerObj.transform.localPosition;
		fingerTween.to = new Vector3 (4f, 64-40f, 0);
		fingerTween.duration = 1.2f;
		fingerTween.style = UITweener.Style.Loop;
		fingerTween.ResetToPlay (true);
	}

	void Send_SetFingerForTeachUseEquipSkill()
	{
		// Equip skill hint: the finger loops from (48,-276) to (128,24), with the window's
		// collider off as in the other finger handlers.
		gameObject.GetComponent<BoxCollider>().enabled = false;
		m_FingerObj.SetActive(true);
		m_FingerObj.transform.localPosition = new Vector3(48f, -276,0);
		TweenPosition fingerTween = m_FingerObj.GetComponent <TweenPosition >();
		fingerTween.from = m_FingerObj.transform.localPosition;
		fingerTween.to = new Vector3 (64+64, 64-40, 0);
		fingerTween.duration = 1.2f;
		fingerTween.style = UITweener.Style.Loop;
		fingerTween.ResetToPlay (true);
	}

	void Send_CloseFirstLogin()
	{
		// Closes any battle before the main screen opens, then sends the group flag and unlocks,
		// clearing the lock SetData set for this step.
		if(BattleWnd.g_Instance != null)
		{
			DestroyImmediate(BattleWnd.g_Instance.gameObject);
		}
		MainScreenControll.g_Instance.OpenMainScreen();
		Send_TutorFlag ();
		locked = false;
	}


	void Send_OpenMainMapWnd()
	{
		// Like most handlers: do the click the step pointed at, then advance.
		MainScreenControll.g_Instance.OpenMainStageWindow (null);
		TutorialBack ();
	}

	void Send_OpenMainMapFirstStage()
	{
		// First() throws if the map has no points, so this step needs the map window open with its
		// points built.
		MainMapWnd.g_Instance.m_MapPointObjs.First ().ClickMapPointObj (null);
		TutorialBack ();
	}

	void Send_StageDetailOnReadyBtn ()
	{
		MainMapWnd.g_Instance.m_StageDetail.OnReadyBtn (null);
		TutorialBack ();
	}

	void Send_StageDetailOnTeamBtn()
	{
		MainMapWnd.g_Instance.m_StageDetail.m_MapTeamList.OnEditTeamBtn ();
		TutorialBack ();
	}

	void Send_OnAutoSetPartyBtn()
	{
		TeamWnd.g_Instance.AutoTeam (null);
		TutorialBack ();
	}

	void Send_TeamWndOnBackBtn ()
	{
		TeamWnd.g_Instance.OnBackBtn (null);
		TutorialBack ();
	}


	//create battle.
	void Send_FirstBattleStart()
	{
		// Posts the request and does not advance. bSetEvent stays set, so clicks do nothing until
		// a later SetData re-arms it.
		C2M_CreateBattle createBattle = new C2M_CreateBattle();
		createBattle.cBattleType = 2;
		createBattle.lMapUID = 0;
		createBattle.uMapID = 2;
		createBattle.cMapDifficulty = 0;
		createBattle.cParty = 1;
		MainScreenControll.g_Instance.PostPacket(createBattle);
	}

	void Send_BattleStart()
	{
		// Hides the whole overlay before the battle starts; it does not advance.
		gameObject.SetActive(false);
		C2M_BattleStart battleStart = new C2M_BattleStart();
		battleStart.cStartType = 0;
		MainScreenControll.g_Instance.PostPacket(battleStart);
	}
	
	void Send_OnBattleLose ()
	{
		BattleWnd.g_Instance.ClickOpenReportLose ();
		TutorialBack ();
	}

	// clear ui
	// call logicSys to close battle
	void Send_CloseFirstBattle ()
	{
		// Closes the lose report, returns to the main screen and sends the group flag, without
		// advancing.
		if ( BattleReportLose.g_Instance != null ) {
			DestroyImmediate ( BattleReportLose.g_Instance.gameObject );
		}
		MainScreenControll.g_Instance.OpenMainScreen ();
		Send_TutorFlag();
	}

	void Send_OnShopPageObj ()
	{
		ShopWnd.g_Instance.TutorialClickShopPageObj ();
		TutorialBack ();
	}

	void Send_OnShopDrawEquip ()
	{
		C2M_DrawEquip draw = new C2M_DrawEquip();
		draw.DrawEquipType = 3;
		MainScreenControll.g_Instance.PostPacket(draw);
	}

	void Send_CloseTeachDrawEquip ()
	{
		// Sets bit 0x04 locally. TutorialBack runs after the main screen opens and before
		// CheckTutorial, so the next record is already shown when CheckTutorial runs.
		GData.PlayerParams.m_lTutorFlag = GData.PlayerParams.m_lTutorFlag | 0x04;	//將教學裝備抽獎結束的flag打開
		//clear
		if ( MakeItemWnd.g_Instance != null ) {
			DestroyImmediate ( MakeItemWnd.g_Instance.gameObject );
		}
		if ( ShopWnd.g_Instance != null ) {
			DestroyImmediate ( ShopWnd.g_Instance.gameObject );
		}
		MainScreenControll.g_Instance.OpenMainScreen ();

		TutorialBack ();
		
		MainScreenControll.g_Instance.CheckTutorial();
	}

	void Send_CloseTeachDrawEquip2 ()
	{
		// Unlocks, advances, opens the stage window, and then sends bit 0x0400 to the server.
		locked = false; //解開鎖
		//clear
		if ( MakeItemWnd.g_Instance != null ) {
			DestroyImmediate ( MakeItemWnd.g_Instance.gameObject );
		}
		if ( ShopWnd.g_Instance != null ) {
			DestroyImmediate ( ShopWnd.g_Instance.gameObject );
		}
		TutorialBack ();

		MainScreenControll.g_Instance.OpenMainStageWindow (null);
		C2M_SendTutorFlag tutorialFlag = new C2M_SendTutorFlag();
		tutorialFlag.uAddTutorFlag = 0x0400;	//將所有教學等級提升的flag打開
		MainScreenControll.g_Instance.PostPacket(tutorialFlag);
	}

	void Send_HeroOnClick ()
	{
		MainScreenControll.g_Instance.HeroOnClick (null);
		TutorialBack ();
	}

	void Send_ClickHeroEquipBtn ()
	{
		SelectHeroWnd.g_Instance.OnClickHeroEquipButton (null);
		TutorialBack ();
	}

	void Send_ClickHeroUnit ()
	{
		HeroEquipWnd.g_Instance.TutorialClickOnItem ();
		TutorialBack ();
	}

	void Send_ClickEquipUnit ()
	{
		HeroEquipWnd.g_Instance.TutorialClickOnEquip ();
		TutorialBack ();
	}

	void Send_ChangeHeroEquip ()
	{
		// Does not advance; bSetEvent stays set until a later SetData.
		HeroEquipWnd.g_Instance.ChangeHeroEquip (null);
	}

	void Send_CloseTeachChangeEquip ()
	{
		// Sets bit 0x08 locally, then follows the same close, advance and CheckTutorial order as
		// Send_CloseTeachDrawEquip.
		GData.PlayerParams.m_lTutorFlag = GData.PlayerParams.m_lTutorFlag | 0x08;	//將教學更換裝備結束的flag打開
		//clear
		if ( HeroEquipWnd.g_Instance != null ) {
			DestroyImmediate ( HeroEquipWnd.g_Instance.gameObject );
		}
		MainScreenControll.g_Instance.OpenMainScreen ();
		TutorialBack ();
		MainScreenControll.g_Instance.CheckTutorial();
	}

	// (2nd) battle start, 當事件狀態移到這裡, 會開始轉場並戰鬥
	void Send_SecondBattleStart ()
	{
		// Starts the stage through its AP button and does not advance.
		MainMapWnd.g_Instance.m_StageDetail.OnApBtn (null);
	}

	// clear ui && call logicSys to close battle
	void Send_CloseSecondBattle ()
	{
		if ( BattleReportWin.g_Instance != null ) {
			DestroyImmediate ( BattleReportWin.g_Instance.gameObject );
		}
		MainScreenControll.g_Instance.OpenMainScreen ();
		Send_TutorFlag();
	}

	// shop caller
	void Send_ShopOnClick ()
	{
		MainScreenControll.g_Instance.DrawOnClick (null);
		TutorialBack ();
	}
	
	// 戰鬥成功後給一隻英雄; 會跟伺服器通
	void Send_OnShopDrawHero ()
	{
		gameObject.SetActive(false);
		// Hides the overlay and posts a draw with type 6, without advancing.
		C2M_DrawCard draw = new C2M_DrawCard();
		draw.DrawType = 6;
		MainScreenControll.g_Instance.PostPacket(draw);
	}

	// 切換到主頁面
	void Send_CloseTeachDrawHero ()
	{
		// Sets bit 0x20 locally before closing the draw windows.
		GData.PlayerParams.m_lTutorFlag = GData.PlayerParams.m_lTutorFlag | 0x20;	//將教學英雄抽獎結束的flag打開
		if ( MakeHeroWnd.g_Instance != null ) {
			DestroyImmediate ( MakeHeroWnd.g_Instance.gameObject );
		}
		if ( ShopWnd.g_Instance != null ) {
			DestroyImmediate ( ShopWnd.g_Instance.gameObject );
		}
		MainScreenControll.g_Instance.OpenMainScreen ();
		TutorialBack ();
		MainScreenControll.g_Instance.CheckTutorial();
	}
	
	void Send_CloseTeachDrawHero2 ()
	{
		//clear
		if ( MakeHeroWnd.g_Instance != null ) {
			DestroyImmediate ( MakeHeroWnd.g_Instance.gameObject );
		}
		MainScreenControll.g_Instance.DrawOnClick (null);
		TutorialBack ();

		C2M_SendTutorFlag tutorialFlag = new C2M_SendTutorFlag();
		// Sent after advancing: bit 0x0200 is added on the server.
		tutorialFlag.uAddTutorFlag = 0x0200;	//將所有商店抽獎結束的flag打開
		MainScreenControll.g_Instance.PostPacket(tutorialFlag);
	}

	void Send_TownOnClick ()
	{
		MainScreenControll.g_Instance.TownOnClick (null);
		TutorialBack ();
	}

	void Send_GoBuildingMode ()
	{
		TownWnd.g_Instance.GoBuildingMode ();
		TutorialBack ();
	}

	void Send_OpenFakeGYM ()
	{
		TownWnd.g_Instance.TutorialOpenFakeBuildingGYM ();
		TutorialBack ();
	}

	void Send_FakeBuildingGYM ()
	{
		TownWnd.g_Instance.m_TutorialAlertForBuild.TutorialEnterClick ();
		TutorialBack ();
	}

	void Send_FakeSpeedUpCommonAskWnd ()
	{
		TownWnd.g_Instance.TutorialFakeSpeedUpCommonAskWnd ();
		TutorialBack ();
	}

	void Send_FakeBuildingGYMSpeedUp ()
	{
		// Does not advance; the step stays locked until a later SetData.
		TownWnd.g_Instance.m_TutorialCommonAskWnd.TutorialEnterClick ();
	}

	void Send_CloseTeachTownLVUp ()
	{
		TownWnd.g_Instance.GoBuildingMode ();
		// Jumps to the start of group 8 instead of the next record in this group.
		RunGroup (8);
	}

	void Send_OpenGYM ()
	{
		TownWnd.g_Instance.TutorialOpenGYM ();
		TutorialBack ();
	}

	void Send_ClickGYMUnit ()
	{
		GYMWnd.g_Instance.TutorialClickGYMUnit ();
		TutorialBack ();
	}

	void Send_ClickGYMSendLVUp ()
	{
		// Sends the level-up and waits without advancing.
		GYMWnd.g_Instance.TutorialSendLVUp ();
	}

	void Send_ClickGYMSpeedUpLVUp ()
	{
		GYMWnd.g_Instance.TutorialClickGYMSpeedUpLVUp ();
		TutorialBack ();
	}

	void Send_ClickGYMLVUpFinish ()
	{
		// Posts an empty level-up request; advancing is left to later calls.
		C2M_TutorialLvUpHero req = new C2M_TutorialLvUpHero();
		MainScreenControll.g_Instance.PostPacket(req);
	}

	void Send_CloseGYMResult ()
	{
		GYMWnd.g_Instance.OnResultClose (null);
		TutorialBack ();
	}

	void Send_CloseTeachHeroLVUp ()
	{
		//clear
		if ( GYMWnd.g_Instance != null ) {
			// Closes the GYM and town windows before the main screen reopens, then follows the
			// same advance and CheckTutorial order.
			DestroyImmediate ( GYMWnd.g_Instance.gameObject );
		}
		if ( TownWnd.g_Instance != null ) {
			DestroyImmediate ( TownWnd.g_Instance.gameObject );
		}
		MainScreenControll.g_Instance.OpenMainScreen ();
		TutorialBack ();
		MainScreenControll.g_Instance.CheckTutorial();
	}

	void Send_ClickHeroPrtyBtn ()
	{
		SelectHeroWnd.g_Instance.onClickHeroPrtyBtn (null);
		TutorialBack ();
	}

	void Send_ClickTeamHero ()
	{
																													//因為Team點開時前幾位是空的，所以第4位為第一位英雄
		TeamList.g_Instance.m_TeamObj [3].SelectTeamHero (null);
		TutorialBack ();
	}

	void Send_ClickTeamHeroObj ()
	{
		TeamWnd.g_Instance.TutorialClickTeamHeroObj ();
		TutorialBack ();
	}

	void Send_ClickAutoTeam ()
	{
		// Unlike Send_OnAutoSetPartyBtn, this one does not advance.
		TeamWnd.g_Instance.AutoTeam (null);
	}

	void Send_CloseTeamWnd ()
	{
		//clear
		if ( TeamWnd.g_Instance != null ) {
			DestroyImmediate ( TeamWnd.g_Instance.gameObject );
		}
		MainScreenControll.g_Instance.OpenMainScreen ();
		TutorialBack ();
	}

	//FightTogetherMapWnd.SetData調用完成後開啟開始直接進入訂房間流程
	void Send_FightTogetherMapWnd_SelectStageArea()
	{
		// Opens the door animation only if the window exists, and does not advance.
		if (FightTogetherMapWnd.g_Instance != null)
		{
			FightTogetherMapWnd.g_Instance.m_SupportWnd.m_LeftDoor.Play(true);
		}
	}

	void Send_FightTogetherMapWnd_SelectStage()
	{
		// From here on, handlers skip the action when their window is missing but still advance
		// the tutorial.
		if (FightTogetherMapWnd.g_Instance != null)
		{
			FightTogetherMapWnd.g_Instance.Tutorial_FightTogetherTypeDelegate();
		}
		TutorialBack ();
	}

	void Send_FightTogetherMapWnd_SelectRoom()
	{
		if (FightTogetherMapWnd.g_Instance != null)
		{
			FightTogetherMapWnd.g_Instance.Tutorial_FightTogetherCreateTypeDelegate();
		}
		TutorialBack ();
	}

	void Send_FightTogetherMapWnd_OpenRoom()
	{
		if (FightTogetherMapWnd.g_Instance != null)
		{
			FightTogetherMapWnd.g_Instance.OnPublicBtn(null);
		}
		TutorialBack ();
	}

	void Send_FightTogetherMapWnd_GoBtn ()
	{
		if (FightTogetherMapWnd.g_Instance != null)
		{
			FightTogetherMapWnd.g_Instance.m_StageDetail.OnReadyBtn (null);
		}
		TutorialBack ();
	}


	void Send_FightTogetherMapWnd_Select ()
	{
		if (FightTogetherMapWnd.g_Instance != null)
			FightTogetherMapWnd.g_Instance.m_StageDetail.OnReadyBtn(null);

		TutorialBack ();
	}


	void Send_StageDetail_SelectHero ()
	{
		if (FightTogetherMapWnd.g_Instance != null)
			FightTogetherMapWnd.g_Instance.m_StageDetail.Tutorial_SelectHero ();
		TutorialBack ();
	}

	void Send_SupportMapWnd_SetSupportMapDatas()
	{
		if (SupportMapWnd.g_Instance != null)
		{
			// Plays the door animation if the window exists; this step does not advance.
			SupportMapWnd.g_Instance.m_SupportWnd.m_LeftDoor.Play(true);
		}


	}

	void Send_SupportMapWnd_PointObjClick()
	{
		if (SupportMapWnd.g_Instance != null)
			SupportMapWnd.g_Instance.Tutorial_SupportMapWnd_PointObjClick ();
		TutorialBack ();
	}

	void Send_SupportMapWnd_OpenRoom()
	{
		if (SupportMapWnd.g_Instance != null)
		{
			SupportMapWnd.g_Instance.OnPublicBtn(null);
		}
		TutorialBack ();
	}

	void Send_SupportMapWnd_GoBtn ()
	{
		if (SupportMapWnd.g_Instance != null)
		{
			SupportMapWnd.g_Instance.m_StageDetail.OnReadyBtn (null);
		}
		TutorialBack ();
	}

	void Send_SupportMapWnd_SelectHero ()
	{
		if (SupportMapWnd.g_Instance != null)
			SupportMapWnd.g_Instance.m_StageDetail.Tutorial_SelectHero ();
		TutorialBack ();
	}

	void Send_HeroWnd_SelectSecondHero ()
	{
		if (HeroWnd.g_Instance != null)
			HeroWnd.g_Instance.Tutorial_HeroWnd_SecondHeroClick ();
		TutorialBack ();
	}

	void Send_HeroWnd_OpenHeroInfo ()
	{
		if (HeroWnd.g_Instance != null)
			HeroWnd.g_Instance.OnInfoBtn (null);
		TutorialBack ();
	}

	void Send_HeroRankUpWnd_HeroClick ()
	{
		if (HeroRankUpWnd.g_Instance != null)
			HeroRankUpWnd.g_Instance.Tutorial_HeroRankUpWnd_HeroClick ();
		TutorialBack ();
	}

	void Send_HeroExceedWnd_HeroClick ()
	{
		if (HeroExceedWnd.g_Instance != null)
			HeroExceedWnd.g_Instance.Tutorial_HeroExceedWnd_HeroClick ();
		TutorialBack ();
	}

	void Send_EquipWnd_EquipUnitClick ()
	{
		if (EquipWnd.g_Instance != null)
			EquipWnd.g_Instance.Tutorial_EquipWnd_SecondEquipUnitClick ();
		TutorialBack ();
	}

	void Send_EquipWnd_InfoBtn ()
	{
		if (EquipWnd.g_Instance != null)
			EquipWnd.g_Instance.OnInfoBtn (null);
		TutorialBack ();
	}

	void Send_EquipMergeWnd_FirstSelect()
	{
		if (EquipMergeWnd.g_Instance != null)
			EquipMergeWnd.g_Instance.Tutorial_EquipMargeWnd_FirstSelect ();
		TutorialBack ();
	}

	void Send_EquipUpdateElementWnd_FirstSelect ()
	{
		if (EquipUpdateElementWnd.g_Instance != null)
			EquipUpdateElementWnd.g_Instance.Tutorial_EquipUpdateElementWnd_FirstSelect ();
		TutorialBack ();
	}

	void Send_EquipRankUpWnd_FirstSelect()
	{
		if (EquipRankUpWnd.g_Instance != null)
			EquipRankUpWnd.g_Instance.Tutorial_EquipRankUpWnd_FirstSelect ();
		TutorialBack ();
	}

	void Send_LibraryWnd_OnHeroDetailBtn()
	{
		if (LibraryWnd.g_Instance != null)
			LibraryWnd.g_Instance.Tutorial_LibraryHeroDetail_FirstSelect ();
		TutorialBack ();
	}

	void Send_LibraryWnd_CloseHeroDetail()
	{
		if (HeroDetailWnd.g_Instance != null)
			HeroDetailWnd.g_Instance.OnBackBtn (null);
		// Closing hero detail also reactivates the library window before advancing.
		if (LibraryWnd.g_Instance != null)
			LibraryWnd.g_Instance.gameObject.SetActive (true);
		TutorialBack ();
	}

	void Send_LibraryWnd_OnWeaponBtn()
	{
		if (LibraryWnd.g_Instance != null)
			LibraryWnd.g_Instance.OnWeaponBtn (null);
		TutorialBack ();
	}

	void Send_LibraryWnd_OnStoryBtn()
	{
		if (LibraryWnd.g_Instance != null)
			LibraryWnd.g_Instance.OnStoryBtn (null);
		TutorialBack ();
	}

	void Send_ExploreWnd_FlyToLocal()
	{
		// Flies the explore map to the fixed point (100,64) on a normal map and does not advance.
		if (ExploreWnd.g_Instance != null)
			ExploreWnd.g_Instance.FlyToLocal (new Vector2 (100f, 64f), _EXPLOREMAPDATA_.MapType.NORMAL_MAP);
	}
};
