/*
 * Defines game-server data records for world bosses, encounter battles, item instances, map
 * clears, shop entries, account variables, buildings and technologies, each derived from
 * ProtocolBase. Each record has two forms. In the binary form, DefaultPack can write the protocol
 * ID, then PackMembers writes the base members and the record's own fields; DefaultUnpack and
 * UnpackMembers read them back in that same order. In the text form, DefaultToString writes
 * comma-separated values, with any non-empty base part in braces, and DefaultParse reads them back
 * field by field. Each constructor stamps the matching ProtocolID, and the two static Load
 * overloads create an instance and pass bytes to the inherited Unpack or text to the inherited
 * Parse. Some records add factories or cached views built from _GAMEDATA_ table lookups.
 */
using TELRELIN.GameData;
using TELRELIN.CommonFunction;
using System;
using UnityEngine;

namespace TELRELIN.Network.Protocols
{
    namespace GameClient
    {
        namespace GameServer
        {
            // 世界BOSS信息
            public class DB_WORLD_MONSTER_BOSS_DATA : ProtocolBase
            {
                /// <summary>
                /// These four fields travel in declaration order in both forms. Create fills all of
                /// them except lDeathTime, which stays 0 until it is set or unpacked.
                /// </summary>
                public uint uMonsterXID;       //BOSS的XID
                public int iBossHP;            //BOSS的血量
                public int iMapAreaID;         //BOSS所在的地区ID
                public long lDeathTime;        //死亡时间
                /// <summary>
                /// Stamping the ID here means every instance, whether from Load, Create or new,
                /// carries the right protocol type before it is packed.
                /// </summary>
                public DB_WORLD_MONSTER_BOSS_DATA()
                {
                    ID = ProtocolID.DB_WORLD_MONSTER_BOSS_DATA;
                }

                /// <summary>
                /// Factory for the binary form: a new record with its ID already set is filled from
                /// UnpackData by the inherited Unpack.
                /// </summary>
                public static DB_WORLD_MONSTER_BOSS_DATA Load(byte[] UnpackData)
                {
                    DB_WORLD_MONSTER_BOSS_DATA protocol = new DB_WORLD_MONSTER_BOSS_DATA();
                    protocol.Unpack(UnpackData);
                    return protocol;
                }

                /// <summary>
                /// Factory for the text form that DefaultToString produces. Nothing here looks at
                /// whether Parse succeeded, so a record whose text stopped early comes back partly
                /// filled.
                /// </summary>
                public static DB_WORLD_MONSTER_BOSS_DATA Load(string p)
                {
                    DB_WORLD_MONSTER_BOSS_DATA protocol = new DB_WORLD_MONSTER_BOSS_DATA();
                    protocol.Parse(p);
                    return protocol;
                }
                /// <summary>
                /// 数据打包
                /// </summary>
                public override void DefaultPack(bool packID)
                {
                    // A new packer is made on each call, so Data is rebuilt from scratch rather
                    // than appended to a previous buffer.
                    BinaryPacker p = new BinaryPacker();
                    // The ID is written first, as an unsigned 32-bit value, only when packID is
                    // true. DefaultUnpack must be called with a matching unpackID, or every field
                    // after it is read shifted.
                    if (packID)
                    {
                        p.PackU32((uint)ID);
                    }
                    PackMembers(ref p);
                    Data = p.GetBuffer();
                }
                /// <summary>
                /// 具体包内容打包
                /// </summary>
                public override void PackMembers(ref BinaryPacker packer)
                {
                    // The layout is the base members, then uMonsterXID, iBossHP, iMapAreaID and
                    // lDeathTime. UnpackMembers must read the same order with the same widths, so
                    // any new field has to be added at the same position in both methods.
                    base.PackMembers(ref packer);
                    packer.Pack_uint32(uMonsterXID);
                    packer.Pack_int32(iBossHP);
                    packer.Pack_int32(iMapAreaID);
                    packer.Pack_int64(lDeathTime);
                }        /// <summary>
                         /// 静态数据包解包方法
                         /// </summary>
                         /// <param name="UnpackData">数据包字节流</param>
                         /// <param name="unpackID">是否包含有协议ID在数据包里</param>
                public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                {
                    // Reads the optional ID and then the members from the start of UnpackData.
                    // This mirrors DefaultPack step for step.
                    BinaryUnpacker bu = new BinaryUnpacker(UnpackData);
                    if (unpackID)
                    {
                        ID = (ProtocolID)bu.GetU32();
                    }
                    UnpackMembers(ref bu);
                    // UnpackedIndex keeps the unpacker's position after the last member, which
                    // shows how far this record reached into UnpackData.
                    UnpackedIndex = bu.Index;
                }

                /// <summary>
                /// 具体包内容解包
                /// </summary>
                public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                {
                    // This mirrors PackMembers exactly: base first, then the 32-bit XID, the two
                    // 32-bit ints and the 64-bit death time.
                    base.UnpackMembers(ref Unpacker);
                    uMonsterXID = Unpacker.Get_uint32();
                    iBossHP = Unpacker.Get_int32();
                    iMapAreaID = Unpacker.Get_int32();
                    lDeathTime = Unpacker.Get_int64();
                }

                /// <summary>
                /// 转换成字符串
                /// </summary>
                public override string DefaultToString()
                {
                    // A non-empty base part is wrapped as "{base}," so that DefaultParse can spot
                    // the leading brace and skip past it. An empty base part adds nothing.
                    string s = base.DefaultToString();
                    if (s != string.Empty)
                    {
                        s = "{" + s + "},";
                    }
                    {
                        // Numbers are written in hexadecimal with no prefix. For example, XID 255,
                        // HP 1000, area 3 and death time 0 give "ff,3e8,3,0," after any base part.
                        s += uMonsterXID.ToString("x") + ",";
                        s += iBossHP.ToString("x") + ",";
                        s += iMapAreaID.ToString("x") + ",";
                        s += lDeathTime.ToString("x") + ",";

                    }
                    return s;
                }

