/*
 * Sends a chat line from the client: a channel byte, the sender name, the message text, an
 * expression flag and an expression id. The wire order is cType, pRCName, pMessage, bExpression,
 * uExpressionXID, which differs from the order the fields are declared in. PackMembers,
 * UnpackMembers, DefaultToString and DefaultParse all follow the wire order. Packing can prefix
 * the ID and stores the result in Data, while unpacking reads the same layout and records the stop
 * position.
 */
using System;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    /// <summary>   聊天发送. </summary>
    public class C2M_SendChat : ProtocolBase
    {
        public byte cType;              // 0世界 1工会 2私聊
        public bool bExpression;            //是否是表情
        public uint uExpressionXID;         //表情id
        /// <summary>
        /// Both strings start as string.Empty, so packing an untouched message does not hand a null
        /// to Pack_string.
        /// </summary>
        public string pRCName = string.Empty;           //名字
        public string pMessage = string.Empty;          //聊天内容

    public C2M_SendChat()
		{
			ID = ProtocolID.C2M_SendChat;
		}

		public static C2M_SendChat Load(byte[] UnpackData)
		{
			var _p = new C2M_SendChat();
			_p.Unpack(UnpackData);
			return _p;
		}
        
		public static C2M_SendChat Load(string p)
		{
			var _p = new C2M_SendChat();
			_p.Parse(p);
			return _p;
		}

		public override void DefaultPack(bool packID)
		{
			var Packer = new BinaryPacker();

			if (packID)
			{
				Packer.PackU32((UInt32)ID);
			}
			
			PackMembers(ref Packer);
			Data = Packer.GetBuffer();
          }

		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// Any change to this sequence must be copied to UnpackMembers, DefaultToString and
			// DefaultParse, since each of them reads or writes the fields by position.
			packer.Pack_byte(cType); packer.Pack_string(pRCName);packer.Pack_string(pMessage);packer.Pack_boolean(bExpression);packer.Pack_uint32(uExpressionXID);
		}

		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			var Unpacker = new BinaryUnpacker(UnpackData);

			if (unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}

			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}

		public override void UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			cType = Unpacker.Get_byte(); pRCName = Unpacker.Get_string();pMessage = Unpacker.Get_string();bExpression = Unpacker.Get_boolean();uExpressionXID = Unpacker.Get_uint32();
		}

		public override string DefaultToString()
		{
			var p = base.DefaultToString();
			if (p != string.Empty)
				p = "{" + p + "},";

			p = p + cType.ToString("x") + ",";

			// Names and messages are written as they are, with no escaping, and the comma after
			// each is the only separator.
			p = p + pRCName + ",";

			p = p + pMessage + ",";

			// bool bExpression
			p = p + (bExpression ? "1" : "0") + ",";
			// uExpressionXID prints as unsigned hex; for example, 300 becomes "12c,".
			p = p + uExpressionXID.ToString("x") + ",";
			return p;
		}
        
		public override bool DefaultParse(ref string p)
		{
			if (p == string.Empty)
				return true;

			if (p[0] == '{')
			{
				var pp = p.Substring(1);
				if (base.DefaultParse(ref pp))
				{
					var index = pp.IndexOf("},");
					if (index >= 0)
						p = pp.Substring(index + 2);
				}
			}

			// A failure at any field returns false at once; fields before it keep their parsed
			// values and fields after it keep their old ones.
			if (!ParseByte(ref p, ref cType)) return false;
			if (!ParseString(ref p, ref pRCName)) return false;
			if (!ParseString(ref p, ref pMessage)) return false;
			if (!ParseBool(ref p, ref bExpression)) return false;
			if (!ParseUInt(ref p, ref uExpressionXID)) return false;
			return true;
		}
    }
}
