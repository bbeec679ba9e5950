/*
 * Converts a set of message classes derived from ProtocolBase to and from a binary buffer and a
 * comma-separated text form. For the binary form, DefaultPack creates a BinaryPacker, writes the
 * ProtocolID as an unsigned 32-bit value when asked, then calls PackMembers, which writes the base
 * members and then this class's fields, and stores the result in Data. DefaultUnpack reads the
 * same sequence back and records where the reader stopped. DefaultToString writes each field,
 * numbers in hex, each followed by a comma, and DefaultParse consumes them in that order. The four
 * GetVItemForCardNo classes carry the card number forward, M2A adds a login ID, and A2M and M2C
 * carry result values back.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Carries only the card number string after the base members.
    /// </summary>
    public class C2M_GetVItemForCardNo : ProtocolBase
    {
        /// <summary>
        /// Has no initializer, so it is null until it is set, unpacked or parsed. Load("") returns
        /// an instance whose card number is still null.
        /// </summary>
        public string pCardno;

        public C2M_GetVItemForCardNo()
        {
            // With this ID set at construction, DefaultPack(true) can tag a fresh instance without
            // further setup.
            ID = ProtocolID.C2M_GetVItemForCardNo;
        }

        /// <summary>
        /// Creates a fresh instance and fills it from a buffer through the inherited Unpack. Every
        /// Load in this file follows the same two-step pattern.
        /// </summary>
        public static C2M_GetVItemForCardNo Load(byte[] UnpackData)
        {
            C2M_GetVItemForCardNo d = new C2M_GetVItemForCardNo();
            d.Unpack(UnpackData);
            return d;
        }
        /// <summary>
        /// Creates an instance from the text form through the inherited Parse and returns it
        /// without checking the outcome.
        /// </summary>
        public static C2M_GetVItemForCardNo Load(string p)
        {
            C2M_GetVItemForCardNo d = new C2M_GetVItemForCardNo();
            d.Parse(p);
            return d;
        }

        /// <summary>
        /// Produces the binary form in Data. With packID true, the buffer starts with the ID as an
        /// unsigned 32-bit value, followed by the members. With false, only the members are
        /// written, and the reader must then be told not to expect an ID.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            // PackMembers is virtual, so this call writes the base members before this class's own
            // field.
            PackMembers(ref packer);
            // Data holds only the result of the latest pack, so a later call replaces it.
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// Writes the base members first and then pCardno. UnpackMembers must read in exactly this
        /// order.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_string(pCardno);
        }

        /// <summary>
        /// Mirrors DefaultPack. unpackID must equal the packID used when the buffer was built;
        /// otherwise ID bytes are read as member data, or member data is read as the ID.
        /// </summary>
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpaker = new BinaryUnpacker(UnpackData);
            // The raw 32-bit value is cast straight to ProtocolID, so ID reflects whatever the
            // buffer held.
            if (unpackID)
                ID = (TELRELIN.Network.ProtocolID)Unpaker.GetU32();
            UnpackMembers(ref Unpaker);
            // UnpackedIndex keeps the reader's position after the last field read. That position
            // is where any following data in the same buffer begins.
            UnpackedIndex = Unpaker.Index;
        }

        /// <summary>
        /// Reads the base members and then the card number, the same order PackMembers wrote them.
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            pCardno = Unpacker.Get_string();
        }
        /// <summary>
        /// Builds the text form: the base text in braces, then each field with a trailing comma.
        /// With empty base text and pCardno "AB12" the result is "AB12,"; with base text "X" it is
        /// "{X},AB12,".
        /// </summary>
        public override string DefaultToString()
        {
            string _final = base.DefaultToString();
            // Braces are added only when the base contributes text, so a class with no base text
            // starts directly with its first field.
            if (_final != string.Empty)
                _final = "{" + _final + "},";
            // Written unchanged, unlike the numeric fields of the other classes, which appear in
            // hex.
            _final += pCardno + ",";
            return _final;
        }
        /// <summary>
        /// Reads the text form back, advancing p (passed by ref) as fields are consumed. Empty
        /// input returns true and leaves every field untouched. Example: "{X},AB12," gives d =
        /// "X},AB12,"; once the base parses d, "}," is found at index 1, p becomes "AB12,", and
        /// ParseString reads the card number.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            // A leading brace marks base text, which must be consumed before this class's fields.
            if (p[0] == '{')
            {
                string d = p.Substring(1);
                // The base parses a copy, d, and only on success is p replaced by what follows the
                // first "},". If the base parse returns false, p is left as it was, brace
                // included.
                if (base.DefaultParse(ref d))
                {
                    // Takes the first "}," in d, and i + 2 skips both of its characters.
                    int i = d.IndexOf("},");
                    if (i >= 0)
                        p = d.Substring(i + 2);
                }
            }
            // A false result ends the parse with false, and fields already read keep their new
            // values.
            if (!ParseString(ref p, ref pCardno))
                return false;
            return true;
        }

    }

    /// <summary>
    /// Carries the same card number as C2M_GetVItemForCardNo with a 64-bit login ID placed before
    /// it in every form.
    /// </summary>
    public class M2A_GetVItemForCardNo : ProtocolBase
    {
        /// <summary>
        /// Packed as a signed 64-bit value. In text it appears in hex: 255 becomes "ff", and -1
        /// becomes "ffffffffffffffff".
        /// </summary>
        public long lLoginID;
        public string pCardno;

        public M2A_GetVItemForCardNo()
        {
            ID = ProtocolID.M2A_GetVItemForCardNo;
        }

        public static M2A_GetVItemForCardNo Load(byte[] UnpackData)
        {
            M2A_GetVItemForCardNo d = new M2A_GetVItemForCardNo();
            d.Unpack(UnpackData);
            return d;
        }
        public static M2A_GetVItemForCardNo Load(string p)
        {
            M2A_GetVItemForCardNo d = new M2A_GetVItemForCardNo();
            d.Parse(p);
            return d;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The login ID comes before the card number here, and UnpackMembers and DefaultParse
            // keep that order.
            packer.Pack_int64(lLoginID);
            packer.Pack_string(pCardno);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpaker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (TELRELIN.Network.ProtocolID)Unpaker.GetU32();
            UnpackMembers(ref Unpaker);
            UnpackedIndex = Unpaker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            lLoginID = Unpacker.Get_int64();
            pCardno = Unpacker.Get_string();
        }
        public override string DefaultToString()
        {
            string _final = base.DefaultToString();
            if (_final != string.Empty)
                _final = "{" + _final + "},";
            // The login ID is written in hex, while the card number after it is written as is, so
            // the two parts differ in format.
            _final += lLoginID.ToString("x") + ",";
            _final += pCardno + ",";
            return _final;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                string d = p.Substring(1);
                if (base.DefaultParse(ref d))
                {
                    int i = d.IndexOf("},");
                    if (i >= 0)
                        p = d.Substring(i + 2);
                }
            }
            // Reads the fields in the order DefaultToString wrote them, login ID first. Any false
            // result stops the parse.
            if (!ParseLong(ref p, ref lLoginID))
                return false;
            if (!ParseString(ref p, ref pCardno))
                return false;
            return true;
        }
    }

    /// <summary>
    /// Carries the login ID and card number back together with two byte codes and four unsigned
    /// 32-bit values.
    /// </summary>
    public class A2M_GetVItemForCardNo : ProtocolBase
    {
        public long LoginID;
        /// <summary>
        /// Starts as an empty string rather than null, so a fresh instance already has a non-null
        /// card number to pack or print.
        /// </summary>
        public string pCardno = string.Empty;
        public byte cResult;
        public byte cType;
        public uint uMoney;
        public uint uFreindPoint;
        public uint uFreePoint;
        public uint uItem;

        public A2M_GetVItemForCardNo()
        {
            ID = ProtocolID.A2M_GetVItemForCardNo;
        }

        public static A2M_GetVItemForCardNo Load(byte[] UnpackData)
        {
            A2M_GetVItemForCardNo d = new A2M_GetVItemForCardNo();
            d.Unpack(UnpackData);
            return d;
        }
        public static A2M_GetVItemForCardNo Load(string p)
        {
            A2M_GetVItemForCardNo d = new A2M_GetVItemForCardNo();
            d.Parse(p);
            return d;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // After the base members, the layout is an 8-byte login ID, the string, two single
            // bytes, then four 4-byte unsigned values. UnpackMembers reads exactly this sequence.
            packer.Pack_int64(LoginID);
            packer.Pack_string(pCardno);
            packer.Pack_byte(cResult);
            packer.Pack_byte(cType);
            packer.Pack_uint32(uMoney);
            packer.Pack_uint32(uFreindPoint);
            packer.Pack_uint32(uFreePoint);
            packer.Pack_uint32(uItem);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpaker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (TELRELIN.Network.ProtocolID)Unpaker.GetU32();
            UnpackMembers(ref Unpaker);
            UnpackedIndex = Unpaker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Reads the login ID and card number first, so the byte codes and counts land in the
            // right fields only if PackMembers' order is unchanged.
            LoginID = Unpacker.Get_int64();
            pCardno = Unpacker.Get_string();
            cResult = Unpacker.Get_byte();
            cType = Unpacker.Get_byte();
            uMoney = Unpacker.Get_uint32();
            uFreindPoint = Unpacker.Get_uint32();
            uFreePoint = Unpacker.Get_uint32();
            uItem = Unpacker.Get_uint32();
        }
        /// <summary>
        /// Example with empty base text: LoginID 16, pCardno "AB12", cResult 1, cType 0, uMoney
        /// 1000 and the rest 0 give "10,AB12,1,0,3e8,0,0,0,".
        /// </summary>
        public override string DefaultToString()
        {
            string _final = base.DefaultToString();
            if (_final != string.Empty)
                _final = "{" + _final + "},";
            _final += LoginID.ToString("x") + ",";
            _final += pCardno + ",";
            _final += cResult.ToString("x") + ",";
            _final += cType.ToString("x") + ",";
            _final += uMoney.ToString("x") + ",";
            _final += uFreindPoint.ToString("x") + ",";
            _final += uFreePoint.ToString("x") + ",";
            _final += uItem.ToString("x") + ",";
            return _final;
        }
        /// <summary>
        /// Parses eight fields in packing order. The first one that fails makes the whole parse
        /// return false, and earlier fields keep their parsed values.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                string d = p.Substring(1);
                if (base.DefaultParse(ref d))
                {
                    int i = d.IndexOf("},");
                    if (i >= 0)
                        p = d.Substring(i + 2);
                }
            }
            if (!ParseLong(ref p, ref LoginID))
                return false;
            if (!ParseString(ref p, ref pCardno))
                return false;
            if (!ParseByte(ref p, ref cResult))
                return false;
            if (!ParseByte(ref p, ref cType))
                return false;
            if (!ParseUInt(ref p, ref uMoney))
                return false;
            if (!ParseUInt(ref p, ref uFreindPoint))
                return false;
            if (!ParseUInt(ref p, ref uFreePoint))
                return false;
            if (!ParseUInt(ref p, ref uItem))
                return false;
            return true;
        }
    }
    /// <summary>
    /// Carries the same four unsigned values and two byte codes as A2M_GetVItemForCardNo, without
    /// login ID or card number, plus a nested M2C_SelfData and an array of DB_ITEM_DATA.
    /// </summary>
    public class M2C_GetVItemForCardNo : ProtocolBase
    {
        public byte cResult;
        public byte cType;
        public uint uMoney;
        public uint uFreindPoint;
        public uint uFreePoint;
        public uint uItem;
        /// <summary>
        /// Created up front so a fresh instance has an object to pack and print. UnpackMembers and
        /// DefaultParse replace it with a new object rather than filling this one.
        /// </summary>
        public M2C_SelfData selfData = new M2C_SelfData();
        /// <summary>
        /// Starts as an empty array, not null, so a fresh instance packs and prints zero items.
        /// </summary>
        public DB_ITEM_DATA[] Item = new DB_ITEM_DATA[0];


        public M2C_GetVItemForCardNo()
        {
            ID = ProtocolID.M2C_GetVItemForCardNo;
        }

        public static M2C_GetVItemForCardNo Load(byte[] UnpackData)
        {
            M2C_GetVItemForCardNo d = new M2C_GetVItemForCardNo();
            d.Unpack(UnpackData);
            return d;
        }
        public static M2C_GetVItemForCardNo Load(string p)
        {
            M2C_GetVItemForCardNo d = new M2C_GetVItemForCardNo();
            d.Parse(p);
            return d;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_byte(cResult);
            packer.Pack_byte(cType);
            packer.Pack_uint32(uMoney);
            packer.Pack_uint32(uFreindPoint);
            packer.Pack_uint32(uFreePoint);
            packer.Pack_uint32(uItem);
            // Packed with the flag false, and UnpackMembers passes the same false to
            // GetProtocolBase. The two calls must stay in step.
            packer.PackProtocolBase(selfData, false);
            // The array is the last element of the layout, after the nested record.
            packer.PackArray(Item);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpaker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (TELRELIN.Network.ProtocolID)Unpaker.GetU32();
            UnpackMembers(ref Unpaker);
            UnpackedIndex = Unpaker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            cResult = Unpacker.Get_byte();
            cType = Unpacker.Get_byte();
            uMoney = Unpacker.Get_uint32();
            uFreindPoint = Unpacker.Get_uint32();
            uFreePoint = Unpacker.Get_uint32();
            uItem = Unpacker.Get_uint32();
            // Both the nested record and the array are new objects built from the buffer, so
            // references held to the old selfData or Item no longer reflect this message.
            selfData = Unpacker.GetProtocolBase<M2C_SelfData>(false);
            Item = Unpacker.GetArray_ProtocolBase<DB_ITEM_DATA>();
        }
        public override string DefaultToString()
        {
            string _final = base.DefaultToString();
            if (_final != string.Empty)
                _final = "{" + _final + "},";
            _final += cResult.ToString("x") + ",";
            _final += cType.ToString("x") + ",";
            _final += uMoney.ToString("x") + ",";
            _final += uFreindPoint.ToString("x") + ",";
            _final += uFreePoint.ToString("x") + ",";
            _final += uItem.ToString("x") + ",";
            // The nested record's text is wrapped in braces and followed by a comma, as a base
            // text would be. The item array uses ArrayToString's form.
            _final += "{" + selfData.ToString() + "},";
            _final += ArrayToString(Item) + ",";
            return _final;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                string d = p.Substring(1);
                if (base.DefaultParse(ref d))
                {
                    int i = d.IndexOf("},");
                    if (i >= 0)
                        p = d.Substring(i + 2);
                }
            }
            if (!ParseByte(ref p, ref cResult))
                return false;
            if (!ParseByte(ref p, ref cType))
                return false;
            if (!ParseUInt(ref p, ref uMoney))
                return false;
            if (!ParseUInt(ref p, ref uFreindPoint))
                return false;
            if (!ParseUInt(ref p, ref uFreePoint))
                return false;
            if (!ParseUInt(ref p, ref uItem))
                return false;
            // ParseProtocol and ParseArray return their results through out parameters, so
            // selfData and Item are reassigned, not updated in place.
            if (!ParseProtocol<M2C_SelfData>(ref p, out selfData))
                return false;
            if (!ParseArray<DB_ITEM_DATA>(ref p, out Item))
                return false;
            return true;
        }
    }

    /// <summary>
    /// Has no fields of its own. Its binary form is just the base members, preceded by the ID when
    /// packID is true.
    /// </summary>
    public class C2M_SelfGuildInfo : ProtocolBase
    {
        public C2M_SelfGuildInfo()
        {
            ID = ProtocolID.C2M_SelfGuildInfo;
        }

        public static C2M_SelfGuildInfo Load(byte[] UnpackData)
        {
            C2M_SelfGuildInfo d = new C2M_SelfGuildInfo();
            d.Unpack(UnpackData);
            return d;
        }
        public static C2M_SelfGuildInfo Load(string p)
        {
            C2M_SelfGuildInfo d = new C2M_SelfGuildInfo();
            d.Parse(p);
            return d;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpaker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (TELRELIN.Network.ProtocolID)Unpaker.GetU32();
            UnpackMembers(ref Unpaker);
            UnpackedIndex = Unpaker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }
        public override string DefaultToString()
        {
            string _final = base.DefaultToString();
            if (_final != string.Empty)
                _final = "{" + _final + "},";
            // Returns the base text in braces, or an empty string when the base has none.
            return _final;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                string d = p.Substring(1);
                if (base.DefaultParse(ref d))
                {
                    int i = d.IndexOf("},");
                    if (i >= 0)
                        p = d.Substring(i + 2);
                }
            }
            // Nothing of this class follows the base text, so whatever remains in p is left unread
            // and the result is true.
            return true;
        }
    }

    /// <summary>
    /// Holds three values: an unsigned 32-bit hero, a byte level and a signed 16-bit feeling.
    /// </summary>
    public class DB_HEROBOOK_DATA : ProtocolBase
    {
        public uint hero;
        public byte level;
        public short feeling;

        public DB_HEROBOOK_DATA()
        {
            ID = ProtocolID.DB_HEROBOOK_DATA;
        }

        public static DB_HEROBOOK_DATA Load(byte[] UnpackData)
        {
            DB_HEROBOOK_DATA d = new DB_HEROBOOK_DATA();
            d.Unpack(UnpackData);
            return d;
        }
        public static DB_HEROBOOK_DATA Load(string p)
        {
            DB_HEROBOOK_DATA d = new DB_HEROBOOK_DATA();
            d.Parse(p);
            return d;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_uint32(hero);
            packer.Pack_byte(level);
            // feeling is signed, so it goes through the 16-bit signed packer and reader.
            packer.Pack_int16(feeling);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpaker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (TELRELIN.Network.ProtocolID)Unpaker.GetU32();
            UnpackMembers(ref Unpaker);
            UnpackedIndex = Unpaker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            hero = Unpacker.Get_uint32();
            level = Unpacker.Get_byte();
            feeling = Unpacker.Get_int16();
        }
        public override string DefaultToString()
        {
            string _final = base.DefaultToString();
            if (_final != string.Empty)
                _final = "{" + _final + "},";
            _final += hero.ToString("x") + ",";
            _final += level.ToString("x") + ",";
            // A negative feeling prints as 16-bit two's complement hex, for example -1 as "ffff".
            _final += feeling.ToString("x") + ",";
            return _final;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                string d = p.Substring(1);
                if (base.DefaultParse(ref d))
                {
                    int i = d.IndexOf("},");
                    if (i >= 0)
                        p = d.Substring(i + 2);
                }
            }
            if (!ParseUInt(ref p, ref hero))
                return false;
            if (!ParseByte(ref p, ref level))
                return false;
            if (!ParseShort(ref p, ref feeling))
                return false;
            return true;
        }
        /// <summary>
        /// Builds a starting record for hero h with level 1 and feeling 0. The constructor has
        /// already set the ID. With empty base text, CreateHeroBook(7) prints as "7,1,0,".
        /// </summary>
        public static DB_HEROBOOK_DATA CreateHeroBook(uint h)
        {
            DB_HEROBOOK_DATA hb = new DB_HEROBOOK_DATA();
            hb.hero = h;
            hb.level = 1;
            hb.feeling = 0;
            return hb;
        }
    }

    /// <summary>
    /// Holds a point number, a 64-bit update time and three signed 32-bit counters.
    /// </summary>
    public class DB_POINT_RECORD : ProtocolBase
    {
        public uint point;
        public long update_time;
        public int count;
        public int normal_count;
        public int hard_count;

        public DB_POINT_RECORD()
        {
            ID = ProtocolID.DB_POINT_RECORD;
        }

        public static DB_POINT_RECORD Load(byte[] UnpackData)
        {
            DB_POINT_RECORD d = new DB_POINT_RECORD();
            d.Unpack(UnpackData);
            return d;
        }
        public static DB_POINT_RECORD Load(string p)
        {
            DB_POINT_RECORD d = new DB_POINT_RECORD();
            d.Parse(p);
            return d;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // After the base members the layout is 4 + 8 + 4 + 4 + 4 = 24 bytes, in the order
            // shown.
            packer.Pack_uint32(point);
            packer.Pack_int64(update_time);
            packer.Pack_int32(count);
            packer.Pack_int32(normal_count);
            packer.Pack_int32(hard_count);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpaker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (TELRELIN.Network.ProtocolID)Unpaker.GetU32();
            UnpackMembers(ref Unpaker);
            UnpackedIndex = Unpaker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            point = Unpacker.Get_uint32();
            update_time = Unpacker.Get_int64();
            count = Unpacker.Get_int32();
            normal_count = Unpacker.Get_int32();
            hard_count = Unpacker.Get_int32();
        }
        public override string DefaultToString()
        {
            string _final = base.DefaultToString();
            if (_final != string.Empty)
                _final = "{" + _final + "},";
            _final += point.ToString("x") + ",";
            // The update time is printed in hex, so a value of 4096 appears as "1000".
            _final += update_time.ToString("x") + ",";
            _final += count.ToString("x") + ",";
            _final += normal_count.ToString("x") + ",";
            _final += hard_count.ToString("x") + ",";
            return _final;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                string d = p.Substring(1);
                if (base.DefaultParse(ref d))
                {
                    int i = d.IndexOf("},");
                    if (i >= 0)
                        p = d.Substring(i + 2);
                }
            }
            if (!ParseUInt(ref p, ref point))
                return false;
            if (!ParseLong(ref p, ref update_time))
                return false;
            if (!ParseInt(ref p, ref count))
                return false;
            if (!ParseInt(ref p, ref normal_count))
                return false;
            if (!ParseInt(ref p, ref hard_count))
                return false;
            return true;
        }
    }

    public class DB_AWARD_RECORD : ProtocolBase
    {
        /// <summary>
        /// The enum's underlying type is byte, so every member fits in the AwardType field. That
        /// field is a plain byte, so store a member with a cast such as
        /// (byte)AWARD_TYPE.LOGIN_MONTH.
        /// </summary>
        public enum AWARD_TYPE : byte
        {
            LOGIN_MONTH = 101,
            /// <summary>The encounter-boss count, kept under its award kind (_AWARDDATA_.AwardFinType.ENCOUNTER).</summary>
            Encounter = 28,
        }

        /// <summary>
        /// Two 64-bit identifiers come first in every form: uid, then playerid.
        /// </summary>
        public long uid;
        public long playerid;
        /// <summary>
        /// Kept as a raw byte. Casting back to AWARD_TYPE turns any unlisted byte into an unnamed
        /// enum value rather than failing.
        /// </summary>
        public byte AwardType;
        public long UpdateTime;
        public int Count;

        public DB_AWARD_RECORD()
        {
            ID = ProtocolID.DB_AWARD_RECORD;
        }

        public static DB_AWARD_RECORD Load(byte[] UnpackData)
        {
            DB_AWARD_RECORD d = new DB_AWARD_RECORD();
            d.Unpack(UnpackData);
            return d;
        }
        public static DB_AWARD_RECORD Load(string p)
        {
            DB_AWARD_RECORD d = new DB_AWARD_RECORD();
            d.Parse(p);
            return d;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(uid);
            packer.Pack_int64(playerid);
            packer.Pack_byte(AwardType);
            packer.Pack_int64(UpdateTime);
            // After the base members the layout is 8 + 8 + 1 + 8 + 4 = 29 bytes, with AwardType as
            // a single byte between the two 64-bit groups.
            packer.Pack_int32(Count);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpaker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (TELRELIN.Network.ProtocolID)Unpaker.GetU32();
            UnpackMembers(ref Unpaker);
            UnpackedIndex = Unpaker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            uid = Unpacker.Get_int64();
            playerid = Unpacker.Get_int64();
            AwardType = Unpacker.Get_byte();
            UpdateTime = Unpacker.Get_int64();
            Count = Unpacker.Get_int32();
        }
        public override string DefaultToString()
        {
            string _final = base.DefaultToString();
            if (_final != string.Empty)
                _final = "{" + _final + "},";
            _final += uid.ToString("x") + ",";
            _final += playerid.ToString("x") + ",";
            // Printed as hex, so LOGIN_MONTH appears as "65" and Encounter as "1c".
            _final += AwardType.ToString("x") + ",";
            _final += UpdateTime.ToString("x") + ",";
            _final += Count.ToString("x") + ",";
            return _final;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                string d = p.Substring(1);
                if (base.DefaultParse(ref d))
                {
                    int i = d.IndexOf("},");
                    if (i >= 0)
                        p = d.Substring(i + 2);
                }
            }
            // Parses in the packing order: uid, playerid, award type, update time, count. Any
            // failure returns false.
            if (!ParseLong(ref p, ref uid))
                return false;
            if (!ParseLong(ref p, ref playerid))
                return false;
            if (!ParseByte(ref p, ref AwardType))
                return false;
            if (!ParseLong(ref p, ref UpdateTime))
                return false;
            if (!ParseInt(ref p, ref Count))
                return false;
            return true;
        }
    }

    /// <summary>
    /// Has no fields of its own. It packs, prints and parses only the base members, plus the ID
    /// when requested.
    /// </summary>
    public class C2M_MONTHLOGIN : ProtocolBase
    {
        public C2M_MONTHLOGIN()
        {
            ID = ProtocolID.C2M_MONTHLOGIN;
        }

        public static C2M_MONTHLOGIN Load(byte[] UnpackData)
        {
            C2M_MONTHLOGIN d = new C2M_MONTHLOGIN();
            d.Unpack(UnpackData);
            return d;
        }
        public static C2M_MONTHLOGIN Load(string p)
        {
            C2M_MONTHLOGIN d = new C2M_MONTHLOGIN();
            d.Parse(p);
            return d;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpaker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (TELRELIN.Network.ProtocolID)Unpaker.GetU32();
            UnpackMembers(ref Unpaker);
            UnpackedIndex = Unpaker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
        }
        public override string DefaultToString()
        {
            string _final = base.DefaultToString();
            if (_final != string.Empty)
                _final = "{" + _final + "},";
            return _final;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                string d = p.Substring(1);
                if (base.DefaultParse(ref d))
                {
                    int i = d.IndexOf("},");
                    if (i >= 0)
                        p = d.Substring(i + 2);
                }
            }
            // Only base text is consumed, and any remainder of p is left unread.
            return true;
        }
    }
    /// <summary>
    /// Bundles three nested records: an award record, a resources record and an update-point
    /// record.
    /// </summary>
    public class M2C_MONTHLOGIN : ProtocolBase
    {
        /// <summary>
        /// These three are created up front so a fresh instance can be packed. Unpacking or parsing
        /// replaces them with new objects.
        /// </summary>
        public DB_AWARD_RECORD AwardRecord = new DB_AWARD_RECORD();
        public M2C_Resources Resources = new M2C_Resources();
        public M2C_UpdatePoint points = new M2C_UpdatePoint();

        public M2C_MONTHLOGIN()
        {
            ID = ProtocolID.M2C_MONTHLOGIN;
        }

        public static M2C_MONTHLOGIN Load(byte[] UnpackData)
        {
            M2C_MONTHLOGIN d = new M2C_MONTHLOGIN();
            d.Unpack(UnpackData);
            return d;
        }
        public static M2C_MONTHLOGIN Load(string p)
        {
            M2C_MONTHLOGIN d = new M2C_MONTHLOGIN();
            d.Parse(p);
            return d;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The three records are written back to back with the flag false, in the same order
            // and with the same flag UnpackMembers uses.
            packer.PackProtocolBase(AwardRecord, false);
            packer.PackProtocolBase(Resources, false);
            packer.PackProtocolBase(points, false);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpaker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (TELRELIN.Network.ProtocolID)Unpaker.GetU32();
            UnpackMembers(ref Unpaker);
            UnpackedIndex = Unpaker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Each record is rebuilt as a new object in packing order, so a change to that order
            // on either side shifts every later record.
            AwardRecord = Unpacker.GetProtocolBase<DB_AWARD_RECORD>(false);
            Resources = Unpacker.GetProtocolBase<M2C_Resources>(false);
            points = Unpacker.GetProtocolBase<M2C_UpdatePoint>(false);
        }
        public override string DefaultToString()
        {
            string _final = base.DefaultToString();
            if (_final != string.Empty)
                _final = "{" + _final + "},";
            // Each nested record's text is wrapped in braces and followed by a comma, giving
            // "{...},{...},{...}," when the base text is empty.
            _final += "{" + AwardRecord.ToString() + "},";
            _final += "{" + Resources.ToString() + "},";
            _final += "{" + points.ToString() + "},";
            return _final;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                string d = p.Substring(1);
                if (base.DefaultParse(ref d))
                {
                    int i = d.IndexOf("},");
                    if (i >= 0)
                        p = d.Substring(i + 2);
                }
            }
            // Each ParseProtocol call reassigns its field through out. A failure on the first
            // record leaves the other two untouched and returns false.
            if (!ParseProtocol<DB_AWARD_RECORD>(ref p, out AwardRecord))
                return false;
            if (!ParseProtocol<M2C_Resources>(ref p, out Resources))
                return false;
            if (!ParseProtocol<M2C_UpdatePoint>(ref p, out points))
                return false;
            return true;
        }
    }

    /// <summary>
    /// Carries a single unsigned 32-bit book ID after the base members.
    /// </summary>
    public class C2M_GetAdventurerBookBonus : ProtocolBase
    {
        public uint uBookID;

        public C2M_GetAdventurerBookBonus()
        {
            ID = ProtocolID.C2M_GetAdventurerBookBonus;
        }

        public static C2M_GetAdventurerBookBonus Load(byte[] UnpackData)
        {
            C2M_GetAdventurerBookBonus d = new C2M_GetAdventurerBookBonus();
            d.Unpack(UnpackData);
            return d;
        }
        public static C2M_GetAdventurerBookBonus Load(string p)
        {
            C2M_GetAdventurerBookBonus d = new C2M_GetAdventurerBookBonus();
            d.Parse(p);
            return d;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
                packer.PackU32((uint)ID);
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_uint32(uBookID);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpaker = new BinaryUnpacker(UnpackData);
            if (unpackID)
                ID = (TELRELIN.Network.ProtocolID)Unpaker.GetU32();
            UnpackMembers(ref Unpaker);
            UnpackedIndex = Unpaker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            uBookID = Unpacker.Get_uint32();
        }
        public override string DefaultToString()
        {
            string _final = base.DefaultToString();
            if (_final != string.Empty)
                _final = "{" + _final + "},";
            // Printed in hex, so a book ID of 300 appears as "12c,".
            _final += uBookID.ToString("x") + ",";
            return _final;
        }
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;
            if (p[0] == '{')
            {
                string d = p.Substring(1);
                if (base.DefaultParse(ref d))
                {
                    int i = d.IndexOf("},");
                    if (i >= 0)
                        p = d.Substring(i + 2);
                }
            }
            // The only field. If it fails to parse, the whole parse returns false.
            if (!ParseUInt(ref p, ref uBookID))
                return false;
            return true;
        }
    }
}
