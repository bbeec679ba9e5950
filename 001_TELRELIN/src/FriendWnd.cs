/*
 * Shows a tabbed friends window with three views: the friend list, the entries from
 * GetCheckAddFriendList, and the entries from GetCheckFriendList. Each view is drawn as a grid of
 * FriendUnit rows sorted by level or by login time. The window is a single shared instance built
 * by Create, which loads the UI prefab, parents it to the main panel and pushes Close onto the
 * main screen's back-event stack. Start wires the buttons and opens the tab held in m_MessageType.
 * Every tab click sets that field, restyles the tabs through ClickTAB and rebuilds the grid
 * through SetData. Search, gift sending and invite confirmation each post a packet through
 * MainScreenControll.
 */
using TELRELIN;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FriendWnd : BaseWnd
{
    /// <summary>
    /// The one live window. Create returns it as is while it is non-null, and Open and Resume only
    /// reactivate it.
    /// </summary>
    public static FriendWnd g_Instance = null;

    public UIGrid m_FriendGrid;

    public GameObject m_FriendList;
    public GameObject m_AddFriend;
    public GameObject m_Close;
    public GameObject m_OtherInvite;
    public UISprite m_FriendListBG;
    public UISprite m_AddFriendBG;
    public UISprite m_OtherInviteBG;
    public UILabel m_FriendListLabel;
    public UILabel m_AddFriendLabel;
    public UILabel m_OtherInviteLabel;

    public GameObject m_NoFriendHint;

    public UIInput m_IDInput;
    public UILabel m_MyID;

    public GameObject m_CopyMyID;
    public GameObject m_Search;
    public GameObject m_ClickSendAll;
    public UILabel m_FriendNum;

    public GameObject m_OrderBtn;
    public UILabel m_OrderLabel;

    public UIScrollView m_Scroll;

    /// <summary>
    /// Selects which list SetData builds. It defaults to FRIEND_LIST (0), so Start opens the friend
    /// list unless this is set earlier.
    /// </summary>
    private MessageType m_MessageType;
    /// <summary>
    /// Selects the sort key. It defaults to LEVEL (0), and OnOrderBtn toggles it.
    /// </summary>
    private OrderType m_OrderType;

    /// <summary>
    /// Builds the window only once. A second call while g_Instance is set returns the same object
    /// without pushing another back handler.
    /// </summary>
    public static FriendWnd Create()
    {
        if (g_Instance != null)
        {
            return g_Instance;
        }

        g_Instance = GData.dataLoadManager.LoadUI<FriendWnd>("THSGUIEx/FriendWnd/FriendWnd", true);
        g_Instance.transform.parent = GData.m_MainPanel.transform;

        g_Instance.m_MainScreenControll = MainScreenControll.g_Instance;
        // With Close on the back-event stack, the main screen's back action closes this window.
        g_Instance.m_MainScreenControll.m_BackEvent.Push(g_Instance.Close);

        return g_Instance;
    }

    /// <summary>
    /// Creates the window if it is missing, or reactivates it if it is hidden. In every case it
    /// clears the main screen lock afterwards.
    /// </summary>
    public override void Open()
    {
        if (g_Instance == null)
        {
            Create();
        }
        else if ((g_Instance != null) && (!g_Instance.gameObject.activeInHierarchy))
        {
            g_Instance.gameObject.SetActive(true);
        }

        MainScreenControll.g_Lock = false;
    }

    /// <summary>
    /// Does the same work as Open, for when the window is resumed.
    /// </summary>
    public override void Resume()
    {
        if (g_Instance == null)
        {
            Create();
        }
        else if ((g_Instance != null) && (!g_Instance.gameObject.activeInHierarchy))
        {
            g_Instance.gameObject.SetActive(true);
        }

        MainScreenControll.g_Lock = false;
    }

    protected override void Start()
    {
        m_Close.SetActive(false);

        UIEventListener.Get(m_FriendList).onClick = ClickTABFriendList;
        UIEventListener.Get(m_AddFriend).onClick = ClickTABAddFriend;
        UIEventListener.Get(m_OtherInvite).onClick = ClickTABOtherInvite;

        UIEventListener.Get(m_OrderBtn).onClick = OnOrderBtn;

        UIEventListener.Get(m_Search).onClick = Search;
        UIEventListener.Get(m_CopyMyID).onClick = CopyMyID;
        UIEventListener.Get(m_ClickSendAll).onClick = FriendSSendGift;

        // Picks the starting tab. Each tab handler ends in SetData, so the grid is filled as soon
        // as Start runs. The handlers ignore their GameObject argument, so passing null is fine.
        if (m_MessageType == MessageType.FRIEND_LIST)
        {
            ClickTABFriendList(null);
        }
        else if (m_MessageType == MessageType.ADD_FRIEND)
        {
            ClickTABAddFriend(null);
        }
        else if (m_MessageType == MessageType.OTHER_INVITE)
        {
            ClickTABOtherInvite(null);
        }

        // Search compares the input against this default text to detect that nothing was typed.
        m_IDInput.defaultText = _GAMEDATA_<uint, _STRINGDATA_>.GetData(33u).pString;
        m_MyID.text = GData.PlayerParams.m_pInviteId;
    }

    private void Update()
    {
    }

    /// <summary>
    /// Rebuilds the grid from scratch for the current tab and sort order, and refreshes the sort
    /// label and the friend counter.
    /// </summary>
    public void SetData()
    {
        // Destroy is deferred to the end of the frame, so childCount stays the same while this
        // loop runs and every old row gets queued.
        for (int i = 0; i < m_FriendGrid.transform.childCount; i++)
        {
            Destroy(m_FriendGrid.transform.GetChild(i).gameObject);
        }

        // Detaching the rows at once keeps Reposition below from laying out rows that are already
        // queued for destruction.
        m_FriendGrid.transform.DetachChildren();

        switch (m_OrderType)
        {
            case OrderType.LEVEL:
                m_OrderLabel.text = _STRINGDATA_.GetString(1026u);
                break;
            case OrderType.LOGINTIME:
                m_OrderLabel.text = _STRINGDATA_.GetString(1034u);
                break;
        }

        if (m_MessageType == MessageType.FRIEND_LIST)
        {
            TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.TUTOR_FLAG_FRIENDLIST));

            List<M2C_DB_FRIEND_DATA> FriendData = GData.PlayerParams.m_Friends.Values.ToList();

            if (m_OrderType == OrderType.LEVEL)
            {
                // OrderBy sorts ascending and keeps ties in order, so the lowest level comes
                // first. Equal levels keep the dictionary's enumeration order.
                FriendData = FriendData.OrderBy(r => r.iLevel).ToList();
            }
            else
            {
                FriendData = FriendData.OrderBy(r => r.lLoginTime).ToList();
            }

            // The same prefab serves all three tabs. Each FriendUnit changes its behaviour through
            // the MessageType passed to SetData.
            UnityEngine.Object prefab = Resources.Load("THSGUIEx/FriendWnd/FriendUnit");

            // The empty-list hint appears only on this tab. The other two tabs always hide it.
            m_NoFriendHint.SetActive(FriendData.Count <= 0);

            for (int i = 0; i < FriendData.Count; i++)
            {
                FriendUnit Unit = (Instantiate(prefab) as GameObject).GetComponent<FriendUnit>();

                Unit.transform.parent = m_FriendGrid.transform;
                // Resets local z to 0 after parenting so the row sits on the grid's plane. Its x
                // and y are kept for Reposition to overwrite.
                Unit.transform.localPosition = new Vector3(Unit.transform.localPosition.x, Unit.transform.localPosition.y, 0.0f);
                // Adding UIDragScrollView lets a drag that starts on a row scroll m_Scroll.
                Unit.gameObject.AddComponent<UIDragScrollView>();

                Unit.SetData(FriendData[i], m_MessageType);
            }

            // Lays out the new rows first, then resets the scroll view so it fits the rebuilt
            // content.
            m_FriendGrid.Reposition();
            m_Scroll.ResetPosition();
        }
        else if (m_MessageType == MessageType.ADD_FRIEND)
        {
            // This tab and the next one follow the same path as the friend list, but with their
            // own tutorial flag, data source and sort fields.
            TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.TUTOR_FLAG_ADDFRIEND));

            List<M2C_DB_CHECKFRIEND_DATA> FriendData = GData.PlayerParams.GetCheckAddFriendList();

            if (m_OrderType == OrderType.LEVEL)
            {
                FriendData = FriendData.OrderBy(r => r.InviteLevel).ToList();
            }
            else
            {
                FriendData = FriendData.OrderBy(r => r.InviteLoginTime).ToList();
            }

            UnityEngine.Object prefab = Resources.Load("THSGUIEx/FriendWnd/FriendUnit");

            m_NoFriendHint.SetActive(false);

            for (int i = 0; i < FriendData.Count; i++)
            {
                FriendUnit Unit = (Instantiate(prefab) as GameObject).GetComponent<FriendUnit>();

                Unit.transform.parent = m_FriendGrid.transform;
                Unit.transform.localPosition = new Vector3(Unit.transform.localPosition.x, Unit.transform.localPosition.y, 0.0f);
                Unit.gameObject.AddComponent<UIDragScrollView>();

                Unit.SetData(FriendData[i], m_MessageType);
            }

            m_FriendGrid.Reposition();
            m_Scroll.ResetPosition();
        }
        else if (m_MessageType == MessageType.OTHER_INVITE)
        {
            TutorialWnd.RunTutorial(GData.PlayerParams.CheckTutorFlag(C2M_SendTutorFlag.TUTOR_FLAG.TUTOR_FLAG_JIERU));

            // The new list here is replaced right away by the result of GetCheckFriendList.
            List<M2C_DB_CHECKFRIEND_DATA> FriendData = new List<M2C_DB_CHECKFRIEND_DATA>();

            FriendData = GData.PlayerParams.GetCheckFriendList();

            if (m_OrderType == OrderType.LEVEL)
            {
                FriendData = FriendData.OrderBy(r => r.InviteLevel).ToList();
            }
            else
            {
                FriendData = FriendData.OrderBy(r => r.InviteLoginTime).ToList();
            }

            UnityEngine.Object prefab = Resources.Load("THSGUIEx/FriendWnd/FriendUnit");

            m_NoFriendHint.SetActive(false);

            for (int i = 0; i < FriendData.Count; i++)
            {
                FriendUnit Unit = (Instantiate(prefab) as GameObject).GetComponent<FriendUnit>();

                Unit.transform.parent = m_FriendGrid.transform;
                Unit.transform.localPosition = new Vector3(Unit.transform.localPosition.x, Unit.transform.localPosition.y, 0.0f);
                Unit.gameObject.AddComponent<UIDragScrollView>();

                Unit.SetData(FriendData[i], m_MessageType);
            }

            m_FriendGrid.Reposition();
            m_Scroll.ResetPosition();
        }

        // Shows the total friend count against the limit on every tab, for example the label text
        // followed by "12/50".
        m_FriendNum.text = _STRINGDATA_.GetString(4414u) + GData.PlayerParams.m_Friends.Count + "/" + GData.PlayerParams.GetFriendLimit();
    }

    public void FriendClick(M2C_DB_FRIEND_DATA Friend, FriendUnit NowFriend)
    {
    }

    private void FriendDel(GameObject go)
    {
    }

    /// <summary>
    /// Restyles the three tabs from m_MessageType. The selected tab gets the "tab_light" sprite, a
    /// black label and z -20, while the others get "tab", a white label and z -10. MakePixelPerfect
    /// resizes each sprite after the swap.
    /// </summary>
    private void ClickTAB()
    {
        if (m_MessageType == MessageType.FRIEND_LIST)
        {
            m_FriendListBG.spriteName = "tab_light";
            m_FriendListBG.MakePixelPerfect();

            m_AddFriendBG.spriteName = "tab";
            m_AddFriendBG.MakePixelPerfect();

            m_OtherInviteBG.spriteName = "tab";
            m_OtherInviteBG.MakePixelPerfect();

            m_FriendListLabel.color = Color.black;
            m_AddFriendLabel.color = Color.white;
            m_OtherInviteLabel.color = Color.white;


            // The friend list tab keeps its x and y of (-500, 139) while the other two tabs stay
            // at the origin. Only the z value changes between states.
            m_FriendList.transform.localPosition = new Vector3(-500, 139, -20);
            m_AddFriend.transform.localPosition = new Vector3(0, 0, -10);
            m_OtherInvite.transform.localPosition = new Vector3(0, 0, -10);
        }
        else if (m_MessageType == MessageType.ADD_FRIEND)
        {
            m_FriendListBG.spriteName = "tab";
            m_FriendListBG.MakePixelPerfect();

            m_AddFriendBG.spriteName = "tab_light";
            m_AddFriendBG.MakePixelPerfect();

            m_OtherInviteBG.spriteName = "tab";
            m_OtherInviteBG.MakePixelPerfect();

            m_FriendListLabel.color = Color.white;
            m_AddFriendLabel.color = Color.black;
            m_OtherInviteLabel.color = Color.white;

            m_FriendList.transform.localPosition = new Vector3(-500, 139, -10);
            m_AddFriend.transform.localPosition = new Vector3(0, 0, -20);
            m_OtherInvite.transform.localPosition = new Vector3(0, 0, -10);
        }
        else if (m_MessageType == MessageType.OTHER_INVITE)
        {
            m_FriendListBG.spriteName = "tab";
            m_FriendListBG.MakePixelPerfect();

            m_AddFriendBG.spriteName = "tab";
            m_AddFriendBG.MakePixelPerfect();

            m_OtherInviteBG.spriteName = "tab_light";
            m_OtherInviteBG.MakePixelPerfect();

            m_FriendListLabel.color = Color.white;
            m_AddFriendLabel.color = Color.white;
            m_OtherInviteLabel.color = Color.black;
      

            m_FriendList.transform.localPosition = new Vector3(-500, 139, -10);
            m_AddFriend.transform.localPosition = new Vector3(0, 0, -10);
            m_OtherInvite.transform.localPosition = new Vector3(0, 0, -20);
        }
    }

    /// <summary>
    /// Every tab handler follows the same order: set the type, restyle with ClickTAB, then rebuild
    /// with SetData, which reads the new type.
    /// </summary>
    private void ClickTABFriendList(GameObject go)
    {
        m_MessageType = MessageType.FRIEND_LIST;
        ClickTAB();

        SetData();
    }

    private void ClickTABAddFriend(GameObject go)
    {
        m_MessageType = MessageType.ADD_FRIEND;
        ClickTAB();

        SetData();
    }

    private void ClickTABOtherInvite(GameObject go)
    {
        m_MessageType = MessageType.OTHER_INVITE;
        ClickTAB();

        SetData();
    }

    /// <summary>
    /// Switches between the two sort keys. LEVEL (0) becomes 1, which is LOGINTIME, and LOGINTIME
    /// (1) becomes 2 % 2 = 0, which is LEVEL. This works only because OrderType has exactly two
    /// members.
    /// </summary>
    private void OnOrderBtn(GameObject obj)
    {
        var index = (int)m_OrderType + 1;
        m_OrderType = (OrderType)(index % 2);

        SetData();
    }

    /// <summary>
    /// Checks in order for untouched input, the player's own ID, and an ID already in m_Friends,
    /// which is keyed by ID string. Each of these shows a message instead of sending anything. Only
    /// an ID that passes all three checks is sent in a C2M_FriendIDSearch packet.
    /// </summary>
    private void Search(GameObject go)
    {
        if (m_IDInput.value == m_IDInput.defaultText)
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(22u).pString);
        }
        else if (m_IDInput.value == GData.PlayerParams.m_pInviteId)
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(20u).pString);
        }
        else if (GData.PlayerParams.m_Friends.ContainsKey(m_IDInput.value))
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(19u).pString);
        }
        else
        {
            C2M_FriendIDSearch packet = new C2M_FriendIDSearch();
            packet.pInviteId = m_IDInput.value;

            MainScreenControll.g_Instance.PostPacket(packet);
        }
    }

    /// <summary>
    /// Copies the displayed own ID to the clipboard through Native, then shows a confirmation.
    /// </summary>
    private void CopyMyID(GameObject go)
    {
        Native.OnCopyString(m_MyID.text);
        CommonAskWnd.CreateCommonAskWnd(_GAMEDATA_<uint, _STRINGDATA_>.GetData(3006u).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData(2122u).pString);
    }

    /// <summary>
    /// Puts every friend record into one C2M_FriendSendGift packet. Nothing is sent when the friend
    /// list is empty.
    /// </summary>
    private void FriendSSendGift(GameObject go)
    {
        if (GData.PlayerParams.m_Friends.Count > 0)
        {
            C2M_FriendSendGift  packet = new C2M_FriendSendGift();
            packet.FriendSSendGift = GData.PlayerParams.m_Friends.Values.ToArray();
            if (packet.FriendSSendGift.Length > 0)
            {
                MainScreenControll.g_Instance.PostPacket(packet);
            }
        }
    }

    /// <summary>
    /// An empty pFriendID marks a search with no match and shows a message. Otherwise a yes/no
    /// dialog opens and calls InviteClickOK on confirmation.
    /// </summary>
    public void SearchResponse(M2C_DB_FRIEND_DATA Friend)
    {
        if (Friend.pFriendID != string.Empty)
        {
            AlertYesNoAddFriendWnd.CreateYesNoWnd(_STRINGDATA_.GetString(4412u), string.Empty, Friend, InviteClickOK);
        }
        else
        {
            CommonAskWnd.CreateCommonAskWnd(string.Empty, _GAMEDATA_<uint, _STRINGDATA_>.GetData(39u).pString);
        }
    }

    /// <summary>
    /// Builds the add-friend request. invitee_id is the found player's ID and invite_id is the
    /// local player's ID, while the name, leader ID and level are copied from the Friend record
    /// passed in.
    /// </summary>
    private void InviteClickOK(M2C_DB_FRIEND_DATA Friend)
    {
        C2M_AddFriendApply packet = new C2M_AddFriendApply();
        packet.invitee_id = Friend.pFriendID;
        packet.invite_id = GData.PlayerParams.m_pInviteId;
        packet.invite_name = Friend.pFriendName;
        packet.invite_leader = Friend.Leader.lUniqueID;
        packet.invite_level = Friend.iLevel;
        
        MainScreenControll.g_Instance.PostPacket(packet);
    }

    /// <summary>
    /// Calls Back first and then destroys this window's GameObject.
    /// </summary>
    private void Close(GameObject go)
    {
        Back();

        Destroy(this.gameObject);
    }

    /// <summary>
    /// A byte-backed enum in which two names share the value 0, so a check against FRIEND_LIST also
    /// matches MY_INVITE.
    /// </summary>
    public enum MessageType : byte
    {
        FRIEND_LIST,
        ADD_FRIEND,
        OTHER_INVITE,
        MY_INVITE = FRIEND_LIST, // the name FriendUnit uses for a row of the friend list
    }

    /// <summary>
    /// Has exactly two members, which OnOrderBtn's modulo 2 relies on. SetData treats any value
    /// other than LEVEL as login-time order.
    /// </summary>
    enum OrderType : byte
    {
        LEVEL,
        LOGINTIME
    }
}
