/*
 * Declares friend-related network messages, each a ProtocolBase subclass that turns a fixed set of
 * fields into a binary buffer or a comma-separated text line, and reads them back. Every class
 * follows one pattern. The constructor stamps its ProtocolID. DefaultPack can write that ID as a
 * 32-bit header before PackMembers writes the base fields and then the class's own. DefaultUnpack
 * mirrors this through UnpackMembers and records where reading stopped, while DefaultToString and
 * DefaultParse do the same in text, wrapping any base text in braces. Several messages nest friend
 * records, hero records or a whole C2M_CheckAdd, so their layouts depend on those types staying in
 * step.
 */
using System;
using TELRELIN.Network.Protocols.Connect;
using TELRELIN.Network.Protocols.Database;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// C2M: 攻打怪物 
    /// </summary>
    public class C2M_FriendBeatMonster : ProtocolBase
    {
        /// <summary>
        /// 位置
        /// </summary>
        public byte cPos;
        /// <summary>
        /// 发起玩家
        /// </summary>
        public string pUserID = string.Empty;
        /// <summary>
        /// 发起玩家
        /// </summary>
        public string pUserName = string.Empty;
        /// <summary>
        /// 目标玩家
        /// </summary>
        public string pFriendID = string.Empty;
        /// <summary>
        /// 目标玩家
        /// </summary>
        public string pFriendName = string.Empty;
        /// <summary>
        /// Runs the base constructor first and then overwrites ID, so DefaultPack writes this
        /// message's ID unless DefaultUnpack later replaces it with the value read from the wire.
        /// </summary>
        public C2M_FriendBeatMonster()
            : base()
        {
            this.ID = ProtocolID.C2M_FriendBeatMonster;
        }

        /// <summary>
        /// 从字节数组直接构建
        /// </summary>
        /// <param name="UnpackData"></param>
        /// <returns></returns>
        public static C2M_FriendBeatMonster Load(byte[] UnpackData)
        {
            // A fresh instance starts from its field defaults (empty strings, cPos 0) before the
            // inherited Unpack fills it from the bytes.
            C2M_FriendBeatMonster Package = new C2M_FriendBeatMonster();
            Package.Unpack(UnpackData);
            return Package;
        }

        /// <summary>
        /// 从字符串直接构建
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static C2M_FriendBeatMonster Load(string p)
        {
            // Builds from the comma-separated text form that DefaultToString produces, going
            // through the inherited Parse.
            C2M_FriendBeatMonster Package = new C2M_FriendBeatMonster();
            Package.Parse(p);
            return Package;
        }

        /// <summary>
        /// 打包
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            // A new packer on each call means Data is rebuilt from scratch; packID chooses between
            // a standalone message with an ID header and bare members.
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {
                // The enum is cast to uint and written as a 32-bit header; DefaultUnpack reads it
                // back with GetU32 only when its own flag is true, so both sides must agree on the
                // flag or every later field shifts by four bytes.
                packer.PackU32((uint)ID);
            }
            // PackMembers is virtual, so an override in a subclass would be used here instead of
            // the one below.
            this.PackMembers(ref packer);
            // Data is replaced by this call's buffer, dropping any earlier packed bytes.
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// 打包
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            // Base members come first, then this class's fields; UnpackMembers must read them in
            // exactly this order.
            base.PackMembers(ref packer);
            packer.Pack_string(this.pUserID);
            packer.Pack_string(this.pUserName);
            packer.Pack_string(this.pFriendID);
            packer.Pack_string(this.pFriendName);
            // cPos is declared first but packed last, so the wire order is fixed here and not by
            // declaration order; any reordering has to be repeated in UnpackMembers,
            // DefaultToString and DefaultParse.
            packer.Pack_byte(this.cPos);
        }

        /// <summary>
        /// 解包
        /// </summary>
        /// <param name="UnpackData"></param>
        public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
        {
            // Reading starts at the beginning of UnpackData; with unpackID true the first 32-bit
            // value becomes ID, replacing the one set by the constructor.
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                this.ID = (ProtocolID)Unpacker.GetU32();
            }
            this.UnpackMembers(ref Unpacker);
            // Keeps the reader's position after the last member in UnpackedIndex, which can be
            // short of the array's length when extra bytes follow.
            this.UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// 解包
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            // Mirror of PackMembers: base fields, then the four strings, then the byte; reading
            // one out of place would shift every value after it.
            base.UnpackMembers(ref Unpacker);
            this.pUserID = Unpacker.Get_string();
            this.pUserName = Unpacker.Get_string();
            this.pFriendID = Unpacker.Get_string();
            this.pFriendName = Unpacker.Get_string();
            this.cPos = Unpacker.Get_byte();
        }

        /// <summary>
        /// ToString
        /// </summary>
        public override string DefaultToString()
        {
            // Non-empty base text is wrapped as "{base}," so DefaultParse can spot it by the
            // leading brace; empty base text adds nothing.
            string p = base.DefaultToString();
            if(p != string.Empty)
            {
                p = "{" + p + "},";
            }
            p += this.pUserID + ",";
            p += this.pUserName + ",";
            p += this.pFriendID + ",";
            p += this.pFriendName + ",";
            // The byte is written in lowercase hex, so cPos 10 gives "a" and 255 gives "ff"; with
            // no base text, IDs u1 and f1 and names n1 and n2, the whole line is "u1,n1,f1,n2,a,".
            p += this.cPos.ToString("x") + ",";
            return p;
        }

        /// <summary>
        /// 解析
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            // Empty text counts as success and leaves every field unchanged.
            if(p == string.Empty)
                return true;
            // A leading brace marks the base section; without one the base parse is skipped and p
            // is read from its first character as this class's own fields.
            if(p[0] == '{')
            {
                // The base parser works on a copy without the opening brace, so p itself moves
                // only once the base parse succeeds and a closing "}," is found.
                string subString = p.Substring(1);
                if(base.DefaultParse(ref subString))
                {
                    // The base parser takes subString by ref and may advance it, so the search
                    // runs on what remains; if it leaves "X},u1,n1", index is 1 and p becomes
                    // "u1,n1".
                    int index = subString.IndexOf("},");
                    if(index >= 0)
                    {
                        p = subString.Substring(index + "},".Length);
                    }
                }
            }
            // p is passed by ref, so each call continues where the previous one stopped, in
            // DefaultToString's order; the first false ends the parse with earlier fields already
            // assigned.
            if(!ParseString(ref p,ref this.pUserID))
            {
                return false;
            }
            if(!ParseString(ref p,ref this.pUserName))
            {
                return false;
            }
            if(!ParseString(ref p,ref this.pFriendID))
            {
                return false;
            }
            if(!ParseString(ref p,ref this.pFriendName))
            {
                return false;
            }
            // cPos is read last, matching its place at the end of the text line.
            if(!ParseByte(ref p,ref this.cPos))
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// M2C: 攻打怪物 
    /// </summary>
    public class M2A_FriendBeatMonster : ProtocolBase
    {
        /// <summary>
        /// 位置
        /// </summary>
        public byte cPos;
        /// <summary>
        /// 发起玩家
        /// </summary>
        public string pUserID = string.Empty;
        /// <summary>
        /// 目标玩家
        /// </summary>
        public string pFriendID = string.Empty;
        /// <summary>
        /// Sets ID to M2A_FriendBeatMonster after base construction; the fields are a subset of
        /// C2M_FriendBeatMonster's, keeping both IDs and the position but not the names.
        /// </summary>
        public M2A_FriendBeatMonster()
            : base()
        {
            this.ID = ProtocolID.M2A_FriendBeatMonster;
        }

        /// <summary>
        /// 从字节数组直接构建
        /// </summary>
        /// <param name="UnpackData"></param>
        /// <returns></returns>
        public static M2A_FriendBeatMonster Load(byte[] UnpackData)
        {
            // Fields keep their defaults until the inherited Unpack fills them from the bytes.
            M2A_FriendBeatMonster Package = new M2A_FriendBeatMonster();
            Package.Unpack(UnpackData);
            return Package;
        }

        /// <summary>
        /// 从字符串直接构建
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static M2A_FriendBeatMonster Load(string p)
        {
            // Builds from the text line written by DefaultToString.
            M2A_FriendBeatMonster Package = new M2A_FriendBeatMonster();
            Package.Parse(p);
            return Package;
        }

        /// <summary>
        /// 打包
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            // Same header-then-members scheme as the other messages here; only the ID value and
            // member list differ.
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {
                // Written only when packID is true, which must match the unpackID flag on the
                // reading side.
                packer.PackU32((uint)ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// 打包
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_string(this.pUserID);
            packer.Pack_string(this.pFriendID);
            // Order is pUserID, pFriendID, cPos; UnpackMembers, DefaultToString and DefaultParse
            // all follow it.
            packer.Pack_byte(this.cPos);
        }

        /// <summary>
        /// 解包
        /// </summary>
        /// <param name="UnpackData"></param>
        public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
        {
            // With unpackID true the leading 32-bit value replaces the constructor's ID.
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                this.ID = (ProtocolID)Unpacker.GetU32();
            }
            this.UnpackMembers(ref Unpacker);
            // Records where reading stopped after the three members.
            this.UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// 解包
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.pUserID = Unpacker.Get_string();
            this.pFriendID = Unpacker.Get_string();
            // The byte is read last, as PackMembers wrote it.
            this.cPos = Unpacker.Get_byte();
        }

        /// <summary>
        /// ToString
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if(p != string.Empty)
            {
                p = "{" + p + "},";
            }
            p += this.pUserID + ",";
            p += this.pFriendID + ",";
            // With no base text, IDs u1 and f1 and cPos 3 give "u1,f1,3,"; cPos 12 would show as
            // "c".
            p += this.cPos.ToString("x") + ",";
            return p;
        }

        /// <summary>
        /// 解析
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            // Empty text is accepted and changes nothing.
            if(p == string.Empty)
                return true;
            if(p[0] == '{')
            {
                string subString = p.Substring(1);
                if(base.DefaultParse(ref subString))
                {
                    int index = subString.IndexOf("},");
                    if(index >= 0)
                    {
                        // p resumes just past the first "}," left after the base parse, skipping
                        // the base section.
                        p = subString.Substring(index + "},".Length);
                    }
                }
            }
            // Each parse step moves p forward by ref; a failure returns false at once.
            if(!ParseString(ref p,ref this.pUserID))
            {
                return false;
            }
            if(!ParseString(ref p,ref this.pFriendID))
            {
                return false;
            }
            // The position byte comes last in the text, after the two IDs.
            if(!ParseByte(ref p,ref this.cPos))
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// A2M: 攻打怪物 
    /// </summary>
    public class A2M_FriendBeatMonster : ProtocolBase
    {
        /// <summary>
        /// 发起玩家
        /// </summary>
        public string pUserID = string.Empty;
        /// <summary>
        /// 目标玩家
        /// </summary>
        public string pFriendID = string.Empty;
        /// <summary>
        /// Carries only two player IDs; the base constructor runs before ID is set.
        /// </summary>
        public A2M_FriendBeatMonster()
            : base()
        {
            this.ID = ProtocolID.A2M_FriendBeatMonster;
        }

        /// <summary>
        /// 从字节数组直接构建
        /// </summary>
        /// <param name="UnpackData"></param>
        /// <returns></returns>
        public static A2M_FriendBeatMonster Load(byte[] UnpackData)
        {
            // A new instance is filled through the inherited Unpack.
            A2M_FriendBeatMonster Package = new A2M_FriendBeatMonster();
            Package.Unpack(UnpackData);
            return Package;
        }

        /// <summary>
        /// 从字符串直接构建
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static A2M_FriendBeatMonster Load(string p)
        {
            // A new instance is filled from the text form through the inherited Parse.
            A2M_FriendBeatMonster Package = new A2M_FriendBeatMonster();
            Package.Parse(p);
            return Package;
        }

        /// <summary>
        /// 打包
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {
                packer.PackU32((uint)ID);
            }
            this.PackMembers(ref packer);
            // Data holds exactly the header, if requested, plus the members packed here.
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// 打包
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_string(this.pUserID);
            // Two strings follow the base members: pUserID, then pFriendID.
            packer.Pack_string(this.pFriendID);
        }

        /// <summary>
        /// 解包
        /// </summary>
        /// <param name="UnpackData"></param>
        public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                // The 32-bit value read here is cast straight into ProtocolID.
                this.ID = (ProtocolID)Unpacker.GetU32();
            }
            this.UnpackMembers(ref Unpacker);
            // Saves the position reached after both strings.
            this.UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// 解包
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.pUserID = Unpacker.Get_string();
            // Read in the order PackMembers wrote them.
            this.pFriendID = Unpacker.Get_string();
        }

        /// <summary>
        /// ToString
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if(p != string.Empty)
            {
                p = "{" + p + "},";
            }
            p += this.pUserID + ",";
            p += this.pFriendID + ",";
            // With no base text and IDs u1 and f1 the line is "u1,f1,".
            return p;
        }

        /// <summary>
        /// 解析
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if(p == string.Empty)
                return true;
            if(p[0] == '{')
            {
                string subString = p.Substring(1);
                if(base.DefaultParse(ref subString))
                {
                    int index = subString.IndexOf("},");
                    if(index >= 0)
                    {
                        // Moves p past the base section so the two ID fields are read next.
                        p = subString.Substring(index + "},".Length);
                    }
                }
            }
            if(!ParseString(ref p,ref this.pUserID))
            {
                return false;
            }
            // pFriendID is read only if pUserID parsed, keeping the field order fixed.
            if(!ParseString(ref p,ref this.pFriendID))
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// C2M: 好友验证 
    /// </summary>
    public class C2M_CheckAdd : ProtocolBase
    {
        /// <summary>
        /// IsAgree has no initialiser, so a new instance starts false; it travels after the four
        /// strings.
        /// </summary>
        public bool IsAgree;
        /// <summary>
        /// The string fields start empty rather than null, so packing and the text form have a
        /// value even when never set.
        /// </summary>
        public string UserID = string.Empty;
        public string UserName = string.Empty;
        public string FriendID = string.Empty;
        public string FriendName = string.Empty;
        public C2M_CheckAdd()
            : base()
        {
            // Sets this message's ID after base construction; M2A_CheckAdd embeds an instance of
            // this class, so its layout is also part of that message.
            this.ID = ProtocolID.C2M_CheckAdd;
        }

        /// <summary>
        /// 从字节数组直接构建
        /// </summary>
        /// <param name="UnpackData"></param>
        /// <returns></returns>
        public static C2M_CheckAdd Load(byte[] UnpackData)
        {
            // Fields keep their defaults until the inherited Unpack fills them.
            C2M_CheckAdd Package = new C2M_CheckAdd();
            Package.Unpack(UnpackData);
            return Package;
        }

        /// <summary>
        /// 从字符串直接构建
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static C2M_CheckAdd Load(string p)
        {
            // Fills a new instance from the text form.
            C2M_CheckAdd Package = new C2M_CheckAdd();
            Package.Parse(p);
            return Package;
        }

        /// <summary>
        /// 打包
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            // Builds Data from the optional ID header and the members.
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {
                packer.PackU32((uint)ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// 打包
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_string(this.UserID);
            packer.Pack_string(this.UserName);
            packer.Pack_string(this.FriendID);
            packer.Pack_string(this.FriendName);
            // The flag goes last through Pack_boolean, and Get_boolean in UnpackMembers reads it
            // at the same spot.
            packer.Pack_boolean(this.IsAgree);
        }

        /// <summary>
        /// 解包
        /// </summary>
        /// <param name="UnpackData"></param>
        public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
        {
            // The ID header is read only when unpackID is true.
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                this.ID = (ProtocolID)Unpacker.GetU32();
            }
            this.UnpackMembers(ref Unpacker);
            // Keeps the end position; when this message is nested in M2A_CheckAdd it is read
            // through GetProtocolBase instead of this method.
            this.UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// 解包
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.UserID = Unpacker.Get_string();
            this.UserName = Unpacker.Get_string();
            this.FriendID = Unpacker.Get_string();
            this.FriendName = Unpacker.Get_string();
            // The bool is read after the four strings, as it was packed.
            this.IsAgree = Unpacker.Get_boolean();
        }

        /// <summary>
        /// ToString
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if(p != string.Empty)
            {
                p = "{" + p + "},";
            }
            p += this.UserID + ",";
            p += this.UserName + ",";
            p += this.FriendID + ",";
            p += this.FriendName + ",";
            // Booleans become "1," or "0,", so IDs u1 and f1, names n1 and n2 and IsAgree true
            // give "u1,n1,f1,n2,1,".
            p += this.IsAgree ? "1," : "0,";
            return p;
        }

        /// <summary>
        /// 解析
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            // Empty text returns true with the fields left as they were.
            if(p == string.Empty)
                return true;
            if(p[0] == '{')
            {
                string subString = p.Substring(1);
                if(base.DefaultParse(ref subString))
                {
                    int index = subString.IndexOf("},");
                    if(index >= 0)
                    {
                        // Skips the braced base section so p starts at UserID.
                        p = subString.Substring(index + "},".Length);
                    }
                }
            }
            if(!ParseString(ref p,ref this.UserID))
            {
                return false;
            }
            if(!ParseString(ref p,ref this.UserName))
            {
                return false;
            }
            if(!ParseString(ref p,ref this.FriendID))
            {
                return false;
            }
            if(!ParseString(ref p,ref this.FriendName))
            {
                return false;
            }
            // The flag is read last, after the four strings.
            if(!ParseBool(ref p,ref this.IsAgree))
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// M2C: 好友验证 
    /// </summary>
    public class M2C_CheckAdd : ProtocolBase
    {
        /// <summary>
        /// Starts false; packed after the friend record and before IsAdd.
        /// </summary>
        public bool IsAgree;
        /// <summary>
        /// 是否成功
        /// </summary>
        public bool IsAdd;
        /// <summary>
        /// Starts as an empty record so packing and ToString work before it is assigned;
        /// UnpackMembers and DefaultParse replace the object rather than filling it.
        /// </summary>
        public M2C_DB_FRIEND_DATA Friend = new M2C_DB_FRIEND_DATA();
        public M2C_CheckAdd()
            : base()
        {
            // ID is set after base construction.
            this.ID = ProtocolID.M2C_CheckAdd;
        }

        /// <summary>
        /// 从字节数组直接构建
        /// </summary>
        /// <param name="UnpackData"></param>
        /// <returns></returns>
        public static M2C_CheckAdd Load(byte[] UnpackData)
        {
            // Fills a new instance through the inherited Unpack, which also replaces the default
            // Friend record.
            M2C_CheckAdd Package = new M2C_CheckAdd();
            Package.Unpack(UnpackData);
            return Package;
        }

        /// <summary>
        /// 从字符串直接构建
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static M2C_CheckAdd Load(string p)
        {
            // Fills a new instance from text.
            M2C_CheckAdd Package = new M2C_CheckAdd();
            Package.Parse(p);
            return Package;
        }

        /// <summary>
        /// 打包
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            // Header, when requested, then the nested record and two flags.
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {
                packer.PackU32((uint)ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// 打包
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The friend record is packed inline with the false flag before both flags;
            // GetProtocolBase in UnpackMembers passes false too, and the two must agree for the
            // flags to line up.
            packer.PackProtocolBase(this.Friend,false);
            packer.Pack_boolean(this.IsAgree);
            packer.Pack_boolean(this.IsAdd);
        }

        /// <summary>
        /// 解包
        /// </summary>
        /// <param name="UnpackData"></param>
        public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
        {
            // The ID header is read only with unpackID true.
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                this.ID = (ProtocolID)Unpacker.GetU32();
            }
            this.UnpackMembers(ref Unpacker);
            // The position includes the bytes of the nested friend record.
            this.UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// 解包
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // GetProtocolBase returns a new instance, discarding the one made by the field
            // initialiser.
            this.Friend = Unpacker.GetProtocolBase<M2C_DB_FRIEND_DATA>(false);
            this.IsAgree = Unpacker.Get_boolean();
            this.IsAdd = Unpacker.Get_boolean();
        }

        /// <summary>
        /// ToString
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if(p != string.Empty)
            {
                p = "{" + p + "},";
            }
            // The nested record's text is wrapped in braces, so with record text F, IsAgree true
            // and IsAdd false the line is "{F},1,0,".
            p += "{" + this.Friend.ToString() + "},";
            p += this.IsAgree ? "1," : "0,";
            p += this.IsAdd ? "1," : "0,";
            return p;
        }

        /// <summary>
        /// 解析
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            // Empty text leaves Friend and both flags unchanged.
            if(p == string.Empty)
                return true;
            if(p[0] == '{')
            {
                string subString = p.Substring(1);
                if(base.DefaultParse(ref subString))
                {
                    int index = subString.IndexOf("},");
                    if(index >= 0)
                    {
                        // p now starts at the braced friend record.
                        p = subString.Substring(index + "},".Length);
                    }
                }
            }
            // ParseProtocol writes Friend through out, so by the language rules Friend is
            // reassigned on return even when it reports failure.
            if(!ParseProtocol(ref p,out this.Friend))
            {
                return false;
            }
            if(!ParseBool(ref p,ref this.IsAgree))
            {
                return false;
            }
            // IsAdd is read last, after IsAgree.
            if(!ParseBool(ref p,ref this.IsAdd))
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// M2A: 好友验证 
    /// </summary>
    public class M2A_CheckAdd : ProtocolBase
    {
        /// <summary>
        /// login_id and EndPointID are packed as 64-bit signed and unsigned values and written in
        /// hex text.
        /// </summary>
        public long login_id;
        public ulong EndPointID;
        /// <summary>
        /// Embeds a whole C2M_CheckAdd; its members sit between EndPointID and Name in both the
        /// binary and the text forms.
        /// </summary>
        public C2M_CheckAdd checkAdd = new C2M_CheckAdd();
        public string Name = string.Empty;
        public string InviteID = string.Empty;
        /// <summary>
        /// Level starts at 1 rather than 0.
        /// </summary>
        public int Level = 1;
        /// <summary>
        /// Starts as an empty hero record that UnpackMembers or DefaultParse replace with a new
        /// one.
        /// </summary>
        public DB_HERO_DATA Leader = new DB_HERO_DATA();
        /// <summary>
        /// LoginTime starts at DateTime.MinValue until set or read.
        /// </summary>
        public DateTime LoginTime =  DateTime.MinValue;
        public M2A_CheckAdd()
            : base()
        {
            // ID is set after base construction.
            this.ID = ProtocolID.M2A_CheckAdd;
        }

        /// <summary>
        /// 从字节数组直接构建
        /// </summary>
        /// <param name="UnpackData"></param>
        /// <returns></returns>
        public static M2A_CheckAdd Load(byte[] UnpackData)
        {
            // The inherited Unpack fills a new instance, including both nested records.
            M2A_CheckAdd Package = new M2A_CheckAdd();
            Package.Unpack(UnpackData);
            return Package;
        }

        /// <summary>
        /// 从字符串直接构建
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static M2A_CheckAdd Load(string p)
        {
            // Fills a new instance from the text form.
            M2A_CheckAdd Package = new M2A_CheckAdd();
            Package.Parse(p);
            return Package;
        }

        /// <summary>
        /// 打包
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            // Builds Data from the optional header and the eight members.
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {
                packer.PackU32((uint)ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// 打包
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // Order is login_id, EndPointID, checkAdd, Name, InviteID, Level, Leader, LoginTime;
            // every other method here follows it.
            packer.Pack_int64(this.login_id);
            packer.Pack_uint64(this.EndPointID);
            // The nested request is packed with the false flag; GetProtocolBase in UnpackMembers
            // passes the same flag.
            packer.PackProtocolBase(this.checkAdd,false);
            packer.Pack_string(this.Name);
            packer.Pack_string(this.InviteID);
            packer.Pack_int32(this.Level);
            // The hero record is packed inline with the same false flag as the friend request
            // above.
            packer.PackProtocolBase(this.Leader,false);
            packer.Pack_datetime(this.LoginTime);
        }

        /// <summary>
        /// 解包
        /// </summary>
        /// <param name="UnpackData"></param>
        public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
        {
            // The ID header is read only when unpackID is true.
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                this.ID = (ProtocolID)Unpacker.GetU32();
            }
            this.UnpackMembers(ref Unpacker);
            // The end position covers both nested records.
            this.UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// 解包
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.login_id = Unpacker.Get_int64();
            this.EndPointID = Unpacker.Get_uint64();
            // Both nested objects are replaced by the instances GetProtocolBase returns.
            this.checkAdd = Unpacker.GetProtocolBase<C2M_CheckAdd>(false);
            this.Name = Unpacker.Get_string();
            this.InviteID = Unpacker.Get_string();
            this.Level = Unpacker.Get_int32();
            this.Leader = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            // The time is read last, as Pack_datetime wrote it.
            this.LoginTime = Unpacker.Get_datetime();
        }

        /// <summary>
        /// ToString
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if(p != string.Empty)
            {
                p = "{" + p + "},";
            }
            // Hex text: login_id 255 gives "ff", and a negative value such as -1 gives
            // "ffffffffffffffff" because long.ToString("x") prints the two's complement.
            p += this.login_id.ToString("x") + ",";
            p += this.EndPointID.ToString("x") + ",";
            // The nested request's text is wrapped in braces so its own commas stay inside one
            // field of this line.
            p += "{" + this.checkAdd.ToString() + "},";
            p += this.Name + ",";
            p += this.InviteID + ",";
            // Level is also hex, so 1 gives "1" and 16 gives "10".
            p += this.Level.ToString("x") + ",";
            p += "{" + this.Leader.ToString() + "},";
            // The time pattern stops at seconds, so fractions of a second are not in the text
            // form.
            p += this.LoginTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            return p;
        }

        /// <summary>
        /// 解析
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            // Empty text leaves all eight fields unchanged.
            if(p == string.Empty)
                return true;
            if(p[0] == '{')
            {
                string subString = p.Substring(1);
                if(base.DefaultParse(ref subString))
                {
                    int index = subString.IndexOf("},");
                    if(index >= 0)
                    {
                        // p now starts at login_id.
                        p = subString.Substring(index + "},".Length);
                    }
                }
            }
            // login_id and EndPointID are read with the long and ulong parsers, matching their
            // types.
            if(!ParseLong(ref p,ref this.login_id))
            {
                return false;
            }
            if(!ParseULong(ref p,ref this.EndPointID))
            {
                return false;
            }
            // checkAdd is assigned through out, so it is replaced on return whatever the result.
            if(!ParseProtocol(ref p,out this.checkAdd))
            {
                return false;
            }
            if(!ParseString(ref p,ref this.Name))
            {
                return false;
            }
            if(!ParseString(ref p,ref this.InviteID))
            {
                return false;
            }
            // Level is read after the two strings, as in the text line.
            if(!ParseInt(ref p,ref this.Level))
            {
                return false;
            }
            if(!ParseProtocol(ref p,out this.Leader))
            {
                return false;
            }
            // LoginTime is read last.
            if(!ParseTime(ref p,ref this.LoginTime))
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// A2M: 同步好友验证 
    /// </summary>
    public class A2M_CheckAdd : ProtocolBase
    {
        /// <summary>
        /// login_id is packed first, right after the base members.
        /// </summary>
        public long login_id;
        /// <summary>
        /// Starts false; packed and printed near the end, after LoginTime.
        /// </summary>
        public bool IsAgree;
        /// <summary>
        /// Starts as an empty friend record, replaced by UnpackMembers or DefaultParse.
        /// </summary>
        public M2C_DB_FRIEND_DATA Friend = new M2C_DB_FRIEND_DATA();
        /// <summary>
        /// 是否成功
        /// </summary>
        public bool IsAdd;
        public string Name = string.Empty;
        public string InviteID = string.Empty;
        /// <summary>
        /// Level starts at 1.
        /// </summary>
        public int Level = 1;
        public DB_HERO_DATA Leader = new DB_HERO_DATA();
        /// <summary>
        /// Starts at DateTime.MinValue.
        /// </summary>
        public DateTime LoginTime =  DateTime.MinValue;
        public A2M_CheckAdd()
            : base()
        {
            // ID is set after base construction.
            this.ID = ProtocolID.A2M_CheckAdd;
        }

        /// <summary>
        /// 从字节数组直接构建
        /// </summary>
        /// <param name="UnpackData"></param>
        /// <returns></returns>
        public static A2M_CheckAdd Load(byte[] UnpackData)
        {
            // Fills a new instance from bytes.
            A2M_CheckAdd Package = new A2M_CheckAdd();
            Package.Unpack(UnpackData);
            return Package;
        }

        /// <summary>
        /// 从字符串直接构建
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static A2M_CheckAdd Load(string p)
        {
            // Fills a new instance from text.
            A2M_CheckAdd Package = new A2M_CheckAdd();
            Package.Parse(p);
            return Package;
        }

        /// <summary>
        /// 打包
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            // Builds Data from the optional header and members.
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {
                packer.PackU32((uint)ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// 打包
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int64(this.login_id);
            // The friend record comes second, after login_id, and is packed inline with the false
            // flag that GetProtocolBase also uses.
            packer.PackProtocolBase(this.Friend,false);
            packer.Pack_string(this.Name);
            packer.Pack_string(this.InviteID);
            packer.Pack_int32(this.Level);
            packer.PackProtocolBase(this.Leader,false);
            packer.Pack_datetime(this.LoginTime);
            // IsAgree and IsAdd are declared near the top but packed last, after LoginTime, so the
            // wire order differs from the field order.
            packer.Pack_boolean(this.IsAgree);
            packer.Pack_boolean(this.IsAdd);
        }

        /// <summary>
        /// 解包
        /// </summary>
        /// <param name="UnpackData"></param>
        public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
        {
            // The ID header is read only with unpackID true.
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                this.ID = (ProtocolID)Unpacker.GetU32();
            }
            this.UnpackMembers(ref Unpacker);
            // Saves the reader's position after the final flag.
            this.UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// 解包
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.login_id = Unpacker.Get_int64();
            // Friend and Leader are replaced by new instances from GetProtocolBase.
            this.Friend = Unpacker.GetProtocolBase<M2C_DB_FRIEND_DATA>(false);
            this.Name = Unpacker.Get_string();
            this.InviteID = Unpacker.Get_string();
            this.Level = Unpacker.Get_int32();
            this.Leader = Unpacker.GetProtocolBase<DB_HERO_DATA>(false);
            this.LoginTime = Unpacker.Get_datetime();
            this.IsAgree = Unpacker.Get_boolean();
            // The two flags are read last, in the order PackMembers wrote them.
            this.IsAdd = Unpacker.Get_boolean();
        }

        /// <summary>
        /// ToString
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if(p != string.Empty)
            {
                p = "{" + p + "},";
            }
            // login_id is hex, so 4096 gives "1000".
            p += this.login_id.ToString("x") + ",";
            // The friend record's text is wrapped in braces to keep its commas inside one field.
            p += "{" + this.Friend.ToString() + "},";
            p += this.Name + ",";
            p += this.InviteID + ",";
            p += this.Level.ToString("x") + ",";
            p += "{" + this.Leader.ToString() + "},";
            // Same seconds-precision time pattern as in M2A_CheckAdd.
            p += this.LoginTime.ToString("yyyy/MM/dd HH:mm:ss") + ",";
            p += this.IsAgree ? "1," : "0,";
            // The flags close the line as "1," or "0,", so IsAgree true and IsAdd false end it
            // with "1,0,".
            p += this.IsAdd ? "1," : "0,";
            return p;
        }

        /// <summary>
        /// 解析
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            // Empty text leaves every field unchanged.
            if(p == string.Empty)
                return true;
            if(p[0] == '{')
            {
                string subString = p.Substring(1);
                if(base.DefaultParse(ref subString))
                {
                    int index = subString.IndexOf("},");
                    if(index >= 0)
                    {
                        // p now starts at login_id.
                        p = subString.Substring(index + "},".Length);
                    }
                }
            }
            if(!ParseLong(ref p,ref this.login_id))
            {
                return false;
            }
            // Friend is assigned through out, replacing the default record.
            if(!ParseProtocol(ref p,out this.Friend))
            {
                return false;
            }
            if(!ParseString(ref p,ref this.Name))
            {
                return false;
            }
            if(!ParseString(ref p,ref this.InviteID))
            {
                return false;
            }
            if(!ParseInt(ref p,ref this.Level))
            {
                return false;
            }
            // Leader is assigned through out in the same way.
            if(!ParseProtocol(ref p,out this.Leader))
            {
                return false;
            }
            if(!ParseTime(ref p,ref this.LoginTime))
            {
                return false;
            }
            // The flags are read after LoginTime, matching DefaultToString.
            if(!ParseBool(ref p,ref this.IsAgree))
            {
                return false;
            }
            if(!ParseBool(ref p,ref this.IsAdd))
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// C2M: 获取好友 
    /// </summary>
    public class C2M_GetFriend : ProtocolBase
    {
        /// <summary>
        /// Has no fields of its own, so the message is only the optional ID header plus whatever
        /// the base members hold.
        /// </summary>
        public C2M_GetFriend()
            : base()
        {
            this.ID = ProtocolID.C2M_GetFriend;
        }

        /// <summary>
        /// 从字节数组直接构建
        /// </summary>
        /// <param name="UnpackData"></param>
        /// <returns></returns>
        public static C2M_GetFriend Load(byte[] UnpackData)
        {
            // Fills a new instance through the inherited Unpack.
            C2M_GetFriend Package = new C2M_GetFriend();
            Package.Unpack(UnpackData);
            return Package;
        }

        /// <summary>
        /// 从字符串直接构建
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static C2M_GetFriend Load(string p)
        {
            // Fills a new instance from text.
            C2M_GetFriend Package = new C2M_GetFriend();
            Package.Parse(p);
            return Package;
        }

        /// <summary>
        /// 打包
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            // With packID true the buffer starts with the ID and then holds only base members.
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {
                packer.PackU32((uint)ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// 打包
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            // Only base members are written.
            base.PackMembers(ref packer);
        }

        /// <summary>
        /// 解包
        /// </summary>
        /// <param name="UnpackData"></param>
        public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                // The ID is the one value read here beyond the base members.
                this.ID = (ProtocolID)Unpacker.GetU32();
            }
            this.UnpackMembers(ref Unpacker);
            this.UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// 解包
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            // Only base members are read.
            base.UnpackMembers(ref Unpacker);
        }

        /// <summary>
        /// ToString
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if(p != string.Empty)
            {
                p = "{" + p + "},";
            }
            // With empty base text the result is an empty string.
            return p;
        }

        /// <summary>
        /// 解析
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            // Empty text returns true.
            if(p == string.Empty)
                return true;
            if(p[0] == '{')
            {
                string subString = p.Substring(1);
                if(base.DefaultParse(ref subString))
                {
                    int index = subString.IndexOf("},");
                    if(index >= 0)
                    {
                        p = subString.Substring(index + "},".Length);
                    }
                }
            }
            // Returns true once the base section is handled, since there are no fields of its own
            // to check.
            return true;
        }
    }
    /// <summary>
    /// M2C: 获取好友 
    /// </summary>
    public class M2C_GetFriend : ProtocolBase
    {
        /// <summary>
        /// Starts as an empty array, not null, so a message with no friends still packs and prints.
        /// </summary>
        public M2C_DB_FRIEND_DATA[] FriendList = new M2C_DB_FRIEND_DATA[0];
        /// <summary>
        /// A 64-bit value packed after the list and printed in hex.
        /// </summary>
        public long lSystemTime;
        public M2C_GetFriend()
            : base()
        {
            // ID is set after base construction.
            this.ID = ProtocolID.M2C_GetFriend;
        }

        /// <summary>
        /// 从字节数组直接构建
        /// </summary>
        /// <param name="UnpackData"></param>
        /// <returns></returns>
        public static M2C_GetFriend Load(byte[] UnpackData)
        {
            // Fills a new instance, including the array, through the inherited Unpack.
            M2C_GetFriend Package = new M2C_GetFriend();
            Package.Unpack(UnpackData);
            return Package;
        }

        /// <summary>
        /// 从字符串直接构建
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static M2C_GetFriend Load(string p)
        {
            // Fills a new instance from text.
            M2C_GetFriend Package = new M2C_GetFriend();
            Package.Parse(p);
            return Package;
        }

        /// <summary>
        /// 打包
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            // Builds Data from the optional header, the list and lSystemTime.
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {
                packer.PackU32((uint)ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// 打包
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The list goes before lSystemTime, and GetArray_ProtocolBase in UnpackMembers reads
            // it back at the same point.
            packer.PackArray(this.FriendList);
            packer.Pack_int64(this.lSystemTime);
        }

        /// <summary>
        /// 解包
        /// </summary>
        /// <param name="UnpackData"></param>
        public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
        {
            // The ID header is read only when unpackID is true.
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                this.ID = (ProtocolID)Unpacker.GetU32();
            }
            this.UnpackMembers(ref Unpacker);
            // The end position covers every array element plus lSystemTime.
            this.UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// 解包
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Produces a new M2C_DB_FRIEND_DATA array, replacing the empty default.
            this.FriendList = Unpacker.GetArray_ProtocolBase<M2C_DB_FRIEND_DATA>();
            this.lSystemTime = Unpacker.Get_int64();
        }

        /// <summary>
        /// ToString
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if(p != string.Empty)
            {
                p = "{" + p + "},";
            }
            // ArrayToString builds the list's text, followed by a comma like any other field.
            p += ArrayToString(this.FriendList) + ",";
            // Hex text, so 255 gives "ff".
            p += this.lSystemTime.ToString("x") + ",";
            return p;
        }

        /// <summary>
        /// 解析
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            // Empty text leaves the list and time unchanged.
            if(p == string.Empty)
                return true;
            if(p[0] == '{')
            {
                string subString = p.Substring(1);
                if(base.DefaultParse(ref subString))
                {
                    int index = subString.IndexOf("},");
                    if(index >= 0)
                    {
                        // p now starts at the list's text.
                        p = subString.Substring(index + "},".Length);
                    }
                }
            }
            // ParseArray assigns FriendList through out, so the array is replaced on return even
            // when it reports failure.
            if(!ParseArray(ref p,out this.FriendList))
            {
                return false;
            }
            // lSystemTime is read after the list.
            if(!ParseLong(ref p,ref this.lSystemTime))
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// C2M: 精力赠送 
    /// </summary>
    public class C2M_SendEnergy : ProtocolBase
    {
        /// <summary>
        /// The sender ID is packed and printed before the receiver ID.
        /// </summary>
        public string pSenderID;
        public string pReciverID;
        public C2M_SendEnergy()
            : base()
        {
            // ID is set after base construction.
            this.ID = ProtocolID.C2M_SendEnergy;
        }

        /// <summary>
        /// 从字节数组直接构建
        /// </summary>
        /// <param name="UnpackData"></param>
        /// <returns></returns>
        public static C2M_SendEnergy Load(byte[] UnpackData)
        {
            // Fills a new instance from bytes.
            C2M_SendEnergy Package = new C2M_SendEnergy();
            Package.Unpack(UnpackData);
            return Package;
        }

        /// <summary>
        /// 从字符串直接构建
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static C2M_SendEnergy Load(string p)
        {
            // Fills a new instance from text.
            C2M_SendEnergy Package = new C2M_SendEnergy();
            Package.Parse(p);
            return Package;
        }

        /// <summary>
        /// 打包
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            // Builds Data from the optional header and the two IDs.
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {
                packer.PackU32((uint)ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// 打包
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_string(this.pSenderID);
            // Order is sender then receiver; UnpackMembers reads them back the same way.
            packer.Pack_string(this.pReciverID);
        }

        /// <summary>
        /// 解包
        /// </summary>
        /// <param name="UnpackData"></param>
        public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
        {
            // The ID header is read only with unpackID true.
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                this.ID = (ProtocolID)Unpacker.GetU32();
            }
            this.UnpackMembers(ref Unpacker);
            // Saves the position after both strings.
            this.UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// 解包
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            this.pSenderID = Unpacker.Get_string();
            // The receiver is read second, as packed.
            this.pReciverID = Unpacker.Get_string();
        }

        /// <summary>
        /// ToString
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if(p != string.Empty)
            {
                p = "{" + p + "},";
            }
            p += this.pSenderID + ",";
            // With no base text, sender s1 and receiver r1 give "s1,r1,".
            p += this.pReciverID + ",";
            return p;
        }

        /// <summary>
        /// 解析
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            // Empty text returns true with no change.
            if(p == string.Empty)
                return true;
            if(p[0] == '{')
            {
                string subString = p.Substring(1);
                if(base.DefaultParse(ref subString))
                {
                    int index = subString.IndexOf("},");
                    if(index >= 0)
                    {
                        // p now starts at pSenderID.
                        p = subString.Substring(index + "},".Length);
                    }
                }
            }
            if(!ParseString(ref p,ref this.pSenderID))
            {
                return false;
            }
            // pReciverID is read only after pSenderID parsed.
            if(!ParseString(ref p,ref this.pReciverID))
            {
                return false;
            }
            return true;
        }
    }
    /// <summary>
    /// M2C: 精力赠送 
    /// </summary>
    public class M2C_SendEnergy : ProtocolBase
    {
        /// <summary>
        /// Only the receiver's ID is returned, starting as an empty string.
        /// </summary>
        public string pReciverID =  string.Empty;
        public M2C_SendEnergy()
            : base()
        {
            // ID is set after base construction.
            this.ID = ProtocolID.M2C_SendEnergy;
        }

        /// <summary>
        /// 从字节数组直接构建
        /// </summary>
        /// <param name="UnpackData"></param>
        /// <returns></returns>
        public static M2C_SendEnergy Load(byte[] UnpackData)
        {
            // Fills a new instance from bytes.
            M2C_SendEnergy Package = new M2C_SendEnergy();
            Package.Unpack(UnpackData);
            return Package;
        }

        /// <summary>
        /// 从字符串直接构建
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static M2C_SendEnergy Load(string p)
        {
            // Fills a new instance from text.
            M2C_SendEnergy Package = new M2C_SendEnergy();
            Package.Parse(p);
            return Package;
        }

        /// <summary>
        /// 打包
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            // Builds Data from the optional header and the one string.
            BinaryPacker packer = new BinaryPacker();
            if(packID)
            {
                packer.PackU32((uint)ID);
            }
            this.PackMembers(ref packer);
            this.Data = packer.GetBuffer();
        }

        /// <summary>
        /// 打包
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            // The single string follows the base members.
            packer.Pack_string(this.pReciverID);
        }

        /// <summary>
        /// 解包
        /// </summary>
        /// <param name="UnpackData"></param>
        public override void DefaultUnpack(byte[] UnpackData,bool unpackID)
        {
            // The ID header is read only when unpackID is true.
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
            if(unpackID)
            {
                this.ID = (ProtocolID)Unpacker.GetU32();
            }
            this.UnpackMembers(ref Unpacker);
            // Saves the position after the single string.
            this.UnpackedIndex = Unpacker.Index;
        }

        /// <summary>
        /// 解包
        /// </summary>
        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            // Read at the same point PackMembers wrote it.
            this.pReciverID = Unpacker.Get_string();
        }

        /// <summary>
        /// ToString
        /// </summary>
        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if(p != string.Empty)
            {
                p = "{" + p + "},";
            }
            // With no base text and receiver r1 the line is "r1,".
            p += this.pReciverID + ",";
            return p;
        }

        /// <summary>
        /// 解析
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            // Empty text returns true and leaves pReciverID as it was.
            if(p == string.Empty)
                return true;
            if(p[0] == '{')
            {
                string subString = p.Substring(1);
                if(base.DefaultParse(ref subString))
                {
                    int index = subString.IndexOf("},");
                    if(index >= 0)
                    {
                        // p now starts at pReciverID.
                        p = subString.Substring(index + "},".Length);
                    }
                }
            }
            if(!ParseString(ref p,ref this.pReciverID))
            {
                return false;
            }
            // Reached only once the one field has parsed.
            return true;
        }
    }
}
