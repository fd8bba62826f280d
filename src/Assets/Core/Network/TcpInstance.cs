/*
 * Keeps one TCP client connection whose connect and receive loop run as a background task, handing
 * results to the owner's thread through a locked buffer pool. AsyncConnect starts Connect, which
 * stores a connect result and then runs Receive. Receive frames packets by a big-endian two-byte
 * length at their head and queues them in the pool. Update, called by the owner, reports the
 * stored result to the connect handlers once, then drains queued packets through Dispatch, which
 * decrypts flagged ones and hands decoded packs to that command's handlers. SendMsg sends
 * synchronously, and Disconnect detaches the current Link so every loop comparing against it
 * stops.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using CProto;
using UnityEngine;

namespace Assets.Core.Network
{
    /// <summary>
    /// One TCP connection. Connecting and reading run in the background; the connect result and
    /// the received packets reach the handlers only from Update, on the caller's thread.
    /// </summary>
    public class TcpInstance
    {
        /// <summary>
        /// Connect cancels the attempt after this many milliseconds (10 s) and reports it as
        /// failed.
        /// </summary>
        const int ConnectTimeoutMs = 10000;

        // One connect attempt and its socket. The background side holds only this and the pool, so
        // an abandoned instance can still be finalized.
        class Link
        {
            public readonly Socket Socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
            /// <summary>
            /// Volatile because the background task, SendMsg and Disconnect write it while
            /// Connected() reads it without the lock.
            /// </summary>
            public volatile bool Connected;
            /// <summary>
            /// Written by Disconnect and read by Receive only under the pool lock, so no packet is
            /// queued after Disconnect has reset the pool.
            /// </summary>
            public bool Closed;
            /// <summary>
            /// Set by Connect and cleared by Update, both under the pool lock, so each result
            /// reaches the handlers once; null means nothing is pending.
            /// </summary>
            public NetworkConnectResult? Result;
        }

        /// <summary>
        /// Shared with the background task and also used as the lock object for the queue,
        /// Link.Closed and Link.Result.
        /// </summary>
        private readonly BufPool _pool = new BufPool();
        private readonly AESCryptor _cryptor = new AESCryptor();
        private readonly List<ConnectEventHandler> _connectHandlers = new List<ConnectEventHandler>();
        private readonly Dictionary<command, List<PkgMsgEventHandler>> _msgHandlers = new Dictionary<command, List<PkgMsgEventHandler>>();
        /// <summary>
        /// Reused for every send; the length header written into the first two bytes holds 16 bits.
        /// </summary>
        private readonly byte[] _sendBuf = new byte[ushort.MaxValue + 16];
        /// <summary>
        /// Null when there is no connection; Update and Dispatch compare it with their captured
        /// Link to notice a disconnect or reconnect made by a handler.
        /// </summary>
        private Link _link;
        /// <summary>
        /// Moved forward by each successful send and by each dispatched packet.
        /// </summary>
        private DateTime _lastTraffic = DateTime.UtcNow;

        public string IP { get; set; }

        public int Port { get; set; }

        /// <summary>
        /// 距上次收发的秒数
        /// </summary>
        public Int64 IdleInterval
        {
            // Whole seconds, truncated: 2.9 s since the last traffic reads as 2.
            get { return (Int64)(DateTime.UtcNow - _lastTraffic).TotalSeconds; }
        }

        /// <summary>
        /// Closes the socket of an instance that was dropped without Dispose.
        /// </summary>
        ~TcpInstance()
        {
            Disconnect();
        }

        public void SetCryptKey(byte[] key, byte[] IV)
        {
            _cryptor.ResetKey(key, IV);
        }

        public void RegisterConnect(ConnectEventHandler handler)
        {
            // A handler that is already registered is not added again, so it runs once per result.
            if (!_connectHandlers.Contains(handler))
            {
                _connectHandlers.Add(handler);
            }
        }

        public void UnregisterConnect(ConnectEventHandler handler)
        {
            _connectHandlers.Remove(handler);
        }

        public void RegisterMsg(command msgId, PkgMsgEventHandler handler)
        {
            List<PkgMsgEventHandler> handlers;
            // The per-command list is created on first registration; UnregisterMsg leaves an empty
            // list behind, which Dispatch treats as having no handler.
            if (!_msgHandlers.TryGetValue(msgId, out handlers))
            {
                handlers = new List<PkgMsgEventHandler>();
                _msgHandlers[msgId] = handlers;
            }
            if (!handlers.Contains(handler))
            {
                handlers.Add(handler);
            }
        }

        public void UnregisterMsg(command msgId, PkgMsgEventHandler handler)
        {
            List<PkgMsgEventHandler> handlers;
            if (_msgHandlers.TryGetValue(msgId, out handlers))
            {
                handlers.Remove(handler);
            }
        }

        public void AsyncConnect()
        {
            // A fresh Link per attempt, so a late connect result from an earlier attempt lands on
            // an object Update no longer reads.
            _link = new Link();
            // Fire-and-forget: Connect catches its own connect errors and records the outcome on
            // the Link for Update to report.
            _ = Connect(_link, IP, Port, _pool);
        }

        public bool Connected()
        {
            // _link is read once, so a Disconnect that sets it to null between the check and the
            // read cannot cause a null dereference.
            Link link = _link;
            return link != null && link.Connected;
        }

        /// <summary>
        /// Closes the socket and drops the queued packets and any pending connect result; the
        /// address, the key and the handlers stay.
        /// </summary>
        public void ResetConnection()
        {
            Disconnect();
        }

        public void Disconnect()
        {
            Link link = _link;
            // Cleared first so the loops in Update and Dispatch that compare _link stop handing
            // out results and packets.
            _link = null;
            lock (_pool)
            {
                if (link != null)
                {
                    // Set under the lock, so Receive either queued its packet before the Reset
                    // below or sees Closed and drops it.
                    link.Closed = true;
                    link.Connected = false;
                }
                _pool.Reset();
            }
            if (link != null)
            {
                // Closed outside the lock; this makes a pending connect or read fail, which ends
                // the background task.
                link.Socket.Close();
            }
        }

        public void Dispose()
        {
            Disconnect();
            // Otherwise the finalizer would call Disconnect again.
            GC.SuppressFinalize(this);
        }

        public void SendMsg(ProtocolHead cmd)
        {
            Link link = _link;
            if (!Connected())
            {
                return;
            }

            try
            {
                byte[] buf = _sendBuf;
                int size = buf.Length;
                // Encode writes the frame from offset 0 and leaves its length in size.
                cmd.Encode(ref buf, ref size, 0);
                if (cmd.Crypted != 0)
                {
                    // The header stays in clear; Len counts the cipher text.
                    size = ProtocolHead.HeadLen + _cryptor.Encrypting(buf, ProtocolHead.HeadLen, buf, ProtocolHead.HeadLen, size - ProtocolHead.HeadLen);
                    // Big-endian length in the first two bytes, matching what Receive reads: a
                    // 300-byte frame gets 0x01, 0x2C.
                    buf[0] = (byte)(size >> 8);
                    buf[1] = (byte)size;
                }
                link.Socket.Send(buf, 0, size, SocketFlags.None);
                _lastTraffic = DateTime.UtcNow;
            }
            catch (Exception e)
            {
                Debug.LogError("send " + cmd.Cmd + " failed: " + e.Message);
                // Only socket failures mark the link down; other exceptions, such as one from
                // Encode, leave it connected.
                if (e is SocketException || e is ObjectDisposedException)
                {
                    link.Connected = false;
                }
            }
        }

        public void Update()
        {
            Link link = _link;
            if (link == null)
            {
                return;
            }

            NetworkConnectResult? result;
            lock (_pool)
            {
                // Taken and cleared under the lock, so a result set by Connect is reported exactly
                // once.
                result = link.Result;
                link.Result = null;
            }
            if (result.HasValue)
            {
                if (result.Value != NetworkConnectResult.Succeed)
                {
                    Debug.LogWarning("connect " + IP + ":" + Port + " failed");
                }
                // Copied so handlers can register or unregister during the call; the _link check
                // stops notifying once a handler has disconnected or reconnected.
                foreach (var handler in _connectHandlers.ToArray())
                {
                    if (_link != link)
                    {
                        break;
                    }
                    try
                    {
                        handler(result.Value);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e);
                    }
                }
            }

            // Drains every queued packet on each call, stopping if a handler replaced or dropped
            // the link.
            while (_link == link)
            {
                BufObject buf;
                lock (_pool)
                {
                    // A null buffer ends the drain.
                    buf = _pool.TakeUsingBuf(0);
                }
                if (buf == null)
                {
                    break;
                }
                try
                {
                    Dispatch(link, buf);
                }
                catch (Exception e)
                {
                    // A failing packet is logged and its buffer is still given back, so one bad
                    // packet does not stop the rest.
                    Debug.LogError("packet " + (command)buf.MsgId + ": " + e);
                }
                lock (_pool)
                {
                    _pool.GivebackFreeBuf(buf);
                }
            }
        }

        private void Dispatch(Link link, BufObject buf)
        {
            int length = buf.UseLength;
            // Byte 12 of the header flags an encrypted body; decryption is in place, and length
            // becomes the header plus the plain-text length.
            if (buf.Buf[12] != 0)
            {
                // Decrypted with the key current now: a handler before this packet may have changed it.
                length = ProtocolHead.HeadLen + _cryptor.Decrypting(buf.Buf, ProtocolHead.HeadLen, buf.Buf, ProtocolHead.HeadLen, length - ProtocolHead.HeadLen);
            }
            // Counts as traffic even when no handler is registered.
            _lastTraffic = DateTime.UtcNow;

            command cmd = (command)buf.MsgId;
            List<PkgMsgEventHandler> handlers;
            // Commands without handlers are never decoded.
            if (!_msgHandlers.TryGetValue(cmd, out handlers) || handlers.Count == 0)
            {
                return;
            }

            // Decoded once, and the same pack goes to every handler.
            PackSC pack = PackSC.Decode(buf.Buf, length);
            foreach (var handler in handlers.ToArray())
            {
                if (_link != link)
                {
                    break;
                }
                try
                {
                    handler(cmd, pack);
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
        }

        private static async Task Connect(Link link, string ip, int port, BufPool pool)
        {
            bool suc = false;
            try
            {
                using (var cts = new CancellationTokenSource(ConnectTimeoutMs))
                {
                    // When the timeout fires, the cancellation throws into the catch below and
                    // counts as a failure, like any other connect error.
                    await link.Socket.ConnectAsync(ip, port, cts.Token);
                }
                suc = true;
            }
            catch (Exception)
            {
            }

            // Connected and Result are set together under the lock, so Update never sees a result
            // without the matching state.
            lock (pool)
            {
                link.Connected = suc;
                link.Result = suc ? NetworkConnectResult.Succeed : NetworkConnectResult.Failed;
            }
            if (suc)
            {
                // Runs only after a successful connect and keeps this task alive until the link
                // ends.
                await Receive(link, pool);
            }
        }

        private static async Task Receive(Link link, BufPool pool)
        {
            // Header buffer reused for every packet.
            byte[] head = new byte[ProtocolHead.HeadLen];
            try
            {
                while (true)
                {
                    await ReadFully(link.Socket, head, 0, head.Length);
                    // Total frame length, header included, big-endian: the bytes 0x00, 0x40 give
                    // 64.
                    int len = (head[0] << 8) | head[1];
                    // A length shorter than the header is treated as a broken stream and ends the
                    // loop.
                    if (len < ProtocolHead.HeadLen)
                    {
                        break;
                    }

                    BufObject buf;
                    lock (pool)
                    {
                        buf = pool.TakeFreeBuf();
                    }
                    // The pooled buffer is replaced when a frame is larger than it.
                    if (buf.Buf.Length < len)
                    {
                        buf.Buf = new byte[len];
                    }
                    // The header stays at the front so that Dispatch and PackSC.Decode see the
                    // whole frame.
                    Array.Copy(head, buf.Buf, head.Length);
                    await ReadFully(link.Socket, buf.Buf, head.Length, len - head.Length);
                    buf.UseLength = len;
                    // Command id from header bytes 4 and 5, big-endian.
                    buf.MsgId = (short)((head[4] << 8) | head[5]);

                    lock (pool)
                    {
                        // Disconnect ran while this frame was being read: the buffer is not queued
                        // and the task ends.
                        if (link.Closed)
                        {
                            return;
                        }
                        pool.PushUsingBuf(buf);
                    }
                }
            }
            catch (Exception)
            {
            }
            // Reached when the peer closes, a read fails or a bad length arrives; Connected() then
            // reports false.
            link.Connected = false;
        }

        private static async Task ReadFully(Socket socket, byte[] buf, int offset, int count)
        {
            // Loops because ReceiveAsync may return fewer bytes than were asked for.
            while (count > 0)
            {
                int n = await socket.ReceiveAsync(new ArraySegment<byte>(buf, offset, count), SocketFlags.None);
                // Zero bytes means the peer closed; turning it into an exception ends Receive
                // through its catch.
                if (n == 0)
                {
                    throw new SocketException((int)SocketError.ConnectionReset);
                }
                offset += n;
                count -= n;
            }
        }
    }
}
