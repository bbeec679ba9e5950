using System.Linq;
using UnityEngine;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;

/// <summary>
/// 礦物兌換: the exchange part of the main screen (MainScreenControll.ew, shown when
/// GData.IsExchange). Its button opens the list of mineral exchanges (_MINING_AREA_REWARD_ rows of
/// type MineralExchange: the mineral it costs and the reward); a tap on a row asks the server for
/// that exchange (C2M_MineralExchange.unMiningAreaRewardID).
/// </summary>
public class ExchangeWindow : MonoBehaviour
{
    public GameObject m_ExchangeButton;
    public GameObject m_ExchangePanel;
    public UILabel[] m_ExchangeLabels = new UILabel[5];   //one row an exchange; extra rows are hidden
    public GameObject m_CloseBtn;

    void Start()
    {
        UIEventListener.Get(m_ExchangeButton).onClick = x => OpenExchange();
        UIEventListener.Get(m_CloseBtn).onClick = x => m_ExchangePanel.SetActive(false);
        m_ExchangePanel.SetActive(false);
    }

    private void OpenExchange()
    {
        var rows = _GAMEDATA_<uint, _MINING_AREA_REWARD_>.GetDataList()
            .Where(r => r.bType == (byte)_MINING_AREA_REWARD_.Type.MineralExchange).ToList();
        for (int i = 0; i < m_ExchangeLabels.Length; i++)
        {
            _MINING_AREA_REWARD_ row = rows.ElementAtOrDefault(i);
            m_ExchangeLabels[i].gameObject.SetActive(row != null);
            if (row == null)
            {
                continue;
            }
            _ITEMDATA_ item = row.bGetType == (byte)_MINING_AREA_REWARD_.GetRewardType.Article ? _GAMEDATA_<uint, _ITEMDATA_>.GetData(row.unArticleID) : null;
            m_ExchangeLabels[i].gameObject.name = "Exchange_" + row.id;
            m_ExchangeLabels[i].text = (item != null ? item.pName : ((_MINING_AREA_REWARD_.GetRewardType)row.bGetType).ToString())
                + " x" + row.nGetAmount + "  礦石 " + row.nAmount;
            UIEventListener.Get(m_ExchangeLabels[i].gameObject).onClick = x =>
            {
                C2M_MineralExchange send = new C2M_MineralExchange();
                send.unMiningAreaRewardID = row.id;
                MainScreenControll.g_Instance.PostPacket(send);
            };
        }
        m_ExchangePanel.SetActive(true);
    }
}
