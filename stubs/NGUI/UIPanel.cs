// Stand-in for NGUI's UIPanel, UIScrollView, UIDragScrollView and SpringPanel: they keep their
// values and order only; nothing is clipped, drawn or dragged.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	/// <summary>Clip rectangle: centre (x, y) and size (z, w), in the panel's space; zero size = no clipping.</summary>
	public Vector4 clipRange;
	/// <summary>This kit's flag for a panel resized since the last frame; panels are never resized here.</summary>
	public bool mResized;

	/// <summary>Corners of the clip rectangle (or of the panel point when not clipped) in world space:
	/// bottom-left, top-left, top-right, bottom-right.</summary>
	public Vector3[] worldCorners
	{
		get
		{
			float x0 = clipRange.x - clipRange.z * 0.5f, x1 = clipRange.x + clipRange.z * 0.5f;
			float y0 = clipRange.y - clipRange.w * 0.5f, y1 = clipRange.y + clipRange.w * 0.5f;
			Transform t = transform;
			return new Vector3[]
			{
				t.TransformPoint(x0, y0, 0f), t.TransformPoint(x0, y1, 0f),
				t.TransformPoint(x1, y1, 0f), t.TransformPoint(x1, y0, 0f),
			};
		}
	}

	/// <summary>The panel on this transform or its nearest parent, or null.</summary>
	public static UIPanel Find(Transform trans)
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			UIPanel panel = NGUITools.FindOn<UIPanel>(t.gameObject);
			if (panel != null) return panel;
		}
		return null;
	}

	public void Refresh() { }

	/// <summary>Whether a world point lies inside the clip rectangle (always, when not clipped).</summary>
	public bool IsVisible(Vector3 worldPos)
	{
		if (clipRange.z <= 0f || clipRange.w <= 0f) return true;
		Vector3 p = transform.InverseTransformPoint(worldPos);
		return Mathf.Abs(p.x - clipRange.x) <= clipRange.z * 0.5f && Mathf.Abs(p.y - clipRange.y) <= clipRange.w * 0.5f;
	}
}

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	UIPanel mPanel;

	/// <summary>The panel the view scrolls. A scroll view's panel always clips: where its view gives no
	/// clip size, it clips to the screen.</summary>
	public UIPanel panel
	{
		get
		{
			if (mPanel == null)
			{
				mPanel = GetComponent<UIPanel>();
				if (mPanel != null && mPanel.clipRange.w <= 0f)
					mPanel.clipRange = new Vector4(mPanel.clipRange.x, mPanel.clipRange.y, Screen.width, Screen.height);
			}
			return mPanel;
		}
	}

	/// <summary>Would move the content back to its start; nothing is scrolled here, so it stays.</summary>
	public void ResetPosition() { }

	/// <summary>Would scroll by a wheel delta; nothing is scrolled here.</summary>
	public void Scroll(float delta) { }
}

public class UIDragScrollView : MonoBehaviour
{
	[HideInInspector] public UIScrollView scrollView;
}

public class SpringPanel : MonoBehaviour
{
}
