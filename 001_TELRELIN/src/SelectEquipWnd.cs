/*
 * Creates the equipment hub once and keeps it in g_Instance. Creation loads the view under the
 * main screen, wires every button, calls OpenMainScreen and then hides one main-screen object.
 * Each button creates its window and hands it to OpenWnd to be queued as the next window. For the
 * merge, rank-up, exceed and element windows it then opens that window's main-equipment picker at
 * once. Resume rebuilds or reshows the hub and refreshes the new-equipment mark.
 */
using UnityEngine;

/// <summary>
/// 裝備選單: hub opened by the home equipment button; it leads to the equipment list, merge, rank
/// up, exceed, sell and element windows, like SelectHeroWnd does for heroes. One instance in g_Instance.
/// </summary>
public class SelectEquipWnd : BaseWnd
{
    public static SelectEquipWnd g_Instance;

    public GameObject m_EquipWndBtn;      //EquipWnd
    public GameObject m_EquipMergeBtn;    //EquipMergeWnd
    public GameObject m_EquipRankUpBtn;   //EquipRankUpWnd
    public GameObject m_EquipExceedBtn;   //EquipExceedWnd
    public GameObject m_EquipSellBtn;     //EquipSellWnd
    public GameObject m_EquipElementBtn;  //EquipUpdateElementWnd
    public GameObject m_Mark;             //关闭
    public UISprite m_ExclamationMarkSprite;

    public static SelectEquipWnd CreateSelectEquipWnd()
    {
        if (g_Instance != null)
        {
            return g_Instance;
        }
        g_Instance = GData.dataLoadManager.LoadUI<SelectEquipWnd>("THSGUIEx/EquipWnd/SelectEquipWnd", true);
        g_Instance.transform.parent = MainScreenControll.g_Instance.transform;
        g_Instance.transform.localPosition = new Vector3(g_Instance.transform.localPosition.x, g_Instance.transform.localPosition.y, -500f);
        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        // Wired here rather than in Start, so callers can press a button in the same frame.
        UIEventListener.Get(g_Instance.m_EquipWndBtn).onClick = g_Instance.onClickEquipWndBtn;
        UIEventListener.Get(g_Instance.m_EquipMergeBtn).onClick = g_Instance.onClickEquipMergeBtn;
        UIEventListener.Get(g_Instance.m_EquipRankUpBtn).onClick = g_Instance.onClickEquipRankUpBtn;
        UIEventListener.Get(g_Instance.m_EquipExceedBtn).onClick = g_Instance.onClickEquipExceedBtn;
        UIEventListener.Get(g_Instance.m_EquipSellBtn).onClick = g_Instance.onClickEquipSellBtn;
        UIEventListener.Get(g_Instance.m_EquipElementBtn).onClick = g_Instance.onClickEquipElementBtn;
        UIEventListener.Get(g_Instance.m_Mark).onClick = g_Instance.onClose;
        // These are the same two steps as in Resume, so a newly created hub and a reshown hub
        // leave the main screen in the same state.
        MainScreenControll.g_Instance.OpenMainScreen();
        MainScreenControll.g_Instance.m_DisAbleObj[6].SetActive(false);
        return g_Instance;
    }

    public void onClose(GameObject obj)
    {
        // Destroying the hub makes g_Instance compare equal to null, so the next Open or Resume
        // creates it again.
        MainScreenControll.g_Instance.OpenMainScreen();
        Destroy(gameObject);
    }

    public override void Open()
    {
        Resume();
    }

    public override void Resume()
    {
        if (g_Instance == null)
        {
            CreateSelectEquipWnd();
        }
        else if (!g_Instance.gameObject.activeInHierarchy)
        {
            MainScreenControll.g_Instance.OpenMainScreen();
            MainScreenControll.g_Instance.m_DisAbleObj[6].SetActive(false);
            g_Instance.gameObject.SetActive(true);
        }
        MainScreenControll.g_Lock = false;
        // The exclamation mark is refreshed on every Resume, both after creation and after
        // reshowing.
        g_Instance.m_ExclamationMarkSprite.SetActive(GData.PlayerParams.IsHaveNewEquipData());
    }

    /// <summary>
    /// Queues the next window as SelectHeroWnd does and hides this hub, so Back shows it again.
    /// </summary>
    private void OpenWnd(BaseWnd wnd)
    {
        m_MainScreenControll = MainScreenControll.g_Instance;
        // The next window and the load action are set before the step is triggered. The next
        // window is made inactive here, and this hub never activates it.
        m_MainScreenControll.m_NextWnd = wnd;
        m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
        m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;
        m_MainScreenControll.m_NextWnd.gameObject.SetActive(false);
        // When a window is open its Leave is called; otherwise NextStep is called directly.
        if (m_MainScreenControll.m_NowWnd != null)
        {
            m_MainScreenControll.m_NowWnd.Leave();
        }
        else
        {
            m_MainScreenControll.NextStep();
        }
        // The hub is hidden, not destroyed, so g_Instance stays set and Resume can reactivate it.
        gameObject.SetActive(false);
    }

    public void onClickEquipWndBtn(GameObject obj)
    {
        OpenWnd(EquipWnd.CreateEquipWnd());
    }

    public void onClickEquipMergeBtn(GameObject obj)
    {
        OpenWnd(EquipMergeWnd.CreateEquipMergeWnd());
        // The picker is opened right after queuing. The null guard skips it when no instance
        // exists after creation.
        if (EquipMergeWnd.g_Instance != null)
        {
            EquipMergeWnd.g_Instance.OnClickMainEquip(null);
        }
    }

    public void onClickEquipRankUpBtn(GameObject obj)
    {
        OpenWnd(EquipRankUpWnd.CreateEquipRankUpWnd());
        if (EquipRankUpWnd.g_Instance != null)
        {
            EquipRankUpWnd.g_Instance.OnClickMainEquip(null);
        }
    }

    public void onClickEquipExceedBtn(GameObject obj)
    {
        OpenWnd(EquipExceedWnd.CreateEquipExceedWnd());
        if (EquipExceedWnd.g_Instance != null)
        {
            EquipExceedWnd.g_Instance.OnClickMainEquip(null);
        }
    }

    public void onClickEquipSellBtn(GameObject obj)
    {
        // The sell window gets no main-equipment picker.
        OpenWnd(EquipSellWnd.CreateEquipSelldWnd());
    }

    public void onClickEquipElementBtn(GameObject obj)
    {
        OpenWnd(EquipUpdateElementWnd.CreateEquipUpdateElementWnd());
        if (EquipUpdateElementWnd.g_Instance != null)
        {
            EquipUpdateElementWnd.g_Instance.OnClickMainEquip(null);
        }
    }
}
