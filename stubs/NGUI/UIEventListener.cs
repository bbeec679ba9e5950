// Stand-in for NGUI's UIEventListener: the event messages sent to its object (OnClick, OnPress,
// OnDrag, OnHover) call the delegates the game set, while the listener is enabled. onHoverEx is this
// project's modified kit's hover delegate.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	[System.NonSerialized] public VoidDelegate onClick;
	[System.NonSerialized] public BoolDelegate onPress;
	[System.NonSerialized] public VectorDelegate onDrag;
	[System.NonSerialized] public BoolDelegate onHoverEx;

	void OnClick() { if (enabled && onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (enabled && onPress != null) onPress(gameObject, isPressed); }
	void OnDrag(Vector2 delta) { if (enabled && onDrag != null) onDrag(gameObject, delta); }
	void OnHover(bool isOver) { if (enabled && onHoverEx != null) onHoverEx(gameObject, isOver); }

	/// <summary>The object's listener, added when it has none.</summary>
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
