using UnityEngine;

/// <summary>
/// 注意事項: opened from the shop's note button as the next window; it shows the server's message
/// (M2C_UpdateMessage, kept in PlayerParams.m_pMessage). Back returns to the shop.
/// </summary>
public class NoteWnd : BaseWnd
{
    public static NoteWnd g_Instance = null;

    public UILabel m_TitleLabel;
    public UILabel m_ContentLabel;

    public static NoteWnd Create()
    {
        if (g_Instance != null)
        {
            return g_Instance;
        }
        g_Instance = GData.dataLoadManager.LoadUI<NoteWnd>("THSGUIEx/ShopWnd/NoteWnd", true);
        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
        g_Instance.m_TitleLabel.text = "注意事項";
        g_Instance.m_ContentLabel.text = GData.PlayerParams.m_pMessage;
        return g_Instance;
    }

    public void OnBackBtn(GameObject obj)
    {
        Back();
        Destroy(gameObject);
    }
}
