/*
 * Runs the login scene from the title window until it hands off a map server address. The title
 * window's callbacks record the chosen connection and run the stage and version checks. They then
 * either open character creation or start an account-server coroutine. Every coroutine reconnects
 * through the shared NetworkController, whose received protocols route into HandleProtocol, and
 * sends one C2A request once connected. The replies pick the next step: a create reply stores the
 * account, a continue-code reply leads to a check and a fresh login, and an entry-world reply
 * spawns a GameflowController and destroys this object.
 */
using TELRELIN;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using System.Collections;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using GameData = TELRELIN.GameData;

public class LoginflowController : MonoBehaviour
{
	public const int Message_Protocol = 20000;
	public const int Message_ExitCreateCharacter = 20001;
	
	/// <summary>
	/// Assigned by the title window before any connect; every connect coroutine reads pIP and wPort
	/// from it, and both checks read it, so it must be set before they run.
	/// </summary>
	public GameData._CONNECTION_ m_ChoosedConnectionData;
	
	private TitleControll m_TitleControll;
	private CreateCharacterWnd m_CreateCharWnd;
	
	private NetworkController m_networkControll;
	
	void Awake()
	{
		// Added in Awake so the controller exists before Start shows the title window, which is
		// what lets any title callback start a connect.
		m_networkControll = gameObject.AddComponent<NetworkController>();
	}
	
	// Use this for initialization
	void Start () {
		ShowTitle();
	}
	
	void OnDestroy()
	{
		// When this object is destroyed, as A2C_EntryWorldReceived does, whichever login window is
		// still open goes with it; windows that were already destroyed and nulled are skipped.
		if (m_TitleControll)
			GameObject.Destroy(m_TitleControll.gameObject);
		
		if (m_CreateCharWnd)
			GameObject.Destroy(m_CreateCharWnd.gameObject);
	}

	private void ShowTitle()
	{
        Debug.Log("ShowTitle");
        var go = GameObject.Instantiate(Resources.Load("THSGUIEx/TitleWnd/TitleWnd")) as GameObject;
        go.transform.parent = GData.m_MainPanel.transform;
        m_TitleControll = go.GetComponent<TitleControll>();
        
        // Both checks must pass first. An empty stored account sends the player to character
        // creation, which obtains an account; otherwise the stored account logs in directly.
        m_TitleControll.OnStartClickDelegate = delegate(GameData._CONNECTION_ conndata)
		{
			m_ChoosedConnectionData = conndata;
			if (!CheckConnectionStage())
			{
				return;
			}

			if (!CheckConnectionVersion())
			{
				return;
			}
		
			if (GData.g_pAccount == string.Empty)
			{
				ShowCreateCharacterWnd();
			}
			else
			{	
				StartCoroutine(ConnectToAccountServerAndC2ALogin());
			}
		};
		// Takes the connection from the title window itself and installs the handlers here,
		// because ConnectToAccountServerAndC2AInputContinueCode never sets OnReceiveProtocol or
		// OnHandleDisconnect.
		m_TitleControll.OnContinueCodeOKDelegate = delegate(string id, string password)
		{
			m_ChoosedConnectionData = m_TitleControll.m_ConnectionData;
			m_networkControll.OnReceiveProtocol = HandleProtocol;
			m_networkControll.OnHandleDisconnect = delegate() { Debug.Log("Disconnect from acc server"); };
			OnClickContinueCodeOK(id, password);
		};
	}
	
