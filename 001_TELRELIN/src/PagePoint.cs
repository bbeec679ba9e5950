/*
 * Page indicator dot: clicking it asks the open explanation window, if there is one, to switch to
 * page m_Index.
 */
using UnityEngine;

public class PagePoint : MonoBehaviour
{
    public int m_Index;
    void Start()
    {
        UIEventListener.Get(gameObject).onClick = (GameObject button) =>
        {
            CallChangePage();
        };
    }
    // Update is called once per frame
    void Update()
    {

    }

    void CallChangePage()
    {
        if (ExplanationWnd.m_Instance != null)
        {
            ExplanationWnd.m_Instance.ChangePage(m_Index);
        }
    }
}
