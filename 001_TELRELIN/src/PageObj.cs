/*
 * A clickable page marker that reports its own page number through a callback and switches between
 * a selected and an unselected sprite.
 */
using UnityEngine;

public class PageObj : MonoBehaviour {
    public delegate void PageObjDelegate(int myPage);
    public UISprite m_Pic;
    private int m_Page;
    public PageObjDelegate m_PageObjDelegate = null;

    public void SetPageObj(int page, PageObjDelegate func) {
        m_Page = page;
        m_PageObjDelegate = func;
    }

    // Use this for initialization
    void Start () {
        UIEventListener.Get(gameObject).onClick = OnClickPageObj;
    }
	
	public void OnClickPageObj(GameObject obj) {
        if (m_PageObjDelegate != null) {
            m_PageObjDelegate(m_Page);
        }
    }

    /// <summary>
    /// Takes the selected page number, not a flag, and only the matching page gets "0131".
    /// </summary>
    public void SetType(int bSelect) {
        if (bSelect == m_Page) {
            m_Pic.spriteName = "0131";
        } else {
            m_Pic.spriteName = "0132";
        }
        
    }
}
