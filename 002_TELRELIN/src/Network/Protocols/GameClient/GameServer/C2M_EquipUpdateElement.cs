/*
 * Defines two small messages, each of which can be packed to bytes, unpacked, written as text and
 * parsed back. The first packs an equipment ID as a 64-bit value followed by the integer nType.
 * The second packs a nested equipment record followed by the 32-bit integer oldElementAtk. Each
 * class builds itself from bytes or text through its Load overloads and keeps one field order
 * across its pack, unpack, to-string and parse codecs.
 */
using SDK.Lib;
using System;
using TELRELIN.Network.Protocols.GameClient.Shared;
using LuaInterface;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// Wire order is lEquipID as a 64-bit value, then nType as a 32-bit value, in bytes and in text
    /// alike.
    /// </summary>
    public class C2M_EquipUpdateElement : ProtocolBase 
    {
        public long lEquipID;
        public int nType;

        public C2M_EquipUpdateElement()
        {
            ID = ProtocolID.C2M_EquipUpdateElement;
        }

        public static C2M_EquipUpdateElement Load (byte[] UnpackData)
        {
            C2M_EquipUpdateElement __Protocol__ = new C2M_EquipUpdateElement ();

            __Protocol__.Unpack(UnpackData);

            return __Protocol__;
        }
        
        public static C2M_EquipUpdateElement Load (string p)
        {
            C2M_EquipUpdateElement __Protocol__ = new C2M_EquipUpdateElement ();

            __Protocol__.Parse(p);

            return __Protocol__;
        }

        /// <summary>
        /// When packID is true, an ID is written as an unsigned 32-bit value before the fields; the
        /// matching DefaultUnpack must be given the same flag.
        /// </summary>
        public override void DefaultPack(bool packID)
        {
            BinaryPacker __packer__ = new BinaryPacker ();

            if (packID)
                __packer__.PackU32 ((uint)ID);

            PackMembers(ref __packer__);

            Data = __packer__.GetBuffer ();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers (ref packer);

            packer.Pack_int64(lEquipID);
            packer.Pack_int32(nType);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker __Unpacker__ = new BinaryUnpacker (UnpackData);
           
            if (unpackID)
                ID = (ProtocolID)__Unpacker__.GetU32 ();

            UnpackMembers(ref __Unpacker__);

            // Records where reading stopped, after nType.
            UnpackedIndex = __Unpacker__.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers (ref Unpacker);

            lEquipID = Unpacker.Get_int64();
            nType = Unpacker.Get_int32();
        }

        /// <summary>
        /// lEquipID 255 and nType 2 with an empty base part give "ff,2,"; a non-empty base part is
        /// put first, in braces.
        /// </summary>
        public override string DefaultToString()
        {
            string text = base.DefaultToString();

            if (text != string.Empty)
                text = "{" + text + "}" + ",";

            text += lEquipID.ToString("x") + ",";
            text += nType.ToString("x") + ",";

            return text;
        }

        /// <summary>
        /// Empty text succeeds with both fields untouched. A leading brace is treated as a base
        /// part and is skipped up to the next "}," only if the base parse succeeds. If ParseInt
        /// fails, lEquipID has already been replaced.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string sbod = p.Substring(1);

                if (base.DefaultParse(ref sbod))
                {
                    int nSplit = sbod.IndexOf("},");

                    if (nSplit >= 0)
                    {
                        p = sbod.Substring(nSplit + 2);
                    }
                }
            }

            if(!ParseLong(ref p,ref lEquipID)) return false;
            if(!ParseInt(ref p,ref nType)) return false;

            return true;
        }
    }

    public class M2C_EquipUpdateElement : ProtocolBase 
    {
        /// <summary>
        /// Starts as a fresh record so a message built in code can be packed or printed before
        /// equipData is assigned; unpacking and parsing replace it.
        /// </summary>
        public DB_EQUIP_DATA equipData = new DB_EQUIP_DATA();
        public int oldElementAtk;

        public M2C_EquipUpdateElement()
        {
            ID = ProtocolID.M2C_EquipUpdateElement;
        }

        public static M2C_EquipUpdateElement Load (byte[] UnpackData)
        {
            M2C_EquipUpdateElement __Protocol__ = new M2C_EquipUpdateElement ();

            __Protocol__.Unpack(UnpackData);

            return __Protocol__;
        }
        
        public static M2C_EquipUpdateElement Load (string p)
        {
            M2C_EquipUpdateElement __Protocol__ = new M2C_EquipUpdateElement ();

            __Protocol__.Parse(p);

            return __Protocol__;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker __packer__ = new BinaryPacker ();

            if (packID)
                __packer__.PackU32 ((uint)ID);

            PackMembers(ref __packer__);

            Data = __packer__.GetBuffer ();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers (ref packer);

            // The record is packed with the false flag, the same one GetProtocolBase uses when
            // reading it back.
            packer.PackProtocolBase((ProtocolBase)equipData,false);
            packer.Pack_int32(oldElementAtk);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker __Unpacker__ = new BinaryUnpacker (UnpackData);
           
            if (unpackID)
                ID = (ProtocolID)__Unpacker__.GetU32 ();

            UnpackMembers(ref __Unpacker__);

            UnpackedIndex = __Unpacker__.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers (ref Unpacker);

            equipData = Unpacker.GetProtocolBase<DB_EQUIP_DATA>(false);
            oldElementAtk = Unpacker.Get_int32();
        }

        public override string DefaultToString()
        {
            string text = base.DefaultToString();

            if (text != string.Empty)
                text = "{" + text + "}" + ",";

            // The record is braced so its own comma-separated values stay grouped when the text is
            // parsed back.
            text += "{" + equipData.ToString() + "}" + ",";
            text += oldElementAtk.ToString("x") + ",";

            return text;
        }

        /// <summary>
        /// ParseProtocol uses out, so equipData becomes a new object; the integer after it is read
        /// only if the record parsed.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty)
                return true;

            if (p[0] == '{')
            {
                string sbod = p.Substring(1);

                if (base.DefaultParse(ref sbod))
                {
                    int nSplit = sbod.IndexOf("},");

                    if (nSplit >= 0)
                    {
                        p = sbod.Substring(nSplit + 2);
                    }
                }
            }

            if(!ParseProtocol<DB_EQUIP_DATA>(ref p,out equipData)) return false;
            if(!ParseInt(ref p,ref oldElementAtk)) return false;

            return true;
        }
    }
}
