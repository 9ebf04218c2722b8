/*
 * Keeps one TCP connection to a fixed address and port and turns the bytes it receives into
 * account, card and team data. ConnectToServer opens the socket and starts the first receive. Each
 * ProcRecvComplete frames whole messages out of m_RecvBuf, dispatches them by command id, keeps
 * any partial tail and starts the next receive, so receives form one chain on one socket. Handlers
 * write into shared singletons: PlayerAssetManager's asset info, Inventory and
 * TeamFormationManager's formation list.
 */
using UnityEngine;
using System;
using System.Net.Sockets;
using System.Net.NetworkInformation;

public class _NetworkManager : Singleton<_NetworkManager>
{
	#region Static Constant
	private const string c_strIP = NetworkIP.c_strIP_cust;
	private const int c_nPort = 16230;
	#endregion

	#region Class Variable
	/// <summary>
	/// Null means no connection. ConnectToServer returns early while it is set, and a closed or
	/// failed connection clears it so a later call can connect again.
	/// </summary>
	private Socket m_Sock = null;

	private byte[] m_SendBuf = null;
	private byte[] m_RecvBuf = new byte[1024];
	// Bytes of a message not yet whole, kept at the start of m_RecvBuf for the next receive.
	private int m_RecvOffset = 0;
	
	private byte[] m_UserID = new byte[40];
	#endregion


	#region Public Function
	/// <summary>
	/// Takes the first interface whose physical address string is non-empty, because later adapters
	/// are skipped once macInfo is set. It stores that string's ASCII bytes, so m_UserID ends up
	/// the string's length rather than 40 bytes.
	/// </summary>
	public void Initialize()
	{
		NetworkInterface[] Interfaces = NetworkInterface.GetAllNetworkInterfaces();
		string macInfo = string.Empty;

		foreach (NetworkInterface Adapter in Interfaces)
		{
			if (macInfo == string.Empty)
			{
				IPInterfaceProperties Properties = Adapter.GetIPProperties();
				macInfo = Adapter.GetPhysicalAddress().ToString();
			}
		}
		
		m_UserID = System.Text.Encoding.ASCII.GetBytes(macInfo);
	}

	public void ConnectToServer()
	{
		if (m_Sock != null)
			return;

		try
		{
			m_Sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			m_Sock.Connect(c_strIP, c_nPort);

			if (m_Sock.Connected)
				Debug.Log(string.Format("Connect Success"));
			else
			{
				Debug.Log(string.Format("Connect Failed"));
				return;
			}

			m_RecvOffset = 0;
			m_Sock.BeginReceive(m_RecvBuf, 0, m_RecvBuf.Length, SocketFlags.None, new AsyncCallback(ProcRecvComplete), null);
		}
		catch (Exception e)
		{
			Debug.Log(e.Message);
			if (m_Sock != null)
			{
				m_Sock.Close();
				m_Sock = null;
			}
		}
	}
	#endregion


	#region Base Function

	#endregion


	#region Coroutine Function

	#endregion


	#region Thread Function

	#endregion


	#region Private Function
	private void ProcSendComplete(IAsyncResult AR)
	{
		try
		{
			if (m_Sock == null)
				return;

			int sendSize = m_Sock.EndSend(AR);

			if (sendSize == 0)
				Debug.Log(string.Format("Send Failed"));
			else
				Debug.Log(string.Format("Send bytes size : {0}", sendSize));
		}
		catch(Exception e)
		{
			Debug.Log(e.Message);
		}
	}

