/*
 * Carries the server's map login reply as two flags, success and first login, packed after the
 * base fields in that order.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class M2C_MapLogin : ProtocolBase
    {
        /// <summary>
        /// Both flags have no initializer and start false.
        /// </summary>
        public bool is_succeeded;
        public bool bFirstLogin;

        public M2C_MapLogin()
        {
            ID = ProtocolID.M2C_MapLogin;
        }

        public static M2C_MapLogin Load(byte[] UnpackData)
        {
            M2C_MapLogin t = new M2C_MapLogin();
            t.Unpack(UnpackData);
            return t;
        }

        public static M2C_MapLogin Load(string p)
        {
            M2C_MapLogin t = new M2C_MapLogin();
            t.Parse(p);
            return t;
        }

        #region override functions

        public override void DefaultPack(bool packID)
        {
            // Writes the ID as a uint32 only when packID is set, then the two flags.
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((uint)ID);
            }

            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            // The two booleans follow the base fields; UnpackMembers reads them back in the same
            // order.
            base.PackMembers(ref packer);
            packer.Pack_boolean(is_succeeded);
            packer.Pack_boolean(bFirstLogin);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            // unpackID must match the packing choice; UnpackedIndex ends after bFirstLogin.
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
            is_succeeded = Unpacker.Get_boolean();
            bFirstLogin = Unpacker.Get_boolean();
        }

        public override string DefaultToString()
        {
            // A successful first login with empty base text gives "1,1,"; success alone gives
            // "1,0,".
            string result = base.DefaultToString();
            if (result != string.Empty) result = "{" + result + "},";

			result += is_succeeded ? "1," : "0,";
            result += bFirstLogin ? "1," : "0,";
            return result;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string returns true, leaving both flags as they were.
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

			// Flags are read in written order; if the second fails, the first keeps its new value.
			if (!ParseBool(ref p, ref is_succeeded)) return false;
            if (!ParseBool(ref p, ref bFirstLogin)) return false;

            return true;
        }

        #endregion
    }
}
