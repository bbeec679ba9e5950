/*
 * Sends the client's map login: a numeric login ID, three strings and a change-map flag, after the
 * base fields. PackMembers and UnpackMembers keep the fields in one fixed order, and
 * DefaultToString and DefaultParse use the same order for the text form.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class C2M_MapLogin : ProtocolBase
    {
        /// <summary>
        /// 64-bit; written first after the base fields and shown as hex in text.
        /// </summary>
        public long login_id = 0;
        /// <summary>
        /// The three strings start as string.Empty rather than null, so a fresh message packs
        /// without any of them being assigned.
        /// </summary>
        public string account = string.Empty;
        public string invite_id = string.Empty;
        public string verify = string.Empty;
        /// <summary>
        /// No initializer, so it is false until set.
        /// </summary>
        public bool bIsChangeMap;

        public C2M_MapLogin()
        {
            ID = ProtocolID.C2M_MapLogin;
        }

        public static C2M_MapLogin Load(byte[] UnpackData)
        {
            C2M_MapLogin t = new C2M_MapLogin();
            t.Unpack(UnpackData);
            return t;
        }

        public static C2M_MapLogin Load(string p)
        {
            C2M_MapLogin t = new C2M_MapLogin();
            t.Parse(p);
            return t;
        }

        #region override functions

        public override void DefaultPack(bool packID)
        {
            // The ID is written as a uint32 only when packID is set; Data receives the finished
            // bytes.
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
            // Order is login_id, account, invite_id, verify, then the flag; UnpackMembers reads
            // them back in that order.
            base.PackMembers(ref packer);
            packer.Pack_int64(login_id);
            packer.Pack_string(account);
            packer.Pack_string(invite_id);
            packer.Pack_string(verify);
            packer.Pack_boolean(bIsChangeMap);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            // unpackID must match the packing side; UnpackedIndex keeps the position after
            // bIsChangeMap.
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
            login_id = Unpacker.Get_int64();
            account = Unpacker.Get_string();
            invite_id = Unpacker.Get_string();
            verify = Unpacker.Get_string();
            bIsChangeMap = Unpacker.Get_boolean();
        }

        public override string DefaultToString()
        {
            // Strings go in as-is, each followed by a comma, so login_id 16 with account "a",
            // empty invite_id and verify, and a false flag gives "10,a,,,0,".
            string result = base.DefaultToString();
            if (result != string.Empty) result = "{" + result + "},";

            result += login_id.ToString("x") + ",";
            result += account + ",";
            result += invite_id + ",";
            result += verify + ",";
			result += bIsChangeMap ? "1," : "0,";
            return result;
        }

        public override bool DefaultParse(ref string p)
        {
            // Empty input succeeds without changing any field.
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

            // Stops at the first field that fails; earlier fields keep what they read.
            if (!ParseLong(ref p, ref login_id)) return false;
            if (!ParseString(ref p, ref account)) return false;
            if (!ParseString(ref p, ref invite_id)) return false;
            if (!ParseString(ref p, ref verify)) return false;
			if (!ParseBool(ref p, ref bIsChangeMap)) return false;

            return true;
        }

        #endregion
    }
}
