/*
 * Defines a message with three values in fixed wire order: uPoint as an unsigned 32-bit integer,
 * ItemUid as a 64-bit integer and bCostPoint as a boolean. Load fills a new instance from bytes or
 * text. The pack, unpack, to-string and parse codecs must keep that order in step.
 */
using SDK.Lib;
using System;
using TELRELIN.Network.Protocols.GameClient.Shared;
using LuaInterface;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 挑战霸王
    /// </summary>
    public class C2M_RaidBattle : ProtocolBase
    {
        public uint uPoint;//副本点
        public long ItemUid;
        public bool bCostPoint;//扣除副本点

        public C2M_RaidBattle()
        {
            ID = ProtocolID.C2M_RaidBattle;
        }

        public static C2M_RaidBattle Load(byte[] UnpackData)
        {
            C2M_RaidBattle __Protocol__ = new C2M_RaidBattle();

            __Protocol__.Unpack(UnpackData);

            return __Protocol__;
        }

        public static C2M_RaidBattle Load(string p)
        {
            C2M_RaidBattle __Protocol__ = new C2M_RaidBattle();

            __Protocol__.Parse(p);

            return __Protocol__;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker __packer__ = new BinaryPacker();

            // The optional ID comes before the fields, so DefaultUnpack on the reading side must
            // be told to expect it.
            if (packID)
                __packer__.PackU32((uint)ID);

            PackMembers(ref __packer__);

            Data = __packer__.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_uint32(uPoint);
            packer.Pack_int64(ItemUid);
            packer.Pack_boolean(bCostPoint);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker __Unpacker__ = new BinaryUnpacker(UnpackData);

            if (unpackID)
                ID = (ProtocolID)__Unpacker__.GetU32();

            UnpackMembers(ref __Unpacker__);

            UnpackedIndex = __Unpacker__.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);

            uPoint = Unpacker.Get_uint32();
            ItemUid = Unpacker.Get_int64();
            bCostPoint = Unpacker.Get_boolean();
        }

        public override string DefaultToString()
        {
            string text = base.DefaultToString();

            if (text != string.Empty)
                text = "{" + text + "}" + ",";

            text += uPoint.ToString("x") + ",";
            text += ItemUid.ToString("x") + ",";
            // Text example: uPoint 16, ItemUid 10 and bCostPoint true give "10,a,1,"; a non-empty
            // base part goes first, in braces.
            text += (bCostPoint == true ? "1" : "0") + ",";

            return text;
        }

        /// <summary>
        /// Empty text returns true with the fields left as they were. A failed read returns false
        /// at once, so uPoint may already be set when ItemUid fails.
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

            if (!ParseUInt(ref p, ref uPoint)) return false;
            if (!ParseLong(ref p, ref ItemUid)) return false;
            if (!ParseBool(ref p, ref bCostPoint)) return false;

            return true;
        }
    }
}