                /// <summary>
                /// 从字符串中解析
                /// </summary>
                public override bool DefaultParse(ref string p)
                {
                    // An empty string counts as success and leaves every field as it was, so
                    // Load("") returns a record with default values.
                    if (p == string.Empty)
                    {
                        return true;
                    }
                    // A leading brace marks the base part. The base parses the text after the
                    // brace, then p is cut just past the first "}," in it. If the base parse fails
                    // or no "}," is found, p still starts with the brace when the field parsing
                    // below begins.
                    if (p[0] == '{')
                    {
                        string inner = p.Substring(1);
                        if (base.DefaultParse(ref inner))
                        {
                            int rmidx = inner.IndexOf("},");
                            if (rmidx >= 0)
                            {
                                p = inner.Substring(rmidx + 2);
                            }
                        }
                    }

                    // Fields are read in the order DefaultToString writes them. The first failure
                    // returns false at once, so fields already read keep their new values and the
                    // rest keep their old ones.
                    if (!ParseUInt(ref p, ref uMonsterXID))
                        return false;
                    if (!ParseInt(ref p, ref iBossHP))
                        return false;
                    if (!ParseInt(ref p, ref iMapAreaID))
                        return false;
                    if (!ParseLong(ref p, ref lDeathTime))
                        return false;
                    return true;
                }

              
                /// <summary>
                /// Builds a boss record from monster table data. The XID is copied from
                /// monsterData.id and the map area from the argument. lDeathTime stays 0.
                /// </summary>
                public static DB_WORLD_MONSTER_BOSS_DATA Create(_MONSTERDATA_ monsterData, int mapareaID)
                {
                    DB_WORLD_MONSTER_BOSS_DATA v = new DB_WORLD_MONSTER_BOSS_DATA();
                    v.uMonsterXID = monsterData.id;
                    // HP comes from the last entry of aMonsterData; with three entries, the third
                    // entry's m_Hp is used. An empty array gives index -1 and throws
                    // IndexOutOfRangeException.
                    v.iBossHP = monsterData.aMonsterData[monsterData.aMonsterData.Length - 1].m_Hp;
                    v.iMapAreaID = mapareaID;
                    return v;
                }

            }

            // 遭遇战信息
            public class DB_ENCOUNTERBATTLE_DATA : ProtocolBase
            {
                /// <summary>
                /// Declaration order is also wire and text order: lPlayerID, uMapAreaID,
                /// iDifficultyLV, iBossHP, lEndTime.
                /// </summary>
                public long lPlayerID;                 //玩家ID
                public uint uMapAreaID;                //地图区域ID
                public int iDifficultyLV;              //难度等级
                public int iBossHP;                    //遭遇战BOSS的HP值
                public long lEndTime;                 //遭遇战结束时间
                /// <summary>
                /// Stamps the encounter protocol ID, which DefaultPack writes when asked to.
                /// </summary>
                public DB_ENCOUNTERBATTLE_DATA()
                {
                    ID = ProtocolID.DB_ENCOUNTERBATTLE_DATA;
                }

                /// <summary>
                /// Binary factory: a fresh record is filled by the inherited Unpack.
                /// </summary>
                public static DB_ENCOUNTERBATTLE_DATA Load(byte[] UnpackData)
                {
                    DB_ENCOUNTERBATTLE_DATA protocol = new DB_ENCOUNTERBATTLE_DATA();
                    protocol.Unpack(UnpackData);
                    return protocol;
                }

                /// <summary>
                /// Text factory: a fresh record is filled by the inherited Parse, whose outcome is
                /// not checked here.
                /// </summary>
                public static DB_ENCOUNTERBATTLE_DATA Load(string p)
                {
                    DB_ENCOUNTERBATTLE_DATA protocol = new DB_ENCOUNTERBATTLE_DATA();
                    protocol.Parse(p);
                    return protocol;
                }
                /// <summary>
                /// 数据打包
                /// </summary>
                public override void DefaultPack(bool packID)
                {
                    // The same packing sequence as the other records: an optional 32-bit ID, then
                    // the members. The resulting buffer replaces Data.
                    BinaryPacker p = new BinaryPacker();
                    if (packID)
                    {
                        p.PackU32((uint)ID);
                    }
                    PackMembers(ref p);
                    Data = p.GetBuffer();
                }
                /// <summary>
                /// 具体包内容打包
                /// </summary>
                public override void PackMembers(ref BinaryPacker packer)
                {
                    // The 64-bit player ID comes first, then the unsigned area ID, the two ints
                    // and the 64-bit end time. UnpackMembers reads them back in exactly this
                    // sequence.
                    base.PackMembers(ref packer);
                    packer.Pack_int64(lPlayerID);
                    packer.Pack_uint32(uMapAreaID);
                    packer.Pack_int32(iDifficultyLV);
                    packer.Pack_int32(iBossHP);
                    packer.Pack_int64(lEndTime);
                }        /// <summary>
                         /// 静态数据包解包方法
                         /// </summary>
                         /// <param name="UnpackData">数据包字节流</param>
                         /// <param name="unpackID">是否包含有协议ID在数据包里</param>
                public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                {
                    // The unpackID flag must match the packID used when packing, or the ID bytes
                    // are read as lPlayerID.
                    BinaryUnpacker bu = new BinaryUnpacker(UnpackData);
                    if (unpackID)
                    {
                        ID = (ProtocolID)bu.GetU32();
                    }
                    UnpackMembers(ref bu);
                    // Records how far into UnpackData the members reached.
                    UnpackedIndex = bu.Index;
                }

                /// <summary>
                /// 具体包内容解包
                /// </summary>
                public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                {
                    // This mirrors PackMembers, so a field inserted in one method must be inserted
                    // at the same position in the other.
                    base.UnpackMembers(ref Unpacker);
                    lPlayerID = Unpacker.Get_int64();
                    uMapAreaID = Unpacker.Get_uint32();
                    iDifficultyLV = Unpacker.Get_int32();
                    iBossHP = Unpacker.Get_int32();
                    lEndTime = Unpacker.Get_int64();
                }

                /// <summary>
                /// 转换成字符串
                /// </summary>
                public override string DefaultToString()
                {
                    // Wraps any non-empty base part in braces, the same way as the other records,
                    // so DefaultParse can skip it.
                    string s = base.DefaultToString();
                    if (s != string.Empty)
                    {
                        s = "{" + s + "},";
                    }
                    {
                        // lEndTime is written as its raw tick count in hex, not as a readable
                        // date.
                        s += lPlayerID.ToString("x") + ",";
                        s += uMapAreaID.ToString("x") + ",";
                        s += iDifficultyLV.ToString("x") + ",";
                        s += iBossHP.ToString("x") + ",";
                        s += lEndTime.ToString("x") + ",";


                    }
                    return s;
                }