	/// <summary>
	/// Splits what was received into messages by the size in each header and dispatches each whole
	/// message on its command id; a message's tail waits for the next receive. Commands not listed
	/// are ignored, but the receive is still re-armed.
	/// </summary>
	private void ProcRecvComplete(IAsyncResult AR)
	{
		try
		{
			if (m_Sock == null)
			{
				Debug.Log(string.Format("m_Sock is null"));
				return;
			}

			int recvSize = m_Sock.EndReceive(AR);

			// Zero bytes from EndReceive means the peer closed the connection. The socket is
			// dropped and no further receive is started.
			if (recvSize == 0)
			{
				Debug.Log(string.Format("Receive Failed"));
				m_Sock.Close();
				m_Sock = null;
			}
			else
			{
				// The tail kept from the last call plus the new bytes. Example, with an 8-byte
				// header: 10 kept and 30 received give 40. A 24-byte message is dispatched and
				// nOffset becomes 24. The next header says 20, but only 16 bytes remain, so the
				// loop stops and those 16 bytes move to the front with m_RecvOffset 16.
				int totalSize = m_RecvOffset + recvSize;
				int nOffset = 0;
				int nHeaderSize = CNetConverter.GetSize<MsgBase>();
				while (totalSize - nOffset >= nHeaderSize)
				{
					MsgBase msgBase = CNetConverter.ByteArrayToObject<MsgBase>(m_RecvBuf, nOffset);
					// A size shorter than the header frames nothing: the rest is dropped.
					if (msgBase.size < nHeaderSize)
					{
						nOffset = totalSize;
						break;
					}
					// A message longer than the buffer needs room to arrive whole.
					if (msgBase.size > m_RecvBuf.Length)
						Array.Resize(ref m_RecvBuf, msgBase.size);
					if (msgBase.size > totalSize - nOffset)
						break;

					// Each handler gets its own buffer that starts at its message, so handlers can
					// read from offset 0.
					byte[] msgBuf = new byte[msgBase.size];
					Buffer.BlockCopy(m_RecvBuf, nOffset, msgBuf, 0, msgBase.size);
					nOffset += msgBase.size;

					// This inner catch keeps a failing handler from stopping the messages after it
					// in the same batch.
					try
					{
						switch (msgBase.msg)
						{
							case MSG_COMMAND.SC_LOGIN: ResponseLogin(msgBuf); break;
							case MSG_COMMAND.SC_ALL_BASIC_DATA: ResponseAllBasicData(msgBuf); break;
							case MSG_COMMAND.SC_ALL_TEAM_DATA: ResponseAllTeamData(msgBuf); break;
							case MSG_COMMAND.SC_FLAG: ResponseFlag(msgBuf); break;
						}
					}
					catch (Exception e)
					{
						Debug.Log(e.Message);
					}
				}
				m_RecvOffset = totalSize - nOffset;
				Buffer.BlockCopy(m_RecvBuf, nOffset, m_RecvBuf, 0, m_RecvOffset);

				// Re-arm only after the handlers have run; the next receive writes after the bytes
				// kept.
				m_Sock.BeginReceive(m_RecvBuf, m_RecvOffset, m_RecvBuf.Length - m_RecvOffset, SocketFlags.None, new AsyncCallback(ProcRecvComplete), null);	
			}
		}
		catch (Exception e)
		{
			Debug.Log(e.Message);
		}
	}

	/// <summary>
	/// Serializes the message and sends it asynchronously. m_Sock must already be connected, and
	/// ProcSendComplete only logs the byte count.
	/// </summary>
	private void ReqClientToServer(object Msg)
	{
		m_SendBuf = CNetConverter.ObjectToByteArray(Msg);
		m_Sock.BeginSend(m_SendBuf, 0, m_SendBuf.Length, SocketFlags.None, new AsyncCallback(ProcSendComplete), null);
	}

	private void ResponseLogin(byte[] RecvBuf)
	{
		SC_Login Msg = CNetConverter.ByteArrayToObject<SC_Login>(RecvBuf);

		// A result of 1 is success. Any other value is logged as a failure, and nothing else
		// changes.
		if (Msg.result == 1)
		{
			Debug.Log("Login Success");
		}
		else
		{
			Debug.Log("Login Failed");
		}
	}

