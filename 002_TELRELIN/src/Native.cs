/*
 * Bridges Unity code to the current Android activity. Each helper looks up the UnityPlayer Java
 * class, reads its static currentActivity, calls one named Java method on it, and releases both
 * JNI handles when its using blocks end. GetVersionName and the private GetNotifyToken return what
 * Java returns, and AskToBuy reads and drops a bool. The other Java calls return nothing to the
 * caller. The notification-token path runs as a coroutine that polls the activity once per frame
 * and reports back to a MonoBehaviour through SendMessage. A few arguments come from _GAMEDATA_
 * string entries rather than from the caller.
 */
using System;
using System.Collections;
using UnityEngine;
using TELRELIN.GameData;

namespace TELRELIN {
	public class Native {

		/// <summary>
		/// Fully qualified Java class name looked up through JNI; its static field named by
		/// CURRENTACTIVITY holds the Activity that every helper calls into.
		/// </summary>
		static readonly string UNITYPLAYERCLASS = "com.unity3d.player.UnityPlayer";
		static readonly string CURRENTACTIVITY = "currentActivity";
		
		public static AndroidJavaClass GetUnityPlayerActivity() {
			return new AndroidJavaClass (UNITYPLAYERCLASS);
		}
		
		/// <summary>
		/// The returned object must be disposed by the caller, as each helper here does with a
		/// nested using.
		/// </summary>
		public static AndroidJavaObject GetCurrentActivity (AndroidJavaClass UnityPlayerActivity) {
			return UnityPlayerActivity.GetStatic<AndroidJavaObject> (CURRENTACTIVITY);
		}

        /// <summary>
        /// The token array is wrapped in its own object[] so Java receives one array argument;
        /// passed bare, the string[] would be taken as the params array itself and spread into
        /// separate string arguments.
        /// </summary>
        public static void AskToConfirm (string[] tokens)
        {
            using( AndroidJavaClass UnityPlayerActivity = GetUnityPlayerActivity() )
            {
                using( AndroidJavaObject currentActivity = GetCurrentActivity( UnityPlayerActivity )  )
                {
                    currentActivity.Call("tryToConsumePurchase", new object[] {tokens});
                }
            }
        }

        public static void AskToBuy (string pProductID, string pTarget, string pMethod) {
            using( AndroidJavaClass UnityPlayerActivity = GetUnityPlayerActivity() )
            {
                using( AndroidJavaObject currentActivity = GetCurrentActivity( UnityPlayerActivity )  )
                {
                    // The Java method returns a bool, but the result is dropped, so callers cannot
                    // tell whether the purchase flow started.
                    currentActivity.Call<bool>("tryToStartPurchaseFlow", new object[] {pProductID, pTarget, pMethod});
                }
            }
        }

        public static void RequestProduct( string pTarget, string pMethod )
        {
            using( AndroidJavaClass UnityPlayerActivity = GetUnityPlayerActivity() )
            {
                using( AndroidJavaObject currentActivity = GetCurrentActivity( UnityPlayerActivity )  )
                {
                    // The first argument is read from _GAMEDATA_ entry 355 rather than passed in;
                    // pTarget and pMethod are forwarded unchanged.
                    currentActivity.Call("RequestProduct", new object[] {_GAMEDATA_<uint, _STRINGDATA_>.GetData(355).pString, pTarget, pMethod});
                }
            }
        }

        /// <summary>
        /// Runs as a Unity coroutine and reports the token to component via SendMessage(method,
        /// ...) as a string shaped like "1, &lt;token&gt;,".
        /// </summary>
        public static IEnumerator GetNotifyTokenCo( MonoBehaviour component, string method )
        {
            string token = GetNotifyToken();

            // A null return is not equal to String.Empty, so it also takes this branch and sends
            // "1, ,".
            if( token != String.Empty)
            {
                component.SendMessage( method, "1, "+token+",");
                yield break;
            }

            _STRINGDATA_ key = null;
            // Yields a frame at a time until _GAMEDATA_ entry 256 is loaded; registration below
            // needs its pString, so it must not run before this loop ends.
            while( (key = _GAMEDATA_<uint, _STRINGDATA_>.GetData(256)) == null )
            {
                yield return null;
            }

            using( AndroidJavaClass UnityPlayerActivity = GetUnityPlayerActivity() )
            {
                using( AndroidJavaObject currentActivity = GetCurrentActivity( UnityPlayerActivity )  )
                {
                    currentActivity.Call("RegisterNotifyToken", new object[] {key.pString} );
                }
            }
            
            // Polls once per frame after registration until a non-empty token appears; there is no
            // timeout, so this runs until then or until the coroutine is stopped.
            while( (token = GetNotifyToken()) == String.Empty)
            {
                yield return null;
            }
            component.SendMessage( method, "1, "+token+",");
        }

        /// <summary>
        /// Synchronous JNI call that creates and releases fresh class and activity handles on every
        /// call, including each frame of the polling loop above.
        /// </summary>
        static string GetNotifyToken()
        {
            using( AndroidJavaClass UnityPlayerActivity = GetUnityPlayerActivity() )
            {
                using( AndroidJavaObject currentActivity = GetCurrentActivity( UnityPlayerActivity )  )
                {
                    return currentActivity.Call<string>("GetNotifyToken" );
                }
            }
        }

        /// <summary>
        /// Opens the URL.
        /// </summary>
        public static void OpenUrl(string url, string pTarget, string pMethod, string pReceive)
        {
            using( AndroidJavaClass UnityPlayerActivity = GetUnityPlayerActivity() )
            {
                using( AndroidJavaObject currentActivity = GetCurrentActivity( UnityPlayerActivity )  )
                {
                    currentActivity.Call("OpenUrl", url, pTarget, pMethod, pReceive );
                }
            }
        }

        public static void MyCardInAppBilling(string userid ,string gameid, string facextra)
        {
            using( AndroidJavaClass UnityPlayerActivity = GetUnityPlayerActivity() )
            {
                using( AndroidJavaObject currentActivity = GetCurrentActivity( UnityPlayerActivity )  )
                {
                    currentActivity.Call("MyCardInAppBilling", userid ,gameid ,facextra);
                }
            }
        }

        /// <summary>
        /// Reads _GAMEDATA_ entry 248 directly and makes no Java call, unlike the other helpers.
        /// </summary>
        public static string GetExecutableURL()
        {
            return _GAMEDATA_<uint, _STRINGDATA_>.GetData(248).pString;
        }

		public static string GetVersionName()
        {
            string version = string.Empty;

            using( AndroidJavaClass UnityPlayerActivity = GetUnityPlayerActivity() )
            {
                using( AndroidJavaObject currentActivity = GetCurrentActivity( UnityPlayerActivity )  )
                {
                    version = currentActivity.Call<string>("GetVersionName" );
                }
            }

            // A Java result of "1.4.2" gives "Ver.1.4.2"; a null result gives "Ver.".
            return "Ver."+version;
        }

        public static int getFreeDiskspace()
        {
            // Built from constants only, 4 * 1024 * 1024 = 4194304, so every call returns the same
            // value without asking the device.
            return (4 * 1024 * 1024);   // 4G = 4 * 1024(K) * 1024(M) == KB Unit
        }

        public static void OnCopyString( string sCopyString )
        {
            using (AndroidJavaClass UnityPlayerActivity = GetUnityPlayerActivity())
            {
                using (AndroidJavaObject currentActivity = GetCurrentActivity(UnityPlayerActivity))
                {
                    currentActivity.Call("OnCopyString", sCopyString);
                }
            }
        }
	}
}
