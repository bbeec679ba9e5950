/*
 * Fills the main grid with twenty clickable gift entries at Start. sureButton shows the popup and
 * adds ten smaller, non-clickable entries. Repeated calls add ten more each time without clearing
 * the earlier ones. cancelWindow hides the popup again.
 */
using UnityEngine;


public class GiftWnd : MonoBehaviour {

    public UIGrid m_ItemGrid;
    public UIGrid m_WindowItemGrid;

    public GameObject m_windows;
	// Use this for initialization
	void Start () {
        GetGiftItem();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    protected void GetGiftItem()
    {
        for (int i = 0; i < 20; i++)
        {
            GiftItem.Create(m_ItemGrid.transform,new Vector3(1,1,1),true);
        }

    }

    public void sureButton()
    {
        m_windows.gameObject.SetActive(true);
        for (int i = 0; i < 10;i++ )
        GiftItem.Create(m_WindowItemGrid.transform, new Vector3(0.65f, 0.65f, 0.65f),false);
    }
    public void clearButton() {
        Debug.Log("clearButton");
    }
    public void cancelWindow()
    {
        m_windows.gameObject.SetActive(false);
    }

    public void sureWindow()
    {
        Debug.Log("sureWindow");
    }

}
