/*
 * Builds hostel buttons in the town window from a UI prefab and adds each one to a shared static
 * list. Show and hide calls on any instance act on entries of that list, while the frame toggle
 * acts only on the button it is called on.
 */
using System.Collections.Generic;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using UnityEngine;
using TELRELIN.GameData;

public class HostelButton : MonoBehaviour
{
    public static HostelButton g_Instance;

    public UISprite m_frame;
    public UILabel m_text;

    public static List<HostelButton> m_HostelButtonList = new List<HostelButton>();

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Loads a new button under tParent at its origin and appends it to the list. g_Instance always
    /// points to the newest button, and its frame starts hidden.
    /// </summary>
    public static void Create(Transform tParent)
    {
        g_Instance = GData.dataLoadManager.LoadUI<HostelButton>("THSGUIEx/TownWnd/Button");
        g_Instance.transform.parent = tParent;
        g_Instance.transform.localPosition = new Vector3(0, 0);

        m_HostelButtonList.Add(g_Instance);

        g_Instance.gameObject.SetActive(true);
        g_Instance.m_frame.gameObject.SetActive(false);
    }

    void Click()
    {

    }

    public void HideAll()
    {
        // Starts at index 4, so the first four buttons created stay visible. With four or fewer
        // buttons, nothing changes.
        for (int i = 4; i < m_HostelButtonList.Count; i++)
        {
            m_HostelButtonList.ToArray()[i].gameObject.SetActive(false);
        }
    }

    public void SetHide(int index)
    {
        // An index outside the list throws.
        m_HostelButtonList.ToArray()[index].gameObject.SetActive(false);
    }

    public void SetShow(int index)
    {
        m_HostelButtonList.ToArray()[index].gameObject.SetActive(true);
    }

    public void Setframe(int index)
    {
        // Index 0 hides the frame and 1 shows it. Any other value leaves it unchanged.
        switch (index)
        {
            case 0:
                m_frame.gameObject.SetActive(false);
                break;
            case 1:
                m_frame.gameObject.SetActive(true);
                break;
        }
    }

}
