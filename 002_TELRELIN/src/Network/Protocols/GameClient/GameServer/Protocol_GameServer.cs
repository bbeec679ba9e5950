using System;
#if GAMECLIENT
using Ionic.Zlib;
#endif

namespace TELRELIN.Network.Protocols.GameClient.GameServer {
	#region A2M
	public class A2M_UpdatePoint : ProtocolBase
	{
		public long	lLoginID;		// 用户ＩＤ
		public Int32	iPoint;		// 点券数
		public Int32	iTotalPoint;		// 充值点券数
		public Int32	iFreePoint;		// 赠送点券数
		public Int32	iTotalFreePoint;		// 累计赠送点券数
		
		public A2M_UpdatePoint()
		{
			ID = ProtocolID.A2M_UpdatePoint;
		}
		
		public static A2M_UpdatePoint Load(byte[] UnpackData)
		{
			A2M_UpdatePoint protocol = new A2M_UpdatePoint();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		
		public static A2M_UpdatePoint Load(string p)
		{
			A2M_UpdatePoint protocol = new A2M_UpdatePoint();
			protocol.Parse(p);
			return protocol;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((UInt32)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			
			packer.Pack_int64( lLoginID );
			packer.Pack_int32( iPoint );
			packer.Pack_int32( iTotalPoint );
			packer.Pack_int32( iFreePoint );
			packer.Pack_int32( iTotalFreePoint );
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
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
			
			lLoginID = Unpacker.Get_int64();
			iPoint = Unpacker.Get_int32();
			iTotalPoint = Unpacker.Get_int32();
			iFreePoint = Unpacker.Get_int32();
			iTotalFreePoint = Unpacker.Get_int32();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != System.String.Empty)
			{
				p = "{" + p + "},";
			}
			
			p += lLoginID.ToString("x") + ",";
			p += iPoint.ToString("x") + ",";
			p += iTotalPoint.ToString("x") + ",";
			p += iFreePoint.ToString("x") + ",";
			p += iTotalFreePoint.ToString("x") + ",";
			return p;
		}
		
		public override bool DefaultParse(ref string p) 
		{
			if (p == System.String.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				string s = p.Substring(1);
				if (base.DefaultParse(ref s))
				{
					int i = s.IndexOf("},");
					if (i >= 0)
					{
						p = s.Substring(i + 2);
					}
				}
			}
			
			if (!ParseLong( ref p, ref lLoginID )) return false;
			if (!ParseInt( ref p, ref iPoint )) return false;
			if (!ParseInt( ref p, ref iTotalPoint )) return false;
			if (!ParseInt( ref p, ref iFreePoint )) return false;
			if (!ParseInt( ref p, ref iTotalFreePoint )) return false;
			return true;
		}

			
	}
	
	public class C2M_RequestPoint : ProtocolBase
	{
		public long	lLoginID;		// lLoginID
		
		public C2M_RequestPoint()
		{
			ID = ProtocolID.C2M_RequestPoint;
		}
		
		public static C2M_RequestPoint Load(byte[] UnpackData)
		{
			C2M_RequestPoint protocol = new C2M_RequestPoint();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		
		public static C2M_RequestPoint Load(string p)
		{
			C2M_RequestPoint protocol = new C2M_RequestPoint();
			protocol.Parse(p);
			return protocol;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((UInt32)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			
			packer.Pack_int64( lLoginID );
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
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
			
			lLoginID = Unpacker.Get_int64();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != System.String.Empty)
			{
				p = "{" + p + "},";
			}
			
			p += lLoginID.ToString("x") + ",";
			return p;
		}
		
		public override bool DefaultParse(ref string p) 
		{
			if (p == System.String.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				string s = p.Substring(1);
				if (base.DefaultParse(ref s))
				{
					int i = s.IndexOf("},");
					if (i >= 0)
					{
						p = s.Substring(i + 2);
					}
				}
			}
			
			if (!ParseLong( ref p, ref lLoginID )) return false;
			return true;
		}

			
	}
	
	
	#endregion
	
	#region M2A
	public class M2A_Login : ProtocolBase
	{
		public byte		cSvrID;		// 服务器ID
		public string	pIP;		// 服务器IP
		public ushort 	wPort;		// 服务器端口
		public byte		cSubset;		// 服务器分组
		
