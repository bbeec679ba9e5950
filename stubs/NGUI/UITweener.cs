// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenAlpha, TweenScale, TweenRotation,
// TweenColor) and EventDelegate (a callback, or a script and its method name as the inspector sets it). An enabled tween moves its value from `from` to `to` over
// `duration` seconds of real time (Update), then calls its onFinished delegates. Style.Count is this
// project's modified kit's style; it plays once like Style.Once.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;
	// What the inspector sets: a script and the name of its method (kept by Instantiate's copy).
	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;

	public EventDelegate() { }

	public EventDelegate(Callback call) { mCallback = call; }

	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	public Callback callback { get { return mCallback; } }

	public void Execute()
	{
		if (mCallback != null) mCallback();
		else if (mTarget != null && !string.IsNullOrEmpty(mMethodName))
			mTarget.GetType().GetMethod(mMethodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, System.Type.EmptyTypes, null)?.Invoke(mTarget, null);
	}

	/// <summary>Runs each delegate of the list (a copy, so a callback may change the list). A copied
	/// tween holds empty entries: callbacks are not copied by Instantiate.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray()) if (del != null) del.Execute();
	}
}

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear }
	public enum Style { Once, Loop, PingPong, Count }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;          // 0 = from, 1 = to
	float mDirection = 1f;  // 1 plays forward, -1 in reverse
	bool mStarted;          // false until the first frame after a (re)start, which counts no time

	void OnEnable() { mStarted = false; }

	void Update()
	{
		float delta = mStarted ? Time.unscaledDeltaTime : 0f;
		mStarted = true;
		float step = duration > 0f ? delta / duration : 1f;
		mFactor += step * mDirection;

		if (style == Style.Loop)
		{
			if (mFactor > 1f || mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -mDirection; }
			else if (mFactor < 0f) { mFactor = -mFactor; mDirection = -mDirection; }
		}

		bool finished = (style == Style.Once || style == Style.Count) && (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f);
		if (finished) mFactor = mDirection > 0f ? 1f : 0f;
		Sample(mFactor);
		if (!finished) return;

		EventDelegate.Execute(onFinished);
		// A callback that restarted the tween keeps it running.
		if (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f) enabled = false;
	}

	void Sample(float factor) { OnUpdate(factor); }

	/// <summary>Applies the value at this point (0 = from, 1 = to).</summary>
	protected abstract void OnUpdate(float factor);

	/// <summary>Plays towards `to` (forward) or back towards `from`, from where the tween stands.</summary>
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		mStarted = false;
		enabled = true;
	}

	public void PlayForward() { Play(true); }

	/// <summary>Back to the start of the current direction (from, or to when reversed), applied at once.</summary>
	public void ResetToBeginning()
	{
		mFactor = mDirection < 0f ? 1f : 0f;
		mStarted = false;
		Sample(mFactor);
	}

	/// <summary>This kit's restart: from the start of the given direction, playing.</summary>
	public void ResetToPlay(bool forward = true)
	{
		mDirection = forward ? 1f : -1f;
		ResetToBeginning();
		enabled = true;
	}

	public void AddOnFinished(EventDelegate del)
	{
		if (!onFinished.Contains(del)) onFinished.Add(del);
	}

	public void AddOnFinished(EventDelegate.Callback call)
	{
		if (!onFinished.Exists(d => d != null && d.callback == call)) onFinished.Add(new EventDelegate(call));
	}

	/// <summary>Adds the tween to the object when missing, and plays it once over the duration.</summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.mStarted = false;
		comp.style = Style.Once;
		comp.method = Method.Linear;
		comp.enabled = true;
		return comp;
	}

	/// <summary>With no duration, the end value is applied at once and the tween stops.</summary>
	protected void EndAtOnceIfNoDuration()
	{
		if (duration > 0f) return;
		Sample(1f);
		enabled = false;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		comp.EndAtOnceIfNoDuration();
		return comp;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		comp.EndAtOnceIfNoDuration();
		return comp;
	}
}

/// <summary>Rotation between two sets of Euler angles.</summary>
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor)); }

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.from = go.transform.localEulerAngles;
		comp.to = rot.eulerAngles;
		comp.EndAtOnceIfNoDuration();
		return comp;
	}
}

/// <summary>Alpha of the widget or panel on the object.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	float value
	{
		get
		{
			UIWidget w = NGUITools.FindOn<UIWidget>(gameObject);
			if (w != null) return w.alpha;
			UIPanel p = NGUITools.FindOn<UIPanel>(gameObject);
			return p != null ? p.alpha : 1f;
		}
		set
		{
			UIWidget w = NGUITools.FindOn<UIWidget>(gameObject);
			if (w != null) w.alpha = value;
			UIPanel p = NGUITools.FindOn<UIPanel>(gameObject);
			if (p != null) p.alpha = value;
		}
	}

	protected override void OnUpdate(float factor) { value = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		comp.EndAtOnceIfNoDuration();
		return comp;
	}
}

/// <summary>Colour of the widget on the object.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor)
	{
		UIWidget w = NGUITools.FindOn<UIWidget>(gameObject);
		if (w != null) w.color = Color.Lerp(from, to, factor);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		UIWidget w = NGUITools.FindOn<UIWidget>(go);
		comp.from = w != null ? w.color : Color.white;
		comp.to = color;
		comp.EndAtOnceIfNoDuration();
		return comp;
	}
}
