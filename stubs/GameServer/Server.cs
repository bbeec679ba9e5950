// Stand-in for the game's account and map servers: listens on 127.0.0.1 and plays both the
// account server (C2A_/A2C_) and the map server (C2M_/M2C_) on one port. Each message on the wire
// is a u32 little-endian length, then the protocol packed with its ID (Pack(true)).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using TELRELIN.GameData;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace GameServer
{
	public sealed class Server : IDisposable
	{
		public const string Address = "127.0.0.1";
		/// <summary>The _CONNECTION_ row the client uses: GData.SERVERTYPE.LOCAL.</summary>
		public const uint ConnectionRow = 1;

		readonly TcpListener listener;
		readonly List<TcpClient> clients = new List<TcpClient>();

		public int Port { get; }

		Server(int port)
		{
			listener = new TcpListener(IPAddress.Parse(Address), port);
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			new Thread(Accept) { IsBackground = true, Name = "GameServer accept" }.Start();
		}

		/// <summary>Starts listening on the port (0 picks a free one, see <see cref="Port"/>).</summary>
		public static Server Start(int port) { return new Server(port); }

		/// <summary>Starts at the port of the client's _CONNECTION_ row.</summary>
		public static Server Start() { return Start(SettingPort()); }

		public void Stop()
		{
			listener.Stop();
			lock (clients)
			{
				foreach (TcpClient c in clients) c.Close();
				clients.Clear();
			}
		}

		public void Dispose() { Stop(); }

		/// <summary>The port of the client's _CONNECTION_ row, loading Resources/setting/connection.xml if needed.</summary>
		public static int SettingPort()
		{
			if (_GAMEDATA_<uint, _CONNECTION_>.GetData(ConnectionRow) == null)
			{
				string path = SettingFile("connection.xml");
				_GAMEDATA_.LoadDataFromXML1(name => name == "connection" ? new XmlTextReader(path) : null);
			}
			return _GAMEDATA_<uint, _CONNECTION_>.GetData(ConnectionRow).wPort;
		}

		/// <summary>A file of Resources/setting as copied beside the program.</summary>
		internal static string SettingFile(string name)
		{
			foreach (string dir in new[] { "Resources", Path.Combine("001_TELRELIN", "Resources") })
			{
				string path = Path.Combine(AppContext.BaseDirectory, dir, "setting", name);
				if (File.Exists(path)) return path;
			}
			throw new FileNotFoundException("setting not found beside the program", name);
		}

		void Accept()
		{
			try
			{
				while (true)
				{
					TcpClient c = listener.AcceptTcpClient();
					lock (clients) clients.Add(c);
					new Thread(() => Serve(c)) { IsBackground = true, Name = "GameServer client" }.Start();
				}
			}
			catch (SocketException) { }
			catch (ObjectDisposedException) { }
		}

		void Serve(TcpClient c)
		{
			var session = new Session(this, c.GetStream());
			byte[] head = new byte[4];
			try
			{
				while (true)
				{
					session.Stream.ReadExactly(head);
					byte[] frame = new byte[BinaryPrimitives.ReadUInt32LittleEndian(head)];
					session.Stream.ReadExactly(frame);
					Handlers.Handle(session, frame);
				}
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
			finally
			{
				lock (clients) clients.Remove(c);
				c.Close();
			}
		}

		static void Main(string[] args)
		{
			using (Server s = Start(args.Length > 0 ? int.Parse(args[0]) : SettingPort()))
			{
				Console.Error.WriteLine("GameServer stand-in listening on " + Address + ":" + s.Port);
				Thread.Sleep(Timeout.Infinite);
			}
		}
	}

	/// <summary>One client connection; after C2M_MapLogin it knows its player.</summary>
	public sealed class Session
	{
		public readonly Server Server;
		public readonly NetworkStream Stream;
		public Player Player;

		public Session(Server server, NetworkStream stream) { Server = server; Stream = stream; }

		public void Send(ProtocolBase p)
		{
			p.Pack(true);
			byte[] frame = new byte[4 + p.Data.Length];
			BinaryPrimitives.WriteUInt32LittleEndian(frame, (uint)p.Data.Length);
			p.Data.CopyTo(frame, 4);
			lock (Stream) Stream.Write(frame, 0, frame.Length);
		}
	}
}
