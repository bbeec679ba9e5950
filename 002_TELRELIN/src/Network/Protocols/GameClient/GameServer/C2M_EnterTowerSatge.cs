/*
 * Extends the create-battle request with one more integer, nParty, written after every inherited
 * field in both the binary and the text form.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>
    /// 副本 进入关卡
    /// </summary>
    public class C2M_EnterTowerSatge : C2M_CreateBattle
    {
        public int nParty = 0;

        /// <summary>
        /// The base constructor runs first and sets the create-battle ID; this one then replaces
        /// it.
        /// </summary>
        public C2M_EnterTowerSatge()
        {
            ID = ProtocolID.C2M_EnterTowerSatge;
        }

        /// <summary>
        /// new hides the base Load so this call returns the derived type.
        /// </summary>
        public static new C2M_EnterTowerSatge Load(byte[] UnpackData)
        {
            C2M_EnterTowerSatge t = new C2M_EnterTowerSatge();
            t.Unpack(UnpackData);
            return t;
        }

        public static new C2M_EnterTowerSatge Load(string p)
        {
            C2M_EnterTowerSatge t = new C2M_EnterTowerSatge();
            t.Parse(p);
            return t;
        }

        #region override functions

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }

            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        /// <summary>
        /// Because the base call writes all create-battle fields first, nParty is always the last
        /// four bytes of the body.
        /// </summary>
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            packer.Pack_int32(nParty);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker unpacker = new BinaryUnpacker(UnpackData);
            if (unpackID)
            {
                ID = (ProtocolID)unpacker.GetU32();
            }

            UnpackMembers(ref unpacker);
            UnpackedIndex = unpacker.Index;
        }

        public override void UnpackMembers(ref BinaryUnpacker Unpacker)
        {
            base.UnpackMembers(ref Unpacker);
            nParty = Unpacker.Get_int32();
        }

        /// <summary>
        /// C2M_CreateBattle always writes its fields, so the base text is never empty and the
        /// output is always "{create-battle fields},nParty,".
        /// </summary>
        public override string DefaultToString()
        {
            string result = base.DefaultToString();
            if (result != string.Empty) result = "{" + result + "},";

            result += nParty.ToString("x") + ",";
            return result;
        }

        /// <summary>
        /// Trace: for "{2,ff,...,0,},a," the create-battle parse reads the inner fields and leaves
        /// t at "},a,"; IndexOf finds 0, p becomes "a," and nParty becomes 10.
        /// </summary>
        public override bool DefaultParse(ref string p)
        {
            if (p == string.Empty) return true; 		//success

            if (p[0] == '{')
            {
                string t = p.Substring(1);
                ;
                if (base.DefaultParse(ref t))
                {
                    int i = t.IndexOf("},");
                    if (i >= 0) p = t.Substring(i + 2);
                }
            }

            if (!ParseInt(ref p, ref nParty)) return false;
            return true;
        }

        #endregion
    }
}
