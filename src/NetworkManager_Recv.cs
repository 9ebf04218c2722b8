/*
 * Applies the server's replies to client state and screens: login, account data, cards, teams,
 * matches, flags, gacha, enchant, evolution, money and stamina/spirit. Each OnRecv_ handler takes
 * a decoded message, and handlers that get an attachedInfoStartOffset also read a run of
 * fixed-size records that follow the message in m_RecvBuf. State is written into shared singletons
 * such as PlayerAssetManager, Inventory, TeamFormationManager and MatchManager, and UI panels are
 * told only when their Instance is not null. The dummy-login path reads m_ReSendMsgList and either
 * sends an arena load first or resends the queued messages one per frame. The few public Req
 * methods send fieldless requests.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Net.Sockets;
using System.Collections.Generic;

public partial class NetworkManager : SingletonBehaviour<NetworkManager>{	//메세지를 받았을때 처리


#region 로그인 Response

#region 로그인 성공 시 데이터를 받음
/// <summary>
/// 로그인 성공 시 데이터를 받음
/// </summary>
/// <param name="SCLoginData"></param>
/// <returns></returns>
	void OnRecv_SC_Login(SC_Login SCLoginData)
	{
		// 정상 접속이 완료되지 않았다면 로그인 재시도 또는 타이틀로 이동 또는 앱 종료
		if (SCLoginData.result == (byte)eRESULT.SUCC)
		{
			// On success the login handler does not clear any pending-response wait itself; only
			// the failure branch below removes the CS_LOGIN and client-check login waits.
			Debug.Log("Login Success");
			SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.ShowDailyEvent = true;

			// Both inventories are marked stale so they count as uninitialised until fresh data
			// arrives; OnRecv_SC_CardList is what sets Inventory.IsInit back to true.
			Singleton<Inventory>.Instance.IsInit = false;
			Singleton<SpiritStoneInventory>.Instance.IsInit = false;
			AdXTracking.SendAdXEvent(Util.ADX_CLIENT_ID, "signup", string.Empty, string.Empty); //회원가입 이벤트 
			AdXTracking.SendAdXEvent(Util.ADX_CLIENT_ID, "Launch", string.Empty, string.Empty); //게임 실행 이벤트
		}
		else
		{
			Debug.Log("Login Failed");

			// Both login variants are dropped from the wait list, since either request may have
			// produced this reply.
			RemoveWaitResponse(MSG_COMMAND.CS_LOGIN);
			RemoveWaitResponse(MSG_COMMAND.CS_XIGNCODE_LOGIN);

			string Desc = string.Empty;
			// Error routing: DB_ERROR and ABNORMAL_USE fall through to the quit box with a text
			// key, ban and client-check errors open their own popups and return, and any other
			// code opens a retry box and returns.
			if (SCLoginData.error_code == (byte)eRESULT.DB_ERROR)
			{
				Desc = "ui_server_update";
			}
			else if (SCLoginData.error_code == (byte)eRESULT.ERROR_USER_BAN)
			{
				AppBackButtonManager.Instance.ShowServerStopPopup(null);
				return;
			}
			else if (SCLoginData.error_code == (byte)eRESULT.ERROR_USER_ABNORMAL_USE)
			{
                Desc = "ui_block_sensing";
			}
			// client hack detect
            else if (SCLoginData.error_code == (byte)eRESULT.ERROR_XIGNCODE_ABNORMAL)
            {
				AppBackButtonManager.Instance.OpenXigncodeErrorMsgBox((int)eERRORMSG.Xigncode_Equip_Abnormal_Position);
				return;
            }
			else
			{
				// The retry callback calls Initialize and then CreateTcpClientAndLogin(false), so
				// pressing the button restarts the connection and login from scratch; the shown
				// text is the localised error_network_1 followed by ":" and the numeric error
				// code.
				m_ExceptionMsgBox.OpenByFullStrDesc(
					delegate() {
					Initialize();
					CreateTcpClientAndLogin(false);
				},
				"error_network_1_title", SingletonBehaviour<DBManager>.Instance.GetText("error_network_1")
				+ ":" + SCLoginData.error_code,
				"error_network_btn", null, false);

				//에러가 났는데 그 상황에서 에러 메세지 박스를 안보려면...
				if (m_ExceptionMsgBox.m_CloseBtn != null) m_ExceptionMsgBox.m_CloseBtn.gameObject.SetActive(false);
				// Returning here skips the quit box and the final result log, so the retry box is
				// the only way forward from an unknown error.
				return;
			}
			AppBackButtonManager.Instance.OpenQuitMsgBox(Desc);
		}
		// Only the success path and the DB_ERROR or ABNORMAL_USE failures reach this log; every
		// other failure branch has already returned.
		Debug.Log(string.Format("Login Result : {0}", SCLoginData.error_code));
	}

	/// <summary>
	/// 로그인 성공 시 데이터를 받음
	/// </summary>
	/// <param name="DummyLoginMsg"></param>
	/// <returns></returns>
	void OnRecv_SC_DummyLogin(SC_DummyLogin DummyLoginMsg)
	{
		// Unlike the normal login, the wait is removed before the result is checked, so it is
		// cleared on both success and failure.
		RemoveWaitResponse(MSG_COMMAND.CS_DUMMY_LOGIN);

		// 정상 접속이 완료되지 않았다면 로그인 재시도 또는 타이틀로 이동 또는 앱 종료
		if (DummyLoginMsg.result == (byte)eRESULT.SUCC)
		{
			Debug.Log("Dummy Login Success");

			Singleton<Inventory>.Instance.IsInit = false;
			Singleton<SpiritStoneInventory>.Instance.IsInit = false;

			// The scan looks for any CS_ArenaMatchComplete queued for resend; finding one changes
			// what is sent first after reconnecting.
			bool CheckMatchComplete = false;
			foreach (System.Object SendMsg in m_ReSendMsgList)
			{
				//로그인 하고 다시 카운트 하면 아무리 동시에 감소 되려해도 서버와의 시간 텀때문에 또 감소된다.. 로그인하기전에 보낸건 실패니 직접 매치완료 보내줘야한다
				if (SendMsg is CS_ArenaMatchComplete) CheckMatchComplete = true;
			}
			//매치 완료가 같이 있으면 아레나 down 부터 보내준다.
			if (CheckMatchComplete)
			{
				// When a match-complete is queued, only the arena dummy load is sent here with
				// client_checksum set to 1, and ReSendMsgCoroutine is not started by this method
				// in that case.
				CS_ArenaDummyLoad DummyLoadMsg = new CS_ArenaDummyLoad();
				//client_checksum
				DummyLoadMsg.client_checksum = (byte)1;

				ReqSendMsg(DummyLoadMsg);
			}
			else
			{
				// The coroutine is started by its string name, so renaming ReSendMsgCoroutine
				// breaks this call without a compile error.
				StartCoroutine("ReSendMsgCoroutine");
			}
		}
		else
		{
			Debug.Log("Dummy Login Failed");

			string Desc = string.Empty;
			if (DummyLoginMsg.error_code == (byte)eRESULT.DB_ERROR)
			{
				Desc = "ui_server_update";
			}
			else if (DummyLoginMsg.error_code == (byte)eRESULT.ERROR_USER_BAN)
			{
				AppBackButtonManager.Instance.ShowServerStopPopup(null);
				return;
			}
			else if (DummyLoginMsg.error_code == (byte)eRESULT.ERROR_USER_ABNORMAL_USE)
			{
				Desc = "ui_block_sensing";
			}
			else
			{
				// Any unlisted error ends in the quit box with ui_server_auth_fail, whereas the
				// normal login offers a retry box for the same case.
				Desc = "ui_server_auth_fail";
			}
			AppBackButtonManager.Instance.OpenQuitMsgBox(Desc);
		}
	}

	/// <summary>
	/// Resends every queued message in list order, one per frame, and empties the list only after
	/// the last one has been handed to ReqSendMsg.
	/// </summary>
	IEnumerator ReSendMsgCoroutine()
	{
		// The list is walked with foreach across yields, so m_ReSendMsgList must not be added to
		// or removed from while the coroutine is suspended, or the enumerator throws when it
		// resumes.
		foreach (System.Object SendMsg in m_ReSendMsgList)
		{
			Debug.Log(SendMsg);

			ReqSendMsg(SendMsg);
			yield return null;					//yield return null; 을 해줘야 함(리스트 개체 건수보다 실제 보내는 건수가 적으면 안되기 때문에 뭔가 딜레이가 들어가야함)
		}

		// Clearing after the loop means a message queued during the run is dropped without being
		// sent, if the loop has not already failed.
		m_ReSendMsgList.Clear();
	}
#endregion
#endregion

#region 계정 정보 받기
/// <summary>
/// 계정 정보 받기
/// </summary>
/// <param name="SCAllBasicData"></param>
/// <param name="attachedInfoStartOffset"></param>
	void OnRecv_SC_AllBasicData(SC_AllBasicData SCAllBasicData, int attachedInfoStartOffset)
	{
		// PlayerAssetInfo is the same object held by PlayerAssetManager, so every assignment below
		// updates the shared account state directly.
		PlayerAsset PlayerAssetInfo = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo;
		PlayerAssetInfo.AccountID = SCAllBasicData.accountInfo.strAccountId;
		PlayerAssetInfo.NickName = SCAllBasicData.accountInfo.strNickName;

		PlayerAssetInfo.UserHandle = SCAllBasicData.accountInfo.iUserHandle;
		PlayerAssetInfo.MaxStamina = SCAllBasicData.accountInfo.iMaxStamina;
		PlayerAssetInfo.MaxSpirit = SCAllBasicData.accountInfo.iMaxSpirit;
		PlayerAssetInfo.Stamina = SCAllBasicData.accountInfo.iStamina;
		PlayerAssetInfo.Spirit = SCAllBasicData.accountInfo.iSpirit;

		PlayerAssetInfo.Cash = SCAllBasicData.accountInfo.iStone;
		PlayerAssetInfo.Gold = SCAllBasicData.accountInfo.iGold;

		PlayerAssetInfo.HomeLv = SCAllBasicData.accountInfo.iHomeLv;
		PlayerAssetInfo.HomeExp = SCAllBasicData.accountInfo.iHomeExp;
		PlayerAssetInfo.HomeMaxExp = SCAllBasicData.accountInfo.iHomeMaxExp;

		PlayerAssetInfo.MaxInven = SCAllBasicData.accountInfo.iMaxInven;
		PlayerAssetInfo.MaxFriend = SCAllBasicData.accountInfo.iMaxFriend;
		PlayerAssetInfo.Cost = SCAllBasicData.accountInfo.iCost;

		PlayerAssetInfo.GP = SCAllBasicData.accountInfo.iGP;

		PlayerAssetInfo.FP = SCAllBasicData.accountInfo.iBuddyPoint;

		PlayerAssetInfo.GachaTicket = SCAllBasicData.accountInfo.iGachaTicket;
		PlayerAssetInfo.Tutorial = SCAllBasicData.accountInfo.iTutorial;
		PlayerAssetInfo.DefaultCard = SCAllBasicData.accountInfo.iDefaultCard;
		PlayerAssetInfo.BestScore = SCAllBasicData.accountInfo.iMaxScore;

		PlayerAssetInfo.DimensionStone = SCAllBasicData.accountInfo.iGachaSavedPoint;
        // The beginner pack is shown only while the first etc byte is 0; any non-zero value hides
        // it.
        PlayerAssetInfo.ShowBeginnerPack = SCAllBasicData.accountInfo.etc[0] == 0;

		PlayerAssetInfo.IsManager = SCAllBasicData.accountInfo.isAdmin;

		//접속한 계정의 참여 횟수 및 참여 보상 FP
		Singleton<FriendListManager>.Instance.JoinCount = SCAllBasicData.accountInfo.iJoinCount;
		Singleton<FriendListManager>.Instance.JoinFP = SCAllBasicData.accountInfo.iJoinBuddyPoint;

		Singleton<PVPManager>.Instance.PVPScore = SCAllBasicData.accountInfo.iPvpScore;


        //차크라 데이터
        Singleton<CharChainManager>.Instance.CurChainCharBaseID = SCAllBasicData.accountInfo.iCharChainBaseID;
        Singleton<CharChainManager>.Instance.CurChainValue = SCAllBasicData.accountInfo.iCharChainValue;
        Singleton<CharChainManager>.Instance.CurChainPosition = SCAllBasicData.accountInfo.iCharChainPosition;

		// The Effect values start equal to the real home level, gold and exp, so nothing differs
		// between them right after the full account load.
		SingletonBehaviour<PlayerAssetManager>.Instance.EffectHomeLv = PlayerAssetInfo.HomeLv;
		SingletonBehaviour<PlayerAssetManager>.Instance.EffectGold = PlayerAssetInfo.Gold;
		SingletonBehaviour<PlayerAssetManager>.Instance.EffectHomeExp = PlayerAssetInfo.HomeExp;

		// BP and ST on the manager are set from spirit and stamina as well as the AssetInfo
		// fields, so both copies agree after this load.
		SingletonBehaviour<PlayerAssetManager>.Instance.BP = SCAllBasicData.accountInfo.iSpirit;
		SingletonBehaviour<PlayerAssetManager>.Instance.ST = SCAllBasicData.accountInfo.iStamina;


		SingletonBehaviour<PlayerAssetManager>.Instance.Globe = SCAllBasicData.accountInfo.iGlobe;

		SingletonBehaviour<PlayerAssetManager>.Instance.ST_RemainRefill_Time = SCAllBasicData.accountInfo.stamimna_remain_next_refill_time;
		SingletonBehaviour<PlayerAssetManager>.Instance.SP_RemainRefill_Time = SCAllBasicData.accountInfo.spirit_remain_next_refill_time;
		SingletonBehaviour<PlayerAssetManager>.Instance.Globe_RemainRefill_Time = SCAllBasicData.accountInfo.globe_remain_next_refill_time;

		Debug.Log("Refill Time");
		Debug.Log(SCAllBasicData.accountInfo.stamimna_remain_next_refill_time);
		Debug.Log(SCAllBasicData.accountInfo.spirit_remain_next_refill_time);
		Debug.Log(SCAllBasicData.accountInfo.globe_remain_next_refill_time);

		// Index 0 to 2 of each team result array hold T1 to T3; the arrays must have at least
		// three slots.
		Singleton<MatchManager>.Instance.PlayerLeagueResult = SCAllBasicData.accountInfo.iLeague_Result_My;
		Singleton<MatchManager>.Instance.arTeamLeagueResult[0] = SCAllBasicData.accountInfo.iLeague_Result_T1;
		Singleton<MatchManager>.Instance.arTeamLeagueResult[1] = SCAllBasicData.accountInfo.iLeague_Result_T2;
		Singleton<MatchManager>.Instance.arTeamLeagueResult[2] = SCAllBasicData.accountInfo.iLeague_Result_T3;

		Singleton<MatchManager>.Instance.PlayerHLeagueResult	= SCAllBasicData.accountInfo.iHLeague_Result_My;
		Singleton<MatchManager>.Instance.arTeamHLeagueResult[0] = SCAllBasicData.accountInfo.iHLeague_Result_T1;
		Singleton<MatchManager>.Instance.arTeamHLeagueResult[1] = SCAllBasicData.accountInfo.iHLeague_Result_T2;
		Singleton<MatchManager>.Instance.arTeamHLeagueResult[2] = SCAllBasicData.accountInfo.iHLeague_Result_T3;

		// Card records sit back to back after the message header: record i starts at
		// attachedInfoStartOffset + i * BasicCardSize, so with a 40-byte BasicCard and offset 16
		// the third card (i = 2) starts at byte 96.
		int BasicCardSize = CNetConverter.GetSize<BasicCard>();
		// The inventory is emptied before the cards are added, so this message replaces the whole
		// card list rather than merging into it.
		Singleton<Inventory>.Instance.Clear();

		for (int i = 0; i < SCAllBasicData.card_count; i++)
		{
			BasicCard SCAllBasicCardData = CNetConverter.ByteArrayToObject<BasicCard>(m_RecvBuf, attachedInfoStartOffset + (i * BasicCardSize));
			InvenCard NewCard = new InvenCard(ref SCAllBasicCardData, eINVENCARD_OWN.USER);

			Singleton<Inventory>.Instance.AddCard(NewCard);
		}

		// The rank achievement check runs for both store services with the freshly loaded home
		// level.
		SingletonBehaviour<GooglePlayManager>.Instance.CheckRankAchievement(PlayerAssetInfo.HomeLv, true);
		SingletonBehaviour<GameCenterManager>.Instance.CheckRankAchievement(PlayerAssetInfo.HomeLv, true);
	}
#endregion 계정 정보 받기

#region 카드 정보 조회
/// <summary>
/// 카드 정보 조회
/// </summary>
/// <param name="msg"></param>
/// <param name="attachedInfoStartOffset"></param>
	void OnRecv_SC_CardList(SC_CardList msg, int attachedInfoStartOffset)
	{
		// Unlike OnRecv_SC_AllBasicData this does not clear the inventory; each record is passed
		// to UpdateCard with the same offset-plus-index layout.
		int CardSize = CNetConverter.GetSize<BasicCard>();
		for (int i = 0; i < msg.card_count; ++i)
		{
			BasicCard SCResBasicCardData = CNetConverter.ByteArrayToObject<BasicCard>(m_RecvBuf, attachedInfoStartOffset + (i * CardSize));
			Singleton<Inventory>.Instance.UpdateCard(ref SCResBasicCardData);
		}
		// IsInit is set even when card_count is 0, so an empty list still counts as a completed
		// load.
		Singleton<Inventory>.Instance.IsInit = true;

		// The inventory callback runs only when the server sets call_client, letting the same
		// reply act either as a silent refresh or as an answer to a waiting screen.
		if (msg.call_client)
		{
			Singleton<Inventory>.Instance.OnRecvCardList();
		}
	}
#endregion

#region 보유 카드 갯수 조회
/// <summary>
/// 보유 카드 갯수 조회
/// </summary>
/// <param name="msg"></param>
	void OnRecv_SC_Card_Count(SC_Card_Count msg)
	{
		Singleton<Inventory>.Instance.CurCardCnt = msg.count;
	}
#endregion

#region 팀 정보 조회
/// <summary>
/// 팀 정보 조회
/// </summary>
/// <param name="AllTeamData"></param>
/// <param name="attachedInfoStartOffset"></param>
	void OnRecv_SC_AllTeamData(SC_AllTeamData AllTeamData, int attachedInfoStartOffset)
	{
		// Team records are read with the same layout as cards: record n starts at
		// attachedInfoStartOffset + n * TeamSize.
		int TeamSize = CNetConverter.GetSize<Team>();

		for (int n = 0; n < AllTeamData.TeamCount; n++)
		{
			// This new Team is replaced at once by the value read from the buffer.
			Team TeamInfo = new Team();

			TeamInfo = CNetConverter.ByteArrayToObject<Team>(m_RecvBuf, attachedInfoStartOffset + (n * TeamSize));
			TeamFormation Formation = new TeamFormation();
			Formation.FromServerData(ref TeamInfo);
			// A formation with an existing TeamIdx is overwritten and a new one is added, so
			// repeats of this message never throw on a duplicate key.
			if (Singleton<TeamFormationManager>.Instance.FormationList.ContainsKey(Formation.TeamIdx))
				Singleton<TeamFormationManager>.Instance.FormationList[Formation.TeamIdx] = Formation;
			else
				Singleton<TeamFormationManager>.Instance.FormationList.Add(Formation.TeamIdx, Formation);
		}

		Singleton<PVPManager>.Instance.SupportCardID = AllTeamData.support_card_sid;
		// Formation 5 is looked up by fixed index to receive the support card; GetFormation(5)
		// must return a formation here or this line throws.
		Singleton<TeamFormationManager>.Instance.GetFormation(5).SetPVPCardData(AllTeamData.support_card_sid);

		//main_team_index = 0 ~ 4

		Singleton<TeamFormationManager>.Instance.CurTeamIdx = (sbyte)(AllTeamData.main_team_index < 0 ? 1 : AllTeamData.main_team_index + 1);	//warning 방지
	}
#endregion

#region 서버에 보관하는 Flag 받기
/// <summary>
/// 서버에 보관하는 Flag 받기
/// </summary>
/// <param name="FlagData"></param>
/// <param name="attachedInfoStartOffset"></param>
	void OnRecv_SC_Flag(SC_Flag FlagData, int attachedInfoStartOffset)
	{
		// Trailing nulls are trimmed from the fixed-size id field before it is used as the flag
		// key.
		string FlagId = Util.GetStringTrimNull(FlagData.szFlagId);

		// 플래그 삭제
		if (FlagData.isRemove)
		{			
			Singleton<FlagManager>.Instance.RemoveFlag(FlagId);
			return;
		}

		// ValueSize bytes are copied out of the receive buffer starting at the attached offset,
		// then trimmed and stored as a string; a ValueSize of 0 stores the trimmed empty array.
		byte[] FlagValue = new byte[FlagData.ValueSize];
		System.Buffer.BlockCopy(m_RecvBuf, attachedInfoStartOffset, FlagValue, 0, FlagData.ValueSize);

		Singleton<FlagManager>.Instance.SetFlag(FlagId, Util.GetStringTrimNull(FlagValue));
	}
#endregion

#region 소울 가챠 서버 응답(SC_Box)
/// <summary>
/// 소울 가챠 서버 응답(SC_Box)
/// </summary>
/// <param name="boxMsg"></param>
	void OnRecv_SC_Box(SC_Box boxMsg)
	{
		// Every gacha type currently falls to a break, so this reply changes no state.
		switch ((GachaType)boxMsg.gacha_type)
		{
			case GachaType.Random:					//럭키가챠
				break;
			case GachaType.Summon:					//보스가챠
				break;
			default:
				break;
		}
	}
#endregion

	void OnRecv_SC_Gacha(SC_Gacha msg)
	{
		// Type 1 is stored with MsgOverScenesManager under "GachaBySkill" instead of being handed
		// straight to a panel; any other type reaches GachaScenePanel only if it exists and is
		// otherwise dropped.
		if (msg.gacha_type == 1) //GachaType.Summon
		{
			MsgOverScenesManager.Instance.PutMsg("GachaBySkill", msg);
		}
		else
		{
			if (GachaScenePanel.Instance != null)
			{
				GachaScenePanel.Instance.OnRecvGacha(msg);
			}
		}
	}

	/// <summary>
	/// The failure result is forwarded only when the gacha panel exists; with no panel the reply is
	/// discarded.
	/// </summary>
	void OnRecv_SC_GachaFail(SC_GachaFail msg)
	{
		if (GachaScenePanel.Instance != null)
		{
			GachaScenePanel.Instance.OnRecvGachaFail(msg.result);
		}
	}

#region 카드 삭제/추가 서버 응답
/// <summary>
/// 카드 삭제/추가 서버 응답
/// </summary>
/// <param name="cardMsg"></param>
	void OnRecv_SC_Card(SC_Card cardMsg)
	{
		InvenCard InvenCard = null;
		// The log reads item handle slots 0 to 4, so iItemHandle must hold at least five entries.
		Debug.Log(string.Format("SC_Card {0} {1} [{2},{3},{4},{5},{6}]", 
			cardMsg.type,
			cardMsg.card.iId,
			cardMsg.card.iItemHandle[0],
			cardMsg.card.iItemHandle[1],
			cardMsg.card.iItemHandle[2],
			cardMsg.card.iItemHandle[3],
			cardMsg.card.iItemHandle[4]));				
		// ADD builds a new card marked IsNew, RELOAD updates an existing card by handle, DEL
		// removes it; any other type changes nothing.
		switch ((CARD_TYPE)cardMsg.type)
		{
			case CARD_TYPE.ADD:		//2017-08-10 서버에서 이걸 던지기때문에 클라이언트에서 이걸 처리하게 하려고 있는것
				InvenCard = new InvenCard(ref cardMsg.card, eINVENCARD_OWN.USER);
				InvenCard.IsNew = true;
				Singleton<Inventory>.Instance.AddCard(InvenCard);
				break;

			// A RELOAD for a handle not in the inventory is ignored; when the card exists and the
			// info popup is visible, the popup is reopened on it and its collection and spirit
			// stone parts are refreshed.
			case CARD_TYPE.RELOAD:
				InvenCard = Singleton<Inventory>.Instance.GetCard(cardMsg.card.iHandle);
				if (InvenCard != null)
				{
					InvenCard.SetData(ref cardMsg.card);

					if (null != CardInfoPopup.Instance && CardInfoPopup.Instance.gameObject.activeSelf)
					{
						CardInfoPopup.Instance.Open(InvenCard, false, false, null, false, false, true);
						CardInfoPopup.Instance.InitCollectionCardInfo();
						CardInfoPopup.Instance.RefreshSpiritStone();
					}
				}
				break;

			case CARD_TYPE.DEL:
				Singleton<Inventory>.Instance.RemoveCard(cardMsg.card.iHandle);
				// The spirit stone screen is told about the removal only when it is open.
				if (null != SpiritStoneManageMain.Instance) SpiritStoneManageMain.Instance.OnRecvDel();
				break;
		}
	}
#endregion

#region 팀 정보 업데이트
/// <summary>
/// 팀 정보 업데이트
/// </summary>
/// <param name="updateTeamMsg"></param>
	void OnRecv_SC_UpdateTeam(SC_UpdateTeam updateTeamMsg)
	{
		// Server team ids are 0-based and client formations 1-based, so iTeamId 0 updates
		// formation 1, matching the +1 in OnRecv_SC_AllTeamData.
		TeamFormation Formation = Singleton<TeamFormationManager>.Instance.GetFormation(updateTeamMsg.updated_team.iTeamId + 1);
		if (Formation != null)
		{
			Formation.FromServerData(ref updateTeamMsg.updated_team);
		}

		// The formation tab reloads whether or not a formation was found, so an open tab always
		// redraws after this message.
		if (FormationTap.Instance != null) FormationTap.Instance.Load();	//2017-08-10 원본 로드 코드가 없으니 패킷 받는 패널에서 로드시킨다: UpdateFormation 가 하나인지...
	}
#endregion

#region 매치 인포 조회
/// <summary>
/// 매치 인포 조회
/// </summary>
/// <param name="AllNormalMatchMsg"></param>
/// <param name="attachedInfoStartOffset"></param>
	void OnRecv_SC_AllNormalMatch(SC_AllNormalMatch AllNormalMatchMsg, int attachedInfoStartOffset)
	{
		Debug.Log("Recv SC_AllNormalMatch");

		// The dictionary is cleared first, so the TryGetValue branch below is taken only when one
		// message carries the same MatchId twice; then the earlier entry keeps its data and takes
		// the later status and mission.
		Singleton<MatchManager>.Instance.dicMatch.Clear();
		int MatchSize = CNetConverter.GetSize<BasicMatch>();
		for (int i = 0; i < AllNormalMatchMsg.match_count; i++)
		{
			BasicMatch MatchData = CNetConverter.ByteArrayToObject<BasicMatch>(m_RecvBuf, attachedInfoStartOffset + (i * MatchSize));

			BasicMatch Old;
			// BasicMatch is a value type (GetMatchInfo returns a nullable with .Value), so Old is
			// a copy and its edits take effect only when it is removed and added back.
			if (Singleton<MatchManager>.Instance.dicMatch.TryGetValue(MatchData.MatchId, out Old))
			{
				Old.MatchStatus = MatchData.MatchStatus;
				Old.sMission = MatchData.sMission;
				Singleton<MatchManager>.Instance.dicMatch.Remove(Old.MatchId);
				Singleton<MatchManager>.Instance.dicMatch.Add(Old.MatchId, Old);
			}
			else
			{
				Singleton<MatchManager>.Instance.dicMatch.Add(MatchData.MatchId, MatchData);
			}
		}

	}

	/// <summary>
	/// An unknown MatchId is added as sent; a known one keeps its stored fields and takes the new
	/// status, mission id and mission arrays.
	/// </summary>
	void OnRecv_SC_UpdateMatch(SC_UpdateMatch UpdateMatchMsg)
	{
		if(null == Singleton<MatchManager>.Instance.GetMatchInfo(UpdateMatchMsg.updateMatch.MatchId))
		{
			Singleton<MatchManager>.Instance.dicMatch.Add(UpdateMatchMsg.updateMatch.MatchId, UpdateMatchMsg.updateMatch);			
		}
		else
		{
			// GetMatchInfo is called a second time here and returns a copy of the stored struct,
			// which is why it is written back with Remove and Add below.
			BasicMatch OldMatch = Singleton<MatchManager>.Instance.GetMatchInfo(UpdateMatchMsg.updateMatch.MatchId).Value;
			OldMatch.MatchStatus = UpdateMatchMsg.updateMatch.MatchStatus;
			OldMatch.sMission.MissionId = UpdateMatchMsg.updateMatch.sMission.MissionId;
			CNetConverter.ArrayMemCopy(UpdateMatchMsg.updateMatch.sMission.MissionStatus, OldMatch.sMission.MissionStatus);
			CNetConverter.ArrayMemCopy(UpdateMatchMsg.updateMatch.sMission.Value, OldMatch.sMission.Value);
			Singleton<MatchManager>.Instance.dicMatch.Remove(OldMatch.MatchId);
			Singleton<MatchManager>.Instance.dicMatch.Add(OldMatch.MatchId, OldMatch);

			if( null != SubSceneManager.Instance )
			{
				// The match info sub-scene is refreshed only when the sub-scene manager exists and
				// that sub-scene is loaded; the cast assumes the MATCHINFO entry is a
				// SubScene_MatchInfo.
				SubScene_MatchInfo MatchInfo = (SubScene_MatchInfo)SubSceneManager.Instance.GetLoadedSubScene(eSUBSCENE.MATCHINFO);
				if(null != MatchInfo)
				{
					MatchInfo.UpdateMission(OldMatch.MatchId);
				}
			}
		}
		
	}
#endregion

	void OnRecv_SC_MatchComplete(SC_MatchComplete RepData)
	{
		Debug.Log("Recv SC_MatchComplete");

		// Pending failed-complete state is reset before the match_id check, so even a reply with
		// match_id 0 clears it.
		Singleton<MatchManager>.Instance.InitSendFailCompleteMsg();

		// A match_id of 0 ends handling here, so no league results, rewards, scores or tutorial
		// save are applied.
		if (RepData.match_id == 0)
		{
			return;
		}

		// The H-league arrays are used when either the current battle match is an HMatch or the
		// chapter is an HChapter; all other battles update the normal league arrays.
		if (Singleton<BattleInfo>.Instance.BattleMatch is HMatch ||
			Singleton<BattleInfo>.Instance.BattleChapter is HChapter)
		{
			Singleton<MatchManager>.Instance.PlayerHLeagueResult = RepData.league_result_my;
			Singleton<MatchManager>.Instance.arTeamHLeagueResult[0] = RepData.league_result_t1;
			Singleton<MatchManager>.Instance.arTeamHLeagueResult[1] = RepData.league_result_t2;
			Singleton<MatchManager>.Instance.arTeamHLeagueResult[2] = RepData.league_result_t3;
		}
		else
        {
			Singleton<MatchManager>.Instance.PlayerLeagueResult = RepData.league_result_my;
			Singleton<MatchManager>.Instance.arTeamLeagueResult[0] = RepData.league_result_t1;
			Singleton<MatchManager>.Instance.arTeamLeagueResult[1] = RepData.league_result_t2;
			Singleton<MatchManager>.Instance.arTeamLeagueResult[2] = RepData.league_result_t3;
		}

		Singleton<BattleInfo>.Instance.ExpAccountGained = RepData.get_exp;		//실질적인 보상 유저 경험치(card_exp가 아님)
		// card_exp is copied into a new list so later changes to the message do not reach
		// BattleInfo.
		Singleton<BattleInfo>.Instance.ExpCardGainedList = new List<int>(RepData.card_exp);
		Singleton<BattleInfo>.Instance.GoldGained = RepData.get_gold;
		Singleton<BattleInfo>.Instance.BossPointGained = (int)RepData.get_boss_mileage;          //보스 마일리지는 이 값을 다시 서버로 보내줘야 한다.

		SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.BestScore = RepData.maxscore;
		// The last score is saved to PlayerPrefs under "LastMatchScore", separate from the best
		// score kept in memory.
		PlayerPrefs.SetInt("LastMatchScore", (int)RepData.score);

		// Argument order is type, card ids, plus values, new flags, get types, clover, level; here
		// the plus slots are five zero bytes while clover comes from the reply.
		Singleton<BattleInfo>.Instance.SetBattleRewardID(RepData.reward_type, RepData.get_card_id, new byte[5], RepData.isnewcard, RepData.reward_gettype, RepData.get_card_clover, RepData.get_card_lv);

		// The tutorial step is saved only if a TutorialManager instance has already been created.
		if (TutorialManager.CreateInstance) SingletonBehaviour<TutorialManager>.Instance.ReqSendSaveStep();

		// The previous match type is set to 1 after every non-zero normal match completion.
		Singleton<CashPriceManager>.Instance.PrevPlayedMatchType = 1;
	}

	void OnRecv_SC_AllStarMatchComplete(SC_AllStarMatchComplete msg)
	{
		Singleton<MatchManager>.Instance.MyAllStarRoomInfo.Clear();
	}

	/// <summary>
	///  레벨이나 경험치 정보가 업데이트 된다.
	///  매치 완료시 와 다른것은 레벨 업 모션을 보여주는 횟수가 다를 수 있고, 획득한 경험치와 레벨업 회수 표시 방식이 다르다.
	///  주로 스토리나 무한 구간에서 매치 완료가 아닌 순간의 강제 레벨업 또는 부하싸움 등에서 레벨업에 대한 부분에서 온다
	/// </summary>
	/// <param name="RepData"></param>
	void OnRecv_SC_UpdateUserExp(SC_UpdateUserExp RepData)
	{
		// The top bar's increment display is removed only outside the battle scene and when the
		// main menu exists.
		if (LoadSceneManager.Instance.eLoadScene != eSCENE.BATTLE
			&& null != MenuMain.instance)
			MenuMain.instance.MainTopUserInfo.GetComponent<TopUserInfo>().DestroyIncUserInfo();

		// The previous level is read from PlayerAssetManager.Level, not AssetInfo.HomeLv, so the
		// level-up check below compares the manager's own copy.
		ushort beforeLv = SingletonBehaviour<PlayerAssetManager>.Instance.Level;

		SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp = (uint)RepData.current_exp;
		SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeLv = (ushort)RepData.current_level;
		SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeMaxExp = (uint)RepData.max_exp;

		SingletonBehaviour<PlayerAssetManager>.Instance.EarnedExp = RepData.earned_exp;
		SingletonBehaviour<PlayerAssetManager>.Instance.Level = (ushort)RepData.current_level;
		SingletonBehaviour<PlayerAssetManager>.Instance.Exp = (uint)RepData.current_exp;

		// Achievements and the level event fire only when the level changed; for example, a reply
		// that moves level 9 to 10 triggers them and one that only adds exp at level 10 does not.
		if (beforeLv != SingletonBehaviour<PlayerAssetManager>.Instance.Level)
		{
			//계정 레벨에 따른 업적 Back-end
			SingletonBehaviour<GooglePlayManager>.Instance.CheckRankAchievement(SingletonBehaviour<PlayerAssetManager>.Instance.Level, false);
			SingletonBehaviour<GameCenterManager>.Instance.CheckRankAchievement(SingletonBehaviour<PlayerAssetManager>.Instance.Level, false);
            
			Singleton<PartytrackManager>.Instance.SendEventLv(SingletonBehaviour<PlayerAssetManager>.Instance.Level);
		}
	}
	/// <summary>
	///  레벨업
	///  검사해보니 경험치보다 방송이 나중에 온다.
	/// </summary>
	/// <param name="RepData"></param>
	void OnRecv_SC_UserLevelUp(SC_UserLevelUp RepData)
	{

		Debug.Log("Recv SC_UserLevelUp");
		// Only AssetInfo.HomeLv changes here; PlayerAssetManager.Level is left as
		// OnRecv_SC_UpdateUserExp set it.
		SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeLv = (ushort)RepData.new_level;		
	}

	void OnRecv_SC_MatchStart(SC_MatchStart RepData)
	{
		// The log reads reward_card_id slots 0 to 4, so the array must hold at least five entries.
		Debug.Log("MatchStart reward_card is 0:" + RepData.reward_card_id[0] + ", 1:" + RepData.reward_card_id[1] + ", 2:" + RepData.reward_card_id[2] + ", 3:" + RepData.reward_card_id[3] + ", 4:" + RepData.reward_card_id[4]);
		//커먼더 보상정보 및 타겟 미션 셋팅
		Singleton<BattleInfo>.Instance.SetBattleRewardID(RepData.reward_type, RepData.reward_card_id, RepData.reward_plus, RepData.isnewcard, RepData.reward_gettype, new byte[5], RepData.reward_card_lv);
		
		if (null != MenuMain.instance)
			MainBattleTeamFormationViewExt.OnGameStartSafe(MenuMain.instance.teamformationView);
	}	   

	void OnRecv_SC_AllStarMatchStart(SC_AllStarMatchStart msg)
	{
		// Only the first reward card and level are used; the other four card slots are 0 and every
		// byte array is five zeros.
		Singleton<BattleInfo>.Instance.SetBattleRewardID(new byte[5], new int[] { msg.reward_card_id[0], 0, 0, 0, 0 }, new byte[5], new byte[5], new byte[5], new byte[5], msg.reward_card_lv[0]);
		// This calls the team formation view directly with no null check on MenuMain.instance,
		// unlike OnRecv_SC_MatchStart.
		MenuMain.instance.teamformationView.OnGameStart();
	}

	void OnRecv_SC_Enchant(SC_Enchant msg, int attachedInfoStartOffset)
	{
		// The result reaches the enchant tab only when it is open; otherwise the reply has no
		// effect.
		if (null != EnchantTap.Instance)
			EnchantTap.Instance.OnRecvEnchant(msg);
	}

	void OnRecv_SC_EnchantFail(SC_EnchantFail msg)
	{
		// Only the two listed reasons show a notice; any other reason is ignored without a
		// message.
		switch ((eERRORMSG)msg.what_the_fuck)
		{
			case eERRORMSG.CANT_ENCHANT_CARD_IS_BIGGER_THAN_200LV:				//네트워크서버는 카드 볼륨이 높은지 직접 유질을 파악해서 통신에서 예외처리해준다(유저치트를 막는경우) 하지만 카드목록은 클라에서 갖고 있기때문에 클라이언트측에서도 예외처리 필요
				MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_trade_title", "ui_trade_error");
				break;

			case eERRORMSG.CANT_ENCHANT_CARD_RARIRY:			//카드 레어리타가 같은 시리얼의 카드가 아니어서 개화 실패
				MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_trade_title", "ui_trade_impossible");
				break;
		}
	}

	/// <summary>
	/// 카드 정보만 갱신
	/// </summary>
	/// <param name="msg"></param>
	void OnRecv_SC_UpdateCardExp(SC_UpdateCardExp msg)
	{
		// Only level and exp change; a handle not found in the inventory is ignored.
		InvenCard Card = Singleton<Inventory>.Instance.GetCard(msg.card_handle);
		
		if (Card != null)
		{
			Card.Lv = (ushort)msg.current_level;
			Card.Exp = msg.current_exp;
		}
	}

	void OnRecv_SC_SellCard(SC_SellCard msg, int attachedInfoStartOffset)
	{
		if (null != SellTap.Instance)
			SellTap.Instance.OnRecvSell();
	}

	void OnRecv_SC_Evolution(SC_Evolution msg, int attachedInfoStartOffset)
	{
		// All work, including the achievement entry, happens only when the evolution popup exists;
		// with no popup the reply is dropped.
		if (null != EvolutionPopupBehaviour.Instance)
		{
			EvolutionPopupBehaviour.Instance.OnRecvEvolution(msg);

			// An achievement entry is queued only for a new card whose character data has
			// Ch_Base_Gp above 0; it carries Evolution = 1 with mission id and index 0.
			if (msg.isnewcard == 1 && SingletonBehaviour<DBManager>.Instance.GetCharacter(msg.replaced_card.iId).Ch_Base_Gp > 0)
			{
				AchievementClear achieveInfo = new AchievementClear();
				achieveInfo.MissionId = 0;
				achieveInfo.MissionIndex = 0;
				achieveInfo.Evolution = 1;

				//업적 완료를 리스트에 추가하기
				Singleton<MissionRewardManager>.Instance.MissionIdList.Add(achieveInfo);
				Singleton<MissionRewardManager>.Instance.ShowMissionRewardPopup();
			}
		}
	}

	void OnRecv_SC_EvolutionFail(SC_EvolutionFail msg)
	{
		Debug.Log(msg.fail_reason);
		// Only errPVP_CannotAwaken shows a notice; other reasons are logged above and nothing else
		// happens.
		switch ((eERRORMSG)msg.fail_reason)
		{
			case eERRORMSG.errPVP_CannotAwaken:
				MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_pvp_awakening_error_title", "ui_pvp_awakening_error");
				break;
		}
	}

#region 계정 보유 Cash/Gold 갱신
/// <summary>
/// 계정 보유 Cash/Gold 갱신
/// </summary>
/// <param name="RepData"></param>
	void OnRecv_SC_UpdateMoney(SC_UpdateMoney RepData)
	{
		// Gold and cash are written to the manager's properties, not to AssetInfo directly as in
		// OnRecv_SC_AllBasicData.
		SingletonBehaviour<PlayerAssetManager>.Instance.Gold = RepData.gold;
		SingletonBehaviour<PlayerAssetManager>.Instance.Cash = RepData.stone;

		Debug.Log(string.Format("OnRecv_SC_UpdateMoney Gold = {0}", RepData.gold));
	}
#endregion

#region 매지너 정보 업데이트
/// <summary>
/// 매지너 정보 업데이트
/// </summary>
/// <param name="updateManagerMsg"></param>
	void OnRecv_SC_UpdateManager(SC_UpdateManager updateManagerMsg)
	{
		// Manager data is stored first so the panel callback reads the updated state.
		Singleton<ManagementManager>.Instance.FromServerData(ref updateManagerMsg.updated_manager);

		if(null != ManagementMain.Instance)
		{
			ManagementMain.Instance.OnRecvChangeManagerMsg();
		}
    }

	public void ReqManagerInfo()
	{
		// The request has no fields set; the client sends it as is.
		CS_ManagerInfo infoMsg = new CS_ManagerInfo();
		ReqSendMsg(infoMsg);
	}

#endregion

#region 매지너 스킬 업데이트
/// <summary>
/// 매지너 스킬 업데이트
/// </summary>
/// <param name="useSkillMsg"></param>
	void OnRecv_SC_UseSkill(SC_UseSkill useSkillMsg)
	{
		// The slot for the card handle gets the remaining cooldown from the reply.
		Singleton<ManagementManager>.Instance.UpdateSlot(useSkillMsg.card_handle, useSkillMsg.remain_cooltime);

		if (null != MenuMain.instance)
		{
			// The mission reward popup is shown only when the main menu exists.
			Singleton<MissionRewardManager>.Instance.ShowMissionRewardPopup();
		}
	}

	void OnRecv_SC_UseSkillFail(SC_UseSkillFail useSkillFailMsg)
	{
		// ManagementMain.Instance is used only while the panel exists.
		if (null != ManagementMain.Instance)
			ManagementMain.Instance.OnUseSkillFailed(useSkillFailMsg.fail_reason);
	}
#endregion

#region 스테미나 / 스피릿 갱신
/// <summary>
/// 스테미나 / 스피릿 갱신
/// </summary>
/// <param name="updateStSpMsg"></param>
	void OnRecv_SC_UpdateSTSP(SC_UpdateSTSP updateStSpMsg)
	{
		Debug.Log("OnRecv_SC_UpdateSTSP");

		// Same top-bar cleanup as OnRecv_SC_UpdateUserExp: only outside battle and when the main
		// menu exists.
		if (LoadSceneManager.Instance.eLoadScene != eSCENE.BATTLE
			&& null != MenuMain.instance)
			MenuMain.instance.MainTopUserInfo.GetComponent<TopUserInfo>().DestroyIncUserInfo();

		SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.MaxStamina = updateStSpMsg.max_stamina;
		SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Stamina = updateStSpMsg.stamina;
		SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.MaxSpirit = updateStSpMsg.max_spirit;
		SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Spirit = updateStSpMsg.spirit;

		SingletonBehaviour<PlayerAssetManager>.Instance.BP = updateStSpMsg.spirit;
		SingletonBehaviour<PlayerAssetManager>.Instance.ST = updateStSpMsg.stamina;

		// Only the stamina and spirit refill timers change; the globe timer set by
		// OnRecv_SC_AllBasicData is left as it was.
		SingletonBehaviour<PlayerAssetManager>.Instance.ST_RemainRefill_Time = updateStSpMsg.stamimna_remain_next_refill_time;
		SingletonBehaviour<PlayerAssetManager>.Instance.SP_RemainRefill_Time = updateStSpMsg.spirit_remain_next_refill_time;

	}

	/// <summary>
	/// Applies the same fields in the same order as OnRecv_SC_UpdateSTSP; a change to one handler
	/// likely needs the same change in the other.
	/// </summary>
	void OnRecv_SC_RequestSTSP(SC_RequestSTSP requestSTSPMsg)
	{
		Debug.Log("OnRecv_SC_RequestSTSP");

		if (LoadSceneManager.Instance.eLoadScene != eSCENE.BATTLE
			&& null != MenuMain.instance)
			MenuMain.instance.MainTopUserInfo.GetComponent<TopUserInfo>().DestroyIncUserInfo();

		SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.MaxStamina = requestSTSPMsg.max_stamina;
		SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Stamina = requestSTSPMsg.stamina;
		SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.MaxSpirit = requestSTSPMsg.max_spirit;
		SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Spirit = requestSTSPMsg.spirit;

		SingletonBehaviour<PlayerAssetManager>.Instance.BP = requestSTSPMsg.spirit;
		SingletonBehaviour<PlayerAssetManager>.Instance.ST = requestSTSPMsg.stamina;

		SingletonBehaviour<PlayerAssetManager>.Instance.ST_RemainRefill_Time = requestSTSPMsg.stamimna_remain_next_refill_time;
		SingletonBehaviour<PlayerAssetManager>.Instance.SP_RemainRefill_Time = requestSTSPMsg.spirit_remain_next_refill_time;
	}

	public void ReqRefreshSpecialMatch()
	{
		// Each of these request helpers sends a newly built message with no fields set.
		CS_RefreshSpecialMatch refreshMsg = new CS_RefreshSpecialMatch();
		ReqSendMsg(refreshMsg);
	}

	public void ReqAllStarList()
	{
		CS_AllStarList infoMsg = new CS_AllStarList();
		ReqSendMsg(infoMsg);
	}

	public void ReqBossPoint()
	{
		CS_RequestBossMileage msg = new CS_RequestBossMileage();
		ReqSendMsg(msg);
	}
#endregion

}