	private void ShowCreateCharacterWnd()
	{
		// Nulling the reference matters: the A2C_Note handler reopens the title only when this
		// field is null.
		if (m_TitleControll != null)
		{
			GameObject.Destroy(m_TitleControll.gameObject);
			m_TitleControll = null;
		}
		
		if (LoadingBoard.m_Instance != null)
			LoadingBoard.m_Instance.Close();
		
		m_CreateCharWnd = GData.dataLoadManager.LoadUI<CreateCharacterWnd>("THSGUIEx/CreateCharacterWnd/CreateCharacterWnd", true);
		m_CreateCharWnd.transform.parent = GData.m_MainPanel.transform;
		
		// The name goes out over a fresh connection, and the reply returns to HandleProtocol as
		// A2C_CreateCharacter.
		m_CreateCharWnd.OnStartClickDelegate = delegate(string charname)
		{
			StartCoroutine(ConnectToAccountServerAndC2ACreateCharacter(charname));
		};
	}
	
    /// <summary>
    /// Reconnects with a 10 second timeout and sends C2A_Login with the stored account. A failed or
    /// dropped connect ends the coroutine without sending; nothing here removes the loading
    /// overlay, since HandleProtocol removes it only when a reply arrives.
    /// </summary>
    public IEnumerator ConnectToAccountServerAndC2ALogin()
    {	
		NowLoading.CreateNowLoading(10f);
		
		m_networkControll.OnReceiveProtocol = HandleProtocol;
		m_networkControll.OnHandleDisconnect = delegate()
		{
			Debug.Log("Disconnect from acc server");
		};
			
    	yield return StartCoroutine(m_networkControll.connectByIPandPortWithTimeout(
    		m_ChoosedConnectionData.pIP, 
    		m_ChoosedConnectionData.wPort, 10));
    	
		if (m_networkControll.connectStatus == NetworkController.ConnectStatus.FailedConnect 
		 || m_networkControll.connectStatus == NetworkController.ConnectStatus.DisConnected)
		{
		 	yield break;
		}
		
		// Login to Acc server
		C2A_Login send = new C2A_Login();
		
		send.pAccount = GData.g_pAccount;
		// Uses the same uVersion value as the C2A_CreateCharacter request below.
		send.uVersion = 2341985969u;		
		m_networkControll.SendProtocol(send);
	}
	
	/// <summary>
	/// Same connect-then-send sequence as the login, but it first waits for the loading board. It
	/// then sends the name, cServant 1 and the stored account, which is empty for a player who has
	/// none yet.
	/// </summary>
	public IEnumerator ConnectToAccountServerAndC2ACreateCharacter(string charname)
	{
		// Loading이 시작된다.
		NowLoading.CreateNowLoading(10f, GData.gameMainObject);
		yield return LoadingBoard.CreateLoadingBoard();
		
		m_networkControll.OnReceiveProtocol = HandleProtocol;
		m_networkControll.OnHandleDisconnect = delegate()
		{
			Debug.Log("Disconnect from acc server");
		};
			
    	yield return StartCoroutine(m_networkControll.connectByIPandPortWithTimeout(
    		m_ChoosedConnectionData.pIP, 
    		m_ChoosedConnectionData.wPort, 10));
    	
		if (m_networkControll.connectStatus == NetworkController.ConnectStatus.FailedConnect 
		 || m_networkControll.connectStatus == NetworkController.ConnectStatus.DisConnected)
		{
			yield break;
		}
		
		// Login to Acc server
		C2A_CreateCharacter send = new C2A_CreateCharacter();
		
		send.pName = charname;
		send.cServant = 1;
		send.pAccount = GData.g_pAccount;
		send.uVersion = 2341985969u;	
		m_networkControll.SendProtocol(send);
	}
	
	#region 코드입력창에서 입력 완료후 처리
	
	/// <summary>
	/// Repeats both checks against m_ChoosedConnectionData, which the title callback assigns just
	/// before calling this.
	/// </summary>
	public void OnClickContinueCodeOK(string ContinueCodeID, string ContinueCodePassword)
	{
		if (!CheckConnectionStage())
		{
			return;
		}

		if (!CheckConnectionVersion())
		{
			return;
		}
		
		StartCoroutine(ConnectToAccountServerAndC2AInputContinueCode(ContinueCodeID, ContinueCodePassword));
	}
	
