/*
 * Runs a shop window that lists up to six commodities with their prices, counts down to the next
 * restock, and sends buy and refresh requests to the server. Create loads the prefab, posts a data
 * request, registers the back handler and switches the main screen's button groups. The slots stay
 * empty until SetData is called, which rebuilds every slot and restarts the countdown. A click on
 * a unit maps the unit back to its slot index, checks the player's balance and asks for
 * confirmation before posting the buy packet. A refresh request is posted either from the
 * confirmed refresh button or when the countdown reaches the server time.
 */
using Base;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System;
using System.Collections;
using UnityEngine;

public class AssociationWnd : BaseWnd
{
    /// <summary>
    /// Slot count: it sizes both arrays and bounds every loop over unCommodityIDs and
    /// bCommodityPurchaseds, so the data passed in must hold at least six entries.
    /// </summary>
    private const int ASSOCIATION_COMMODITY_MAX = 6;

    public GameObject m_RefreshButton;

    public UILabel m_RefreshTimeHourLabel;
    public UILabel m_RefreshTimeMinuteLabel;

    public UIGrid m_ItemsGrid;
    public UIGrid m_PriceTagsGrid;

    /// <summary>
    /// Each Create call overwrites this with the newest window.
    /// </summary>
    public static AssociationWnd m_Instance;

    private System.Action m_BackAction;

    /// <summary>
    /// Replaced by SetData; index i in its arrays lines up with m_Commoditys[i] and m_PriceTags[i],
    /// and OnCommodityClick reads it again at click time.
    /// </summary>
    private DB_ASSOCIATION_DATA m_DBAssociationData = new DB_ASSOCIATION_DATA();

    /// <summary>
    /// Slot i holds the unit built for commodity i; the click handlers compare against these
    /// GameObjects to recover the index.
    /// </summary>
    private GameObject[] m_Commoditys = new GameObject[ASSOCIATION_COMMODITY_MAX];

    private PriceTag[] m_PriceTags = new PriceTag[ASSOCIATION_COMMODITY_MAX];

    /// <summary>
    /// Kept so SetData can stop the running countdown before starting another; otherwise each call
    /// would add a coroutine that posts its own refresh.
    /// </summary>
    private Coroutine m_CountDownRefreshTimeCoroutine;

    public static AssociationWnd Create(System.Action backAction)
    {
        m_Instance = GData.dataLoadManager.LoadUI<AssociationWnd>("THSGUIEx/TownWnd/AssociationWnd");

        m_Instance.transform.SetParent(GData.m_MainPanel.transform);

        // The request goes out at once; nothing is shown until SetData runs with the data.
        m_Instance.GetAssociationData();

        m_Instance.m_BackAction = backAction;

        m_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        // Routes the main screen's back event to this window by pushing its handler onto
        // m_BackEvent.
        m_Instance.m_MainScreenControll.m_BackEvent.Push(m_Instance.OnBackButtonClick);

        if (MainScreenControll.g_Instance != null)
        {
            // While the window is open, the top group, town chat and quick links stay visible, and
            // the other top buttons and the role icon are hidden.
            MainScreenControll.g_Instance.m_DisAbleObj[MainScreenControll.BUTTON_GROUP.TOP].SetActive(true);// BUTTON_GROUP.TOP

            MainScreenControll.g_Instance.m_DisAbleObj[MainScreenControll.BUTTON_GROUP.OTHER_TOP_BUTTON].SetActive(false); // BUTTON_GROUP.OTHER_TOP_BUTTON
            MainScreenControll.g_Instance.m_DisAbleObj[MainScreenControll.BUTTON_GROUP.ROLE_ICON].SetActive(false); // BUTTON_GROUP.ROLE_ICON

            MainScreenControll.g_Instance.m_DisAbleObj[MainScreenControll.BUTTON_GROUP.TOWN_CHAT].SetActive(true);  //BUTTON_GROUP.TOWN_CHAT
            MainScreenControll.g_Instance.m_DisAbleObj[MainScreenControll.BUTTON_GROUP.QUICK_LINK].SetActive(true);  //BUTTON_GROUP.QUICK_LINK
        }

        return m_Instance;
    }

