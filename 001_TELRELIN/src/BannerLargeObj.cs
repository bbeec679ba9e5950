/*
 * Shows one expandable entry of the government notice list in GovenmentWnd. Create builds it from
 * a prefab, and SetData fills in the picture and the new badge. Each tap on the body toggles
 * m_Switch between collapsed and expanded, swaps which background and detail objects are active,
 * fits the box collider to the visible background, and reports back so the window can move the
 * entries below. The go button follows pUrl: web addresses open in the browser, and a few fixed
 * keys jump to main-screen windows, after which the government window and the menu are closed.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRELIN;
using System.Linq;
using TELRELIN.GameData;

public class BannerLargeObj : MonoBehaviour
{
    public GameObject[] m_NoBtnObjs = new GameObject[9];
    public GameObject[] m_HaveBtnObjs = new GameObject[12];
    public UISprite m_BannerPic;
    public UILabel m_BannerLabel;

    /// <summary>
    /// Server record for this entry, set by SetData. Click, GOUrl and OnBannerButtonClick all read
    /// it, so SetData must run before any tap.
    /// </summary>
    private TELRELIN.Network.Protocols.GameClient.GameServer.DB_GOVERNMENT_DATA m_iBannerData;

    public GameObject m_BG1;
    public GameObject m_BG2;
    public GameObject m_BG3;
    public UILabel m_Title;
    public UILabel m_Context;
    public GameObject m_GOBtn;
    public bool m_Switch;

    public System.Action<BannerLargeObj> m_ClickAction;

    private static Dictionary<string, int> alr;
    /// <summary>
    /// The owning list window, kept so that a jump from the go button can close it.
    /// </summary>
    private GovenmentWnd m_GovenmentWnd;
    public UISprite m_NewSprite;

    /// <summary>
    /// 工厂
    /// </summary>
    public static BannerLargeObj Create(GovenmentWnd wnd, Transform tParent)
    {
        BannerLargeObj iBannerObj = GData.dataLoadManager.LoadUI<BannerLargeObj>("THSGUIEx/MenuWnd/BannerLargeObj");
        iBannerObj.transform.parent = tParent;
        iBannerObj.transform.localPosition = Vector3.zero;
        // Stored here because SetData does not receive the window.
        iBannerObj.m_GovenmentWnd = wnd;
        return iBannerObj;
    }

    void Start()
    {
        UIEventListener.Get(gameObject).onClick = Click;
        UIEventListener.Get(m_GOBtn).onClick = GOUrl;
    }

    /// <summary>
    /// The first tap expands the entry (m_Switch becomes true): BG1 hides and the detail objects
    /// show, and the next tap reverses it. Which array is toggled depends on whether pUrl is empty,
    /// so entries without a link never show the button set.
    /// </summary>
    void Click(GameObject obj)
    {
        m_Switch = !m_Switch;

        m_BG1.SetActive(!m_Switch);
        if (string.IsNullOrEmpty(m_iBannerData.pUrl))
        {
            m_NoBtnObjs.ToList().ForEach(r => r.SetActive(m_Switch));
        }
        else
        {
            m_HaveBtnObjs.ToList().ForEach(r => r.SetActive(m_Switch));
        }
        // Runs after the visibility change because it measures whichever background is now active.
        ResetBoxCollider();

        m_Title.text = m_iBannerData.title;
        m_Context.text = m_iBannerData.content;

        // GovenmentWnd passes BannerLargeAct here, which moves the following entries by 220 units
        // using the m_Switch value already flipped above.
        if (null != m_ClickAction)
        {
            m_ClickAction(this);
        }
    }

    void GOUrl(GameObject go)
    {
        // With no link, the go button does nothing.
        if (string.IsNullOrEmpty(m_iBannerData.pUrl))
            return;

        OnBannerButtonClick();
    }

    void OnBannerButtonClick()
    {
        // Any pUrl containing "http" is treated as a web address and opened externally, and the
        // window stays open in that case.
        if (m_iBannerData.pUrl.Contains("http"))
        {
            Application.OpenURL(m_iBannerData.pUrl);
            return;
        }

        switch (m_iBannerData.pUrl)
        {
            case "Hero":
                {
                    MainScreenControll.g_Instance.HeroOnClick(null);
                }
                break;
            case "Equip":
                {
                    MainScreenControll.g_Instance.EquipOnClick(null);
                }
                break;
            case "Shop":
                {
                    MainScreenControll.g_Instance.ShopOnClick(null);
                }
                break;
            case "Draw":
                {
                    MainScreenControll.g_Instance.DrawOnClick(null);
                }
                break;
            case "Town":
                {
                    MainScreenControll.g_Instance.TownOnClick(null);
                }
                break;
            case "Stage":
                {
                    MainScreenControll.g_Instance.OpenMainStageWindow(null);
                }
                break;
            // Unknown keys return here, so nothing is closed.
            default: return;
        }

        if (m_GovenmentWnd != null)
        {
            m_GovenmentWnd.OnBannerLargeBackBtn(null);
        }

        if (MenuWnd.g_Instance != null)
        {
            MenuWnd.g_Instance.Close();
        }
    }

    /// <summary>
    /// Fits the collider to the first active background, checked in the order BG1, BG2, BG3, using
    /// its local position as the center and its sprite size as the size. If none is active, the
    /// collider gets zero size at the origin.
    /// </summary>
    private void ResetBoxCollider()
    {
        BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
        if (boxCollider == null)
            return;

        Vector3 vt = Vector3.zero;
        int width = 0;
        int height = 0;

        if (m_BG1.activeSelf)
        {
            vt = new Vector3(m_BG1.transform.localPosition.x, m_BG1.transform.localPosition.y, 0);
            width = m_BG1.GetComponent<UISprite>().width;
            height = m_BG1.GetComponent<UISprite>().height;
        }
        else if (m_BG2.activeSelf)
        {
            vt = new Vector3(m_BG2.transform.localPosition.x, m_BG2.transform.localPosition.y, 0);
            width = m_BG2.GetComponent<UISprite>().width;
            height = m_BG2.GetComponent<UISprite>().height;
        }
        else if (m_BG3.activeSelf)
        {
            vt = new Vector3(m_BG3.transform.localPosition.x, m_BG3.transform.localPosition.y, 0);
            width = m_BG3.GetComponent<UISprite>().width;
            height = m_BG3.GetComponent<UISprite>().height;
        }

        boxCollider.center = new Vector3(vt.x, vt.y, 0);
        boxCollider.size = new Vector3(width, height, 0);	
    }

    public void SetData(TELRELIN.Network.Protocols.GameClient.GameServer.DB_GOVERNMENT_DATA iBannerData, System.Action<BannerLargeObj> aClick)
    {
        m_iBannerData = iBannerData;
        m_Switch = false;
        m_ClickAction = aClick;

        m_BannerPic.atlas = GData.dataLoadManager.LoadAtlas("Data/announcement/announcement", false);
        // Sprites are named by the numeric uPic. If the atlas has no such sprite, sprite "1" is
        // used instead: for example, a missing uPic 42 shows "1".
        if (null != m_BannerPic.atlas.GetSprite(m_iBannerData.uPic.ToString()))
        {
            m_BannerPic.spriteName = m_iBannerData.uPic.ToString();
        }
        else
        {
            m_BannerPic.spriteName = "1";
        }

        // For an entry the player has not yet seen, the new badge is shown and the entry's id is
        // stored under the "Government" key.
        if (GData.PlayerParams.IsNewGovernment(iBannerData))
        {
            m_NewSprite.SetActive(true);
            GData.PlayerParams.SetTempData("Government", iBannerData.id.ToString());
        }
    }
}
