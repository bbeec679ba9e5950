// Stand-in for Unity's Android bridge (AndroidJavaClass / AndroidJavaObject) and for the Android
// side behind it (UnityPlayer activity, the publisher's sign-in and billing SDK). Plain: the
// sign-in answers the plug-in's loginSucceeded with the account id of the environment variable
// TELRELIN_ACCOUNT (default "guest"); billing answers unpaid; the version name is
// Application.version; anything else returns its type's default.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }

        public void Call(string methodName, params object[] args) { AndroidSide.Call(methodName, args, typeof(void)); }
        public T Call<T>(string methodName, params object[] args) { return (T)AndroidSide.Call(methodName, args, typeof(T)); }
        public T GetStatic<T>(string fieldName) { return AndroidSide.Field<T>(fieldName); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>The Android activity and publisher SDK as the plug-ins see them.</summary>
    internal static class AndroidSide
    {
        /// <summary>The account id the publisher's sign-in answers: TELRELIN_ACCOUNT, else "guest".</summary>
        internal static string AccountId
        {
            get { var v = Environment.GetEnvironmentVariable("TELRELIN_ACCOUNT"); return string.IsNullOrEmpty(v) ? "guest" : v; }
        }

        internal static T Field<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(fieldName);
            return default(T);
        }

        internal static object Call(string method, object[] args, Type returns)
        {
            Debug.Log("Android: " + method + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a is Array arr ? "[" + string.Join(",", arr.Cast<object>()) + "]" : Convert.ToString(a))) + ")");
            switch (method)
            {
                case "gb_login":
                    UnitySendMessage(null, "loginSucceeded", AccountId);
                    break;
                case "gb_pay":
                case "tryToStartPurchaseFlow":
                case "tryToConsumePurchase":
                case "RequestProduct":
                case "MyCardInAppBilling":
                    Debug.Log("Android: billing is not available, nothing is paid");
                    break;
                case "GetVersionName":
                    return Application.version;
            }
            return returns == typeof(void) || !returns.IsValueType ? null : Activator.CreateInstance(returns);
        }

        /// <summary>As Unity's UnitySendMessage: SendMessage to the named object (or, without a name, to the one whose script has the method) on the next frame.</summary>
        internal static void UnitySendMessage(string objectName, string methodName, string message)
        {
            PlayerLoop.RunNextFrame(() =>
            {
                GameObject target = objectName != null ? GameObject.Find(objectName) : null;
                if (target == null)
                    target = PlayerLoop.AllSceneObjects().FirstOrDefault(g => g.m_Components.Any(c => c is MonoBehaviour && Messages.Has(c.GetType(), methodName)));
                if (target == null) Debug.LogWarning("UnitySendMessage: no receiver for " + methodName);
                else target.SendMessage(methodName, message, SendMessageOptions.DontRequireReceiver);
            });
        }
    }
}