    void Awake()
    {
        
    }

	void Start()
    {
        // Wires the refresh button once the object starts, after Create has already returned.
        Init();
	}
	
	void Update()
    {
		
	}

    public void Init()
    {
        UIEventListener.Get(m_RefreshButton).onClick = (GameObject button) => { OnRefreshButtonClick(); };
    }

    public void SetData(DB_ASSOCIATION_DATA dbAssociationData)
    {
        // A null argument leaves the previous data, slots and countdown as they were.
        if (dbAssociationData == null)
        {
            return;
        }

        m_DBAssociationData = dbAssociationData;

        // Shows the refresh time as two-digit hour and minute; for example, 7:05 shows as "07" and
        // "05".
        m_RefreshTimeHourLabel.text = dbAssociationData.RefreshDateTime.Hour.ToString("00");
        m_RefreshTimeMinuteLabel.text = dbAssociationData.RefreshDateTime.Minute.ToString("00");

        if (m_CountDownRefreshTimeCoroutine != null)
        {
            StopCoroutine(m_CountDownRefreshTimeCoroutine);
        }
        m_CountDownRefreshTimeCoroutine = StartCoroutine(CountDownRefreshTime(m_DBAssociationData.RefreshDateTime));

        // For each slot, the old unit and tag are destroyed and then rebuilt from the commodity
        // table.
        for (int i = 0; i <= ASSOCIATION_COMMODITY_MAX - 1; i++)
        {
            if (m_Commoditys[i] != null)
            {
                // DestroyImmediate removes the old children at once instead of at the end of the
                // frame.
                DestroyImmediate(m_Commoditys[i].gameObject);
            }

            if (m_PriceTags[i] != null)
            {
                DestroyImmediate(m_PriceTags[i].gameObject);
            }

            _ASSOCIATION_DATA_ associationData = _GAMEDATA_<uint, _ASSOCIATION_DATA_>.GetData(m_DBAssociationData.unCommodityIDs[i]);
            // If the commodity ID is not in the table, the slot gets neither a unit nor a price
            // tag.
            if (associationData == null)
            {
                continue;
            }

            // A type other than item or equip, or a missing item or equip entry, builds no unit,
            // but the price tag below is still created.
            switch (associationData.bCommodityType)
            {
                case (Byte)ASSOCIATION_DATA.COMODITY_TYPE.TYPE_ITEM:
                    _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(associationData.unCommoditySubID);
                    if (itemData == null)
                    {
                        break;
                    }

                    DB_ITEM_DATA dbItemData = new DB_ITEM_DATA();
                    dbItemData.ItemID = associationData.unCommoditySubID;
                    // Shown as a single item.
                    dbItemData.Num = 1;

                    ItemUnit itemUnit = ItemUnit.Create(m_ItemsGrid.transform);
                    itemUnit.transform.localPosition = new Vector3(0, 0, 0);
                    itemUnit.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                    // A flag of 0 makes the slot clickable, and 1 shows the mark with string 3907
                    // and no click handler. Any other value gives a plain unit with neither.
                    if (m_DBAssociationData.bCommodityPurchaseds[i] == 0)
                    {
                        itemUnit.SetData(dbItemData, OnArticlesClick, false);
                    }
                    else if (m_DBAssociationData.bCommodityPurchaseds[i] == 1)
                    {
                        itemUnit.SetData(dbItemData, null, false);
                        itemUnit.m_SelectPic.gameObject.SetActive(true);
                        itemUnit.m_SelectLabel.text = _STRINGDATA_.GetString(3907u);
                    }
                    m_Commoditys[i] = itemUnit.gameObject;
                    break;
                case (Byte)ASSOCIATION_DATA.COMODITY_TYPE.TYPE_EQUIP:
                    _EQUIPDATA_ equipData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(associationData.unCommoditySubID);
                    if (equipData == null)
                    {
                        break;
                    }

                    DB_EQUIP_DATA dbEquipData = new DB_EQUIP_DATA();
                    dbEquipData.uEquipID = associationData.unCommoditySubID;

                    EquipUnit equipUnit = EquipUnit.Create(m_ItemsGrid.transform);
                    equipUnit.SetData(dbEquipData);
                    equipUnit.transform.localPosition = new Vector3(0, 0, 0);
                    equipUnit.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                    m_Commoditys[i] = equipUnit.gameObject;
                    if (m_DBAssociationData.bCommodityPurchaseds[i] == 0)
                    {
                        // Added to a freshly created unit, so each equip unit has this handler at
                        // most once.
                        equipUnit.m_ClickFunc += OnEquipClick;
                    }
                    else if (m_DBAssociationData.bCommodityPurchaseds[i] == 1)
                    {
                        equipUnit.m_Mark.SetActive(true);
                        equipUnit.m_Text.text = _STRINGDATA_.GetString(3907u);
                    }
                    break;
            }

            // Created for every slot whose commodity entry exists, so tag i stays aligned with
            // commodity i in the grid order.
            m_PriceTags[i] = PriceTag.Create(m_PriceTagsGrid.transform);
            m_PriceTags[i].SetData(associationData.bCoinType, associationData.nPrice);
        }

        // Asks both grids to lay out their new children again.
        m_ItemsGrid.repositionNow = true;
        m_PriceTagsGrid.repositionNow = true;
    }

