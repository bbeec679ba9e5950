/*
 * Wraps a batch of battle actions for the client: a string ID followed by an array of BAction
 * records, each of which packs its own full field list. It converts between binary and
 * comma-separated text like the other protocols, with the string first and then the array.
 */
using System;
using LitJson;
using TELRELIN.LitJson;

namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
	public class M2C_BattleAction : ProtocolBase
	{
        public string sUID = string.Empty;

        public BAction[] BActionS = new BAction[0];

        public M2C_BattleAction()
		{
			ID = ProtocolID.M2C_BattleAction;
		}

		public static M2C_BattleAction Load(byte[] UnpackData)
		{
			M2C_BattleAction p = new M2C_BattleAction();
			p.Unpack(UnpackData);
			return p;
		}
		
		public static M2C_BattleAction Load(string p)
		{
			M2C_BattleAction protocol = new M2C_BattleAction();
			protocol.Parse(p);
			return protocol;
		}
		
		public override void DefaultPack (bool packID)
		{
			BinaryPacker Packer = new BinaryPacker();
			if(packID)
			{
				Packer.PackU32((uint)ID);
			}
            PackMembers(ref Packer);
			Data= Packer.GetBuffer();
		}
		
		public  override void  PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			// The string goes first and the action array second. UnpackMembers and DefaultParse
			// rely on that order.
			packer.Pack_string(sUID);
			packer.PackArray(BActionS);
		}

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker= new BinaryUnpacker(UnpackData);
			if(unpackID)
			{
				ID = (ProtocolID)Unpacker.GetU32();
			}
			// Reading the array unpacks each BAction in turn, so any change to BAction's layout
			// changes this message's layout too.
			UnpackMembers(ref Unpacker);
			UnpackedIndex = Unpacker.Index;
		}
		
		public override void  UnpackMembers(ref BinaryUnpacker Unpacker)
		{
			base.UnpackMembers(ref Unpacker);
			sUID = Unpacker.Get_string();
			BActionS = Unpacker.GetArray_ProtocolBase<BAction>();
		}
		
		public override string DefaultToString()
		{
			string s = base.DefaultToString();
			if(s != string.Empty)
				s = '{'+s+"},";
			// sUID is written as is, with no escaping, so a comma or brace inside it would merge
			// with the separators around it.
			s += this.sUID+",";
			s += ArrayToString(BActionS)+",";
			return s;
		}
		
		public override bool DefaultParse (ref string p)
		{
			if(p==string.Empty)
				return true;
			// A brace-led base section is skipped only when base parsing succeeds and "}," is
			// found.
			if(p[0]=='{')
			{
				string sTemp1 = p.Substring(1);
				if(base.DefaultParse(ref sTemp1))
				{
					int index = sTemp1.IndexOf("},");
					if(index>=0)
					{
						p = sTemp1.Substring(index+2);
					}
				}
			}
			#region 字段解析
			if(!ParseString(ref p, ref this.sUID))
				return false;
			if(!ParseArray<BAction>(ref p, out this.BActionS))
				return false;
			return true;
			#endregion
		}
	}
}
