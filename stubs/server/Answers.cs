// Part of the game server's stand-in: the answers it gives by default, one per request type. Each
// builds the reply that the client's OnRecv_ handler reads, from what the client sent and the
// player's record; no rule of the real server is rebuilt. Other parts add answers with
// server.Answer<CS_Request>(MSG_COMMAND.CS_..., (session, request) => session.Send(...)).
using System.Collections.Generic;

public static class Answers
{
	public static void AddDefaults(GameServer server)
	{
		server.Answer<CS_XignCodeLogin>(MSG_COMMAND.CS_XIGNCODE_LOGIN, (s, m) => Login(s, m.szID));
		server.Answer<CS_Login>(MSG_COMMAND.CS_LOGIN, (s, m) => Login(s, m.szID));
		server.Answer<CS_DummyLogin>(MSG_COMMAND.CS_DUMMY_LOGIN, DummyLogin);
		server.Answer<CS_RequestSTSP>(MSG_COMMAND.CS_REQUEST_STSP, (s, m) => SendSTSP(s));
		server.Answer<CS_SetNickName>(MSG_COMMAND.CS_SET_NICKNAME, SetNickName);
		server.Answer<CS_CardList>(MSG_COMMAND.CS_CARD_LIST, (s, m) => SendCardList(s, true));
		server.Answer<CS_Item_List>(MSG_COMMAND.CS_ITEM_LIST, (s, m) => SendItemList(s, false));
		server.Answer<CS_UpdateTeam>(MSG_COMMAND.CS_UPDATE_TEAM, UpdateTeam);
		server.Answer<CS_SponsorList>(MSG_COMMAND.CS_SPONSOR_LIST, (s, m) => s.Send(MSG_COMMAND.SC_SPONSOR_LIST, new SC_SponsorList()));
		server.Answer<CS_GuestExistData>(MSG_COMMAND.CS_GUEST_EXIST_DATA, GuestExistData);
		server.Answer<CS_GuestBind>(MSG_COMMAND.CS_GUEST_BIND, GuestBind);
		BattleAnswers.Add(server);
		PvpAnswers.Add(server);
		SocialAnswers.Add(server);
		MainMenuAnswers.Add(server);

		// chat socket
		server.AnswerChat<CS_Talk_Switch>(MSG_COMMAND.CS_TALK_SWITCH, (s, m) =>
		{
			SC_Talk_Switch reply = new SC_Talk_Switch();
			reply.type = m.type;
			reply.on = m.on;
			s.Send(MSG_COMMAND.SC_TALK_SWITCH, reply);
		});
		server.AnswerChat<CS_Channel_Join>(MSG_COMMAND.CS_CHANNEL_JOIN, (s, m) =>
		{
			s.Channel = m.channel;
			SC_Channel_Join reply = new SC_Channel_Join();
			reply.channel = m.channel;
			s.Send(MSG_COMMAND.SC_CHANNEL_JOIN, reply);
		});
		server.AnswerChat<CS_Channel_Disconnect>(MSG_COMMAND.CS_CHANNEL_DISCONNECT, (s, m) =>
		{
			SC_Channel_Disconnect reply = new SC_Channel_Disconnect();
			reply.channel = s.Channel;
			s.Channel = -1;
			s.Send(MSG_COMMAND.SC_CHANNEL_DISCONNECT, reply);
		});
		// A talk goes to everyone in the sender's channel, the sender too.
		server.AnswerChat<C2C_Talk>(MSG_COMMAND.C2C_TALK, (s, m) =>
		{
			foreach (Session other in s.Server.Sessions)
				if (other.IsChat && other.Channel == s.Channel) other.Send(MSG_COMMAND.C2C_TALK, m);
		});
		CardsAnswers.Add(server);
		ShopAnswers.Add(server);
		ProgressionAnswers.Add(server);
		StoryAnswers.Add(server);
		MatchEntryAnswers.Add(server);
	}

	/// <summary>A result byte that is not eRESULT.SUCC.</summary>
	static byte NotSucc { get { return (byte)eRESULT.SUCC == 0 ? (byte)1 : (byte)0; } }

	static string Id(byte[] field)
	{
		return Util.GetStringTrimNull(field);
	}

