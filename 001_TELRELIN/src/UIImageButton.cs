/*
 * Swaps a UISprite between normal, hover, pressed and disabled sprite names as the cursor and
 * enabled state change, then optionally makes it pixel perfect and fits this object's BoxCollider
 * to it. OnEnable, OnHover and OnPress all route through UpdateImage or SetSprite. SetSelectSprite
 * rewrites the names across a group so that one button shows a selected set.
 */
using UnityEngine;

/// <summary>
/// Simple class that toggles the sprite on the widget you specify based on the state of the cursor.
/// </summary>

[AddComponentMenu("NGUI/UI/Image Button")]
public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	public bool selected = false;
	public bool pixelSnap = true;
	public bool autoResizeBoxCollider = true;

	/// <summary>
	/// Find the needed components on enable.
	/// </summary>

	void OnEnable ()
	{
		// Falls back to the first UISprite on this object or its children; if none is found,
		// UpdateImage and OnHover do nothing.
		if (target == null) target = GetComponentInChildren<UISprite>();
		UpdateImage();
	}

	/// <summary>
	/// If the sprite names are empty, set them to the current one.
	/// </summary>

	void OnValidate()
	{
		if (target != null)
		{
			if (string.IsNullOrEmpty(normalSprite)) normalSprite = target.spriteName;
			if (string.IsNullOrEmpty(hoverSprite)) hoverSprite = target.spriteName;
			if (string.IsNullOrEmpty(pressedSprite)) pressedSprite = target.spriteName;
			if (string.IsNullOrEmpty(disabledSprite)) disabledSprite = target.spriteName;
		}
	}

	/// <summary>
	/// Update the sprite to match the current state of the button.
	/// </summary>

	public void UpdateImage ()
	{
		if (target != null)
		{
			if (enabled)
			{
				// Hover takes priority, so a highlighted button shows hoverSprite even while
				// selected or pressed.
				if (UICamera.IsHighlighted(gameObject))
				{
					SetSprite(hoverSprite);
				}
				else if (selected || (UICamera.currentTouch != null && UICamera.currentTouch.pressed == gameObject))
				{
					SetSprite(pressedSprite);
				}
				else
				{
					SetSprite(normalSprite);
				}
			}
			else
			{
				SetSprite(disabledSprite);
			}
		}
	}

	public void OnHover (bool isOver)
	{
		if (enabled && target != null)
		{
			if (isOver)
			{
				SetSprite(hoverSprite);
			}
			else
			{
				UpdateImage();
			}
		}
	}

	public void OnPress (bool pressed)
	{
		if (enabled)
		{
			if (pressed)
			{
				SetSprite(pressedSprite);
			}
			else
			{
				UpdateImage();
			}
		}
	}

	void SetSprite (string sprite)
	{
		// A name that the atlas does not contain leaves the current sprite, size and collider
		// unchanged.
		if (target.atlas == null || target.atlas.GetSprite(sprite) == null) return;
		target.spriteName = sprite;
		if (pixelSnap) target.MakePixelPerfect();
		if (autoResizeBoxCollider) ResizeCollider();
	}

	/// <summary>
	/// The collider is looked up on each access rather than cached, and it may be null.
	/// </summary>
	public BoxCollider boxCollider { get { return gameObject.GetComponent<BoxCollider>(); } }

	public void ResizeCollider ()
	{
		BoxCollider coll = boxCollider;

		if (target != null && coll != null)
		{
			Vector4 dr = target.drawingDimensions;
			Vector3 w2l = transform.InverseTransformPoint(target.transform.position);
     
			// drawingDimensions holds left, bottom, right and top. For example, (-50,-20,50,20)
			// with the sprite offset (10,0) gives center (10,0) and size (100,40), with z left at
			// 0.
			coll.center = new Vector3((dr.x + dr.z) * 0.5f + w2l.x, (dr.y + dr.w) * 0.5f + w2l.y);
			coll.size = new Vector3((dr.z - dr.x), (dr.w - dr.y));
		}
	}

    // Set select sprite.
    public static void SetSelectSprite(UIImageButton sltBtn, UIImageButton[] allBtnS,
        string normalSlt, string hoverSlt, string pressSlt, string disableSlt,
        string normalUnSlt, string hoverUnSlt, string pressUnSlt, string disableUnSlt)
    {
        // Null entries are skipped. The chosen button gets the first set and every other button
        // gets the second, and each one refreshes straight away.
        foreach (UIImageButton btn in allBtnS)
        {
            if (btn == null) continue;
            if (sltBtn == btn)
            {
                btn.normalSprite = normalSlt;
                btn.hoverSprite = hoverSlt;
                btn.pressedSprite = pressSlt;
                btn.disabledSprite = disableSlt;
            }
            else
            {
                btn.normalSprite = normalUnSlt;
                btn.hoverSprite = hoverUnSlt;
                btn.pressedSprite = pressUnSlt;
                btn.disabledSprite = disableUnSlt;
            }
            btn.UpdateImage();
        }
    }
}
