/*
 * Places a gift entry prefab under a parent at the local origin with the given scale. The
 * m_onClick flag decides whether ItemClick logs. Create returns nothing, so callers keep no
 * reference to the entry.
 */
using UnityEngine;

public class GiftItem : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public bool m_onClick;
    public static void Create(Transform tParent,Vector3 vscale,bool click)
    {
        GiftItem m_Itmes = GData.dataLoadManager.LoadUI<GiftItem>("THSGUIEx/TownWnd/GiftItem");

        m_Itmes.transform.parent = tParent;

        m_Itmes.gameObject.transform.localScale = vscale;

        m_Itmes.transform.localPosition= new Vector3(0.0f,0.0f);

        m_Itmes.m_onClick = click;
    }

    void ItemClick()
    {
        if (m_onClick)
        {
            Debug.Log("ItemCheck");
        }

    }
}