	/// <summary>Log in: the reply group the client waits for (ResponseMsgInfo of CS_XIGNCODE_LOGIN),
	/// the chain mission list last, as the client treats it as the end of login.</summary>
	static void Login(Session s, byte[] szID)
	{
		PlayerRecord p = s.Server.GetPlayer(Id(szID));
		SC_Login reply = new SC_Login();
		reply.szID = szID;
		if (p.Banned)
		{
			reply.result = NotSucc;
			reply.error_code = (byte)eRESULT.ERROR_USER_BAN;
			s.Send(MSG_COMMAND.SC_LOGIN, reply);
			return;
		}
		TakeOver(s, p);
		reply.result = (byte)eRESULT.SUCC;
		s.Send(MSG_COMMAND.SC_LOGIN, reply);

		SC_AllBasicData basic = new SC_AllBasicData();
		basic.accountInfo = p.ToAccount();
		basic.card_count = p.Cards.Count;
		s.Send(MSG_COMMAND.SC_ALL_BASIC_DATA, basic, GameServer.Join(p.Cards));

		SC_AllTeamData teams = new SC_AllTeamData();
		teams.main_team_index = p.MainTeam;
		teams.support_card_sid = PvpAnswers.Of(p).SupportCard;
		teams.TeamCount = p.Teams.Length;
		s.Send(MSG_COMMAND.SC_ALL_TEAM_DATA, teams, GameServer.Join(p.Teams));

		foreach (KeyValuePair<string, string> flag in p.Flags)
		{
			byte[] value = Util.GetBytes(flag.Value);
			SC_Flag msg = new SC_Flag();
			msg.szFlagId = PlayerRecord.Fixed(flag.Key, 20);
			msg.ValueSize = value.Length;
			s.Send(MSG_COMMAND.SC_FLAG, msg, value);
		}

		s.Send(MSG_COMMAND.SC_ALL_NORMAL_MATCH, new SC_AllNormalMatch { match_count = p.Matches.Count }, GameServer.Join(p.Matches));
		ProgressionAnswers.SendManagers(s);
		ShopAnswers.SendCashList(s);
		s.Send(MSG_COMMAND.SC_CHARACTER_CHAIN_LIST, new SC_CharacterChainList());
		SendItemList(s, true);
		SendCardList(s, false);
		StoryAnswers.SendLoveList(s);
		ProgressionAnswers.SendGiftBox(s);
		// The day of the daily login calendar (DailyEventPopup reads it as main opens), until the day's end.
		if (p.LastLoginDate != System.DateTime.Today) { p.DailyLogin++; p.LastLoginDate = System.DateTime.Today; }
		ProgressionAnswers.PushDailyEvent(s.Server, p, 0, p.DailyLogin, (int)(System.DateTime.Today.AddDays(1) - System.DateTime.Now).TotalSeconds);
		s.Send(MSG_COMMAND.SC_CHAIN_MISSION_LIST, new SC_ChainMissionList());
	}

	/// <summary>The same account on a second socket: the older socket is told (SC_Dup_Login) and closed.</summary>
	static void TakeOver(Session s, PlayerRecord p)
	{
		foreach (Session other in s.Server.Sessions)
		{
			if (other != s && !other.IsChat && other.Player == p)
			{
				other.Send(MSG_COMMAND.SC_DUP_LOGIN, new SC_Dup_Login());
				other.Close();
			}
		}
		s.Player = p;
	}

	/// <summary>Log in again on a new socket after a drop: only the result; the client resends what it queued.</summary>
	static void DummyLogin(Session s, CS_DummyLogin m)
	{
		PlayerRecord p = s.Server.GetPlayer(Id(m.szID));
		SC_DummyLogin reply = new SC_DummyLogin();
		reply.szID = m.szID;
		if (p.Banned)
		{
			reply.result = NotSucc;
			reply.error_code = (byte)eRESULT.ERROR_USER_BAN;
		}
		else
		{
			TakeOver(s, p);
			reply.result = (byte)eRESULT.SUCC;
		}
		s.Send(MSG_COMMAND.SC_DUMMY_LOGIN, reply);
	}

	static void SendSTSP(Session s)
	{
		if (s.Player == null) return;
		SC_RequestSTSP reply = new SC_RequestSTSP();
		reply.stamina = s.Player.Stamina;
		reply.max_stamina = s.Player.MaxStamina;
		reply.spirit = s.Player.Spirit;
		reply.max_spirit = s.Player.MaxSpirit;
		reply.stamimna_remain_next_refill_time = reply.spirit_remain_next_refill_time = s.Player.RefillSeconds * 1000;
		s.Send(MSG_COMMAND.SC_REQUEST_STSP, reply);
	}