		public M2A_Login()
		{
			ID = ProtocolID.M2A_Login;
		}
		
		public static M2A_Login Load(byte[] UnpackData)
		{
			M2A_Login protocol = new M2A_Login();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		
		public static M2A_Login Load(string p)
		{
			M2A_Login protocol = new M2A_Login();
			protocol.Parse(p);
			return protocol;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((UInt32)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			
			packer.Pack_byte( cSvrID );
			packer.Pack_string( pIP );
			packer.Pack_uint16( wPort );
			packer.Pack_byte( cSubset );
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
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
			
			cSvrID = Unpacker.Get_byte();
			pIP = Unpacker.Get_string();
			wPort = Unpacker.Get_uint16();
			cSubset = Unpacker.Get_byte();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != System.String.Empty)
			{
				p = "{" + p + "},";
			}
			
			p += cSvrID.ToString("x") + ",";
			p += pIP + ",";
			p += wPort.ToString("x") + ",";
			p += cSubset.ToString("x") + ",";
			return p;
		}
		
		public override bool DefaultParse(ref string p) 
		{
			if (p == System.String.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				string s = p.Substring(1);
				if (base.DefaultParse(ref s))
				{
					int i = s.IndexOf("},");
					if (i >= 0)
					{
						p = s.Substring(i + 2);
					}
				}
			}
			
			if (!ParseByte( ref p, ref cSvrID )) return false;
			if (!ParseString( ref p, ref pIP )) return false;
			if (!ParseUShort( ref p, ref wPort )) return false;
			if (!ParseByte( ref p, ref cSubset )) return false;
			return true;
		}

			
	}
	#endregion
	
	#region A2M
	public class A2M_Login : ProtocolBase
	{
		public bool		bAck;		// 是否接收成功
		public byte	    cServer;		// 服务器ＩＤ
		
		public A2M_Login()
		{
			ID = ProtocolID.A2M_Login;
		}
		
		public static A2M_Login Load(byte[] UnpackData)
		{
			A2M_Login protocol = new A2M_Login();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		
		public static A2M_Login Load(string p)
		{
			A2M_Login protocol = new A2M_Login();
			protocol.Parse(p);
			return protocol;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((UInt32)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			
			packer.Pack_boolean( bAck );
			packer.Pack_byte( cServer );
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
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
			
			bAck = Unpacker.Get_boolean();
			cServer = Unpacker.Get_byte();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != System.String.Empty)
			{
				p = "{" + p + "},";
			}
			
			p += bAck ? "1," : "0,";
			p += cServer.ToString("x") + ",";
			return p;
		}
		
		public override bool DefaultParse(ref string p) 
		{
			if (p == System.String.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				string s = p.Substring(1);
				if (base.DefaultParse(ref s))
				{
					int i = s.IndexOf("},");
					if (i >= 0)
					{
						p = s.Substring(i + 2);
					}
				}
			}
			
			if (!ParseBool( ref p, ref bAck )) return false;
			if (!ParseByte( ref p, ref cServer )) return false;
			return true;
		}

			
	}
	
	public class A2M_DisconnectClient : ProtocolToClient
	{
		public UInt64 EndPointID;		// EndPointID
		
		public A2M_DisconnectClient()
		{
			ID = ProtocolID.A2M_DisconnectClient;
		}
		
		public static A2M_DisconnectClient Load(byte[] UnpackData)
		{
			A2M_DisconnectClient protocol = new A2M_DisconnectClient();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		
		public static A2M_DisconnectClient Load(string p)
		{
			A2M_DisconnectClient protocol = new A2M_DisconnectClient();
			protocol.Parse(p);
			return protocol;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((UInt32)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			
			packer.Pack_uint64( EndPointID );
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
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
			
			EndPointID = Unpacker.Get_uint64();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != System.String.Empty)
			{
				p = "{" + p + "},";
			}
			
			p += EndPointID.ToString("x") + ",";
			return p;
		}
		
		public override bool DefaultParse(ref string p) 
		{
			if (p == System.String.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				string s = p.Substring(1);
				if (base.DefaultParse(ref s))
				{
					int i = s.IndexOf("},");
					if (i >= 0)
					{
						p = s.Substring(i + 2);
					}
				}
			}
			
			if (!ParseULong( ref p, ref EndPointID )) return false;
			return true;
		}

			
	}
	