    private void GetAssociationData()
    {
        C2M_GetAssociationData c2MGetAssociationData = new C2M_GetAssociationData();

        MainScreenControll.g_Instance.PostPacket(c2MGetAssociationData);
    }

    /// <summary>
    /// Checks the refresh time against GData.ServerTime once a second. For example, with a refresh
    /// at 12:00:00 and a server time of 11:59:58, it waits twice more, posts a refresh request and
    /// ends.
    /// </summary>
    private IEnumerator CountDownRefreshTime(DateTime refreshDateTime)
    {
        while (true)
        {
            if (refreshDateTime <= GData.ServerTime)
            {
                RefreshCommoditys();
                yield break;
            }

            yield return new WaitForSeconds(1.0f);
        }
    }

    public void OnBackButtonClick(GameObject button)
    {
        // The window is destroyed only when a back action was supplied; with none, the click does
        // nothing.
        if (m_BackAction != null)
        {
            m_BackAction.Invoke();

            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Finds the slot by GameObject identity; a unit that is in no slot is ignored.
    /// </summary>
    public void OnArticlesClick(ItemUnit itemUnit)
    {
        for (int i = 0; i <= ASSOCIATION_COMMODITY_MAX - 1; i++)
        {
            if (itemUnit.gameObject == m_Commoditys[i])
            {
                OnCommodityClick(i);
                break;
            }
        }
    }

    public void OnEquipClick(EquipUnit equipUnit)
    {
        for (int i = 0; i <= ASSOCIATION_COMMODITY_MAX - 1; i++)
        {
            if (equipUnit.gameObject == m_Commoditys[i])
            {
                OnCommodityClick(i);
                break;
            }
        }
    }

    public void OnCommodityClick(int nCommodityIndex)
    {
        GData.PlayAudioClip("015a");

        // The entry is resolved again from the current data, so the name and price match what the
        // slot holds now.
        _ASSOCIATION_DATA_ associationData = _GAMEDATA_<uint, _ASSOCIATION_DATA_>.GetData(m_DBAssociationData.unCommodityIDs[nCommodityIndex]);
        if (associationData == null)
        {
            return;
        }

        string commodityName = string.Empty;
        switch (associationData.bCommodityType)
        {
            case (Byte)ASSOCIATION_DATA.COMODITY_TYPE.TYPE_ITEM:
                _ITEMDATA_ itemData = _GAMEDATA_<uint, _ITEMDATA_>.GetData(associationData.unCommoditySubID);
                if (itemData == null)
                {
                    return;
                }
                commodityName = itemData.pName;
                break;
            case (Byte)ASSOCIATION_DATA.COMODITY_TYPE.TYPE_EQUIP:
                _EQUIPDATA_ equipData = _GAMEDATA_<uint, _EQUIPDATA_>.GetData(associationData.unCommoditySubID);
                if (equipData == null)
                {
                    return;
                }
                commodityName = equipData.pName;
                break;
        }
        // An unrecognised commodity type leaves the name empty and the click does nothing.
        if (String.IsNullOrEmpty(commodityName))
        {
            return;
        }

        // Runs only if the player confirms; it sends the slot index rather than the commodity ID.
        CommonAskWnd.Func onFunc = () =>
        {
            GData.PlayAudioClip("015b");

            C2M_BuyCommodity c2MBuyCommodity = new C2M_BuyCommodity();
            c2MBuyCommodity.nCommodityIndex = nCommodityIndex;

            MainScreenControll.g_Instance.PostPacket(c2MBuyCommodity);

            return true;
        };

        string payMethod = string.Empty;
        switch (associationData.bCoinType)
        {
            case (Byte)TELRELIN.Network.Protocols.GameClient.GameServer.PAY_METHOD.PAY_CASH:
                // The cash balance is the sum of points and free points; for example, 60 + 50 =
                // 110 covers a price of 100. A shortfall shows a notice and stops.
                if (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() < associationData.nPrice)
                {
                    CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006u), _STRINGDATA_.GetString(2801u), null, null);
                    return;
                }
                payMethod = _STRINGDATA_.GetString(3901u);
                break;
            case (Byte)TELRELIN.Network.Protocols.GameClient.GameServer.PAY_METHOD.PAY_MONEY:
                if (GData.PlayerParams.m_lMoney < associationData.nPrice)
                {
                    CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006u), _STRINGDATA_.GetString(451u), null, null);
                    return;
                }
                payMethod = _STRINGDATA_.GetString(3902u);
                break;
            case (Byte)TELRELIN.Network.Protocols.GameClient.GameServer.PAY_METHOD.PAY_FRIENDPOINT:
                if (GData.PlayerParams.GetFriendPoint() < associationData.nPrice)
                {
                    CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006u), _STRINGDATA_.GetString(3533u), null, null);
                    return;
                }
                payMethod = _STRINGDATA_.GetString(3903u);
                break;
        }
        // An unrecognised coin type leaves payMethod empty, so no confirmation is shown.
        if (String.IsNullOrEmpty(payMethod))
        {
            return;
        }

        // Format arguments 0, 1 and 2 are the price, the pay method and the commodity name.
        CommonAskWnd.CreateCommonYesNoWnd(_STRINGDATA_.GetString(3904u),
                                          string.Format(_STRINGDATA_.GetString(3905u), associationData.nPrice, payMethod, commodityName),
                                          onFunc, null);
    }

    public void OnRefreshButtonClick()
    {
        // The same point sum is checked against a fixed 100; for example, 40 + 50 = 90 shows the
        // shortfall notice instead of the confirmation.
        if (GData.PlayerParams.GetPoint() + GData.PlayerParams.GetFreePoint() < 100L)
        {
            CommonAskWnd.CreateCommonAskWnd(_STRINGDATA_.GetString(3006u), _STRINGDATA_.GetString(2801u), null, null);
            return;
        }

        // RefreshCommoditys fits the Func callback, so it runs only when the player confirms.
        CommonAskWnd.CreateCommonYesNoWnd(_STRINGDATA_.GetString(3904u), _STRINGDATA_.GetString(3906u), RefreshCommoditys, null);
    }

    /// <summary>
    /// Shared by the refresh confirmation and the countdown. It only posts the request, and new
    /// slots appear when SetData is called again.
    /// </summary>
    private bool RefreshCommoditys()
    {
        C2M_RefreshCommoditys c2MRefreshCommoditys = new C2M_RefreshCommoditys();

        MainScreenControll.g_Instance.PostPacket(c2MRefreshCommoditys);

        return true;
    }
}
