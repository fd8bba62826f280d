// Stand-in for the game's server: gate, game server and doorgod HTTP check on 127.0.0.1; it applies none of the game's rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CProto;

namespace GameServer
{
	/// <summary>
	/// Answers every request with one packet of the same command built by <see cref="RoleFile"/>.
	/// Port 0 picks a free port; the ports in use are read back from the properties.
	/// </summary>
	public class StandInServer
	{
		const ushort NoSuchError = 9999;

		static readonly Dictionary<command, string> UnpaidFields = new Dictionary<command, string>
		{
			{ command.CMD_TRADE_GPLAY_ORDER, "m_bSuc" },
			{ command.CMD_TRADE_GPLAY_ORDER_CONFIRM, "m_bSuc" },
			{ command.CMD_ITUNE_CRYSTAL_BUY_VERIFY, "m_nRet" },
			{ command.CMD_LY_CRYSTAL_BUY_VERIFY, "m_nRet" },
		};

		readonly List<Session> _sessions = new List<Session>();
		readonly List<TcpListener> _listeners = new List<TcpListener>();
		RoleFile _role;
		long _lastSessionId;

		public int GatePort { get; private set; }
		public int GamePort { get; private set; }
		public int DoorgodPort { get; private set; }

		public void Start(int gatePort, int gamePort, int doorgodPort, string roleFile)
		{
			_role = RoleFile.Load(roleFile);
			GatePort = Listen(gatePort, Serve);
			GamePort = Listen(gamePort, Serve);
			DoorgodPort = Listen(doorgodPort, AnswerDoorgod);
		}

		public void Stop()
		{
			lock (_listeners)
			{
				_listeners.ForEach(l => l.Stop());
				_listeners.Clear();
			}
			foreach (Session s in Snapshot(s => true))
				s.Close();
		}

		/// <summary>Sends a one-side message to every logged-in client: the role file's fields for it, then fill's.</summary>
		public void Push(command cmd, Action<ProtocolHead> fill = null)
		{
			foreach (Session s in Snapshot(s => s.Uuid != null))
			{
				ProtocolHead packet = _role.Build(cmd, null) ?? new ProtocolHead { Cmd = cmd };
				fill?.Invoke(packet);
				s.Send(packet);
			}
		}

		int Listen(int port, Action<TcpClient> serve)
		{
			var listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			lock (_listeners)
				_listeners.Add(listener);
			var thread = new Thread(() =>
			{
				try
				{
					while (true)
					{
						TcpClient client = listener.AcceptTcpClient();
						new Thread(() => serve(client)) { IsBackground = true }.Start();
					}
				}
				catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
				{
				}
			});
			thread.IsBackground = true;
			thread.Start();
			return ((IPEndPoint)listener.LocalEndpoint).Port;
		}

		List<Session> Snapshot(Func<Session, bool> which)
		{
			lock (_sessions)
				return _sessions.Where(which).ToList();
		}

		void Serve(TcpClient client)
		{
			var session = new Session(client);
			lock (_sessions)
				_sessions.Add(session);
			try
			{
				byte[] packet;
				while ((packet = session.Receive()) != null)
					Answer(session, packet);
			}
			catch (Exception e)
			{
				if (!(e is IOException || e is ObjectDisposedException || e is SocketException))
					Console.Error.WriteLine(e);
			}
			finally
			{
				lock (_sessions)
					_sessions.Remove(session);
				session.Close();
			}
		}

		void Answer(Session session, byte[] packet)
		{
			var head = new ProtocolHead();
			head.Decode(ref packet, 0, ProtocolHead.HeadLen);
			command cmd = head.Cmd;
			Console.WriteLine("request " + cmd);
			ProtocolHead request = RoleFile.DecodeRequest(cmd, packet);
			ProtocolHead reply;
			try
			{
				reply = _role.Build(cmd, request) ?? new ProtocolHead { Cmd = cmd };
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("cannot answer " + cmd + ": " + e.Message);
				reply = new ProtocolHead { Cmd = cmd, ErrCode = NoSuchError };
			}

			if (reply is CMD_SERVER_ADDR_EXSC addr)
			{
				addr.m_szServerIp = Encoding.UTF8.GetBytes(IPAddress.Loopback.ToString());
				addr.m_szServerIp_arraylen = (short)addr.m_szServerIp.Length;
				addr.m_nPort = GamePort;
			}
			if (UnpaidFields.TryGetValue(cmd, out string unpaid))
				reply.GetType().GetField(unpaid)?.SetValue(reply, 0);
			if (reply is CMD_ALOGINSC login)
				Login(session, (CMD_ALOGINCS)request, login);

			foreach (ProtocolHead push in _role.After(cmd, request, true))
				session.Send(push);
			session.Send(reply);
			if (reply is CMD_ALOGINSC sent && sent.m_szKey.Length == 16 && sent.m_szIV.Length == 16)
				session.SetKey(sent.m_szKey, sent.m_szIV);
			foreach (ProtocolHead push in _role.After(cmd, request))
				session.Send(push);
		}

