// Stand-in for NGUI's NGUITools: layers, children and sound. There is no audio output, so a sound
// to play is only accepted; the volume setting is kept.
using UnityEngine;

public static class NGUITools
{
	/// <summary>Volume for UI sounds, 0 to 1.</summary>
	public static float soundVolume = 1f;

	public static void PlaySound(AudioClip clip) { }

	/// <summary>This kit's looping play of a source at a volume (scaled by soundVolume) and pitch.</summary>
	public static void PlaySoundLoop(AudioSource source, float volume, float pitch)
	{
		if (source == null) return;
		source.loop = true;
		source.volume = volume * soundVolume;
		source.pitch = pitch;
		source.Play();
	}

	/// <summary>Sets the layer of the object and all its children.</summary>
	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++) SetLayer(t.GetChild(i).gameObject, layer);
	}

	/// <summary>A new empty object under the parent, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		return Attach(parent, new GameObject());
	}

	/// <summary>A copy of the prefab under the parent, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		return Attach(parent, Object.Instantiate(prefab));
	}

	/// <summary>The component of that type already on the object, or null (a blank view's
	/// GetComponent would add one).</summary>
	internal static T FindOn<T>(GameObject go) where T : Component
	{
		T[] found = go.GetComponents<T>();
		return found.Length > 0 ? found[0] : null;
	}

	static GameObject Attach(GameObject parent, GameObject go)
	{
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
}