	public class A2M_Note : ProtocolToClient
	{
		public uint		uNoteID;		// 提示ID 对应表为C_Hints
		public string[]		Params;		// 参数
		
		public A2M_Note()
		{
			ID = ProtocolID.A2M_Note;
		}
		
		public static A2M_Note Load(byte[] UnpackData)
		{
			A2M_Note protocol = new A2M_Note();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		
		public static A2M_Note Load(string p)
		{
			A2M_Note protocol = new A2M_Note();
			protocol.Parse(p);
			return protocol;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((UInt32)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			
			packer.Pack_uint32( uNoteID );
			packer.PackArray( Params );
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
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
			
			uNoteID = Unpacker.Get_uint32();
			Params = Unpacker.GetArray_string();
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != System.String.Empty)
			{
				p = "{" + p + "},";
			}
			
			p += uNoteID.ToString("x") + ",";
			p += ArrayToString(Params) + ",";
			return p;
		}
		
		public override bool DefaultParse(ref string p) 
		{
			if (p == System.String.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				string s = p.Substring(1);
				if (base.DefaultParse(ref s))
				{
					int i = s.IndexOf("},");
					if (i >= 0)
					{
						p = s.Substring(i + 2);
					}
				}
			}
			
			if (!ParseUInt( ref p, ref uNoteID )) return false;
			if (!ParseArray( ref p, out Params )) return false;
			return true;
		}

			
	}
	
	public class A2M_ReloadGovernment : ProtocolBase
	{
		
		public A2M_ReloadGovernment()
		{
			ID = ProtocolID.A2M_ReloadGovernment;
		}
		
		public static A2M_ReloadGovernment Load(byte[] UnpackData)
		{
			A2M_ReloadGovernment protocol = new A2M_ReloadGovernment();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		
		public static A2M_ReloadGovernment Load(string p)
		{
			A2M_ReloadGovernment protocol = new A2M_ReloadGovernment();
			protocol.Parse(p);
			return protocol;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((UInt32)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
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
			
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != System.String.Empty)
			{
				p = "{" + p + "},";
			}
			
			return p;
		}
		
		public override bool DefaultParse(ref string p) 
		{
			if (p == System.String.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				string s = p.Substring(1);
				if (base.DefaultParse(ref s))
				{
					int i = s.IndexOf("},");
					if (i >= 0)
					{
						p = s.Substring(i + 2);
					}
				}
			}
			
			return true;
		}

			
	}
	
	public class A2M_ReloadActivity : ProtocolBase
	{
		
		public A2M_ReloadActivity()
		{
			ID = ProtocolID.A2M_ReloadActivity;
		}
		
		public static A2M_ReloadActivity Load(byte[] UnpackData)
		{
			A2M_ReloadActivity protocol = new A2M_ReloadActivity();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		
		public static A2M_ReloadActivity Load(string p)
		{
			A2M_ReloadActivity protocol = new A2M_ReloadActivity();
			protocol.Parse(p);
			return protocol;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((UInt32)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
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
			
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != System.String.Empty)
			{
				p = "{" + p + "},";
			}
			
			return p;
		}
		
		public override bool DefaultParse(ref string p) 
		{
			if (p == System.String.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				string s = p.Substring(1);
				if (base.DefaultParse(ref s))
				{
					int i = s.IndexOf("},");
					if (i >= 0)
					{
						p = s.Substring(i + 2);
					}
				}
			}
			
			return true;
		}

			
	}
	
	public class A2M_ReloadActivityAndGovernment : ProtocolBase
	{
		
		public A2M_ReloadActivityAndGovernment()
		{
			ID = ProtocolID.A2M_ReloadActivityAndGovernment;
		}
		
