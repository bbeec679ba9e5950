/*
 * Turns a received byte array into a message object of the matching concrete type. The one static
 * method asks ProtocolBase to read the message ID out of the buffer and switches on that ID. The
 * matching case creates a fresh instance of the class that shares the case label's name, lets that
 * instance's Unpack read the same complete buffer, and returns it typed as ProtocolBase. An ID
 * with no case yields a new, unfilled ProtocolBase rather than null or an exception. Nothing is
 * kept between calls, so the only ordering the code relies on is inside one call: the ID is read
 * first, then the type-specific Unpack runs.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
/// <summary>
/// Declared static and holds no fields, so nothing has to be constructed or initialised before use,
/// and one call cannot change the result of another. Nothing here looks types up by reflection or
/// from a registration table. A message class is produced by this class only if the switch has a
/// case for it, so supporting a new message means adding its case here as well as its enum member
/// and class.
/// </summary>
public static class ProtocolBaseUtillity
{
	/// <summary>
	/// The return type is the common base, so callers must test or cast the result, for example
	/// with is or as, to reach the fields of the concrete message. Every path ends by returning a
	/// newly constructed object, so this method itself never returns null. Exceptions from
	/// UnpackProtocolID or from any Unpack are not caught here; they reach the caller and no object
	/// is returned.
	/// </summary>
	public static ProtocolBase CreateProtocolByBinary(byte[] binary)
	{
		// The ID is read once, before any object exists, because the concrete type to build
		// depends on it. This method does no null or length check of its own on binary. How a
		// short or empty array is treated is decided inside ProtocolBase.UnpackProtocolID.
		ProtocolID id=ProtocolBase.UnpackProtocolID(binary);
		// Every case block has the same shape: construct, Unpack the same array, return. The
		// braces around each block give each protocol local its own scope. Without them the
		// repeated declarations would clash, because C# scopes a local declared in a switch
		// section to the whole switch block. The closing return also matters, since C# forbids
		// control from falling through one non-empty section into the next.
		switch(id)
		{
			// Traced for a buffer whose ID reads as ProtocolID.Pong: control jumps to this block
			// and a new Pong is built. Pong.Unpack then receives the whole array, including the
			// bytes the ID was read from, not a slice that starts after them. The filled Pong
			// leaves the method typed as ProtocolBase, so a caller's result is Pong test is true.
			// Only the ID value decides which block runs; the textual order of the cases has no
			// effect.
			case  ProtocolID.Pong:
			{
				Pong protocol=new Pong();
				protocol.Unpack(binary);
				return protocol;
			}
			// The login request and its reply have separate labels and separate classes, so the
			// two IDs produce different concrete objects even if the classes share fields. Case
			// labels must be distinct constants. If two ProtocolID members ever had the same
			// numeric value, the compiler would reject the second label, so a numbering clash
			// shows up at build time rather than as a wrong object at run time.
			case  ProtocolID.C2M_MapLogin:
			{
				C2M_MapLogin protocol=new C2M_MapLogin();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_MapLogin:
			{
				M2C_MapLogin protocol=new M2C_MapLogin();
				protocol.Unpack(binary);
				return protocol;
			}
			// The name prefixes such as C2M_ and M2C_ are only parts of the class and enum names.
			// This method does not read them, and it makes no decision based on direction. A
			// buffer tagged with a C2M_ ID is unpacked into the C2M_ class exactly like any other,
			// so one method decodes messages of every prefix that has a case in this switch.
			case  ProtocolID.C2M_HeroAddFeel:
			{
				C2M_HeroAddFeel protocol=new C2M_HeroAddFeel();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_HeroAddFeel:
			{
				M2C_HeroAddFeel protocol=new M2C_HeroAddFeel();
				protocol.Unpack(binary);
				return protocol;
			}
			// Every call allocates a new object and none is cached or reused. A caller may
			// therefore keep or modify the returned message without that object being handed out
			// again by a later call. The same holds for the town treasure and tower data cases
			// that follow.
			case  ProtocolID.C2M_KillTownMonster:
			{
				C2M_KillTownMonster protocol=new C2M_KillTownMonster();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_GetTownTreasure:
			{
				C2M_GetTownTreasure protocol=new C2M_GetTownTreasure();
				protocol.Unpack(binary);
				return protocol;
			}
			// M2C_GetTownTreasure is answered by its own case. M2C_SetTownTreasure appears much
			// later in the switch as an unrelated label with its own class. Because each label
			// picks its class by exact name, code that reacts to town treasure updates has to test
			// for each of these types separately.
			case  ProtocolID.M2C_GetTownTreasure:
			{
				M2C_GetTownTreasure protocol=new M2C_GetTownTreasure();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_GetTowerData:
			{
				C2M_GetTowerData protocol=new C2M_GetTowerData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_SetTowerData:
			{
				M2C_SetTowerData protocol=new M2C_SetTowerData();
				protocol.Unpack(binary);
				return protocol;
			}
			// C2M_CreateBattle sits near the top, while M2A_CreateBattle, A2M_CreateBattle and
			// M2C_CreateBattle appear much later among the battle cases. Case order carries no
			// meaning, so the split changes nothing at run time, but a maintainer changing one of
			// these types should search the whole switch for the others.
			case  ProtocolID.C2M_CreateBattle:
			{
				C2M_CreateBattle protocol=new C2M_CreateBattle();
				protocol.Unpack(binary);
				return protocol;
			}
			// C2M_EnterTowerSatge is spelt this way both as the enum member and as the class, and
			// a search for the word Stage will not find it. The label and the new expression name
			// two separate symbols. Renaming only one of them stops the build instead of silently
			// changing behaviour.
			case  ProtocolID.C2M_EnterTowerSatge:
			{
				C2M_EnterTowerSatge protocol=new C2M_EnterTowerSatge();
				protocol.Unpack(binary);
				return protocol;
			}
			// The association data request and its Set reply are separate types. The program that
			// calls this method decides whether it ever receives both sides. This method builds
			// whichever one the buffer's ID names.
			case  ProtocolID.C2M_GetAssociationData:
			{
				C2M_GetAssociationData protocol=new C2M_GetAssociationData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_SetAssociationData:
			{
				M2C_SetAssociationData protocol=new M2C_SetAssociationData();
				protocol.Unpack(binary);
				return protocol;
			}
			// C2M_RefreshCommoditys is spelt this way in both places, and searches must use that
			// spelling. The commodity exchange pair that appears much later in the switch is a
			// separate label and class. Buying, refreshing and exchanging commodities therefore
			// yield three unrelated concrete types.
			case  ProtocolID.C2M_BuyCommodity:
			{
				C2M_BuyCommodity protocol=new C2M_BuyCommodity();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_RefreshCommoditys:
			{
				C2M_RefreshCommoditys protocol=new C2M_RefreshCommoditys();
				protocol.Unpack(binary);
				return protocol;
			}
			// M2A_SaveHero shows that IDs of every prefix pass through this single switch. Nothing
			// here checks where the buffer came from. A buffer tagged with an M2A_ ID is decoded
			// in exactly the same way whichever side of a connection receives it.
			case  ProtocolID.M2A_SaveHero:
			{
				M2A_SaveHero protocol=new M2A_SaveHero();
				protocol.Unpack(binary);
				return protocol;
			}
			// ExploreCmd, C2M_ExploreCmd, M2C_ExploreCmd, M2A_ExploreCmd and A2M_ExploreCmd are
			// five distinct labels with five distinct classes. A buffer tagged with the plain
			// ExploreCmd ID becomes an ExploreCmd object and none of the prefixed ones. Code that
			// handles this family must test for each type it cares about.
			case  ProtocolID.ExploreCmd:
			{
				ExploreCmd protocol=new ExploreCmd();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_ExploreCmd:
			{
				C2M_ExploreCmd protocol=new C2M_ExploreCmd();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_ExploreCmd:
			{
				M2C_ExploreCmd protocol=new M2C_ExploreCmd();
				protocol.Unpack(binary);
				return protocol;
			}
			// The explore data update and finish types have their own cases. They are separate
			// from the hero explore cases that appear much later, such as C2M_HeroExplore and
			// C2M_GetExploreResult. Sharing the word Explore links none of them in this switch.
			case  ProtocolID.M2C_UpdateExploreData:
			{
				M2C_UpdateExploreData protocol=new M2C_UpdateExploreData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_ExploreFinish:
			{
				M2C_ExploreFinish protocol=new M2C_ExploreFinish();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_ExploreCmd:
			{
				M2A_ExploreCmd protocol=new M2A_ExploreCmd();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_ExploreCmd:
			{
				A2M_ExploreCmd protocol=new A2M_ExploreCmd();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_UpdateExploreData:
			{
				M2A_UpdateExploreData protocol=new M2A_UpdateExploreData();
				protocol.Unpack(binary);
				return protocol;
			}
			// The DB_ cases from here to DB_IABLIMIT_DATA build record types through the same
			// Unpack path as the messages. These records share the ProtocolID space with the
			// messages, so each DB_ type needs an enum member distinct from every other label for
			// its case to compile. A buffer holding such a record is decoded here exactly like any
			// message.
			case  ProtocolID.DB_EXPLORE_DATA:
			{
				DB_EXPLORE_DATA protocol=new DB_EXPLORE_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.DB_EXPLOREMAP_DATA:
			{
				DB_EXPLOREMAP_DATA protocol=new DB_EXPLOREMAP_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.DB_TREASURE_DATA:
			{
				DB_TREASURE_DATA protocol=new DB_TREASURE_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.DB_HERO_DATA:
			{
				DB_HERO_DATA protocol=new DB_HERO_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			// DB_EQUIP_DATA, DB_TOWN_DATA and DB_TOWER_DATA are decoded independently of the
			// equip, town and tower messages. A buffer for a town message never turns into
			// DB_TOWN_DATA, or the other way round, because each label selects one class only.
			case  ProtocolID.DB_EQUIP_DATA:
			{
				DB_EQUIP_DATA protocol=new DB_EQUIP_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.DB_TOWN_DATA:
			{
				DB_TOWN_DATA protocol=new DB_TOWN_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.DB_TOWER_DATA:
			{
				DB_TOWER_DATA protocol=new DB_TOWER_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.DB_ASSOCIATION_DATA:
			{
				DB_ASSOCIATION_DATA protocol=new DB_ASSOCIATION_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			// DB_WORLD_MONSTER_BOSS_DATA here and DB_WORLDBOSS_DATA much later are separate labels
			// and classes, and the switch treats them as unrelated. DB_ITEM_DATA and the later
			// DB_VItem_DATA are also distinct. Any new handling must match the exact label.
			case  ProtocolID.DB_WORLD_MONSTER_BOSS_DATA:
			{
				DB_WORLD_MONSTER_BOSS_DATA protocol=new DB_WORLD_MONSTER_BOSS_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.DB_ENCOUNTERBATTLE_DATA:
			{
				DB_ENCOUNTERBATTLE_DATA protocol=new DB_ENCOUNTERBATTLE_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.DB_ITEM_DATA:
			{
				DB_ITEM_DATA protocol=new DB_ITEM_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.DB_MAP_DATA:
			{
				DB_MAP_DATA protocol=new DB_MAP_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.DB_SHOP_DATA:
			{
				DB_SHOP_DATA protocol=new DB_SHOP_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			// The account value, build, tech and event book records continue the DB_ block. Each
			// still ends in its own return, because C# would refuse to compile a section that
			// could fall into the next one.
			case  ProtocolID.DB_ACCOUNTVALUE_DATA:
			{
				DB_ACCOUNTVALUE_DATA protocol=new DB_ACCOUNTVALUE_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.DB_BUILD_DATA:
			{
				DB_BUILD_DATA protocol=new DB_BUILD_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.DB_TECH_DATA:
			{
				DB_TECH_DATA protocol=new DB_TECH_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.DB_EVENTBOOK_DATA:
			{
				DB_EVENTBOOK_DATA protocol=new DB_EVENTBOOK_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.DB_COLLECT_EQUIP_DATA:
			{
				DB_COLLECT_EQUIP_DATA protocol=new DB_COLLECT_EQUIP_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			// DB_IABLIMIT_DATA closes this DB_ block, but the Iab limit types are spread through
			// the switch: M2C_UpdateIabLimit, C2M_SetIabLimit and M2C_SetIabLimit appear
			// separately later. Their positions do not affect which object a given ID produces.
			case  ProtocolID.DB_IABLIMIT_DATA:
			{
				DB_IABLIMIT_DATA protocol=new DB_IABLIMIT_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			// RoomObj has no prefix and sits between record and request types, yet it is decoded
			// the same way. A buffer whose ID is RoomObj becomes a RoomObj. C2M_GetRoomObj and its
			// related cases later in the switch are their own classes and are never produced for
			// this ID.
			case  ProtocolID.RoomObj:
			{
				RoomObj protocol=new RoomObj();
				protocol.Unpack(binary);
				return protocol;
			}
			// The event book save pair is independent of DB_EVENTBOOK_DATA and of
			// M2C_UpdateEventBook, which appear elsewhere in the switch. Each of the three IDs
			// yields its own type.
			case  ProtocolID.C2M_SaveEventBook:
			{
				C2M_SaveEventBook protocol=new C2M_SaveEventBook();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_SaveEventBook:
			{
				M2C_SaveEventBook protocol=new M2C_SaveEventBook();
				protocol.Unpack(binary);
				return protocol;
			}
			// The build data families are spread out: the C2M_ delete, upgrade and save requests
			// sit near here, and their M2C_, M2A_ and A2M_ counterparts follow in a different
			// order. Only the ID value picks a block, so this arrangement is harmless at run time.
			// Anyone editing one member of a family should still search the whole switch for the
			// rest.
			case  ProtocolID.C2M_DeleteBuildData:
			{
				C2M_DeleteBuildData protocol=new C2M_DeleteBuildData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_UpgradeBuildData:
			{
				C2M_UpgradeBuildData protocol=new C2M_UpgradeBuildData();
				protocol.Unpack(binary);
				return protocol;
			}
			// The tutorial build data pair is kept apart from the plain SaveBuildData types. A
			// tutorial buffer is never turned into the plain type by this method, because each
			// label names exactly one class.
			case  ProtocolID.C2M_TutorialSaveBuildData:
			{
				C2M_TutorialSaveBuildData protocol=new C2M_TutorialSaveBuildData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_TutorialSaveBuildData:
			{
				M2C_TutorialSaveBuildData protocol=new M2C_TutorialSaveBuildData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_SaveBuildData:
			{
				C2M_SaveBuildData protocol=new C2M_SaveBuildData();
				protocol.Unpack(binary);
				return protocol;
			}
			// Friend town visits, other players' chat details and intro messages each come as a
			// request and reply pair of separate classes. Adding a field to one side does not
			// affect how the other side is decoded, since each class has its own Unpack.
			case  ProtocolID.C2M_VisitFriendTown:
			{
				C2M_VisitFriendTown protocol=new C2M_VisitFriendTown();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_VisitFriendTown:
			{
				M2C_VisitFriendTown protocol=new M2C_VisitFriendTown();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_GetOtherChatDetailData:
			{
				C2M_GetOtherChatDetailData protocol=new C2M_GetOtherChatDetailData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GetOtherChatDetailData:
			{
				M2C_GetOtherChatDetailData protocol=new M2C_GetOtherChatDetailData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_SetIntroMessage:
			{
				C2M_SetIntroMessage protocol=new C2M_SetIntroMessage();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_SetIntroMessage:
			{
				M2C_SetIntroMessage protocol=new M2C_SetIntroMessage();
				protocol.Unpack(binary);
				return protocol;
			}
			// C2M_BuildSpeedUp is followed by the load build data pair. A2M_LoadBuildData and
			// M2C_LoadBuildData are separate types even though they share a stem, so the object
			// returned depends on the exact ID, not on the stem.
			case  ProtocolID.C2M_BuildSpeedUp:
			{
				C2M_BuildSpeedUp protocol=new C2M_BuildSpeedUp();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_LoadBuildData:
			{
				A2M_LoadBuildData protocol=new A2M_LoadBuildData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_LoadBuildData:
			{
				M2C_LoadBuildData protocol=new M2C_LoadBuildData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_UpdateBuildData:
			{
				M2A_UpdateBuildData protocol=new M2A_UpdateBuildData();
				protocol.Unpack(binary);
				return protocol;
			}
			// The M2C_, M2A_ and A2M_ save build types continue the family whose C2M_ request
			// appears earlier. A buffer carrying any one of these IDs yields just that one class
			// and never a shared save type.
			case  ProtocolID.M2C_SaveBuildData:
			{
				M2C_SaveBuildData protocol=new M2C_SaveBuildData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_SaveBuildData:
			{
				M2A_SaveBuildData protocol=new M2A_SaveBuildData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_SaveBuildData:
			{
				A2M_SaveBuildData protocol=new A2M_SaveBuildData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_DeleteBuildData:
			{
				M2C_DeleteBuildData protocol=new M2C_DeleteBuildData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_DeleteBuildData:
			{
				M2A_DeleteBuildData protocol=new M2A_DeleteBuildData();
				protocol.Unpack(binary);
				return protocol;
			}
			// ProtocolToClient sits among the build cases, but nothing here ties it to them; it is
			// one more label with its own class. What its contents are is decided by its own
			// Unpack, which, like every other, receives the full buffer.
			case  ProtocolID.ProtocolToClient:
			{
				ProtocolToClient protocol=new ProtocolToClient();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_DeleteBuildData:
			{
				A2M_DeleteBuildData protocol=new A2M_DeleteBuildData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_UpgradeBuildData:
			{
				M2C_UpgradeBuildData protocol=new M2C_UpgradeBuildData();
				protocol.Unpack(binary);
				return protocol;
			}
			// M2C_SaveBuildFail is a separate type from M2C_SaveBuildData. A caller that wants to
			// tell a failed save from a successful one can do so by testing the concrete type it
			// receives from this method.
			case  ProtocolID.M2C_SaveBuildFail:
			{
				M2C_SaveBuildFail protocol=new M2C_SaveBuildFail();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_UpgradeBuildData:
			{
				M2A_UpgradeBuildData protocol=new M2A_UpgradeBuildData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_UpgradeBuildData:
			{
				A2M_UpgradeBuildData protocol=new A2M_UpgradeBuildData();
				protocol.Unpack(binary);
				return protocol;
			}
			// A2M_UpdateBuild and M2C_UpdateBuild are distinct from M2A_UpdateBuildData, which
			// appears earlier, because their names differ. Code reacting to build updates must
			// test for each of these exact types.
			case  ProtocolID.A2M_UpdateBuild:
			{
				A2M_UpdateBuild protocol=new A2M_UpdateBuild();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_UpdateBuild:
			{
				M2C_UpdateBuild protocol=new M2C_UpdateBuild();
				protocol.Unpack(binary);
				return protocol;
			}
			// The update messages for Iab limits, tech, event book and collected equipment arrive
			// as separate M2C_ types. Each is decoded independently of the matching DB_ record
			// type listed earlier.
			case  ProtocolID.M2C_UpdateIabLimit:
			{
				M2C_UpdateIabLimit protocol=new M2C_UpdateIabLimit();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_UpdateTech:
			{
				M2C_UpdateTech protocol=new M2C_UpdateTech();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_UpdateEventBook:
			{
				M2C_UpdateEventBook protocol=new M2C_UpdateEventBook();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_UpdateCollectEquip:
			{
				M2C_UpdateCollectEquip protocol=new M2C_UpdateCollectEquip();
				protocol.Unpack(binary);
				return protocol;
			}
			// TechCmd has no prefix, like ExploreCmd. It is unrelated in this switch to the tech
			// level-up and reset pairs that follow and to TechAttr later on. Each of these IDs
			// yields its own class.
			case  ProtocolID.TechCmd:
			{
				TechCmd protocol=new TechCmd();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_TechLevelUp:
			{
				C2M_TechLevelUp protocol=new C2M_TechLevelUp();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_TechLevelUp:
			{
				M2C_TechLevelUp protocol=new M2C_TechLevelUp();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_TechReset:
			{
				C2M_TechReset protocol=new C2M_TechReset();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_TechReset:
			{
				M2C_TechReset protocol=new M2C_TechReset();
				protocol.Unpack(binary);
				return protocol;
			}
			// The GYM types here are joined by DB_GYM_DATA and C2M_StartGYM much later in the
			// switch. All are independent cases, so their scattered positions make no difference
			// to what is built. C2M_FinishGYM and M2C_FinishGYM are two separate classes.
			case  ProtocolID.M2C_UpdateGYM:
			{
				M2C_UpdateGYM protocol=new M2C_UpdateGYM();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_FinishGYM:
			{
				M2C_FinishGYM protocol=new M2C_FinishGYM();
				protocol.Unpack(binary);
				return protocol;
			}
			// The tutorial hero level-up pair follows the same pattern as the other tutorial
			// cases: its own classes, kept apart from the ordinary hero level-up and rank-up
			// types.
			case  ProtocolID.C2M_TutorialLvUpHero:
			{
				C2M_TutorialLvUpHero protocol=new C2M_TutorialLvUpHero();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_TutorialLvUpHero:
			{
				M2C_TutorialLvUpHero protocol=new M2C_TutorialLvUpHero();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_OnSpeedUpGYM:
			{
				C2M_OnSpeedUpGYM protocol=new C2M_OnSpeedUpGYM();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_CancelGYM:
			{
				C2M_CancelGYM protocol=new C2M_CancelGYM();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_FinishGYM:
			{
				C2M_FinishGYM protocol=new C2M_FinishGYM();
				protocol.Unpack(binary);
				return protocol;
			}
			// M2C_UpdateAwardRecord is one of several award record types, alongside
			// C2M_AwardRecord, M2C_AwardReocrd and DB_AWARD_RECORD later on. Each label yields
			// only its own class, so none of them substitutes for another.
			case  ProtocolID.M2C_UpdateAwardRecord:
			{
				M2C_UpdateAwardRecord protocol=new M2C_UpdateAwardRecord();
				protocol.Unpack(binary);
				return protocol;
			}
			// The load hero data pair comes right after. Here too the A2M_ and M2C_ classes are
			// different, so a buffer's ID alone decides which one the caller receives.
			case  ProtocolID.A2M_LoadHeroData:
			{
				A2M_LoadHeroData protocol=new A2M_LoadHeroData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_LoadHeroData:
			{
				M2C_LoadHeroData protocol=new M2C_LoadHeroData();
				protocol.Unpack(binary);
				return protocol;
			}
			// The item shop, the money purchase and the birth date update each use separate
			// request and reply classes. Every such block builds a fresh instance on each call, so
			// two buffers with the same ID produce two independent objects.
			case  ProtocolID.C2M_GetItemShop:
			{
				C2M_GetItemShop protocol=new C2M_GetItemShop();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GetItemShop:
			{
				M2C_GetItemShop protocol=new M2C_GetItemShop();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_BuyItemShop:
			{
				C2M_BuyItemShop protocol=new C2M_BuyItemShop();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_BuyItemShop:
			{
				M2C_BuyItemShop protocol=new M2C_BuyItemShop();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_BuyMoney:
			{
				C2M_BuyMoney protocol=new C2M_BuyMoney();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_BuyMoney:
			{
				M2C_BuyMoney protocol=new M2C_BuyMoney();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_UpdateBirthDate:
			{
				C2M_UpdateBirthDate protocol=new C2M_UpdateBirthDate();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_UpdateBirthDate:
			{
				M2C_UpdateBirthDate protocol=new M2C_UpdateBirthDate();
				protocol.Unpack(binary);
				return protocol;
			}
			// M2C_DB_MAIL_DATA carries both an M2C_ prefix and a DB_ part in its name. It is a
			// label of its own, separate from any DB_ record type and from M2C_SelfData, and it is
			// decoded like every other case.
			case  ProtocolID.M2C_DB_MAIL_DATA:
			{
				M2C_DB_MAIL_DATA protocol=new M2C_DB_MAIL_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_SelfData:
			{
				M2C_SelfData protocol=new M2C_SelfData();
				protocol.Unpack(binary);
				return protocol;
			}
			// C2M_Reconnect, M2C_Reconnect and the later A2C_Reconnect are three labels and three
			// classes. M2C_Reload and M2C_ReloadBase also stand apart, because a label picks its
			// class by exact name.
			case  ProtocolID.C2M_Reconnect:
			{
				C2M_Reconnect protocol=new C2M_Reconnect();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_ReloadBase:
			{
				M2C_ReloadBase protocol=new M2C_ReloadBase();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_Reload:
			{
				M2C_Reload protocol=new M2C_Reload();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_Reconnect:
			{
				M2C_Reconnect protocol=new M2C_Reconnect();
				protocol.Unpack(binary);
				return protocol;
			}
			// DB_CHAT and CHAT_DATA are two distinct types, and neither one is chosen for the
			// other's ID. The LOGCMD_ types that follow are likewise decoded only when the
			// buffer's ID names them directly.
			case  ProtocolID.DB_CHAT:
			{
				DB_CHAT protocol=new DB_CHAT();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.CHAT_DATA:
			{
				CHAT_DATA protocol=new CHAT_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.LOGCMD_ITEM:
			{
				LOGCMD_ITEM protocol=new LOGCMD_ITEM();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.LOGCMD_ACTION:
			{
				LOGCMD_ACTION protocol=new LOGCMD_ACTION();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.LOGCMD_SYSMSG:
			{
				LOGCMD_SYSMSG protocol=new LOGCMD_SYSMSG();
				protocol.Unpack(binary);
				return protocol;
			}
			// The chat send cases cover C2M_, M2C_, M2A_ and A2M_ names, with A2M_ChatData
			// standing between them as a different class. A buffer tagged A2M_ChatData never
			// becomes A2M_SendChat, or the other way round.
			case  ProtocolID.C2M_SendChat:
			{
				C2M_SendChat protocol=new C2M_SendChat();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_SendChat:
			{
				M2C_SendChat protocol=new M2C_SendChat();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_SendChat:
			{
				M2A_SendChat protocol=new M2A_SendChat();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_ChatData:
			{
				A2M_ChatData protocol=new A2M_ChatData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_SendChat:
			{
				A2M_SendChat protocol=new A2M_SendChat();
				protocol.Unpack(binary);
				return protocol;
			}
			// The show-chat pair and M2A_Chat are three more separate types. Adding a chat case
			// needs a ProtocolID member, a class of the same name and a braced block that ends in
			// return, just like these.
			case  ProtocolID.C2M_ShowChat:
			{
				C2M_ShowChat protocol=new C2M_ShowChat();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_ShowChat:
			{
				M2C_ShowChat protocol=new M2C_ShowChat();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_Chat:
			{
				M2A_Chat protocol=new M2A_Chat();
				protocol.Unpack(binary);
				return protocol;
			}
			// The player auth exchange uses distinct M2A_ and A2M_ classes. Whatever they hold is
			// read only by their own Unpack, because this method passes the buffer through
			// untouched.
			case  ProtocolID.M2A_PlayerAuth:
			{
				M2A_PlayerAuth protocol=new M2A_PlayerAuth();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_PlayerAuth:
			{
				A2M_PlayerAuth protocol=new A2M_PlayerAuth();
				protocol.Unpack(binary);
				return protocol;
			}
			// The mail cases from here onward cover sending, listing, reading, deleting and
			// awards, including the two backend send types. Each ID has its own case, so a mail
			// feature with four prefixed variants needs four cases to be decoded.
			case  ProtocolID.C2M_PlayerMail:
			{
				C2M_PlayerMail protocol=new C2M_PlayerMail();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_PlayerMail:
			{
				M2C_PlayerMail protocol=new M2C_PlayerMail();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_BackendSendMail:
			{
				A2M_BackendSendMail protocol=new A2M_BackendSendMail();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_BackendSendAllMail:
			{
				A2M_BackendSendAllMail protocol=new A2M_BackendSendAllMail();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_ChangeChatPic:
			{
				C2M_ChangeChatPic protocol=new C2M_ChangeChatPic();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_ChangeChatPic:
			{
				M2C_ChangeChatPic protocol=new M2C_ChangeChatPic();
				protocol.Unpack(binary);
				return protocol;
			}
			// C2M_SendMail, M2A_SendMail, A2M_SendMail and M2C_SendMail make up one four-name
			// family, while the read-list and read pairs sit between them. Case order has no
			// effect, so the interleaving is only a matter of layout.
			case  ProtocolID.C2M_SendMail:
			{
				C2M_SendMail protocol=new C2M_SendMail();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_ReadMailList:
			{
				C2M_ReadMailList protocol=new C2M_ReadMailList();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_ReadMailList:
			{
				M2C_ReadMailList protocol=new M2C_ReadMailList();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_SendMail:
			{
				M2A_SendMail protocol=new M2A_SendMail();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_SendMail:
			{
				A2M_SendMail protocol=new A2M_SendMail();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_SendMail:
			{
				M2C_SendMail protocol=new M2C_SendMail();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_ReadMail:
			{
				C2M_ReadMail protocol=new C2M_ReadMail();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_ReadMail:
			{
				M2C_ReadMail protocol=new M2C_ReadMail();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_DelMail:
			{
				C2M_DelMail protocol=new C2M_DelMail();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_DelMail:
			{
				M2C_DelMail protocol=new M2C_DelMail();
				protocol.Unpack(binary);
				return protocol;
			}
			// Single and list mail award requests are different classes, and so are their replies.
			// A buffer for the list version yields C2M_GetListMailAward or M2C_GetListMailAward
			// and never the single-award type.
			case  ProtocolID.C2M_GetMailAward:
			{
				C2M_GetMailAward protocol=new C2M_GetMailAward();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_GetListMailAward:
			{
				C2M_GetListMailAward protocol=new C2M_GetListMailAward();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GetMailAward:
			{
				M2C_GetMailAward protocol=new M2C_GetMailAward();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GetListMailAward:
			{
				M2C_GetListMailAward protocol=new M2C_GetListMailAward();
				protocol.Unpack(binary);
				return protocol;
			}
			// CMD_Disconnect is distinct from the Disconnect case near the end of the switch and
			// from A2M_DisconnectClient. Three different IDs produce three different classes, so
			// code that reacts to disconnection must recognise each type it expects.
			case  ProtocolID.CMD_Disconnect:
			{
				CMD_Disconnect protocol=new CMD_Disconnect();
				protocol.Unpack(binary);
				return protocol;
			}
			// The C2A_ and A2C_ names extend the set of prefixes handled here. This switch gives
			// them no special treatment: A2C_EntryWorld is built, unpacked and returned exactly
			// like the C2M_ cases.
			case  ProtocolID.C2A_Login:
			{
				C2A_Login protocol=new C2A_Login();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2C_EntryWorld:
			{
				A2C_EntryWorld protocol=new A2C_EntryWorld();
				protocol.Unpack(binary);
				return protocol;
			}
			// The self data request, resources and note types follow. M2C_Note, M2C_IabNote and
			// A2C_Note are three separate classes, and A2M_Note and A2M_SendNoteToClient appear
			// later as two more. None of them is built for another one's ID.
			case  ProtocolID.C2M_RequestSelfData:
			{
				C2M_RequestSelfData protocol=new C2M_RequestSelfData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_Resources:
			{
				M2C_Resources protocol=new M2C_Resources();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_Note:
			{
				M2C_Note protocol=new M2C_Note();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_IabNote:
			{
				M2C_IabNote protocol=new M2C_IabNote();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2C_Note:
			{
				A2C_Note protocol=new A2C_Note();
				protocol.Unpack(binary);
				return protocol;
			}
			// The hero selling, box opening, fragment use, item use and item selling pairs all
			// share the same construct, unpack and return steps. A buffer with any of these IDs
			// yields exactly one newly built object.
			case  ProtocolID.C2M_SellHeros:
			{
				C2M_SellHeros protocol=new C2M_SellHeros();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_SellHeros:
			{
				M2C_SellHeros protocol=new M2C_SellHeros();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_SendOpenBox:
			{
				C2M_SendOpenBox protocol=new C2M_SendOpenBox();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_SendOpenBox:
			{
				M2C_SendOpenBox protocol=new M2C_SendOpenBox();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_UseFragmentItem:
			{
				C2M_UseFragmentItem protocol=new C2M_UseFragmentItem();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_UseFragmentItem:
			{
				M2C_UseFragmentItem protocol=new M2C_UseFragmentItem();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_UseItem:
			{
				C2M_UseItem protocol=new C2M_UseItem();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_UseItem:
			{
				M2C_UseItem protocol=new M2C_UseItem();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_SellItem:
			{
				C2M_SellItem protocol=new C2M_SellItem();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_SellItem:
			{
				M2C_SellItem protocol=new M2C_SellItem();
				protocol.Unpack(binary);
				return protocol;
			}
			// The hero upgrade-by-item, combine and trait change cases follow.
			// C2M_PeculiarityChange is listed here without a reply case beside it, and it is
			// decoded like any other label.
			case  ProtocolID.C2M_HeroUpByItem:
			{
				C2M_HeroUpByItem protocol=new C2M_HeroUpByItem();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_HeroUpByItem:
			{
				M2C_HeroUpByItem protocol=new M2C_HeroUpByItem();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_CombineHero:
			{
				C2M_CombineHero protocol=new C2M_CombineHero();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_CombineHero:
			{
				M2C_CombineHero protocol=new M2C_CombineHero();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_PeculiarityChange:
			{
				C2M_PeculiarityChange protocol=new C2M_PeculiarityChange();
				protocol.Unpack(binary);
				return protocol;
			}
			// Hero level limit and rank-up come as request and reply pairs. The equipment rank-up
			// pair later in the switch uses different classes, so a buffer for one is never
			// decoded as the other.
			case  ProtocolID.C2M_HeroLevelLimitUp:
			{
				C2M_HeroLevelLimitUp protocol=new C2M_HeroLevelLimitUp();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_HeroLevelLimitUp:
			{
				M2C_HeroLevelLimitUp protocol=new M2C_HeroLevelLimitUp();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_RankUpHero:
			{
				C2M_RankUpHero protocol=new C2M_RankUpHero();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_RankUpHero:
			{
				M2C_RankUpHero protocol=new M2C_RankUpHero();
				protocol.Unpack(binary);
				return protocol;
			}
			// M2C_Heros holds the plural-named hero type, separate from the team hero pairs.
			// C2M_AtouTeamHero is spelt this way in both the enum and the class, so searches must
			// use that spelling.
			case  ProtocolID.M2C_Heros:
			{
				M2C_Heros protocol=new M2C_Heros();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_TeamHero:
			{
				C2M_TeamHero protocol=new C2M_TeamHero();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_TeamHero:
			{
				M2C_TeamHero protocol=new M2C_TeamHero();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_AtouTeamHero:
			{
				C2M_AtouTeamHero protocol=new C2M_AtouTeamHero();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_AtouTeamHero:
			{
				M2C_AtouTeamHero protocol=new M2C_AtouTeamHero();
				protocol.Unpack(binary);
				return protocol;
			}
			// The item, map, map update and equipment list types are decoded one per ID. Each
			// returned object is new, so replacing a held list with a later one cannot change an
			// object received earlier.
			case  ProtocolID.M2C_Items:
			{
				M2C_Items protocol=new M2C_Items();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_Maps:
			{
				M2C_Maps protocol=new M2C_Maps();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_UpdateMap:
			{
				M2C_UpdateMap protocol=new M2C_UpdateMap();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_Equips:
			{
				M2C_Equips protocol=new M2C_Equips();
				protocol.Unpack(binary);
				return protocol;
			}
			// C2M_SellEquipS and M2C_SellEquipS end in a capital S in both places. The equipment
			// lock, merge, exceed and element update pairs that follow each have their own two
			// classes.
			case  ProtocolID.C2M_SellEquipS:
			{
				C2M_SellEquipS protocol=new C2M_SellEquipS();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_SellEquipS:
			{
				M2C_SellEquipS protocol=new M2C_SellEquipS();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_EquipLock:
			{
				C2M_EquipLock protocol=new C2M_EquipLock();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_EquipLock:
			{
				M2C_EquipLock protocol=new M2C_EquipLock();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_EquipMerge:
			{
				C2M_EquipMerge protocol=new C2M_EquipMerge();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_EquipMerge:
			{
				M2C_EquipMerge protocol=new M2C_EquipMerge();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_EquipExceed:
			{
				C2M_EquipExceed protocol=new C2M_EquipExceed();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_EquipExceed:
			{
				M2C_EquipExceed protocol=new M2C_EquipExceed();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_EquipUpdateElement:
			{
				C2M_EquipUpdateElement protocol=new C2M_EquipUpdateElement();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_EquipUpdateElement:
			{
				M2C_EquipUpdateElement protocol=new M2C_EquipUpdateElement();
				protocol.Unpack(binary);
				return protocol;
			}
			// The equipment rank-up pair and C2M_RaidBattle close this run. C2M_RaidBattle is a
			// separate class from C2M_CreateBattle and C2M_JoinBattle, and it is chosen only by
			// its own ID.
			case  ProtocolID.C2M_RankUpEquip:
			{
				C2M_RankUpEquip protocol=new C2M_RankUpEquip();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_RankUpEquip:
			{
				M2C_RankUpEquip protocol=new M2C_RankUpEquip();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_RaidBattle:
			{
				C2M_RaidBattle protocol=new C2M_RaidBattle();
				protocol.Unpack(binary);
				return protocol;
			}
			// fVector2 starts with a lowercase letter and is a ProtocolID member like the rest. A
			// buffer carrying its ID directly is decoded into a standalone fVector2 object.
			// Whether other types embed it is decided by their own Unpack, not by this switch.
			case  ProtocolID.fVector2:
			{
				fVector2 protocol=new fVector2();
				protocol.Unpack(binary);
				return protocol;
			}
			// BattleSendHero, BattleSendBuff, BattleSendPassive, BattleSendPassiveSpecial, BAction
			// and BattleResultGet have no prefix. Each has its own case, so any of them can be
			// decoded from a buffer that starts with its ID.
			case  ProtocolID.BattleSendHero:
			{
				BattleSendHero protocol=new BattleSendHero();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.BattleSendBuff:
			{
				BattleSendBuff protocol=new BattleSendBuff();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.BattleSendPassive:
			{
				BattleSendPassive protocol=new BattleSendPassive();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.BattleSendPassiveSpecial:
			{
				BattleSendPassiveSpecial protocol=new BattleSendPassiveSpecial();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.BAction:
			{
				BAction protocol=new BAction();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.BattleResultGet:
			{
				BattleResultGet protocol=new BattleResultGet();
				protocol.Unpack(binary);
				return protocol;
			}
			// The battle action and battle end types follow. M2C_BattleEnd and M2A_BattleEnd are
			// separate classes, and M2C_BattleResult, M2C_BattleFinish and C2M_BattleResult appear
			// later as further unrelated labels.
			case  ProtocolID.M2C_BattleAction:
			{
				M2C_BattleAction protocol=new M2C_BattleAction();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_BattleEnd:
			{
				M2C_BattleEnd protocol=new M2C_BattleEnd();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_BattleEnd:
			{
				M2A_BattleEnd protocol=new M2A_BattleEnd();
				protocol.Unpack(binary);
				return protocol;
			}
			// The room object family uses four names: C2M_, M2A_, A2M_ and M2C_GetRoomObj. The
			// ByID family that follows repeats the pattern with different classes. A buffer for
			// one family never produces a member of the other.
			case  ProtocolID.C2M_GetRoomObj:
			{
				C2M_GetRoomObj protocol=new C2M_GetRoomObj();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_GetRoomObj:
			{
				M2A_GetRoomObj protocol=new M2A_GetRoomObj();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_GetRoomObj:
			{
				A2M_GetRoomObj protocol=new A2M_GetRoomObj();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GetRoomObj:
			{
				M2C_GetRoomObj protocol=new M2C_GetRoomObj();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_GetRoomObjByID:
			{
				C2M_GetRoomObjByID protocol=new C2M_GetRoomObjByID();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_GetRoomObjByID:
			{
				M2A_GetRoomObjByID protocol=new M2A_GetRoomObjByID();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_GetRoomObjByID:
			{
				A2M_GetRoomObjByID protocol=new A2M_GetRoomObjByID();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GetRoomObjByID:
			{
				M2C_GetRoomObjByID protocol=new M2C_GetRoomObjByID();
				protocol.Unpack(binary);
				return protocol;
			}
			// The join battle family keeps its four names together. C2M_ChangeMapJoinBattle and
			// M2A_JoinBattleError directly after it are separate labels that belong to no shared
			// base decision here; each is just one more class.
			case  ProtocolID.C2M_JoinBattle:
			{
				C2M_JoinBattle protocol=new C2M_JoinBattle();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_JoinBattle:
			{
				M2A_JoinBattle protocol=new M2A_JoinBattle();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_JoinBattle:
			{
				A2M_JoinBattle protocol=new A2M_JoinBattle();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_JoinBattle:
			{
				M2C_JoinBattle protocol=new M2C_JoinBattle();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_ChangeMapJoinBattle:
			{
				C2M_ChangeMapJoinBattle protocol=new C2M_ChangeMapJoinBattle();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_JoinBattleError:
			{
				M2A_JoinBattleError protocol=new M2A_JoinBattleError();
				protocol.Unpack(binary);
				return protocol;
			}
			// These are the M2A_, A2M_ and M2C_ members of the create battle family whose C2M_
			// request is near the top of the switch. The distance between them has no effect at
			// run time.
			case  ProtocolID.M2A_CreateBattle:
			{
				M2A_CreateBattle protocol=new M2A_CreateBattle();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_CreateBattle:
			{
				A2M_CreateBattle protocol=new A2M_CreateBattle();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_CreateBattle:
			{
				M2C_CreateBattle protocol=new M2C_CreateBattle();
				protocol.Unpack(binary);
				return protocol;
			}
			// M2C_UpdateLastUseParty sits next to the battle start pairs. C2M_BattleStart and
			// C2M_JoinBattleStart are different classes, so starting and joining can be told apart
			// by the concrete type returned.
			case  ProtocolID.M2C_UpdateLastUseParty:
			{
				M2C_UpdateLastUseParty protocol=new M2C_UpdateLastUseParty();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_BattleStart:
			{
				C2M_BattleStart protocol=new C2M_BattleStart();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_BattleStart:
			{
				M2C_BattleStart protocol=new M2C_BattleStart();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_JoinBattleStart:
			{
				C2M_JoinBattleStart protocol=new C2M_JoinBattleStart();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_JoinBattleStart:
			{
				M2C_JoinBattleStart protocol=new M2C_JoinBattleStart();
				protocol.Unpack(binary);
				return protocol;
			}
			// The world boss update and rank families each have four prefixed names. The activity
			// world boss types much later in the switch are unrelated labels, so this block never
			// builds them.
			case  ProtocolID.C2M_UpdateWorldBoss:
			{
				C2M_UpdateWorldBoss protocol=new C2M_UpdateWorldBoss();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_UpdateWorldBoss:
			{
				M2A_UpdateWorldBoss protocol=new M2A_UpdateWorldBoss();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_UpdateWorldBoss:
			{
				A2M_UpdateWorldBoss protocol=new A2M_UpdateWorldBoss();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_UpdateWorldBoss:
			{
				M2C_UpdateWorldBoss protocol=new M2C_UpdateWorldBoss();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_GetWorldBossRank:
			{
				C2M_GetWorldBossRank protocol=new C2M_GetWorldBossRank();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_GetWorldBossRank:
			{
				M2A_GetWorldBossRank protocol=new M2A_GetWorldBossRank();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_GetWorldBossRank:
			{
				A2M_GetWorldBossRank protocol=new A2M_GetWorldBossRank();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GetWorldBossRank:
			{
				M2C_GetWorldBossRank protocol=new M2C_GetWorldBossRank();
				protocol.Unpack(binary);
				return protocol;
			}
			// M2A_LastKillerBoss stands alone, followed by the encounter battle trigger pair and
			// the encounter boss update types. Whatever order these are received in, each buffer
			// is decoded on its own, with no state carried between calls.
			case  ProtocolID.M2A_LastKillerBoss:
			{
				M2A_LastKillerBoss protocol=new M2A_LastKillerBoss();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_TriggerEncounterBattle:
			{
				C2M_TriggerEncounterBattle protocol=new C2M_TriggerEncounterBattle();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_TriggerEncounterBattle:
			{
				M2C_TriggerEncounterBattle protocol=new M2C_TriggerEncounterBattle();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_UpdateEncounterBoss:
			{
				M2A_UpdateEncounterBoss protocol=new M2A_UpdateEncounterBoss();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_UpdateEncounterBoss:
			{
				A2M_UpdateEncounterBoss protocol=new A2M_UpdateEncounterBoss();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_UpdateEncounterBoss:
			{
				M2C_UpdateEncounterBoss protocol=new M2C_UpdateEncounterBoss();
				protocol.Unpack(binary);
				return protocol;
			}
			// The encounter item check and the encounter award come as request and reply pairs.
			// They are separate from DB_ENCOUNTERBATTLE_DATA near the top of the switch.
			case  ProtocolID.C2M_CheckOpenEncounterBattleItem:
			{
				C2M_CheckOpenEncounterBattleItem protocol=new C2M_CheckOpenEncounterBattleItem();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_CheckOpenEncounterBattleItem:
			{
				M2C_CheckOpenEncounterBattleItem protocol=new M2C_CheckOpenEncounterBattleItem();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_GetEncounterBattleAward:
			{
				C2M_GetEncounterBattleAward protocol=new C2M_GetEncounterBattleAward();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GetEncounterBattleAward:
			{
				M2C_GetEncounterBattleAward protocol=new M2C_GetEncounterBattleAward();
				protocol.Unpack(binary);
				return protocol;
			}
			// C2M_PlayerAct is followed by ItemCnt, ItemProb and TechAttr, which have no prefix.
			// Each is built only when a buffer names its ID directly.
			case  ProtocolID.C2M_PlayerAct:
			{
				C2M_PlayerAct protocol=new C2M_PlayerAct();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.ItemCnt:
			{
				ItemCnt protocol=new ItemCnt();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.ItemProb:
			{
				ItemProb protocol=new ItemProb();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.TechAttr:
			{
				TechAttr protocol=new TechAttr();
				protocol.Unpack(binary);
				return protocol;
			}
			// M2C_UpdataDailyActivity is spelt this way in both places. The daily activity award
			// pair and the battle result and finish types after it are independent labels.
			case  ProtocolID.C2M_GetDailyActivityAward:
			{
				C2M_GetDailyActivityAward protocol=new C2M_GetDailyActivityAward();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GetDailyActivityAward:
			{
				M2C_GetDailyActivityAward protocol=new M2C_GetDailyActivityAward();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_UpdataDailyActivity:
			{
				M2C_UpdataDailyActivity protocol=new M2C_UpdataDailyActivity();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_BattleResult:
			{
				M2C_BattleResult protocol=new M2C_BattleResult();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_BattleFinish:
			{
				M2C_BattleFinish protocol=new M2C_BattleFinish();
				protocol.Unpack(binary);
				return protocol;
			}
			// DB_GOVERNMENT_DATA is decoded separately from the government request and reply types
			// that appear a little later. A record buffer and a message buffer therefore produce
			// different classes even though they concern the same subject.
			case  ProtocolID.DB_GOVERNMENT_DATA:
			{
				DB_GOVERNMENT_DATA protocol=new DB_GOVERNMENT_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			// The continue code cases mix prefixes: the produce pair uses C2M_ and M2C_, while the
			// input and check pairs use C2A_ and A2C_. This switch treats all of them alike and
			// returns whichever class the ID names.
			case  ProtocolID.C2M_ProduceContinueCode:
			{
				C2M_ProduceContinueCode protocol=new C2M_ProduceContinueCode();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_ProduceContinueCode:
			{
				M2C_ProduceContinueCode protocol=new M2C_ProduceContinueCode();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2A_InputContinueCode:
			{
				C2A_InputContinueCode protocol=new C2A_InputContinueCode();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2C_InputContinueCode:
			{
				A2C_InputContinueCode protocol=new A2C_InputContinueCode();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2A_CheckContinueCode:
			{
				C2A_CheckContinueCode protocol=new C2A_CheckContinueCode();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2C_CheckContinueCode:
			{
				A2C_CheckContinueCode protocol=new A2C_CheckContinueCode();
				protocol.Unpack(binary);
				return protocol;
			}
			// A2M_DelCharacter is followed by C2M_Government, M2C_Government and
			// C2M_UpdateGovernment. The update request has its own class and shares nothing with
			// the plain government request here.
			case  ProtocolID.A2M_DelCharacter:
			{
				A2M_DelCharacter protocol=new A2M_DelCharacter();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_Government:
			{
				C2M_Government protocol=new C2M_Government();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_Government:
			{
				M2C_Government protocol=new M2C_Government();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_UpdateGovernment:
			{
				C2M_UpdateGovernment protocol=new C2M_UpdateGovernment();
				protocol.Unpack(binary);
				return protocol;
			}
			// The friend search and friend apply families each use four prefixed names.
			// M2C_DB_FRIEND_DATA after them is a separate class and is not chosen for either
			// family's IDs.
			case  ProtocolID.C2M_FriendIDSearch:
			{
				C2M_FriendIDSearch protocol=new C2M_FriendIDSearch();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_FriendIDSearch:
			{
				M2C_FriendIDSearch protocol=new M2C_FriendIDSearch();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_FriendIDSearch:
			{
				M2A_FriendIDSearch protocol=new M2A_FriendIDSearch();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_FriendIDSearch:
			{
				A2M_FriendIDSearch protocol=new A2M_FriendIDSearch();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_AddFriendApply:
			{
				C2M_AddFriendApply protocol=new C2M_AddFriendApply();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_AddFriendApply:
			{
				M2C_AddFriendApply protocol=new M2C_AddFriendApply();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_AddFriendApply:
			{
				M2A_AddFriendApply protocol=new M2A_AddFriendApply();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_AddFriendApply:
			{
				A2M_AddFriendApply protocol=new A2M_AddFriendApply();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_DB_FRIEND_DATA:
			{
				M2C_DB_FRIEND_DATA protocol=new M2C_DB_FRIEND_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			// The friend lock pair, M2C_DB_CHECKFRIEND_DATA and the check-friend pair are
			// independent cases. None of them reads or changes anything shared with the other
			// friend cases, since this method keeps no state.
			case  ProtocolID.C2M_LockFriend:
			{
				C2M_LockFriend protocol=new C2M_LockFriend();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_LockFriend:
			{
				M2C_LockFriend protocol=new M2C_LockFriend();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_DB_CHECKFRIEND_DATA:
			{
				M2C_DB_CHECKFRIEND_DATA protocol=new M2C_DB_CHECKFRIEND_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_GetCheckFriend:
			{
				C2M_GetCheckFriend protocol=new C2M_GetCheckFriend();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GetCheckFriend:
			{
				M2C_GetCheckFriend protocol=new M2C_GetCheckFriend();
				protocol.Unpack(binary);
				return protocol;
			}
			// The break-equipment pair and the friend monster-beating types follow.
			// C2M_FriendBeatMonster, M2A_FriendBeatMonster and A2M_FriendBeatMonster are three
			// separate classes.
			case  ProtocolID.C2M_BreakEquip:
			{
				C2M_BreakEquip protocol=new C2M_BreakEquip();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_BreakEquip:
			{
				M2C_BreakEquip protocol=new M2C_BreakEquip();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_FriendBeatMonster:
			{
				C2M_FriendBeatMonster protocol=new C2M_FriendBeatMonster();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_FriendBeatMonster:
			{
				M2A_FriendBeatMonster protocol=new M2A_FriendBeatMonster();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_FriendBeatMonster:
			{
				A2M_FriendBeatMonster protocol=new A2M_FriendBeatMonster();
				protocol.Unpack(binary);
				return protocol;
			}
			// The check-add family has four prefixed names, and then comes the get-friend pair. A
			// buffer tagged with any one of these IDs yields only its own class.
			case  ProtocolID.C2M_CheckAdd:
			{
				C2M_CheckAdd protocol=new C2M_CheckAdd();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_CheckAdd:
			{
				M2C_CheckAdd protocol=new M2C_CheckAdd();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_CheckAdd:
			{
				M2A_CheckAdd protocol=new M2A_CheckAdd();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_CheckAdd:
			{
				A2M_CheckAdd protocol=new A2M_CheckAdd();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_GetFriend:
			{
				C2M_GetFriend protocol=new C2M_GetFriend();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GetFriend:
			{
				M2C_GetFriend protocol=new M2C_GetFriend();
				protocol.Unpack(binary);
				return protocol;
			}
			// The energy sending family has four names. The receiving types that follow are spelt
			// ReciveEnergy in both the enum and the classes, so searches for Receive will not find
			// them.
			case  ProtocolID.C2M_SendEnergy:
			{
				C2M_SendEnergy protocol=new C2M_SendEnergy();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_SendEnergy:
			{
				M2C_SendEnergy protocol=new M2C_SendEnergy();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_SendEnergy:
			{
				M2A_SendEnergy protocol=new M2A_SendEnergy();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_SendEnergy:
			{
				A2M_SendEnergy protocol=new A2M_SendEnergy();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_ReciveEnergy:
			{
				C2M_ReciveEnergy protocol=new C2M_ReciveEnergy();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_ReciveEnergy:
			{
				M2C_ReciveEnergy protocol=new M2C_ReciveEnergy();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_ReciveEnergy:
			{
				M2A_ReciveEnergy protocol=new M2A_ReciveEnergy();
				protocol.Unpack(binary);
				return protocol;
			}
			// C2M_DelFriend, C2M_DelOtherAdd and C2M_DelAddFriend begin three separate families
			// with similar names. Each family has its own four classes, and a buffer for one is
			// never decoded as another.
			case  ProtocolID.C2M_DelFriend:
			{
				C2M_DelFriend protocol=new C2M_DelFriend();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_DelFriend:
			{
				M2C_DelFriend protocol=new M2C_DelFriend();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_DelFriend:
			{
				M2A_DelFriend protocol=new M2A_DelFriend();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_DelFriend:
			{
				A2M_DelFriend protocol=new A2M_DelFriend();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_DelOtherAdd:
			{
				C2M_DelOtherAdd protocol=new C2M_DelOtherAdd();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_DelOtherAdd:
			{
				M2C_DelOtherAdd protocol=new M2C_DelOtherAdd();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_DelOtherAdd:
			{
				M2A_DelOtherAdd protocol=new M2A_DelOtherAdd();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_DelOtherAdd:
			{
				A2M_DelOtherAdd protocol=new A2M_DelOtherAdd();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_DelAddFriend:
			{
				C2M_DelAddFriend protocol=new C2M_DelAddFriend();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_DelAddFriend:
			{
				M2C_DelAddFriend protocol=new M2C_DelAddFriend();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_DelAddFriend:
			{
				M2A_DelAddFriend protocol=new M2A_DelAddFriend();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_DelAddFriend:
			{
				A2M_DelAddFriend protocol=new A2M_DelAddFriend();
				protocol.Unpack(binary);
				return protocol;
			}
			// M2C_UpdateFriendData and C2M_UpdateFriendNumber are followed by
			// M2C_UPdateFriendNumber, whose capital P appears in both the enum and the class. C#
			// names are case-sensitive, so that exact spelling is required wherever the type is
			// referenced.
			case  ProtocolID.M2C_UpdateFriendData:
			{
				M2C_UpdateFriendData protocol=new M2C_UpdateFriendData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_UpdateFriendNumber:
			{
				C2M_UpdateFriendNumber protocol=new C2M_UpdateFriendNumber();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_UPdateFriendNumber:
			{
				M2C_UPdateFriendNumber protocol=new M2C_UPdateFriendNumber();
				protocol.Unpack(binary);
				return protocol;
			}
			// M2C_DB_AWARD_DATA comes before the draw info pairs. The hero draw and equipment draw
			// info requests have separate classes, as do their replies.
			case  ProtocolID.M2C_DB_AWARD_DATA:
			{
				M2C_DB_AWARD_DATA protocol=new M2C_DB_AWARD_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_GetDrawInfo:
			{
				C2M_GetDrawInfo protocol=new C2M_GetDrawInfo();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GetDrawInfo:
			{
				M2C_GetDrawInfo protocol=new M2C_GetDrawInfo();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_GetDrawEquipInfo:
			{
				C2M_GetDrawEquipInfo protocol=new C2M_GetDrawEquipInfo();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GetDrawEquipInfo:
			{
				M2C_GetDrawEquipInfo protocol=new M2C_GetDrawEquipInfo();
				protocol.Unpack(binary);
				return protocol;
			}
			// C2M_DrawCard and C2M_TutorialDraw are distinct requests. There is one M2C_DrawCard
			// case here, and the equipment draw pair that follows uses its own two classes.
			case  ProtocolID.C2M_DrawCard:
			{
				C2M_DrawCard protocol=new C2M_DrawCard();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_TutorialDraw:
			{
				C2M_TutorialDraw protocol=new C2M_TutorialDraw();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_DrawCard:
			{
				M2C_DrawCard protocol=new M2C_DrawCard();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_DrawEquip:
			{
				C2M_DrawEquip protocol=new C2M_DrawEquip();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_DrawEquip:
			{
				M2C_DrawEquip protocol=new M2C_DrawEquip();
				protocol.Unpack(binary);
				return protocol;
			}
			// The energy and explore resume pairs and the four expand pairs for heroes, equipment,
			// items and friends each produce their own class. Adding another expand kind would
			// need its own enum member, class and case.
			case  ProtocolID.C2M_EnergyResume:
			{
				C2M_EnergyResume protocol=new C2M_EnergyResume();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_EnergyResume:
			{
				M2C_EnergyResume protocol=new M2C_EnergyResume();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_ExploreResume:
			{
				C2M_ExploreResume protocol=new C2M_ExploreResume();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_ExploreResume:
			{
				M2C_ExploreResume protocol=new M2C_ExploreResume();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_HeroExpand:
			{
				C2M_HeroExpand protocol=new C2M_HeroExpand();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_HeroExpand:
			{
				M2C_HeroExpand protocol=new M2C_HeroExpand();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_EquipExpand:
			{
				C2M_EquipExpand protocol=new C2M_EquipExpand();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_EquipExpand:
			{
				M2C_EquipExpand protocol=new M2C_EquipExpand();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_ItemExpand:
			{
				C2M_ItemExpand protocol=new C2M_ItemExpand();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_ItemExpand:
			{
				M2C_ItemExpand protocol=new M2C_ItemExpand();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_FriendExpand:
			{
				C2M_FriendExpand protocol=new C2M_FriendExpand();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_FriendExpand:
			{
				M2C_FriendExpand protocol=new M2C_FriendExpand();
				protocol.Unpack(binary);
				return protocol;
			}
			// Character creation and name repeat checks use the C2A_ and A2C_ prefixes. They are
			// decoded exactly like the map-side cases, since this method does not read the prefix.
			case  ProtocolID.C2A_CreateCharacter:
			{
				C2A_CreateCharacter protocol=new C2A_CreateCharacter();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2C_CreateCharacter:
			{
				A2C_CreateCharacter protocol=new A2C_CreateCharacter();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2A_NameRepeat:
			{
				C2A_NameRepeat protocol=new C2A_NameRepeat();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2C_NameRepeat:
			{
				A2C_NameRepeat protocol=new A2C_NameRepeat();
				protocol.Unpack(binary);
				return protocol;
			}
			// M2A_Team, A2C_NoAccount, C2M_MyPlatform and the nothing-to-do pair are unrelated
			// single cases. Each still gets a fresh object, including the pair whose names suggest
			// no payload, because the method builds an object for every ID it matches.
			case  ProtocolID.M2A_Team:
			{
				M2A_Team protocol=new M2A_Team();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2C_NoAccount:
			{
				A2C_NoAccount protocol=new A2C_NoAccount();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_MyPlatform:
			{
				C2M_MyPlatform protocol=new C2M_MyPlatform();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_NothingToDo:
			{
				C2M_NothingToDo protocol=new C2M_NothingToDo();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_NothingToDo:
			{
				M2C_NothingToDo protocol=new M2C_NothingToDo();
				protocol.Unpack(binary);
				return protocol;
			}
			// The award get and save pairs, the fast get pair, hero lock and hero equip follow.
			// Each request and its reply are separate classes, so a reply can never be mistaken
			// for its request by type.
			case  ProtocolID.C2M_GetAward:
			{
				C2M_GetAward protocol=new C2M_GetAward();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GetAward:
			{
				M2C_GetAward protocol=new M2C_GetAward();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_SaveAward:
			{
				C2M_SaveAward protocol=new C2M_SaveAward();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_SaveAward:
			{
				M2C_SaveAward protocol=new M2C_SaveAward();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_FastGet:
			{
				C2M_FastGet protocol=new C2M_FastGet();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_FastGet:
			{
				M2C_FastGet protocol=new M2C_FastGet();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_LockHero:
			{
				C2M_LockHero protocol=new C2M_LockHero();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_LockHero:
			{
				M2C_LockHero protocol=new M2C_LockHero();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_HeroEquip:
			{
				C2M_HeroEquip protocol=new C2M_HeroEquip();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_HeroEquip:
			{
				M2C_HeroEquip protocol=new M2C_HeroEquip();
				protocol.Unpack(binary);
				return protocol;
			}
			// DB_ACTIVITY_DATA and DB_LIMITPOINT_DATA come before the get-activity pair,
			// M2C_ACTIVITYLOG_DATA and DB_ACTIVITYAWARD_DATA. Record types and message types are
			// mixed in this run, but each is matched only by its own label.
			case  ProtocolID.DB_ACTIVITY_DATA:
			{
				DB_ACTIVITY_DATA protocol=new DB_ACTIVITY_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.DB_LIMITPOINT_DATA:
			{
				DB_LIMITPOINT_DATA protocol=new DB_LIMITPOINT_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_GetActivity:
			{
				C2M_GetActivity protocol=new C2M_GetActivity();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GetActivity:
			{
				M2C_GetActivity protocol=new M2C_GetActivity();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_ACTIVITYLOG_DATA:
			{
				M2C_ACTIVITYLOG_DATA protocol=new M2C_ACTIVITYLOG_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.DB_ACTIVITYAWARD_DATA:
			{
				DB_ACTIVITYAWARD_DATA protocol=new DB_ACTIVITYAWARD_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			// M2C_AwardReocrd is spelt this way in both places and answers C2M_AwardRecord by name
			// only. This switch does not link them, and searches must use the exact spelling.
			case  ProtocolID.C2M_PointRecord:
			{
				C2M_PointRecord protocol=new C2M_PointRecord();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_PointRecord:
			{
				M2C_PointRecord protocol=new M2C_PointRecord();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_AwardRecord:
			{
				C2M_AwardRecord protocol=new C2M_AwardRecord();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_AwardReocrd:
			{
				M2C_AwardReocrd protocol=new M2C_AwardReocrd();
				protocol.Unpack(binary);
				return protocol;
			}
			// DB_RANK_DATA and the four-name rank family are distinct from the world boss, PVP and
			// mineral war rank types elsewhere in the switch. A general rank buffer never becomes
			// one of those.
			case  ProtocolID.DB_RANK_DATA:
			{
				DB_RANK_DATA protocol=new DB_RANK_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_GetRank:
			{
				C2M_GetRank protocol=new C2M_GetRank();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_GetRank:
			{
				M2A_GetRank protocol=new M2A_GetRank();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_GetRank:
			{
				A2M_GetRank protocol=new A2M_GetRank();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GetRank:
			{
				M2C_GetRank protocol=new M2C_GetRank();
				protocol.Unpack(binary);
				return protocol;
			}
			// The finish tutorial pair, M2A_DecPointsLog and M2A_OnlineCount follow. Each returned
			// object is built afresh, so holding on to one has no effect on later decoding.
			case  ProtocolID.C2M_FinishTutorial:
			{
				C2M_FinishTutorial protocol=new C2M_FinishTutorial();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_FinishTutorial:
			{
				M2C_FinishTutorial protocol=new M2C_FinishTutorial();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_DecPointsLog:
			{
				M2A_DecPointsLog protocol=new M2A_DecPointsLog();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_OnlineCount:
			{
				M2A_OnlineCount protocol=new M2A_OnlineCount();
				protocol.Unpack(binary);
				return protocol;
			}
			// A2M_UpdataActivity, A2M_UpdataActivityAward and A2M_UpdataDrawUp are spelt Updata in
			// both the enum and the classes. A2M_BackendDeleteData, between them, is a separate
			// case.
			case  ProtocolID.A2M_UpdataActivity:
			{
				A2M_UpdataActivity protocol=new A2M_UpdataActivity();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_BackendDeleteData:
			{
				A2M_BackendDeleteData protocol=new A2M_BackendDeleteData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_UpdataActivityAward:
			{
				A2M_UpdataActivityAward protocol=new A2M_UpdataActivityAward();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_UpdataDrawUp:
			{
				A2M_UpdataDrawUp protocol=new A2M_UpdataDrawUp();
				protocol.Unpack(binary);
				return protocol;
			}
			// The account lock family uses four prefixed names. The MKCheck pair after it is
			// another independent request and reply, with no shared decoding.
			case  ProtocolID.C2M_AccountLock:
			{
				C2M_AccountLock protocol=new C2M_AccountLock();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_AccountLock:
			{
				M2A_AccountLock protocol=new M2A_AccountLock();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_AccountLock:
			{
				A2M_AccountLock protocol=new A2M_AccountLock();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_AccountLock:
			{
				M2C_AccountLock protocol=new M2C_AccountLock();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_MKCheck:
			{
				C2M_MKCheck protocol=new C2M_MKCheck();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_MKCheck:
			{
				M2C_MKCheck protocol=new M2C_MKCheck();
				protocol.Unpack(binary);
				return protocol;
			}
			// DB_VItem_DATA is followed by the four-name card number family. These are separate
			// from C2M_GetEventVItem and the common Vitem request types later in the switch.
			case  ProtocolID.DB_VItem_DATA:
			{
				DB_VItem_DATA protocol=new DB_VItem_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_GetVItemForCardNo:
			{
				C2M_GetVItemForCardNo protocol=new C2M_GetVItemForCardNo();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_GetVItemForCardNo:
			{
				M2A_GetVItemForCardNo protocol=new M2A_GetVItemForCardNo();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_GetVItemForCardNo:
			{
				A2M_GetVItemForCardNo protocol=new A2M_GetVItemForCardNo();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GetVItemForCardNo:
			{
				M2C_GetVItemForCardNo protocol=new M2C_GetVItemForCardNo();
				protocol.Unpack(binary);
				return protocol;
			}
			// C2M_SelfGuildInfo stands apart from the guild families near the end.
			// DB_HEROBOOK_DATA, DB_POINT_RECORD and DB_AWARD_RECORD come next as record types.
			case  ProtocolID.C2M_SelfGuildInfo:
			{
				C2M_SelfGuildInfo protocol=new C2M_SelfGuildInfo();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.DB_HEROBOOK_DATA:
			{
				DB_HEROBOOK_DATA protocol=new DB_HEROBOOK_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.DB_POINT_RECORD:
			{
				DB_POINT_RECORD protocol=new DB_POINT_RECORD();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.DB_AWARD_RECORD:
			{
				DB_AWARD_RECORD protocol=new DB_AWARD_RECORD();
				protocol.Unpack(binary);
				return protocol;
			}
			// C2M_MONTHLOGIN and M2C_MONTHLOGIN use capitals in both places. The adventurer book
			// bonus request is C2M_GetAdventurerBookBonus, while its reply is spelt
			// M2C_GettAdventurerBookBonus, and each spelling must be used exactly as written.
			case  ProtocolID.C2M_MONTHLOGIN:
			{
				C2M_MONTHLOGIN protocol=new C2M_MONTHLOGIN();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_MONTHLOGIN:
			{
				M2C_MONTHLOGIN protocol=new M2C_MONTHLOGIN();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_GetAdventurerBookBonus:
			{
				C2M_GetAdventurerBookBonus protocol=new C2M_GetAdventurerBookBonus();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GettAdventurerBookBonus:
			{
				M2C_GettAdventurerBookBonus protocol=new M2C_GettAdventurerBookBonus();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_RequestInitAdventurerBook:
			{
				C2M_RequestInitAdventurerBook protocol=new C2M_RequestInitAdventurerBook();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_UpdateAdventurerBook:
			{
				M2C_UpdateAdventurerBook protocol=new M2C_UpdateAdventurerBook();
				protocol.Unpack(binary);
				return protocol;
			}
			// The Iab limit set pair and the hero explore pair follow. They are decoded
			// independently of the other Iab limit and explore types spread through the switch.
			case  ProtocolID.C2M_SetIabLimit:
			{
				C2M_SetIabLimit protocol=new C2M_SetIabLimit();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_SetIabLimit:
			{
				M2C_SetIabLimit protocol=new M2C_SetIabLimit();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_HeroExplore:
			{
				C2M_HeroExplore protocol=new C2M_HeroExplore();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_HeroExplore:
			{
				M2C_HeroExplore protocol=new M2C_HeroExplore();
				protocol.Unpack(binary);
				return protocol;
			}
			// The explore result, add-explore, explore treasure and explore cancel types are
			// separate classes. C2M_AddExplore sits between the result request and its reply,
			// which has no effect because the order of cases is irrelevant.
			case  ProtocolID.C2M_GetExploreResult:
			{
				C2M_GetExploreResult protocol=new C2M_GetExploreResult();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_AddExplore:
			{
				C2M_AddExplore protocol=new C2M_AddExplore();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GetExploreResult:
			{
				M2C_GetExploreResult protocol=new M2C_GetExploreResult();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_GetExploreTreasure:
			{
				C2M_GetExploreTreasure protocol=new C2M_GetExploreTreasure();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GetExploreTreasure:
			{
				M2C_GetExploreTreasure protocol=new M2C_GetExploreTreasure();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_ExploreCancel:
			{
				C2M_ExploreCancel protocol=new C2M_ExploreCancel();
				protocol.Unpack(binary);
				return protocol;
			}
			// C2M_BattleResult is separate from M2C_BattleResult earlier in the switch. The battle
			// reborn and modify flag pairs follow, each as two classes.
			case  ProtocolID.C2M_BattleResult:
			{
				C2M_BattleResult protocol=new C2M_BattleResult();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_BattleReborn:
			{
				C2M_BattleReborn protocol=new C2M_BattleReborn();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_BattleReborn:
			{
				M2C_BattleReborn protocol=new M2C_BattleReborn();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_ModifyFlag:
			{
				C2M_ModifyFlag protocol=new C2M_ModifyFlag();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_ModifyFlag:
			{
				M2C_ModifyFlag protocol=new M2C_ModifyFlag();
				protocol.Unpack(binary);
				return protocol;
			}
			// The in-app billing pair, C2M_InAppPurchase and the update message pair are all
			// independent labels. A billing buffer becomes C2M_InAppBilling or M2C_InAppBilling
			// only, never C2M_InAppPurchase.
			case  ProtocolID.C2M_InAppBilling:
			{
				C2M_InAppBilling protocol=new C2M_InAppBilling();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_InAppBilling:
			{
				M2C_InAppBilling protocol=new M2C_InAppBilling();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_InAppPurchase:
			{
				C2M_InAppPurchase protocol=new C2M_InAppPurchase();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_UpdateMessage:
			{
				C2M_UpdateMessage protocol=new C2M_UpdateMessage();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_UpdateMessage:
			{
				M2C_UpdateMessage protocol=new M2C_UpdateMessage();
				protocol.Unpack(binary);
				return protocol;
			}
			// C2M_GetEventVItem, the point update types and C2M_RequestPoint follow.
			// M2C_UpdatePoint and A2M_UpdatePoint are different classes, and which one is built
			// depends only on the ID.
			case  ProtocolID.C2M_GetEventVItem:
			{
				C2M_GetEventVItem protocol=new C2M_GetEventVItem();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_UpdatePoint:
			{
				M2C_UpdatePoint protocol=new M2C_UpdatePoint();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_UpdatePoint:
			{
				A2M_UpdatePoint protocol=new A2M_UpdatePoint();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_RequestPoint:
			{
				C2M_RequestPoint protocol=new C2M_RequestPoint();
				protocol.Unpack(binary);
				return protocol;
			}
			// M2A_Login and A2M_Login are distinct from C2A_Login and from the map login pair near
			// the top. A2M_DisconnectClient and A2M_Note follow as further single cases.
			case  ProtocolID.M2A_Login:
			{
				M2A_Login protocol=new M2A_Login();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_Login:
			{
				A2M_Login protocol=new A2M_Login();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_DisconnectClient:
			{
				A2M_DisconnectClient protocol=new A2M_DisconnectClient();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_Note:
			{
				A2M_Note protocol=new A2M_Note();
				protocol.Unpack(binary);
				return protocol;
			}
			// The reload cases cover government, activity, both together, settings, shop and
			// server values. A2M_ReloadActivityAndGovernment has its own class, separate from the
			// two single reload types, so a caller will not see it as either of them.
			case  ProtocolID.A2M_ReloadGovernment:
			{
				A2M_ReloadGovernment protocol=new A2M_ReloadGovernment();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_ReloadActivity:
			{
				A2M_ReloadActivity protocol=new A2M_ReloadActivity();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_ReloadActivityAndGovernment:
			{
				A2M_ReloadActivityAndGovernment protocol=new A2M_ReloadActivityAndGovernment();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_ReloadSetting:
			{
				A2M_ReloadSetting protocol=new A2M_ReloadSetting();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_ReloadShop:
			{
				A2M_ReloadShop protocol=new A2M_ReloadShop();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_ReloadServerValue:
			{
				A2M_ReloadServerValue protocol=new A2M_ReloadServerValue();
				protocol.Unpack(binary);
				return protocol;
			}
			// The server switch change, daily reset and common Vitem request types follow.
			// M2A_RequestCommonVitem and A2M_RequestCommonVitem are two classes, and each is
			// decoded alone.
			case  ProtocolID.A2M_ServerSwitchChange:
			{
				A2M_ServerSwitchChange protocol=new A2M_ServerSwitchChange();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_DailyReset:
			{
				A2M_DailyReset protocol=new A2M_DailyReset();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_RequestCommonVitem:
			{
				M2A_RequestCommonVitem protocol=new M2A_RequestCommonVitem();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_RequestCommonVitem:
			{
				A2M_RequestCommonVitem protocol=new A2M_RequestCommonVitem();
				protocol.Unpack(binary);
				return protocol;
			}
			// The gift item, friend gift, hero prick and tutor flag pairs each have a request
			// class and a reply class. A new pair added here would need two cases, one per class.
			case  ProtocolID.C2M_SendGiftItem:
			{
				C2M_SendGiftItem protocol=new C2M_SendGiftItem();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_SendGiftItem:
			{
				M2C_SendGiftItem protocol=new M2C_SendGiftItem();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_FriendSendGift:
			{
				C2M_FriendSendGift protocol=new C2M_FriendSendGift();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_FriendSendGift:
			{
				M2C_FriendSendGift protocol=new M2C_FriendSendGift();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_PrickHero:
			{
				C2M_PrickHero protocol=new C2M_PrickHero();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_PrickHero:
			{
				M2C_PrickHero protocol=new M2C_PrickHero();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_SendTutorFlag:
			{
				C2M_SendTutorFlag protocol=new C2M_SendTutorFlag();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_SendTutorFlag:
			{
				M2C_SendTutorFlag protocol=new M2C_SendTutorFlag();
				protocol.Unpack(binary);
				return protocol;
			}
			// The shop activity family has four prefixed names. C2M_EquipElementAgain is separate
			// from C2M_EquipUpdateElement earlier in the switch.
			case  ProtocolID.C2M_ShopActivity:
			{
				C2M_ShopActivity protocol=new C2M_ShopActivity();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_ShopActivity:
			{
				M2A_ShopActivity protocol=new M2A_ShopActivity();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_ShopActivity:
			{
				A2M_ShopActivity protocol=new A2M_ShopActivity();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_ShopActivity:
			{
				M2C_ShopActivity protocol=new M2C_ShopActivity();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_EquipElementAgain:
			{
				C2M_EquipElementAgain protocol=new C2M_EquipElementAgain();
				protocol.Unpack(binary);
				return protocol;
			}
			// The mineral war data and add-new-data families each use four prefixed names.
			// DB_MINERAL_WAR_DATA near the end of the switch is a separate record type, chosen
			// only by its own ID.
			case  ProtocolID.C2M_GetMineralWarData:
			{
				C2M_GetMineralWarData protocol=new C2M_GetMineralWarData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_GetMineralWarData:
			{
				M2A_GetMineralWarData protocol=new M2A_GetMineralWarData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_GetMineralWarData:
			{
				A2M_GetMineralWarData protocol=new A2M_GetMineralWarData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GetMineralWarData:
			{
				M2C_GetMineralWarData protocol=new M2C_GetMineralWarData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_AddNewMineralWarData:
			{
				C2M_AddNewMineralWarData protocol=new C2M_AddNewMineralWarData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_AddNewMineralWarData:
			{
				M2A_AddNewMineralWarData protocol=new M2A_AddNewMineralWarData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_AddNewMineralWarData:
			{
				A2M_AddNewMineralWarData protocol=new A2M_AddNewMineralWarData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_AddNewMineralWarData:
			{
				M2C_AddNewMineralWarData protocol=new M2C_AddNewMineralWarData();
				protocol.Unpack(binary);
				return protocol;
			}
			// The mineral war rank and party families again use four names each. Which prefix a
			// buffer carries decides which of the four classes comes back.
			case  ProtocolID.C2M_GetMineralWarRankDatas:
			{
				C2M_GetMineralWarRankDatas protocol=new C2M_GetMineralWarRankDatas();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_GetMineralWarRankDatas:
			{
				M2A_GetMineralWarRankDatas protocol=new M2A_GetMineralWarRankDatas();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_GetMineralWarRankDatas:
			{
				A2M_GetMineralWarRankDatas protocol=new A2M_GetMineralWarRankDatas();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GetMineralWarRankDatas:
			{
				M2C_GetMineralWarRankDatas protocol=new M2C_GetMineralWarRankDatas();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_UpdateMineralWarParty:
			{
				C2M_UpdateMineralWarParty protocol=new C2M_UpdateMineralWarParty();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_UpdateMineralWarParty:
			{
				M2A_UpdateMineralWarParty protocol=new M2A_UpdateMineralWarParty();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_UpdateMineralWarParty:
			{
				A2M_UpdateMineralWarParty protocol=new A2M_UpdateMineralWarParty();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_UpdateMineralWarParty:
			{
				M2C_UpdateMineralWarParty protocol=new M2C_UpdateMineralWarParty();
				protocol.Unpack(binary);
				return protocol;
			}
			// C2M_StartMineralWar stands alone, followed by the opponent party pair and three
			// mineral war result types. Each is decoded with no reference to the others.
			case  ProtocolID.C2M_StartMineralWar:
			{
				C2M_StartMineralWar protocol=new C2M_StartMineralWar();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_GetOpponentMineralWarParty:
			{
				M2A_GetOpponentMineralWarParty protocol=new M2A_GetOpponentMineralWarParty();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_GetOpponentMineralWarParty:
			{
				A2M_GetOpponentMineralWarParty protocol=new A2M_GetOpponentMineralWarParty();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_MineralWarResult:
			{
				M2A_MineralWarResult protocol=new M2A_MineralWarResult();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_MineralWarResult:
			{
				A2M_MineralWarResult protocol=new A2M_MineralWarResult();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_MineralWarResult:
			{
				M2C_MineralWarResult protocol=new M2C_MineralWarResult();
				protocol.Unpack(binary);
				return protocol;
			}
			// A2M_SendNoteToClient sits next to the mineral exchange and contribution types.
			// C2M_ContributionReached and M2A_ContributionReached are separate from
			// M2A_ContributeToGuild and its related types near the end.
			case  ProtocolID.A2M_SendNoteToClient:
			{
				A2M_SendNoteToClient protocol=new A2M_SendNoteToClient();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_MineralExchange:
			{
				C2M_MineralExchange protocol=new C2M_MineralExchange();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_MineralExchange:
			{
				M2A_MineralExchange protocol=new M2A_MineralExchange();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_ContributionReached:
			{
				C2M_ContributionReached protocol=new C2M_ContributionReached();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_ContributionReached:
			{
				M2A_ContributionReached protocol=new M2A_ContributionReached();
				protocol.Unpack(binary);
				return protocol;
			}
			// A2M_GetMiningAreaReward and M2C_GetMiningAreaReward are followed by the battle world
			// boss update pair and DB_WORLDBOSS_DATA. That record type is separate from
			// DB_WORLD_MONSTER_BOSS_DATA near the top of the switch.
			case  ProtocolID.A2M_GetMiningAreaReward:
			{
				A2M_GetMiningAreaReward protocol=new A2M_GetMiningAreaReward();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GetMiningAreaReward:
			{
				M2C_GetMiningAreaReward protocol=new M2C_GetMiningAreaReward();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_UpdateBattleWorldBoss:
			{
				M2A_UpdateBattleWorldBoss protocol=new M2A_UpdateBattleWorldBoss();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_UpdateBattleWorldBoss:
			{
				A2M_UpdateBattleWorldBoss protocol=new A2M_UpdateBattleWorldBoss();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.DB_WORLDBOSS_DATA:
			{
				DB_WORLDBOSS_DATA protocol=new DB_WORLDBOSS_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			// The activity world boss update and rank families use four names each and are
			// unrelated to the plain world boss families earlier. A buffer for one never decodes
			// as the other.
			case  ProtocolID.C2M_UpdateActivityWorldBoss:
			{
				C2M_UpdateActivityWorldBoss protocol=new C2M_UpdateActivityWorldBoss();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_UpdateActivityWorldBoss:
			{
				M2A_UpdateActivityWorldBoss protocol=new M2A_UpdateActivityWorldBoss();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_UpdateActivityWorldBoss:
			{
				A2M_UpdateActivityWorldBoss protocol=new A2M_UpdateActivityWorldBoss();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_UpdateActivityWorldBoss:
			{
				M2C_UpdateActivityWorldBoss protocol=new M2C_UpdateActivityWorldBoss();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_GetActivityWorldBossRank:
			{
				C2M_GetActivityWorldBossRank protocol=new C2M_GetActivityWorldBossRank();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_GetActivityWorldBossRank:
			{
				M2A_GetActivityWorldBossRank protocol=new M2A_GetActivityWorldBossRank();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_GetActivityWorldBossRank:
			{
				A2M_GetActivityWorldBossRank protocol=new A2M_GetActivityWorldBossRank();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GetActivityWorldBossRank:
			{
				M2C_GetActivityWorldBossRank protocol=new M2C_GetActivityWorldBossRank();
				protocol.Unpack(binary);
				return protocol;
			}
			// The activity world boss resume pair and the add-times and add-score types follow.
			// M2A_AddActivityWorldBossScore is listed without other score types around it and is
			// decoded like any other case.
			case  ProtocolID.C2M_ActivityWorldBossResume:
			{
				C2M_ActivityWorldBossResume protocol=new C2M_ActivityWorldBossResume();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_ActivityWorldBossResume:
			{
				M2C_ActivityWorldBossResume protocol=new M2C_ActivityWorldBossResume();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_AddActivityWorldBossTimes:
			{
				M2A_AddActivityWorldBossTimes protocol=new M2A_AddActivityWorldBossTimes();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_AddActivityWorldBossTimes:
			{
				M2C_AddActivityWorldBossTimes protocol=new M2C_AddActivityWorldBossTimes();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_AddActivityWorldBossScore:
			{
				M2A_AddActivityWorldBossScore protocol=new M2A_AddActivityWorldBossScore();
				protocol.Unpack(binary);
				return protocol;
			}
			// M2C_SetTownTreasure, DB_GYM_DATA, M2C_UpdateTownData and C2M_StartGYM relate by name
			// to cases near the top. Their late position changes nothing, because control goes
			// straight to the block whose label equals the ID.
			case  ProtocolID.M2C_SetTownTreasure:
			{
				M2C_SetTownTreasure protocol=new M2C_SetTownTreasure();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.DB_GYM_DATA:
			{
				DB_GYM_DATA protocol=new DB_GYM_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_UpdateTownData:
			{
				M2C_UpdateTownData protocol=new M2C_UpdateTownData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_StartGYM:
			{
				C2M_StartGYM protocol=new C2M_StartGYM();
				protocol.Unpack(binary);
				return protocol;
			}
			// The PVP types are spread out. DB_PVP_DATA and the start-fight, get-rank and
			// close-room requests are here, A2M_StartPVPFight, the fight result types,
			// A2M_GetPVPRank, M2C_GetPVPRank and A2M_ClosePVPRoom come near the end. A maintainer
			// changing one PVP family should search the whole switch for its other members.
			case  ProtocolID.DB_PVP_DATA:
			{
				DB_PVP_DATA protocol=new DB_PVP_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_StartPVPFight:
			{
				C2M_StartPVPFight protocol=new C2M_StartPVPFight();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_StartPVPFight:
			{
				M2A_StartPVPFight protocol=new M2A_StartPVPFight();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_StartPVPFight:
			{
				M2C_StartPVPFight protocol=new M2C_StartPVPFight();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_GetPVPRank:
			{
				C2M_GetPVPRank protocol=new C2M_GetPVPRank();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_GetPVPRank:
			{
				M2A_GetPVPRank protocol=new M2A_GetPVPRank();
				protocol.Unpack(binary);
				return protocol;
			}
			// C2M_ChangeMapPVPBattle parallels C2M_ChangeMapJoinBattle by name but is its own
			// class. The close-room and rank-hero types follow, with M2C_ClosePVPRoom placed after
			// the rank-hero family.
			case  ProtocolID.C2M_ChangeMapPVPBattle:
			{
				C2M_ChangeMapPVPBattle protocol=new C2M_ChangeMapPVPBattle();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_ClosePVPRoom:
			{
				C2M_ClosePVPRoom protocol=new C2M_ClosePVPRoom();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_ClosePVPRoom:
			{
				M2A_ClosePVPRoom protocol=new M2A_ClosePVPRoom();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_LookPVPRankHero:
			{
				C2M_LookPVPRankHero protocol=new C2M_LookPVPRankHero();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_LookPVPRankHero:
			{
				M2A_LookPVPRankHero protocol=new M2A_LookPVPRankHero();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_LookPVPRankHero:
			{
				A2M_LookPVPRankHero protocol=new A2M_LookPVPRankHero();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_LookPVPRankHero:
			{
				M2C_LookPVPRankHero protocol=new M2C_LookPVPRankHero();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_ClosePVPRoom:
			{
				M2C_ClosePVPRoom protocol=new M2C_ClosePVPRoom();
				protocol.Unpack(binary);
				return protocol;
			}
			// The commodity exchange pair is listed reply first. The order makes no difference,
			// since each label maps to exactly one class. DB_IAB_DATA and M2C_IabDatas follow as
			// separate types.
			case  ProtocolID.M2C_ExchangeCommodity:
			{
				M2C_ExchangeCommodity protocol=new M2C_ExchangeCommodity();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_ExchangeCommodity:
			{
				C2M_ExchangeCommodity protocol=new C2M_ExchangeCommodity();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.DB_IAB_DATA:
			{
				DB_IAB_DATA protocol=new DB_IAB_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_IabDatas:
			{
				M2C_IabDatas protocol=new M2C_IabDatas();
				protocol.Unpack(binary);
				return protocol;
			}
			// PlayerDBData and SamplePlayerData have no prefix and are decoded like the record
			// types. The four DB_GUILD_ record types that follow are separate from the guild
			// message families after them.
			case  ProtocolID.PlayerDBData:
			{
				PlayerDBData protocol=new PlayerDBData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.SamplePlayerData:
			{
				SamplePlayerData protocol=new SamplePlayerData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.DB_GUILD_DATA:
			{
				DB_GUILD_DATA protocol=new DB_GUILD_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.DB_GUILD_MEMBER_DATA:
			{
				DB_GUILD_MEMBER_DATA protocol=new DB_GUILD_MEMBER_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.DB_GUILD_APPLY_DATA:
			{
				DB_GUILD_APPLY_DATA protocol=new DB_GUILD_APPLY_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.DB_GUILD_INVITE_DATA:
			{
				DB_GUILD_INVITE_DATA protocol=new DB_GUILD_INVITE_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			// A2M_UpdateGuildDatas stands alone, followed by the get-guild-data family. Each guild
			// family from here to the end of the guild cases uses its own four classes.
			case  ProtocolID.A2M_UpdateGuildDatas:
			{
				A2M_UpdateGuildDatas protocol=new A2M_UpdateGuildDatas();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_GetGuildData:
			{
				C2M_GetGuildData protocol=new C2M_GetGuildData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_GetGuildData:
			{
				M2A_GetGuildData protocol=new M2A_GetGuildData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_GetGuildData:
			{
				A2M_GetGuildData protocol=new A2M_GetGuildData();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GetGuildData:
			{
				M2C_GetGuildData protocol=new M2C_GetGuildData();
				protocol.Unpack(binary);
				return protocol;
			}
			// The search and create guild families use four prefixed names each. A search reply is
			// always M2C_SearchGuilds and never a create type, because labels and classes
			// correspond one to one.
			case  ProtocolID.C2M_SearchGuilds:
			{
				C2M_SearchGuilds protocol=new C2M_SearchGuilds();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_SearchGuilds:
			{
				M2A_SearchGuilds protocol=new M2A_SearchGuilds();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_SearchGuilds:
			{
				A2M_SearchGuilds protocol=new A2M_SearchGuilds();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_SearchGuilds:
			{
				M2C_SearchGuilds protocol=new M2C_SearchGuilds();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_CreateGuild:
			{
				C2M_CreateGuild protocol=new C2M_CreateGuild();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_CreateGuild:
			{
				M2A_CreateGuild protocol=new M2A_CreateGuild();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_CreateGuild:
			{
				A2M_CreateGuild protocol=new A2M_CreateGuild();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_CreateGuild:
			{
				M2C_CreateGuild protocol=new M2C_CreateGuild();
				protocol.Unpack(binary);
				return protocol;
			}
			// The guild apply family and the cancel-apply family are separate classes. Applying
			// and cancelling can therefore be told apart by the returned type alone.
			case  ProtocolID.C2M_GuildApply:
			{
				C2M_GuildApply protocol=new C2M_GuildApply();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_GuildApply:
			{
				M2A_GuildApply protocol=new M2A_GuildApply();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_GuildApply:
			{
				A2M_GuildApply protocol=new A2M_GuildApply();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GuildApply:
			{
				M2C_GuildApply protocol=new M2C_GuildApply();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_CancelGuildApply:
			{
				C2M_CancelGuildApply protocol=new C2M_CancelGuildApply();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_CancelGuildApply:
			{
				M2A_CancelGuildApply protocol=new M2A_CancelGuildApply();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_CancelGuildApply:
			{
				A2M_CancelGuildApply protocol=new A2M_CancelGuildApply();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_CancelGuildApply:
			{
				M2C_CancelGuildApply protocol=new M2C_CancelGuildApply();
				protocol.Unpack(binary);
				return protocol;
			}
			// The apply check family, like the invite and invite check families that follow, has
			// four names. Each name is one more label that must stay distinct from all the others
			// for the switch to compile.
			case  ProtocolID.C2M_GuildApplyCheck:
			{
				C2M_GuildApplyCheck protocol=new C2M_GuildApplyCheck();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_GuildApplyCheck:
			{
				M2A_GuildApplyCheck protocol=new M2A_GuildApplyCheck();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_GuildApplyCheck:
			{
				A2M_GuildApplyCheck protocol=new A2M_GuildApplyCheck();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GuildApplyCheck:
			{
				M2C_GuildApplyCheck protocol=new M2C_GuildApplyCheck();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_GuildInvite:
			{
				C2M_GuildInvite protocol=new C2M_GuildInvite();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_GuildInvite:
			{
				M2A_GuildInvite protocol=new M2A_GuildInvite();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_GuildInvite:
			{
				A2M_GuildInvite protocol=new A2M_GuildInvite();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GuildInvite:
			{
				M2C_GuildInvite protocol=new M2C_GuildInvite();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_CancelGuildInvite:
			{
				C2M_CancelGuildInvite protocol=new C2M_CancelGuildInvite();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_CancelGuildInvite:
			{
				M2A_CancelGuildInvite protocol=new M2A_CancelGuildInvite();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_CancelGuildInvite:
			{
				A2M_CancelGuildInvite protocol=new A2M_CancelGuildInvite();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_CancelGuildInvite:
			{
				M2C_CancelGuildInvite protocol=new M2C_CancelGuildInvite();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_GuildInviteCheck:
			{
				C2M_GuildInviteCheck protocol=new C2M_GuildInviteCheck();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_GuildInviteCheck:
			{
				M2A_GuildInviteCheck protocol=new M2A_GuildInviteCheck();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_GuildInviteCheck:
			{
				A2M_GuildInviteCheck protocol=new A2M_GuildInviteCheck();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GuildInviteCheck:
			{
				M2C_GuildInviteCheck protocol=new M2C_GuildInviteCheck();
				protocol.Unpack(binary);
				return protocol;
			}
			// The leave, assign-member and expel-member families keep the same four-name pattern.
			// Each buffer produces a single new object of the class its ID names.
			case  ProtocolID.C2M_LeaveTheGuild:
			{
				C2M_LeaveTheGuild protocol=new C2M_LeaveTheGuild();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_LeaveTheGuild:
			{
				M2A_LeaveTheGuild protocol=new M2A_LeaveTheGuild();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_LeaveTheGuild:
			{
				A2M_LeaveTheGuild protocol=new A2M_LeaveTheGuild();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_LeaveTheGuild:
			{
				M2C_LeaveTheGuild protocol=new M2C_LeaveTheGuild();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_AssignGuildMember:
			{
				C2M_AssignGuildMember protocol=new C2M_AssignGuildMember();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_AssignGuildMember:
			{
				M2A_AssignGuildMember protocol=new M2A_AssignGuildMember();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_AssignGuildMember:
			{
				A2M_AssignGuildMember protocol=new A2M_AssignGuildMember();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_AssignGuildMember:
			{
				M2C_AssignGuildMember protocol=new M2C_AssignGuildMember();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_ExpelGuildMember:
			{
				C2M_ExpelGuildMember protocol=new C2M_ExpelGuildMember();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_ExpelGuildMember:
			{
				M2A_ExpelGuildMember protocol=new M2A_ExpelGuildMember();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_ExpelGuildMember:
			{
				A2M_ExpelGuildMember protocol=new A2M_ExpelGuildMember();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_ExpelGuildMember:
			{
				M2C_ExpelGuildMember protocol=new M2C_ExpelGuildMember();
				protocol.Unpack(binary);
				return protocol;
			}
			// The guild shop purchase family has three names here: C2M_, M2A_ and
			// A2M_BuyGuildShop. A buffer tagged with any of them is decoded like every other case.
			case  ProtocolID.C2M_BuyGuildShop:
			{
				C2M_BuyGuildShop protocol=new C2M_BuyGuildShop();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_BuyGuildShop:
			{
				M2A_BuyGuildShop protocol=new M2A_BuyGuildShop();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_BuyGuildShop:
			{
				A2M_BuyGuildShop protocol=new A2M_BuyGuildShop();
				protocol.Unpack(binary);
				return protocol;
			}
			// The bulletin, master replacement, name change and donation families follow, with
			// four names each. Every one of them sends the full buffer to its own Unpack.
			case  ProtocolID.C2M_ModifyGuildBulletin:
			{
				C2M_ModifyGuildBulletin protocol=new C2M_ModifyGuildBulletin();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_ModifyGuildBulletin:
			{
				M2A_ModifyGuildBulletin protocol=new M2A_ModifyGuildBulletin();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_ModifyGuildBulletin:
			{
				A2M_ModifyGuildBulletin protocol=new A2M_ModifyGuildBulletin();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_ModifyGuildBulletin:
			{
				M2C_ModifyGuildBulletin protocol=new M2C_ModifyGuildBulletin();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_ReplaceGuildMaster:
			{
				C2M_ReplaceGuildMaster protocol=new C2M_ReplaceGuildMaster();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_ReplaceGuildMaster:
			{
				M2A_ReplaceGuildMaster protocol=new M2A_ReplaceGuildMaster();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_ReplaceGuildMaster:
			{
				A2M_ReplaceGuildMaster protocol=new A2M_ReplaceGuildMaster();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_ReplaceGuildMaster:
			{
				M2C_ReplaceGuildMaster protocol=new M2C_ReplaceGuildMaster();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_ChangeGuildName:
			{
				C2M_ChangeGuildName protocol=new C2M_ChangeGuildName();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_ChangeGuildName:
			{
				M2A_ChangeGuildName protocol=new M2A_ChangeGuildName();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_ChangeGuildName:
			{
				A2M_ChangeGuildName protocol=new A2M_ChangeGuildName();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_ChangeGuildName:
			{
				M2C_ChangeGuildName protocol=new M2C_ChangeGuildName();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.C2M_DonateToGuild:
			{
				C2M_DonateToGuild protocol=new C2M_DonateToGuild();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_DonateToGuild:
			{
				M2A_DonateToGuild protocol=new M2A_DonateToGuild();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_DonateToGuild:
			{
				A2M_DonateToGuild protocol=new A2M_DonateToGuild();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_DonateToGuild:
			{
				M2C_DonateToGuild protocol=new M2C_DonateToGuild();
				protocol.Unpack(binary);
				return protocol;
			}
			// C2M_GuildMission and M2A_GuildMission are followed by the contribute-to-guild types,
			// which have M2A_, A2M_ and M2C_ names. The contribution types are separate from the
			// mineral contribution types earlier in the switch.
			case  ProtocolID.C2M_GuildMission:
			{
				C2M_GuildMission protocol=new C2M_GuildMission();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_GuildMission:
			{
				M2A_GuildMission protocol=new M2A_GuildMission();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_ContributeToGuild:
			{
				M2A_ContributeToGuild protocol=new M2A_ContributeToGuild();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_ContributeToGuild:
			{
				A2M_ContributeToGuild protocol=new A2M_ContributeToGuild();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_ContributeToGuild:
			{
				M2C_ContributeToGuild protocol=new M2C_ContributeToGuild();
				protocol.Unpack(binary);
				return protocol;
			}
			// The guild register family and M2A_UpdateMemberData close the guild cases. A new
			// guild message would need a case of its own here or anywhere else in the switch,
			// since position does not matter.
			case  ProtocolID.C2M_GuildRegister:
			{
				C2M_GuildRegister protocol=new C2M_GuildRegister();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_GuildRegister:
			{
				M2A_GuildRegister protocol=new M2A_GuildRegister();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_GuildRegister:
			{
				A2M_GuildRegister protocol=new A2M_GuildRegister();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GuildRegister:
			{
				M2C_GuildRegister protocol=new M2C_GuildRegister();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_UpdateMemberData:
			{
				M2A_UpdateMemberData protocol=new M2A_UpdateMemberData();
				protocol.Unpack(binary);
				return protocol;
			}
			// Disconnect is separate from CMD_Disconnect and A2M_DisconnectClient earlier in the
			// switch. A buffer tagged Disconnect yields a Disconnect object only.
			case  ProtocolID.Disconnect:
			{
				Disconnect protocol=new Disconnect();
				protocol.Unpack(binary);
				return protocol;
			}
			// These late PVP cases complete families that start earlier: A2M_StartPVPFight, the
			// three fight result types, A2M_GetPVPRank, M2C_GetPVPRank and A2M_ClosePVPRoom. They
			// are decoded exactly as if they sat beside their related cases.
			case  ProtocolID.A2M_StartPVPFight:
			{
				A2M_StartPVPFight protocol=new A2M_StartPVPFight();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_PVPFightResult:
			{
				M2A_PVPFightResult protocol=new M2A_PVPFightResult();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_PVPFightResult:
			{
				A2M_PVPFightResult protocol=new A2M_PVPFightResult();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_PVPFightResult:
			{
				M2C_PVPFightResult protocol=new M2C_PVPFightResult();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_GetPVPRank:
			{
				A2M_GetPVPRank protocol=new A2M_GetPVPRank();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GetPVPRank:
			{
				M2C_GetPVPRank protocol=new M2C_GetPVPRank();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_ClosePVPRoom:
			{
				A2M_ClosePVPRoom protocol=new A2M_ClosePVPRoom();
				protocol.Unpack(binary);
				return protocol;
			}
			// DB_MINERAL_WAR_DATA and DB_DRAW_ACTIVITY_DATA are record types listed after the
			// guild messages. They are chosen only by their own IDs, as with every other DB_ case.
			case  ProtocolID.DB_MINERAL_WAR_DATA:
			{
				DB_MINERAL_WAR_DATA protocol=new DB_MINERAL_WAR_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.DB_DRAW_ACTIVITY_DATA:
			{
				DB_DRAW_ACTIVITY_DATA protocol=new DB_DRAW_ACTIVITY_DATA();
				protocol.Unpack(binary);
				return protocol;
			}
			// In the pay order family the replies are named M2C_GetPayOrderNoResult and
			// A2M_GetPayOrderNoResult, while the requests have no Result suffix. Each of the four
			// names is a separate class.
			case  ProtocolID.C2M_GetPayOrderNo:
			{
				C2M_GetPayOrderNo protocol=new C2M_GetPayOrderNo();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2C_GetPayOrderNoResult:
			{
				M2C_GetPayOrderNoResult protocol=new M2C_GetPayOrderNoResult();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2M_GetPayOrderNoResult:
			{
				A2M_GetPayOrderNoResult protocol=new A2M_GetPayOrderNoResult();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.M2A_GetPayOrderNo:
			{
				M2A_GetPayOrderNo protocol=new M2A_GetPayOrderNo();
				protocol.Unpack(binary);
				return protocol;
			}
			// A2C_ConnectionOK and A2C_Reconnect are the last matched labels. A2C_Reconnect is
			// distinct from C2M_Reconnect and M2C_Reconnect near the top.
			case  ProtocolID.A2C_ConnectionOK:
			{
				A2C_ConnectionOK protocol=new A2C_ConnectionOK();
				protocol.Unpack(binary);
				return protocol;
			}
			case  ProtocolID.A2C_Reconnect:
			{
				A2C_Reconnect protocol=new A2C_Reconnect();
				protocol.Unpack(binary);
				return protocol;
			}
			// Any ID with no case, including one added to ProtocolID without a matching block,
			// ends here. The caller then gets a plain ProtocolBase whose Unpack was never called,
			// so its fields keep whatever its constructor sets. For example, if a buffer carries
			// such an ID, the result is ProtocolBase itself, and no check for a concrete type such
			// as Pong will match.
			default:
				return new ProtocolBase();
		}
	}
}
}