                /// <summary>
                /// 从字符串中解析
                /// </summary>
                public override bool DefaultParse(ref string p)
                {
                    // An empty string succeeds with all fields unchanged.
                    if (p == string.Empty)
                    {
                        return true;
                    }
                    // Skips a braced base part only when the base parse succeeds and a "},"
                    // follows it; otherwise p keeps its leading brace.
                    if (p[0] == '{')
                    {
                        string inner = p.Substring(1);
                        if (base.DefaultParse(ref inner))
                        {
                            int rmidx = inner.IndexOf("},");
                            if (rmidx >= 0)
                            {
                                p = inner.Substring(rmidx + 2);
                            }
                        }
                    }

                    // Field order here must match DefaultToString. Any failing field ends the
                    // parse with false and leaves the later fields as they were.
                    if (!ParseLong(ref p, ref lPlayerID))
                        return false;
                    if (!ParseUInt(ref p, ref uMapAreaID))
                        return false;
                    if (!ParseInt(ref p, ref iDifficultyLV))
                        return false;
                    if (!ParseInt(ref p, ref iBossHP))
                        return false;
                    if (!ParseLong(ref p, ref lEndTime))
                        return false;
                    return true;
                }
                /// <summary>
                /// Builds an encounter record for a player. The boss HP is chosen by difficulty
                /// from monsterData.iHP, and the end time is fixed when the record is created.
                /// </summary>
                public static DB_ENCOUNTERBATTLE_DATA Create(long playerID, uint mapareaID, int difficultyLV, _MONSTERDATA_ monsterData)
                {
                    DB_ENCOUNTERBATTLE_DATA v = new DB_ENCOUNTERBATTLE_DATA();
                    v.lPlayerID = playerID;
                    v.uMapAreaID = mapareaID;
                    v.iDifficultyLV = difficultyLV;
                    // Difficulties past the end of iHP use its last entry. With iHP of length 3,
                    // difficulty 2 reads iHP[2] and difficulty 5 also reads iHP[2]. A negative
                    // difficulty is not clamped and throws, as does an empty iHP.
                    if (difficultyLV >= monsterData.iHP.Length)
                    {
                        v.iBossHP = monsterData.iHP[(monsterData.iHP.Length - 1)];
                    }
                    else
                    {
                        v.iBossHP = monsterData.iHP[difficultyLV];
                    }
                    
                    // The end time is two hours after the local clock at creation, stored as
                    // DateTime ticks (100-nanosecond units since 0001-01-01). A record created at
                    // 10:00 local time ends at 12:00.
                    v.lEndTime = DateTime.Now.AddHours(2).Ticks;
                    return v;
                }
            }

            // 当前服务器上物品的实例信息
            public class DB_ITEM_DATA : ProtocolBase
            {
                /// <summary>
                /// Stored in cFlag as a byte; CreateItem always sets GOVERNMENT.
                /// </summary>
                public enum ITEM_TYPE : byte
                {
                    GOVERNMENT = 0,   //政府
                    PLAYER = 1,   //玩家
                }
                /// <summary>
                /// Wire and text order follows these declarations: lUniqueID, ItemID, PlayerID,
                /// cFlag, Num.
                /// </summary>
                public long lUniqueID;                       //物品相关信息
                public uint ItemID;                         //物品的ID
                public long PlayerID;                         //玩家，只有在player,parcel里才有,玩家的账户ID

                /// <summary>
                /// Holds an ITEM_TYPE value packed as a single byte.
                /// </summary>
                public byte cFlag;                      //标志位 
                public int Num;                             //生成的个数
								#region 非网络传输部分
                /// <summary>
                /// Cached item table entry. It is never packed or parsed, so a record from Load
                /// starts with it null.
                /// </summary>
                private _ITEMDATA_ itemdata;
                /// <summary>
                /// Looks the entry up on first read and again whenever the cached entry reports it
                /// is not Valid. A lookup that returns null is tried again on the next read.
                /// </summary>
                public _ITEMDATA_ ItemData
                {
                    get
                    {
                        if (itemdata == null || !itemdata.Valid)
                        {
                            // Uses the current ItemID. Changing ItemID while a valid entry is
                            // cached does not refresh the cache until that entry turns invalid.
                            itemdata = _GAMEDATA_<uint, _ITEMDATA_>.GetData(ItemID);
                        }
                        return itemdata;
                    }
                }

                #endregion
                /// <summary>
                /// Stamps the item protocol ID.
                /// </summary>
                public DB_ITEM_DATA()
                {
                    ID = ProtocolID.DB_ITEM_DATA;
                }
                /// <summary>
                /// Binary factory. The cached table entry stays null until ItemData is first read.
                /// </summary>
                public static DB_ITEM_DATA Load(byte[] UnpackData)
                {
                    DB_ITEM_DATA protocol = new DB_ITEM_DATA();
                    protocol.Unpack(UnpackData);
                    return protocol;
                }
                /// <summary>
                /// Text factory; the Parse outcome is ignored here.
                /// </summary>
                public static DB_ITEM_DATA Load(string p)
                {
                    DB_ITEM_DATA protocol = new DB_ITEM_DATA();
                    protocol.Parse(p);
                    return protocol;
                }
                /// <summary>
                /// 数据打包
                /// </summary>
                public override void DefaultPack(bool packID)
                {
                    // An optional 32-bit ID, then the members, with the result stored in Data.
                    BinaryPacker p = new BinaryPacker();
                    if (packID)
                    {
                        p.PackU32((uint)ID);
                    }
                    PackMembers(ref p);
                    Data = p.GetBuffer();
                }
                /// <summary>
                /// 具体包内容打包
                /// </summary>
                public override void PackMembers(ref BinaryPacker packer)
                {
                    // The byte cFlag sits between the 64-bit PlayerID and the 32-bit Num. Reading
                    // with a different width would shift Num and anything after it.
                    base.PackMembers(ref packer);
                    packer.Pack_int64(lUniqueID);
                    packer.Pack_uint32(ItemID);
                    packer.Pack_int64(PlayerID);
                    packer.Pack_byte(cFlag);
                    packer.Pack_int32(Num);

                }        /// <summary>
                         /// 静态数据包解包方法
                         /// </summary>
                         /// <param name="UnpackData">数据包字节流</param>
                         /// <param name="unpackID">是否包含有协议ID在数据包里</param>
                public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                {
                    // unpackID has to match how the bytes were packed.
                    BinaryUnpacker bu = new BinaryUnpacker(UnpackData);
                    if (unpackID)
                    {
                        ID = (ProtocolID)bu.GetU32();
                    }
                    UnpackMembers(ref bu);
                    // Marks where this record's bytes ended.
                    UnpackedIndex = bu.Index;
                }

                /// <summary>
                /// 具体包内容解包
                /// </summary>
                public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                {
                    // The same order and widths as PackMembers. The cached itemdata is not
                    // touched, so it is refreshed only through ItemData.
                    base.UnpackMembers(ref Unpacker);
                    lUniqueID = Unpacker.Get_int64();
                    ItemID = Unpacker.Get_uint32();
                    PlayerID = Unpacker.Get_int64();
                    cFlag = Unpacker.Get_byte();
                    Num = Unpacker.Get_int32();
                }

                /// <summary>
                /// 转换成字符串
                /// </summary>
                public override string DefaultToString()
                {
                    // A non-empty base part goes first in braces.
                    string s = base.DefaultToString();
                    if (s != string.Empty)
                    {
                        s = "{" + s + "},";
                    }
                    {
                        // All five values are written in hex; a Num of 16, for example, appears as
                        // "10,".
                        s += lUniqueID.ToString("x") + ",";
                        s += ItemID.ToString("x") + ",";
                        s += PlayerID.ToString("x") + ",";
                        s += cFlag.ToString("x") + ",";
                        s += Num.ToString("x") + ",";
                    }
                    return s;
                }

