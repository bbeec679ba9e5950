/*
 * Single shared log window on the main panel. Later CreateLogWnd calls do nothing, and SetText
 * appends each message on its own line.
 */
using UnityEngine;

public class LogWnd : MonoBehaviour
{
    public UILabel m_Text;

    public long m_TempID;

    public bool m_WaitForCallBack;

    public static void CreateLogWnd()
    {
		if (g_Instance != null)
			return;
		g_Instance = GData.dataLoadManager.LoadUI<LogWnd>("THSGUIEx/Common/LogWnd");
		g_Instance.transform.parent = GData.m_MainPanel.transform;
    }

    public void SetText(string str)
    {
        m_Text.text += "\n"+str;
    }

	public static LogWnd g_Instance;
}
