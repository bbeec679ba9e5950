/*
 * Drives TcpEndPoint against a loopback TcpListener, with the test playing the server and reading
 * and writing frames by hand. While it waits, ThinkUntil pumps the endpoint until its Connected,
 * ProtocolReceived or Disconnected handlers set the captured locals. Each frame is a four-byte
 * length followed by that many packed bytes. BinaryWriter and BinaryReader handle the frames, so
 * the length is little-endian.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Xunit;

namespace TELRELIN.Tests
{
    public class ProtocolTcpEndPointTests
    {
        /// <summary>Calls Think until the condition holds (5 s at most).</summary>
        static void ThinkUntil(TcpEndPoint endPoint, Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // done is checked before each Think, so a condition that already holds returns at
            // once; the final assert fails the test when 5000 ms pass first.
            while (!done() && watch.ElapsedMilliseconds < 5000)
            {
                endPoint.Think();
                System.Threading.Thread.Sleep(5);
            }
            Assert.True(done());
        }

        [Fact]
        public void SendsAndReceivesFramedProtocols()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            TcpEndPoint endPoint = new TcpEndPoint();
            ConnectedResult? result = null;
            ProtocolBase received = null;
            bool disconnected = false;
            endPoint.Connected += (s, e) => result = e.result;
            endPoint.ProtocolReceived += (s, e) => received = e.protocol;
            endPoint.Disconnected += (s, e) => disconnected = true;

            endPoint.StartConnect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, 5000);
            using (TcpClient server = listener.AcceptTcpClient())
            {
                ThinkUntil(endPoint, () => result == ConnectedResult.Success);
                endPoint.SendProtocol(new C2A_Login { pAccount = "acc", uVersion = 7 });

                BinaryReader reader = new BinaryReader(server.GetStream());
                // Reads the uint length prefix, then exactly that many bytes, and builds the
                // protocol from them.
                C2A_Login login = Assert.IsType<C2A_Login>(ProtocolBaseUtillity.CreateProtocolByBinary(reader.ReadBytes((int)reader.ReadUInt32())));
                Assert.Equal("acc", login.pAccount);

                A2C_CreateCharacter reply = new A2C_CreateCharacter { pAccount = "acc", cResult = 0 };
                reply.Pack(true);
                BinaryWriter writer = new BinaryWriter(server.GetStream());
                // The reply is framed the same way the endpoint's own send was read: length first,
                // then Data.
                writer.Write((uint)reply.Data.Length);
                writer.Write(reply.Data);
                ThinkUntil(endPoint, () => received != null);
                Assert.Equal("acc", Assert.IsType<A2C_CreateCharacter>(received).pAccount);
            }
            // Leaving the using block disposes the server client and closes its socket, which the
            // endpoint must report as Disconnected.
            ThinkUntil(endPoint, () => disconnected);
            listener.Stop();
        }

        [Fact]
        public void ClosedPortGivesFailedConnectAndCloseGivesDisconnected()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Stopping the listener frees the port with nothing listening on it, so nothing can
            // accept the connect.
            listener.Stop();
            TcpEndPoint endPoint = new TcpEndPoint();
            ConnectedResult? result = null;
            bool disconnected = false;
            endPoint.Connected += (s, e) => result = e.result;
            endPoint.Disconnected += (s, e) => disconnected = true;

            endPoint.StartConnect("127.0.0.1", port, 2000);
            ThinkUntil(endPoint, () => result != null);
            Assert.NotEqual(ConnectedResult.Success, result);
            // Closing after a failed connect must still raise Disconnected.
            endPoint.CloseConnect();
            ThinkUntil(endPoint, () => disconnected);
        }
    }
}
