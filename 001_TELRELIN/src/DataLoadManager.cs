using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Sits on the scene root next to GameMainObject (GData.dataLoadManager). Loads views, atlases,
/// effect objects, sprites and sounds through Resources; asset bundles are only handed out when the
/// patcher has put them here (GData.HttpAssetBundleURL set).
/// </summary>
public class DataLoadManager : MonoBehaviour
{
    /// <summary>
    /// Loaded atlases, sprites and sounds kept for the next load of the same path.
    /// </summary>
    Dictionary<string, UnityEngine.Object> m_Cache = new Dictionary<string, UnityEngine.Object>();

    /// <summary>
    /// Objects that use each hero atlas; the atlas leaves the cache once all of them are gone.
    /// </summary>
    Dictionary<string, List<GameObject>> m_HeroAtlasUsers = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// Bundles by name, filled by the patcher.
    /// </summary>
    [HideInInspector]
    public Dictionary<string, AssetBundle> m_AssetBundles = new Dictionary<string, AssetBundle>();

    /// <summary>
    /// Loads the view at path and returns the T component of an instance of it (of the loaded
    /// original itself when createInstance is false); the caller parents and places it. Null when
    /// the view can't be loaded.
    /// </summary>
    public T LoadUI<T>(string path, bool createInstance = true) where T : Component
    {
        GameObject prefab = LoadObject(path);
        if (prefab == null)
        {
            return null;
        }

        GameObject go = createInstance ? Instantiate(prefab) as GameObject : prefab;
        return go == null ? null : go.GetComponent<T>();
    }

    /// <summary>
    /// LoadUI for coroutines: the callback gets the component before the enumerator ends.
    /// </summary>
    public IEnumerator LoadUIAsync<T>(string path, Action<T> callback) where T : Component
    {
        T ui = LoadUI<T>(path);
        if (callback != null)
        {
            callback(ui);
        }
        yield break;
    }

    /// <summary>
    /// An atlas prefab's UIAtlas; kept for the next load unless bCache is false.
    /// </summary>
    public UIAtlas LoadAtlas(string path, bool bCache = true)
    {
        GameObject go = bCache ? Load<GameObject>(path) : LoadObject(path);
        return go == null ? null : go.GetComponent<UIAtlas>();
    }

    /// <summary>
    /// A hero face/icon atlas for user; it stays cached while any of its users is alive.
    /// </summary>
    public UIAtlas LoadHeroAtlas(string path, GameObject user)
    {
        List<GameObject> users;
        if (!m_HeroAtlasUsers.TryGetValue(path, out users))
        {
            users = new List<GameObject>();
            m_HeroAtlasUsers.Add(path, users);
        }
        users.RemoveAll(u => u == null);
        if (user != null && !users.Contains(user))
        {
            users.Add(user);
        }
        return LoadAtlas(path);
    }

    /// <summary>
    /// The loaded original (not an instance): callers instantiate it themselves.
    /// </summary>
    public GameObject LoadObject(string path)
    {
        return Resources.Load(path) as GameObject;
    }

    /// <summary>
    /// Loads an asset of a given type that is not a view (sprites of equipment).
    /// </summary>
    public T SpecialLoadObject<T>(string path) where T : UnityEngine.Object
    {
        return Load<T>(path);
    }

    public AudioClip LoadAudioClip(string path)
    {
        return Load<AudioClip>(path);
    }

    /// <summary>
    /// LoadAudioClip for coroutines: the callback gets the clip before the enumerator ends.
    /// </summary>
    public IEnumerator LoadAudioClipAsync(string path, Action<AudioClip> callback)
    {
        AudioClip clip = LoadAudioClip(path);
        if (callback != null)
        {
            callback(clip);
        }
        yield break;
    }

    /// <summary>
    /// A bundle the patcher has downloaded, or null.
    /// </summary>
    public AssetBundle GetAssetBundle(string name)
    {
        AssetBundle bundle;
        m_AssetBundles.TryGetValue(name, out bundle);
        return bundle;
    }

    T Load<T>(string path) where T : UnityEngine.Object
    {
        UnityEngine.Object obj;
        if (m_Cache.TryGetValue(path, out obj) && obj is T)
        {
            return (T)obj;
        }

        T loaded = typeof(T) == typeof(GameObject) ? Resources.Load(path) as T : Resources.Load<T>(path);
        if (loaded != null)
        {
            m_Cache[path] = loaded;
        }
        return loaded;
    }

    void LateUpdate()
    {
        // Hero atlases whose users are all destroyed are let go.
        List<string> freed = null;
        foreach (KeyValuePair<string, List<GameObject>> pair in m_HeroAtlasUsers)
        {
            pair.Value.RemoveAll(u => u == null);
            if (pair.Value.Count == 0)
            {
                (freed = freed ?? new List<string>()).Add(pair.Key);
            }
        }
        if (freed != null)
        {
            foreach (string path in freed)
            {
                m_HeroAtlasUsers.Remove(path);
                m_Cache.Remove(path);
            }
        }
    }
}