		/// <summary>Fills the login reply and silently closes older connections of the same account.</summary>
		void Login(Session session, CMD_ALOGINCS request, CMD_ALOGINSC login)
		{
			if (login.m_uSessionID == 0)
				login.m_uSessionID = (ulong)Interlocked.Increment(ref _lastSessionId);
			login.m_nTime = (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			var accounts = login.m_stThirdAccount.ToList();
			while (accounts.Count < 5)
				accounts.Add((ThirdAccount)RoleFile.New(typeof(ThirdAccount)));
			login.m_stThirdAccount = accounts.ToArray();
			login.m_stThirdAccount_arraylen = (short)accounts.Count;

			string uuid = Encoding.UTF8.GetString(request.m_szUUID);
			foreach (Session old in Snapshot(s => s != session && s.Uuid == uuid))
				old.Close();
			session.Uuid = uuid;
		}

		void AnswerDoorgod(TcpClient client)
		{
			using (client)
			using (NetworkStream stream = client.GetStream())
			{
				try
				{
					var reader = new StreamReader(stream, Encoding.ASCII);
					string line = reader.ReadLine();
					Console.WriteLine("doorgod " + line);
					while (!string.IsNullOrEmpty(line = reader.ReadLine()))
					{
					}
					byte[] body = Encoding.UTF8.GetBytes(_role.DoorgodJson);
					byte[] header = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: "
						+ body.Length + "\r\nConnection: close\r\n\r\n");
					stream.Write(header, 0, header.Length);
					stream.Write(body, 0, body.Length);
				}
				catch (IOException)
				{
				}
			}
		}

		/// <summary>One client connection: framing, the AES key of the connection, and writes from any thread.</summary>
		class Session
		{
			readonly TcpClient _client;
			readonly NetworkStream _stream;
			readonly AESCryptor _aes = new AESCryptor();

			public string Uuid;

			public Session(TcpClient client)
			{
				_client = client;
				_stream = client.GetStream();
				_aes.ResetKey(new byte[16], new byte[16]);
			}

			public void SetKey(byte[] key, byte[] iv)
			{
				_aes.ResetKey(key, iv);
			}

			/// <summary>The next packet with its body in clear, or null at the end of the stream.</summary>
			public byte[] Receive()
			{
				byte[] head = new byte[ProtocolHead.HeadLen];
				if (!ReadFully(head))
					return null;
				int len = (head[0] << 8) | head[1];
				byte[] body = new byte[Math.Max(0, len - ProtocolHead.HeadLen)];
				if (!ReadFully(body))
					return null;
				if (head[12] == 1)
					body = _aes.Decrypting(body, 0, body.Length) ?? throw new IOException("cannot decrypt");
				return head.Concat(body).ToArray();
			}

			bool ReadFully(byte[] buffer)
			{
				for (int read = 0, n; read < buffer.Length; read += n)
					if ((n = _stream.Read(buffer, read, buffer.Length - read)) == 0)
						return false;
				return true;
			}

			/// <summary>Sends in clear with message count 0, so the client never sees a missed push.</summary>
			public void Send(ProtocolHead packet)
			{
				packet.Crypted = 0;
				packet.MsgCount = 0;
				byte[] buffer = new byte[ushort.MaxValue];
				int size = buffer.Length;
				if (packet.GetType() == typeof(ProtocolHead))
					packet.Len = ProtocolHead.HeadLen;
				packet.Encode(ref buffer, ref size, 0);
				try
				{
					lock (_stream)
						_stream.Write(buffer, 0, size);
				}
				catch (Exception e) when (e is IOException || e is ObjectDisposedException)
				{
				}
			}

			public void Close()
			{
				_client.Close();
			}
		}
	}
}