                /// <summary>
                /// 从字符串中解析
                /// </summary>
                public override bool DefaultParse(ref string p)
                {
                    // Empty text succeeds and changes nothing.
                    if (p == string.Empty)
                    {
                        return true;
                    }
                    // Skips the braced base part when it parses and "}," is present.
                    if (p[0] == '{')
                    {
                        string inner = p.Substring(1);
                        if (base.DefaultParse(ref inner))
                        {
                            int rmidx = inner.IndexOf("},");
                            if (rmidx >= 0)
                            {
                                p = inner.Substring(rmidx + 2);
                            }
                        }
                    }

                    // Reads the five fields in DefaultToString order and stops with false at the
                    // first one that fails.
                    if (!ParseLong(ref p, ref lUniqueID))
                        return false;
                    if (!ParseUInt(ref p, ref ItemID))
                        return false;
                    if (!ParseLong(ref p, ref PlayerID))
                        return false;
                    if (!ParseByte(ref p, ref cFlag))
                        return false;
                    if (!ParseInt(ref p, ref Num))
                        return false;
                    
                    return true;
                }

                /// <summary>
                /// 创建一个物品数据
                /// </summary>
                public static DB_ITEM_DATA CreateItem(uint item, int num, long loginID)
                {
                    // Returns null when the item ID is not in the item table, so callers such as
                    // DB_SHOP_DATA.GetItem must allow for null.
                    _ITEMDATA_ t_item = _GAMEDATA_<uint, _ITEMDATA_>.GetData(item);
                    if (t_item == null)
                    {
                        return null;
                    }
                    DB_ITEM_DATA v = new DB_ITEM_DATA();
                    v.lUniqueID = Utility.BigTime();
                    v.PlayerID = loginID;
                    v.ItemID = item;
                    // New items always carry the GOVERNMENT flag.
                    v.cFlag = (byte)ITEM_TYPE.GOVERNMENT;
                    v.Num = num;
                    // Seeds the cache with the entry already found, so the first ItemData read
                    // needs no second lookup while that entry stays Valid.
                    v.itemdata = t_item;
                    return v;
                }

            }

            /// <summary>
            /// MAP地图数据
            /// </summary>
            public class DB_MAP_DATA :  ProtocolBase
            {
                /// <summary>
                /// Both the binary and the text form use this order: lUID, lPlayerID, uMapXID,
                /// cMapDifficulty, cRank, lClearTime, bFakeData. cRank comes before lClearTime even
                /// though it is declared after it.
                /// </summary>
                public long lUID;         //UID
                public long lPlayerID;	  //玩家ID
                public uint uMapXID; //Map的XID
                public byte cMapDifficulty;//Map的难度
                /// <summary>
                /// Starts at DateTime.MinValue, so a map that was never cleared packs that value
                /// and prints as 0001/01/01 00:00:00.
                /// </summary>
                public DateTime lClearTime = DateTime.MinValue;//Map的破解日期
                public byte cRank = 0;             //排名
                /// <summary>
                /// Packed as a boolean and written in text as 1 or 0.
                /// </summary>
                public bool bFakeData = false;
                /// <summary>The stage's story, as DataTip reads it: a stage the map table has is part of the story.</summary>
                public MAP_STORY_DATA StoryData { get { return _GAMEDATA_<uint, _MAPDATA_>.GetData(uMapXID) != null ? new MAP_STORY_DATA() : null; } }
                /// <summary>A stage the player holds a record of (cleared, or opened as a fake record) is open.</summary>
                public bool bIsUnlock() { return true; }

                /// <summary>
                /// Stamps the map protocol ID.
                /// </summary>
                public DB_MAP_DATA()
                {
                    ID = ProtocolID.DB_MAP_DATA;
                }

                /// <summary>
                /// Binary factory through the inherited Unpack.
                /// </summary>
                public static DB_MAP_DATA Load(byte[] UnpackData)
                {
                    DB_MAP_DATA protocol = new DB_MAP_DATA();
                    protocol.Unpack(UnpackData);
                    return protocol;
                }

                /// <summary>
                /// Text factory through the inherited Parse.
                /// </summary>
                public static DB_MAP_DATA Load(string p)
                {
                    DB_MAP_DATA protocol = new DB_MAP_DATA();
                    protocol.Parse(p);
                    return protocol;
                }
                /// <summary>
                /// 数据打包
                /// </summary>
                public override void DefaultPack(bool packID)
                {
                    // An optional 32-bit ID, then the members, stored in Data.
                    BinaryPacker p = new BinaryPacker();
                    if (packID)
                    {
                        p.PackU32((uint)ID);
                    }
                    PackMembers(ref p);
                    Data = p.GetBuffer();
                }
                /// <summary>
                /// 具体包内容打包
                /// </summary>
                public override void PackMembers(ref BinaryPacker packer)
                {
                    // The base members come first; the field sequence is listed on the field
                    // declarations above.
                    base.PackMembers(ref packer);
                    packer.Pack_int64(lUID);
                    packer.Pack_int64(lPlayerID);
                    packer.Pack_uint32(uMapXID);
                    packer.Pack_byte(cMapDifficulty);
                    packer.Pack_byte(cRank);
                    // The clear time is packed with the packer's own date encoding, after cRank
                    // and before bFakeData.
                    packer.Pack_datetime(lClearTime);
                    packer.Pack_boolean(bFakeData);

                }        /// <summary>
                         /// 静态数据包解包方法
                         /// </summary>
                         /// <param name="UnpackData">数据包字节流</param>
                         /// <param name="unpackID">是否包含有协议ID在数据包里</param>
                public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                {
                    // unpackID must agree with the packID used to pack.
                    BinaryUnpacker bu = new BinaryUnpacker(UnpackData);
                    if (unpackID)
                    {
                        ID = (ProtocolID)bu.GetU32();
                    }
                    UnpackMembers(ref bu);
                    // Keeps the position reached after the last member.
                    UnpackedIndex = bu.Index;
                }

                /// <summary>
                /// 具体包内容解包
                /// </summary>
                public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                {
                    // Reads in the same order as PackMembers, including cRank before the date, so
                    // the two methods must change together.
                    base.UnpackMembers(ref Unpacker);
                    lUID = Unpacker.Get_int64();
                    lPlayerID = Unpacker.Get_int64();
                    uMapXID = Unpacker.Get_uint32();
                    cMapDifficulty = Unpacker.Get_byte();
                    cRank = Unpacker.Get_byte();
                    lClearTime = Unpacker.Get_datetime();
                    bFakeData = Unpacker.Get_boolean();
                }

