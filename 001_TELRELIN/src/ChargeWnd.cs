using System.Collections;
using System.Linq;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// 儲值: lists the point packs of _IABDATA_. Buying one asks the server for the purchase limits
/// (C2M_SetIabLimit → M2C_SetIabLimit → GoIabBilling), then for an order number
/// (C2M_GetPayOrderNo → M2C_GetPayOrderNoResult → GameBossPlugin.GameBossPay); points are only
/// added when the server reports a checked purchase (M2C_InAppBilling). If no such report comes,
/// the window says that the purchase did not go through.
/// </summary>
public class ChargeWnd : BaseWnd
{
    public static ChargeWnd g_Instance;

    /// <summary>
    /// Seconds to wait for the purchase report after the payment was started.
    /// </summary>
    public const float PAY_WAIT_TIME = 5f;

    public UILabel[] m_PackLabels;  //one row a pack; extra rows are hidden
    public UILabel m_PointLabel;
    public UILabel m_StateLabel;
    public GameObject m_CloseBtn;

    private string m_SelectSku = string.Empty;
    private bool m_Paying;

    public static ChargeWnd CreateChargeWnd()
    {
        if (g_Instance != null)
        {
            return g_Instance;
        }
        g_Instance = GData.dataLoadManager.LoadUI<ChargeWnd>("THSGUIEx/ShopWnd/ChargeWnd", true);
        g_Instance.transform.parent = MainScreenControll.g_Instance.transform;
        g_Instance.transform.localPosition = new Vector3(0f, 0f, -1500f);
        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.OnBackBtn);
        g_Instance.SetData();
        return g_Instance;
    }

    public override void Open()
    {
        Resume();
    }

    public override void Resume()
    {
        if (g_Instance == null)
        {
            CreateChargeWnd();
        }
        else if (!g_Instance.gameObject.activeInHierarchy)
        {
            g_Instance.gameObject.SetActive(true);
        }
        MainScreenControll.g_Lock = false;
    }

    public void OnBackBtn(GameObject obj)
    {
        // Opened by MainScreenControll as a main window it steps back; opened over another
        // window it only closes.
        if (m_MainScreenControll.m_NowWnd == this)
        {
            Back();
        }
        Destroy(gameObject);
    }

    private void SetData()
    {
        UIEventListener.Get(m_CloseBtn).onClick = x => m_MainScreenControll.OnBackEvent(null);
        var packs = _GAMEDATA_<string, _IABDATA_>.GetDataList().Where(r => r.getType == _IABDATA_.GetType.GetPoint).ToList();
        for (int i = 0; i < m_PackLabels.Length; i++)
        {
            _IABDATA_ pack = packs.ElementAtOrDefault(i);
            m_PackLabels[i].gameObject.SetActive(pack != null);
            if (pack == null)
            {
                continue;
            }
            m_PackLabels[i].gameObject.name = "Charge_" + pack.pSku;
            m_PackLabels[i].text = pack.pName + "  NT$" + pack.nPrice;
            UIEventListener.Get(m_PackLabels[i].gameObject).onClick = x => OnClickPack(pack);
        }
        m_StateLabel.text = string.Empty;
        ShowPoint();
    }

    private void ShowPoint()
    {
        m_PointLabel.text = (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint()).ToString();
    }

    private void OnClickPack(_IABDATA_ pack)
    {
        if (m_Paying)
        {
            return;
        }
        CommonAskWnd.CreateCommonYesNoWnd(_STRINGDATA_.GetString(3509), pack.pName + "  NT$" + pack.nPrice, () =>
        {
            m_SelectSku = pack.pSku;
            MainScreenControll.g_Instance.PostPacket(new C2M_SetIabLimit());
            return true;
        }, null);
    }

    /// <summary>
    /// Starts the payment of the chosen pack.
    /// </summary>
    public void GoIabBilling()
    {
        if (string.IsNullOrEmpty(m_SelectSku))
        {
            return;
        }
        C2M_GetPayOrderNo send = new C2M_GetPayOrderNo();
        send.payIdentity = m_SelectSku;
        MainScreenControll.g_Instance.PostPacket(send);
        m_Paying = true;
        m_StateLabel.text = _STRINGDATA_.GetString(3510);
        StartCoroutine(WaitBilling());
    }

    private IEnumerator WaitBilling()
    {
        yield return new WaitForSeconds(PAY_WAIT_TIME);
        if (!m_Paying)
        {
            yield break;
        }
        m_Paying = false;
        m_StateLabel.text = _STRINGDATA_.GetString(3511);
        CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3509), m_StateLabel.text, null, null);
    }

    /// <summary>
    /// The server checked the purchase receipts; the new points come with M2C_IabNote.
    /// </summary>
    public void M2C_InAppBilling(M2C_InAppBilling recvparam)
    {
        m_Paying = false;
        m_SelectSku = string.Empty;
        m_StateLabel.text = _STRINGDATA_.GetString(3512);
        ShowPoint();
    }
}
