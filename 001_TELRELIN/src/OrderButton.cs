/*
 * Loads the order button prefab, parents it to the given transform, places it at z -10 and returns
 * it so callers can set its label.
 */
using UnityEngine;

public class OrderButton : MonoBehaviour
{
	public UILabel m_ButtonLabel;

    public static OrderButton Create(Transform parentTransform)
    {
        OrderButton orderButton = GData.dataLoadManager.LoadUI<OrderButton>("THSGUIEx/Other/OrderButton");
        orderButton.transform.SetParent(parentTransform);
        orderButton.transform.localPosition = new Vector3(0.0f, 0.0f, -10.0f);
        return orderButton;
    }
}
