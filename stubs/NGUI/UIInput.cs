// Stand-in for NGUI's UIInput and progress widgets (UIProgressBar, UISlider, UIScrollBar): they keep
// their values; the host types into a UIInput by setting its value.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public enum InputType { Standard, AutoCorrect, Password }

	/// <summary>The label that shows the typed text; when unset, a UILabel on the input's own object.</summary>
	[HideInInspector] public UILabel label;
	[SerializeField] string mValue = "";
	public string defaultText = "";

	/// <summary>The typed text; setting it also sets the label's text.</summary>
	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			var l = label != null ? label : GetComponent<UILabel>();
			if (l != null) l.text = mValue;
		}
	}
	public InputType inputType = InputType.Standard;

	/// <summary>Older name of <see cref="value"/>.</summary>
	public string text { get { return this.value; } set { this.value = value; } }
}

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	/// <summary>Fill from 0 to 1.</summary>
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UIProgressBar
{
}
