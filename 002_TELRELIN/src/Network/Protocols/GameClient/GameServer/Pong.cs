/*
 * Carries a single string, act, which starts as "pong" and is written after the base fields in
 * both the binary and the text form.
 */
namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class Pong : ProtocolBase
    {
        /// <summary>
        /// A received message overwrites this default with whatever string it carries.
        /// </summary>
        public string act = "pong";

        public Pong()
        {
            ID = ProtocolID.Pong;
        }

        /// <summary>
        /// Creates the message and fills it from bytes through the base Unpack; the text overload
        /// uses Parse.
        /// </summary>
        public static Pong Load(byte[] UnpackData)
        {
            Pong t = new Pong();
            t.Unpack(UnpackData);
            return t;
        }

        public static Pong Load(string p)
        {
            Pong t = new Pong();
            t.Parse(p);
            return t;
        }

        #region override functions

        public override void DefaultPack(bool packID)
        {
            // Writes the ID as a uint32 only when packID is set; Data receives the bytes.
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
            // The string follows the base fields as the only body field.
            base.PackMembers(ref packer);
            packer.Pack_string(act);
        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            // unpackID must match packing; UnpackedIndex ends after act.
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
            act = Unpacker.Get_string();
        }

        public override string DefaultToString()
        {
            // With empty base text and the default value the result is "pong,"; the string is
            // written as-is.
            string result = base.DefaultToString();
            if (result != string.Empty) result = "{" + result + "},";

            result += act + ",";
            return result;
        }

        public override bool DefaultParse(ref string p)
        {
            // An empty string succeeds and keeps the current act.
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

            // Reads act after any braced base part; failure returns false.
            if (!ParseString(ref p, ref act)) return false;
            return true;
        }

        #endregion
    }
}
