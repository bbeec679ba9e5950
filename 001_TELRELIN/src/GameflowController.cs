/*
 * Connects the client to a map server, logs in, and turns each server reply into changes to the
 * shared player state in GData.PlayerParams and to whichever windows are open. Awake adds the
 * NetworkController. Start loads the main screen hidden and starts the connect coroutine, which
 * installs HandleProtocol as the receive callback and sends the login. Outgoing requests go
 * through PostPacket, which opens a loading overlay; HandleProtocol closes it on the next reply
 * and dispatches to one handler per message. Most handlers store data first and then refresh
 * window singletons reached through their g_Instance fields, and only when those are non-null. A
 * failed login or a confirmed disconnect hands control to a new LoginflowController and destroys
 * this object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using TELRELIN.Data;
using TELRELIN.GameData;

/// <summary>
/// One instance drives the map-server session; windows reach it through g_Instance and send
/// requests through the PostPacket delegate set on the main screen.
/// </summary>
public class GameflowController : MonoBehaviour
{
  /// <summary>
  /// Assigned in Start rather than Awake, so code running during any Awake still sees the previous
  /// value or null.
  /// </summary>
  public static GameflowController g_Instance;
  /// <summary>
  /// Set by ShowMainScreen. Many handlers below dereference it without a check, so it must be
  /// loaded before the first reply arrives.
  /// </summary>
  public MainScreenControll m_MainScreenControll;

  /// <summary>
  /// Added in Awake and used for connecting, sending, closing, and the receive and disconnect
  /// callbacks.
  /// </summary>
  private NetworkController m_networkControll;
  /// <summary>
  /// The map server IP and port are read once by the connect coroutine. ChangeMapServer connects to
  /// an address taken from a message and does not update these fields.
  /// </summary>
  public string m_MapServerIP;
  public ushort m_MapServerPort;

  /// <summary>
  /// This is the key under which the month-login award record is kept in m_AwardRecords. The same
  /// dictionary also holds entries keyed by AwardFinType values cast to byte, so this key must not
  /// equal one of those.
  /// </summary>
  private const byte AWARD_RECORD_MONTHLOGIN = 101;

  /// <summary>
  /// The NetworkController is added in Awake so it exists before Start launches the connect
  /// coroutine that uses it.
  /// </summary>
  void Awake()
  {
    m_networkControll = this.gameObject.AddComponent<NetworkController>();
  }

  void Start()
  {
    g_Instance = this;

    // The main screen is loaded and given the PostPacket delegate first, then hidden, so windows
    // can be built under it before the session is ready.
    ShowMainScreen();
    m_MainScreenControll.gameObject.SetActive( false );

    // Start does not wait for the connection. The coroutine runs over later frames, and replies
    // can only arrive after it installs HandleProtocol.
    StartCoroutine( ConnectToMapServerAndC2MMapLogin() );
  }

  void Update()
  {
  }

  void OnDestroy()
  {
    // The main screen is parented to GData.m_MainPanel, not to this object, so destroying this
    // controller would leave it behind. It is therefore closed and destroyed explicitly.
    if( m_MainScreenControll != null )
    {
      m_MainScreenControll.CloseAllWnd();
      Destroy( m_MainScreenControll.gameObject );
    }
  }

  /// <summary>
  /// Loads the main screen UI. When either GData.m_MainPanel or the loaded screen is null, nothing
  /// is reparented and the PostPacket delegate is not set, so windows on that screen cannot send.
  /// </summary>
  public void ShowMainScreen()
  {
    m_MainScreenControll = GData.dataLoadManager.LoadUI<MainScreenControll>( "THSGUIEx/MainScreen/MainScreen", true );
    if( GData.m_MainPanel != null && m_MainScreenControll != null )
    {
      m_MainScreenControll.transform.parent = GData.m_MainPanel.transform;
      m_MainScreenControll.OnPostPacketDelegate = PostPacket;
    }
  }

  /// <summary>
  /// Sequence: open the overlay, wait for a connection with a 10-second timeout, start the main
  /// screen's protocol wait, stop on failure, install the receive and disconnect callbacks, then
  /// send C2M_MapLogin.
  /// </summary>
  public IEnumerator ConnectToMapServerAndC2MMapLogin()
  {
    // This overlay stays up until HandleProtocol receives the first reply, normally the
    // M2C_MapLogin response.
    NowLoading.CreateNowLoading( 10.0f, this );
    yield return StartCoroutine( m_networkControll.connectByIPandPortWithTimeout( m_MapServerIP, m_MapServerPort, 10 ) );

    // WaitProtocols is started before the connect status is checked, so it also runs when the
    // connection failed.
    if( m_MainScreenControll != null )
    {
      StartCoroutine( m_MainScreenControll.WaitProtocols() );
    }
    else
    {
      Debug.LogError( "m_MainScreenControll is null !" );
    }
 
    // Both FailedConnect and DisConnected end the coroutine silently. No callbacks are installed
    // and no login is sent in that case.
    if( m_networkControll.connectStatus == NetworkController.ConnectStatus.FailedConnect ||
       m_networkControll.connectStatus == NetworkController.ConnectStatus.DisConnected )
    {
      yield break; //fail
    }

    // Every incoming message from this connection goes through HandleProtocol from here on.
    // ChangeMapServer reuses the same NetworkController, so this callback stays in place after a
    // server change.
    m_networkControll.OnReceiveProtocol = HandleProtocol;

    // The disconnect window passes the same callback for both buttons, so either choice resets the
    // player data and returns to the login flow.
    m_networkControll.OnHandleDisconnect = () => 
      {
        CommonAskWnd.CreateCommonAskWnd( string.Empty, _STRINGDATA_.GetString( 201u ), OnClickOKAndCancelWhenDisconnect, OnClickOKAndCancelWhenDisconnect );
      };

    // The login is sent with SendProtocol rather than PostPacket because the overlay from the
    // start of this coroutine is still open. A second overlay would be redundant.
    C2M_MapLogin send = new C2M_MapLogin();
    send.login_id = GData.PlayerParams.m_lLoginID;
    send.account = GData.g_pAccount;
    send.invite_id = GData.PlayerParams.m_pInviteId;
    send.verify = GData.PlayerParams.m_pVerify;
    m_networkControll.SendProtocol( send );
  }

  /// <summary>
  /// Every request sent this way opens a 10-second loading overlay. HandleProtocol closes it on
  /// whatever reply comes next, not on the matching one. For example, after the map login succeeds,
  /// two requests are posted and the first reply of either kind removes the overlay.
  /// </summary>
  public void PostPacket( ProtocolBase prtcl )
  {
    NowLoading.CreateNowLoading( 10.0f, this );
    m_networkControll.SendProtocol( prtcl );
  }

  /// <summary>
  /// Routes each map-server message to its handler, named after the message (three are named
  /// differently: M2C_ResponseMapLogin, M2C_ReconnectReceived, M2C_ReloadReceived). Every reply
  /// closes the loading overlay that PostPacket opened. Messages without a handler are ignored.
  /// </summary>
  private void HandleProtocol( ProtocolBase ptl )
  {
    NowLoading.DestroyNowLoading();

    switch( ptl.ID )
    {
      case ProtocolID.M2C_SelfData: M2C_SelfData( ( M2C_SelfData )ptl ); break;
      case ProtocolID.M2C_PlayerMail: M2C_PlayerMail( ( M2C_PlayerMail )ptl ); break;
      case ProtocolID.M2C_ReadMail: M2C_ReadMail( ( M2C_ReadMail )ptl ); break;
      case ProtocolID.M2C_GetMineralWarData: M2C_GetMineralWarData( ( M2C_GetMineralWarData )ptl ); break;
      case ProtocolID.M2C_GetMineralWarRankDatas: M2C_GetMineralWarRankDatas( ( M2C_GetMineralWarRankDatas )ptl ); break;
      case ProtocolID.M2C_MineralWarResult: M2C_MineralWarResult( ( M2C_MineralWarResult )ptl ); break;
      case ProtocolID.M2C_ReadMailList: M2C_ReadMailList( ( M2C_ReadMailList )ptl ); break;
      case ProtocolID.M2C_MapLogin: M2C_ResponseMapLogin( ( M2C_MapLogin )ptl ); break;
      case ProtocolID.M2C_Resources: M2C_Resources( ( M2C_Resources )ptl ); break;
      case ProtocolID.M2C_UpdateLastUseParty: M2C_UpdateLastUseParty( ( M2C_UpdateLastUseParty )ptl ); break;
      case ProtocolID.M2C_Note: M2C_Note( ( M2C_Note )ptl ); break;
      case ProtocolID.M2C_IabNote: M2C_IabNote( ( M2C_IabNote )ptl ); break;
      case ProtocolID.M2C_Heros: M2C_Heros( ( M2C_Heros )ptl ); break;
      case ProtocolID.M2C_Equips: M2C_Equips( ( M2C_Equips )ptl ); break;
      case ProtocolID.M2C_Items: M2C_Items( ( M2C_Items )ptl ); break;
      case ProtocolID.M2C_Maps: M2C_Maps( ( M2C_Maps )ptl ); break;
      case ProtocolID.M2C_UpdateMap: M2C_UpdateMap( ( M2C_UpdateMap )ptl ); break;
      case ProtocolID.M2C_GetRoomObj: M2C_GetRoomObj( ( M2C_GetRoomObj )ptl ); break;
      case ProtocolID.M2C_GetRoomObjByID: M2C_GetRoomObjByID( ( M2C_GetRoomObjByID )ptl ); break;
      case ProtocolID.M2C_JoinBattle: M2C_JoinBattle( ( M2C_JoinBattle )ptl ); break;
      case ProtocolID.M2C_ExploreCmd: M2C_ExploreCmd( ( M2C_ExploreCmd )ptl ); break;
      case ProtocolID.M2C_UpdateExploreData: M2C_UpdateExploreData( ( M2C_UpdateExploreData )ptl ); break;
      case ProtocolID.M2C_ExploreFinish: M2C_ExploreFinish( ( M2C_ExploreFinish )ptl ); break;
      case ProtocolID.M2C_TutorialSaveBuildData: M2C_TutorialSaveBuildData( ( M2C_TutorialSaveBuildData )ptl ); break;
      case ProtocolID.M2C_SaveBuildData: M2C_SaveBuildData( ( M2C_SaveBuildData )ptl ); break;
      case ProtocolID.M2C_SaveBuildFail: M2C_SaveBuildFail( ( M2C_SaveBuildFail )ptl ); break;
      case ProtocolID.M2C_UpgradeBuildData: M2C_UpgradeBuildData( ( M2C_UpgradeBuildData )ptl ); break;
      case ProtocolID.M2C_DeleteBuildData: M2C_DeleteBuildData( ( M2C_DeleteBuildData )ptl ); break;
      case ProtocolID.M2C_LoadBuildData: M2C_LoadBuildData( ( M2C_LoadBuildData )ptl ); break;
      case ProtocolID.M2C_UpdateBuild: M2C_UpdateBuild( ( M2C_UpdateBuild )ptl ); break;
      case ProtocolID.M2C_TutorialLvUpHero: M2C_TutorialLvUpHero( ( M2C_TutorialLvUpHero )ptl ); break;
      case ProtocolID.M2C_UpdateGYM: M2C_UpdateGYM( ( M2C_UpdateGYM )ptl ); break;
      case ProtocolID.M2C_UpdateTech: M2C_UpdateTech( ( M2C_UpdateTech )ptl ); break;
      case ProtocolID.M2C_UpdateEventBook: M2C_UpdateEventBook( ( M2C_UpdateEventBook )ptl ); break;
      case ProtocolID.M2C_UpdateCollectEquip: M2C_UpdateCollectEquip( ( M2C_UpdateCollectEquip )ptl ); break;
      case ProtocolID.M2C_UpdateIabLimit: M2C_UpdateIabLimit( ( M2C_UpdateIabLimit )ptl ); break;
      case ProtocolID.M2C_TechReset: M2C_TechReset( ( M2C_TechReset )ptl ); break;
      case ProtocolID.M2C_BreakEquip: M2C_BreakEquip( ( M2C_BreakEquip )ptl ); break;
      case ProtocolID.M2C_FinishGYM: M2C_FinishGYM( ( M2C_FinishGYM )ptl ); break;
      case ProtocolID.M2C_LoadHeroData: M2C_LoadHeroData( ( M2C_LoadHeroData )ptl ); break;
      case ProtocolID.M2C_SendChat: M2C_SendChat( ( M2C_SendChat )ptl ); break;
      case ProtocolID.M2C_ShowChat: M2C_ShowChat( ( M2C_ShowChat )ptl ); break;
      case ProtocolID.M2C_GetOtherChatDetailData: M2C_GetOtherChatDetailData( ( M2C_GetOtherChatDetailData )ptl ); break;
      case ProtocolID.M2C_SetIntroMessage: M2C_SetIntroMessage( ( M2C_SetIntroMessage )ptl ); break;
      case ProtocolID.M2C_CreateBattle: M2C_CreateBattle( ( M2C_CreateBattle )ptl ); break;
      case ProtocolID.M2C_BattleStart: M2C_BattleStart( ( M2C_BattleStart )ptl ); break;
      case ProtocolID.M2C_JoinBattleStart: M2C_JoinBattleStart( ( M2C_JoinBattleStart )ptl ); break;
      case ProtocolID.M2C_BattleAction: M2C_BattleAction( ( M2C_BattleAction )ptl ); break;
      case ProtocolID.M2C_BattleEnd: M2C_BattleEnd( ( M2C_BattleEnd )ptl ); break;
      case ProtocolID.M2C_BattleResult: M2C_BattleResult( ( M2C_BattleResult )ptl ); break;
      case ProtocolID.M2C_BattleFinish: M2C_BattleFinish( ( M2C_BattleFinish )ptl ); break;
      case ProtocolID.M2C_ModifyFlag: M2C_ModifyFlag( ( M2C_ModifyFlag )ptl ); break;
      case ProtocolID.M2C_UpdatePoint: M2C_UpdatePoint( ( M2C_UpdatePoint )ptl ); break;
      case ProtocolID.M2C_Government: M2C_Government( ( M2C_Government )ptl ); break;
      case ProtocolID.M2C_ReloadBase: M2C_ReloadBase( ( M2C_ReloadBase )ptl ); break;
      case ProtocolID.M2C_FriendIDSearch: M2C_FriendIDSearch( ( M2C_FriendIDSearch )ptl ); break;
      case ProtocolID.M2C_FriendSendGift: M2C_FriendSendGift( ( M2C_FriendSendGift )ptl ); break;
      case ProtocolID.M2C_Reconnect: M2C_ReconnectReceived( ( M2C_Reconnect )ptl ); break;
      case ProtocolID.M2C_Reload: M2C_ReloadReceived( ( M2C_Reload )ptl ); break;
      case ProtocolID.M2C_AddFriendApply: M2C_AddFriendApply( ( M2C_AddFriendApply )ptl ); break;
      case ProtocolID.M2C_GetCheckFriend: M2C_GetCheckFriend( ( M2C_GetCheckFriend )ptl ); break;
      case ProtocolID.M2C_CheckAdd: M2C_CheckAdd( ( M2C_CheckAdd )ptl ); break;
      case ProtocolID.M2C_GetFriend: M2C_GetFriend( ( M2C_GetFriend )ptl ); break;
      case ProtocolID.M2C_DelFriend: M2C_DelFriend( ( M2C_DelFriend )ptl ); break;
      case ProtocolID.M2C_DelOtherAdd: M2C_DelOtherAdd( ( M2C_DelOtherAdd )ptl ); break;
      case ProtocolID.M2C_DelAddFriend: M2C_DelAddFriend( ( M2C_DelAddFriend )ptl ); break;
      case ProtocolID.M2C_UpdateFriendData: M2C_UpdateFriendData( ( M2C_UpdateFriendData )ptl ); break;
      case ProtocolID.M2C_GetDrawInfo: M2C_GetDrawInfo( ( M2C_GetDrawInfo )ptl ); break;
      case ProtocolID.M2C_GetDrawEquipInfo: M2C_GetDrawEquipInfo( ( M2C_GetDrawEquipInfo )ptl ); break;
      case ProtocolID.M2C_DrawCard: M2C_DrawCard( ( M2C_DrawCard )ptl ); break;
      case ProtocolID.M2C_DrawEquip: M2C_DrawEquip( ( M2C_DrawEquip )ptl ); break;
      case ProtocolID.M2C_EnergyResume: M2C_EnergyResume( ( M2C_EnergyResume )ptl ); break;
      case ProtocolID.M2C_BattleReborn: M2C_BattleReborn( ( M2C_BattleReborn )ptl ); break;
      case ProtocolID.M2C_HeroExpand: M2C_HeroExpand( ( M2C_HeroExpand )ptl ); break;
      case ProtocolID.M2C_EquipExpand: M2C_EquipExpand( ( M2C_EquipExpand )ptl ); break;
      case ProtocolID.M2C_ItemExpand: M2C_ItemExpand( ( M2C_ItemExpand )ptl ); break;
      case ProtocolID.M2C_FriendExpand: M2C_FriendExpand( ( M2C_FriendExpand )ptl ); break;
      case ProtocolID.M2C_SellHeros: M2C_SellHeros( ( M2C_SellHeros )ptl ); break;
      case ProtocolID.M2C_SendGiftItem: M2C_SendGiftItem( ( M2C_SendGiftItem )ptl ); break;
      case ProtocolID.M2C_UpdateTownData: M2C_UpdateTownData( ( M2C_UpdateTownData )ptl ); break;
      case ProtocolID.M2C_SetTownTreasure: M2C_SetTownTreasure( ( M2C_SetTownTreasure )ptl ); break;
      case ProtocolID.M2C_GetTownTreasure: M2C_GetTownTreasure( ( M2C_GetTownTreasure )ptl ); break;
      case ProtocolID.M2C_SetTowerData: M2C_SetTowerData( ( M2C_SetTowerData )ptl ); break;
      case ProtocolID.M2C_SetAssociationData: M2C_SetAssociationData( ( M2C_SetAssociationData )ptl ); break;
      case ProtocolID.M2C_ExchangeCommodity: M2C_ExchangeCommodity( ( M2C_ExchangeCommodity )ptl ); break;
      case ProtocolID.M2C_HeroAddFeel: M2C_HeroAddFeel( ( M2C_HeroAddFeel )ptl ); break;
      case ProtocolID.M2C_SellItem: M2C_SellItem( ( M2C_SellItem )ptl ); break;
      case ProtocolID.M2C_SendOpenBox: M2C_SendOpenBox( ( M2C_SendOpenBox )ptl ); break;
      case ProtocolID.M2C_UseFragmentItem: M2C_UseFragmentItem( ( M2C_UseFragmentItem )ptl ); break;
      // These handlers take ProtocolBase, so the message is passed without a cast. The same
      // applies to the shop, money, daily award, rank and birth-date cases below.
      case ProtocolID.M2C_UseItem: M2C_UseItem( ptl ); break;
      case ProtocolID.M2C_HeroUpByItem: M2C_HeroUpByItem( ptl ); break;
      case ProtocolID.M2C_CombineHero: M2C_CombineHero( ( M2C_CombineHero )ptl ); break;
      case ProtocolID.M2C_RankUpHero: M2C_RankUpHero( ( M2C_RankUpHero )ptl ); break;
      case ProtocolID.M2C_TeamHero: M2C_TeamHero( ( M2C_TeamHero )ptl ); break;
      case ProtocolID.M2C_AtouTeamHero: M2C_AtouTeamHero( ( M2C_AtouTeamHero )ptl ); break;
      case ProtocolID.M2C_UPdateFriendNumber: M2C_UPdateFriendNumber( ( M2C_UPdateFriendNumber )ptl ); break;
      case ProtocolID.M2C_GetAward: M2C_GetAward( ( M2C_GetAward )ptl ); break;
      case ProtocolID.M2C_ChangeChatPic: M2C_ChangeChatPic( ( M2C_ChangeChatPic )ptl ); break;
      case ProtocolID.M2C_VisitFriendTown: M2C_VisitFriendTown( ( M2C_VisitFriendTown )ptl ); break;
      case ProtocolID.M2C_SaveEventBook: M2C_SaveEventBook( ( M2C_SaveEventBook )ptl ); break;
      case ProtocolID.M2C_SaveAward: M2C_SaveAward( ( M2C_SaveAward )ptl ); break;
      case ProtocolID.M2C_GetActivity: M2C_GetActivity( ( M2C_GetActivity )ptl ); break;
      case ProtocolID.M2C_PointRecord: M2C_PointRecord( ( M2C_PointRecord )ptl ); break;
      case ProtocolID.M2C_LockHero: M2C_LockHero( ( M2C_LockHero )ptl ); break;
      case ProtocolID.M2C_InAppBilling: M2C_InAppBilling( ( M2C_InAppBilling )ptl ); break;
      case ProtocolID.M2C_UpdateMessage: M2C_UpdateMessage( ( M2C_UpdateMessage )ptl ); break;
      case ProtocolID.M2C_AccountLock: M2C_AccountLock( ( M2C_AccountLock )ptl ); break;
      case ProtocolID.M2C_GetVItemForCardNo: M2C_GetVItemForCardNo( ( M2C_GetVItemForCardNo )ptl ); break;
      case ProtocolID.M2C_UpdateAdventurerBook: M2C_UpdateAdventurerBook( ( M2C_UpdateAdventurerBook )ptl ); break;
      case ProtocolID.M2C_SetIabLimit: M2C_SetIabLimit( ( M2C_SetIabLimit )ptl ); break;
      case ProtocolID.M2C_GettAdventurerBookBonus: M2C_GettAdventurerBookBonus( ( M2C_GettAdventurerBookBonus )ptl ); break;
      case ProtocolID.M2C_GetGuildData: M2C_GetGuildData( ( M2C_GetGuildData )ptl ); break;
      case ProtocolID.M2C_CreateGuild: M2C_CreateGuild( ( M2C_CreateGuild )ptl ); break;
      case ProtocolID.M2C_SearchGuilds: M2C_SearchGuilds( ( M2C_SearchGuilds )ptl ); break;
      case ProtocolID.M2C_GuildApply: M2C_GuildApply( ( M2C_GuildApply )ptl ); break;
      case ProtocolID.M2C_CancelGuildApply: M2C_CancelGuildApply( ( M2C_CancelGuildApply )ptl ); break;
      case ProtocolID.M2C_GuildApplyCheck: M2C_GuildApplyCheck( ( M2C_GuildApplyCheck )ptl ); break;
      case ProtocolID.M2C_LeaveTheGuild: M2C_LeaveTheGuild( ( M2C_LeaveTheGuild )ptl ); break;
      case ProtocolID.M2C_ExpelGuildMember: M2C_ExpelGuildMember( ( M2C_ExpelGuildMember )ptl ); break;
      case ProtocolID.M2C_ReplaceGuildMaster: M2C_ReplaceGuildMaster( ( M2C_ReplaceGuildMaster )ptl ); break;
      case ProtocolID.M2C_ExploreResume: M2C_ExploreResume( ( M2C_ExploreResume )ptl ); break;
      case ProtocolID.M2C_LockFriend: M2C_LockFriend( ( M2C_LockFriend )ptl ); break;
      case ProtocolID.M2C_DelMail: M2C_DelMail( ( M2C_DelMail )ptl ); break;
      case ProtocolID.M2C_SendMail: M2C_SendMail( ( M2C_SendMail )ptl ); break;
      case ProtocolID.M2C_GetMailAward: M2C_GetMailAward( ( M2C_GetMailAward )ptl ); break;
      case ProtocolID.M2C_GetListMailAward: M2C_GetListMailAward( ( M2C_GetListMailAward )ptl ); break;
      case ProtocolID.M2C_UpdateAwardRecord: M2C_UpdateAwardRecord( ( M2C_UpdateAwardRecord )ptl ); break;
      case ProtocolID.M2C_FinishTutorial: M2C_FinishTutorial( ( M2C_FinishTutorial )ptl ); break;
      case ProtocolID.M2C_HeroExplore: M2C_HeroExplore( ( M2C_HeroExplore )ptl ); break;
      case ProtocolID.M2C_GetExploreResult: M2C_GetExploreResult( ( M2C_GetExploreResult )ptl ); break;
      case ProtocolID.M2C_GetExploreTreasure: M2C_GetExploreTreasure( ( M2C_GetExploreTreasure )ptl ); break;
      case ProtocolID.M2C_FastGet: M2C_FastGet( ( M2C_FastGet )ptl ); break;
      case ProtocolID.M2C_ProduceContinueCode: M2C_ProduceContinueCode( ( M2C_ProduceContinueCode )ptl ); break;
      case ProtocolID.M2C_MKCheck: M2C_MKCheck( ( M2C_MKCheck )ptl ); break;
      case ProtocolID.M2C_SendEnergy: M2C_SendEnergy( ( M2C_SendEnergy )ptl ); break;
      case ProtocolID.M2C_ReciveEnergy: M2C_ReciveEnergy( ( M2C_ReciveEnergy )ptl ); break;
      case ProtocolID.M2C_MONTHLOGIN: M2C_MONTHLOGIN( ( M2C_MONTHLOGIN )ptl ); break;
      case ProtocolID.M2C_GetItemShop: M2C_GetItemShop( ptl ); break;
      case ProtocolID.M2C_BuyItemShop: M2C_BuyItemShop( ptl ); break;
      case ProtocolID.M2C_BuyMoney: M2C_BuyMoney( ptl ); break;
      case ProtocolID.M2C_GetDailyActivityAward: M2C_GetDailyActivityAward( ptl ); break;
      case ProtocolID.M2C_UpdataDailyActivity: M2C_UpdataDailyActivity( ( M2C_UpdataDailyActivity )ptl ); break;
      case ProtocolID.M2C_GetRank: M2C_GetRank( ptl ); break;
      case ProtocolID.M2C_UpdateBirthDate: M2C_UpdateBirthDate( ptl ); break;
      case ProtocolID.M2C_EquipMerge: M2C_EquipMerge( ( M2C_EquipMerge )ptl ); break;
      case ProtocolID.M2C_EquipLock: M2C_EquipLock( ( M2C_EquipLock )ptl ); break;
      case ProtocolID.M2C_RankUpEquip: M2C_RankUpEquip( ( M2C_RankUpEquip )ptl ); break;
      case ProtocolID.M2C_SellEquipS: M2C_SellEquipS( ( M2C_SellEquipS )ptl ); break;
      case ProtocolID.M2C_EquipUpdateElement: M2C_EquipUpdateElement( ( M2C_EquipUpdateElement )ptl ); break;
      case ProtocolID.M2C_EquipExceed: M2C_EquipExceed( ( M2C_EquipExceed )ptl ); break;
      case ProtocolID.M2C_HeroEquip: M2C_HeroEquip( ( M2C_HeroEquip )ptl ); break;
      case ProtocolID.M2C_HeroLevelLimitUp: M2C_HeroLevelLimitUp( ( M2C_HeroLevelLimitUp )ptl ); break;
      case ProtocolID.M2C_SendTutorFlag: M2C_SendTutorFlag( ( M2C_SendTutorFlag )ptl ); break;
      case ProtocolID.M2C_GetWorldBossRank: M2C_GetWorldBossRank( ( M2C_GetWorldBossRank )ptl ); break;
      case ProtocolID.M2C_GetActivityWorldBossRank: M2C_GetActivityWorldBossRank( ( M2C_GetActivityWorldBossRank )ptl ); break;
      case ProtocolID.M2C_UpdateWorldBoss: M2C_UpdateWorldBoss( ( M2C_UpdateWorldBoss )ptl ); break;
      case ProtocolID.M2C_UpdateActivityWorldBoss: M2C_UpdateActivityWorldBoss( ( M2C_UpdateActivityWorldBoss )ptl ); break;
      case ProtocolID.M2C_TriggerEncounterBattle: M2C_TriggerEncounterBattle( ( M2C_TriggerEncounterBattle )ptl ); break;
      case ProtocolID.M2C_UpdateEncounterBoss: M2C_UpdateEncounterBoss( ( M2C_UpdateEncounterBoss )ptl ); break;
      case ProtocolID.M2C_CheckOpenEncounterBattleItem: M2C_CheckOpenEncounterBattleItem( ( M2C_CheckOpenEncounterBattleItem )ptl ); break;
      case ProtocolID.M2C_GetEncounterBattleAward: M2C_GetEncounterBattleAward( ( M2C_GetEncounterBattleAward )ptl ); break;
      case ProtocolID.M2C_GetPVPRank: M2C_GetPVPRank( ( M2C_GetPVPRank )ptl ); break;
      case ProtocolID.M2C_StartPVPFight: M2C_StartPVPFight( ( M2C_StartPVPFight )ptl ); break;
      case ProtocolID.M2C_PVPFightResult: M2C_PVPFightResult( ( M2C_PVPFightResult )ptl ); break;
      case ProtocolID.M2C_LookPVPRankHero: M2C_LookPVPRankHero( ( M2C_LookPVPRankHero )ptl ); break;
      case ProtocolID.M2C_ClosePVPRoom: M2C_ClosePVPRoom( ( M2C_ClosePVPRoom )ptl ); break;
      case ProtocolID.M2C_GetPayOrderNoResult: M2C_GetPayOrderNoResult( ( M2C_GetPayOrderNoResult )ptl ); break;
      default: break;
    }
  }

  /// <summary>
  /// Stores the self data before refreshing the town resource bar and the main screen, so both read
  /// the new values. It then sets the self arrival flag. It is one of nine arrival flags set in
  /// this class; the others are hero, equip, item, explore, build, friend, town and activity.
  /// </summary>
  public void M2C_SelfData( M2C_SelfData recvparam )
  {
    GData.PlayerParams.LoadSelfData( recvparam );

    if( TownWnd.g_Instance != null )
    {
      TownWnd.g_Instance.UpdateResourceUI();
    }

    m_MainScreenControll.LoadSelfData();
    m_MainScreenControll.isSelfProtocolHasArrived = true;
  }

  /// <summary>
  /// Hands the mail list straight to PlayerParams; no window is refreshed here.
  /// </summary>
  public void M2C_PlayerMail( M2C_PlayerMail recvparam ) 
  {
    GData.PlayerParams.LoadMail( recvparam.playerMailDBData );
  }

  /// <summary>
  /// Marks a mail as read only when its lUniqueID is already stored; an unknown ID changes nothing.
  /// It then refreshes the mail count if the main page is the current window, and the mail window
  /// if one is open.
  /// </summary>
  public void M2C_ReadMail( M2C_ReadMail recvparam ) 
  {
    M2C_DB_MAIL_DATA mailData = null;
    if( GData.PlayerParams.m_Mails.TryGetValue( recvparam.lUniqueID, out mailData ) )
    {
      mailData.SetRead( true );
    }

    if( m_MainScreenControll.m_NowWnd is MainPageWndControl  )
    {
      ( ( MainPageWndControl )( m_MainScreenControll.m_NowWnd ) ).SetMailCount();
    }

    if( MailWnd.g_Instance != null )
    {
      MailWnd.g_Instance.SetData();
    }
  }
    
    /// <summary>
    /// When bExist is 0, this shows m_CMC, calls OnCmc, and stops. Otherwise it stores bCityType,
    /// shows m_MineralWarWnd, and wires five buttons.
    /// </summary>
    public void M2C_GetMineralWarData( M2C_GetMineralWarData protocol )
    {
        if( protocol.bExist == 0 )
        {
            m_MainScreenControll.mw.m_CMC.SetActive( true );
            m_MainScreenControll.mw.OnCmc();
            return;
        }
        
        if( m_MainScreenControll != null )
        {
            m_MainScreenControll.mw.m_c = protocol.dbMineralWarData.bCityType;
            m_MainScreenControll.mw.m_MineralWarWnd.SetActive( true );
            
            // The handlers are assigned with = rather than +=, so each reply replaces the previous
            // delegates instead of stacking duplicate click actions.
            UIEventListener.Get( m_MainScreenControll.mw.Pbutton ).onClick = delegate(GameObject button) { 
                EditMineralWarPartyWnd.Create();
            };
            
            // This button requests the rank list. Its reply is handled by
            // M2C_GetMineralWarRankDatas below.
            UIEventListener.Get( m_MainScreenControll.mw.Rbutton ).onClick = delegate( GameObject button ) {
                C2M_GetMineralWarRankDatas send = new C2M_GetMineralWarRankDatas();
                PostPacket( send );
            };
            
            UIEventListener.Get( m_MainScreenControll.mw.Ebutton ).onClick = delegate( GameObject button ) {
                m_MainScreenControll.mw.m_MineralWarWnd.SetActive( false );
            };
            
            UIEventListener.Get( m_MainScreenControll.mw.m_MiningButton ).onClick = delegate( GameObject button ) {
                m_MainScreenControll.mw.m_CA.SetActive( true );
                m_MainScreenControll.mw.OnCA( 0 );
            };
            
            UIEventListener.Get( m_MainScreenControll.mw.m_PlunderButton ).onClick = delegate( GameObject button ) {
                m_MainScreenControll.mw.m_CC.SetActive( true );
                m_MainScreenControll.mw.OnCC();
            };
        }
    }
    
    /// <summary>
    /// Builds one text line per entry in the order received. For example, rank 1, a player name N,
    /// city type 2, contribution 50 and mineral 300 give "1 : N / 2 / 50 - 300" and a newline. An
    /// empty list clears the label.
    /// </summary>
    public void M2C_GetMineralWarRankDatas( M2C_GetMineralWarRankDatas protocol )
    {
        string str = string.Empty;
        foreach( DB_MINERAL_WAR_DATA dbMineralWarData in protocol.dbMineralWarDatas )
        {
            str += dbMineralWarData.nRank + " : " + dbMineralWarData.stPlayerName + " / " + dbMineralWarData.bCityType + " / " + dbMineralWarData.nContribution + " - " + dbMineralWarData.nMineral + '\n';
        }        
        m_MainScreenControll.m_rankLabel.text = str;             
        
        // Shows the rank panel and makes a click on it call closerank, replacing any earlier click
        // handler.
        m_MainScreenControll.m_Rankoj.SetActive( true );
        UIEventListener.Get( m_MainScreenControll.m_Rankoj ).onClick = delegate( GameObject x ) { 
            m_MainScreenControll.closerank();
        };
    }
    
    public void M2C_MineralWarResult( M2C_MineralWarResult protocol )
    {
        // Uses fixed English text instead of the string table, with both callbacks null.
        CommonAskWnd.CreateCommonAskWnd("Get", "Get mineral : " + protocol.nGetMineral+ " , Get contribution : " + protocol.nGetContribution, null, null );
    }

    /// <summary>
    /// Marks every listed mail that is already stored as read and skips unknown IDs. Unlike
    /// M2C_ReadMail, no window is refreshed.
    /// </summary>
    public void M2C_ReadMailList( M2C_ReadMailList recvparam )
    {
        if( recvparam.mMailS.Length == 0 )
          return;

        foreach( M2C_DB_MAIL_DATA mail in recvparam.mMailS )
        {
          M2C_DB_MAIL_DATA mailData = null;

          if( GData.PlayerParams.m_Mails.TryGetValue( mail.lUniqueID, out mailData ) )
          {
            mailData.SetRead( true );
          }
        }
    }

  /// <summary>
  /// On success, the account is saved to PlayerPrefs and two requests follow, each through
  /// PostPacket. On failure, control passes to a fresh LoginflowController and this object is
  /// destroyed, which triggers OnDestroy and removes the main screen.
  /// </summary>
  public void M2C_ResponseMapLogin( M2C_MapLogin protocol )
  {
    if( protocol.is_succeeded )
    {
      // The saved value comes from GData.gameMainObject.m_Account, not from GData.g_pAccount,
      // which was sent in the login.
      PlayerPrefs.SetString("Account", GData.gameMainObject.m_Account);

      C2M_Government send = new C2M_Government();
      PostPacket( send );

      C2M_RequestSelfData send2 = new C2M_RequestSelfData();
      PostPacket( send2 );
    }
    else
    {
      m_networkControll.CloseConnect();
      GameObject loginflowControl = new GameObject("LoginflowContObject");
      loginflowControl.AddComponent<LoginflowController>();
      Destroy( this.gameObject );
    }
  }

  /// <summary>
  /// Reads the level before loading so that a rise can be detected. For example, level 9 before and
  /// 10 after sets the level-up effect flag; an unchanged or lower level leaves the flag as it was.
  /// </summary>
  public void M2C_Resources( M2C_Resources recvparam )
  {
    int iLevel = GData.PlayerParams.m_iLevel;
    GData.PlayerParams.LoadResources( recvparam );

    if( TownWnd.g_Instance != null )
    {
      TownWnd.g_Instance.UpdateResourceUI();
    }

    m_MainScreenControll.LoadSelfData();

    if( GData.PlayerParams.m_iLevel > iLevel )
    {
      GData.PlayerParams.m_bAddExpForLVUpEffectShow = true;
    }
  }

  public void M2C_UpdateLastUseParty( M2C_UpdateLastUseParty recvparam )
  {
    if( GData.PlayerParams.m_nLastUseParty != recvparam.cParty )
    {
      GData.PlayerParams.m_nLastUseParty = recvparam.cParty;
    }
  }

  /// <summary>
  /// Nothing is shown when the note ID has no string entry and Params is empty. Without a string
  /// entry, the parameters are formatted into a bare "{0}". Note 4213 gets a yes/no window whose
  /// yes opens the charge window through ShowChargeWnd. Other notes use title string 3006 when
  /// bShowTitle is set and a single space otherwise.
  /// </summary>
  public void M2C_Note( M2C_Note recvparam )
  {
    _STRINGDATA_ strData = _GAMEDATA_< uint, _STRINGDATA_ >.GetData( recvparam.uNoteID );
    if( strData == null && recvparam.Params.Length <= 0 )
    {
      return;
    }

    if( recvparam.uNoteID == 4213 )
    {
      CommonAskWnd.CreateCommonYesNoWnd( _STRINGDATA_.GetString( 3006 ),
        _STRINGDATA_.GetString( 4213 ), 
          new CommonAskWnd.Func( ShowChargeWnd ), null, true );
    }
    else
    {
      if( recvparam.bShowTitle )
      {
        CommonAskWnd.CreateCommonAskWnd( _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 3006 ).pString,
                                     string.Format( strData != null ? strData.pString : "{0}", recvparam.Params ),
                                     new CommonAskWnd.Func( this.IsCancel ),
                                     new CommonAskWnd.Func( this.IsCancel ) );
      }
        else
      {
        CommonAskWnd.CreateCommonAskWnd( " ",
                                     string.Format( strData != null ? strData.pString : "{0}", recvparam.Params ),
                                     new CommonAskWnd.Func( this.IsCancel ),
                                     new CommonAskWnd.Func( this.IsCancel ) );
      }
    }
  }

  /// <summary>
  /// This is the yes callback for note 4213. It opens the charge window and returns true, as the
  /// other callbacks in this class do.
  /// </summary>
  private bool ShowChargeWnd()
  {
    ChargeWnd.CreateChargeWnd();
    return true;
  }

  /// <summary>
  /// Resources and points are always loaded. Items are passed on only when the array is non-empty.
  /// </summary>
  public void M2C_IabNote( M2C_IabNote recvparam )
  {
    GData.PlayerParams.LoadResources( recvparam.Resources );
    GData.PlayerParams.LoadPoints( recvparam.Points );

    if( recvparam.items.Length > 0 )
    {
      GData.PlayerParams.UpdateItemData( recvparam.items );
    }
  }

  /// <summary>
  /// Each hero replaces any stored hero with the same lUniqueID. A book entry is created the first
  /// time a heroID appears, and existing book entries are left untouched. For example, two new
  /// heroes sharing heroID 5 produce one book entry.
  /// </summary>
  public void M2C_Heros( M2C_Heros recvparam )
  {
    #region Hero
    foreach( DB_HERO_DATA heroData in recvparam.heros )
    {
      // Removing first means Add never meets a key that is already present, so a resent hero
      // overwrites the old record.
      if( GData.PlayerParams.m_Heros.ContainsKey( heroData.lUniqueID ) )
      {
      GData.PlayerParams.m_Heros.Remove( heroData.lUniqueID );
      }
      
      GData.PlayerParams.m_Heros.Add( heroData.lUniqueID, heroData );
      
      if( !GData.PlayerParams.m_HeroBookList.ContainsKey( heroData.heroID ) )
      {
        GData.PlayerParams.m_HeroBookList.Add( heroData.heroID, DB_HEROBOOK_DATA.CreateHeroBook( heroData.heroID ) );
      }
    }

    if( m_MainScreenControll != null )
    {
      m_MainScreenControll.LoadSelfData();
      m_MainScreenControll.isHeroProtocolHasArrived = true;
    }

    if( TownWnd.g_Instance != null )
    {
      TownWnd.g_Instance.UpdateHeroUI();
    }
    #endregion Hero
  }


  /// <summary>
  /// The equip list goes to PlayerParams.UpdateEquip. Then the main screen reloads and the equip
  /// arrival flag is set.
  /// </summary>
  public void M2C_Equips( M2C_Equips recvparam )
  {
    #region Equip
    GData.PlayerParams.UpdateEquip( recvparam.equips );

    if( m_MainScreenControll != null )
    {
      m_MainScreenControll.LoadSelfData();
      m_MainScreenControll.isEquipProtocolHasArrived = true;
    }
    #endregion Equip
  }

  /// <summary>
  /// The items are stored, the town item UI and main screen are refreshed, and the item arrival
  /// flag is set.
  /// </summary>
  public void M2C_Items( M2C_Items recvparam )
  {
    #region Item
    GData.PlayerParams.UpdateItemData( recvparam.items );

    if( TownWnd.g_Instance != null )
    {
      TownWnd.g_Instance.UpdateItemUI();
    }

    if( m_MainScreenControll != null )
    {
      m_MainScreenControll.LoadSelfData();
      m_MainScreenControll.isItemProtocolHasArrived = true;
    }
    #endregion Item
  }

  public void M2C_Maps( M2C_Maps recvparam )
  {
    #region Map
    GData.PlayerParams.UpdateMapData( recvparam.maps );
    #endregion Map
  }

  /// <summary>
  /// The single map is wrapped in a one-element array so that it goes through the same
  /// UpdateMapData path as M2C_Maps.
  /// </summary>
  public void M2C_UpdateMap( M2C_UpdateMap recvparam )
  {
    if( BattleWnd.g_Instance != null )
    {
      BattleWnd.g_Instance.SetPlayerPrefs( recvparam.map );
    }

    GData.PlayerParams.UpdateMapData( new DB_MAP_DATA[] { recvparam.map } );
  }

  public void M2C_GetPVPRecord( ProtocolBase protocol )
  {
  }

  public void M2C_PVPBuySomething( ProtocolBase protocol )
  {
  }

  public void M2C_PVPTimeResult( ProtocolBase protocol )
  {
  }

  public void M2C_GetSelfPVP( ProtocolBase protocol )
  {
  }

  public void M2C_PVPSaveTeam( ProtocolBase protocol )
  {
  }

  public void M2C_GetRivals( ProtocolBase protocol )
  {
  }

  public void M2C_PVPCreateBattle( ProtocolBase protocol )
  {
  }

  public void M2C_PVPBattleResult( ProtocolBase protocol )
  {
  }

  /// <summary>
  /// Passes the room list to every map window that is open; more than one can receive it.
  /// </summary>
  public void M2C_GetRoomObj( M2C_GetRoomObj protocol )
  {
    if( SupportMapWnd.g_Instance != null )
    {
      SupportMapWnd.g_Instance.SetRoomObjs( protocol.cRoomObjs );
    }
    if( FightTogetherMapWnd.g_Instance != null )
    {
      FightTogetherMapWnd.g_Instance.SetRoomObjs( protocol.cRoomObjs );
    }
    if( ActivityMapWnd.g_Instance != null )
    {
      ActivityMapWnd.g_Instance.SetRoomObjs( protocol.cRoomObjs );
    }
  }
  
  /// <summary>
  /// cResult 3 delivers the room objects to the open map windows. Results 1 and 2 show string
  /// entries 2019 and 2020 under title 2010. Any other value does nothing.
  /// </summary>
  public void M2C_GetRoomObjByID( M2C_GetRoomObjByID protocol )
  {
    if( protocol.cResult == 3 )
    {
      if( SupportMapWnd.g_Instance != null )
      {
        SupportMapWnd.g_Instance.SetRoomObj( protocol.cRoomObjs );
      }
      if( FightTogetherMapWnd.g_Instance != null )
      {
        FightTogetherMapWnd.g_Instance.SetRoomObj( protocol.cRoomObjs );
      }
      if( ActivityMapWnd.g_Instance != null )
      {
        ActivityMapWnd.g_Instance.SetRoomObj( protocol.cRoomObjs );
      }
    }
    else if( protocol.cResult == 1 )
    {
      CommonAskWnd.CreateCommonAskWnd(
        _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString,
        _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2019 ).pString,
        null, null );
    }
    else if( protocol.cResult == 2 )
    {
      CommonAskWnd.CreateCommonAskWnd(
        _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString,
        _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2020 ).pString,
        null, null );
    }
  }

  /// <summary>
  /// cResult 7 means the battle is on another map server. The join request is kept in PlayerParams
  /// and the client reconnects through ChangeMapServer. Results 1 to 6 each show a fixed string
  /// entry under title 2010: 2019, 2020, 2021, 2016, 2026 and 2022 in that order. Other values do
  /// nothing.
  /// </summary>
  public void M2C_JoinBattle( M2C_JoinBattle protocol )
  {
    #region Battle
    if( protocol.cResult == 7 )
    {
      GData.PlayerParams.m_ChangeMapJoinBattle = new C2M_ChangeMapJoinBattle();
      GData.PlayerParams.m_ChangeMapJoinBattle.lHeroID = protocol.lHeroID;
      GData.PlayerParams.m_ChangeMapJoinBattle.sRoomName = protocol.sRoomName;
      // The coroutine is started on GData.gameMainObject rather than on this controller, so its
      // lifetime follows that object.
      GData.gameMainObject.StartCoroutine( ChangeMapServer( protocol.wPort, protocol.pIP ) );
    }
    else if( protocol.cResult == 1 )
    {
      CommonAskWnd.CreateCommonAskWnd(
        _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString,
        _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2019 ).pString,
        null, null );
    }
    else if( protocol.cResult == 2 )
    {
      CommonAskWnd.CreateCommonAskWnd(
        _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString,
        _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2020 ).pString,
        null, null );
    }
    else if( protocol.cResult == 3 )
    {
      CommonAskWnd.CreateCommonAskWnd(
        _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString,
        _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2021 ).pString,
        null, null );
    }
    else if( protocol.cResult == 4 )
    {
      CommonAskWnd.CreateCommonAskWnd(
        _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString,
        _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2016 ).pString,
        null, null );
    }
    else if( protocol.cResult == 5 )
    {
      CommonAskWnd.CreateCommonAskWnd(
        _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString,
        _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2026 ).pString,
        null, null );
    }
    else if( protocol.cResult == 6 )
    {
      CommonAskWnd.CreateCommonAskWnd(
        _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString,
        _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2022 ).pString,
        null, null );
    }
    #endregion Battle
  }

  /// <summary>
  /// Closes the current connection and waits for the close to finish. A port of 0 stops there.
  /// Otherwise it connects to the given address with a 10-second timeout and logs in again with
  /// bIsChangeMap set. A failed connect ends silently with the old connection already closed.
  /// </summary>
  private IEnumerator ChangeMapServer( ushort wPort, string pIP )
  {
    
    yield return StartCoroutine( m_networkControll.CloseConnect() );
    #region Close Connect
    if( wPort == 0 )
      yield break;
    #endregion Close Connect

    #region ConnectByWWW
    yield return StartCoroutine( m_networkControll.connectByIPandPortWithTimeout( pIP, wPort, 10 ) );
    if( m_networkControll.connectStatus == NetworkController.ConnectStatus.FailedConnect ||
       m_networkControll.connectStatus == NetworkController.ConnectStatus.DisConnected )
    {
      yield break; //fail
    }
    #endregion ConnectByWWW

    C2M_MapLogin send = new C2M_MapLogin();
    send.login_id = GData.PlayerParams.m_lLoginID;
    send.account = GData.g_pAccount;
    send.invite_id = GData.PlayerParams.m_pInviteId;
    send.verify = GData.PlayerParams.m_pVerify;
    send.bIsChangeMap = true;
    // PostPacket is used here, unlike in the first login, so the overlay covers the wait for the
    // new server's login reply.
    PostPacket( send );
  }

  public void M2C_ExploreCmd( M2C_ExploreCmd protocol )
  {
  }

  /// <summary>
  /// The stored explore data is cleared only when the message carries at least one entry, so an
  /// empty array keeps the old data. Within one message the first entry for an ExploreID wins; for
  /// example, two entries with ExploreID 4 keep only the first. The explore arrival flag is set
  /// even when no explore window is open.
  /// </summary>
  public void M2C_UpdateExploreData( M2C_UpdateExploreData protocol )
  {
    #region Explore
    if( protocol.ExploreDataS != null && protocol.ExploreDataS.Length != 0 )
    {
      GData.PlayerParams.m_ExploreDataS.Clear();
    }

    foreach( DB_EXPLORE_DATA exploreData in protocol.ExploreDataS )
    {
      if( !GData.PlayerParams.m_ExploreDataS.ContainsKey( exploreData.ExploreID ) )
      {
        GData.PlayerParams.m_ExploreDataS.Add( exploreData.ExploreID, exploreData );
      }
    }

    if( ExploreWnd.g_Instance != null )
    {
      ExploreWnd.g_Instance.SetData();
    }

    if( m_MainScreenControll != null )
    {
      m_MainScreenControll.isExploreProtocolHasArrived = true;
    }
    #endregion Explore
  }

  public void M2C_ExploreFinish( M2C_ExploreFinish protocol )
  {
    #region Explore
    if( ExploreWnd.g_Instance != null )
    {
      ExploreWnd.g_Instance.Result( protocol );
    }
    #endregion Explore
  }

  /// <summary>
  /// Any existing castle entry is found by uBuildID and removed by its lBID before the new build is
  /// added. This keeps a single castle entry even when the new lBID differs from the old one. The
  /// tutorial flag is then stored and the tutorial is told that the server answered.
  /// </summary>
  public void M2C_TutorialSaveBuildData( M2C_TutorialSaveBuildData protocol )
  {
    DB_BUILD_DATA oldCastle = GData.PlayerParams.m_BuildDataS.Values.FirstOrDefault( ( DB_BUILD_DATA r ) => { return r.uBuildID == ( uint )_BUILD_DATA_.BuildType.CASTLE; } );
    if( oldCastle != null )
    {
      GData.PlayerParams.m_BuildDataS.Remove( oldCastle.lBID );
    }
    GData.PlayerParams.m_BuildDataS.Add( protocol.dbBuildData.lBID, protocol.dbBuildData );
    GData.PlayerParams.m_lTutorFlag = protocol.lTFlag;
    if( TownWnd.g_Instance != null )
    {
      TownWnd.g_Instance.UpdateBuildUI();
    }
    TutorialWnd.g_Instance.ServerResponse();
  }

  /// <summary>
  /// The build is stored under lBid, replacing an existing entry when the message carries build
  /// data, and the town build UI is refreshed.
  /// </summary>
  public void M2C_SaveBuildData( M2C_SaveBuildData protocol )
  {
    if( GData.PlayerParams.m_BuildDataS.ContainsKey( protocol.lBid ) && protocol.dbBuildData != null )
    {
      GData.PlayerParams.m_BuildDataS.Remove( protocol.lBid );
    }
    GData.PlayerParams.m_BuildDataS.Add( protocol.lBid, protocol.dbBuildData );
    
    if( TownWnd.g_Instance != null )
    {
      TownWnd.g_Instance.UpdateBuildUI();
    }
  }

  /// <summary>
  /// The failure text comes from the string table entry named by uString, under title 3006.
  /// </summary>
  public void M2C_SaveBuildFail( M2C_SaveBuildFail protocol )
  {
    CommonAskWnd.CreateCommonAskWnd( _STRINGDATA_.GetString( 3006 ), _STRINGDATA_.GetString( protocol.uString ), null, null );
  }

  /// <summary>
  /// The upgraded build replaces the stored entry with the same lBID.
  /// </summary>
  public void M2C_UpgradeBuildData( M2C_UpgradeBuildData protocol )
  {
    if( GData.PlayerParams.m_BuildDataS.ContainsKey( protocol.dbBuildData.lBID ) && protocol.dbBuildData != null )
    {
      GData.PlayerParams.m_BuildDataS.Remove( protocol.dbBuildData.lBID );
    }
    GData.PlayerParams.m_BuildDataS.Add( protocol.dbBuildData.lBID, protocol.dbBuildData );

    if( TownWnd.g_Instance != null )
    {
      TownWnd.g_Instance.UpdateBuildUI();
    }
  }

  public void M2C_DeleteBuildData( M2C_DeleteBuildData protocol )
  {

  }

  public void M2C_LoadBuildData( M2C_LoadBuildData protocol )
  {

  }

  /// <summary>
  /// Each build replaces the stored entry with its lBID. The town UI is refreshed and the build
  /// arrival flag is set.
  /// </summary>
  public void M2C_UpdateBuild( M2C_UpdateBuild protocol )
  {
    #region Build
    foreach( DB_BUILD_DATA buildData in protocol.BuildDataS )
    {
      if( GData.PlayerParams.m_BuildDataS.ContainsKey( buildData.lBID ) )
      {
        GData.PlayerParams.m_BuildDataS.Remove( buildData.lBID );
      }
      GData.PlayerParams.m_BuildDataS.Add( buildData.lBID, buildData );
    }

    if( TownWnd.g_Instance != null )
    {
      TownWnd.g_Instance.UpdateBuildUI();
    }

    if( m_MainScreenControll != null )
    {
      m_MainScreenControll.isBuildProtocolHasArrived = true;
    }
    #endregion Build
  }

  /// <summary>
  /// The levelled hero is stored and the tutorial flag is updated. When the gym window is open, a
  /// local M2C_FinishGYM is built from the hero and lOldExp, so the tutorial result is shown
  /// through the same SetResult path as a normal gym finish.
  /// </summary>
  public void M2C_TutorialLvUpHero( M2C_TutorialLvUpHero protocol )
  {
    GData.PlayerParams.AddHero( new DB_HERO_DATA[] { protocol.HeroData } );
    GData.PlayerParams.m_lTutorFlag = protocol.lTFlag;

    if( GYMWnd.g_Instance != null )
    {
      GYMWnd.g_Instance.SetData();
      M2C_FinishGYM finish = new M2C_FinishGYM();
      finish.HeroData = protocol.HeroData;
      finish.lOldExp = protocol.lOldExp;
      GYMWnd.g_Instance.SetResult( finish );
    }

    if( TutorialWnd.g_Instance != null )
    {
      TutorialWnd.g_Instance.ServerResponse();
    }
  }

  /// <summary>
  /// Gym slots are keyed by cPosition, so a resent position replaces its old slot data.
  /// </summary>
  public void M2C_UpdateGYM( M2C_UpdateGYM protocol )
  {
    foreach( DB_GYM_DATA gymData in protocol.GYMData )
    {
      if( GData.PlayerParams.m_GYMDataS.ContainsKey( gymData.cPosition ) )
      {
        GData.PlayerParams.m_GYMDataS.Remove( gymData.cPosition );
      }
      GData.PlayerParams.m_GYMDataS.Add( gymData.cPosition, gymData );
    }

    if( GYMWnd.g_Instance != null )
    {
      GYMWnd.g_Instance.SetData();
    }
  }

  /// <summary>
  /// Tech entries are keyed by lTID, and each resent entry replaces the stored one.
  /// </summary>
  public void M2C_UpdateTech( M2C_UpdateTech protocol )
  {
    foreach( DB_TECH_DATA techData in protocol.TechData )
    {
      if( GData.PlayerParams.m_TechDataS.ContainsKey( techData.lTID ) )
      {
        GData.PlayerParams.m_TechDataS.Remove( techData.lTID );
      }
      GData.PlayerParams.m_TechDataS.Add( techData.lTID, techData );
    }

    if( GoldChainWnd.g_Instance != null )
    {
      GoldChainWnd.g_Instance.SetData();
    }
  }

  /// <summary>
  /// Event book entries are keyed by lEID and replaced one by one. The library window is refreshed
  /// afterwards.
  /// </summary>
  public void M2C_UpdateEventBook( M2C_UpdateEventBook protocol )
  {
    foreach( DB_EVENTBOOK_DATA eventData in protocol.EventBookData )
    {
      if( GData.PlayerParams.m_EventBookDataS.ContainsKey( eventData.lEID ) )
      {
        GData.PlayerParams.m_EventBookDataS.Remove( eventData.lEID );
      }
      GData.PlayerParams.m_EventBookDataS.Add( eventData.lEID, eventData );
    }

    if( LibraryWnd.g_Instance != null )
    {
      LibraryWnd.g_Instance.SetData();
    }
  }

  /// <summary>
  /// StrTransHaveRank is applied to each entry with its own sHaveRank before it is stored under
  /// uEquipID, so stored entries have already gone through that step.
  /// </summary>
  public void M2C_UpdateCollectEquip( M2C_UpdateCollectEquip protocol )
  {
    foreach( DB_COLLECT_EQUIP_DATA equipData in protocol.CollectEquipData )
    {
      equipData.StrTransHaveRank( equipData.sHaveRank );

      if( GData.PlayerParams.m_CollectEquipDataS.ContainsKey( equipData.uEquipID ) )
      {
        GData.PlayerParams.m_CollectEquipDataS.Remove( equipData.uEquipID );
      }
      GData.PlayerParams.m_CollectEquipDataS.Add( equipData.uEquipID, equipData );
    }

    if( LibraryWnd.g_Instance != null )
    {
      LibraryWnd.g_Instance.SetData();
    }
  }

  public void M2C_UpdateIabLimit( M2C_UpdateIabLimit protocol )
  {
    GData.PlayerParams.m_DBIabLimitData = protocol.cIabLimitData;
  }



  /// <summary>
  /// Clears all stored tech data instead of receiving a new list. The chain window then shows the
  /// empty state.
  /// </summary>
  public void M2C_TechReset( M2C_TechReset protocol )
  {
    GData.PlayerParams.m_TechDataS.Clear();
    if( GoldChainWnd.g_Instance != null )
    {
      GoldChainWnd.g_Instance.SetData();
    }
  }

  /// <summary>
  /// The broken equip is removed from PlayerParams before WorkBaseWnd shows the result, so the
  /// window no longer finds it among the player's equips.
  /// </summary>
  public void M2C_BreakEquip( M2C_BreakEquip protocol )
  {
    if( GData.PlayerParams.m_Equips.ContainsKey( protocol.Equip.lUniqueID ) )
    {
      GData.PlayerParams.m_Equips.Remove( protocol.Equip.lUniqueID );
    }
    if( WorkBaseWnd.g_Instance != null )
    {
      WorkBaseWnd.g_Instance.ShowResult( protocol );
    }
  }

  public void M2C_FinishGYM( M2C_FinishGYM protocol )
  {
    if( GYMWnd.g_Instance != null )
    {
      GYMWnd.g_Instance.SetResult( protocol );
    }
  }

  public void M2C_LoadHeroData( M2C_LoadHeroData protocol )
  {
  }

  /// <summary>
  /// Only nResult 1 leads to a chat refresh request. Any other value is ignored.
  /// </summary>
  public void M2C_SendChat( M2C_SendChat protocol )
  {
    if( protocol.nResult != 1 )
      return;

    C2M_ShowChat propocol = new C2M_ShowChat();
    propocol.bSWN = true;
    propocol.bSWG = false;
    propocol.bSWS = true;
    propocol.bSWF = false;
    // With no chat window open, the request carries 0 as lCID.
    propocol.lCID = ( ChatWnd.g_Instance != null ) ? ChatWnd.g_Instance.m_ChatLID : 0;
    PostPacket( propocol );
  }

  public void M2C_ShowChat( M2C_ShowChat protocol )
  {
    if( ChatWnd.g_Instance != null )
    {
      ChatWnd.g_Instance.SetData( protocol );
    }
  }

  /// <summary>
  /// The detail window is created only when the chat window is open and no detail window exists
  /// yet, so repeated replies do not stack windows. Its x and y are kept and z is set to -1200.
  /// </summary>
  public void M2C_GetOtherChatDetailData( M2C_GetOtherChatDetailData protocol )
  {
    if( ChatWnd.g_Instance != null )
    {
      if( MyDataDetail.g_Instance == null )
      {
        MyDataDetail myDataDet = MyDataDetail.Create();
        myDataDet.transform.localPosition = new Vector3( myDataDet.transform.localPosition.x, myDataDet.transform.localPosition.y, -1200 );
        myDataDet.SetData( 1, protocol.pOtherName, ( int )protocol.nLevel, string.Empty, protocol.pIntro, protocol.nLeaderHero, protocol.dbHeroDatas, protocol.dbEquipDatas, protocol.pInvite );
      }
    }
  }

  /// <summary>
  /// The intro text is stored before the confirmation (string 4613 under title 3006) is shown.
  /// </summary>
  public void M2C_SetIntroMessage( M2C_SetIntroMessage protocol )
  {
    GData.PlayerParams.m_pIntro = protocol.pIntroMessage;
    CommonAskWnd.CreateCommonAskWnd(
        _STRINGDATA_.GetString( 3006 ),
        _STRINGDATA_.GetString( 4613 ),
        null, null );
  }

  /// <summary>
  /// Result codes 0 to 17 show an error under title 2010, and 0 and 8 share entry 2011. Code 7
  /// shows the fixed text "opp null". Codes 18, 19 and 20 close all windows and start the battle
  /// window as tutorial, PVP or BT_ATODUNGEON. Any other code does nothing.
  /// </summary>
  public void M2C_CreateBattle( M2C_CreateBattle protocol )
  {
    #region Battle
    IEnumerator battle;
    switch( protocol.cResult )
    {
      case 0:
        CommonAskWnd.CreateCommonAskWnd( 
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString,
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2011 ).pString,
          null, null );
        break;
      case 1:
        CommonAskWnd.CreateCommonAskWnd(
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString,
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2012 ).pString,
          null, null );
        break;
      case 2:
        CommonAskWnd.CreateCommonAskWnd(
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString,
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2013 ).pString,
          null, null );
        break;
      case 3:
        CommonAskWnd.CreateCommonAskWnd(
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString,
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2014 ).pString,
          null, null );
        break;
      case 4:
        CommonAskWnd.CreateCommonAskWnd(
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString, 
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2015 ).pString,
          null, null );
        break;
      case 5:
        CommonAskWnd.CreateCommonAskWnd(
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString, 
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2016 ).pString,
          null, null );
        break;
      case 7:
        CommonAskWnd.CreateCommonAskWnd(
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString, 
          "opp null",
          null, null );
        break;
      case 6:
        CommonAskWnd.CreateCommonAskWnd(
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString,
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2017 ).pString,
          null, null );
        break;
      case 8:
        CommonAskWnd.CreateCommonAskWnd(
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString,
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2011 ).pString,
          null, null );
        break;
      case 9:
        CommonAskWnd.CreateCommonAskWnd(
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString,
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2018 ).pString,
          null, null );
        break;
      case 10:
        CommonAskWnd.CreateCommonAskWnd(
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString,
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2021 ).pString,
          null, null );
        break;
      case 11:
        CommonAskWnd.CreateCommonAskWnd(
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString,
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2022 ).pString,
          null, null );
        break;
      case 12:
        CommonAskWnd.CreateCommonAskWnd(
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString,
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2023 ).pString,
          null, null );
        break;
      case 13:
        CommonAskWnd.CreateCommonAskWnd(
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString,
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2024 ).pString,
          null, null );
        break;
      case 14:
        CommonAskWnd.CreateCommonAskWnd(
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString,
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2025 ).pString,
          null, null );
        break;
      case 15:
        CommonAskWnd.CreateCommonAskWnd(
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString,
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2026 ).pString,
          null, null );
        break;
      case 16:
        CommonAskWnd.CreateCommonAskWnd(
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString,
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2029 ).pString,
          null, null );
        break;
      case 19:
        m_MainScreenControll.CloseAllWnd();
        // CreateBattleWnd returns an IEnumerator that is run as a coroutine on this controller, so
        // it stops if this object is destroyed. For example, cResult 19 starts it with BT_PVP.
        battle = BattleWnd.CreateBattleWnd( protocol, ( byte )BattleWnd.BType.BT_PVP );
        StartCoroutine( battle );
        break;
      case 18:
        m_MainScreenControll.CloseAllWnd();
        battle = BattleWnd.CreateBattleWnd( protocol, ( byte )BattleWnd.BType.BT_TUTORIAL );
        StartCoroutine( battle );
        break;
      case 20:
        m_MainScreenControll.CloseAllWnd();
        battle = BattleWnd.CreateBattleWnd( protocol, ( byte )BattleWnd.BType.BT_ATODUNGEON );
        StartCoroutine( battle );
        break;
      case 17:
        CommonAskWnd.CreateCommonAskWnd(
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString,
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2034 ).pString,
          null, null );
        break;
    }
    #endregion Battle
  }

  /// <summary>
  /// Codes 0 and 2 show entry 2011 and code 1 shows 2018. Code 3 starts the battle only if the
  /// battle window exists and recognizes sBattleUID. A start for another battle ID is dropped.
  /// </summary>
  public void M2C_BattleStart( M2C_BattleStart protocol )
  {
    #region Battle
    switch( protocol.cResult )
    {
      case 0:
        CommonAskWnd.CreateCommonAskWnd(
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString, 
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2011 ).pString,
          null, null );
        break;
      case 1:
        CommonAskWnd.CreateCommonAskWnd(
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString, 
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2018 ).pString,
          null, null );
        break;
      case 2:
        CommonAskWnd.CreateCommonAskWnd(
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString,
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2011 ).pString,
          null, null );
        break;
      case 3:
        if( BattleWnd.g_Instance != null )
        {
          if( !BattleWnd.g_Instance.CheckBattleID( protocol.sBattleUID ) )
          {
            return;
          }
          BattleWnd.g_Instance.BattleStart( protocol );
        }
        break;
    }
    #endregion Battle
  }

  /// <summary>
  /// Uses the same error mapping as M2C_BattleStart. Code 3 passes only lWaitTime and makes no
  /// battle ID check.
  /// </summary>
  public void M2C_JoinBattleStart( M2C_JoinBattleStart protocol )
  {
    #region Battle
    switch( protocol.cResult )
    {
      case 0:
        CommonAskWnd.CreateCommonAskWnd(
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString, 
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2011 ).pString,
          null, null );
        break;
      case 1:
        CommonAskWnd.CreateCommonAskWnd(
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString, 
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2018 ).pString,
          null, null );
        break;
      case 2:
        CommonAskWnd.CreateCommonAskWnd(
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2010 ).pString,
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 2011 ).pString,
          null, null );
        break;
      case 3:
        if( BattleWnd.g_Instance != null )
        {
          BattleWnd.g_Instance.BattleStartForJoin( protocol.lWaitTime ); 
        }
        break;
    }
    #endregion Battle
  }

  /// <summary>
  /// Actions are queued on the open battle window only when sUID matches its battle, and null
  /// entries are skipped. With no battle window the actions are dropped.
  /// </summary>
  public void M2C_BattleAction( M2C_BattleAction protocol )
  {
    #region Battle
    if( BattleWnd.g_Instance != null )
    {
      if( !BattleWnd.g_Instance.CheckBattleID(  protocol.sUID ) )
      {
        return;
      }
      foreach( BAction bAction in protocol.BActionS )
      {
        if( bAction != null )
        {
          BattleWnd.g_Instance.m_BActionQueue.Enqueue( bAction );
        }
      }
    }
    #endregion Battle
  }

  /// <summary>
  /// Heroes, items and equips from the message are stored before BattleWnd.BattleEnd runs, so the
  /// window sees the updated PlayerParams. Empty arrays are skipped. With no battle window, nothing
  /// from the message is stored.
  /// </summary>
  public void M2C_BattleEnd( M2C_BattleEnd recvparam )
  {
    #region Battle
    if( BattleWnd.g_Instance != null )
    {
      if( recvparam.saveHeros.Length > 0 )
      {
        GData.PlayerParams.AddHero( recvparam.saveHeros );
      }

      if( recvparam.updateHeros.Length > 0 )
      {
        GData.PlayerParams.AddHero( recvparam.updateHeros );
      }

      if( recvparam.saveItems.Length > 0 )
      {
        GData.PlayerParams.UpdateItemData( recvparam.saveItems );
      }

      if( recvparam.saveEquips.Length > 0 )
      {
        GData.PlayerParams.UpdateEquip( recvparam.saveEquips );
      }

      BattleWnd.g_Instance.BattleEnd( recvparam );
    }
    #endregion Battle
  }

  public void M2C_BattleResult( M2C_BattleResult recvparam )
  {
  }

  public void M2C_BattleFinish( M2C_BattleFinish recvparam )
  {
  }

  public void M2C_ModifyFlag( M2C_ModifyFlag recvparam ) 
  {
    GData.PlayerParams.m_uFlag = recvparam.flag;
  }

  /// <summary>
  /// Points are loaded and the main screen's player display is refreshed.
  /// </summary>
  public void M2C_UpdatePoint( M2C_UpdatePoint recvparam ) 
  {
    GData.PlayerParams.LoadPoints( recvparam );

    m_MainScreenControll.UpdatePlayer();
  }

  /// <summary>
  /// The government list is loaded, then the main screen reads it through UpdateGovernmentData.
  /// </summary>
  public void M2C_Government( M2C_Government recvparam ) 
  {
    GData.PlayerParams.LoadGovernment( recvparam.governmentlist );
    m_MainScreenControll.UpdateGovernmentData();
  }

  /// <summary>
  /// New friends are removed from m_CheckFriendList, the incoming requests, before being added as
  /// friends, so an accepted request does not remain pending. New requests and mails are appended.
  /// Governments and activities are loaded only when present, and the mail icon is updated only
  /// when mail arrived.
  /// </summary>
  public void M2C_ReloadBase( M2C_ReloadBase protocol )
  {
    foreach( M2C_DB_FRIEND_DATA recvData in protocol.new_friends )
    {
      GData.PlayerParams.m_CheckFriendList.Remove( recvData.pFriendID );
      GData.PlayerParams.AddFriend( recvData );
    }

    GData.PlayerParams.AddCheckFriendList( protocol.new_check_friends );
    GData.PlayerParams.AddMail( protocol.new_mails );
    if( protocol.new_mails.Length > 0 )
    {
      m_MainScreenControll.SetMailAwardIcon();
    }

    if( protocol.new_governments.Length > 0 )
    {
      GData.PlayerParams.LoadGovernment( protocol.new_governments );
    }

    if ( protocol.new_activities.Length > 0 )
    {
      GData.PlayerParams.LoadActivity( protocol.new_activities );
    }

    if( FriendWnd.g_Instance != null )
    {
      FriendWnd.g_Instance.SetData();
    }

    if( m_MainScreenControll != null )
    {
      m_MainScreenControll.SetFriendRequestIcon();
    }
  }

  /// <summary>
  /// Wraps the search fields in a friend record and hands it to each open window that can search:
  /// the friend list, the battle report and the chat.
  /// </summary>
  public void M2C_FriendIDSearch( M2C_FriendIDSearch recvparam )
  {
    M2C_DB_FRIEND_DATA recvData = new M2C_DB_FRIEND_DATA();
    recvData.pFriendName = recvparam.name;
    recvData.pFriendID = recvparam.invite_id;
    recvData.Leader = recvparam.Leader;
    recvData.lLoginTime = recvparam.login_time;
    recvData.iLevel = recvparam.level;


    if( FriendWnd.g_Instance != null )
    {
      FriendWnd.g_Instance.SearchResponse( recvData );
    }
    if( BattleReportWin.g_Instance != null )
    {
      BattleReportWin.g_Instance.SearchResponse( recvData );
    }
    if( ChatWnd.g_Instance != null )
    {
      ChatWnd.g_Instance.SearchResponse( recvData );
    }


  }

  /// <summary>
  /// The friend list is rebuilt entirely from the reply, so any friend not listed is dropped.
  /// </summary>
  public void M2C_FriendSendGift( M2C_FriendSendGift recvparam )
  {
    GData.PlayerParams.m_Friends.Clear();

    foreach( M2C_DB_FRIEND_DATA data in recvparam.FriendSSendGift )
    {
      GData.PlayerParams.AddFriend( data );
    }

    if( FriendWnd.g_Instance != null )
    {
      FriendWnd.g_Instance.SetData();
    }

    if( m_MainScreenControll != null )
    {
      m_MainScreenControll.SetFriendRequestIcon();
    }
  }

  
  private void M2C_ReconnectReceived( M2C_Reconnect recvparam )
  {
  }

  /// <summary>
  /// M2C_Reload is handled as an M2C_ReloadBase, so a full reload applies the same merge steps.
  /// </summary>
  private void M2C_ReloadReceived( M2C_Reload protocol )
  {
    M2C_ReloadBase( protocol );
  }

  private IEnumerator Repatch()
  {
    yield break;
  }

  /// <summary>
  /// The direction is decided by comparing both IDs with the player's own invite ID. If the player
  /// is the inviter, the request goes to m_CheckAddFriendList under InviteeID. If the player is the
  /// invitee, it goes to m_CheckFriendList under InviteID. If both IDs or neither match, nothing is
  /// stored. The UI refresh runs even when IsSucced is false.
  /// </summary>
  public void M2C_AddFriendApply( M2C_AddFriendApply recvparam )
  {
    if( recvparam.IsSucced )
    {
      if( recvparam.CheckFriendData.InviteID == GData.PlayerParams.m_pInviteId &&
        recvparam.CheckFriendData.InviteeID != GData.PlayerParams.m_pInviteId )
      {
        GData.PlayerParams.m_CheckAddFriendList.Add( recvparam.CheckFriendData.InviteeID, recvparam.CheckFriendData );
      }
      else if( recvparam.CheckFriendData.InviteID != GData.PlayerParams.m_pInviteId &&
        recvparam.CheckFriendData.InviteeID == GData.PlayerParams.m_pInviteId )
      {
        GData.PlayerParams.m_CheckFriendList.Add( recvparam.CheckFriendData.InviteID, recvparam.CheckFriendData );
      }
    }

    if( FriendWnd.g_Instance != null )
    {
      FriendWnd.g_Instance.SetData();
    }

    if( m_MainScreenControll != null )
    {
      m_MainScreenControll.SetFriendRequestIcon();
    }
  }

  public void M2C_GetCheckFriend( M2C_GetCheckFriend recvparam ) 
  {
  }

  /// <summary>
  /// An accepted friend is removed from both request lists and added to m_Friends under pFriendID.
  /// </summary>
  public void M2C_CheckAdd( M2C_CheckAdd recvparam ) 
  {
    GData.PlayerParams.m_CheckAddFriendList.Remove( recvparam.Friend.pFriendID );
    GData.PlayerParams.m_CheckFriendList.Remove( recvparam.Friend.pFriendID );
    GData.PlayerParams.m_Friends.Add( recvparam.Friend.pFriendID, recvparam.Friend );

    if( FriendWnd.g_Instance != null )
    {
      FriendWnd.g_Instance.SetData();
    }

    if( m_MainScreenControll != null )
    {
      m_MainScreenControll.SetFriendRequestIcon();
    }
  }

  public void M2C_GetFriend( M2C_GetFriend recvparam )
  {
    GData.PlayerParams.LoadFriend( recvparam.FriendList );
  }

  /// <summary>
  /// Removes the friend from m_Friends only; the request lists are left as they are.
  /// </summary>
  public void M2C_DelFriend( M2C_DelFriend recvparam ) 
  {
    GData.PlayerParams.m_Friends.Remove( recvparam.pFriendID );
    if( FriendWnd.g_Instance != null )
    {
      FriendWnd.g_Instance.SetData();
    }

    if( m_MainScreenControll != null )
    {
      m_MainScreenControll.SetFriendRequestIcon();
    }
  }

  /// <summary>
  /// Removes an incoming request, the list filled when the player is the invitee in
  /// M2C_AddFriendApply.
  /// </summary>
  public void M2C_DelOtherAdd( M2C_DelOtherAdd recvparam ) 
  {
    GData.PlayerParams.m_CheckFriendList.Remove( recvparam.pFriendID );

    if( FriendWnd.g_Instance != null )
    {
      FriendWnd.g_Instance.SetData();
    }

    if( m_MainScreenControll != null )
    {
      m_MainScreenControll.SetFriendRequestIcon();
    }

  }

  /// <summary>
  /// Removes an outgoing request, the list filled when the player is the inviter.
  /// </summary>
  public void M2C_DelAddFriend( M2C_DelAddFriend recvparam )
  {
    GData.PlayerParams.m_CheckAddFriendList.Remove( recvparam.pFriendID );

    if( FriendWnd.g_Instance != null )
    {
      FriendWnd.g_Instance.SetData();
    }

    if( m_MainScreenControll != null )
    {
      m_MainScreenControll.SetFriendRequestIcon();
    }
  }

  /// <summary>
  /// All three friend lists are cleared and refilled, so this message is a full replacement. It
  /// also sets the friend arrival flag.
  /// </summary>
  public void M2C_UpdateFriendData( M2C_UpdateFriendData recvparam )
  {
    GData.PlayerParams.m_Friends.Clear();
    GData.PlayerParams.m_CheckAddFriendList.Clear();
    GData.PlayerParams.m_CheckFriendList.Clear();

    foreach( M2C_DB_FRIEND_DATA data in recvparam.FriendDataS )
    {
      GData.PlayerParams.AddFriend( data );
    }

    GData.PlayerParams.AddCheckFriendList( recvparam.CheckDataS );
    GData.PlayerParams.AddCheckAddFriendList( recvparam.CheckAddDataS );

    if( FriendWnd.g_Instance != null )
    {
      FriendWnd.g_Instance.SetData();
    }

    if( VisitTownWnd.g_Instance != null )
    {
	  VisitTownWnd.g_Instance.SetTownMonster();
    }

    if( m_MainScreenControll != null )
    {
      m_MainScreenControll.SetFriendRequestIcon();
      m_MainScreenControll.isFriendProtocolHasArrived = true;
    }
  }

  /// <summary>
  /// The draw information is forwarded to the probability window only when that window is open.
  /// </summary>
  public void M2C_GetDrawInfo( M2C_GetDrawInfo recvparam )
  {
    if( Probability.g_Instance != null )
    {
      Probability.g_Instance.M2C_GetDrawInfo( recvparam );
    }
  }

  public void M2C_GetDrawEquipInfo( M2C_GetDrawEquipInfo recvparam )
  {
    if( Probability.g_Instance != null )
    {
      Probability.g_Instance.M2C_GetDrawEquipInfo( recvparam );
    }
  }

  /// <summary>
  /// Stores each non-empty group of drawn heroes, items, changed items and equips. The extra hero
  /// is added only when its heroID has a _HERODATA_ entry. The shop window is opened before
  /// ShopWnd.g_Instance is used, and that field is read without a null check, so OpenShopWnd must
  /// leave it set.
  /// </summary>
  public void M2C_DrawCard( M2C_DrawCard recvparam )
  {
    if( recvparam.heros.Length > 0 )
    {
      GData.PlayerParams.AddHero( recvparam.heros );
    }

    if( recvparam.Items.Length > 0 )
    {
      GData.PlayerParams.UpdateItemData( recvparam.Items );
    }

    if( recvparam.ChangeItems.Length > 0 )
    {
      GData.PlayerParams.UpdateItemData( recvparam.ChangeItems );
    }

    if( recvparam.DBEquips.Length > 0 )
    {
      GData.PlayerParams.UpdateEquip( recvparam.DBEquips );
    }

    if ( _GAMEDATA_<uint, _HERODATA_>.GetData( recvparam.additionalDBHeroData.heroID ) != null )
    {
      GData.PlayerParams.AddHero( new DB_HERO_DATA[] { recvparam.additionalDBHeroData } );
    }


    MainScreenControll.g_Instance.OpenShopWnd();
    ShopWnd.g_Instance.M2C_DrawCard( recvparam );
  }


  /// <summary>
  /// Same pattern as M2C_DrawCard for items and equips, then the shop window shows the result.
  /// </summary>
  public void M2C_DrawEquip( M2C_DrawEquip recvparam )
  {
    if( recvparam.Items.Length > 0 )
    {
      GData.PlayerParams.UpdateItemData( recvparam.Items );
    }

    if( recvparam.DBEquips.Length > 0 )
    {
      GData.PlayerParams.UpdateEquip( recvparam.DBEquips );
    }

    MainScreenControll.g_Instance.OpenShopWnd();
    ShopWnd.g_Instance.M2C_DrawEquip( recvparam );

  }

  public void M2C_EnergyResume( M2C_EnergyResume recvparam )
  {
    GData.PlayerParams.LoadResources( recvparam.resources );
    GData.PlayerParams.LoadPoints( recvparam.points );
  }

  public void M2C_BattleReborn( M2C_BattleReborn recvparam )
  {
  }


  /// <summary>
  /// m_nHeroExpand is assigned nLimitAdd, not increased by it. The window appears only for a
  /// positive value, with string 3535 formatted from nLimitAdd and EXPANDROOM_SPACE.
  /// </summary>
  public void M2C_HeroExpand( M2C_HeroExpand recvparam ) 
  {
    GData.PlayerParams.m_nHeroExpand = recvparam.nLimitAdd;

    if( recvparam.nLimitAdd > 0 )
    {
      string str = string.Empty;
      str += string.Format( _STRINGDATA_.GetString( 3535 ), recvparam.nLimitAdd, ( uint )_VALUE_.EXPANDROOM_SPACE );

      CommonAskWnd.CreateCommonAskWnd( _STRINGDATA_.GetString( 3006 ), 
        str, 
        new CommonAskWnd.Func( this.IsCancel ), 
        new CommonAskWnd.Func( this.IsCancel ) );
    }
  }

  /// <summary>
  /// Same pattern as M2C_HeroExpand, using m_nEquipExpand and string 3536.
  /// </summary>
  public void M2C_EquipExpand( M2C_EquipExpand recvparam ) 
  {
    GData.PlayerParams.m_nEquipExpand = recvparam.nLimitAdd;

    if( recvparam.nLimitAdd > 0 )
    {
      string str = string.Empty;
      str += string.Format( _STRINGDATA_.GetString( 3536 ), recvparam.nLimitAdd, ( uint )_VALUE_.EXPANDROOM_SPACE );

      CommonAskWnd.CreateCommonAskWnd( _STRINGDATA_.GetString( 3006 ), 
        str, 
        new CommonAskWnd.Func( this.IsCancel ), 
        new CommonAskWnd.Func( this.IsCancel ) );
    }
  }

  public void M2C_ItemExpand( M2C_ItemExpand recvparam ) {}
  public void M2C_FriendExpand( M2C_FriendExpand recvparam ) {}
  public void M2C_SellHeros( M2C_SellHeros recvparam ) {}
  public void M2C_GuildBossResume( ProtocolBase protocol ) { }

  /// <summary>
  /// The gifted hero's record replaces the stored one under its lUniqueID after the items are
  /// updated. The hostel is then told about the gift.
  /// </summary>
  public void M2C_SendGiftItem( M2C_SendGiftItem recvparam ) 
  {
    GData.PlayerParams.UpdateItemData( recvparam.Items );    
    GData.PlayerParams.m_Heros.Remove( recvparam.Hero.lUniqueID );
    GData.PlayerParams.m_Heros.Add( recvparam.Hero.lUniqueID, recvparam.Hero );
  
    if( Hostel.g_Instance != null )
    {
      Hostel.g_Instance.GiftResponse( recvparam.Hero );
    }
  }

  /// <summary>
  /// Replaces the whole town record and sets the town arrival flag.
  /// </summary>
  public void M2C_UpdateTownData( M2C_UpdateTownData protocol ) 
  {
    GData.PlayerParams.m_DBTownData = protocol.dbTownData;
    if( m_MainScreenControll != null )
    {
      m_MainScreenControll.isTownProtocolHasArrived = true;
    }
  }

  /// <summary>
  /// The town record is replaced before the patrol places the treasure at nMonsterIndex and
  /// refreshes its event.
  /// </summary>
  public void M2C_SetTownTreasure( M2C_SetTownTreasure protocol ) 
  {
    GData.PlayerParams.m_DBTownData = protocol.dbTownData;
    if( TownWnd.g_Instance != null )
    {
      TownWnd.g_Instance.m_TownPatrol.SetTreasure( protocol.nMonsterIndex );
      TownWnd.g_Instance.m_TownPatrol.SetEvent();
    }
  }

  public void M2C_GetTownTreasure( M2C_GetTownTreasure protocol ) 
  {
    GData.PlayerParams.m_DBTownData = protocol.dbTownData;
    if( TownWnd.g_Instance != null )
    {
      TownWnd.g_Instance.m_TownPatrol.GetTreasure( protocol );
    }
  }

  public void M2C_SetTowerData( M2C_SetTowerData protocol )
  {
    GData.PlayerParams.m_DBTowerData = protocol.dbTowerData;
    if( TowerWnd.g_Instance != null )
    {
      TowerWnd.g_Instance.Init();
    }
  }

  public void M2C_SetAssociationData( M2C_SetAssociationData protocol )
  {
    if( AssociationWnd.m_Instance != null )
    {
      AssociationWnd.m_Instance.SetData( protocol.dbAssociationData );
    }
  }


  public void M2C_ExchangeCommodity( M2C_ExchangeCommodity protocol ) 
  {
  }

  /// <summary>
  /// The updated hero replaces the stored one. The hostel takes precedence, so when both windows
  /// are open the town patrol is not told.
  /// </summary>
  public void M2C_HeroAddFeel( M2C_HeroAddFeel recvparam ) 
  {
    GData.PlayerParams.m_Heros.Remove( recvparam.dbHeroData.lUniqueID );
    GData.PlayerParams.m_Heros.Add( recvparam.dbHeroData.lUniqueID , recvparam.dbHeroData );

    if( Hostel.g_Instance != null )
    {
      Hostel.g_Instance.PrickHeroResponse( recvparam.dbHeroData );
    }
    else if( TownWnd.g_Instance != null )
    {
      TownWnd.g_Instance.m_TownPatrol.ShowAddFeel( recvparam );
    }
  }

  public void M2C_SellItem( M2C_SellItem recvparam ) {}

  /// <summary>
  /// Heroes, items and equips are stored only when their arrays are non-empty. Money is added only
  /// when positive. The item window receives the raw message.
  /// </summary>
  public void M2C_SendOpenBox( M2C_SendOpenBox protocol )
  {
    if( protocol.heros.Length > 0 )
    {
      GData.PlayerParams.AddHero( protocol.heros );
    }

    if( protocol.items.Length > 0 )
    {
      GData.PlayerParams.UpdateItemData( protocol.items );
    }

    if( protocol.equips.Length > 0 )
    {
      GData.PlayerParams.UpdateEquip( protocol.equips );
    }

    if( protocol.money > 0 )
    {
      GData.PlayerParams.m_lMoney += protocol.money;
    }

    if ( ItemWnd.g_Instance != null )
    {
      ItemWnd.g_Instance.SendOpenBoxCallback( protocol );
    }
  }

  /// <summary>
  /// Only the non-empty groups are copied into the BattleResultGet, and the other fields keep their
  /// defaults. The item window then gets this object through the same SendOpenBoxCallback name used
  /// by M2C_SendOpenBox.
  /// </summary>
  public void M2C_UseFragmentItem( M2C_UseFragmentItem protocol ) 
  {
    BattleResultGet battleget = new BattleResultGet();

    if( protocol.Heros.Length > 0 )
    {
      battleget.HeroDatas = protocol.Heros;
      GData.PlayerParams.AddHero( protocol.Heros );
    }

    if( protocol.items.Length > 0 )
    {
      battleget.ItemDatas = protocol.items;
      GData.PlayerParams.UpdateItemData( protocol.items );
    }

    if( protocol.equips.Length > 0 )
    {
      battleget.EquipDatas = protocol.equips;
      GData.PlayerParams.UpdateEquip( protocol.equips );
    }

    if( ItemWnd.g_Instance != null )
    {
      ItemWnd.g_Instance.SendOpenBoxCallback( battleget );
    }
  }

  public void M2C_UseItem( ProtocolBase protocol ) {}
  public void M2C_HeroUpByItem( ProtocolBase protocol ) {}
  
  public void M2C_CombineHero( M2C_CombineHero recvparam ) {}

  /// <summary>
  /// Plays a sound, replaces the stored hero, logs nExceed and refreshes the rank-up window.
  /// </summary>
  public void M2C_RankUpHero( M2C_RankUpHero recvparam ) 
  {
    GData.PlayAudioClip( "044", null );

    GData.PlayerParams.m_Heros.Remove( recvparam.hero.lUniqueID );
    GData.PlayerParams.m_Heros.Add( recvparam.hero.lUniqueID, recvparam.hero );
    Debug.LogWarning( "M2C_RankUpHero hero:" + recvparam.hero.nExceed );
    if( HeroRankUpWnd.g_Instance != null )
    {
      HeroRankUpWnd.g_Instance.ResetData( recvparam.hero );
    }

  }

  public void M2C_TeamHero( M2C_TeamHero recvparam ) 
  {
    
  }

  /// <summary>
  /// Stores the team heroes, then refreshes each open team list. When the tutorial is waiting for
  /// "Send_ClickAutoTeam", bit 8 of the tutorial flag is set locally before it advances. For
  /// example, a flag of 3 becomes 259.
  /// </summary>
  public void M2C_AtouTeamHero( M2C_AtouTeamHero recvparam ) 
  {
    GData.PlayerParams.AddHero( recvparam.TeamHeros );
    GData.PlayAudioClip( "012a", null );

    if( TeamWnd.g_Instance != null )
    {
      TeamWnd.g_Instance.AutoInTeamHero( recvparam.TeamHeros );
    }

    if( MainMapWnd.g_Instance != null )
    {
      MainMapWnd.g_Instance.m_StageDetail.SetMainTeamList();
    }

    if( ActivityMapWnd.g_Instance != null )
    {
      ActivityMapWnd.g_Instance.m_StageDetail.SetMainTeamList();
    }

    if( TutorialWnd.g_Instance != null && TutorialWnd.g_Instance.TutorialXML.pSendMessage == "Send_ClickAutoTeam" )
    {
      GData.PlayerParams.m_lTutorFlag |= ( 1 << 8 );
      TutorialWnd.g_Instance.ServerResponse();
    }

    if( ActivityWorldBossWnd.g_Instance != null )
    {
      ActivityWorldBossWnd.g_Instance.m_StageDetail.SetMainTeamList();
    }
  }

  public void M2C_UPdateFriendNumber( M2C_UPdateFriendNumber recvparam ) {}

  /// <summary>
  /// Loads normal and activity awards and the invite count, then refreshes the quest icon and
  /// newcomer quest display.
  /// </summary>
  public void M2C_GetAward( M2C_GetAward recvparam ) 
  {
    GData.PlayerParams.GetAward( recvparam.Award );
    GData.PlayerParams.GetActivityAward( recvparam.ActivityAward );
    GData.PlayerParams.m_InviteNumber = recvparam.uInviteNumber;

    m_MainScreenControll.SetQuestRequestIcon();
    m_MainScreenControll.UpdateNewComerQuest();
  }

  /// <summary>
  /// The leader icon changes only for a non-zero ID that differs from the stored one. The hero
  /// windows and the confirmation (strings 440 and 4605) are shown in every case.
  /// </summary>
  public void M2C_ChangeChatPic( M2C_ChangeChatPic recvparam ) 
  {
    if( recvparam.nChatPicXID != 0 && GData.PlayerParams.m_ChatPicXid != recvparam.nChatPicXID )
    {
      GData.PlayerParams.m_ChatPicXid = recvparam.nChatPicXID;
      m_MainScreenControll.SetLeaderIcon();
    }

    if( HeroWnd.g_Instance != null )
    {
      HeroWnd.g_Instance.Order();
      HeroWnd.g_Instance.m_HeroInfo.ShowLeaderIcon();
    }

    if( HeroDetailWnd.g_Instance != null )
    {
      HeroDetailWnd.g_Instance.m_MainHeroInfo.ShowLeaderIcon();
    }

	string str = _STRINGDATA_.GetString(440) + "," + _STRINGDATA_.GetString( 4605 );
    CommonAskWnd.CreateCommonAskWnd( 
      _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 4605 ).pString,
      str,
      null, null );
	
  }

  /// <summary>
  /// The friend town window is set as the main screen's next window, with the action LOAD_NEXT_WND.
  /// If a window is current, Leave is called on it. With no current window there is nothing to
  /// leave, so NextStep runs at once. The friend list is hidden.
  /// </summary>
  public void M2C_VisitFriendTown( M2C_VisitFriendTown recvparam ) 
  {
    m_MainScreenControll.m_NextWnd = VisitTownWnd.CreateVisitTownWnd( recvparam, recvparam.pFriendID );
    m_MainScreenControll.m_NextWnd.transform.parent = m_MainScreenControll.transform;
    m_MainScreenControll.m_NextAction = MainScreenControll.Action.LOAD_NEXT_WND;

    if( m_MainScreenControll.m_NowWnd != null  )
    {
      m_MainScreenControll.m_NowWnd.Leave();
    }
    else
    {
      m_MainScreenControll.NextStep();
    }

    if( FriendWnd.g_Instance != null )
    {
      FriendWnd.g_Instance.gameObject.SetActive( false );
    }
  }

  public void M2C_SaveEventBook( M2C_SaveEventBook recvparam )
  {
  }

  /// <summary>
  /// Adds money, reputation, free points, exp and AP. Convert.ToInt32 throws OverflowException for
  /// an AP outside the int range. Items already stored are updated; new items, heroes and equips
  /// are added only if absent, so existing ones keep their stored records.
  /// </summary>
  public void M2C_SaveAward( M2C_SaveAward recvparam )
  {
    GData.PlayerParams.m_lMoney += recvparam.Money;

    GData.PlayerParams.AddReputation( recvparam.Reputation );
    GData.PlayerParams.AddFreePoints( recvparam.FreePoint );
    GData.PlayerParams.AddExp( recvparam.Exp );

    GData.PlayerParams.m_AP += Convert.ToInt32( recvparam.AP );
    GData.PlayerParams.UpdateItemData( recvparam.Item );

    foreach( DB_ITEM_DATA dbItemData in recvparam.Item )
    {
      if( !GData.PlayerParams.m_Items.ContainsKey( dbItemData.lUniqueID ) )
      {
        GData.PlayerParams.m_Items.Add( dbItemData.lUniqueID,dbItemData );
      }
    }

    foreach(DB_HERO_DATA dbHeroData in recvparam.Hero)
    {
      if(!GData.PlayerParams.m_Heros.ContainsKey(dbHeroData.lUniqueID))
      {
        GData.PlayerParams.m_Heros.Add(dbHeroData.lUniqueID,dbHeroData);
      }
    }

    foreach(DB_EQUIP_DATA dbEquipData in recvparam.Equip)
    {
      if( !GData.PlayerParams.m_Equips.ContainsKey( dbEquipData.lUniqueID ) )
      {
        GData.PlayerParams.m_Equips.Add( dbEquipData.lUniqueID, dbEquipData );
      }
    }

    // cType 0 is a normal award. Its first match in m_GetAwards is removed and its finish time is
    // set to GData.ServerTime, with a record created when none exists. Any other cType removes the
    // matching entry from m_ActivityAwardList instead.
    if( recvparam.cType == 0 )
    {
      int i = GData.PlayerParams.m_GetAwards.FindIndex( ( _AWARDDATA_ x ) => x.id == recvparam.uAwardID );

      if( i >= 0 )
      {
        GData.PlayerParams.m_GetAwards.RemoveAt( i );
      }

      if( GData.PlayerParams.m_Awards.ContainsKey( recvparam.uAwardID ) )
      {
        GData.PlayerParams.m_Awards[ recvparam.uAwardID ].lFinishTime = GData.ServerTime;
      }
      else
      {
        M2C_DB_AWARD_DATA obtAwardData = new M2C_DB_AWARD_DATA();
        obtAwardData.uAwardID = recvparam.uAwardID;
        obtAwardData.lFinishTime = GData.ServerTime;
        GData.PlayerParams.m_Awards.Add( recvparam.uAwardID, obtAwardData );
      }

      m_MainScreenControll.SetQuestRequestIcon();
      m_MainScreenControll.UpdateNewComerQuest();

      // The summary has one line per reward kind, in the order AP, exp, free points, reputation,
      // heroes, items, equips and money. For example, AP 5 and money 100 give two lines, string
      // 194 with 5 and then string 192 with 100.
      string str = string.Empty;

      if( recvparam.AP > 0 )
        str += string.Format( _STRINGDATA_.GetString( 194 ), recvparam.AP ) + "\n";

      if( recvparam.Exp > 0 )
        str += string.Format( _STRINGDATA_.GetString( 195 ), recvparam.Exp ) + "\n";

      if( recvparam.FreePoint > 0 )
        str += string.Format( _STRINGDATA_.GetString( 193 ), recvparam.FreePoint ) + "\n";

      if( recvparam.Reputation > 0 )
        str += string.Format( _STRINGDATA_.GetString( 191 ), recvparam.Reputation ) + "\n";

      if( recvparam.Hero.Length > 0 )
      {
        foreach( DB_HERO_DATA db in recvparam.Hero )
        {
          str += _STRINGDATA_.GetString( 2513 ) + db.HeroData.pName + "\n";
        }
      }

      if( recvparam.Item.Length > 0 )
      {
        foreach( DB_ITEM_DATA db in recvparam.Item )
        {
          str += _STRINGDATA_.GetString( 2514 ) + db.ItemData.pName + "\n";
        }
      }

      if( recvparam.Equip.Length > 0 )
      {
        foreach( DB_EQUIP_DATA db in recvparam.Equip )
        {
          str += _STRINGDATA_.GetString( 2521 ) + db.EquipData.pName + "\n";
        }
      }

      if( recvparam.Money > 0 )
        str += string.Format( _STRINGDATA_.GetString( 192 ), recvparam.Money ) + "\n";

      // The summary window appears when the quest window is open, which also reloads its awards,
      // or else when the newcomer panel is open. Otherwise the award is recorded silently.
      if( QuestWnd.g_Instance != null )
      {
        GData.PlayAudioClip( "002", null );
        CommonAskWnd.CreateCommonAskWnd(
          _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 3006 ).pString, str,
          new CommonAskWnd.Func( this.IsCancel ), new CommonAskWnd.Func( this.IsCancel ) );
        QuestWnd.g_Instance.LoadAward();
      }
      else
      {
        if( m_MainScreenControll.m_NewComerOpen )
        {
          GData.PlayAudioClip( "002", null );
          CommonAskWnd.CreateCommonAskWnd(
            _GAMEDATA_< uint, _STRINGDATA_ >.GetData( 3006 ).pString, str,
            new CommonAskWnd.Func( this.IsCancel ), new CommonAskWnd.Func( this.IsCancel ) );
        }
      }
    }
    else
    {
      int i = GData.PlayerParams.m_ActivityAwardList.FindIndex( ( DB_ACTIVITYAWARD_DATA x ) => x.lUniqueID == recvparam.uAwardID );

      if( i >= 0 )
      {
        GData.PlayerParams.m_ActivityAwardList.RemoveAt( i );
      }
    }


    // Month-login awards go to the keep-login display; others refresh the town resources. Only a
    // normal award (cType 0) is looked up, and GetData must find its uAwardID or this line throws.
    if( recvparam.cType == 0 && _GAMEDATA_<uint,_AWARDDATA_>.GetData( recvparam.uAwardID ).FinType == _AWARDDATA_.AwardFinType.AFT_MONTHLOGIN )
    {
      m_MainScreenControll.KeepLogin( recvparam );
    }
    else if( TownWnd.g_Instance != null )
    {
      TownWnd.g_Instance.UpdateResourceUI();
    }
  }

  public void M2C_GetActivity( M2C_GetActivity recvparam )
  {
    GData.PlayerParams.LoadActivity( recvparam.activityData );

    if (m_MainScreenControll != null)
    {
        m_MainScreenControll.isActivityProtocolHasArrived = true;
    }
  }

  /// <summary>
  /// The point records are loaded; no window is refreshed.
  /// </summary>
  public void M2C_PointRecord( M2C_PointRecord recvparam )
  {
    GData.PlayerParams.LoadPointRecords( recvparam.point_records );
  }

  public void M2C_LockHero( M2C_LockHero recvparam )
  {

  }

  /// <summary>
  /// The token is confirmed through TELRELIN.Native before the charge window is told, so the
  /// confirmation also happens when no charge window is open.
  /// </summary>
  public void M2C_InAppBilling( M2C_InAppBilling recvparam )
  {
    TELRELIN.Native.AskToConfirm( recvparam.pToken );
    if( ChargeWnd.g_Instance != null )
    {
      ChargeWnd.g_Instance.M2C_InAppBilling( recvparam );
    }
  }

  public void M2C_UpdateMessage( M2C_UpdateMessage recvparam )
  {
    GData.PlayerParams.m_pMessage = recvparam.pMessage;
  }

  /// <summary>
  /// Only lock type 3 saves pResult to PlayerPrefs. Every lock type replaces GData.g_pAccount in
  /// memory and shows string 754.
  /// </summary>
  public void M2C_AccountLock( M2C_AccountLock recvparam )
  {
    if( recvparam.cLockType == 3 )
    {
		PlayerPrefs.SetString("Account", recvparam.pResult);
    }
    GData.g_pAccount = recvparam.pResult;

    CommonAskWnd.CreateCommonAskWnd( string.Empty,
      _GAMEDATA_<uint, _STRINGDATA_>.GetData( 754 ).pString,
      null, null );
  }

  /// <summary>
  /// Only cResult 0 applies anything. Each non-zero reward adds a part, and ". " is appended to the
  /// format string itself. For example, uMoney 50 and uItem set give string 192 formatted with 50
  /// and string 196 formatted with the item's name.
  /// </summary>
  public void M2C_GetVItemForCardNo( M2C_GetVItemForCardNo recvparam )
  {
    if( recvparam.cResult == 0 )
    {
      GData.PlayerParams.LoadSelfData( recvparam.selfData );

      if( recvparam.Item.Length > 0 )
      {
        GData.PlayerParams.UpdateItemData( recvparam.Item );
      }

      m_MainScreenControll.LoadSelfData();

      string str = string.Empty;

      if( recvparam.uMoney != 0 )
      {
        str += string.Format( _STRINGDATA_.GetString( 192 ) + ". " , recvparam.uMoney );
      }

      if( recvparam.uFreindPoint != 0 )
      {
        str += string.Format( _STRINGDATA_.GetString( 191 ) +  ". ", recvparam.uFreindPoint );
      }

      if( recvparam.uFreePoint != 0 )
      {
        str += string.Format( _STRINGDATA_.GetString( 193 ) + ". ", recvparam.uFreePoint );
      }

      if( recvparam.uItem != 0 )
      {
        str += string.Format( _STRINGDATA_.GetString( 196 ) + ". ", _GAMEDATA_< uint,_ITEMDATA_>.GetData( recvparam.uItem ).pName );
      }

      CommonAskWnd.CreateCommonAskWnd( _GAMEDATA_< uint, _STRINGDATA_ >.GetData(172).pString , str, 
        null, null );
    }
  }

  /// <summary>
  /// Each book entry replaces the stored one under its hero key.
  /// </summary>
  public void M2C_UpdateAdventurerBook( M2C_UpdateAdventurerBook recvparam ) 
  {
    foreach( DB_HEROBOOK_DATA data in recvparam.dbBookData )
    {
      GData.PlayerParams.m_HeroBookList.Remove( data.hero );
      GData.PlayerParams.m_HeroBookList.Add( data.hero, data );
    }
  }

  /// <summary>
  /// IAB_INFO stores the purchase limits and lets the charge window continue billing. The two
  /// limit-over results show strings 3530 and 3529 under title 3509. Any other result is ignored.
  /// </summary>
  public void M2C_SetIabLimit( M2C_SetIabLimit recvparam )
  {
    switch( recvparam.cResult )
    {
      case ( byte )_IABLIMITDATA_.IabLimitResult.IAB_INFO:
        {
          GData.PlayerParams.m_DBIabLimitData = recvparam.cIabLimitData;
          if( ChargeWnd.g_Instance != null )
          {
            ChargeWnd.g_Instance.GoIabBilling();
          }
          break;
        }
      case ( byte )_IABLIMITDATA_.IabLimitResult.IAB_BASIC_LIMIT_OVER:
        {
          CommonAskWnd.CreateCommonAskWnd( _GAMEDATA_<uint, _STRINGDATA_>.GetData( 3509 ).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData( 3530 ).pString, null, null );
          break;
        }
      case ( byte )_IABLIMITDATA_.IabLimitResult.IAB_ADVANCED_LMIT_OVER:
        {
          CommonAskWnd.CreateCommonAskWnd( _GAMEDATA_<uint, _STRINGDATA_>.GetData( 3509 ).pString, _GAMEDATA_<uint, _STRINGDATA_>.GetData( 3529 ).pString, null, null );
          break;
        }
      default:
        break;
    } 
  }

  /// <summary>
  /// The book entry is replaced and the free points are added. The message shows string 519, a
  /// blank line, and string 522 formatted with the point count.
  /// </summary>
  public void M2C_GettAdventurerBookBonus( M2C_GettAdventurerBookBonus recvparam ) 
  {
    GData.PlayerParams.m_HeroBookList.Remove( recvparam.dbBookData.hero );
    GData.PlayerParams.m_HeroBookList.Add( recvparam.dbBookData.hero, recvparam.dbBookData );

    GData.PlayerParams.AddFreePoints( recvparam.bonusData.Point );

    m_MainScreenControll.LoadSelfData();

    string str = _GAMEDATA_<uint, _STRINGDATA_>.GetData( 519 ).pString;
    str += "\n\n";
    str += string.Format( _GAMEDATA_<uint, _STRINGDATA_>.GetData( 522 ).pString, recvparam.bonusData.Point );

    CommonAskWnd.CreateCommonAskWnd( string.Empty, str,
    new CommonAskWnd.Func( this.IsCancel ), new CommonAskWnd.Func( this.IsCancel ) );
  }

  public void M2C_GetGuildData( M2C_GetGuildData protocol ) 
  {
    m_MainScreenControll.gw.SetGData( protocol );
  }

  public void M2C_CreateGuild( M2C_CreateGuild protocol ) {}

  public void M2C_SearchGuilds( M2C_SearchGuilds recvparam ) 
  {
    m_MainScreenControll.gw.GetSGData( recvparam );
  }

  public void M2C_GuildApply( M2C_GuildApply recvparam ) {}
  public void M2C_CancelGuildApply( M2C_CancelGuildApply recvparam ) { }
  public void M2C_GuildApplyCheck( M2C_GuildApplyCheck recvparam ) { }
  public void M2C_LeaveTheGuild( M2C_LeaveTheGuild recvparam ) { }
  public void M2C_ExpelGuildMember( M2C_ExpelGuildMember recvparam ) { }
  public void M2C_ReplaceGuildMaster( M2C_ReplaceGuildMaster recvparam ) { }
  public void M2C_ExploreResume( M2C_ExploreResume recvparam ) { }
  public void M2C_LockFriend( M2C_LockFriend recvparam ) { }

  /// <summary>
  /// The mail window is refreshed only when a stored mail was actually removed.
  /// </summary>
  public void M2C_DelMail( M2C_DelMail recvparam ) 
  {
    if( GData.PlayerParams.m_Mails.ContainsKey( recvparam.lUniqueID ) )
    {
      GData.PlayerParams.m_Mails.Remove( recvparam.lUniqueID );
      
      if( MailWnd.g_Instance != null )
      {
        MailWnd.g_Instance.SetData();
      }
    }
  }

  public void M2C_SendMail( M2C_SendMail recvparam ) 
  {
    
  }

  /// <summary>
  /// Removes the claimed mail, then loads resources, points and items. New heroes and equips are
  /// added only if their lUniqueID is not stored yet. The mail icon is set right after the removal,
  /// and the mail window is refreshed last.
  /// </summary>
  public void M2C_GetMailAward( M2C_GetMailAward recvparam ) 
  {
    M2C_DB_MAIL_DATA OldData = new M2C_DB_MAIL_DATA();
    if( GData.PlayerParams.m_Mails.TryGetValue( recvparam.lUniqueID, out OldData ) )
    {
      GData.PlayerParams.m_Mails.Remove( recvparam.lUniqueID );
    } 

    m_MainScreenControll.SetMailAwardIcon();
    GData.PlayerParams.LoadResources( recvparam.Resources );  

    foreach( DB_HERO_DATA db in recvparam.heros )
    {
      if( !GData.PlayerParams.m_Heros.ContainsKey( db.lUniqueID ) )
      {
        GData.PlayerParams.m_Heros.Add( db.lUniqueID, db );
      }
    }

    foreach( DB_EQUIP_DATA db in recvparam.equips )
    {
      if( !GData.PlayerParams.m_Equips.ContainsKey( db.lUniqueID ) )
      {
        GData.PlayerParams.m_Equips.Add( db.lUniqueID, db );
      }
    }

    if( recvparam.items.Length > 0 )
    {
      GData.PlayerParams.UpdateItemData( recvparam.items );
    }

    GData.PlayerParams.LoadPoints( recvparam.Points );  

    if( MailWnd.g_Instance != null )
    {
      MailWnd.g_Instance.SetData();
    }
  }

  /// <summary>
  /// Works like M2C_GetMailAward for a list of claimed mails. IDs not stored are skipped. A
  /// non-empty pNote is shown in an item window under title 3006.
  /// </summary>
  public void M2C_GetListMailAward( M2C_GetListMailAward recvparam ) 
  {
    if( recvparam.lUniqueIDs.Length > 0 )
    {
      foreach( long uid in recvparam.lUniqueIDs )
      {
        M2C_DB_MAIL_DATA OldData = new M2C_DB_MAIL_DATA();
        if( GData.PlayerParams.m_Mails.TryGetValue( uid, out OldData ) )
        {
          GData.PlayerParams.m_Mails.Remove( uid );
        } 
      }
    }

    m_MainScreenControll.SetMailAwardIcon();
    GData.PlayerParams.LoadResources( recvparam.Resources );  

    foreach( DB_HERO_DATA db in recvparam.heros )
    {
      if( !GData.PlayerParams.m_Heros.ContainsKey( db.lUniqueID ) )
      {
        GData.PlayerParams.m_Heros.Add( db.lUniqueID, db );
      }
    }

    if( recvparam.items.Length > 0 )
    {
      GData.PlayerParams.UpdateItemData( recvparam.items );
    }

    GData.PlayerParams.LoadPoints( recvparam.Points );  

    if( MailWnd.g_Instance != null )
    {
      MailWnd.g_Instance.SetData();
    }

    if( recvparam.pNote != string.Empty )
    {
      CommonItemYesWnd.CreateCommonItemYesWnd( 
        _GAMEDATA_<uint, _STRINGDATA_>.GetData( 3006 ).pString, 
        recvparam.pNote, null );
    }
  }

  /// <summary>
  /// Award records are updated, then the quest icon and newcomer quest display are refreshed.
  /// </summary>
  public void M2C_UpdateAwardRecord( M2C_UpdateAwardRecord recvparam )
  {
    GData.PlayerParams.UpdateAwardRecordData( recvparam.AwardRecordDatas );

    m_MainScreenControll.SetQuestRequestIcon();
    m_MainScreenControll.UpdateNewComerQuest();
  }

  /// <summary>
  /// Replaces the returned heroes and sets IFT_DONE in m_uFlag with a bitwise OR, keeping the other
  /// bits. It then loads resources, map data with two empty ID arrays, point records and hero
  /// books, and reloads the bulletin if the main page is showing.
  /// </summary>
  public void M2C_FinishTutorial( M2C_FinishTutorial recvparam ) 
  {
    foreach( DB_HERO_DATA db in recvparam.heros )
    {
      GData.PlayerParams.m_Heros.Remove( db.lUniqueID );
      GData.PlayerParams.m_Heros.Add( db.lUniqueID, db );
    }

    GData.PlayerParams.m_uFlag = GData.PlayerParams.m_uFlag | ( uint )_PLAYERINFORMATIONDATA_.INFO_FIRSTTUTORIAL.IFT_DONE;

    GData.PlayerParams.LoadResources( recvparam.resources );  
    GData.PlayerParams.LoadMapData( recvparam.map, new uint[ 0 ], new uint[ 0 ] );
    GData.PlayerParams.LoadPointRecords( recvparam.point_record );
    GData.PlayerParams.LoadHeroBook( recvparam.herobooks );
    m_MainScreenControll.UpdatePlayer();

    if( m_MainScreenControll.m_NowWnd is MainPageWndControl )
    {
      ( ( MainPageWndControl )( m_MainScreenControll.m_NowWnd ) ).LoadMainBulletin();
    }
  }

  public void M2C_HeroExplore( M2C_HeroExplore recvparam ) {}
  public void M2C_GetExploreResult( M2C_GetExploreResult recvparam ) {}
  public void M2C_GetExploreTreasure( M2C_GetExploreTreasure recvparam ) {}
  
  /// <summary>
  /// Rewards are applied like in M2C_SaveAward, without equips. The award bookkeeping, icons, sound
  /// and note run only when the quest window is open. For example, uNormalAward {7, 9} removes both
  /// IDs from m_GetAwards and stamps both in m_Awards.
  /// </summary>
  public void M2C_FastGet( M2C_FastGet recvparam ) 
  {
    GData.PlayerParams.m_lMoney += recvparam.Money;

    GData.PlayerParams.AddReputation( recvparam.Reputation );
    GData.PlayerParams.AddFreePoints( recvparam.FreePoint );
    GData.PlayerParams.AddExp( recvparam.Exp );

    GData.PlayerParams.m_AP += Convert.ToInt32( recvparam.AP );
    GData.PlayerParams.UpdateItemData( recvparam.Item );

    foreach( DB_ITEM_DATA dbItemData in recvparam.Item )
    {
      if( !GData.PlayerParams.m_Items.ContainsKey( dbItemData.lUniqueID ) )
      {
        GData.PlayerParams.m_Items.Add( dbItemData.lUniqueID, dbItemData );
      }
    }

    foreach( DB_HERO_DATA dbHeroData in recvparam.Hero )
    {
      if( !GData.PlayerParams.m_Heros.ContainsKey( dbHeroData.lUniqueID ) )
      {
        GData.PlayerParams.m_Heros.Add( dbHeroData.lUniqueID, dbHeroData );
      }
    }

    if( QuestWnd.g_Instance != null )
    {
      foreach( uint id in recvparam.uNormalAward )
      {
        int i = GData.PlayerParams.m_GetAwards.FindIndex( ( _AWARDDATA_ x ) => x.id == id );
        if( i >= 0 )
        {
          GData.PlayerParams.m_GetAwards.RemoveAt( i );
        }

        if( GData.PlayerParams.m_Awards.ContainsKey( id ) )
        {
          GData.PlayerParams.m_Awards[ id ].lFinishTime = GData.ServerTime;
        }
        else
        {
          M2C_DB_AWARD_DATA obtAwardData = new M2C_DB_AWARD_DATA();
          obtAwardData.uAwardID = id;
          obtAwardData.lFinishTime = GData.ServerTime;
          GData.PlayerParams.m_Awards.Add( id, obtAwardData );
        } 
      }

      m_MainScreenControll.SetQuestRequestIcon();
      m_MainScreenControll.UpdateNewComerQuest();

      GData.PlayAudioClip( "002", null );
      if (recvparam.pNote != string.Empty)
      {
          CommonItemYesWnd.CreateCommonItemYesWnd(
              _GAMEDATA_<uint, _STRINGDATA_>.GetData(3006).pString,
              recvparam.pNote, null);
      }
      QuestWnd.g_Instance.LoadAward();
    }
  }

  /// <summary>
  /// Shows string 4715 under title 4702; nothing is stored.
  /// </summary>
  public void M2C_ProduceContinueCode( M2C_ProduceContinueCode recvparam )
  {
    CommonAskWnd.CreateCommonAskWnd(
      _STRINGDATA_.GetString( 4702 ),
      _STRINGDATA_.GetString( 4715 ) , null, null );
  }

  public void M2C_MKCheck( M2C_MKCheck recvparam ) 
  {
    
  }

  public void M2C_SendEnergy( M2C_SendEnergy recvparam ) 
  {
  }

  public void M2C_ReciveEnergy( M2C_ReciveEnergy recvparam ) 
  {
  }

  /// <summary>
  /// The month-login record replaces any entry at AWARD_RECORD_MONTHLOGIN. Resources and points are
  /// loaded before the main screen shows the record.
  /// </summary>
  public void M2C_MONTHLOGIN( M2C_MONTHLOGIN recvparam )
  {
    if( GData.PlayerParams.m_AwardRecords.ContainsKey( AWARD_RECORD_MONTHLOGIN ) )
    {
      GData.PlayerParams.m_AwardRecords.Remove( AWARD_RECORD_MONTHLOGIN );
    }

    GData.PlayerParams.m_AwardRecords.Add( AWARD_RECORD_MONTHLOGIN, recvparam.AwardRecord );

    GData.PlayerParams.LoadResources( recvparam.Resources );  
    GData.PlayerParams.LoadPoints( recvparam.points );  

    m_MainScreenControll.UpdatePlayer();
    m_MainScreenControll.MonthLogin( recvparam.AwardRecord );
  }

  public void M2C_GetItemShop( ProtocolBase protocol ) {}
  public void M2C_BuyItemShop( ProtocolBase protocol ) {}
  public void M2C_BuyMoney( ProtocolBase protocol )  {}
  public void M2C_GetDailyActivityAward( ProtocolBase protocol ) {}

  public void M2C_UpdataDailyActivity( M2C_UpdataDailyActivity recvparam )
  {
    GData.PlayerParams.m_DailyActivity = recvparam.DailyActivity;
  }

  public void M2C_GetRank( ProtocolBase protocol ) {}
  public void M2C_UpdateBirthDate( ProtocolBase protocol ) {}

  /// <summary>
  /// The eater equip is updated and the consumed equips are deleted. The message formats string
  /// 2868 with the old and new exp; for example, 120 and 300 give the arguments "120" and "300".
  /// </summary>
  public void M2C_EquipMerge( M2C_EquipMerge recvparam )
  {
    GData.PlayerParams.UpdateEquip( new DB_EQUIP_DATA[] { recvparam.Eater } );
    GData.PlayerParams.DeleteEquip( recvparam.Foods );

    if( m_MainScreenControll != null )
    {
      m_MainScreenControll.LoadSelfData();
    }

    if( EquipMergeWnd.g_Instance != null )
    {
      EquipMergeWnd.g_Instance.ResetData( recvparam );
    }
    GData.PlayAudioClip( "006a", null );

    CommonAskWnd.CreateCommonAskWnd( 
      _STRINGDATA_.GetString( 3006 ),
      string.Format( _STRINGDATA_.GetString( 2868 ), recvparam.lEaterOldExp.ToString(), recvparam.Eater.lExp.ToString() ),
      new CommonAskWnd.Func( this.IsCancel ), new CommonAskWnd.Func( this.IsCancel ) );
  }

  /// <summary>
  /// The lock change arrives as a full equip record, stored through UpdateEquip and then shown by
  /// the equip window.
  /// </summary>
  public void M2C_EquipLock( M2C_EquipLock recvparam )
  {
    GData.PlayerParams.UpdateEquip( new DB_EQUIP_DATA[] { recvparam.dbEquip } );

    if( EquipWnd.g_Instance != null )
    {
      EquipWnd.g_Instance.RefreshData( recvparam.dbEquip );
    }
  }

  /// <summary>
  /// Updates the equip, refreshes the main screen and rank-up window, and plays a sound.
  /// </summary>
  public void M2C_RankUpEquip( M2C_RankUpEquip recvparam )
  {
    GData.PlayerParams.UpdateEquip( new DB_EQUIP_DATA[] { recvparam.Equip } );

    if( m_MainScreenControll != null )
    {
      m_MainScreenControll.LoadSelfData();
    }

    if( EquipRankUpWnd.g_Instance != null )
    {
      EquipRankUpWnd.g_Instance.ResetData( recvparam.Equip );
    }

    GData.PlayAudioClip( "006b", null );
  }

  /// <summary>
  /// The sold equips are deleted before the sell window resets its units and page. The server's
  /// result text is shown as is.
  /// </summary>
  public void M2C_SellEquipS( M2C_SellEquipS recvparam )
  {
    GData.PlayerParams.DeleteEquip( recvparam.equips );
    if( m_MainScreenControll != null )
    {
      m_MainScreenControll.LoadSelfData();
    }

    if( EquipSellWnd.g_Instance != null )
    {
      GData.PlayAudioClip( "015c", null );
      EquipSellWnd.g_Instance.ResetAllUnit();
      EquipSellWnd.g_Instance.UpdatePage();
    }

    CommonAskWnd.CreateCommonAskWnd( string.Empty, recvparam.pResultMessage,
      new CommonAskWnd.Func( this.IsCancel ), new CommonAskWnd.Func( this.IsCancel ) );
  }

  /// <summary>
  /// The old and new nElementAtk values are shown only when the element result window is open. The
  /// update window is refreshed independently.
  /// </summary>
  public void M2C_EquipUpdateElement( M2C_EquipUpdateElement recvparam )
  {
    GData.PlayerParams.UpdateEquip( new DB_EQUIP_DATA[] { recvparam.equipData } );

    if( m_MainScreenControll != null )
    {
      m_MainScreenControll.LoadSelfData();
    }

    if( EquipElementResult.g_Instance != null )
    {
      CommonItemYesWnd.CreateCommonItemYesWnd(_GAMEDATA_<uint,_STRINGDATA_>.GetData(3006).pString,
          string.Format(_STRINGDATA_.GetString(2867),recvparam.oldElementAtk.ToString(),recvparam.equipData.nElementAtk.ToString()),
        null );

      EquipElementResult.g_Instance.ResetData( recvparam.equipData );
    }

    if( EquipUpdateElementWnd.g_Instance != null )
    {
      EquipUpdateElementWnd.g_Instance.ResetData( recvparam.equipData );
    }

  }

  /// <summary>
  /// Updates the equip, refreshes the exceed window, and shows the server's result text.
  /// </summary>
  public void M2C_EquipExceed( M2C_EquipExceed recvparam )
  {
    GData.PlayerParams.UpdateEquip( new DB_EQUIP_DATA[] { recvparam.equipData } );

    if( m_MainScreenControll != null )
    {
      m_MainScreenControll.LoadSelfData();
    }

    if( EquipExceedWnd.g_Instance != null )
    {
      EquipExceedWnd.g_Instance.resetData( recvparam.equipData );
    }

    CommonAskWnd.CreateCommonAskWnd( string.Empty, recvparam.pResultMessage, 
      new CommonAskWnd.Func( this.IsCancel ), new CommonAskWnd.Func( this.IsCancel ) );
  }

  /// <summary>
  /// The returned heroes replace the stored ones. During the tutorial step "Send_ChangeHeroEquip"
  /// the tutorial advances instead of showing the result text.
  /// </summary>
  public void M2C_HeroEquip( M2C_HeroEquip recvparam )
  {
    foreach( DB_HERO_DATA db in recvparam.lEquipHeroS )
    {
      GData.PlayerParams.m_Heros.Remove( db.lUniqueID );
      GData.PlayerParams.m_Heros.Add( db.lUniqueID, db );
    }

    if( HeroEquipWnd.g_Instance != null )
    {
      HeroEquipWnd.g_Instance.ResetData( recvparam.lEquipHeroS );
    }

    if( EquipDetailWnd.g_Instance != null )
    {
      EquipDetailWnd.g_Instance.SetData( EquipDetailWnd.g_Instance.m_Equip );
    }

    if( TutorialWnd.g_Instance != null && TutorialWnd.g_Instance.TutorialXML.pSendMessage == "Send_ChangeHeroEquip" )
    {
      TutorialWnd.g_Instance.ServerResponse();
    }
    else
    {
      CommonAskWnd.CreateCommonAskWnd( string.Empty, recvparam.pResultMessage, new CommonAskWnd.Func( this.IsCancel ), new CommonAskWnd.Func( this.IsCancel ) );
    }
  }

  /// <summary>
  /// The hero record is replaced before the exceed window resets, then a sound plays.
  /// </summary>
  public void M2C_HeroLevelLimitUp( M2C_HeroLevelLimitUp recvparam )
  {
    GData.PlayerParams.m_Heros.Remove( recvparam.hero.lUniqueID );
    GData.PlayerParams.m_Heros.Add( recvparam.hero.lUniqueID, recvparam.hero );

    if( HeroExceedWnd.g_Instance != null )
    {
      HeroExceedWnd.g_Instance.ResetData( recvparam.hero );
    }
    GData.PlayAudioClip( "009", null );

  }

  /// <summary>
  /// The flag is always stored. When the tutorial window is locked, nothing else runs; otherwise
  /// the tutorial advances and the main screen rechecks it.
  /// </summary>
  public void M2C_SendTutorFlag( M2C_SendTutorFlag recvparam )
  {
    GData.PlayerParams.m_lTutorFlag = recvparam.uTutorFlag;

    if( TutorialWnd.g_Instance != null && TutorialWnd.g_Instance.locked )
      return;

    if( TutorialWnd.g_Instance != null )
    {
      TutorialWnd.g_Instance.ServerResponse();
    }

    if( MainScreenControll.g_Instance != null )
    {
      MainScreenControll.g_Instance.CheckTutorial();
    }
  }

  public void M2C_GetWorldBossRank( M2C_GetWorldBossRank recvparam )
  {
    if( WorldBossWnd.g_Instance != null )
    {
      WorldBossWnd.g_Instance.M2C_GetWorldBossRank( recvparam );
    }
  }

  public void M2C_GetActivityWorldBossRank( M2C_GetActivityWorldBossRank recvparam )
  {
    if( ActivityWorldBossWnd.g_Instance != null )
    {
      ActivityWorldBossWnd.g_Instance.M2C_GetActivityWorldBossRank( recvparam );
    }
  }

  /// <summary>
  /// A non-zero StringID means an error. It shows that string under title 144, with an OK callback
  /// that closes the world boss window, and returns without storing boss data. Otherwise both boss
  /// records are stored and the window is refreshed.
  /// </summary>
  public void M2C_UpdateWorldBoss( M2C_UpdateWorldBoss recvparam )
  {
    if( recvparam.StringID != 0 )
    {
      CommonAskWnd.Func func = () =>
      {
        if( WorldBossWnd.g_Instance != null )
        {
          WorldBossWnd.g_Instance.OnBackButtonClick( null );
        }
        return true;
      };

      CommonAskWnd.CreateCommonAskWnd(
        _STRINGDATA_.GetString( 144 ), _STRINGDATA_.GetString( recvparam.StringID ), func, null );

      return;
    }

    GData.PlayerParams.m_WorldBoss = recvparam.WorldBoss;
    GData.PlayerParams.m_MonsterBoss = recvparam.MonsterBoss;
    if( WorldBossWnd.g_Instance != null )
    {
      WorldBossWnd.g_Instance.SetData( recvparam );
    }
  }
  /// <summary>
  /// The stored record is replaced only when the incoming Times is larger. For example, stored 3
  /// and incoming 4 replace it, while an incoming 3 keeps the old one. The window gets the message
  /// either way.
  /// </summary>
  public void M2C_UpdateActivityWorldBoss ( M2C_UpdateActivityWorldBoss recvparam )
  {
    if( recvparam.WorldBoss.Times > GData.PlayerParams.m_ActivityWorldBoss.Times )
    {
      GData.PlayerParams.m_ActivityWorldBoss = recvparam.WorldBoss;
    }

    if( ActivityWorldBossWnd.g_Instance != null )
    {
      ActivityWorldBossWnd.g_Instance.SetData( recvparam );
    }
  }
  /// <summary>
  /// The encounter data is stored and the main screen shows its encounter button.
  /// </summary>
  public void M2C_TriggerEncounterBattle( M2C_TriggerEncounterBattle recvparam )
  {
    GData.PlayerParams.m_DBEncounterBattleData = recvparam.DBEncounter;
    if( MainScreenControll.g_Instance != null )
    {
      MainScreenControll.g_Instance.OpenEncounterBtn();
    }
  }
  /// <summary>
  /// A non-null award record replaces the one at the AFT_ENCOUNTERBOSSCOUNT key and opens the
  /// encounter window from the battle. The encounter data is stored only when it belongs to this
  /// player's login ID.
  /// </summary>
  public void M2C_UpdateEncounterBoss( M2C_UpdateEncounterBoss recvparam )
  {
    if( recvparam.AwardRecord != null )
    {
      if( GData.PlayerParams.m_AwardRecords.ContainsKey( ( byte )_AWARDDATA_.AwardFinType.AFT_ENCOUNTERBOSSCOUNT ) )
      {
        GData.PlayerParams.m_AwardRecords.Remove( ( byte )_AWARDDATA_.AwardFinType.AFT_ENCOUNTERBOSSCOUNT );
      }

      GData.PlayerParams.m_AwardRecords.Add( ( byte )_AWARDDATA_.AwardFinType.AFT_ENCOUNTERBOSSCOUNT, recvparam.AwardRecord );

      if( BattleWnd.g_Instance != null )
      {
        BattleWnd.g_Instance.OpenEncounterBattleWnd();
      }
    }

    if( recvparam.DBEncounter.lPlayerID == GData.PlayerParams.m_lLoginID )
    {
      GData.PlayerParams.m_DBEncounterBattleData = recvparam.DBEncounter;
    }

    if( MainScreenControll.g_Instance != null )
    {
      MainScreenControll.g_Instance.OpenEncounterBtn();
    }
  }
  /// <summary>
  /// The item record is updated before the encounter window sends its battle request.
  /// </summary>
  public void M2C_CheckOpenEncounterBattleItem( M2C_CheckOpenEncounterBattleItem recvparam )
  {
    GData.PlayerParams.UpdateItemData( new DB_ITEM_DATA[] { recvparam.DBItem } );

    if( EncounterBattleWnd.g_Instance != null )
    {
      EncounterBattleWnd.g_Instance.SendCreateBattle();
    }
  }
  /// <summary>
  /// Loads items, points and resources and replaces the encounter award record. It then shows pNote
  /// with an OK callback that closes the encounter window.
  /// </summary>
  public void M2C_GetEncounterBattleAward( M2C_GetEncounterBattleAward recvparam )
  {
    GData.PlayerParams.UpdateItemData( recvparam.DBItem );
    GData.PlayerParams.LoadPoints( recvparam.Points );
    GData.PlayerParams.LoadResources( recvparam.Resources );

    if( GData.PlayerParams.m_AwardRecords.ContainsKey( ( byte )_AWARDDATA_.AwardFinType.AFT_ENCOUNTERBOSSCOUNT ) )
    {
      GData.PlayerParams.m_AwardRecords.Remove( ( byte )_AWARDDATA_.AwardFinType.AFT_ENCOUNTERBOSSCOUNT );
    }
    GData.PlayerParams.m_AwardRecords.Add( ( byte )_AWARDDATA_.AwardFinType.AFT_ENCOUNTERBOSSCOUNT, recvparam.AwardRecord );

    if( MainScreenControll.g_Instance != null )
    {
      MainScreenControll.g_Instance.UpdatePlayer();
    }

    CommonAskWnd.Func func = () =>
      {
        if( EncounterBattleWnd.g_Instance != null )
        {
          EncounterBattleWnd.g_Instance.OnBackButtonClick( null );
        }
        return true;
      };

    CommonAskWnd.CreateCommonAskWnd(
        _STRINGDATA_.GetString( 144 ), recvparam.pNote , func, null );

  }

  /// <summary>
  /// Keeps the whole rank reply in PlayerParams. The PVP handlers below patch fields of this
  /// object, so it must have arrived first.
  /// </summary>
  public void M2C_GetPVPRank(M2C_GetPVPRank recvparam)
  {
    GData.PlayerParams.m_GetPVPRank = recvparam;

    if ( TownWnd.g_Instance != null )
    {
      TownWnd.g_Instance.OpenPVPWnd( recvparam );
    }
  }

  /// <summary>
  /// The player's PVP data is updated for every result. Only BATTLE_QUEUED_FALSE prepares the PVP
  /// join request and moves to the server in the message, as M2C_JoinBattle does for result 7.
  /// </summary>
  public void M2C_StartPVPFight( M2C_StartPVPFight recvparam )
  {
    GData.PlayerParams.m_GetPVPRank.PlayerPVP = recvparam.PlayerPVPData;
    if (recvparam.cResult == ( byte )NetworkController.JoinBattleResult.BATTLE_QUEUED_FALSE)
    {
      GData.PlayerParams.m_ChangeMapPVPBattle = new C2M_ChangeMapPVPBattle();
      GData.PlayerParams.m_ChangeMapPVPBattle.lHeroIDs = recvparam.PlayerPVPData.lHeroUIDs;
      GData.PlayerParams.m_ChangeMapPVPBattle.sRoomName = recvparam.sRoomName;
      GData.gameMainObject.StartCoroutine( ChangeMapServer( recvparam.wPort, recvparam.pIP ) );
    }
  }

  /// <summary>
  /// Refreshes the stored top list, the player's own PVP data and the player's rank index from the
  /// fight result.
  /// </summary>
  public void M2C_PVPFightResult( M2C_PVPFightResult recvparam )
  {
    GData.PlayerParams.m_GetPVPRank.aDBPVPData = recvparam.PVPDataRank100;
    GData.PlayerParams.m_GetPVPRank.PlayerPVP = recvparam.DBPVPData;
    GData.PlayerParams.m_GetPVPRank.PlayerIndex = recvparam.PlayerRank;
  }
  
  /// <summary>
  /// ToList copies both arrays into new lists for the PVP window.
  /// </summary>
  public void M2C_LookPVPRankHero( M2C_LookPVPRankHero recvparam )
  {
    if ( PVPWnd.g_Instance != null )
    {
      PVPWnd.g_Instance.ShowPVPTeamHero( recvparam.aDBHeros.ToList(), recvparam.aDBEquips.ToList() );
    }
  }

  /// <summary>
  /// The player's PVP data is replaced and handed to the PVP window.
  /// </summary>
  public void M2C_ClosePVPRoom( M2C_ClosePVPRoom recvparam )
  {
    GData.PlayerParams.m_GetPVPRank.PlayerPVP = recvparam.PlayerPVP;

    if (PVPWnd.g_Instance != null)
    {
      PVPWnd.g_Instance.SetPVPTeamHeroData( recvparam.PlayerPVP );
    }
  }

  /// <summary>
  /// Passes the pay identity, order number and amount to GameBossPlugin.g_Instance.
  /// </summary>
  public void M2C_GetPayOrderNoResult( M2C_GetPayOrderNoResult recvparam )
  {
    GameBossPlugin.g_Instance.GameBossPay( recvparam.payIdentity, recvparam.orderNo, recvparam.amount );
  }

  /// <summary>
  /// Used as both callbacks for information windows. It takes no action and returns true.
  /// </summary>
  private bool IsCancel()
  {
    return true;
  }

  /// <summary>
  /// Resets PlayerParams to a new instance, starts a fresh login flow, and destroys this
  /// controller. The tutorial window is removed with DestroyImmediate, so it is gone before the new
  /// flow's first frame instead of at the end of this one.
  /// </summary>
  public bool OnClickOKAndCancelWhenDisconnect()
  {
    GData.PlayerParams = new PlayerParams();
    GameObject loginflowControl = new GameObject("LoginflowContObject");
    loginflowControl.AddComponent<LoginflowController>();
    if( TutorialWnd.g_Instance != null )
    {
      DestroyImmediate( TutorialWnd.g_Instance.gameObject );
    }
    Destroy( this.gameObject );
    return true;
  }
}