	private IEnumerator ConnectToAccountServerAndC2AInputContinueCode(string ContinueCodeID, string ContinueCodePassword)
	{
		// Loading이 시작된다.
		NowLoading.CreateNowLoading(10f, GData.gameMainObject);
		
		yield return StartCoroutine(m_networkControll.connectByIPandPortWithTimeout(
    		m_ChoosedConnectionData.pIP, 
    		m_ChoosedConnectionData.wPort, 10));
		    	
		if (m_networkControll.connectStatus == NetworkController.ConnectStatus.FailedConnect 
		 	|| m_networkControll.connectStatus == NetworkController.ConnectStatus.DisConnected)
		{
		 	yield break;
		}
		
		// Login to Acc server
		C2A_InputContinueCode send = new C2A_InputContinueCode();
		
		send.ContinueID = ContinueCodeID; 
		// The password is sent only after Utility.MD5 processes its bytes, and those bytes come
		// from Encoding.Default, so they follow the platform's default encoding.
		send.Password = Utility.MD5(System.Text.Encoding.Default.GetBytes(ContinueCodePassword));
					
		m_networkControll.SendProtocol(send);
	}
	
	#endregion
	
	/// <summary>
	/// Passes when the server reports itself open. Otherwise it shows the connection's pStage text
	/// in a dialog whose callback is QuitGame, and returns false so the caller stops.
	/// </summary>
	public bool CheckConnectionStage()
	{
		if (m_ChoosedConnectionData.IsServerOpen())
		{
			return true;
		}
		
		CommonAskWnd.CreateCommonAskWnd(
		string.Empty,
		m_ChoosedConnectionData.pStage,
		QuitGame
		);
		
		return false;
	}
	
	/// <summary>
	/// Passes at once when the platform's version check returns false; on platforms other than
	/// Android and iOS, result stays false, so they always pass. Otherwise it passes only if the
	/// native version name equals that platform's server version string. On a mismatch it shows
	/// string 208 under title 1011, with OnProtocolVersionOK as both callbacks, and returns false.
	/// </summary>
	public bool CheckConnectionVersion()
	{
		if (Application.platform == RuntimePlatform.Android)
			Debug.Log(m_ChoosedConnectionData.pAndroidVersion);
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
			Debug.Log(m_ChoosedConnectionData.pIOSVersion);
		else
			Debug.Log("0.0.0");
		
		bool result = false;
		
		if (Application.platform == RuntimePlatform.Android)
			result = m_ChoosedConnectionData.AndroidVersionDeter();
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
			result = m_ChoosedConnectionData.IOSVersionDeter();
				
		if (!result)	//true일때는 아직 버젼 낮음
		{
			return true;
		}
		
		string nativeVersion = Native.GetVersionName();
		
		string serverVerstion = string.Empty;		
		
		if (Application.platform == RuntimePlatform.Android)
			serverVerstion = m_ChoosedConnectionData.pAndroidVersion;
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
			serverVerstion = m_ChoosedConnectionData.pIOSVersion;
		else
			serverVerstion = nativeVersion;

		if (nativeVersion == serverVerstion)
			return true;
		
		GameData._STRINGDATA_ existingString = GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(208);
		
		if (existingString != null)	
		{
			CommonAskWnd.CreateCommonAskWnd(
			GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(1011).pString,
			string.Format(existingString == null ? "{0}" : existingString.pString),
			OnProtocolVersionOK,
			OnProtocolVersionOK);
		}
		
		return false;
	}
	
