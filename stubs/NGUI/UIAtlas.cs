// Stand-in for NGUI's UIAtlas and UISpriteData. Atlases load as blank placeholders with no sprite
// list, so every named sprite is taken to be in the atlas.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteData
{
	public string name;
}

public class UIAtlas : MonoBehaviour
{
	readonly Dictionary<string, UISpriteData> mSprites = new Dictionary<string, UISpriteData>();

	/// <summary>The sprite of that name, or null for an empty name.</summary>
	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		UISpriteData sprite;
		if (!mSprites.TryGetValue(name, out sprite))
		{
			sprite = new UISpriteData { name = name };
			mSprites[name] = sprite;
		}
		return sprite;
	}
}