                /// <summary>
                /// 转换成字符串
                /// </summary>
                public override string DefaultToString()
                {
                    // Wraps any non-empty base part in braces ahead of the fields.
                    string s = base.DefaultToString();
                    if (s != string.Empty)
                    {
                        s = "{" + s + "},";
                    }
                    {
                        s += lUID.ToString("x") + ",";
                        s += lPlayerID.ToString("x") + ",";
                        s += uMapXID.ToString("x") + ",";
                        s += cMapDifficulty.ToString("x") + ",";
                        s += cRank.ToString("x") + ",";
                        // In a .NET custom format, "/" and ":" become the current culture's date
                        // and time separators, so the text can differ between cultures. Fractions
                        // of a second are dropped.
                        s += lClearTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";
                        // The boolean becomes "1," or "0," rather than True or False.
                        s += bFakeData ? "1," : "0,";
                    }
                    return s;
                }

                /// <summary>
                /// 从字符串中解析
                /// </summary>
                public override bool DefaultParse(ref string p)
                {
                    // Empty text succeeds and leaves all fields unchanged.
                    if (p == string.Empty)
                    {
                        return true;
                    }
                    // Skips a braced base part when the base parse succeeds and a "}," follows.
                    if (p[0] == '{')
                    {
                        string inner = p.Substring(1);
                        if (base.DefaultParse(ref inner))
                        {
                            int rmidx = inner.IndexOf("},");
                            if (rmidx >= 0)
                            {
                                p = inner.Substring(rmidx + 2);
                            }
                        }
                    }

                    // Reads the fields in DefaultToString order, with ParseTime for the date and
                    // ParseBool for the flag. The first failure returns false.
                    if (!ParseLong(ref p, ref lUID))
                        return false;
                    if (!ParseLong(ref p, ref lPlayerID))
                        return false;
                    if (!ParseUInt(ref p, ref uMapXID))
                        return false;
                    if (!ParseByte(ref p, ref cMapDifficulty))
                        return false;
                    if (!ParseByte(ref p, ref cRank))
                        return false;
                    if (!ParseTime(ref p, ref lClearTime))
                        return false;
                    if (!ParseBool(ref p, ref bFakeData))
                        return false;

                    return true;
                }
            }

            /// <summary>
            /// Shop entry with price requirements, the item and hero parameters for sale, and a
            /// sale window. Only the public uint, long and string fields travel in the binary and
            /// text forms; the window and the built hero and item exist only in this object.
            /// </summary>
            public class DB_SHOP_DATA : ProtocolBase
            {
                /// <summary>
                /// The 13 public fields from UID to HeroSkill are packed, unpacked, written and
                /// parsed in declaration order.
                /// </summary>
                public long UID;
                public string Name = string.Empty;
                public uint SellCount;
                /// <summary>
                /// Start and End hold the sale window as DateTime ticks. They are set only through
                /// StartTime and EndTime and are not packed, unpacked or parsed, so a record from
                /// Load has both at 0.
                /// </summary>
                private Int64 Start;
                private Int64 End;
                public uint NeedReputation;
                public uint NeedMoney;
                public uint NeedPoint;
                public uint ItemID;
                public uint HeroID;
                public uint HeroRank;
                public uint HeroType;
                public uint HeroLevel;
                public uint HeroPeculiarity;
                public uint HeroSkill;
                #region unknow
                /// <summary>
                /// Built on first use by GetHero and GetItem and kept afterwards. They are not part
                /// of any serialized form.
                /// </summary>
                private DB_HERO_DATA Hero;
                private DB_ITEM_DATA Item;
                #endregion
                /// <summary>
                /// Stamps the shop protocol ID.
                /// </summary>
                public DB_SHOP_DATA()
                {
                    ID = ProtocolID.DB_SHOP_DATA;
                }

                /// <summary>
                /// Binary factory. Start and End stay 0 because they are not in the byte form.
                /// </summary>
                public static DB_SHOP_DATA Load(byte[] UnpackData)
                {
                    DB_SHOP_DATA protocol = new DB_SHOP_DATA();
                    protocol.Unpack(UnpackData);
                    return protocol;
                }

                /// <summary>
                /// Text factory; the Parse outcome is ignored.
                /// </summary>
                public static DB_SHOP_DATA Load(string p)
                {
                    DB_SHOP_DATA protocol = new DB_SHOP_DATA();
                    protocol.Parse(p);
                    return protocol;
                }
                /// <summary>
                /// 数据打包
                /// </summary>
                public override void DefaultPack(bool packID)
                {
                    // An optional 32-bit ID, then the members, stored in Data.
                    BinaryPacker p = new BinaryPacker();
                    if (packID)
                    {
                        p.PackU32((uint)ID);
                    }
                    PackMembers(ref p);
                    Data = p.GetBuffer();
                }
                /// <summary>
                /// 具体包内容打包
                /// </summary>
                public override void PackMembers(ref BinaryPacker packer)
                {
                    // The layout is the base members, the 64-bit UID, the length-carrying Name
                    // string, then eleven 32-bit unsigned values from SellCount to HeroSkill.
                    base.PackMembers(ref packer);
                    packer.Pack_int64(UID);
                    packer.Pack_string(Name);
                    packer.Pack_uint32(SellCount);
                    packer.Pack_uint32(NeedReputation);
                    packer.Pack_uint32(NeedMoney);
                    packer.Pack_uint32(NeedPoint);
                    packer.Pack_uint32(ItemID);
                    packer.Pack_uint32(HeroID);
                    packer.Pack_uint32(HeroRank);
                    packer.Pack_uint32(HeroType);
                    packer.Pack_uint32(HeroLevel);
                    packer.Pack_uint32(HeroPeculiarity);
                    packer.Pack_uint32(HeroSkill);
                }        /// <summary>
                         /// 静态数据包解包方法
                         /// </summary>
                         /// <param name="UnpackData">数据包字节流</param>
                         /// <param name="unpackID">是否包含有协议ID在数据包里</param>
                public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                {
                    // unpackID must match the packID used.
                    BinaryUnpacker bu = new BinaryUnpacker(UnpackData);
                    if (unpackID)
                    {
                        ID = (ProtocolID)bu.GetU32();
                    }
                    UnpackMembers(ref bu);
                    // Records how far the record reached in UnpackData.
                    UnpackedIndex = bu.Index;
                }

