using UnityEngine;

/// <summary>
/// Brings the asset bundles of GData.HttpAssetBundleURL up to date before settings are read
/// (GameMainObject waits for IsDone). This build reads everything from Resources and fetches no
/// bundle, so the patcher has nothing to do and reports done once it has started.
/// </summary>
public class PatcherMainObject : MonoBehaviour
{
    [HideInInspector]
    public bool IsDone = false;

    public static PatcherMainObject CreatePatcherMainObject()
    {
        GameObject go = new GameObject("PatcherMainObject");
        return go.AddComponent<PatcherMainObject>();
    }

    void Start()
    {
        IsDone = true;
    }
}
