// Stand-in for NGUI's widgets (UIWidget, UISprite, UILabel, UISpriteAnimation): they keep the values
// the game sets; nothing is drawn. Members as the project calls them, including this project's
// modified kit (UISprite.Gray, UILabel.uStringID, UILabel.nLines).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	/// <summary>Size of the widget as (width, height).</summary>
	public Vector2 localSize { get { return new Vector2(width, height); } }

	/// <summary>The drawn rectangle (left, bottom, right, top) around the widget's centre.</summary>
	public Vector4 drawingDimensions { get { return new Vector4(-width * 0.5f, -height * 0.5f, width * 0.5f, height * 0.5f); } }

	/// <summary>Would size the widget to its art; there is no art, so the size stays.</summary>
	public virtual void MakePixelPerfect() { }
}

public class UISprite : UIWidget
{
	[HideInInspector] public UIAtlas atlas;
	public string spriteName = "";
	public float fillAmount = 1f;
	/// <summary>This kit's grey (disabled-look) switch.</summary>
	public bool Gray;

	/// <summary>The sprite's nine-slice border (left, bottom, right, top); placeholder art has none.</summary>
	public Vector4 border { get { return new Vector4(0f, 0f, 0f, 0f); } }

	public bool isValid { get { return atlas != null && atlas.GetSprite(spriteName) != null; } }
}

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	/// <summary>Turns a string-table id into text for <see cref="uStringID"/>; the game or host sets it.</summary>
	public static System.Func<uint, string> stringByID;

	public string text = "";
	public int fontSize = 16;
	public Color effectColor = Color.black;
	public Overflow overflowMethod = Overflow.ShrinkContent;
	[SerializeField] uint mStringID;

	/// <summary>This kit's string-table id: setting it sets the text from the string table.</summary>
	public uint uStringID
	{
		get { return mStringID; }
		set
		{
			mStringID = value;
			if (stringByID != null) text = stringByID(value);
		}
	}

	/// <summary>This kit's line count of the shown text (0 when empty).</summary>
	public int nLines { get { return string.IsNullOrEmpty(text) ? 0 : text.Split('\n').Length; } }
}

[RequireComponent(typeof(UISprite))]
public class UISpriteAnimation : MonoBehaviour
{
	public string namePrefix = "";
	public int framesPerSecond = 30;
}
