/*
 * Keeps one TCP connection to the chat server, turns received bytes into message objects and hands
 * each one by reflection to registered receivers and then to this component, and turns chat and
 * system replies into ChatMessage entries for whichever chat view is open. Every connect first
 * waits for an HTTP request to UpdatePatchManager.AppInfoURL to finish within three seconds. After
 * that, CreateTcpClientConnection opens the socket, sends the login switches, starts RecvRoutine
 * (which starts PingRoutine) and replays queued messages. A failed send or receive closes the
 * socket and stream, flashes the broken indicator, queues the unsent message and schedules
 * Reconnect. A null m_TcpClient or m_NetworkStream is the shared sign of a broken link, and most
 * methods check it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Reflection;

public class ChatNetworkManager : SingletonBehaviour<ChatNetworkManager>
{
	/// <summary>
	/// Cap on m_UnShowedMsg: SendChatMessage drops the oldest entry once the count passes 50, and
	/// PushMessage trims the list back to 50.
	/// </summary>
	public const int c_MAX_CHATLOG = 50;

	/// <summary>
	/// GetPort returns 9701 when GetServer yields eServer.review and this port otherwise.
	/// </summary>
	private const int c_nPort = 9700;
	private const int c_nPort_review = 9701;
	/// <summary>
	/// ReShowExceptionWWWMsgBox gives up once m_nReconnectCount exceeds this. With the counter at
	/// 0, the first failed web check is retried and the second shows the error.
	/// </summary>
	private const int c_nConnectPopupCount = 1;

	/// <summary>
	/// Key names are passed through OptionManager.GetPlayerPrefsKey before being read or written,
	/// so the stored keys differ from these literals.
	/// </summary>
	const string c_SaveChatOnNormal = "SaveChatOnNormal";
	const string c_SaveChatOnClub = "SaveChatOnClub";

	/// <summary>
	/// Values stored in the chat flags and sent as the on byte of CS_Talk_Switch.
	/// </summary>
	public const int C_ON = 1;
	public const int C_OFF = 0;

	/// <summary>
	/// Seconds PingRoutine waits between keep-alive switch messages.
	/// </summary>
	private const int MAX_TIMEOUT = 10;

	int m_NormalChatOnF = 0;
	int m_ClubChatOnF = 0;
    /// <summary>
    /// Counts failures since the last successful socket connect. Only CreateTcpClientConnection
    /// resets it to 0, and both retry coroutines compare it against their limits.
    /// </summary>
    int m_nReconnectCount = 0;
	TcpClient m_TcpClient = null;
	NetworkStream m_NetworkStream = null;
	/// <summary>
	/// One entry per sent message for which ResponseMsgInfo.Create returned an object. Each
	/// received command walks the list oldest first.
	/// </summary>
	LinkedList<ResponseMsgInfo> m_WaitResponseMsgList = new LinkedList<ResponseMsgInfo>();
	HashSet<eWaitID> m_WaitIDList = new HashSet<eWaitID>(); //네트워크 페이즈 중에 갱신이 필요한 id를 들고 있다. (딜레이 있는 패킷 처리용)
	/// <summary>
	/// Maps each command to the instance IDs of its receivers. IDs are turned back into objects
	/// through m_ObjDic.
	/// </summary>
	Dictionary<MSG_COMMAND, HashSet<int>> m_MsgReciverDic = new Dictionary<MSG_COMMAND, HashSet<int>>();
	/// <summary>
	/// Deregistrations are queued here and applied by CleanReceivers at the start of the next
	/// ProcMsgs, so a handler that deregisters during dispatch does not change a set that is being
	/// enumerated.
	/// </summary>
	Dictionary<MSG_COMMAND, HashSet<int>> m_MsgReciverDeregDic = new Dictionary<MSG_COMMAND, HashSet<int>>();
	/// <summary>
	/// Unity's null check on a destroyed object returns true, which is how IsNotExistObj finds
	/// stale entries kept here.
	/// </summary>
	Dictionary<int, UnityEngine.Object> m_ObjDic = new Dictionary<int, UnityEngine.Object>(); //instanceID:Object
	/// <summary>
	/// Also set as the socket's ReceiveBufferSize. OnRecv_SC_System_Message reads attached data
	/// from this buffer by offset, so its bytes must stay in place until dispatch of the current
	/// batch ends.
	/// </summary>
	byte[] m_RecvBuf = new byte[1024 * 64];
	/// <summary>
	/// Length of an incomplete message kept at the start of m_RecvBuf. The next Read appends after
	/// it.
	/// </summary>
	int m_CurRecvBufOffset = 0;

	/// <summary>
	/// Run once, on the next SC_Talk_Switch reply, and then cleared.
	/// </summary>
	System.Action m_OnConnect = null;
	public bool IsActivated { get; set; }

	/// <summary>
	/// Messages that could not be written. ReSendMsgCoroutine replays them after the next
	/// successful connect, and a send that fails again re-queues the message.
	/// </summary>
	List<object> m_ReSendMsgList = new List<object>();
	/// <summary>
	/// Matched by exact nickname. AddBlockUser does not check for duplicates.
	/// </summary>
	List<string> m_BlockUserList = new List<string>();

	List<string> m_NoticeList = new List<string>();

	/// <summary>
	/// Chat entries not yet printed into an open chat popup, oldest first.
	/// </summary>
	List<ChatMessage> m_UnShowedMsg = new List<ChatMessage>();

	public List<string> Notice{
		get{ return m_NoticeList; }
	}

	/// <summary>
	/// Set only when SC_Channel_Join reports result 0.
	/// </summary>
	public long Channel { get; private set; }

	private ChatNetworkManager()
	{
	}

	/// <summary>
	/// Completion callback for an asynchronous connect. AsyncState must be the TcpClient, and
	/// EndConnect is skipped when its Client socket is already null.
	/// </summary>
	void CreateTcpClientCallback(IAsyncResult asyncResult)
	{
		TcpClient client = asyncResult.AsyncState as TcpClient;

		// 에러가 난 경우 EndConnect()에서 SocketException이 발생한다.
		if ( null != client.Client )
		{
			// On the callback's thread: the player logs it and goes on.
			try { client.EndConnect(asyncResult); }
			catch ( SocketException e ) { Debug.LogException( e ); }
		}
	}

	int GetPort()
	{
		return GetServer() == eServer.review ? c_nPort_review : c_nPort;
	}

	eServer GetServer()
	{
		eServer specificServer = Singleton<OptionManager>.Instance.Server;
		// A non-negative SpecServer overrides the Server option. For example, SpecServer 2 gives
		// (eServer)2.
		if (Singleton<OptionManager>.Instance.SpecServer >= 0)
		{ // 스페셜 서버로 지정되면.
			specificServer = (eServer)Singleton<OptionManager>.Instance.SpecServer;
		}
		return specificServer;
	}

	// 서버에 연결하기 전 초기화과정.
	public void Initialize()
	{
		// Tears down any connection and clears all receiver tables and queued chat entries. The
		// queued resend messages and response waits are left in place. It then sends a CLEAR
		// system entry to the chat view and shows the broken indicator without flashing, because
		// both connection fields are now null.
		if (m_NetworkStream != null)
		{
			m_NetworkStream.Close();
		}
		m_NetworkStream = null;

		if (m_TcpClient != null)
		{
			m_TcpClient.Close();
		}
		m_TcpClient = null;

		m_RecvBuf.Initialize();
	    m_MsgReciverDic.Clear();
		m_MsgReciverDeregDic.Clear();
		m_ObjDic.Clear();
		m_UnShowedMsg.Clear();

		ChatMessage cm = new ChatMessage();
		cm.ChatType = eChatType.SYSTEM;
		cm.ChatSystemType = eChatSystemType.CLEAR;
		SendChatMessage(cm);
	    SetBrokenState(false);
	}

	void Start()
	{
		// Guards the PlayerPrefs load so it runs only once. The resend list is still cleared on
		// every call.
		if (!IsStarted)
		{
			IsStarted = true;

			// Normal chat defaults to on and club chat defaults to off when nothing is stored.
			m_NormalChatOnF = PlayerPrefs.GetInt(Singleton<OptionManager>.Instance.GetPlayerPrefsKey(c_SaveChatOnNormal), C_ON);
			m_ClubChatOnF = PlayerPrefs.GetInt(Singleton<OptionManager>.Instance.GetPlayerPrefsKey(c_SaveChatOnClub), C_OFF);
		}

		m_ReSendMsgList.Clear();
	}

	public bool IsStarted { get; private set; }

	public int GetWaitResponseMsgListCount()
	{
		return m_WaitResponseMsgList.Count;
	}

	public int GetWaitIDListCount()
	{
		return m_WaitIDList.Count;
	}

	public int GetReSendMsgListCount()
	{
		return m_ReSendMsgList.Count;
	}

	public void InitChat(System.Action OnConnect = null)
	{
		// When already connected, only a normal-chat switch is sent, and OnConnect runs when its
		// SC_Talk_Switch reply arrives.
		if (m_TcpClient != null && m_TcpClient.Connected)
		{
			m_OnConnect = OnConnect;

			CS_Talk_Switch msg = new CS_Talk_Switch();
			msg.type = 0;
			msg.on = (byte)m_NormalChatOnF;
			ReqSendMsg(msg);
		}
		else
		{
			m_OnConnect = OnConnect;
			// With no callback, retryPopcount -1 makes ShowExceptionMsgBox give up silently after
			// a failure. With a callback, 0 shows the error box after the first failure.
			CreateTcpClientAndLogin(m_OnConnect == null ? -1 : 0);
		}
	}

	public byte[] RecvBuf{
		get{ return m_RecvBuf; }
	}

	public void CreateTcpClientAndLogin(int retryPopcount = 0, bool responseChatmsg = false)
	{
		// The socket is only attempted once the web check succeeds. responseChatmsg chooses
		// between a chat-line notice and a message box when retries give up.
		StartCoroutine(CheckWWWConnection(()=> { CreateTcpClientConnection(retryPopcount, responseChatmsg); }, responseChatmsg));
	}

	void CreateTcpClientConnection(int retryPopcount,bool responseChatmsg)
	{
		try
		{
			if (m_NetworkStream != null)
				m_NetworkStream.Dispose();
			if (m_TcpClient != null)
				m_TcpClient.Close();
			m_NetworkStream = null;
			// StopCoroutine by string stops only coroutines started by that same string, so
			// RecvRoutine and PingRoutine must keep being started by name.
			StopCoroutine("RecvRoutine");
			StopCoroutine("PingRoutine");
			// Dropping any partial message from the old connection keeps it from being joined to
			// the new stream's bytes.
			m_CurRecvBufOffset = 0;

			// The client is used only if it reports Connected right after creation. Otherwise
			// control falls through to the failure block below.
			m_TcpClient = NetworkManager.Instance.CreateTcpClient(NetworkManager.Instance.GetHost(), GetPort());

			if (m_TcpClient != null && m_TcpClient.Connected)
			{
				m_TcpClient.ReceiveBufferSize = m_RecvBuf.Length;
				// Disables Nagle's algorithm so small chat packets are sent at once.
				m_TcpClient.NoDelay = true;

				m_NetworkStream = m_TcpClient.GetStream();
				m_nReconnectCount = 0;

				// The login switches are written before RecvRoutine starts. Their replies stay in
				// the socket until the first poll.
				ReqLogin();
				StartCoroutine("RecvRoutine");
				// Messages queued while disconnected are replayed one per frame.
				StartCoroutine(ReSendMsgCoroutine());
				// Both fields are now set, so this hides the broken indicator.
				SetBrokenState();
				return;
			}
		}
		catch (System.Exception e)
		{
			Debug.Log("CreateTcpClientConnection Exception " + e.Message);
		}

		{
			// Reached after an exception or a client that did not connect. ShowExceptionMsgBox
			// then decides whether to retry.
			Debug.Log("Connect fail by CreateTcpClientConnection");
			if (m_TcpClient != null)
				m_TcpClient.Close();
			if (m_NetworkStream != null)
				m_NetworkStream.Dispose();

			m_TcpClient = null;
			m_NetworkStream = null;
			SetBrokenState(true);
			m_nReconnectCount++;
			StopCoroutine("RecvRoutine");
			StartCoroutine(ShowExceptionMsgBox(retryPopcount, responseChatmsg));
		}
	}

	/// <summary>
	/// Waits one second, then decides. For example, with retryPopcount 1 and the counter at 0, the
	/// first failure raises the count to 1 (1 &gt; 1 is false, so it retries) and the second raises
	/// it to 2, which gives up. Each retry goes through the web check again.
	/// </summary>
	IEnumerator ShowExceptionMsgBox(int retryPopcount, bool responseChatmsg)
	{
		yield return new WaitForSeconds(1f);
		if (retryPopcount < 0)
		{
			SetBrokenState();
			yield break;
		}

		if(m_nReconnectCount > retryPopcount)
		{
			SetBrokenState();
			if (responseChatmsg)
			{
				ChatMessage cm = new ChatMessage();
				cm.ChatType = eChatType.SYSTEM;
				cm.ChatSystemType = eChatSystemType.NOTICE;

				string temp = SingletonBehaviour<DBManager>.Instance.GetText("ch_chat_message_error");
				// Builds one color-tagged line: the system writer label followed by the error
				// text.
				cm.Message = string.Format("[FFDBB0]{0} {1}[-]", SingletonBehaviour<DBManager>.Instance.GetText("ch_chat_writer_system"), temp);
				SendChatMessage(cm);
			}
			else
			{
				NetworkManager.Instance.ExceptionMsgBox.Open(null, string.Empty, "ch_chat_server_error");
				// Hiding the close button leaves the error box without that way to dismiss it.
				if (NetworkManager.Instance.ExceptionMsgBox.m_CloseBtn != null)
				{
					NetworkManager.Instance.ExceptionMsgBox.m_CloseBtn.gameObject.SetActive(false);
				}
			}
		}
		else 
		{
			SetBrokenState(true);
			CreateTcpClientAndLogin(retryPopcount, responseChatmsg);
		}
	}


	void SetBrokenState(bool flash = false)
	{
		// Broken means either the client or the stream is missing. Keep-alive pings stop because
		// they would only fail.
		bool isBroken = (m_TcpClient == null || m_NetworkStream == null);
		if(isBroken){
			StopCoroutine("PingRoutine");
		}
		GameObject brokenObj = null;
		if (MenuMain.instance != null)
		{
			brokenObj = MenuMain.instance.ChatServerBroken;
		}
		if (PopupPanelManager.Instance != null)
		{
			// When both exist, the popup panel's indicator wins over the main menu's.
			brokenObj = PopupPanelManager.Instance.m_ChatServerBroken;
		}

		if (brokenObj != null)
		{
			brokenObj.SetActive(isBroken);
			var aniGroup = brokenObj.GetComponent<TweenAlphaGroup>();
			// Flashing restarts the alpha tween. Otherwise the tween is disabled and every child
			// widget is forced to full alpha, so an active indicator stays fully visible.
			if (flash)
			{
				aniGroup.Reset();
				aniGroup.Play(true);
			}
			else
			{
				aniGroup.enabled = false;
				var widgets = new List<UIWidget>(brokenObj.GetComponentsInChildren<UIWidget>());
				foreach (var w in widgets)
				{
					w.alpha = 1;
				}
			}
		}
	}


	/// <summary>
	/// Polls once per fixed update and reads only when DataAvailable, so Read does not block the
	/// main thread. New bytes land after any leftover partial message. For example, 10 leftover
	/// bytes plus a 90-byte read gives ProcMsgs a total of 100.
	/// </summary>
	IEnumerator RecvRoutine()
	{
		StartCoroutine("PingRoutine");
		while (true)
		{
            // Ends the loop when another path has already torn the connection down.
            if (m_TcpClient == null || m_NetworkStream == null)
            {
                SetBrokenState();
                yield break;
            }

            // C# forbids yield return inside a try that has a catch, which is why the frame wait
            // sits after this block.
            try
            {
            if (m_NetworkStream.DataAvailable)
            {
                int recvSize = m_NetworkStream.Read(m_RecvBuf, m_CurRecvBufOffset, m_RecvBuf.Length - m_CurRecvBufOffset);
                if (recvSize > 0)
                {
                    ProcMsgs(recvSize + m_CurRecvBufOffset,
                        m_RecvBuf, ref m_CurRecvBufOffset);
                }
            }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                if (m_TcpClient != null)
                    m_TcpClient.Close();
                if (m_NetworkStream != null)
                    m_NetworkStream.Dispose();

                m_TcpClient = null;
                m_NetworkStream = null;
                SetBrokenState(true);
                m_nReconnectCount++;
                // Reconnect is invoked by name after 0.1 s and retries with retryPopcount 1 and a
                // chat-line notice.
                Invoke("Reconnect", 0.1f);
                yield break;
            }
            yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Every MAX_TIMEOUT seconds it resends the normal-chat switch. Each reply reaches
	/// OnRecv_SC_Talk_Switch, which would also run a pending m_OnConnect.
	/// </summary>
	IEnumerator PingRoutine()
	{
		while (true)
		{
			yield return new WaitForSeconds(MAX_TIMEOUT);

			CS_Talk_Switch msg = new CS_Talk_Switch();
			msg.type = 0;
			msg.on = (byte)m_NormalChatOnF;
			ReqSendMsg(msg);
		}
	}

	/// <summary>
	/// Predicate for RemoveWhere. It returns true when the ID has no stored object, or when the
	/// stored object was destroyed, in which case that stale entry is removed too.
	/// </summary>
	bool IsNotExistObj(int id)
	{
		UnityEngine.Object obj = null;

		if (m_ObjDic.TryGetValue(id, out obj))
		{	// 인스턴스가 존재한다면
			if (!obj)
			{
				m_ObjDic.Remove(id);
				return true;
			}
			return false;
		}
		// 인스턴스가 없기때문에 지울 대상이다.
		return true;
	}

	/// <summary>
	/// First drops dead IDs from every command set, then applies all queued deregistrations and
	/// empties the queue.
	/// </summary>
	void CleanReceivers()
	{
		// 지워줄 항목을 정리한다.
		foreach (var recvGroup in m_MsgReciverDic.Values)
		{	// Dictionary를 하나씩 받아서
			int deletedCount = recvGroup.RemoveWhere(IsNotExistObj);
			if (deletedCount > 0)
			{
				Debug.Log(string.Format("{0} Receivers are not exist.", deletedCount));
			}
		}
		foreach (var deregGroup in m_MsgReciverDeregDic)
		{	// Remove 리스트 도 정리한다.
			foreach (int instanceId in deregGroup.Value)
			{
				RemoveMsgReceiver(deregGroup.Key, instanceId);
			}
		}
		m_MsgReciverDeregDic.Clear();
	}

	// 메시지를 파싱해서 처리한다.
	// 송신이 되었을 때와 비동기 폴링으로 확인이 된 수신 메시지가 처리되는 곳이다.
	//- 전송할 데이터의 크기가, 보낼 바이트의 배열의 크기를 넘으면, 그 다음 데이터가 이미 들어있음.
	//- 전송할 데이터 타입과 크기도,, 그 다음 데이터가 있는 상태. 
	// 따라서 메시지 Offset + MaxSize 수치로 처리 가능.
	void ProcMsgs(int totalRecvSize, byte[] arRecvBuf, ref int CurRecvBufOffset)
	{
		int curRecv = 0;
		// Reset first, so a batch that is consumed exactly leaves the next Read starting at 0.
		CurRecvBufOffset = 0;

		//사용하지 않는 Receiver(삭제된 인스턴스)는 여기서 제거
		CleanReceivers();

		// Walks the messages by each header's size field. For example, with a total of 100 and
		// messages of 40 and 70 bytes, the first is handled and curRecv becomes 40. Since 40 + 70
		// > 100, the 60-byte tail is copied to index 0, the offset becomes 60, and the next Read
		// fills from there.
		while (curRecv < totalRecvSize)
		{

			//헤더만 우선 읽어본다
			MsgBase msgBase = CNetConverter.ByteArrayToObject<MsgBase>(arRecvBuf, curRecv);

			// 메시지 하나의 길이가 전체 길이를 넘어갔을 때. 남은 데이터를 버퍼 앞으로 옮긴다.
			if (curRecv + msgBase.size > totalRecvSize)
			{
				CurRecvBufOffset = totalRecvSize - curRecv;

				Buffer.BlockCopy(arRecvBuf, curRecv, arRecvBuf, 0, CurRecvBufOffset);
				break;
			}
			else
			{
				Debug.Log(msgBase);
			}

			Type recvResponseType = NetworkManager.Instance.GetMsgType(msgBase.msg);
			//수신하기로 정의되어있는 메시지가 아님.
			if (recvResponseType == null)
			{
				// A zero size would never advance curRecv, so the quit box is opened and parsing
				// stops instead of looping.
				if (msgBase.size == 0)//수신받는 사이즈가 0이면...
				{
					AppBackButtonManager.Instance.OpenQuitMsgBox("error_network_3");
					break;
				}

				curRecv += msgBase.size;
				continue;
			}
			//수신한 내용을 오브젝트로 재생성
			//타입은 MsgBase의 msg (MSG_COMMAND)
			object recvResponse = CNetConverter.ByteArrayToObject(arRecvBuf, recvResponseType, curRecv);

			UnityEngine.Object receiver = null;
			HashSet<int> receiverSet = null;
			m_MsgReciverDic.TryGetValue(msgBase.msg, out receiverSet);
			// 첨부된 정보가 있는지 확인.
			// 첨부되어 있을 시 OnRecv_XXX(msg, offset) 형태로 호출한다.
			if (msgBase.HasAttachedInfo())
			{
				if (receiverSet != null)
				{
					foreach (var id in receiverSet)
					{
						if (m_ObjDic.TryGetValue(id, out receiver))
						{
							//응답받았던 값을 각 함수로 Wrap
							ProcMsgAttachedInfo(recvResponse, curRecv, receiver);
						}
					}
				}
				// This component always receives the message after the registered receivers, so
				// its own OnRecv_ handlers run last.
				ProcMsgAttachedInfo(recvResponse, curRecv, this);
			}
			else
			{
				if (receiverSet != null)
				{
					foreach (var id in receiverSet)
					{
						if (m_ObjDic.TryGetValue(id, out receiver))
						{
							//응답받았던 값을 각 함수로 Wrap
							ProcMsg(recvResponse, receiver);
						}
					}
				}
				ProcMsg(recvResponse, this);
			}

			// Response waits are updated only after every handler has run.
			UpdateWaitResponseMsgList(msgBase.msg);

			curRecv += msgBase.size;
		}
	}

	/// <summary>
	/// Looks up OnRecv_ plus the message type name, public or non-public, on the receiver's runtime
	/// type. A receiver without it is skipped. GetMethod throws when a type declares more than one
	/// overload of that name.
	/// </summary>
	void ProcMsg(object msg, UnityEngine.Object receiver)
	{
		// Unity's == also treats destroyed objects as null here.
		if (receiver == null)
			return;

		//메시지의 클래스명으로 함수 호출
		MethodInfo method = receiver.GetType().GetMethod(string.Format("OnRecv_{0}", msg.GetType().Name),
			(System.Reflection.BindingFlags)(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public));
		if (method != null)
			method.Invoke(receiver, new object[] { msg });
	}

	void ProcMsgAttachedInfo(object msg, int offset, UnityEngine.Object receiver)
	{
		if (receiver == null)
			return;

		//메시지의 클래스명으로 함수 호출
		MethodInfo method = receiver.GetType().GetMethod(string.Format("OnRecv_{0}", msg.GetType().Name),
			(System.Reflection.BindingFlags)(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public));
		if (method != null)
			method.Invoke(receiver, new object[] { msg, offset + CNetConverter.GetSize(msg.GetType()) });
	}

	// 서버로부터 받는 메시지.
	public void RegMsgReceiver(MSG_COMMAND msgCmd, UnityEngine.Object receiver)
	{
		HashSet<int> instanceIdSet = null;
		if (!m_MsgReciverDic.TryGetValue(msgCmd, out instanceIdSet))
		{
			instanceIdSet = new HashSet<int>();
			m_MsgReciverDic.Add(msgCmd, instanceIdSet);
		}
		int instanceId = receiver.GetInstanceID();
		instanceIdSet.Add(instanceId);
		m_ObjDic[instanceId] = receiver;

		if (m_MsgReciverDeregDic.TryGetValue(msgCmd, out instanceIdSet))
		{
			instanceIdSet.Remove(instanceId);
		}
	}

	/// <summary>
	/// The object reference is kept while any other command still lists the ID.
	/// </summary>
	void RemoveMsgReceiver(MSG_COMMAND msgCmd, int id)
	{
		HashSet<int> instanceIdSet;
		if (m_MsgReciverDic.TryGetValue(msgCmd, out instanceIdSet))
		{
			instanceIdSet.Remove(id);
		}

		// 다른 메시지에서 id가 존재하는지 체크.
		foreach (var instanceIdHashSet in m_MsgReciverDic.Values)
		{
			if (instanceIdHashSet.Contains(id))
			{	//존재하면 완전 삭제는 하지 않고 return;
				return;
			}
		}
		// 다른 메시지에 존재하지 않으므로 객체 참고에서 지워준다.
		m_ObjDic.Remove(id); // 참조를 지운다.
	}

	/// <summary>
	/// Only queues the removal. Messages later in the batch being dispatched still reach the
	/// receiver, and the removal takes effect when the next batch starts.
	/// </summary>
	public void DeregMsgReceiver(MSG_COMMAND msgCmd, UnityEngine.Object receiver)
	{
		HashSet<int> instanceIdSet;
		if (!m_MsgReciverDeregDic.TryGetValue(msgCmd, out instanceIdSet))
		{
			instanceIdSet = new HashSet<int>();
			m_MsgReciverDeregDic.Add(msgCmd, instanceIdSet);
		}
		instanceIdSet.Add(receiver.GetInstanceID());
	}

	// recv에 대한 응답을 받아서 리스트에서 삭제.
	// 콜백이 전부 끝나지 않았을 경우를 위해서 상위부의 메시지 리스너 호출이 끝나면 삭제한다.
	void UpdateWaitResponseMsgList(MSG_COMMAND recvMsgCmd)
	{
		bool isStop = false;
		bool isRemove = false;

		{
			for (var it = m_WaitResponseMsgList.First; it != null;)
			{
				var cur = it;
				it = it.Next;
				cur.Value.OnRecv(recvMsgCmd, out isStop, out isRemove);

				if (isRemove)
				{
					m_WaitResponseMsgList.Remove(cur);
				}
				if (isStop)
				{
					break;
				}
			}
		}

		if (m_WaitResponseMsgList.Count == 0 && m_WaitIDList.Count == 0)
		{
		}
	}

	/// <summary>
	/// Removes only the oldest entry waiting on this sent command.
	/// </summary>
	void RemoveWaitResponse(MSG_COMMAND sendMsgCmd)
	{
		{
			for (var it = m_WaitResponseMsgList.First; it != null;)
			{
				var cur = it;
				it = it.Next;
				if (cur.Value.SendMsgCmd == sendMsgCmd)
				{
					m_WaitResponseMsgList.Remove(cur);
					break;
				}
			}
		}

		if (m_WaitResponseMsgList.Count == 0 && m_WaitIDList.Count == 0)
		{
		}
	}

	public void ClearWaitResponseMsgList()
	{
		m_WaitResponseMsgList.Clear();
		m_WaitIDList.Clear();
	}

	public void OnApplicationPause(bool bPause)
	{
		// Resuming with a live-looking connection checks reachability before sending a switch.
		if (bPause == false)
		{
			if (m_TcpClient != null)
			{
				if (m_NetworkStream != null)
				{
					CS_Talk_Switch msg = new CS_Talk_Switch();
					msg.type = 0;
					msg.on = (byte)m_NormalChatOnF;
					StartCoroutine(CheckDummyTcpClient(msg));
				}
			}
		}
	}

	IEnumerator CheckDummyTcpClient(object sendMsg)
	{
		if (sendMsg == null)
			yield break;

		// On a first-try success the switch is sent at once, because onSuccessFirst replaces
		// onSuccess. On failure the message is queued, and a later successful retry runs
		// CreateTcpClientAndLogin(1), which replays it.
		StartCoroutine(CheckWWWConnection(()=>
		{
			CreateTcpClientAndLogin(1);
		}, false, ()=> 
		{
			ReqSendMsg(sendMsg);
		}, ()=> 
		{
			m_ReSendMsgList.Add(sendMsg);
		}));
	}

	/// <summary>
	/// Waits one second, then either gives up with a notice or a message box, or reruns the web
	/// check with only onSuccess, which drops the first-try callbacks.
	/// </summary>
	IEnumerator ReShowExceptionWWWMsgBox(System.Action onSuccess, bool responseChatMsg)
	{
		yield return new WaitForSeconds(1f);
		if(m_nReconnectCount > c_nConnectPopupCount)
		{
			SetBrokenState();
			if(responseChatMsg)
			{
				ChatMessage cm = new ChatMessage();
				cm.ChatType = eChatType.SYSTEM;
				cm.ChatSystemType = eChatSystemType.NOTICE;

				string temp = SingletonBehaviour<DBManager>.Instance.GetText("ch_chat_message_error");
				cm.Message = string.Format("[FFDBB0]{0} {1}[-]", SingletonBehaviour<DBManager>.Instance.GetText("ch_chat_writer_system"), temp);
				SendChatMessage(cm);
			}
			else
			{
				NetworkManager.Instance.ExceptionMsgBox.Open(null, string.Empty, "ch_chat_server_error");
				if (NetworkManager.Instance.ExceptionMsgBox.m_CloseBtn != null)
				{
					NetworkManager.Instance.ExceptionMsgBox.m_CloseBtn.gameObject.SetActive(false);
				}
			}
		}else 
		{
			SetBrokenState(true);
			StartCoroutine(CheckWWWConnection(onSuccess, responseChatMsg));
		}
	}

	IEnumerator CheckWWWConnection(System.Action onSuccess, bool responseChatMsg
		,System.Action onSuccessFirst = null, System.Action onFailFirst = null)
	{
		// Time.deltaTime is summed each frame. The request fails once the sum reaches 3 seconds.
		float fLocalTime = 0f;
		float fTimeOut = 3f;
		bool result = true;

		using (WWW AssetApp = new WWW(UpdatePatchManager.AppInfoURL))
		{
			while (!AssetApp.isDone)
			{
				fLocalTime += Time.deltaTime;
				if (fLocalTime >= fTimeOut)
				{
					result = false; 
					yield return null; 
					break;
				} 
				if (!string.IsNullOrEmpty(AssetApp.error))
				{
					break;
				}
				yield return null;
			}
			if (result)
			{
				yield return AssetApp;
			}

			// Any failure closes the socket, because a link that cannot reach the web check is
			// treated as broken.
			if (!result || AssetApp.error != null)
			{	//타임아웃이나, 에러가 발생했을 경우.
				if (m_TcpClient != null)
				{
					m_TcpClient.Close();
				}
				if (m_NetworkStream != null)
				{
					m_NetworkStream.Dispose();
				}

				m_TcpClient = null;
				m_NetworkStream = null;

				if (onFailFirst != null)
				{
					onFailFirst();
				}
				m_nReconnectCount++;
				AssetApp.Dispose();

				SetBrokenState(true);

				StartCoroutine(ReShowExceptionWWWMsgBox(onSuccess, responseChatMsg));
				yield break;
			}
			AssetApp.Dispose();
		}
		// onSuccess runs only when no onSuccessFirst is given.
		if (onSuccessFirst != null)
		{
			onSuccessFirst();
		}
		else if(onSuccess != null)
		{
			onSuccess();
		}
	}

	// 로그인.
	public void ReqLogin()
	{
		CS_Talk_Switch msg = new CS_Talk_Switch();

		// 전체 채팅
		msg.type = 0;
		msg.on = (byte)m_NormalChatOnF;
		ReqSendMsg(msg);

		// 클럽 채팅
		msg.type = 1;
		msg.on = (byte)m_ClubChatOnF;
		ReqSendMsg(msg);
	}

	//Sync 보내기
	public bool ReqSendMsg(object Msg)
	{
		Debug.Log(Msg);

		try
		{
			if (m_TcpClient == null || m_NetworkStream == null)
			{
				// 보낼수 없는 메시지라면 Resend 리스트에 담아두기
				m_ReSendMsgList.Add(Msg);

				// 서버에게 메시지를 보낼수 없으니 다시 서버와 접속 시도
				CreateTcpClientAndLogin(1, true);
				return false;
			}

			//obj to byte
			byte[] baSendData = CNetConverter.ObjectToByteArray(Msg);

			// The header is parsed back from the bytes just built to get the command that keys the
			// response wait.
			MsgBase msgBase = CNetConverter.ByteArrayToObject<MsgBase>(baSendData, 0);

			m_NetworkStream.Write(baSendData, 0, baSendData.Length);

			//메시지 응답의 동기화
			ResponseMsgInfo info = ResponseMsgInfo.Create(msgBase.msg);
			if (info != null)
			{
				m_WaitResponseMsgList.AddLast(info);
			}

			return true;
		}
		catch (Exception)
		{
			Debug.Log("m_TcpClient.Connected == false");
			if (m_TcpClient != null)
				m_TcpClient.Close();
			if (m_NetworkStream != null)
				m_NetworkStream.Dispose();

			m_TcpClient = null;
			m_NetworkStream = null;
			SetBrokenState(true);
			StopCoroutine("RecvRoutine");

			// 보내지 못한 메시지는 Resend 리스트에 담아두기
			m_ReSendMsgList.Add(Msg);
			// 보내지 못한 메시지 확인하기
			Debug.Log(Msg.GetType());

			m_nReconnectCount++;
			// 서버 다시 연결하기
			Invoke("Reconnect", 0.1f);

			return false;
		}
	}

	void Reconnect()
	{
		CreateTcpClientAndLogin(1, true);
	}

	/// <summary>
	/// The list is copied and cleared first, because ReqSendMsg adds a message back when its send
	/// fails again.
	/// </summary>
	IEnumerator ReSendMsgCoroutine()
	{
		var resendList = new List<object>(m_ReSendMsgList);
		m_ReSendMsgList.Clear();
		foreach (var SendMsg in resendList)
		{
			Debug.Log(SendMsg);
			ReqSendMsg(SendMsg);
			yield return null;
		}
	}

	void OnRecv_SC_Talk_Switch(SC_Talk_Switch msg)
	{
		Debug.Log(string.Format("SC_Talk_Switch {0} {1}", msg.type, msg.on));
		if (m_OnConnect != null)
		{
			m_OnConnect();
			// Cleared so later keep-alive replies do not run the callback again.
			m_OnConnect = null;
		}
	}

	void OnRecv_SC_Talk_Ignore(SC_Talk_Ignore msg)
	{
		Debug.Log(string.Format("SC_Talk_Ignore {0}", msg.result));

		ChatMessage cm = new ChatMessage();
		cm.ChatType = eChatType.SYSTEM;
		cm.ChatSystemType = eChatSystemType.NOTICE;

		string temp = SingletonBehaviour<DBManager>.Instance.GetText("ch_chat_continuous_input_fail");
		cm.Message = string.Format("[FFDBB0]{0} {1}[-]",
			SingletonBehaviour<DBManager>.Instance.GetText("ch_chat_writer_system"), temp);
		SendChatMessage(cm);
	}

	void OnRecv_SC_Channel_Join(SC_Channel_Join msg)
	{
		Debug.Log(string.Format("SC_Channel_Join {0} {1}", msg.channel, msg.result));

		// Result 0 means the join succeeded. Any other value is shown as a full-channel notice.
		if (msg.result == 0)
		{
			this.Channel = msg.channel;

			ChatMessage cm = new ChatMessage();
			cm.ChatType = eChatType.SYSTEM;
			cm.ChatSystemType = eChatSystemType.CHANNEL_ENTER;

			string temp = string.Format(
				SingletonBehaviour<DBManager>.Instance.GetText("ch_chat_channel_enter"), msg.channel);
			cm.Message = string.Format("[FFDBB0]{0} {1}[-]",
				SingletonBehaviour<DBManager>.Instance.GetText("ch_chat_writer_system"), temp);
			SendChatMessage(cm);
		}
		else
		{
			ChatMessage cm = new ChatMessage();
			cm.ChatType = eChatType.SYSTEM;
			cm.ChatSystemType = eChatSystemType.NOTICE;

			string temp = string.Format(
				SingletonBehaviour<DBManager>.Instance.GetText("ch_chat_channel_full_error"), msg.channel);
			cm.Message = string.Format("[FFDBB0]{0} {1}[-]",
				SingletonBehaviour<DBManager>.Instance.GetText("ch_chat_writer_system"), temp);
			SendChatMessage(cm);
		}
	}

	void OnRecv_SC_Channel_Disconnect(SC_Channel_Disconnect msg)
	{
		Debug.Log(string.Format("SC_Channel_Disconnect {0} {1}", msg.channel, msg.result));
	}

	void OnRecv_C2C_Talk(C2C_Talk msg)
	{
		Debug.Log(string.Format("C2C_Talk {0} {1}:{2}", msg.type,
			Util.GetStringTrimNull(msg.nickname), Util.GetStringTrimNull(msg.chat)));

		ChatMessage cm = new ChatMessage();
		// Type 0 is normal chat and every other value is club chat.
		cm.ChatType = (eChatType)(msg.type == 0 ? eChatType.NORMAL : eChatType.CLUB);
		cm.Nickname = Util.GetStringTrimNull(msg.nickname);

		string temp = null;
		// 블록 유저인지 판별(아예 보내지를 않음)
		if (IsBlockUser(cm.Nickname))
			return;
		if (cm.ChatType == eChatType.NORMAL)
		{
			// Escaping keeps color tags in a nickname or chat text from being applied.
			temp = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ch_chat_writer_user"), NGUIText.EscapeSymbols(cm.Nickname));
			cm.Message = string.Format("[FFFFFF]{0} {1}[-]", temp, NGUIText.EscapeSymbols(Util.GetStringTrimNull(msg.chat)));
			// Drops the last character of the formatted writer label to get the underlined span,
			// so the label must not be empty. For example, a label "Abc:" underlines "Abc".
			temp = temp.Substring(0, temp.Length - 1);
			cm.UnderlineColor = ChatMessage.NORMAL_U;
		}
		else
		{
			temp = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ch_chat_writer_club"), NGUIText.EscapeSymbols(cm.Nickname));
			cm.Message = string.Format("[699AFF]{0} {1}[-]", temp, NGUIText.EscapeSymbols(Util.GetStringTrimNull(msg.chat)));
			temp = temp.Substring(0, temp.Length - 1);
			cm.UnderlineColor = ChatMessage.CLUB_U;
		}

		if (!cm.IsMine)
		{
			// IndexOf takes the first match in the message, so the span sits on the label near the
			// front.
			cm.UnderlineStartInd = cm.Message.IndexOf(temp);
			cm.UnderlineEndInd = cm.UnderlineStartInd + temp.Length;
		}

		SendChatMessage(cm);
	}

	/// <summary>
	/// attachedInfoStartOffset comes from ProcMsgAttachedInfo. The card or item is read straight
	/// from RecvBuf, so this must run during ProcMsgs, before the buffer is overwritten.
	/// </summary>
	void OnRecv_SC_System_Message(SC_System_Message msg, int attachedInfoStartOffset)
	{
		Debug.Log(string.Format("SC_System_Message {0}: {1} {2} {3}",
			Util.GetStringTrimNull(msg.nickname), msg.get_type, msg.get, msg.param));

		ChatMessage cm = new ChatMessage();
		cm.ChatType = eChatType.SYSTEM;
		cm.ChatSystemType = eChatSystemType.GET;
		cm.Nickname = Util.GetStringTrimNull(msg.nickname);
		cm.GetPath = msg.get_type;
		cm.OrgMessage = SingletonBehaviour<DBManager>.Instance.GetText("ch_chat_gain_" + cm.GetPath);

		// Anything but COST carries a BasicCardEx. COST carries a BasicItemInfo.
		if (msg.get != (int)eCHAT_REWARD_TYPE.COST)
		{
			BasicCardEx receive = CNetConverter.ByteArrayToObject<BasicCardEx>(this.RecvBuf, attachedInfoStartOffset);
			InvenCard gettedCard = new InvenCard(ref receive, eINVENCARD_OWN.FRIEND);

			cm.Card = gettedCard;
			cm.GetPathParam = msg.param;
			Character cInfo = gettedCard.CharInfo;
			Color temp = Singleton<ResourceManager>.Instance.GetElementColor(cInfo.Ch_Element);
			// Color tag first, then grade text and name, closed with [-]. The underline spans this
			// whole segment in the element's color.
			string valueName = string.Format("{2}{0} {1}[-]",
				string.Format(SingletonBehaviour<DBManager>.Instance.GetText("Gacha_info_grade"), cInfo.Ch_Value)
				, SingletonBehaviour<DBManager>.Instance.GetText(cInfo.Ch_Name_ID_Symbol)
				, UIUtil.GetEncodeColor(temp));

			string tempStr = string.Format(cm.OrgMessage, NGUIText.EscapeSymbols(cm.Nickname), valueName);
			cm.Message = string.Format("[FFDBB0]{0} {1}[-]", SingletonBehaviour<DBManager>.Instance.GetText("ch_chat_writer_system"), tempStr);
			cm.UnderlineColor = temp;
			cm.UnderlineStartInd = cm.Message.IndexOf(valueName);
			cm.UnderlineEndInd = cm.UnderlineStartInd + valueName.Length;
		}
		else
		{
			BasicItemInfo receive = CNetConverter.ByteArrayToObject<BasicItemInfo>(this.RecvBuf, attachedInfoStartOffset);
			cm.Stone = new SpiritStone(receive);

			Color temp = Singleton<ResourceManager>.Instance.GetElementColor(cm.Stone.ItemInfo.It_Element);
			string valueName = string.Format("{2}{0} {1}[-]",
				string.Format(SingletonBehaviour<DBManager>.Instance.GetText("Gacha_info_grade"), cm.Stone.ItemInfo.It_Value)
				, SingletonBehaviour<DBManager>.Instance.GetText(cm.Stone.ItemInfo.It_na_id)
				, UIUtil.GetEncodeColor(temp));

			string tempStr = string.Format(cm.OrgMessage, NGUIText.EscapeSymbols(cm.Nickname), valueName);
			cm.Message = string.Format("[FFDBB0]{0} {1}[-]", SingletonBehaviour<DBManager>.Instance.GetText("ch_chat_writer_system"), tempStr);
			cm.UnderlineColor = temp;
			cm.UnderlineStartInd = cm.Message.IndexOf(valueName);
			cm.UnderlineEndInd = cm.UnderlineStartInd + valueName.Length;
		}
		SendChatMessage(cm);
	}

	public bool NormalChatF
	{
		get { return m_NormalChatOnF == C_ON; }
		// Only stores the flag. The server learns the new value with the next switch message, such
		// as a keep-alive or login.
		set
		{
			m_NormalChatOnF = value ? C_ON : C_OFF;

			PlayerPrefs.SetInt(Singleton<OptionManager>.Instance.GetPlayerPrefsKey(c_SaveChatOnNormal), m_NormalChatOnF);
		}
	}

	public bool ClubChatF
	{
		get { return m_ClubChatOnF == C_ON; }
		set
		{
			m_ClubChatOnF = value ? C_ON : C_OFF;

			PlayerPrefs.SetInt(Singleton<OptionManager>.Instance.GetPlayerPrefsKey(c_SaveChatOnClub), m_ClubChatOnF);
		}
	}

	/// <summary>
	/// Prints into an open battle chat panel or an active chat popup if there is one. Otherwise it
	/// queues the entry and may show a mini chat on the first active UIAnchor.
	/// </summary>
	void SendChatMessage(ChatMessage cm)
	{
		if (LoadSceneManager.Instance.eLoadScene == eSCENE.BATTLE && PopupPanelManager.Instance != null && PopupPanelManager.Instance.IsChatOpen())
		{
			PopupPanelManager.Instance.ChatPanelPopup.PrintChatMessage(cm);
			return;
		}

		if (MsgBoxManager.Instance != null && MsgBoxManager.Instance.ChatPopup != null && MsgBoxManager.Instance.ChatPopup.gameObject.activeSelf)
		{
			MsgBoxManager.Instance.ChatPopup.PrintChatMessage(cm);
			return;
		}

		m_UnShowedMsg.Add(cm);
		// Keeps at most 50 entries by dropping the oldest.
		if (m_UnShowedMsg.Count > c_MAX_CHATLOG)
		{
			m_UnShowedMsg.RemoveAt(0);
		}

		bool tutorialA = TutorialManager.CreateInstance;
		if (tutorialA)
		{// 튜토리얼에서는 작은 창이 뜨지 않도록.
			return;
		}

		// 자신 포획 재료 획득 시에는 안뜨게.
		if (cm.ChatType == eChatType.SYSTEM && cm.ChatSystemType == eChatSystemType.GET && cm.IsMine)
		{
			return;
		}

		var objs = NGUITools.FindActive<UIAnchor>();
		if (objs.Length > 0)
		{
			var uiAnchor = objs[0];
			ChatElement existChatElement = uiAnchor.transform.gameObject.GetComponentInChildren<ChatElement>();
			if (existChatElement != null)
			{
				// An existing mini chat is reused when it accepts the message. Otherwise it is
				// destroyed and a fresh one is created.
				if (existChatElement.SetChatMessage(cm))
				{
					return;
				}
				else
				{
					Destroy(existChatElement.gameObject);
				}
			}

			GameObject miniChatObj = Instantiate(Resources.Load("Prefab/Main/MiniChatItem")) as GameObject;
			DontDestroyOnLoad(miniChatObj);
			miniChatObj.transform.parent = uiAnchor.transform;
			miniChatObj.transform.localPosition = Vector3.up * 400 + Vector3.back * 220;
			miniChatObj.transform.localScale = Vector3.one;
			miniChatObj.GetComponent<ChatElement>().SetChatMessage(cm);
		}
	}

	/// <summary>
	/// Hands out a copy and empties the queue, so each entry is returned once.
	/// </summary>
	public List<ChatMessage> PopMessage()
	{
		var item = new List<ChatMessage>();
		item.AddRange(m_UnShowedMsg);
		m_UnShowedMsg.Clear();
		return item;
	}

	public void AddNotice(string[] notices)
	{
		m_NoticeList.Clear();
		foreach (var notice in notices)
		{
			m_NoticeList.Add(notice);
		}
	}

	public void AddBlockUser(string nick)
	{
		m_BlockUserList.Add(nick);
	}

	public bool IsBlockUser(string nick)
	{
		return m_BlockUserList.Contains(nick);
	}

	/// <summary>
	/// Puts the given messages before the queued ones, then trims from the front so the newest 50
	/// remain. For example, 45 queued plus 10 pushed gives 55, and the 5 oldest pushed entries are
	/// removed.
	/// </summary>
	public void PushMessage(List<ChatMessage> msgs)
	{
		m_UnShowedMsg.InsertRange(0, msgs);
		if (m_UnShowedMsg.Count >= c_MAX_CHATLOG)
		{
			m_UnShowedMsg.RemoveRange(0, m_UnShowedMsg.Count - c_MAX_CHATLOG);
		}
	}
}