                /// <summary>
                /// 具体包内容解包
                /// </summary>
                public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                {
                    base.UnpackMembers(ref Unpacker);

                    UID = Unpacker.Get_int64();
                    // Name is read as a string at the same position PackMembers wrote it, so the
                    // uint fields after it line up.
                    Name = Unpacker.Get_string();
                    SellCount = Unpacker.Get_uint32();
                    NeedReputation = Unpacker.Get_uint32();
                    NeedMoney = Unpacker.Get_uint32();
                    NeedPoint = Unpacker.Get_uint32();
                    ItemID = Unpacker.Get_uint32();
                    HeroID = Unpacker.Get_uint32();
                    HeroRank = Unpacker.Get_uint32();
                    HeroType = Unpacker.Get_uint32();
                    HeroLevel = Unpacker.Get_uint32();
                    HeroPeculiarity = Unpacker.Get_uint32();
                    HeroSkill = Unpacker.Get_uint32();

                }

                /// <summary>
                /// 转换成字符串
                /// </summary>
                public override string DefaultToString()
                {
                    // A non-empty base part is wrapped in braces first.
                    string s = base.DefaultToString();
                    if (s != string.Empty)
                    {
                        s = "{" + s + "},";
                    }
                    {
                        s += UID.ToString("x") + ",";
                        // Name is written as it stands, not in hex, between UID and the numeric
                        // fields.
                        s += Name + ",";
                        s += SellCount.ToString("x") + ",";
                        s += NeedReputation.ToString("x") + ",";
                        s += NeedMoney.ToString("x") + ",";
                        s += NeedPoint.ToString("x") + ",";
                        s += ItemID.ToString("x") + ",";
                        s += HeroID.ToString("x") + ",";
                        s += HeroRank.ToString("x") + ",";
                        s += HeroType.ToString("x") + ",";
                        s += HeroLevel.ToString("x") + ",";
                        s += HeroPeculiarity.ToString("x") + ",";
                        s += HeroSkill.ToString("x") + ",";
                    }
                    return s;
                }

                /// <summary>
                /// 从字符串中解析
                /// </summary>
                public override bool DefaultParse(ref string p)
                {
                    // Empty text succeeds and changes nothing.
                    if (p == string.Empty)
                    {
                        return true;
                    }
                    // Skips a braced base part when it parses and "}," is found.
                    if (p[0] == '{')
                    {
                        string inner = p.Substring(1);
                        if (base.DefaultParse(ref inner))
                        {
                            int rmidx = inner.IndexOf("},");
                            if (rmidx >= 0)
                            {
                                p = inner.Substring(rmidx + 2);
                            }
                        }
                    }

                    // Reads the 13 fields in DefaultToString order, using ParseString for Name.
                    // The first failure returns false.
                    if (!ParseLong(ref p, ref UID))
                        return false;
                    if (!ParseString(ref p, ref Name))
                        return false;
                    if (!ParseUInt(ref p, ref SellCount))
                        return false;
                    if (!ParseUInt(ref p, ref NeedReputation))
                        return false;
                    if (!ParseUInt(ref p, ref NeedMoney))
                        return false;
                    if (!ParseUInt(ref p, ref NeedPoint))
                        return false;
                    if (!ParseUInt(ref p, ref ItemID))
                        return false;
                    if (!ParseUInt(ref p, ref HeroID))
                        return false;
                    if (!ParseUInt(ref p, ref HeroRank))
                        return false;
                    if (!ParseUInt(ref p, ref HeroType))
                        return false;
                    if (!ParseUInt(ref p, ref HeroLevel))
                        return false;
                    if (!ParseUInt(ref p, ref HeroPeculiarity))
                        return false;
                    if (!ParseUInt(ref p, ref HeroSkill))
                        return false;

                    return true;
                }

                /// <summary>
                /// Wraps the tick fields. A tick count of 0, the value after Load, reads back as
                /// DateTime.MinValue.
                /// </summary>
                public DateTime StartTime { get { return new DateTime(Start); } set { Start = value.Ticks; } }
                public DateTime EndTime { get { return new DateTime(End); } set { End = value.Ticks; } }

                /// <summary>
                /// The hero is created once from HeroID and HeroRank through WholeHero.CreateHero
                /// and then cached, so later changes to HeroID, HeroRank or HeroLevel are not
                /// reflected.
                /// </summary>
                public DB_HERO_DATA GetHero
                {
                    get
                    {
                        if (Hero == null)
                        {
                            Hero = WholeHero.CreateHero(HeroID, (byte)HeroRank, 0);
                            // Level and matching experience are set only above level 1. HeroLevel
                            // and HeroRank are cut to a byte in unchecked conversion, so a value
                            // of 300 would become 44.
                            if (HeroLevel > 1)
                            {
                                Hero.level = (byte)HeroLevel;
                                Hero.exp = _EXPDATA_.g_HeroExp.GetExp((byte)HeroLevel);
                            }
                        }
                        return Hero;
                    }
                }
                /// <summary>
                /// Creates a count-1 item with player ID 0. If ItemID is not in the item table,
                /// CreateItem returns null, Item stays null and the lookup is tried again on the
                /// next read.
                /// </summary>
                public DB_ITEM_DATA GetItem
                {
                    get
                    {
                        if (Item == null)
                        {
                            Item = DB_ITEM_DATA.CreateItem(ItemID, 1, 0);
                        }
                        return Item;
                    }
                }

                //是否正在销售
                public bool IsSell(DateTime NowTime)
                {
                    // The window is half-open. With Start at tick 100 and End at tick 200, times
                    // 100 and 199 are on sale and 200 is not. With both at 0, as after Load, no
                    // time is on sale.
                    return NowTime.Ticks >= Start && NowTime.Ticks < End;
                }

            }

            /// <summary>
            /// Account-level record holding a unique ID and a list of string variables.
            /// </summary>
            public class DB_ACCOUNTVALUE_DATA : ProtocolBase
            {
                public long lUniqueID;                 //玩家全局ID相关信息
                /// <summary>
                /// Starts as an empty array rather than null. UnpackMembers and DefaultParse
                /// replace the whole array rather than adding to it.
                /// </summary>
                public string[] CommonVitem = new string[0];//服务器通用变量数据
                /// <summary>
                /// Stamps the account-value protocol ID.
                /// </summary>
                public DB_ACCOUNTVALUE_DATA()
                {
                    ID = ProtocolID.DB_ACCOUNTVALUE_DATA;
                }
                /// <summary>
                /// Binary factory through the inherited Unpack.
                /// </summary>
                public static DB_ACCOUNTVALUE_DATA Load(byte[] UnpackData)
                {
                    DB_ACCOUNTVALUE_DATA protocol = new DB_ACCOUNTVALUE_DATA();
                    protocol.Unpack(UnpackData);
                    return protocol;
                }
                /// <summary>
                /// Text factory through the inherited Parse.
                /// </summary>
                public static DB_ACCOUNTVALUE_DATA Load(string p)
                {
                    DB_ACCOUNTVALUE_DATA protocol = new DB_ACCOUNTVALUE_DATA();
                    protocol.Parse(p);
                    return protocol;
                }
                /// <summary>
                /// 数据打包
                /// </summary>
                public override void DefaultPack(bool packID)
                {
                    // An optional 32-bit ID, then the members, stored in Data.
                    BinaryPacker p = new BinaryPacker();
                    if (packID)
                    {
                        p.PackU32((uint)ID);
                    }
                    PackMembers(ref p);
                    Data = p.GetBuffer();
                }
                /// <summary>
                /// 具体包内容打包
                /// </summary>
                public override void PackMembers(ref BinaryPacker packer)
                {
                    base.PackMembers(ref packer);
                    packer.Pack_int64(lUniqueID);
                    // The string array is written after the 64-bit ID by the packer's own array
                    // encoding, which GetArray_string reads back.
                    packer.PackArray(CommonVitem);
                }        /// <summary>
                         /// 静态数据包解包方法
                         /// </summary>
                         /// <param name="UnpackData">数据包字节流</param>
                         /// <param name="unpackID">是否包含有协议ID在数据包里</param>
                public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                {
                    // unpackID must agree with packing.
                    BinaryUnpacker bu = new BinaryUnpacker(UnpackData);
                    if (unpackID)
                    {
                        ID = (ProtocolID)bu.GetU32();
                    }
                    UnpackMembers(ref bu);
                    // Keeps the position after the array.
                    UnpackedIndex = bu.Index;
                }

