/*
 * Keeps one encrypted TCP session with the game server and routes its traffic. Host and port come
 * from the server options, and the connect waits a bounded time. Before any TCP attempt, an HTTP
 * fetch of the app info URL checks that the network is reachable. A coroutine then polls the
 * stream, decrypts the new bytes, cuts them into size-framed messages and dispatches each one by
 * reflection to OnRecv_ methods on registered receivers and on this manager. Outgoing messages are
 * serialized, encrypted and written, and the ones that expect a reply keep the wait spinner on
 * until the reply arrives. A failure closes the client and stream, counts a reconnect, and either
 * retries silently or opens a modal box whose button retries; messages that could not be sent go
 * to the resend list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using C2SHub2Plugin;

using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using UnityEngine;

using ICSharpCode.SharpZipLib.BZip2;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Tar;
using System.IO;

public partial class NetworkManager : SingletonBehaviour< NetworkManager >
{
	public bool IsActivated { get; set; }

	public DateTime m_ServerTime { get; set; }
	public TimeSpan m_ServerTimeSpan { get; set; }
	
	/// <summary>
	/// GetPort returns the second port only for the review server and this one for every other
	/// server.
	/// </summary>
	const int c_nPort = 16230;
	const int c_nPort_review = 16231;

	/// <summary>
	/// Returns the live receive buffer, not a copy; after ProcMsgs its first m_CurRecvBufOffset
	/// bytes hold an incomplete message.
	/// </summary>
	public byte[] RecvBuf { get { return m_RecvBuf; } }
 	public bool IsStarted { get; private set; }
    public MsgBoxYNBehaviour ExceptionMsgBox { get { return m_ExceptionMsgBox; } }

	/// <summary>
	/// Counts failed attempts and is reset to zero only after a successful connect.
	/// ShowExceptionMsgBox and ReShowExceptionWWWMsgBox compare it with a threshold to choose
	/// between a silent retry and a modal box.
	/// </summary>
	int m_nReconnectCount;
	/// <summary>
	/// Holds the profile from the "user/me" request. It is null when the profile was never fetched
	/// or the reply failed, and then ReqLogin fetches it first for non-guests.
	/// </summary>
	JSONObject m_jsonMyInfo;
	TcpClient m_TcpClient;
	NetworkStream m_NetworkStream;
    MsgBoxYNBehaviour m_ExceptionMsgBox = null;	

	/// <summary>
	/// Number of bytes of an unfinished message kept at the start of m_RecvBuf; the next Read
	/// appends after them.
	/// </summary>
	int m_CurRecvBufOffset;
	/// <summary>
	/// CreateTcpClient makes this many one-second waits, so one connect attempt blocks for about
	/// ten seconds at most.
	/// </summary>
	const int MAX_TIMEOUT = 10;

	GameObject m_WaitUIObj;

	/// <summary>
	/// Returns "XX" both when no profile is loaded and when its country field is empty.
	/// </summary>
	public string Country
	{
		get
		{
			if ( m_jsonMyInfo != null )
			{
				string szCountry = m_jsonMyInfo.GetField( "country" ).str;
				return string.IsNullOrEmpty( szCountry ) ? "XX" : szCountry;
			}
			return "XX";
		}
	}

	/// <summary>
	/// Finishes the BeginConnect started in CreateTcpClient so that its Connected flag is updated.
	/// EndConnect is skipped when the client has no socket.
	/// </summary>
	void CreateTcpClientCallback( IAsyncResult asyncResult )
	{
		TcpClient TcpClientObj = asyncResult.AsyncState as TcpClient;
		if ( TcpClientObj.Client != null )
		{
			// A failed connect throws here, on the callback's thread: the player logs it and goes on.
			try { TcpClientObj.EndConnect( asyncResult ); }
			catch ( SocketException e ) { Debug.LogException( e ); }
		}
	}

	int GetPort()
	{
		return GetServer() == eServer.review ? c_nPort_review : c_nPort;
	}

	/// <summary>
	/// A SpecServer of zero or more overrides the chosen Server, and a negative one leaves it. For
	/// example, Server = review with SpecServer = -1 gives review, and GetPort then returns
	/// c_nPort_review.
	/// </summary>
	eServer GetServer()
	{
		eServer server = Singleton< OptionManager >.Instance.Server;
		if ( Singleton<OptionManager>.Instance.SpecServer >= 0 )
		{
			server = (eServer)Singleton<OptionManager>.Instance.SpecServer;
		}
		return server;
	}

	public string GetHost()
	{
		return m_ServiceIps[ GetServer() ];
	}

	/// <summary>
	/// Blocks the calling thread, the Unity main thread here, while it polls the connect once per
	/// second, up to MAX_TIMEOUT times. It returns a connected client, or null after closing an
	/// unconnected one. If the server never answers, ten 1000 ms waits pass, Connected is still
	/// false, and the client is closed. Exceptions are logged and turned into null.
	/// </summary>
	public TcpClient CreateTcpClient(string host, int port)
	{
		try
		{
			TcpClient TcpClientObj = new TcpClient();
			IAsyncResult asyncResult = TcpClientObj.BeginConnect(host, port, new AsyncCallback(CreateTcpClientCallback), TcpClientObj);
			for (int nTimeOut = 0; nTimeOut < MAX_TIMEOUT; ++nTimeOut)
			{
				// WaitOne returns early when the connect completes, so a fast connect costs less
				// than a second.
				asyncResult.AsyncWaitHandle.WaitOne(1000, false);
				if (asyncResult.IsCompleted == true || TcpClientObj.Connected == true)
					break;
			}

			if (TcpClientObj.Connected == false)
			{
				TcpClientObj.Close();
				return null;
			}

			return TcpClientObj;
		}
		catch (Exception e)
		{
			Debug.Log("CreateTcpClient Exception " + e.Message);
			return null;
		}
	}

	/// <summary>
	/// Drops the connection, any unfinished received bytes and every receiver registration. The
	/// resend list, the wait lists and the reconnect count are left as they are.
	/// </summary>
	public void Initialize()
	{
		if ( m_NetworkStream != null )
		{
			m_NetworkStream.Close();
		}
		m_NetworkStream = null;

		if ( m_TcpClient != null )
		{
			m_TcpClient.Close();
		}
		m_TcpClient = null;

		m_RecvBuf.Initialize();
		m_CurRecvBufOffset = 0;

		m_MsgReciverDic.Clear();
		m_MsgReciverDeregDic.Clear();
		m_ObjDic.Clear();
	}

	/// <summary>
	/// The IsStarted guard makes the panel setup run once, and TurnOnWaitUI and IsTurnOnWaitUI call
	/// Start themselves so the spinner exists before Unity runs it. The resend list is cleared on
	/// every call. The message box must exist before the spinner's CCheckNetResponse is given it.
	/// </summary>
	void Start()
	{
		if ( IsStarted == false )
		{
			GameObject objPrefab = Resources.Load( "Prefab/Loading/NetworkWaitPanel" ) as GameObject;
			GameObject obj = Instantiate( objPrefab ) as GameObject;
			m_WaitUIObj = obj.GetComponent< NetworkWaitUI >().m_SpinObject;
			IsStarted = true;

			//Exception MsgBox
			GameObject obj2 = Instantiate( Resources.Load("Prefab/Loading/NetworkMsgBox") ) as GameObject;
			obj2.transform.parent = this.transform;
			m_ExceptionMsgBox = obj2.GetComponent<MsgBoxYNBehaviour>();
		    if (m_ExceptionMsgBox.m_CloseBtn != null)
		    {
		        m_ExceptionMsgBox.m_CloseBtn.gameObject.SetActive(false);
		    }
			// The box outlives scene loads, and with its close button hidden only its retry action
			// dismisses it.
			DontDestroyOnLoad(obj2);
			obj2.SetActive(false);
			m_WaitUIObj.GetComponent<CCheckNetResponse>().m_NetExceptionMsgBox = m_ExceptionMsgBox;
			//한번만 갱신해준다.
			UIRoot root = FindObjectOfType<UIRoot>();
			if(null != root)
			{
				float fScale = root.Scale;
				Vector3 vScale = new Vector3(fScale, fScale, fScale);

				obj.transform.localScale = vScale;
				obj2.transform.localScale = vScale;
			}
		}
	
		m_ReSendMsgList.Clear();
	}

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

	public Type GetMsgType( MSG_COMMAND command )
	{
		Type type = null;
		return m_MsgTypeDic.TryGetValue( command, out type ) ? type : null;
	}

	/// <summary>
	/// Does nothing while a connection is up. On a weak signal no connect starts until the player
	/// presses the box's button.
	/// </summary>
	public void InitByName(string strNickName)
	{
		if (m_TcpClient != null && m_TcpClient.Connected)
		{
            return;
		}

		m_UserID = Encoding.ASCII.GetBytes( strNickName );

		// 약한 wifi 신호 감지
		if (Util.IsWeakNetworkSignal())
	    {
            Singleton<LogMsgBoxManager>.Instance.AddLog("InitByName. Util.IsWeakNetworkSignal() == true ", false);

	        Debug.Log("InitByName. Util.IsWeakNetworkSignal() == true ");
	        m_ExceptionMsgBox.Open(() =>
	        {
	            CreateTcpClientAndLogin();
	        }, string.Empty, "error_network_wifi", "error_network_btn", null, false);

            if (m_ExceptionMsgBox.m_CloseBtn != null)
            {
                m_ExceptionMsgBox.m_CloseBtn.gameObject.SetActive(false);
            }
        }
		else
		{
            CreateTcpClientAndLogin();
		}
	}

    /// <summary>
    /// Each connect attempt passes the HTTP reachability check first and runs only from its success
    /// callback. dummyLogin chooses CS_DummyLogin over the normal login. retryPopcount is how many
    /// failures in a row are retried silently before a box appears.
    /// </summary>
    void CreateTcpClientAndLogin( bool dummyLogin = false, int retryPopcount = 0 )
    {
        StartCoroutine( CheckWWWConnection( () =>
		{
            CreateTcpClientConnection( dummyLogin, retryPopcount);
		} )
		);
    }

    /// <summary>
    /// Tears down any earlier connection and stops RecvRoutine before connecting, so two receive
    /// loops never read one stream. A connect failure or an exception falls through to the cleanup
    /// below.
    /// </summary>
    void CreateTcpClientConnection( bool dummyLogin, int retryPopcount)
    {
		try
		{
		    if( m_NetworkStream != null )
		    {
		        m_NetworkStream.Close();
		    }
		    if( m_TcpClient != null )
		    {
		        m_TcpClient.Close();
		    }
		    m_NetworkStream = null;
		    // The string form of StopCoroutine only stops coroutines started by name, so
		    // RecvRoutine is always started by its name.
		    StopCoroutine( "RecvRoutine" );
		    m_CurRecvBufOffset = 0;
		    m_TcpClient = CreateTcpClient( GetHost(), GetPort() );
		    if( m_TcpClient != null && m_TcpClient.Connected == true )
		    {
				Debug.Log( "Connect Success by CreateTcpClientConnection" );
				
		        // Reset before the first send and receive on this connection, because ReqLogin
		        // encrypts and RecvRoutine decrypts through it.
		        Singleton<Cipher>.Instance.Init();

		        // Matches the socket buffer to m_RecvBuf, so one Read can fill all the free space.
		        m_TcpClient.ReceiveBufferSize = m_RecvBuf.Length;
		        m_TcpClient.NoDelay = true;

		        m_NetworkStream = m_TcpClient.GetStream();
		        m_WaitUIObj.SetActive( false );

		        m_nReconnectCount = 0;
                
                if (dummyLogin)
                {
                    ReqDummyLogin();
                }
                else
                {
                    ReqLogin();
                }
                
		        // Starts after the login request is written, so the reply is read by this loop.
		        StartCoroutine( "RecvRoutine" );

		        return;
		    }
		}
		catch ( Exception e )
		{
			Debug.Log("CreateTcpClientConnection Exception " + e.Message);
		}

		Debug.Log("Connect fail by CreateTcpClientConnection");
		if( m_TcpClient != null )
		{
			m_TcpClient.Close();
		}

		if( m_NetworkStream != null )
		{
			m_NetworkStream.Dispose();
		}

		m_TcpClient = null;
		m_NetworkStream = null;

		++m_nReconnectCount;

		StopCoroutine("RecvRoutine");
		StartCoroutine( ShowExceptionMsgBox(dummyLogin,retryPopcount) );
	}

	/// <summary>
	/// Waits one second and then compares the failure count with retryPopcount. With 3, as
	/// Reconnect passes, failures 1 to 3 retry silently and the fourth opens the box. With the
	/// default 0, the first failure opens it.
	/// </summary>
	IEnumerator ShowExceptionMsgBox( bool dummyLogin, int retryPopcount )
	{
		yield return new WaitForSeconds(1f);
		
		if( m_nReconnectCount > retryPopcount )
		{
            m_ExceptionMsgBox.Open( () =>
			{
                CreateTcpClientAndLogin( dummyLogin, retryPopcount );
			}, string.Empty, "error_network_1", "error_network_btn", null, false );

			m_WaitUIObj.SetActive( false );

            if (m_ExceptionMsgBox.m_CloseBtn != null)
            {
                m_ExceptionMsgBox.m_CloseBtn.gameObject.SetActive(false);
            }
		}
		else
		{
			CreateTcpClientAndLogin( dummyLogin, retryPopcount );
		}
	}

	/// <summary>
	/// Polls once per fixed update and reads only when data is available, so it never blocks the
	/// frame. It ends when the client or stream is null. After an exception it clears the
	/// connection and schedules Reconnect, a dummy login with three silent retries, 0.1 s later.
	/// </summary>
	IEnumerator RecvRoutine()
	{
        while( true )
		{
			if( m_TcpClient == null || m_NetworkStream == null )
			{
				yield break;
			}

			try
			{
			if( m_NetworkStream.DataAvailable == true )
			{
				int nRetSize = m_NetworkStream.Read(m_RecvBuf, m_CurRecvBufOffset, m_RecvBuf.Length - m_CurRecvBufOffset);

				if(nRetSize > 0)
				{				 
                    // Only the newly read bytes are decrypted, starting after the kept ones. With
                    // 6 kept bytes and 100 read, bytes 6 to 105 are decrypted and ProcMsgs gets a
                    // total of 106.
                    Singleton<Cipher>.Instance.DecryptSelf(ref m_RecvBuf, nRetSize, m_CurRecvBufOffset);

                    ProcMsgs(nRetSize + m_CurRecvBufOffset, m_RecvBuf, ref m_CurRecvBufOffset);
				}
			}
			}
			catch ( Exception e )
			{
				Debug.LogException( e );

				if( m_TcpClient != null )
				{
					m_TcpClient.Close();
				}

				if( m_NetworkStream != null )
				{
					m_NetworkStream.Dispose();
				}

				m_TcpClient = null;
				m_NetworkStream = null;
				m_CurRecvBufOffset = 0;

				++m_nReconnectCount;
				Invoke("Reconnect", 0.1f);
				yield break;
			}

			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Serves as the RemoveWhere predicate. It returns true, which drops the id, when the id has no
	/// stored object or its Unity object has been destroyed, and in the second case it also deletes
	/// the stale entry.
	/// </summary>
	bool IsNotExistObj( int id )
	{
		UnityEngine.Object obj = null;
		if ( m_ObjDic.TryGetValue( id, out obj ) == true )
		{
			if ( obj == false )	// C# 의 null 검사가 아니라 실행 중인 유니티 객체인지 검사하기 위해 이렇게 쓴다.
			{ 
				m_ObjDic.Remove( id );
				return true;
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Runs before each received batch. It first purges destroyed receivers, then applies the
	/// deregistrations queued by DeregMsgReceiver. Until then a deregistered receiver still gets
	/// messages.
	/// </summary>
	void CleanReceivers()
	{
		foreach( HashSet<int> RecvObjIDSet in m_MsgReciverDic.Values )
		{
			int count = RecvObjIDSet.RemoveWhere( IsNotExistObj );
			if ( count > 0 )
			{
				Debug.Log( string.Format( "{0} Receivers are not exist.", count ) );
			}
		}

		foreach( KeyValuePair<MSG_COMMAND, HashSet<int> > item in m_MsgReciverDeregDic )
		{
			foreach( int id in item.Value )
			{
				RemoveMsgReceiver( item.Key, id );
			}
		}
		m_MsgReciverDeregDic.Clear();
	}

	/// <summary>
	/// Each message starts with a MsgBase header whose size field is the full message length.
	/// Complete messages are dispatched in order, and an unfinished header or body is moved to
	/// index 0 for the next Read. If a 40-byte message is followed by 10 bytes of the next one, the
	/// 40 are handled, and the 10 are copied to the front with CurRecvBufOffset = 10.
	/// </summary>
	void ProcMsgs(int totalRecvSize, byte[] arRecvBuf, ref int CurRecvBufOffset)
	{
		int nOffset = 0;
		// Starts at zero, so only the two partial-message branches keep bytes. When a quit box
		// stops the loop, the remaining bytes are dropped.
		CurRecvBufOffset = 0;
		CleanReceivers();
		int nHeaderSize = CNetConverter.GetSize( typeof( MsgBase ) );
		while (nOffset < totalRecvSize)
		{
			//헤더 전체를 아직 받지 못했을 경우
			if ( totalRecvSize - nOffset < nHeaderSize )
			{
				CurRecvBufOffset = totalRecvSize - nOffset;
				Buffer.BlockCopy(arRecvBuf, nOffset, arRecvBuf, 0, CurRecvBufOffset);
				break;
			}

			MsgBase msgBase = CNetConverter.ByteArrayToObject<MsgBase>(arRecvBuf, nOffset);

			// A size below the header length could not advance nOffset, and a size above the
			// buffer length could never be completed in it.
			if ( msgBase.size < nHeaderSize || msgBase.size > arRecvBuf.Length )
			{
				AppBackButtonManager.Instance.OpenQuitMsgBox("error_network_3");
				break;
			}

			//클라이언트가 받은 패킷이 처리하고자 하는 size 보다 작을 경우
			if(nOffset + msgBase.size > totalRecvSize)
			{
				CurRecvBufOffset = totalRecvSize - nOffset;
                Buffer.BlockCopy(arRecvBuf, nOffset, arRecvBuf, 0, CurRecvBufOffset);
				break;
			}

			Debug.Log(msgBase);

			Type type = GetMsgType( msgBase.msg );

			// An unknown command is skipped by its size without being dispatched.
			if ( type == null )
			{
				if ( msgBase.size == 0 )	// 알고 있는 메세지 인데 size 가 0이면 치명적 에러 발생했다.
				{
                    AppBackButtonManager.Instance.OpenQuitMsgBox("error_network_3");
					break;                   
                }
				nOffset += msgBase.size;
			}
			else
			{
				// A known command with a size shorter than its struct cannot be converted to it.
				if ( msgBase.size < CNetConverter.GetSize( type ) )
				{
					AppBackButtonManager.Instance.OpenQuitMsgBox("error_network_3");
					break;
				}

				object msg = CNetConverter.ByteArrayToObject(arRecvBuf, type, nOffset);
				HashSet<int> objIDSet = null;
				m_MsgReciverDic.TryGetValue( msgBase.msg, out objIDSet );
				// Handlers of these messages also get the index in RecvBuf where the bytes after
				// the struct begin.
				if ( msgBase.HasAttachedInfo() )
				{
					if ( objIDSet != null )
					{
						// Iterates over a copy, so a handler that calls RegMsgReceiver does not
						// break the enumeration.
						foreach( int id in new List<int>( objIDSet ) )
						{
							UnityEngine.Object obj = null;
							if ( m_ObjDic.TryGetValue( id, out obj ) == true )
							{
								ProcMsgAttachedInfo( msg, nOffset, obj );
							}
						}
					}
					// The manager itself always gets the message after the registered receivers.
					ProcMsgAttachedInfo( msg, nOffset, this );
				}
				else
				{
					if ( objIDSet != null )
					{
						foreach( int id in new List<int>( objIDSet ) )
						{
							UnityEngine.Object obj = null;
							if ( m_ObjDic.TryGetValue( id, out obj ) == true )
							{
								ProcMsg( msg, obj );
							}
						}
					}
					ProcMsg( msg, this );
				}
				
				// Runs after the handlers, so the spinner state reflects replies they have already
				// handled.
				UpdateWaitResponseMsgList( msgBase.msg );

				nOffset += msgBase.size;
			}
		}
	}

	/// <summary>
	/// Looks up an instance method named OnRecv_ plus the message type name, public or not, and
	/// calls it with the message. A receiver without one is ignored. A destroyed Unity object
	/// compares equal to null and is skipped.
	/// </summary>
	void ProcMsg( object msg, UnityEngine.Object receiver )
	{
		if ( receiver == (UnityEngine.Object)null )
		{
			return;
		}

		MethodInfo methodInfo = receiver.GetType().GetMethod( string.Format("OnRecv_{0}", msg.GetType().Name ),
																				BindingFlags.Instance |
																				BindingFlags.Public | 
																				BindingFlags.NonPublic );
		if ( methodInfo != null )
		{
			methodInfo.Invoke( receiver, new object[] { msg } );
		}
	}

	/// <summary>
	/// Uses the same lookup but passes two arguments, so the handler must take the message and an
	/// int. A message at offset 40 with a 24-byte struct gives the handler 64.
	/// </summary>
	void ProcMsgAttachedInfo( object msg, int offset, UnityEngine.Object receiver )
	{
		if ( receiver == (UnityEngine.Object)null )
		{
			return;
		}

		MethodInfo methodInfo = receiver.GetType().GetMethod( string.Format("OnRecv_{0}", msg.GetType().Name ),
																				BindingFlags.Instance |
																				BindingFlags.Public | 
																				BindingFlags.NonPublic );
		if ( methodInfo != null )
		{
			methodInfo.Invoke( receiver, new object[] { msg, offset + CNetConverter.GetSize( msg.GetType() ) } );
		}
	}

	/// <summary>
	/// Receivers are keyed by Unity instance ID, and since the set holds each ID once, registering
	/// again has no effect. m_ObjDic holds the object to dispatch to.
	/// </summary>
	public void RegMsgReceiver( MSG_COMMAND msgCmd, UnityEngine.Object receiver )
	{
		HashSet<int> objIDList = null;
		if ( m_MsgReciverDic.TryGetValue( msgCmd, out objIDList ) == false )
		{
			objIDList = new HashSet<int>();
			m_MsgReciverDic.Add( msgCmd, objIDList );
		}

		int nID = receiver.GetInstanceID();

		objIDList.Add( nID );
		m_ObjDic[ nID ] = receiver;

		// reg가 dereg보다 더 중요하다.
		if ( m_MsgReciverDeregDic.TryGetValue( msgCmd, out objIDList ) == true )
		{
			objIDList.Remove( nID );
		}
	}

	/// <summary>
	/// Removes the receiver for one command. The object leaves m_ObjDic only when no other command
	/// still lists it.
	/// </summary>
	void RemoveMsgReceiver( MSG_COMMAND msgCmd, int id )
	{
		HashSet<int> objIDList = null;
		if ( m_MsgReciverDic.TryGetValue( msgCmd, out objIDList ) == true )
		{
			objIDList.Remove( id );
		}

		// 다른 누군가가 이 id를 가지고 있으면 없애지 않는다.
		foreach( HashSet<int> item in m_MsgReciverDic.Values )
		{
			if ( item.Contains( id ) == true )
			{
				return;
			}
		}

		m_ObjDic.Remove( id );
	}

	/// <summary>
	/// Only queues the removal; CleanReceivers applies it at the next received batch.
	/// </summary>
	public void DeregMsgReceiver( MSG_COMMAND msgCmd, UnityEngine.Object receiver )
	{
		HashSet<int> objIDList = null;
		if ( m_MsgReciverDeregDic.TryGetValue( msgCmd, out objIDList ) == false )
		{
			objIDList = new HashSet<int>();
			m_MsgReciverDeregDic.Add( msgCmd, objIDList );
		}

		objIDList.Add( receiver.GetInstanceID() );
	}

	/// <summary>
	/// Offers the received command to each waiting entry in send order. ResponseMsgInfo.OnRecv
	/// decides whether the entry is removed and whether the walk stops. The next node is taken
	/// before Remove, because a removed node no longer links to it. The spinner is hidden once
	/// nothing waits.
	/// </summary>
	void UpdateWaitResponseMsgList( MSG_COMMAND recvMsgCmd )
	{
		bool bBlockRecv = false;
		bool bNeedRemove = false;
		for( LinkedListNode<ResponseMsgInfo> item = m_WaitResponseMsgList.First; item != null;)
		{
			LinkedListNode<ResponseMsgInfo> nextItem = item.Next;
			item.Value.OnRecv( recvMsgCmd, out bBlockRecv, out bNeedRemove );

			if( bNeedRemove == true )
			{
				m_WaitResponseMsgList.Remove( item );
			}

			if ( bBlockRecv == true )
			{
				break;
			};

			item = nextItem;
		}

		if ( m_WaitResponseMsgList.Count == 0
			&& m_WaitIDList.Count == 0 )
		{
			m_WaitUIObj.SetActive( false );
		}
	}

	/// <summary>
	/// Removes every entry for this send command by scanning again from the start after each
	/// removal.
	/// </summary>
	void RemoveWaitResponse( MSG_COMMAND sendMsgCmd )
	{
		for( LinkedListNode<ResponseMsgInfo> item = m_WaitResponseMsgList.First; item != null;)
		{
			LinkedListNode<ResponseMsgInfo> nextItem = item.Next;
			if ( item.Value.SendMsgCmd == sendMsgCmd )
			{
				m_WaitResponseMsgList.Remove( item );
				RemoveWaitResponse( sendMsgCmd );
				return;
			}
			item = nextItem;
		}
		
		if ( m_WaitResponseMsgList.Count == 0
			&& m_WaitIDList.Count == 0 )
		{
			m_WaitUIObj.SetActive( false );
		}
	}

	public void ClearWaitResponseMsgList()
	{
		m_WaitResponseMsgList.Clear();
		m_WaitIDList.Clear();
		m_WaitUIObj.SetActive( false );
	}

	/// <summary>
	/// A true flag always shows the spinner. A false flag hides it only when no response and no
	/// wait id are still pending. A wait id other than NONE is added or removed according to the
	/// flag.
	/// </summary>
	public void TurnOnWaitUI( bool flag, eWaitID waitID = eWaitID.NONE )
	{
		if ( !IsStarted )
		{
			Start();
		}

		if( waitID != eWaitID.NONE )
		{
			if (flag == true)
			{
				m_WaitIDList.Add(waitID);
			}
			else
			{
				m_WaitIDList.Remove(waitID);
			}
		}

		m_WaitUIObj.SetActive ( flag ? true : ( m_WaitResponseMsgList.Count > 0 || m_WaitIDList.Count > 0) );
	}

	/// <summary>
	/// For NONE it reports whether the spinner is shown, otherwise whether that id is held.
	/// </summary>
	public bool IsTurnOnWaitUI( eWaitID waitID = eWaitID.NONE )
	{
		if ( !IsStarted )
		{
			Start();
		}

		if ( waitID == eWaitID.NONE )
		{
			return m_WaitUIObj.activeSelf;
		}

		return m_WaitIDList.Contains( waitID );
	}
	
	/// <summary>
	/// On resume with a live connection, it sends CS_RequestSTSP outside the battle scene and
	/// reports a launch event.
	/// </summary>
	public void OnApplicationPause( bool bPause )
	{
		Debug.Log(bPause);

		if( bPause == false && m_TcpClient != null  && m_NetworkStream != null )
		{
			if ( LoadSceneManager.Instance.eLoadScene != eSCENE.BATTLE )
			{
				ReqSendMsg( new CS_RequestSTSP() );
			}

			AdXTracking.SendAdXEvent( Util.ADX_CLIENT_ID, "Launch", string.Empty, string.Empty );
		}
	}

	/// <summary>
	/// Since onSuccessFirst takes precedence, a passing check sends the message at once without
	/// reconnecting. A failing check queues the message, and the later retry chain runs onSuccess,
	/// a dummy login with three silent retries.
	/// </summary>
	IEnumerator CheckDummyTcpClient( object sendMsg )
	{
		if( sendMsg == null )
		{
			yield break;
		}

        StartCoroutine( CheckWWWConnection( () =>
		{
            CreateTcpClientAndLogin( true, 3);
		}, () =>
		{
			ReqSendMsg( sendMsg );
		}, () =>
		{
			m_ReSendMsgList.Add (sendMsg);
		} )
		); 
	}

	/// <summary>
	/// Uses the same one-second delay and threshold pattern, with c_nConnectPopupCount as the
	/// limit. It repeats only the HTTP check and passes onSuccess on.
	/// </summary>
	IEnumerator ReShowExceptionWWWMsgBox(Action onSuccess)
	{
		yield return new WaitForSeconds(1f);

		if( m_nReconnectCount > c_nConnectPopupCount )
		{
			m_ExceptionMsgBox.Open( () =>
			{
                StartCoroutine(CheckWWWConnection(onSuccess));
			}, string.Empty, "error_network_1", "error_network_btn", null, false );

			m_WaitUIObj.SetActive( false );

            if (m_ExceptionMsgBox.m_CloseBtn != null)
            {
                m_ExceptionMsgBox.m_CloseBtn.gameObject.SetActive(false);
            }
		}
		else
		{
			StartCoroutine( CheckWWWConnection(onSuccess) );
		}
	}

    /// <summary>
    /// Shows the spinner and polls the request once per frame. A timeout or an error closes the TCP
    /// connection, runs onFailFirst, counts a failure and schedules ReShowExceptionWWWMsgBox. On
    /// success only one callback runs, onSuccessFirst when given and otherwise onSuccess.
    /// </summary>
    IEnumerator CheckWWWConnection( Action onSuccess, Action onSuccessFirst = null, Action onFailFirst = null )
	{
		float LOCAL_TIME = 0.0f;
		float TIME_OUT = 3.0f;

		bool result = true;

		m_WaitUIObj.SetActive( true );

		using( WWW AssetApp = new WWW( UpdatePatchManager.AppInfoURL ) )
		{
			while( AssetApp.isDone == false )
			{
				// The timeout counts Time.deltaTime, so it ends after three seconds of summed
				// frame time.
				LOCAL_TIME += Time.deltaTime;

				if( LOCAL_TIME >= TIME_OUT )
				{
					Util.Call_Log("WWW Timeout CheckWWWConnection");

					result = false;
					yield return null;
					break;
				}
				else if( !string.IsNullOrEmpty( AssetApp.error ) )
				{
					// An early error leaves result true, and the error check below catches it.
					break;
				}

				yield return null;
			}

			if (result == true)
			{
				// Waits for the request to finish; the timeout path skips this.
				yield return AssetApp;
                
				Util.Call_Log("CheckWWWConnection 5--2" + AssetApp.error);
			}
			
			if( result == false || AssetApp.error != null )
			{
				Util.Call_Log("Connect Fail by CheckWWWConnection");
				if( m_TcpClient != null )
				{
					m_TcpClient.Close();
				}
				
				if( m_NetworkStream != null )
				{
					m_NetworkStream.Dispose();
				}
				
				m_TcpClient = null;
				m_NetworkStream = null;

				if ( onFailFirst != null )
				{
					onFailFirst();
				}
				
				++m_nReconnectCount;
				
				m_WaitUIObj.SetActive( true );
                AssetApp.Dispose();
				StartCoroutine( ReShowExceptionWWWMsgBox( onSuccess ) );
                
				yield break;
			}
            AssetApp.Dispose();
        }

		if ( onSuccessFirst != null )
		{
			onSuccessFirst();
		}
		else if ( onSuccess != null )
		{
			onSuccess();
		}
	}

    /// <summary>
    /// A non-guest without a profile first requests "user/me". UserMeCallback then stores the reply
    /// and calls ReqLogin again. Otherwise each field is ASCII-encoded and copied into the fixed
    /// fields of the login message.
    /// </summary>
    public void ReqLogin()
    {
		if(m_jsonMyInfo == null && ! SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.IsGuest)
		{
			TurnOnWaitUI(true);
			
			C2SHub.plugin.AsyncRequest( "user/me", string.Empty, gameObject, "UserMeCallback" );

			return;
		}
		
		
		CS_XignCodeLogin login = new CS_XignCodeLogin();
  		// Guests log in with GuestUID, everyone else with UID.
  		byte[] szID				= Encoding.ASCII.GetBytes( SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.IsGuest ? SingletonBehaviour<C2SHubManager>.Instance.GuestUID : SingletonBehaviour<C2SHubManager>.Instance.UID );
		byte[] szDID			= Encoding.ASCII.GetBytes( SingletonBehaviour<C2SHubManager>.Instance.DID);
		byte[] szSessionKey		= Encoding.ASCII.GetBytes( SingletonBehaviour<C2SHubManager>.Instance.SessionKey);
		byte[] szCountry		= Encoding.ASCII.GetBytes( Country);
		byte[] szLanguage		= Encoding.ASCII.GetBytes( Util.GetISO639_2LangCode( Application.systemLanguage ).ToUpper() );// 영어는 undefined 리턴
		byte[] szMacAddr		= Encoding.ASCII.GetBytes( SingletonBehaviour<C2SHubManager>.Instance.MacAddress );
        
		Debug.Log("LoginData" + ( SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.IsGuest ? SingletonBehaviour<C2SHubManager>.Instance.GuestUID : SingletonBehaviour<C2SHubManager>.Instance.UID ) + " " + SingletonBehaviour<C2SHubManager>.Instance.DID );

		byte nMarket = 1;
		
		byte[] szModel			= Encoding.ASCII.GetBytes( SystemInfo.deviceModel );
		byte[] szOS				= Encoding.ASCII.GetBytes( SystemInfo.operatingSystem );
		byte[] szGame_Ver		= Encoding.ASCII.GetBytes( UpdatePatchManager.SendLocalSavePatchVersion );

		#region 20121128 X igncode
		// Uses UID even for guests. The returned cookie is copied into xigncode_key_string.
		Util.XigncodeSetUserInfo( C2SHubManager.Instance.UID );
		string strKey = Util.XigncodeGetCookie();

		Debug.Log(string.Format( "Xigncode Cookie - {0}", strKey ));

		byte[] szKey = Encoding.ASCII.GetBytes(strKey);
		CNetConverter.ByteCopy( szKey, login.xigncode_key_string, szKey.Length );
		#endregion		

		Debug.Log("UpdatePatchManager.SendLocalSavePatchVersion.ToString() " + UpdatePatchManager.SendLocalSavePatchVersion);
					
		// Without a profile, as for guests, hub id and email are sent as empty strings.
		byte[] szHubID	= Encoding.ASCII.GetBytes( (m_jsonMyInfo == null) ? string.Empty : m_jsonMyInfo.GetField( "id" ).str );		
		byte[] szEmail	= Encoding.ASCII.GetBytes( (m_jsonMyInfo == null) ? string.Empty : m_jsonMyInfo.GetField( "email" ).str );
		Debug.Log(UpdatePatchManager.LocalSavePatchVersion.ToString());

		#region byte copy
		CNetConverter.ByteCopy( szID, login.szID, szID.Length );
		CNetConverter.ByteCopy( szDID, login.szDID, szDID.Length );
		CNetConverter.ByteCopy( szSessionKey, login.szSessionKey, szSessionKey.Length );
		login.isGuest = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.IsGuest;
		CNetConverter.ByteCopy( szCountry, login.szCountry, szCountry.Length );
		CNetConverter.ByteCopy( szLanguage, login.szLanguage, szLanguage.Length );
		login.nMarket = nMarket;
		CNetConverter.ByteCopy( szModel, login.szModel, szModel.Length );
		CNetConverter.ByteCopy( szOS, login.szOS, szOS.Length );
		CNetConverter.ByteCopy( szGame_Ver, login.szGame_Ver, szGame_Ver.Length );
		CNetConverter.ByteCopy( szHubID, login.szHubID, szHubID.Length );
		CNetConverter.ByteCopy( szEmail, login.szEmail, szEmail.Length );
		CNetConverter.ByteCopy( szMacAddr, login.szMacAddr, szMacAddr.Length );
		#endregion

		// Int32.Parse throws FormatException when GAME_INDEX is not a number, and the exception is
		// not caught here.
		login.game_index = Int32.Parse( C2SHub.GAME_INDEX );
		login.game_language = (byte) (int)Singleton<OptionManager>.Instance.KnownLanguage;
		ReqSendMsg( login );
	}
	
	/// <summary>
	/// Fills the same fields as ReqLogin but always uses UID, even for guests, adds no cookie, and
	/// sends CS_DummyLogin.
	/// </summary>
	void ReqDummyLogin()
	{
		var login	= new CS_DummyLogin();

		if(m_jsonMyInfo == null && ! SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.IsGuest)
		{
			TurnOnWaitUI(true);
			
			C2SHub.plugin.AsyncRequest("user/me", string.Empty, gameObject, "UserMeCallback");
			
			return;
		}

 		byte[] szID				= Encoding.ASCII.GetBytes( SingletonBehaviour<C2SHubManager>.Instance.UID );
		byte[] szDID			= Encoding.ASCII.GetBytes( SingletonBehaviour<C2SHubManager>.Instance.DID);
		byte[] szSessionKey		= Encoding.ASCII.GetBytes( SingletonBehaviour<C2SHubManager>.Instance.SessionKey);
		byte[] szCountry		= Encoding.ASCII.GetBytes( Country);
		byte[] szLanguage		= Encoding.ASCII.GetBytes( Util.GetISO639_2LangCode( Application.systemLanguage ).ToUpper() );// 영어는 undefined 리턴
		byte[] szMacAddr		= Encoding.ASCII.GetBytes( SingletonBehaviour<C2SHubManager>.Instance.MacAddress );
		byte nMarket = 1;
		byte[] szModel			= Encoding.ASCII.GetBytes( SystemInfo.deviceModel );
		byte[] szOS				= Encoding.ASCII.GetBytes( SystemInfo.operatingSystem );
		byte[] szGame_Ver		= Encoding.ASCII.GetBytes( UpdatePatchManager.SendLocalSavePatchVersion );		
		byte[] szHubID	= Encoding.ASCII.GetBytes( (m_jsonMyInfo == null) ? string.Empty : m_jsonMyInfo.GetField( "id" ).str );		
		byte[] szEmail	= Encoding.ASCII.GetBytes( (m_jsonMyInfo == null) ? string.Empty : m_jsonMyInfo.GetField( "email" ).str );
		
		CNetConverter.ByteCopy( szID, login.szID, szID.Length );
		CNetConverter.ByteCopy( szDID, login.szDID, szDID.Length );
		CNetConverter.ByteCopy( szSessionKey, login.szSessionKey, szSessionKey.Length );
		login.isGuest = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.IsGuest;
		CNetConverter.ByteCopy( szCountry, login.szCountry, szCountry.Length );
		CNetConverter.ByteCopy( szLanguage, login.szLanguage, szLanguage.Length );
		login.nMarket = nMarket;
		CNetConverter.ByteCopy( szModel, login.szModel, szModel.Length );
		CNetConverter.ByteCopy( szOS, login.szOS, szOS.Length );
		CNetConverter.ByteCopy( szGame_Ver, login.szGame_Ver, szGame_Ver.Length );
		CNetConverter.ByteCopy( szHubID, login.szHubID, szHubID.Length );
		CNetConverter.ByteCopy( szEmail, login.szEmail, szEmail.Length );
		CNetConverter.ByteCopy( szMacAddr, login.szMacAddr, szMacAddr.Length );
		login.game_index = Int32.Parse( C2SHub.GAME_INDEX );
		login.game_language = (byte) (int)Singleton<OptionManager>.Instance.KnownLanguage;
		Debug.Log("CS_DummyLogin");

		ReqSendMsg( login );
	}

	/// <summary>
	/// The plugin calls this by name on this gameObject. A failed reply leaves the profile null,
	/// and the spinner turned on for the request is hidden.
	/// </summary>
	void UserMeCallback( string strJSON )
	{
		m_jsonMyInfo = new JSONObject( strJSON );
		if ( m_jsonMyInfo.IsErrorCodeSuccess() == false )
		{
			m_jsonMyInfo = null;
		}

        TurnOnWaitUI( false );

		ReqLogin();
	}
	/*
	<summary>
	서버 전송
	</summary>*/
    public bool ReqSendMsg(object Msg)
    {
		Debug.Log(Msg);
		
	#region Try_Catch
		try
		{
			if( m_TcpClient == null || m_NetworkStream == null )
			{
				m_ReSendMsgList.Add(Msg);
				CreateTcpClientAndLogin( true, 3 );
				return false;
			}

		#region 약한 wifi 신호 처리
			// 약한 wifi 신호 감지
		    if (Util.IsWeakNetworkSignal())
		    {
                Singleton<LogMsgBoxManager>.Instance.AddLog("Util.IsWeakNetworkSignal() == true", false);

                m_ReSendMsgList.Add(Msg);

                m_ExceptionMsgBox.Open(ReSendWeakWifiSignal, string.Empty, "error_network_wifi", "error_network_btn", null, false);

		        if (m_ExceptionMsgBox.m_CloseBtn != null)
		        {
		            m_ExceptionMsgBox.m_CloseBtn.gameObject.SetActive(false);
		        }

                return false;
		    }
		#endregion

			byte[] arSendBuffer = CNetConverter.ObjectToByteArray( Msg );
			// The header is read back before encryption, because EncryptSelf changes the buffer in
			// place.
			MsgBase baseMsg = CNetConverter.ByteArrayToObject<MsgBase>(arSendBuffer, 0);

            Singleton<Cipher>.Instance.EncryptSelf(ref arSendBuffer);
			m_NetworkStream.Write( arSendBuffer, 0, arSendBuffer.Length );

			// Only commands for which ResponseMsgInfo.Create returns an entry wait for a reply and
			// turn the spinner on.
			ResponseMsgInfo info = ResponseMsgInfo.Create( baseMsg.msg );
			if ( info != null )
			{
				m_WaitResponseMsgList.AddLast( info );
				m_WaitUIObj.SetActive( true );
			}

			return true;
		}
		#endregion
		catch(Exception)
		{
			Debug.Log("m_TcpClient.Connected == false");

			if( m_TcpClient != null )
			{
				m_TcpClient.Close();
			}
			
			if( m_NetworkStream != null )
			{
				m_NetworkStream.Dispose();
			}
			
			m_TcpClient = null;
			m_NetworkStream	= null;

			StopCoroutine("RecvRoutine");
			
			m_ReSendMsgList.Add(Msg);

			Debug.Log(Msg.GetType());

			++m_nReconnectCount;
			Invoke("Reconnect", 0.1f);

			return false;
		}
    }

	/// <summary>
	/// Called by name through Invoke from RecvRoutine and ReqSendMsg.
	/// </summary>
	void Reconnect()
	{
		CreateTcpClientAndLogin( true, 3 );
	}

	void ReSendWeakWifiSignal()
	{
	    StartCoroutine("ReSendMsgWeakWifiCoroutine");
	}

	/// <summary>
	/// Sends queued messages from the front, one per frame; i stays 0 because each message is
	/// removed before its send. A failed send puts the message back through ReqSendMsg and stops
	/// the loop.
	/// </summary>
	IEnumerator ReSendMsgWeakWifiCoroutine()
	{
        for (int i = 0; i < m_ReSendMsgList.Count; )
	    {
            object ReSendMsg = m_ReSendMsgList[i];
            m_ReSendMsgList.Remove(ReSendMsg);
            if (!ReqSendMsg(ReSendMsg))
                break;
            yield return null;
	    }
	}

}
