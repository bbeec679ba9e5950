/*
 * One row of the friend window: SetData fills the name, level and hero icon, and shows the buttons
 * for the given FriendWnd.MessageType. The click handlers then build request packets from the
 * stored record and post them through MainScreenControll.g_Instance. The two SetData overloads
 * store different records: confirmed friends go to m_Friend, which delete, visit and gift read;
 * invitation records go to m_CheckFriend, which accept, reject and cancel read. A handler whose
 * record was never stored does nothing, or returns false. The two deletions first ask for
 * confirmation through CommonAskWnd and send only from its bool callback.
 */
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using System.Collections.Generic;
using UnityEngine;

public class FriendUnit : MonoBehaviour
{ 
    public UILabel m_FriendName  = null;
    public UILabel m_FriendLevel = null;
    public GameObject m_DelBtn        = null;
    public GameObject m_GiftBtn       = null;
    public GameObject m_FightBtn      = null;
    public GameObject m_VisitBtn      = null;
    public GameObject m_YesBtn        = null;
    public GameObject m_NoBtn        = null;
    public GameObject m_DelAddFriendBtn = null;
    public UISprite m_DelBtnIcon   = null;
    public UISprite m_GiftBtnIcon  = null;
    public UISprite m_FightBtnIcon = null;
    public UISprite m_VisitBtnIcon = null;
    public UISprite m_YesBtnIcon = null;
    public UISprite m_NoBtnIcon = null;
    public UISprite m_DelAddFriendBtnIcon = null;
    public UISprite m_FriendHero      = null;

    public delegate void Click(M2C_DB_FRIEND_DATA Mail, FriendUnit NowMail);
    public Click m_ClickFunc          = null;


    /// <summary>
    /// Only one of m_Friend and m_CheckFriend is set, depending on which SetData overload filled
    /// the row.
    /// </summary>
    M2C_DB_FRIEND_DATA m_Friend       = null;
    M2C_DB_CHECKFRIEND_DATA m_CheckFriend = null;
    public UISprite m_NewSprite;
    // Use this for initialization
    void Start()
    {
        // Handlers are bound to the icon sprites' objects, not to the m_...Btn objects that
        // SetData shows and hides.
        UIEventListener.Get(m_DelBtnIcon.gameObject).onClick  = AskForDelFriend;
        UIEventListener.Get(m_GiftBtnIcon.gameObject).onClick = FriendSendGift;
        // The fight icon gets no handler, so clicking it does nothing.
        UIEventListener.Get(m_FightBtnIcon.gameObject).onClick= null;
        UIEventListener.Get(m_VisitBtnIcon.gameObject).onClick = VisitFriendTown;

        UIEventListener.Get(m_YesBtnIcon.gameObject).onClick = OtherAddYes;
        UIEventListener.Get(m_NoBtnIcon.gameObject).onClick = OtherAddNo;

        UIEventListener.Get(m_DelAddFriendBtnIcon.gameObject).onClick = AskForDelAddFriend;
    }