	/// <summary>
	/// Every reply except A2C_EntryWorld removes the loading overlay, which keeps it up while the
	/// entry-world coroutine closes the connection and hands off.
	/// </summary>
	private void HandleProtocol(ProtocolBase ptl)
	{
		if (ptl.ID != A2C_EntryWorld.Opcode)
			NowLoading.DestroyNowLoading();
		
		switch (ptl.ID)
		{
			case(A2C_EntryWorld.Opcode):
				{
					A2C_EntryWorld p = ptl as A2C_EntryWorld;
					StartCoroutine(A2C_EntryWorldReceived(p));
				}
				break;
				
			case(A2C_CreateCharacter.Opcode):
				{
					A2C_CreateCharacter p = ptl as A2C_CreateCharacter;
					// An empty account means none was issued. cResult values 1 to 4 pick their own
					// string entries, and any other value uses entry 612, all under title 1017.
					if (p.pAccount == string.Empty)
					{
						switch(p.cResult)
						{
							case 1:
								CommonAskWnd.CreateCommonAskWnd(GameData._GAMEDATA_<uint,GameData._STRINGDATA_>.GetData(1017).pString, GameData._GAMEDATA_<uint,GameData._STRINGDATA_>.GetData(1083).pString);
								break;
							case 2:
								CommonAskWnd.CreateCommonAskWnd(GameData._GAMEDATA_<uint,GameData._STRINGDATA_>.GetData(1017).pString, GameData._GAMEDATA_<uint,GameData._STRINGDATA_>.GetData(1084).pString);
								break;
							case 3:
								CommonAskWnd.CreateCommonAskWnd(GameData._GAMEDATA_<uint,GameData._STRINGDATA_>.GetData(1017).pString, GameData._GAMEDATA_<uint,GameData._STRINGDATA_>.GetData(1085).pString);
								break;
							case 4:
			 					CommonAskWnd.CreateCommonAskWnd(GameData._GAMEDATA_<uint,GameData._STRINGDATA_>.GetData(1017).pString, GameData._GAMEDATA_<uint,GameData._STRINGDATA_>.GetData(1091).pString);
								break;					
							default:			
								CommonAskWnd.CreateCommonAskWnd(GameData._GAMEDATA_<uint,GameData._STRINGDATA_>.GetData(1017).pString, GameData._GAMEDATA_<uint,GameData._STRINGDATA_>.GetData(612).pString);
								break;	
						}
					}
					else
					{
						// 페이스북 계정이면 Account 갱신하지 않는다.
						if ((p.pAccount.StartsWith("fb_") == false) && (p.pAccount.StartsWith("gl_") == false))
							PlayerPrefs.SetString("Account", p.pAccount);
						
						// A prefixed account still becomes the session account; it just isn't
						// written to PlayerPrefs.
						GData.g_pAccount = p.pAccount;
					}
				}
				break;
				
				
			case(A2C_ConnectionOK.Opcode):
				{
					// This opens character creation, which also destroys the title window.
					ShowCreateCharacterWnd();
				}
				break;
				
				
			case(A2C_Note.Opcode):
				{
					A2C_Note p = ptl as A2C_Note;
					
					CommonAskWnd.Func okEvent = null;
					// Note 208 gets the same update callback as a local version mismatch; every
					// other note gets null callbacks.
					if (p.uNoteID == 208)
					{
						okEvent = OnProtocolVersionOK;
					}
						
					GameData._STRINGDATA_ existingString = GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(p.uNoteID);
					// A dialog appears if the note ID has a string entry or the note carries
					// params. With no entry, the format is "{0}", so a note with Params ["x"]
					// shows just "x".
					if (existingString != null || p.Params.Length > 0)
					{
						CommonAskWnd.CreateCommonAskWnd(GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(1011).pString,
						string.Format(existingString == null ? "{0}" : existingString.pString, p.Params),
						okEvent,
						okEvent);
					}
					
					if (m_TitleControll == null)
						ShowTitle();
				}
				break;
			
			case(A2C_InputContinueCode.Opcode):
				{
					StartCoroutine(A2C_InputContinueReceived((A2C_InputContinueCode)ptl));
				}
				break;
				
			// Uses the account stored by A2C_InputContinueReceived; the loading board and the new
			// login run as separate coroutines.
			case(ProtocolID.A2C_CheckContinueCode):
				{
					StartCoroutine(LoadingBoard.CreateLoadingBoard());
					StartCoroutine(ConnectToAccountServerAndC2ALogin());
				}
				break;
			case(A2C_Reconnect.Opcode):
				{
					StartCoroutine(ConnectToAccountServerAndC2ALogin());
				}
				break;
			default:
				break;
		}
	}
	