		public static A2M_ReloadActivityAndGovernment Load(byte[] UnpackData)
		{
			A2M_ReloadActivityAndGovernment protocol = new A2M_ReloadActivityAndGovernment();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		
		public static A2M_ReloadActivityAndGovernment Load(string p)
		{
			A2M_ReloadActivityAndGovernment protocol = new A2M_ReloadActivityAndGovernment();
			protocol.Parse(p);
			return protocol;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((UInt32)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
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
			
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != System.String.Empty)
			{
				p = "{" + p + "},";
			}
			
			return p;
		}
		
		public override bool DefaultParse(ref string p) 
		{
			if (p == System.String.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				string s = p.Substring(1);
				if (base.DefaultParse(ref s))
				{
					int i = s.IndexOf("},");
					if (i >= 0)
					{
						p = s.Substring(i + 2);
					}
				}
			}
			
			return true;
		}

			
	}
	
	public class A2M_ReloadSetting : ProtocolBase
	{
		
		public A2M_ReloadSetting()
		{
			ID = ProtocolID.A2M_ReloadSetting;
		}
		
		public static A2M_ReloadSetting Load(byte[] UnpackData)
		{
			A2M_ReloadSetting protocol = new A2M_ReloadSetting();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		
		public static A2M_ReloadSetting Load(string p)
		{
			A2M_ReloadSetting protocol = new A2M_ReloadSetting();
			protocol.Parse(p);
			return protocol;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((UInt32)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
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
			
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != System.String.Empty)
			{
				p = "{" + p + "},";
			}
			
			return p;
		}
		
		public override bool DefaultParse(ref string p) 
		{
			if (p == System.String.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				string s = p.Substring(1);
				if (base.DefaultParse(ref s))
				{
					int i = s.IndexOf("},");
					if (i >= 0)
					{
						p = s.Substring(i + 2);
					}
				}
			}
			
			return true;
		}

			
	}
	
	public class A2M_ReloadShop : ProtocolBase
	{
		
		public A2M_ReloadShop()
		{
			ID = ProtocolID.A2M_ReloadShop;
		}
		
		public static A2M_ReloadShop Load(byte[] UnpackData)
		{
			A2M_ReloadShop protocol = new A2M_ReloadShop();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		
		public static A2M_ReloadShop Load(string p)
		{
			A2M_ReloadShop protocol = new A2M_ReloadShop();
			protocol.Parse(p);
			return protocol;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((UInt32)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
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
			
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != System.String.Empty)
			{
				p = "{" + p + "},";
			}
			
			return p;
		}
		
		public override bool DefaultParse(ref string p) 
		{
			if (p == System.String.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				string s = p.Substring(1);
				if (base.DefaultParse(ref s))
				{
					int i = s.IndexOf("},");
					if (i >= 0)
					{
						p = s.Substring(i + 2);
					}
				}
			}
			
			return true;
		}

			
	}
	
	public class A2M_ReloadServerValue : ProtocolBase
	{
		
		public A2M_ReloadServerValue()
		{
			ID = ProtocolID.A2M_ReloadServerValue;
		}
		
		public static A2M_ReloadServerValue Load(byte[] UnpackData)
		{
			A2M_ReloadServerValue protocol = new A2M_ReloadServerValue();
			protocol.Unpack(UnpackData);
			return protocol;
		}
		
		public static A2M_ReloadServerValue Load(string p)
		{
			A2M_ReloadServerValue protocol = new A2M_ReloadServerValue();
			protocol.Parse(p);
			return protocol;
		}
		
		public override void DefaultPack(bool packID)
		{
			BinaryPacker packer = new BinaryPacker();
			if (packID)
			{
				packer.PackU32((UInt32)ID);
			}
			PackMembers(ref packer);
			Data = packer.GetBuffer();
		}
		
		public override void PackMembers(ref BinaryPacker packer)
		{
			base.PackMembers(ref packer);
			
		}
		
		public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
		{
			BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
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
			
		}

		public override string DefaultToString()
		{
			string p = base.DefaultToString();
			if (p != System.String.Empty)
			{
				p = "{" + p + "},";
			}
			
			return p;
		}
		
		public override bool DefaultParse(ref string p) 
		{
			if (p == System.String.Empty)
			{
				return true;
			}
			if (p[0] == '{')
			{
				string s = p.Substring(1);
				if (base.DefaultParse(ref s))
				{
					int i = s.IndexOf("},");
					if (i >= 0)
					{
						p = s.Substring(i + 2);
					}
				}
			}
			
			return true;
		}

			
	}
	public class A2M_ServerSwitchChange : ProtocolBase
	{
	    public bool IsOpen = true;

