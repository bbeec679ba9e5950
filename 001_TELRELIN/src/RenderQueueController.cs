using UnityEngine;

/// <summary>
/// Put on an effect or animation object shown inside the NGUI panels so that it is drawn in the
/// panel's order. Nothing is drawn in this build (no renderer), so the component only marks the
/// object; it is added once per object.
/// </summary>
public class RenderQueueController : MonoBehaviour
{
    public static RenderQueueController AddRenderQueueController(GameObject go)
    {
        RenderQueueController controller = go.GetComponent<RenderQueueController>();
        if (controller == null)
        {
            controller = go.AddComponent<RenderQueueController>();
        }
        return controller;
    }
}
