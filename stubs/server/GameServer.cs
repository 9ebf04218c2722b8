// Stands in for the game server (and its chat server). Not the real server rebuilt: it listens on
// 127.0.0.1 at the client's ports, speaks the client's own header (MsgBase), packet classes and
// stream cipher (Cipher), and answers each request through a table of request type -> answer.
// The answers (Answers.cs) build the reply the client's OnRecv_ handler reads from what the client
// sent and a small in-memory player record (PlayerRecord.cs).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

public class GameServer
{
	public const int DefaultPort = 16230;      // NetworkManager.c_nPort
	public const int DefaultChatPort = 9700;   // ChatNetworkManager.c_nPort

	public static readonly int HeaderSize = Marshal.SizeOf(typeof(MsgBase));

	readonly Dictionary<MSG_COMMAND, Action<Session, byte[]>> m_Answers = new Dictionary<MSG_COMMAND, Action<Session, byte[]>>();
	readonly Dictionary<MSG_COMMAND, Action<Session, byte[]>> m_ChatAnswers = new Dictionary<MSG_COMMAND, Action<Session, byte[]>>();
	readonly List<Session> m_Sessions = new List<Session>();
	TcpListener m_Listener, m_ChatListener;

	/// <summary>Players by account id (the szID the client logs in with).</summary>
	public readonly Dictionary<string, PlayerRecord> Players = new Dictionary<string, PlayerRecord>();

	/// <summary>Every request the server received, in order (game and chat socket).</summary>
	public readonly List<MSG_COMMAND> Received = new List<MSG_COMMAND>();

	public bool Verbose = true;
	public int Port { get; private set; }
	public int ChatPort { get; private set; }

	public GameServer()
	{
		Answers.AddDefaults(this);
	}

	/// <summary>Adds (or replaces) the answer to one request of the game socket.</summary>
	public void Answer<T>(MSG_COMMAND request, Action<Session, T> answer)
	{
		lock (m_Answers) m_Answers[request] = Typed(answer);
	}

	/// <summary>Adds (or replaces) the answer to one request of the chat socket.</summary>
	public void AnswerChat<T>(MSG_COMMAND request, Action<Session, T> answer)
	{
		lock (m_Answers) m_ChatAnswers[request] = Typed(answer);
	}

	static Action<Session, byte[]> Typed<T>(Action<Session, T> answer)
	{
		return (s, frame) =>
		{
			if (frame.Length < Marshal.SizeOf(typeof(T)))
			{
				s.Server.Log(string.Format("{0}: {1} bytes, shorter than {2}", typeof(T).Name, frame.Length, Marshal.SizeOf(typeof(T))));
				return;
			}
			answer(s, CNetConverter.ByteArrayToObject<T>(frame, 0));
		};
	}

	public void Start(int port = DefaultPort, int chatPort = DefaultChatPort)
	{
		m_Listener = new TcpListener(IPAddress.Loopback, port);
		m_Listener.Start();
		Port = ((IPEndPoint)m_Listener.LocalEndpoint).Port;
		new Thread(() => AcceptLoop(m_Listener, false)) { IsBackground = true, Name = "server accept" }.Start();
		if (chatPort >= 0)
		{
			m_ChatListener = new TcpListener(IPAddress.Loopback, chatPort);
			try { m_ChatListener.Start(); }
			catch (SocketException) { m_Listener.Stop(); m_Listener = m_ChatListener = null; throw; }
			ChatPort = ((IPEndPoint)m_ChatListener.LocalEndpoint).Port;
			new Thread(() => AcceptLoop(m_ChatListener, true)) { IsBackground = true, Name = "chat accept" }.Start();
		}
		Log(string.Format("listening on 127.0.0.1:{0} (chat {1})", Port, ChatPort));
	}

	public void Stop()
	{
		if (m_Listener != null) m_Listener.Stop();
		if (m_ChatListener != null) m_ChatListener.Stop();
		m_Listener = m_ChatListener = null;
		foreach (Session s in Sessions) s.Close();
	}