	/// <summary>Takes the name as sent (the client checks characters and banned words); a name another
	/// player of this server holds is refused with code 2.</summary>
	static void SetNickName(Session s, CS_SetNickName m)
	{
		if (s.Player == null) return;
		string name = Id(m.nickname);
		SC_SetNickName reply = new SC_SetNickName();
		reply.nickname = m.nickname;
		lock (s.Server.Players)
		{
			foreach (PlayerRecord other in s.Server.Players.Values)
				if (other != s.Player && other.NickName == name) reply.result = 2;
		}
		if (reply.result == 0) s.Player.NickName = name;
		s.Send(MSG_COMMAND.SC_SET_NICKNAME, reply);
	}

	static void SendCardList(Session s, bool callClient)
	{
		if (s.Player == null) return;
		SC_CardList reply = new SC_CardList();
		reply.call_client = callClient;
		reply.card_count = s.Player.Cards.Count;
		s.Send(MSG_COMMAND.SC_CARD_LIST, reply, GameServer.Join(s.Player.Cards));
	}

	static void SendItemList(Session s, bool atLogin)
	{
		if (s.Player == null) return;
		SC_Item_List reply = new SC_Item_List();
		reply.login_send = atLogin;
		reply.count = s.Player.Items.Count;
		s.Send(MSG_COMMAND.SC_ITEM_LIST, reply, GameServer.Join(s.Player.Items));
	}

	static void UpdateTeam(Session s, CS_UpdateTeam m)
	{
		if (s.Player == null || m.updated_team.iTeamId < 0 || m.updated_team.iTeamId >= s.Player.Teams.Length) return;
		s.Player.Teams[m.updated_team.iTeamId] = m.updated_team;
		if (m.isMainTeam != 0) s.Player.MainTeam = m.updated_team.iTeamId;
		PvpAnswers.Of(s.Player).SupportCard = m.support_card_sid;   // sent with every team's update
		SC_UpdateTeam reply = new SC_UpdateTeam();
		reply.isMainTeam = m.isMainTeam;
		reply.updated_team = m.updated_team;
		s.Send(MSG_COMMAND.SC_UPDATE_TEAM, reply);
	}

	/// <summary>Is there already an account under the uid the guest wants to bind to?
	/// 0: yes (its nickname goes back, the player chooses), 2: no, bind keeping the guest's data.</summary>
	static void GuestExistData(Session s, CS_GuestExistData m)
	{
		SC_GuestExistData reply = new SC_GuestExistData();
		reply.new_uid = m.new_uid;
		reply.new_hub_id = m.new_hub_id;
		PlayerRecord existing;
		lock (s.Server.Players) s.Server.Players.TryGetValue(Id(m.new_uid), out existing);
		if (s.Player == null) reply.error_code = 1;
		else if (existing == null || existing == s.Player) reply.error_code = 2;
		else reply.exist_nickname = PlayerRecord.Fixed(existing.NickName, 40);
		s.Send(MSG_COMMAND.SC_GUEST_EXIST_DATA, reply);
	}

	/// <summary>Binds the guest to the account uid: choice 0 keeps the guest's record under the uid
	/// (error_code 0), choice 1 takes the existing account's record (error_code 1).</summary>
	static void GuestBind(Session s, CS_GuestBind m)
	{
		SC_GuestBind reply = new SC_GuestBind();
		reply.new_uid = m.new_uid;
		string uid = Id(m.new_uid);
		if (s.Player == null || uid.Length == 0)
		{
			reply.error_code = 3;
		}
		else lock (s.Server.Players)
		{
			if (m.choice_another_account == 0 || !s.Server.Players.ContainsKey(uid))
			{
				s.Server.Players.Remove(s.Player.AccountId);
				s.Player.AccountId = uid;
				s.Server.Players[uid] = s.Player;
			}
			else
			{
				s.Server.Players.Remove(s.Player.AccountId);
				s.Player = s.Server.Players[uid];
				reply.error_code = 1;
			}
		}
		s.Send(MSG_COMMAND.SC_GUEST_BIND, reply);
	}

	/// <summary>The operator stops the server: every logged-in client is told (SC_Disconnect), then the sockets close.</summary>
	public static void ServerStop(GameServer server)
	{
		server.Broadcast(MSG_COMMAND.SC_DISCONNECT, new SC_Disconnect());
		server.Stop();
	}

	/// <summary>The operator announces maintenance: every logged-in client gets SC_Maintenance.</summary>
	public static void Maintenance(GameServer server, uint secondsToStart)
	{
		SC_Maintenance msg = new SC_Maintenance();
		msg.remain_start_time = secondsToStart;
		server.Broadcast(MSG_COMMAND.SC_MAINTENANCE, msg);
	}
}
