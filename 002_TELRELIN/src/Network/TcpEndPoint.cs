/*
 * Connects to a game server over TCP and turns the byte stream into queued events, each carried by
 * its own event-args class. A caller calls StartConnect once, then calls Think repeatedly to have
 * Connected, ProtocolReceived, Excepted and Disconnected raised on its own thread. SendProtocol
 * and CloseConnect may be called from that thread at any time. The background thread and the
 * caller share the event queue, the client, its stream and the disconnected flag, and one lock
 * guards all four.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Network
{
    /// <summary>
    /// Timeout means the connect did not finish within timeoutMs. Failed means the connect threw,
    /// or CloseConnect ran while it was still pending.
    /// </summary>
    public enum ConnectedResult
    {
        Success,
        Failed,
        Timeout,
    }

    public class ConnectedEventArgs : EventArgs
    {
        public ConnectedResult result;
    }

    public class ProtocolReceivedEventArgs : EventArgs
    {
        public ProtocolBase protocol;
    }

    public class ExceptionEventArgs : EventArgs
    {
        public Exception exception;
    }

    public class DisconnectedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// One TCP connection to a game server. Each message on the stream is a u32 little-endian
    /// length, then the protocol packed with its ID. A background thread connects and reads; the
    /// events are queued and raised by Think() on the caller's thread. Connected is always raised,
    /// with a failure result when the connect is refused or times out; Disconnected is raised once,
    /// after CloseConnect or when the other side closes.
    /// </summary>
    public class TcpEndPoint
    {
        public event EventHandler<ConnectedEventArgs> Connected;
        public event EventHandler<ProtocolReceivedEventArgs> ProtocolReceived;
        public event EventHandler<ExceptionEventArgs> Excepted;
        public event EventHandler<DisconnectedEventArgs> Disconnected;

        /// <summary>
        /// Guards m_Events, m_Client, m_Stream and m_Disconnected, which both the connect/receive
        /// thread and the caller's thread touch.
        /// </summary>
        private readonly object m_Lock = new object();
        private readonly Queue<Action> m_Events = new Queue<Action>();
        private TcpClient m_Client;
        /// <summary>
        /// Non-null only from a successful connect until CloseConnect. SendProtocol drops frames
        /// while it is null.
        /// </summary>
        private NetworkStream m_Stream;
        /// <summary>
        /// Set only by PostDisconnected and never cleared, so Disconnected fires at most once per
        /// instance.
        /// </summary>
        private bool m_Disconnected;

        public void StartConnect(string ip, int port, int timeoutMs)
        {
            // Run does the blocking connect and then the read loop on this thread. IsBackground
            // keeps the thread from holding the process open.
            Thread thread = new Thread(() => Run(ip, port, timeoutMs));
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>Raises the queued events, in order, on the calling thread.</summary>
        public void Think()
        {
            while (true)
            {
                Action raise;
                // Only the dequeue is locked, so the handler runs outside the lock and the receive
                // thread can keep posting meanwhile. The loop runs until the queue is empty, so
                // events that a handler posts are raised in this same call.
                lock (m_Lock)
                {
                    if (m_Events.Count == 0)
                    {
                        return;
                    }
                    raise = m_Events.Dequeue();
                }
                // A handler that throws is logged, and the remaining events are still raised.
                try
                {
                    raise();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                }
            }
        }

        public void SendProtocol(ProtocolBase p)
        {
            p.Pack(true);
            // A 10-byte Data gives a 14-byte frame whose first four bytes hold 10, in the host
            // byte order that BitConverter uses.
            byte[] frame = new byte[4 + p.Data.Length];
            BitConverter.GetBytes((uint)p.Data.Length).CopyTo(frame, 0);
            p.Data.CopyTo(frame, 4);
            try
            {
                // Writing under the lock keeps frames from two callers from interleaving. It also
                // keeps CloseConnect from clearing the stream between the null check and the
                // write. Before a connect or after a close, the frame is dropped without notice.
                lock (m_Lock)
                {
                    if (m_Stream == null)
                    {
                        return;
                    }
                    m_Stream.Write(frame, 0, frame.Length);
                }
            }
            catch (Exception e)
            {
                // A failed write is not thrown to the sender; it is reported through Excepted on
                // the next Think.
                Post(() => Raise(Excepted, new ExceptionEventArgs { exception = e }));
            }
        }

        public void CloseConnect()
        {
            lock (m_Lock)
            {
                if (m_Client != null)
                {
                    // Closing the client also ends the receive thread's blocked Read, which
                    // ReadFully then turns into false.
                    m_Client.Close();
                }
                m_Stream = null;
            }
            // While a connect is still pending, m_Client is null here. The flag that
            // PostDisconnected sets then makes Run report Failed, so this Disconnected is raised
            // before that Connected(Failed).
            PostDisconnected();
        }

        private void Run(string ip, int port, int timeoutMs)
        {
            TcpClient client = new TcpClient();
            ConnectedResult result = ConnectedResult.Success;
            try
            {
                // Wait returns false when timeoutMs passes first, and it throws when the connect
                // fails. A timed-out connect is not cancelled; the client is closed below instead.
                if (!client.ConnectAsync(ip, port).Wait(timeoutMs))
                {
                    result = ConnectedResult.Timeout;
                }
            }
            catch (Exception)
            {
                result = ConnectedResult.Failed;
            }
            lock (m_Lock)
            {
                // CloseConnect ran during the connect, so the new connection is discarded instead
                // of being published.
                if (m_Disconnected && result == ConnectedResult.Success)
                {
                    result = ConnectedResult.Failed;
                }
                if (result == ConnectedResult.Success)
                {
                    m_Client = client;
                    m_Stream = client.GetStream();
                }
            }
            Post(() => Raise(Connected, new ConnectedEventArgs { result = result }));
            if (result != ConnectedResult.Success)
            {
                client.Close();
                return;
            }
            // Blocks until the peer closes, a read fails or CloseConnect closes the client. If
            // CloseConnect already raised Disconnected, PostDisconnected does nothing.
            Receive(client.GetStream());
            PostDisconnected();
        }

        /// <summary>Reads frames until the stream ends or fails.</summary>
        private void Receive(NetworkStream stream)
        {
            byte[] length = new byte[4];
            // Example: length bytes 05 00 00 00 give a 5-byte payload on a little-endian host. A
            // length of 0 reads nothing and passes an empty array on.
            while (ReadFully(stream, length))
            {
                byte[] payload = new byte[BitConverter.ToUInt32(length, 0)];
                // A stream that ends mid-payload ends the loop, just like one that ends between
                // frames.
                if (!ReadFully(stream, payload))
                {
                    return;
                }
                try
                {
                    ProtocolBase protocol = ProtocolBaseUtillity.CreateProtocolByBinary(payload);
                    Post(() => Raise(ProtocolReceived, new ProtocolReceivedEventArgs { protocol = protocol }));
                }
                catch (Exception e)
                {
                    // A payload that fails to parse is reported and skipped. The next frame still
                    // starts at the right offset, because this frame's full length was already
                    // read.
                    Post(() => Raise(Excepted, new ExceptionEventArgs { exception = e }));
                }
            }
        }

        private static bool ReadFully(NetworkStream stream, byte[] buffer)
        {
            int read = 0;
            try
            {
                while (read < buffer.Length)
                {
                    // Read may return fewer bytes than asked: a 4-byte buffer filled as 3 bytes
                    // then 1 continues the second read at offset 3. A return of 0 means the peer
                    // closed the stream.
                    int n = stream.Read(buffer, read, buffer.Length - read);
                    if (n <= 0)
                    {
                        return false;
                    }
                    read += n;
                }
            }
            catch (IOException)
            {
                // A socket error, or a client already closed by CloseConnect, counts as end of
                // stream rather than as an error.
                return false;
            }
            catch (ObjectDisposedException)
            {
                return false;
            }
            return true;
        }

        private void PostDisconnected()
        {
            // The check and the set happen under one lock, so CloseConnect and the end of Run,
            // racing on two threads, still post only one Disconnected.
            lock (m_Lock)
            {
                if (m_Disconnected)
                {
                    return;
                }
                m_Disconnected = true;
            }
            Post(() => Raise(Disconnected, new DisconnectedEventArgs()));
        }

        private void Post(Action raise)
        {
            lock (m_Lock)
            {
                // Every event goes through this queue, so handlers run only inside Think, in
                // posting order.
                m_Events.Enqueue(raise);
            }
        }

        private void Raise<T>(EventHandler<T> handler, T args) where T : EventArgs
        {
            // The event field is read when Think runs the queued lambda, not when the event was
            // posted, so a handler added in between is still called. With no handler attached, the
            // event is dropped.
            if (handler != null)
            {
                handler(this, args);
            }
        }
    }
}