	    public A2M_ServerSwitchChange()
        {
            ID = ProtocolID.A2M_ServerSwitchChange;
        }

        public static A2M_ServerSwitchChange Load(byte[] UnpackData)
        {
            A2M_ServerSwitchChange protocol = new A2M_ServerSwitchChange();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        public static A2M_ServerSwitchChange Load(string p)
        {
            A2M_ServerSwitchChange protocol = new A2M_ServerSwitchChange();
            protocol.Parse(p);
            return protocol;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((UInt32)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

            packer.Pack_boolean(IsOpen);

        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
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

            IsOpen = Unpacker.Get_boolean();
        }

        public override string DefaultToString()
        {
             string p = base.DefaultToString();
            if (p != System.String.Empty)
            {
                p = "{" + p + "},";
            }
                p += IsOpen ? "1," : "0,";
                return p;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == System.String.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                string s = p.Substring(1);
                if (base.DefaultParse(ref s))
                {
                    int i = s.IndexOf("},");
                    if (i >= 0)
                    {
                        p = s.Substring(i + 2);
                    }
                }
            }

            if (!ParseBool(ref p, ref IsOpen)) return false;
            return true;
        }
	}

	public class A2M_DailyReset : ProtocolBase
	{

	    public A2M_DailyReset()
        {
            ID = ProtocolID.A2M_DailyReset;
        }

        public static A2M_DailyReset Load(byte[] UnpackData)
        {
            A2M_DailyReset protocol = new A2M_DailyReset();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        public static A2M_DailyReset Load(string p)
        {
            A2M_DailyReset protocol = new A2M_DailyReset();
            protocol.Parse(p);
            return protocol;
        }
        
        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((UInt32)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }
        
        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);
            
        }
        
        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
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
            
        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != System.String.Empty)
            {
                p = "{" + p + "},";
            }
            
            return p;
        }
        
        public override bool DefaultParse(ref string p) 
        {
            if (p == System.String.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                string s = p.Substring(1);
                if (base.DefaultParse(ref s))
                {
                    int i = s.IndexOf("},");
                    if (i >= 0)
                    {
                        p = s.Substring(i + 2);
                    }
                }
            }
            
            return true;
        }

            
	}

    public class M2A_RequestCommonVitem : ProtocolBase
    {
        public M2A_RequestCommonVitem()
        {
            ID = ProtocolID.M2A_RequestCommonVitem;
        }

        public static M2A_RequestCommonVitem Load(byte[] UnpackData)
        {
            M2A_RequestCommonVitem protocol = new M2A_RequestCommonVitem();
            protocol.Unpack(UnpackData);
            return protocol;
        }

        public static M2A_RequestCommonVitem Load(string p)
        {
            M2A_RequestCommonVitem protocol = new M2A_RequestCommonVitem();
            protocol.Parse(p);
            return protocol;
        }

        public override void DefaultPack(bool packID)
        {
            BinaryPacker packer = new BinaryPacker();
            if (packID)
            {
                packer.PackU32((UInt32)ID);
            }
            PackMembers(ref packer);
            Data = packer.GetBuffer();
        }

        public override void PackMembers(ref BinaryPacker packer)
        {
            base.PackMembers(ref packer);

        }

        public override void DefaultUnpack(byte[] UnpackData, bool unpackID)
        {
            BinaryUnpacker Unpacker = new BinaryUnpacker(UnpackData);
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

        }

        public override string DefaultToString()
        {
            string p = base.DefaultToString();
            if (p != System.String.Empty)
            {
                p = "{" + p + "},";
            }

            return p;
        }

        public override bool DefaultParse(ref string p)
        {
            if (p == System.String.Empty)
            {
                return true;
            }
            if (p[0] == '{')
            {
                string s = p.Substring(1);
                if (base.DefaultParse(ref s))
                {
                    int i = s.IndexOf("},");
                    if (i >= 0)
                    {
                        p = s.Substring(i + 2);
                    }
                }
            }

            return true;
        }
    }

	#endregion
}