	private void ResponseAllBasicData(byte[] RecvBuf)
	{
		SC_AllBasicData Msg = CNetConverter.ByteArrayToObject<SC_AllBasicData>(RecvBuf);

		// The account fields are copied straight into the shared asset info before the cards are
		// read.
		PlayerAsset pa = PlayerAssetManager.Instance.AssetInfo;
		
		pa.AccountID      = Msg.accountInfo.strAccountId;
		pa.NickName       = Msg.accountInfo.strNickName;
		pa.MaxStamina     = Msg.accountInfo.iMaxStamina;
		pa.MaxSpirit      = Msg.accountInfo.iMaxSpirit;
		pa.Stamina        = Msg.accountInfo.iStamina;
		pa.Spirit         = Msg.accountInfo.iSpirit;
		pa.Cash           = Msg.accountInfo.iStone;
		pa.Gold           = Msg.accountInfo.iGold;
		pa.HomeLv         = Msg.accountInfo.iHomeLv;

		int SC_AllBasicData_Size = CNetConverter.GetSize<SC_AllBasicData>();
		int BasicCard_Size       = CNetConverter.GetSize<BasicCard>();

		// Cards follow the fixed-size reply back to back. Example: a 100-byte reply, 40-byte
		// cards, card_count 3 and a 200-byte buffer. Offsets 100 and 140 fit, since the limit is
		// 160, but 180 does not, so two cards are added.
		for (int i=0; i<Msg.card_count; ++i)
		{
			int cardOffset = SC_AllBasicData_Size + i * BasicCard_Size;

			if (BasicCard_Size <= 0 || cardOffset < 0 || cardOffset > RecvBuf.Length - BasicCard_Size)
				break;

			BasicCard basicCard = CNetConverter.ByteArrayToObject<BasicCard>(RecvBuf, cardOffset);

			// The skill level from the wire is stored one lower, so an iSkillLv of 1 becomes 0.
			InvenCard pCard = new InvenCard(
				basicCard.iHandle,
				basicCard.iId,
				basicCard.iLv,
				basicCard.iExp,
				(ushort)(basicCard.iSkillLv - 1),
				basicCard.iPOWplusCnt,
				basicCard.iTECplusCnt, 
				basicCard.iPHYplusCnt,
				basicCard.iSPDplusCnt,
				basicCard.iFavorite);

			Inventory.Instance.AddCard(pCard);
		}
	}

	private void ResponseAllTeamData(byte[] RecvBuf)
	{
		SC_AllTeamData Msg = CNetConverter.ByteArrayToObject<SC_AllTeamData>(RecvBuf);

		int SC_AllTeamData_Size = CNetConverter.GetSize<SC_AllTeamData>();
		int Team_Size           = CNetConverter.GetSize<Team>();

		// Teams follow the reply the same way the cards do in ResponseAllBasicData, with the same
		// bounds check stopping at the end of the buffer.
		for (int ii = 0; ii < Msg.TeamCount; ii++)
		{
			int teamOffset = SC_AllTeamData_Size + ii * Team_Size;

			if (Team_Size <= 0 || teamOffset < 0 || teamOffset > RecvBuf.Length - Team_Size)
				break;

			Team RecvTeam               = CNetConverter.ByteArrayToObject<Team>(RecvBuf, teamOffset);

			// Ten handles are read, so a team with a shorter array is skipped. Slots 0 to 2 fill
			// FwHandleList, 3 to 5 MfHandleList, 6 to 8 DfHandleList, and 9 GkHandle.
			if (RecvTeam.iCardHandle == null || RecvTeam.iCardHandle.Length < 10)
				continue;
			TeamFormation Formation     = new TeamFormation();
			Formation.TeamIdx           = RecvTeam.iTeamId;
			Formation.AceFormationIdx   = RecvTeam.iAceIndex;
			Formation.FwHandleList      = new long[3] { RecvTeam.iCardHandle[0], RecvTeam.iCardHandle[1], RecvTeam.iCardHandle[2] };
			Formation.MfHandleList      = new long[3] { RecvTeam.iCardHandle[3], RecvTeam.iCardHandle[4], RecvTeam.iCardHandle[5] };
			Formation.DfHandleList      = new long[3] { RecvTeam.iCardHandle[6], RecvTeam.iCardHandle[7], RecvTeam.iCardHandle[8] };
			Formation.GkHandle          = RecvTeam.iCardHandle[9];
			
			// A repeated TeamIdx makes Add throw. The catch around the dispatch in ProcRecvComplete
			// handles it, and the receive is still re-armed.
			TeamFormationManager.Instance.FormationList.Add(Formation.TeamIdx, Formation);
		}
	}

	private void ResponseFlag(byte[] RecvBuf)
	{
		SC_Flag Msg = CNetConverter.ByteArrayToObject<SC_Flag>(RecvBuf);
	}

	#endregion
}