	/// <summary>The open connections (a copy).</summary>
	public List<Session> Sessions
	{
		get { lock (m_Sessions) return new List<Session>(m_Sessions); }
	}

	void AcceptLoop(TcpListener listener, bool chat)
	{
		try
		{
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				Session s = new Session(this, client, chat);
				lock (m_Sessions) m_Sessions.Add(s);
				Log((chat ? "chat" : "game") + " connection " + s.Id);
				s.Run();
			}
		}
		catch (SocketException) { }
		catch (ObjectDisposedException) { }
		catch (InvalidOperationException) { }   // stopped before the thread first listened
	}

	internal void Closed(Session s)
	{
		lock (m_Sessions) m_Sessions.Remove(s);
	}

	internal void Dispatch(Session s, MsgBase head, byte[] frame)
	{
		lock (Received) Received.Add(head.msg);
		Action<Session, byte[]> answer;
		lock (m_Answers) (s.IsChat ? m_ChatAnswers : m_Answers).TryGetValue(head.msg, out answer);
		Log(string.Format("{0} <- {1} ({2} bytes){3}", s.Id, head.msg, head.size, answer == null ? ", no answer" : ""));
		if (answer != null) answer(s, frame);
	}

	public PlayerRecord GetPlayer(string accountId)
	{
		lock (Players)
		{
			PlayerRecord p;
			if (!Players.TryGetValue(accountId, out p))
			{
				p = new PlayerRecord(accountId, Players.Count + 1);
				Players.Add(accountId, p);
			}
			return p;
		}
	}

	/// <summary>Sends one message to every logged-in game connection (an operator's notice).</summary>
	public void Broadcast(MSG_COMMAND command, object msg)
	{
		foreach (Session s in Sessions)
			if (!s.IsChat && s.Player != null) s.Send(command, msg);
	}

	public void Log(string text)
	{
		if (Verbose) Console.WriteLine("[server] " + text);
	}

	// ---- packet building (the client's own classes, laid out by the marshaller as the client reads them)

	/// <summary>Bytes of one or more fixed structs, back to back: the attached info after a message.</summary>
	public static byte[] Join<T>(IList<T> items)
	{
		int size = Marshal.SizeOf(typeof(T));
		byte[] all = new byte[size * items.Count];
		for (int i = 0; i < items.Count; i++)
		{
			object item = items[i];
			Fill(ref item);
			Buffer.BlockCopy(CNetConverter.ObjectToByteArray(item), 0, all, i * size, size);
		}
		return all;
	}

	/// <summary>The wire bytes of a message (plain): header set to the command and the full size.</summary>
	public static byte[] Build(MSG_COMMAND command, object msg, byte[] attached = null)
	{
		Fill(ref msg);
		int fixedSize = Marshal.SizeOf(msg.GetType());
		int total = fixedSize + (attached == null ? 0 : attached.Length);
		FieldInfo head = msg.GetType().GetField("msgBase");
		MsgBase mb = new MsgBase();
		mb.msg = command;
		mb.size = total;
		head.SetValue(msg, mb);
		byte[] bytes = new byte[total];
		Buffer.BlockCopy(CNetConverter.ObjectToByteArray(msg), 0, bytes, 0, fixedSize);
		if (attached != null) Buffer.BlockCopy(attached, 0, bytes, fixedSize, attached.Length);
		return bytes;
	}

	/// <summary>Gives every fixed-size array field (and those of nested structs) its declared length,
	/// keeping what is there, so the marshaller writes exactly the declared size.</summary>
	static void Fill(ref object value)
	{
		foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			Type t = f.FieldType;
			if (t.IsArray)
			{
				MarshalAsAttribute ma = f.GetCustomAttribute<MarshalAsAttribute>();
				if (ma == null) continue;
				Array arr = (Array)f.GetValue(value);
				Array full = Array.CreateInstance(t.GetElementType(), ma.SizeConst);
				if (arr != null) Array.Copy(arr, full, Math.Min(arr.Length, full.Length));
				if (IsPlainStruct(t.GetElementType()))
				{
					for (int i = 0; i < full.Length; i++)
					{
						object e = full.GetValue(i);
						Fill(ref e);
						full.SetValue(e, i);
					}
				}
				f.SetValue(value, full);
			}
			else if (IsPlainStruct(t))
			{
				object inner = f.GetValue(value);
				Fill(ref inner);
				f.SetValue(value, inner);
			}
		}
	}

	static bool IsPlainStruct(Type t)
	{
		return t.IsValueType && !t.IsPrimitive && !t.IsEnum;
	}
}