                /// <summary>
                /// 具体包内容解包
                /// </summary>
                public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                {
                    base.UnpackMembers(ref Unpacker);
                    lUniqueID = Unpacker.Get_int64();
                    // Replaces CommonVitem with the unpacked array.
                    CommonVitem = Unpacker.GetArray_string();
                }

                /// <summary>
                /// 转换成字符串
                /// </summary>
                public override string DefaultToString()
                {
                    // A non-empty base part is wrapped in braces first.
                    string s = base.DefaultToString();
                    if (s != string.Empty)
                    {
                        s = "{" + s + "},";
                    }
                    {
                        s += lUniqueID.ToString("x") + ",";
                        // The array text comes from the inherited ArrayToString, followed by a
                        // comma.
                        s += ArrayToString(CommonVitem) + ",";
                    }
                    return s;
                }

                /// <summary>
                /// 从字符串中解析
                /// </summary>
                public override bool DefaultParse(ref string p)
                {
                    // Empty text succeeds and keeps the current array.
                    if (p == string.Empty)
                    {
                        return true;
                    }
                    // Skips a braced base part when it parses and "}," follows.
                    if (p[0] == '{')
                    {
                        string inner = p.Substring(1);
                        if (base.DefaultParse(ref inner))
                        {
                            int rmidx = inner.IndexOf("},");
                            if (rmidx >= 0)
                            {
                                p = inner.Substring(rmidx + 2);
                            }
                        }
                    }

                    if (!ParseLong(ref p, ref lUniqueID))
                        return false;
                    // CommonVitem is assigned through an out parameter, so the old array is
                    // replaced even when ParseArray returns false.
                    if (!ParseArray(ref p, out CommonVitem))
                        return false;

                    return true;
                }
            }

            /// <summary>
            /// 建筑数据
            /// </summary>
            public class DB_BUILD_DATA : ProtocolBase
            {
                /// <summary>
                /// Both forms use this order: lBID, lAID, uBuildID, cLevel, cPos, lGetTime.
                /// </summary>
                public long lBID;             //建筑ID
                public long lAID;             //账户ID
                public uint uBuildID;         //建筑ID
                public byte cLevel;           //建筑等级
                /// <summary>
                /// A single byte packed right after cLevel; new records start at 0.
                /// </summary>
                public byte cPos = 0;     
                public long lGetTime;         //领取奖励时间
                /// <summary>
                /// Stamps the building protocol ID.
                /// </summary>
                public DB_BUILD_DATA()
                {
                    ID = ProtocolID.DB_BUILD_DATA;
                }

                /// <summary>
                /// Binary factory through the inherited Unpack.
                /// </summary>
                public static DB_BUILD_DATA Load(byte[] UnpackData)
                {
                    DB_BUILD_DATA protocol = new DB_BUILD_DATA();
                    protocol.Unpack(UnpackData);
                    return protocol;
                }

                /// <summary>
                /// Text factory through the inherited Parse.
                /// </summary>
                public static DB_BUILD_DATA Load(string p)
                {
                    DB_BUILD_DATA protocol = new DB_BUILD_DATA();
                    protocol.Parse(p);
                    return protocol;
                }
                /// <summary>
                /// 数据打包
                /// </summary>
                public override void DefaultPack(bool packID)
                {
                    // An optional 32-bit ID, then the members, stored in Data.
                    BinaryPacker p = new BinaryPacker();
                    if (packID)
                    {
                        p.PackU32((uint)ID);
                    }
                    PackMembers(ref p);
                    Data = p.GetBuffer();
                }
                /// <summary>
                /// 具体包内容打包
                /// </summary>
                public override void PackMembers(ref BinaryPacker packer)
                {
                    base.PackMembers(ref packer);
                    // The two single-byte fields sit between the 32-bit uBuildID and the 64-bit
                    // lGetTime. Their widths must match UnpackMembers.
                    packer.Pack_int64(lBID);
                    packer.Pack_int64(lAID);
                    packer.Pack_uint32(uBuildID);
                    packer.Pack_byte(cLevel);
                    packer.Pack_byte(cPos);
                    packer.Pack_int64(lGetTime);
                }        /// <summary>
                         /// 静态数据包解包方法
                         /// </summary>
                         /// <param name="UnpackData">数据包字节流</param>
                         /// <param name="unpackID">是否包含有协议ID在数据包里</param>
                public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                {
                    // unpackID must match the packID used.
                    BinaryUnpacker bu = new BinaryUnpacker(UnpackData);
                    if (unpackID)
                    {
                        ID = (ProtocolID)bu.GetU32();
                    }
                    UnpackMembers(ref bu);
                    // Records where the record's bytes ended.
                    UnpackedIndex = bu.Index;
                }

                /// <summary>
                /// 具体包内容解包
                /// </summary>
                public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                {
                    // Reads the same order and widths as PackMembers.
                    base.UnpackMembers(ref Unpacker);
                    lBID = Unpacker.Get_int64();
                    lAID = Unpacker.Get_int64();                  
                    uBuildID = Unpacker.Get_uint32();  
                    cLevel = Unpacker.Get_byte();
                    cPos = Unpacker.Get_byte();
                    lGetTime = Unpacker.Get_int64();
                }

