/*
 * Shows one shared loading board over the main panel, pausing background music and picking a
 * random notice. Close resumes music and destroys the shared board.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TELRELIN;

public class LoadingBoard : MonoBehaviour 
{
    public static LoadingBoard m_Instance;

    public UILabel m_NoticeLabel;

    public static IEnumerator CreateLoadingBoard()
    {
        if (m_Instance == null)
        {
            m_Instance = GData.dataLoadManager.LoadUI<LoadingBoard>("THSGUIEx/Common/LoadingBoard");
            m_Instance.Init();
        }

        // The wait runs even when the board already exists, so a caller yielding on this coroutine
        // always pauses four seconds.
        yield return new WaitForSeconds(4);

        yield break;
    }

    public void Init()
    {
        this.transform.SetParent(GData.m_MainPanel.transform);
        this.transform.position = new Vector3(0, 0, -2000);

        if (GData.gameMainObject.m_BGMAudioSource != null)
            GData.PauseBackgroundMusic();

        if (GData.gameMainObject.m_LoadingNoticeList.Count > 0)
        {
            this.m_NoticeLabel.text = GData.gameMainObject.m_LoadingNoticeList[Utility.GetRandomInt(0, GData.gameMainObject.m_LoadingNoticeList.Count - 1)];
        }        
    }

    public void Close()
    {
        if (GData.gameMainObject.m_BGMAudioSource != null)
            GData.PlayBackgroundMusic();

        // Unity's destroyed-object check then treats m_Instance as null, letting
        // CreateLoadingBoard build a new board.
        if (m_Instance)
            DestroyImmediate(m_Instance.gameObject);
    }
}