	#region 응답 프로토콸 받았을때 처리
	/// <summary>
	/// Waits for the account connection to close before reading anything else, and a port of 0
	/// stops there, leaving this controller alive. Otherwise the login ID, pInviteID and pVerify go
	/// into PlayerParams, and the new GameflowController takes the map server address.
	/// </summary>
	public IEnumerator A2C_EntryWorldReceived(A2C_EntryWorld protocol)
	{
		GData.ServerTime = protocol.server_time;
		
		yield return StartCoroutine(m_networkControll.CloseConnect());
		if (protocol.wPort == 0)
			yield break;
		    	
		GData.PlayerParams.m_lLoginID = protocol.login_id;
		GData.PlayerParams.m_pInviteId = protocol.pInviteID;		
		GData.PlayerParams.m_pVerify = protocol.pVerify;
		
		GameObject gameflowgo = 
			new GameObject("GameflowContObject");
		
		GameflowController cpnt = 
			gameflowgo.AddComponent<GameflowController>();
		
		cpnt.m_MapServerIP = protocol.pIP;
		cpnt.m_MapServerPort = protocol.wPort;
		
		// 로그인 씬은 종료
        GameObject.Destroy(gameObject);
	}
	
	/// <summary>
	/// Does nothing when the reply's account is empty. Otherwise it stores the account in GData and
	/// PlayerPrefs, reconnects to the same server and sends the account with the continue ID; the
	/// answer comes back to HandleProtocol as A2C_CheckContinueCode.
	/// </summary>
	private IEnumerator A2C_InputContinueReceived(A2C_InputContinueCode protocol)
	{
		Debug.Log(protocol.Account);
		
		if (!string.IsNullOrEmpty(protocol.Account))
		{
			GData.g_pAccount = protocol.Account;
			PlayerPrefs.SetString("Account", protocol.Account);	

			// Loading이 시작된다.
			NowLoading.CreateNowLoading(10f, GData.gameMainObject);
			
			yield return StartCoroutine(m_networkControll.connectByIPandPortWithTimeout(
				m_ChoosedConnectionData.pIP, 
				m_ChoosedConnectionData.wPort, 10));
			
			if (m_networkControll.connectStatus == NetworkController.ConnectStatus.FailedConnect 
				|| m_networkControll.connectStatus == NetworkController.ConnectStatus.DisConnected)
			{
				yield break;
			}
			
			// Login to Acc server
			C2A_CheckContinueCode send = new C2A_CheckContinueCode();
			send.Account = protocol.Account; 
			send.ContinueID = protocol.ContinueID;
			
			m_networkControll.SendProtocol(send);
		}
	}
	#endregion
	
	/// <summary>
	/// Opens Native.GetExecutableURL() on Android or string entry 249 on iOS, and returns true in
	/// every case.
	/// </summary>
	private bool OnProtocolVersionOK()
	{
		if (Application.platform == RuntimePlatform.Android)
			Application.OpenURL(Native.GetExecutableURL());
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
			Application.OpenURL(GameData._GAMEDATA_<uint, GameData._STRINGDATA_>.GetData(249).pString);
		else
			return true;
		
		return true;
	}
	
	/// <summary>
	/// Quits only on Android and iOS; elsewhere it just logs. It returns true either way, to serve
	/// as a dialog callback.
	/// </summary>
	private bool QuitGame()
	{
		Debug.Log("QuitGame");
		
        if (Application.platform == RuntimePlatform.Android
        	|| Application.platform == RuntimePlatform.IPhonePlayer)
        {
        	Application.Quit();
        }
        
        return true;
	}
}
