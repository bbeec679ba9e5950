/*
 * Extension methods on Component, GameObject and Transform for setting up NGUI objects. Every
 * InitializeTransform overload ends in the Transform version, which copies the parent's layer
 * unless the object has a UIPanel, reparents it, and sets the local position and rotation to the
 * given values or zero, leaving the scale alone unless one is passed. Other helpers get or add and
 * destroy components, destroy or list children, clone objects and log an asset bundle manifest.
 */
using UnityEngine;

public static class UnityEngineExtension
{
    public static T GetOrAddComponent<T>(this Component c) where T : Component
    {
        // Forwards to the GameObject overload through the component's owner.
        return GetOrAddComponent<T>(c.gameObject);
    }

    public static T GetOrAddComponent<T>(this GameObject go) where T : Component
    {
        var t = go.GetComponent<T>();
        // The null test uses Unity's overloaded equality, so a destroyed component counts as
        // missing and a new one is added.
        return (t == null) ? go.AddComponent<T>() : t;
    }

    public static T InitializeTransform<T>(this T self,
        Component parentComponent,
        Vector3? localPosition = null,
        Vector3? localRotation = null,
        Vector3? localScale = null
        ) where T : Component
    {
        // Returns self so calls can be chained.
        self.transform.InitializeTransform(parentComponent.transform, localPosition, localRotation, localScale);
        return self;
    }

    public static T InitializeTransform<T>(this T self,
        GameObject parent,
        Vector3? localPosition = null,
        Vector3? localRotation = null,
        Vector3? localScale = null
        ) where T : Component
    {
        self.transform.InitializeTransform(parent.transform, localPosition, localRotation, localScale);
        return self;
    }

    public static GameObject InitializeTransform(this GameObject self,
        Component parentComponent,
        Vector3? localPosition = null,
        Vector3? localRotation = null,
        Vector3? localScale = null
        )
    {
        self.transform.InitializeTransform(parentComponent.transform, localPosition, localRotation, localScale);
        return self;
    }

    public static GameObject InitializeTransform(this GameObject self,
        GameObject parent,
        Vector3? localPosition = null,
        Vector3? localRotation = null,
        Vector3? localScale = null
        )
    {
        self.transform.InitializeTransform(parent.transform, localPosition, localRotation, localScale);
        return self;
    }

    public static Transform InitializeTransform(this Transform self,
        Transform parent,
        Vector3? localPosition = null,
        Vector3? localRotation = null,
        Vector3? localScale = null
        )
    {
        // UIPanel objects keep their own layer; all others take the parent's layer.
        if (self.GetComponent<UIPanel>() == null)
        {
            NGUITools.SetLayer(self.gameObject, parent.gameObject.layer);
        }
        // Reparenting comes before the local values so they are measured in the parent's space.
        self.parent = parent;
        self.localPosition = (localPosition != null) ? localPosition.Value : Vector3.zero;
        self.localRotation = Quaternion.Euler((localRotation != null) ? localRotation.Value : Vector3.zero);
        // Unlike GameMainObject.InitTransform, the scale changes only when a value is passed.
        if (localScale != null)
        {
            self.localScale = localScale.Value;
        }
        return self;
    }

    public static void SetActive(this Component c, bool active)
    {
        c.gameObject.SetActive(active);
    }

    public static T Duplicate<T>(this T source, bool keepOriginalName = false) where T : Object
    {
        // Instantiate gives the copy the source name with a "(Clone)" suffix, and keepOriginalName
        // puts the plain source name back.
        var copy = Object.Instantiate(source) as T;
        if (keepOriginalName)
        {
            copy.name = source.name;
        }
        return copy;
    }

    public static void DestroyComponentIfGot<T>(this Component c) where T : Component
    {
        c.gameObject.DestroyComponentIfGot<T>();
    }

    public static void DestroyComponentIfGot<T>(this GameObject go) where T : Component
    {
        var component = go.GetComponent<T>();
        if (component != null)
        {
            // Destroy is deferred to the end of the frame, so GetComponent still finds the
            // component until then.
            GameObject.Destroy(component);
        }
    }

    public static void DestroyChildrenObjects(this GameObject go)
    {
        go.transform.DestroyChildrenObjects();
    }

    public static void DestroyChildrenObjects(this Component c)
    {
        c.transform.DestroyChildrenObjects();
    }

    public static void DestroyChildrenObjects(this Transform transform)
    {
        // Because Destroy is deferred, childCount stays the same during the loop and every child
        // is visited; DetachChildren then unparents them at once, so childCount reads zero right
        // away.
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject.Destroy(transform.GetChild(i).gameObject);
        }
        transform.DetachChildren();
    }

    public static void Dump(this UnityEngine.AssetBundleManifest manifest)
    {
        var str = new System.Text.StringBuilder().AppendLine("AssetBundleManifest");
        foreach (string assetBundleName in manifest.GetAllAssetBundles())
        {
            // One line per bundle in the form name: hash.
            str.Append(assetBundleName).Append(": ").Append(manifest.GetAssetBundleHash(assetBundleName)).AppendLine();
        }
        TELRELIN.Debug.Loggers.UnityLogger.Instance.Notice(str);
    }

    public static System.Collections.Generic.IList<GameObject> Children(this GameObject go)
    {
        // A new list of direct children only, unaffected by later reparenting.
        var ret = new System.Collections.Generic.List<GameObject>();

        for (int i = 0; i < go.transform.childCount; i++)
            ret.Add(go.transform.GetChild(i).gameObject);

        return ret;
    }
}