                /// <summary>
                /// 转换成字符串
                /// </summary>
                public override string DefaultToString()
                {
                    // Wraps any non-empty base part in braces ahead of the fields.
                    string s = base.DefaultToString();
                    if (s != string.Empty)
                    {
                        s = "{" + s + "},";
                    }
                    {
						// All six values are written in hex, with lGetTime as a raw number.
						s += lBID.ToString("x") + ",";
                        s += lAID.ToString("x") + ",";
                        s += uBuildID.ToString("x") + ",";
                        s += cLevel.ToString("x") + ",";
                        s += cPos.ToString("x") + ",";
                        s += lGetTime.ToString("x") + ",";
                    }
                    return s;
                }

                /// <summary>
                /// 从字符串中解析
                /// </summary>
                public override bool DefaultParse(ref string p)
                {
                    // Empty text succeeds and leaves the fields unchanged.
                    if (p == string.Empty)
                    {
                        return true;
                    }
                    // Skips a braced base part when it parses and "}," is present.
                    if (p[0] == '{')
                    {
                        string inner = p.Substring(1);
                        if (base.DefaultParse(ref inner))
                        {
                            int rmidx = inner.IndexOf("},");
                            if (rmidx >= 0)
                            {
                                p = inner.Substring(rmidx + 2);
                            }
                        }
                    }

					// Reads the six fields in DefaultToString order and returns false at the first
					// one that fails.
					if (!ParseLong(ref p, ref lBID))
						return false;
                    if (!ParseLong(ref p, ref lAID))
                        return false;
                    if (!ParseUInt(ref p, ref uBuildID))
                        return false;
                    if (!ParseByte(ref p, ref cLevel))
                        return false;
                    if (!ParseByte(ref p, ref cPos))
                        return false;
                    if (!ParseLong(ref p, ref lGetTime))
                        return false;
                    return true;
                }
                /// <summary>
                /// 获得升级需要的金币
                /// </summary>
                public static int GetBuildMoney(int nBase, int nAdd, int nLevel)
                {
                    // The cost grows with level times level plus one. For base 100, add 10 and
                    // level 3, the result is 100 + 10 × 3 × 4 = 220; at level 0 it is just the
                    // base. The arithmetic is int, so very large inputs wrap in the default
                    // unchecked context.
                    return nBase + nAdd * nLevel * (nLevel + 1);
                }
            } 

            /// <summary>
            /// 科技数据
            /// </summary>
            public class DB_TECH_DATA :  ProtocolBase
            {
                /// <summary>
                /// Both forms use this order: lTID, lAID, uTechID, cLevel.
                /// </summary>
                public long lTID;           //技术ID
                public long lAID;           //帐号ID
                public uint uTechID;        //科技ID
                public byte cLevel;         //科技等级

                /// <summary>
                /// Stamps the technology protocol ID.
                /// </summary>
                public DB_TECH_DATA()
                {
                    ID = ProtocolID.DB_TECH_DATA;
                }

                /// <summary>
                /// Binary factory through the inherited Unpack.
                /// </summary>
                public static DB_TECH_DATA Load(byte[] UnpackData)
                {
                    DB_TECH_DATA protocol = new DB_TECH_DATA();
                    protocol.Unpack(UnpackData);
                    return protocol;
                }

                /// <summary>
                /// Text factory through the inherited Parse.
                /// </summary>
                public static DB_TECH_DATA Load(string p)
                {
                    DB_TECH_DATA protocol = new DB_TECH_DATA();
                    protocol.Parse(p);
                    return protocol;
                }
                /// <summary>
                /// 数据打包
                /// </summary>
                public override void DefaultPack(bool packID)
                {
                    // An optional 32-bit ID, then the members, stored in Data.
                    BinaryPacker p = new BinaryPacker();
                    if (packID)
                    {
                        p.PackU32((uint)ID);
                    }
                    PackMembers(ref p);
                    Data = p.GetBuffer();
                }
                /// <summary>
                /// 具体包内容打包
                /// </summary>
                public override void PackMembers(ref BinaryPacker packer)
                {
                    base.PackMembers(ref packer);
					// The two 64-bit IDs come first, then the 32-bit tech ID and a one-byte level.
					// UnpackMembers must keep this sequence.
					packer.Pack_int64(lTID);
                    packer.Pack_int64(lAID);
                    packer.Pack_uint32(uTechID);
                    packer.Pack_byte(cLevel);
                }        /// <summary>
                         /// 静态数据包解包方法
                         /// </summary>
                         /// <param name="UnpackData">数据包字节流</param>
                         /// <param name="unpackID">是否包含有协议ID在数据包里</param>
                public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
                {
                    // unpackID must agree with the packID used.
                    BinaryUnpacker bu = new BinaryUnpacker(UnpackData);
                    if (unpackID)
                    {
                        ID = (ProtocolID)bu.GetU32();
                    }
                    UnpackMembers(ref bu);
                    // Keeps the position reached after cLevel.
                    UnpackedIndex = bu.Index;
                }

                /// <summary>
                /// 具体包内容解包
                /// </summary>
                public override void UnpackMembers(ref BinaryUnpacker Unpacker)
                {
                    base.UnpackMembers(ref Unpacker);
					// Mirrors PackMembers field for field.
					lTID = Unpacker.Get_int64();
                    lAID = Unpacker.Get_int64();                
                    uTechID = Unpacker.Get_uint32();  
                    cLevel = Unpacker.Get_byte();
                }

                /// <summary>
                /// 转换成字符串
                /// </summary>
                public override string DefaultToString()
                {
                    // A non-empty base part goes first in braces.
                    string s = base.DefaultToString();
                    if (s != string.Empty)
                    {
                        s = "{" + s + "},";
                    }
                    {
						// All four values are written in hex; a level of 10, for example, appears
						// as "a,".
						s += lTID.ToString("x") + ",";
                        s += lAID.ToString("x") + ",";
                        s += uTechID.ToString("x") + ",";
                        s += cLevel.ToString("x") + ",";
                    }
                    return s;
                }

                /// <summary>
                /// 从字符串中解析
                /// </summary>
                public override bool DefaultParse(ref string p)
                {
                    // Empty text succeeds and changes nothing.
                    if (p == string.Empty)
                    {
                        return true;
                    }
                    // Skips a braced base part when the base parse succeeds and "}," follows.
                    if (p[0] == '{')
                    {
                        string inner = p.Substring(1);
                        if (base.DefaultParse(ref inner))
                        {
                            int rmidx = inner.IndexOf("},");
                            if (rmidx >= 0)
                            {
                                p = inner.Substring(rmidx + 2);
                            }
                        }
                    }

					// Reads the four fields in DefaultToString order and returns false at the
					// first one that fails.
					if (!ParseLong(ref p, ref lTID))
						return false;
                    if (!ParseLong(ref p, ref lAID))
                        return false;
                    if (!ParseUInt(ref p, ref uTechID))
                        return false;
                    if (!ParseByte(ref p, ref cLevel))
                        return false;
                    return true;
                }
        }



    }
}
}
