/*
 * Drives a TcpInstance client against a loopback TcpListener that plays the server. The
 * constructor binds the listener, points the client at its port, installs Key0 and collects
 * connect results; Connect accepts the peer socket, then calls Pump, which runs Update until a
 * condition holds. Frame builds server frames in the client's format, so the tests can check
 * connect results, encrypted requests, handler order and key changes, disconnecting inside a
 * handler, and a dropped peer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Assets.Core.Network;
using CProto;
using Xunit;

namespace Game.Tests
{
	public class TcpInstanceTests : IDisposable
	{
		/// <summary>
		/// Two distinct 16-byte keys, so a frame read with the wrong one cannot decode.
		/// </summary>
		static readonly byte[] Key0 = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();
		static readonly byte[] Key1 = Enumerable.Range(100, 16).Select(i => (byte)i).ToArray();

		readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
		readonly TcpInstance _conn = new TcpInstance();
		readonly List<NetworkConnectResult> _results = new List<NetworkConnectResult>();
		Socket _peer;

		public TcpInstanceTests()
		{
			_listener.Start();
			_conn.IP = "127.0.0.1";
			_conn.Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
			_conn.SetCryptKey(Key0, Key0);
			_conn.RegisterConnect(_results.Add);
		}

		public void Dispose()
		{
			_conn.Dispose();
			_peer?.Dispose();
			_listener.Stop();
		}

		void Pump(Func<bool> done)
		{
			// At most 1000 rounds of 5 ms, about 5 seconds; the assert after the loop turns a
			// timeout into a failure.
			for (int i = 0; i < 1000 && !done(); i++)
			{
				Thread.Sleep(5);
				_conn.Update();
			}
			Assert.True(done());
		}

		void Connect()
		{
			_conn.ResetConnection();
			_conn.AsyncConnect();
			// Blocks until the client's asynchronous connect reaches the listener.
			_peer = _listener.AcceptSocket();
			Pump(() => _results.Count > 0);
		}

		// The peer's side of the framing: header in clear, Len = 13 + cipher length.
		static byte[] Frame(ProtocolHead msg, byte[] key)
		{
			byte[] buf = new byte[1024];
			int size = buf.Length;
			msg.Crypted = 1;
			msg.Encode(ref buf, ref size, 0);
			var aes = new AESCryptor();
			aes.ResetKey(key, key);
			// Only the bytes after the 13-byte header are encrypted in place, and the big-endian
			// length covers header plus cipher. An 8-byte ping body pads to one 16-byte block,
			// giving 13 + 16 = 29.
			size = 13 + aes.Encrypting(buf, 13, buf, 13, size - 13);
			buf[0] = (byte)(size >> 8);
			buf[1] = (byte)size;
			return buf.Take(size).ToArray();
		}

		[Fact]
		public void ConnectResultComesOnceInALaterUpdate()
		{
			_conn.ResetConnection();
			_conn.AsyncConnect();
			// Restarting the connect must still yield a single result.
			_conn.ResetConnection();
			_conn.AsyncConnect();
			_peer = _listener.AcceptSocket();
			// Gives the connect time to finish with no Update, showing the result waits for
			// Update.
			Thread.Sleep(100);
			Assert.Empty(_results);
			Pump(() => _results.Count > 0);
			for (int i = 0; i < 20; i++)
				_conn.Update();
			Assert.Equal(new[] { NetworkConnectResult.Succeed }, _results);
			Assert.True(_conn.Connected());

			// With the listener stopped, the next connect is refused and reports Failed.
			_listener.Stop();
			_conn.ResetConnection();
			_conn.AsyncConnect();
			Pump(() => _results.Count > 1);
			Assert.Equal(NetworkConnectResult.Failed, _results[1]);
			Assert.False(_conn.Connected());
		}

		[Fact]
		public void EncryptedRequestArrivesAndRepliesFollowTheKeySetInAHandler()
		{
			Connect();
			_conn.SendMsg(new CMD_PINGCS { Cmd = command.CMD_PING, Crypted = 1, m_nSeq = 7 });

			byte[] packet = new byte[29];
			for (int got = 0; got < packet.Length; )
				got += _peer.Receive(packet, got, packet.Length - got, SocketFlags.None);
			Assert.Equal(29, (packet[0] << 8) | packet[1]);
			var aes = new AESCryptor();
			aes.ResetKey(Key0, Key0);
			// The header stays clear; only the 16-byte block after it is decrypted.
			byte[] plain = packet.Take(13).Concat(aes.Decrypting(packet, 13, 16)).ToArray();
			var request = new CMD_PINGCS();
			request.Decode(ref plain, 0, plain.Length);
			Assert.Equal(7, request.m_nSeq);

			var calls = new List<string>();
			PkgMsgEventHandler first = (cmd, pack) =>
			{
				calls.Add("first");
				_conn.SetCryptKey(pack.scCMD_ALOGIN.m_szKey, pack.scCMD_ALOGIN.m_szIV);
			};
			_conn.RegisterMsg(command.CMD_ALOGIN, first);
			_conn.RegisterMsg(command.CMD_ALOGIN, (cmd, pack) => calls.Add("second"));
			// first is registered twice, yet the expected calls list it once, in its first place.
			_conn.RegisterMsg(command.CMD_ALOGIN, first);
			_conn.RegisterMsg(command.CMD_PING, (cmd, pack) => calls.Add("ping " + pack.scCMD_PING.m_nSeq));

			var login = new CMD_ALOGINSC
			{
				Cmd = command.CMD_ALOGIN, m_szKey_arraylen = 16, m_szKey = Key1, m_szIV_arraylen = 16, m_szIV = Key1,
				m_szLoginMsg = new byte[0], m_stThirdAccount = new ThirdAccount[0],
			};
			// Both replies are queued before the next Update: the second must be decrypted with Key1.
			_peer.Send(Frame(login, Key0).Concat(Frame(new CMD_PINGSC { Cmd = command.CMD_PING, m_nSeq = 8 }, Key1)).ToArray());
			// Lets both frames arrive so one Update reads them together.
			Thread.Sleep(200);
			Pump(() => calls.Count >= 3);
			Assert.Equal(new[] { "first", "second", "ping 8" }, calls);
		}

		[Fact]
		public void DisconnectInsideAHandlerStopsTheRest()
		{
			Connect();
			var calls = new List<string>();
			_conn.RegisterMsg(command.CMD_PING, (cmd, pack) => { calls.Add("disconnect"); _conn.Disconnect(); });
			_conn.RegisterMsg(command.CMD_PING, (cmd, pack) => calls.Add("after"));
			byte[] ping = Frame(new CMD_PINGSC { Cmd = command.CMD_PING, m_nSeq = 1 }, Key0);
			// Both pings arrive in one write; the disconnect must skip the second handler and the
			// second ping.
			_peer.Send(ping.Concat(ping).ToArray());
			Thread.Sleep(200);
			Pump(() => calls.Count > 0);
			// Extra updates show nothing runs after the disconnect.
			for (int i = 0; i < 10; i++)
				_conn.Update();
			Assert.Equal(new[] { "disconnect" }, calls);
			Assert.False(_conn.Connected());
		}

		[Fact]
		public void ADroppedConnectionIsNoLongerConnected()
		{
			Connect();
			Assert.True(_conn.Connected());
			_peer.Close();
			Pump(() => !_conn.Connected());
		}
	}
}