/// <summary>One client connection: framing by the header's size, the client's cipher on the game
/// socket (the chat socket is plain, as ChatNetworkManager sends it).</summary>
public class Session
{
	static int s_NextId;

	public readonly GameServer Server;
	public readonly bool IsChat;
	public readonly int Id = Interlocked.Increment(ref s_NextId);
	public PlayerRecord Player;
	public long Channel = -1;

	readonly TcpClient m_Client;
	readonly NetworkStream m_Stream;
	readonly Cipher m_Cipher;    // both directions of the client's stream, mirrored
	readonly object m_SendLock = new object();
	byte[] m_Buf = new byte[65536];
	int m_Len;

	public Session(GameServer server, TcpClient client, bool chat)
	{
		Server = server;
		IsChat = chat;
		m_Client = client;
		m_Client.NoDelay = true;
		m_Stream = client.GetStream();
		// A new socket starts both streams from the keys, as the client's Cipher.Init does on connect.
		m_Cipher = chat ? null : new Cipher();
	}

	public void Run()
	{
		new Thread(Loop) { IsBackground = true, Name = "session " + Id }.Start();
	}

	void Loop()
	{
		try
		{
			while (true)
			{
				int n = m_Stream.Read(m_Buf, m_Len, m_Buf.Length - m_Len);
				if (n <= 0) break;
				// The client encrypts with its write stream: the same stream here undoes it.
				if (m_Cipher != null) m_Cipher.EncryptSelf(ref m_Buf, n, m_Len);
				m_Len += n;

				int off = 0;
				while (m_Len - off >= GameServer.HeaderSize)
				{
					MsgBase head = CNetConverter.ByteArrayToObject<MsgBase>(m_Buf, off);
					if (head.size < GameServer.HeaderSize || head.size > m_Buf.Length)
					{
						Server.Log(string.Format("{0}: bad size {1}, closing", Id, head.size));
						Close();
						return;
					}
					if (m_Len - off < head.size) break;
					byte[] frame = new byte[head.size];
					Buffer.BlockCopy(m_Buf, off, frame, 0, head.size);
					off += head.size;
					Server.Dispatch(this, head, frame);
				}
				Buffer.BlockCopy(m_Buf, off, m_Buf, 0, m_Len - off);
				m_Len -= off;
			}
		}
		catch (Exception e)
		{
			if (!(e is System.IO.IOException || e is ObjectDisposedException || e is SocketException))
				Server.Log(Id + ": " + e);
		}
		Close();
	}

	/// <summary>Sends one message of the client's own classes, with attached info after it.</summary>
	public void Send(MSG_COMMAND command, object msg, byte[] attached = null)
	{
		SendRaw(GameServer.Build(command, msg, attached));
		Server.Log(string.Format("{0} -> {1}", Id, command));
	}

	/// <summary>Sends bytes as they are (through the cipher on the game socket).</summary>
	public void SendRaw(byte[] bytes)
	{
		lock (m_SendLock)
		{
			// The client decrypts with its read stream: the same stream here encrypts.
			if (m_Cipher != null) m_Cipher.DecryptSelf(ref bytes, bytes.Length, 0);
			try { m_Stream.Write(bytes, 0, bytes.Length); }
			catch (Exception) { Close(); }
		}
	}

	public bool IsOpen { get { return m_Client.Client != null && m_Client.Connected; } }

	public void Close()
	{
		try { m_Client.Close(); } catch (Exception) { }
		Server.Closed(this);
	}
}