    /// <summary>
    /// Fills the row from an invitation record. A null record leaves the labels and icon untouched,
    /// but the buttons are still switched. A message type other than the three handled leaves
    /// button visibility as it was.
    /// </summary>
    public void SetData(M2C_DB_CHECKFRIEND_DATA Friend, FriendWnd.MessageType m_MessageType)
    {
        if (Friend != null)
        {
            m_CheckFriend = Friend;

            m_FriendName.text    = Friend.InviteName;
            m_FriendLevel.text   = "LV." + Friend.InviteLevel.ToString();

            // The hero atlas comes from a fixed path on every call. The sprite name is the leader
            // hero's pSprite.
            m_FriendHero.atlas = GData.dataLoadManager.LoadHeroAtlas("Data/ICON/merc1/merc1", gameObject);
            m_FriendHero.spriteName = Friend.InviteLeader.HeroData.pSprite.ToString();
            
        }

        // MY_INVITE shows delete, gift, fight and visit. ADD_FRIEND shows only the cancel button.
        // OTHER_INVITE shows only yes and no.
        if (m_MessageType == FriendWnd.MessageType.MY_INVITE)
        {
            m_DelBtn.SetActive(true);
            m_GiftBtn.SetActive(true);
            m_FightBtn.SetActive(true);
            m_VisitBtn.SetActive(true);

            m_YesBtn.SetActive(false);
            m_NoBtn.SetActive(false);

            m_DelAddFriendBtn.SetActive(false);
        }
        else if(m_MessageType == FriendWnd.MessageType.ADD_FRIEND)
        {
            m_DelBtn.SetActive(false);
            m_GiftBtn.SetActive(false);
            m_FightBtn.SetActive(false);
            m_VisitBtn.SetActive(false);

            m_YesBtn.SetActive(false);
            m_NoBtn.SetActive(false);

            m_DelAddFriendBtn.SetActive(true);
        }
        else if (m_MessageType == FriendWnd.MessageType.OTHER_INVITE)
        {
            m_DelBtn.SetActive(false);
            m_GiftBtn.SetActive(false);
            m_FightBtn.SetActive(false);
            m_VisitBtn.SetActive(false);

            m_YesBtn.SetActive(true);
            m_NoBtn.SetActive(true);

            m_DelAddFriendBtn.SetActive(false);
        }
    }
    /// <summary>
    /// Fills the row from a friend record, with the same button sets as the invitation overload. In
    /// addition, the gift click is enabled or disabled according to today's send time.
    /// </summary>
    public void SetData(M2C_DB_FRIEND_DATA Friend, FriendWnd.MessageType m_MessageType)
    {
        if (Friend != null)
        {
            m_Friend = Friend;

            m_FriendName.text    = Friend.pFriendName;
            m_FriendLevel.text   = "LV." + Friend.iLevel.ToString();

            m_FriendHero.atlas = GData.dataLoadManager.LoadHeroAtlas("Data/ICON/merc1/merc1", gameObject);
            m_FriendHero.spriteName = Friend.Leader.HeroData.pSprite.ToString();

            // When PlayerParams reports the friend as new, the row shows m_NewSprite and records
            // the friend's lUniqueID under the "Friend" key.
            if (GData.PlayerParams.IsNewFriend(Friend))
            {    
                m_NewSprite.SetActive(true);
                GData.PlayerParams.SetTempData("Friend", Friend.lUniqueID.ToString());
            }
        }

        if (m_MessageType == FriendWnd.MessageType.MY_INVITE)
        {
            m_DelBtn.SetActive(true);
            m_GiftBtn.SetActive(true);
            m_FightBtn.SetActive(true);
            m_VisitBtn.SetActive(true);

            // A zero Ticks value means no send time was recorded, so the gift stays clickable.
            // Otherwise only the calendar dates are compared: a send at 09:00 on the current
            // server date clears the handler, while a send on the previous date rebinds it. The
            // handler is reassigned on every call, so a reused row gets the right state.
            if (Friend.lUserSendTime.Ticks != 0 &&
                Friend.lUserSendTime.Date == GData.ServerTime.Date)
            {
                // 今日已赠送
                UIEventListener.Get(m_GiftBtnIcon.gameObject).onClick = null;
            }
            else
            {
                UIEventListener.Get(m_GiftBtnIcon.gameObject).onClick = FriendSendGift;
            }
            
            m_YesBtn.SetActive(false);
            m_NoBtn.SetActive(false);

            m_DelAddFriendBtn.SetActive(false);
        }
        else if (m_MessageType == FriendWnd.MessageType.ADD_FRIEND)
        {
            m_DelBtn.SetActive(false);
            m_GiftBtn.SetActive(false);
            m_FightBtn.SetActive(false);
            m_VisitBtn.SetActive(false);

            m_YesBtn.SetActive(false);
            m_NoBtn.SetActive(false);

            m_DelAddFriendBtn.SetActive(true);
        }
        else if (m_MessageType == FriendWnd.MessageType.OTHER_INVITE)
        {
            m_DelBtn.SetActive(false);
            m_GiftBtn.SetActive(false);
            m_FightBtn.SetActive(false);
            m_VisitBtn.SetActive(false);

            m_YesBtn.SetActive(true);
            m_NoBtn.SetActive(true);

            m_DelAddFriendBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Opens a yes/no window using string-table entries 1011 and 21, with DelFriend as the
    /// callback.
    /// </summary>
    void AskForDelFriend(GameObject go)
    {
        CommonAskWnd.CreateCommonYesNoWnd(
            _GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
            _GAMEDATA_<uint, _STRINGDATA_>.GetData(21).pString,
            DelFriend,
            null,
            true);
    }
    /// <summary>
    /// Sends the delete request with the player's m_pInviteId as the user and the stored friend's
    /// ID. The packet is skipped when both IDs are equal. It still returns true whenever a friend
    /// record exists, and false only when none is stored.
    /// </summary>
    bool DelFriend()
    {
        if (m_Friend != null)
        {
            C2M_DelFriend DelFriendPacket = new C2M_DelFriend();

            DelFriendPacket.pUserID = GData.PlayerParams.m_pInviteId;
            DelFriendPacket.pFriendID = m_Friend.pFriendID;

            if (DelFriendPacket.pUserID != DelFriendPacket.pFriendID)
            {
                MainScreenControll.g_Instance.PostPacket(DelFriendPacket);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Same confirmation flow as deleting a friend, but with string entry 32 and DelAddFriend as
    /// the callback.
    /// </summary>
    void AskForDelAddFriend(GameObject go)
    {
        CommonAskWnd.CreateCommonYesNoWnd(
            _GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString,
            _GAMEDATA_<uint, _STRINGDATA_>.GetData(32).pString,
            DelAddFriend,
            null,
            true);
    }
    /// <summary>
    /// Cancels an invitation: the invitee ID is sent as the user and the inviter ID as the friend.
    /// It is skipped when they match, and returns the same way as DelFriend.
    /// </summary>
    bool DelAddFriend()
    {
        if (m_CheckFriend != null)
        {
            C2M_DelAddFriend DelAddFriendPacket = new C2M_DelAddFriend();

            DelAddFriendPacket.pUserID = m_CheckFriend.InviteeID;
            DelAddFriendPacket.pFriendID = m_CheckFriend.InviteID;

            if (DelAddFriendPacket.pUserID != DelAddFriendPacket.pFriendID)
            {
                MainScreenControll.g_Instance.PostPacket(DelAddFriendPacket);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Accepts an invitation: the invitee is the user, named by the player's own m_pName, and the
    /// inviter is the friend. IsAgree is set to true.
    /// </summary>
    void OtherAddYes(GameObject go)
    {
        if (m_CheckFriend != null)
        {
            C2M_CheckAdd CheckAdd = new C2M_CheckAdd();


            CheckAdd.UserID   = m_CheckFriend.InviteeID;
            CheckAdd.UserName = GData.PlayerParams.m_pName;
            CheckAdd.FriendID = m_CheckFriend.InviteID;
            CheckAdd.FriendName = m_CheckFriend.InviteName;
            CheckAdd.IsAgree = true;

            MainScreenControll.g_Instance.PostPacket(CheckAdd);
        }
    }
    /// <summary>
    /// Rejects an invitation. The IDs are the reverse of DelAddFriend: the inviter is the user and
    /// the invitee is the friend. Nothing is sent when they are equal.
    /// </summary>
    void OtherAddNo(GameObject go)
    {
        if (m_CheckFriend != null)
        {
            C2M_DelOtherAdd DelOtherAddPacket = new C2M_DelOtherAdd();

            DelOtherAddPacket.pUserID = m_CheckFriend.InviteID;
            DelOtherAddPacket.pFriendID = m_CheckFriend.InviteeID;

            if (DelOtherAddPacket.pUserID == DelOtherAddPacket.pFriendID)
            {
                return;
            }

            MainScreenControll.g_Instance.PostPacket(DelOtherAddPacket);
        }
    }

    /// <summary>
    /// Requests a visit to the stored friend's town. It returns without sending when the friend ID
    /// equals the player's own m_pInviteId.
    /// </summary>
    void VisitFriendTown(GameObject go)
    {
        if (m_Friend != null)
        {
            C2M_VisitFriendTown VisitFriendTownPacket = new C2M_VisitFriendTown();

            VisitFriendTownPacket.pFriendID = m_Friend.pFriendID;

            if (GData.PlayerParams.m_pInviteId == VisitFriendTownPacket.pFriendID)
            {
                return;
            }

            MainScreenControll.g_Instance.PostPacket(VisitFriendTownPacket);
        }
    }

    /// <summary>
    /// The gift packet field takes an array of friend records, so the stored friend is wrapped in a
    /// one-element list. The list is built before the null check, but the packet is only created
    /// when m_Friend is set.
    /// </summary>
    void FriendSendGift(GameObject go)
    {
        List<M2C_DB_FRIEND_DATA>  Friend = new List<M2C_DB_FRIEND_DATA>();
        Friend.Add(m_Friend);


        if (m_Friend != null)
        {
            C2M_FriendSendGift FriendSendGiftPacket = new C2M_FriendSendGift();

            FriendSendGiftPacket.FriendSSendGift = Friend.ToArray();

            if (FriendSendGiftPacket.FriendSSendGift.Length == 0)
            {
                return;
            }

            MainScreenControll.g_Instance.PostPacket(FriendSendGiftPacket);
        }

    }
}
