// Stand-in for NGUI's UICamera: the event camera. There is no pointer; an input (the host's tap)
// arrives through Notify, which sends the event message (OnClick, OnPress...) to the object.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	/// <summary>A pointer's state; there is no pointer here.</summary>
	public class MouseOrTouch
	{
		public GameObject pressed;
	}

	static readonly List<UICamera> list = new List<UICamera>();

	/// <summary>The touch being handled; null, as no pointer exists.</summary>
	public static MouseOrTouch currentTouch;

	Camera mCam;

	/// <summary>The camera on this object.</summary>
	public Camera cachedCamera
	{
		get
		{
			if (mCam == null) mCam = GetComponent<Camera>();
			return mCam;
		}
	}

	/// <summary>The camera of the first enabled UICamera.</summary>
	public static Camera mainCamera { get { return list.Count > 0 ? list[0].cachedCamera : null; } }

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	/// <summary>Whether the pointer hovers over the object; there is no pointer.</summary>
	public static bool IsHighlighted(GameObject go) { return false; }

	/// <summary>Sends an event message (e.g. "OnClick" with null, "OnPress" with true) to an active object.
	/// The host taps with Notify(go, "OnClick", null).</summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy)
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}
