/*
 * Bridges the game to an Android login and payment layer: requests go out as calls on the current
 * Unity activity (gb_login, gb_enterGame, gb_pay), and the public lowercase methods take the
 * results back as strings. initFailed stores a message that makes every later GameBossLogin fail
 * at once through the failure callback, until initSucceeded clears it. GameBossLogin has to run
 * before loginSucceeded or loginFailed arrive, because it stores the callbacks those two invoke.
 * Start publishes the instance in g_Instance.
 */
using UnityEngine;
using System;
using System.Text;

public class GameBossPlugin : MonoBehaviour {

	public static GameBossPlugin g_Instance = null;
	private string sdkInitResult = null;
	private Action<string> OnLoginSucceeded;
	private Action<string> OnLoginFailed;

	void Start(){
		g_Instance = this;
	}
	public void GameBossLogin(Action<string> okAction, Action<string> failAction) {
		// On a stored init failure the callbacks are still kept, so loginFailed can hand the
		// stored message to failAction, and no native call is made.
		if (sdkInitResult != null) {
			OnLoginSucceeded = okAction;
			OnLoginFailed = failAction;
			loginFailed(sdkInitResult);
			return;
		}

		OnLoginSucceeded = okAction;
		OnLoginFailed = failAction;

		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // With no current activity, nothing is sent and neither callback ever fires.
        if(jo!=null)
		    jo.Call("gb_login");
	}

    public void GameBossEnterGame()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        if (jo != null)
        {
            StringBuilder sb = new StringBuilder();
            // The payload holds four fields joined by '|': login ID, name, level, server type.
            sb.Append(GData.PlayerParams.m_lLoginID).Append("|");
            sb.Append(GData.PlayerParams.m_pName).Append("|");
            sb.Append(GData.PlayerParams.m_iLevel).Append("|");
            sb.Append(GData.g_ServerType);
            string info = sb.ToString();

            Debug.Log("EnterGame..." + info);
            jo.Call("gb_enterGame", info);
        }
    }

    public void GameBossPay(string sku, string orderNum, float amount)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        if (jo != null)
        {
            // The item's display name comes from the data table keyed by sku, and the payload
            // order is sku, order number, amount, item name, player name, level.
            TELRELIN.GameData._IABDATA_ IAPData = TELRELIN.GameData._GAMEDATA_<string, TELRELIN.GameData._IABDATA_>.GetData(sku);
            StringBuilder sb = new StringBuilder();
            sb.Append(sku).Append("|");
            sb.Append(orderNum).Append("|");
            // The float is formatted with the current culture, so the decimal separator follows
            // the device locale.
            sb.Append(amount).Append("|");
            sb.Append(IAPData.pName).Append("|");
            sb.Append(GData.PlayerParams.m_pName).Append("|");
            sb.Append(GData.PlayerParams.m_iLevel);
            string info = sb.ToString();

            Debug.Log("Request Pay..." + info);
            jo.Call("gb_pay", info);
        }
    }

	public void initSucceeded(string info){
		Debug.Log("initSucceeded...");
		sdkInitResult = null;
	}
	public void initFailed(string msg){
		Debug.Log("initFailed...");
		sdkInitResult = msg;
	}
	public void loginSucceeded(string userID){
		Debug.Log("loginSucceeded...");

		// The account is stored globally before the callback runs, so the callback can already
		// read it.
		GData.g_pAccount = userID;

		if(OnLoginSucceeded != null)
			OnLoginSucceeded(userID);
	}
	public void loginFailed(string msg){
		Debug.Log("loginFailed...");

		if(OnLoginFailed != null)
			OnLoginFailed(msg);
	}
	public void logout(){
		Debug.Log("logout...");
        // Logout reuses the handler of the disconnect dialog's buttons.
        GameflowController.g_Instance.OnClickOKAndCancelWhenDisconnect();
	}
}
