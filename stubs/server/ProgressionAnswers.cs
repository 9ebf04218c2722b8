// Part of the game server's stand-in: the answers to the progression requests (chain missions and
// their rewards, collections, managers and their skills, the transfer market and the event scout,
// boss points). What a player has of these is kept here next to the record, as this stand-in's own
// made-up state; each answer is built from it and from what the client sent. No rule of the real
// server is rebuilt.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public static class ProgressionAnswers
{
	/// <summary>What this stand-in keeps for one player's progression.</summary>
	public class ProgressState
	{
		public List<BasicChainMission> ChainMissions = new List<BasicChainMission>();
		public List<BasicCollection> Collections = new List<BasicCollection>();
		public long[] Managers = new long[6];
		public uint SkillCoolTime = 3600;
		public Dictionary<long, DateTime> CoolUntil = new Dictionary<long, DateTime>();   // a used manager's skill is ready again then
		public int TransferSlots = 3;
		public int[] TransferIds = new int[5];
		public int TransferPrice = 100;           // GP a market purchase costs
		public BasicEventScout[] EventScouts = new BasicEventScout[6];
		public int BossPoint;
		public bool BossOpen = true;
		public bool SkillGacha;                   // a manager's skill also scouts a card ("GachaBySkill")
		public BasicSponsorMission Daily, Season; // the two sponsors (status 1: finished, 2: rewarded)
		public int SponsorGold = 50;              // gold each finished sponsor mission gives
		public List<BasicBuff> Buffs = new List<BasicBuff>();
		public Dictionary<int, byte[]> MatchMissions = new Dictionary<int, byte[]>();   // a match's three mission states
	}

	static readonly ConditionalWeakTable<PlayerRecord, ProgressState> s_State = new ConditionalWeakTable<PlayerRecord, ProgressState>();

	public static ProgressState State(PlayerRecord p) { return s_State.GetOrCreateValue(p); }

	public static void Add(GameServer server)
	{
		server.Answer<CS_ChainMissionList>(MSG_COMMAND.CS_CHAIN_MISSION_LIST, (s, m) =>
		{
			if (s.Player == null) return;
			List<BasicChainMission> list = State(s.Player).ChainMissions;
			SC_ChainMissionList reply = new SC_ChainMissionList();
			reply.chain_mission_count = list.Count;
			s.Send(MSG_COMMAND.SC_CHAIN_MISSION_LIST, reply, GameServer.Join(list));
		});
		server.Answer<CS_SponsorList>(MSG_COMMAND.CS_SPONSOR_LIST, (s, m) =>
		{
			if (s.Player == null) return;
			ProgressState st = State(s.Player);
			SC_SponsorList reply = new SC_SponsorList();
			reply.daily = st.Daily;
			reply.season = st.Season;
			reply.season_remain_second = reply.season_total_second = ShopAnswers.SeasonSec;
			s.Send(MSG_COMMAND.SC_SPONSOR_LIST, reply);
		});
		server.Answer<CS_SponsorMissionRewardAll>(MSG_COMMAND.CS_SPONSOR_MISSION_REWARD_ALL, (s, m) => { if (s.Player != null) SponsorRewardAll(s, m); });
		server.Answer<CS_MissionRewardAll>(MSG_COMMAND.CS_MISSION_REWARD_ALL, (s, m) => { if (s.Player != null) MissionRewardAll(s, m); });
		server.Answer<CS_ChainMissionReward>(MSG_COMMAND.CS_CHAIN_MISSION_REWARD, (s, m) => { if (s.Player != null) ChainReward(s, m); });
		server.Answer<CS_CollectionList>(MSG_COMMAND.CS_COLLECTION_LIST, (s, m) =>
		{
			if (s.Player == null) return;
			List<BasicCollection> list = State(s.Player).Collections;
			SC_CollectionList reply = new SC_CollectionList();
			reply.count = list.Count;
			s.Send(MSG_COMMAND.SC_COLLECTION_LIST, reply, GameServer.Join(list));
		});
		server.Answer<CS_CollectionReward>(MSG_COMMAND.CS_COLLECTION_REWARD, (s, m) => { if (s.Player != null) CollectionReward(s, m); });
		server.Answer<CS_UpdateManager>(MSG_COMMAND.CS_UPDATE_MANAGER, (s, m) =>
		{
			if (s.Player == null) return;
			Array.Copy(m.manager_card, State(s.Player).Managers, 6);
			SendManagers(s);
		});
		// The managers placed (the management page asks as it opens, MenuMain: ReqManagerInfo).
		server.Answer<CS_ManagerInfo>(MSG_COMMAND.CS_MANAGER_INFO, (s, m) => { if (s.Player != null) SendManagers(s); });
		server.Answer<CS_UseSkill>(MSG_COMMAND.CS_USE_SKILL, (s, m) => { if (s.Player != null) UseSkill(s, m); });
		server.Answer<CS_RequestBossMileage>(MSG_COMMAND.CS_REQUEST_BOSSMILEAGE, (s, m) => { if (s.Player != null) SendBossMileage(s); });
		server.Answer<CS_TransferMarket>(MSG_COMMAND.CS_TRANSFER_MARKET, (s, m) => { if (s.Player != null) SendTransfer(s); });
		server.Answer<CS_TransferBuy>(MSG_COMMAND.CS_TRANSFER_BUY, (s, m) => { if (s.Player != null) TransferBuy(s, m); });
		server.Answer<CS_TransferSlotPlus>(MSG_COMMAND.CS_TRANSFER_SLOT_PLUS, (s, m) =>
		{
			if (s.Player == null) return;
			ProgressState st = State(s.Player);
			SC_TransferSlotPlus reply = new SC_TransferSlotPlus();
			if (st.TransferSlots >= st.TransferIds.Length) reply.result = 2;
			else if (s.Player.Stone < 10) reply.result = 1;
			else { s.Player.Stone -= 10; st.TransferSlots++; }
			s.Send(MSG_COMMAND.SC_TRANSFER_SLOT_PLUS, reply);
			if (reply.result == 0) SendTransfer(s);
		});
		server.Answer<CS_EventScoutInfo>(MSG_COMMAND.CS_EVENT_SCOUT_INFO, (s, m) => { if (s.Player != null) SendEventScout(s); });
		server.Answer<CS_BuyEventScout>(MSG_COMMAND.CS_BUY_EVENT_SCOUT, (s, m) => { if (s.Player != null) BuyEventScout(s, m); });
	}

	/// <summary>A chain mission's reward: only a finished one (status 1) not yet rewarded (status 2).</summary>
	static void ChainReward(Session s, CS_ChainMissionReward m)
	{
		List<BasicChainMission> list = State(s.Player).ChainMissions;
		int i = list.FindIndex(c => c.mission_id == m.chain_mission_id);
		if (i < 0 || list[i].status != 1)
		{
			SC_ChainMissionRewardFail no = new SC_ChainMissionRewardFail();
			no.chain_mission_id = m.chain_mission_id;
			no.error_code = (byte)(i < 0 ? 1 : 2);
			s.Send(MSG_COMMAND.SC_CHAIN_MISSION_REWARD_FAIL, no);
			return;
		}
		BasicChainMission done = list[i];
		done.status = 2;
		list[i] = done;
		s.Player.Gold += 100;
		CardsAnswers.SendMoney(s);
		SC_ChainMissionReward reply = new SC_ChainMissionReward();
		reply.chain_mission_id = m.chain_mission_id;
		reply.reward_type = (byte)eMissionRewardType.GOLD + 1;
		reply.reward_value = 100;
		s.Send(MSG_COMMAND.SC_CHAIN_MISSION_REWARD, reply);
	}

	/// <summary>A chain mission's progress (status 1: finished, its reward to take), kept in the record and
	/// pushed to the player's game sessions (the server sends it unasked, as a job moves the mission on).</summary>
	public static void PushChainMission(GameServer server, PlayerRecord p, int missionId, byte status, int value)
	{
		List<BasicChainMission> list = State(p).ChainMissions;
		int i = list.FindIndex(c => c.mission_id == missionId);
		BasicChainMission mission = new BasicChainMission { mission_id = missionId, status = status, val = value };
		if (i < 0) list.Add(mission); else list[i] = mission;
		SC_UpdateChainMission msg = new SC_UpdateChainMission();
		msg.chain_mission_id = missionId;
		msg.status = status;
		msg.after_value = value;
		Push(server, p, MSG_COMMAND.SC_UPDATE_CHAIN_MISSION, msg);
	}

	/// <summary>The buffs the player holds, pushed to the player's game sessions (the server sends
	/// them unasked, e.g. when a buff starts).</summary>
	public static void PushBuffs(GameServer server, PlayerRecord p)
	{
		List<BasicBuff> list = State(p).Buffs;
		SC_BuffList msg = new SC_BuffList();
		msg.buff_count = list.Count;
		Push(server, p, MSG_COMMAND.SC_BUFF_LIST, msg, GameServer.Join(list));
	}

	/// <summary>The day of the daily login event the player has reached (turn, one-based) on one of
	/// the two calendars (resource 0: table A, else B), pushed unasked as at a login.</summary>
	public static void PushDailyEvent(GameServer server, PlayerRecord p, byte resource, int turn, int remainSeconds)
	{
		SC_PrepareDailyEvent msg = new SC_PrepareDailyEvent();
		msg.using_resource = resource;
		msg.turn = turn;
		msg.remain_this_event = remainSeconds;
		Push(server, p, MSG_COMMAND.SC_PREPARE_DAILY_EVENT, msg);
	}

	/// <summary>A message the server sends unasked, to each game session of the player.</summary>
	static void Push(GameServer server, PlayerRecord p, MSG_COMMAND command, object msg, byte[] attached = null)
	{
		foreach (Session s in server.Sessions)
			if (!s.IsChat && s.Player == p) s.Send(command, msg, attached);
	}

	/// <summary>All finished missions (status 1) of one sponsor are rewarded with gold at once; an
	/// unknown sponsor or one with nothing finished is refused (SC_SponsorMissionRewardFail 0).</summary>
	static void SponsorRewardAll(Session s, CS_SponsorMissionRewardAll m)
	{
		ProgressState st = State(s.Player);
		BasicSponsorMission sp = st.Daily.sponsor_id == m.sponsor_id ? st.Daily : st.Season;
		if (m.sponsor_id == 0 || sp.sponsor_id != m.sponsor_id || sp.status == null || Array.IndexOf(sp.status, (byte)1) < 0)
		{
			SC_SponsorMissionRewardFail no = new SC_SponsorMissionRewardFail();
			no.sponsor_id = m.sponsor_id;
			s.Send(MSG_COMMAND.SC_SPONSOR_MISSION_REWARD_FAIL, no);
			return;
		}
		SC_SponsorMissionRewardAll reply = new SC_SponsorMissionRewardAll();
		reply.sponsor_id = m.sponsor_id;
		reply.reward_type = new byte[18];
		reply.reward_value = new int[18];
		PayFinished(s, st, sp.status, reply.reward_type, reply.reward_value);
		CardsAnswers.SendMoney(s);
		s.Send(MSG_COMMAND.SC_SPONSOR_MISSION_REWARD_ALL, reply);
	}

	/// <summary>Each finished mission (status 1) with a place in the reply is rewarded with gold: marked taken
	/// (2), its reward listed at its index.</summary>
	static void PayFinished(Session s, ProgressState st, byte[] status, byte[] types, int[] values)
	{
		for (int i = 0; i < types.Length && i < status.Length; i++)
		{
			if (status[i] != 1) continue;
			status[i] = 2;
			types[i] = (byte)eMissionRewardType.GOLD + 1;
			values[i] = st.SponsorGold;
			s.Player.Gold += st.SponsorGold;
		}
	}

	/// <summary>All finished missions (status 1) of one match are rewarded with gold at once; the
	/// reply lists the rewards (an unknown match gets an empty list), then the match's update tells
	/// the client its missions' new states.</summary>
	static void MissionRewardAll(Session s, CS_MissionRewardAll m)
	{
		ProgressState st = State(s.Player);
		SC_MissionRewardAll reply = new SC_MissionRewardAll();
		reply.match_id = m.match_id;
		reply.reward_type = new byte[3];
		reply.reward_value = new int[3];
		byte[] status;
		if (st.MatchMissions.TryGetValue(m.match_id, out status))
			PayFinished(s, st, status, reply.reward_type, reply.reward_value);
		CardsAnswers.SendMoney(s);
		s.Send(MSG_COMMAND.SC_MISSION_REWARD_ALL, reply);
		// The match's missions as they now stand (taken: 2), as a match's update (SC_UpdateMatch).
		int at = s.Player.Matches.FindIndex(x => x.MatchId == m.match_id);
		if (status == null || at < 0) return;
		BasicMatch match = s.Player.Matches[at];
		match.sMission.MissionStatus = (byte[])status.Clone();
		s.Player.Matches[at] = match;
		SC_UpdateMatch update = new SC_UpdateMatch();
		update.updateMatch = match;
		s.Send(MSG_COMMAND.SC_UPDATE_MATCH, update);
	}

	/// <summary>A collection's reward: refused with 1 for an unknown collection, 2 when already taken.</summary>
	static void CollectionReward(Session s, CS_CollectionReward m)
	{
		BasicCollection c = State(s.Player).Collections.Find(x => x.id == m.id);
		int fail = c == null ? 1 : c.reward != 0 ? 2 : 0;
		if (fail != 0)
		{
			SC_CollectionReward_Fail no = new SC_CollectionReward_Fail();
			no.result = fail;
			s.Send(MSG_COMMAND.SC_COLLECTION_REWARD_FAIL, no);
			return;
		}
		c.reward = 1;
		SC_CollectionReward reply = new SC_CollectionReward();
		reply.id = m.id;
		reply.reward = (int)eRewardType.GOLD;
		reply.value = 500;
		s.Player.Gold += 500;
		CardsAnswers.SendMoney(s);
		s.Send(MSG_COMMAND.SC_COLLECTION_REWARD, reply);
	}

	/// <summary>How many gift boxes the player has left (ShopAnswers' count), the only way the client learns it
	/// (CashPriceManager.OnUpdateGiftBox): sent at login and after a box is opened. No cool time between boxes
	/// and no history are kept here.</summary>
	public static void SendGiftBox(Session s)
	{
		SC_UpdateGiftBox update = new SC_UpdateGiftBox();
		update.remain_count = ShopAnswers.State(s.Player).GiftBoxRemain;
		s.Send(MSG_COMMAND.SC_UPDATE_GIFTBOX, update);
	}

	/// <summary>A new card of the record, sent to the client's inventory as SC_Card ADD.</summary>
	static BasicCard AddCard(Session s, int cardId)
	{
		SC_Card add = new SC_Card();
		add.type = (int)CARD_TYPE.ADD;
		add.card = s.Player.AddCard(cardId);
		s.Send(MSG_COMMAND.SC_CARD, add);
		return add.card;
	}

	/// <summary>The six manager slots (MAIN SP, TR, CT, then SUB), each with what is left of its skill's cool time.</summary>
	public static void SendManagers(Session s)
	{
		ProgressState st = State(s.Player);
		long[] handles = st.Managers;
		SC_UpdateManager reply = new SC_UpdateManager();
		reply.updated_manager = new Manager[6];
		for (int i = 0; i < 6; i++)
		{
			reply.updated_manager[i].manager_card_handle = handles[i];
			if (st.CoolUntil.TryGetValue(handles[i], out DateTime until) && until > DateTime.Now)
				reply.updated_manager[i].remain_cooltime = (uint)(until - DateTime.Now).TotalSeconds;
		}
		s.Send(MSG_COMMAND.SC_UPDATE_MANAGER, reply);
	}

	/// <summary>A manager's skill: only a card placed as a manager (fail 1 otherwise); it starts the
	/// cool time, and with SkillGacha set it scouts a card too (SC_Gacha type 1, "GachaBySkill").</summary>
	static void UseSkill(Session s, CS_UseSkill m)
	{
		ProgressState st = State(s.Player);
		if (m.card_handle == 0 || Array.IndexOf(st.Managers, m.card_handle) < 0)
		{
			SC_UseSkillFail no = new SC_UseSkillFail();
			no.card_handle = m.card_handle;
			no.fail_reason = 1;
			s.Send(MSG_COMMAND.SC_USE_SKILL_FAIL, no);
			return;
		}
		SC_UseSkill reply = new SC_UseSkill();
		reply.card_handle = m.card_handle;
		reply.skill_level = 1;
		reply.remain_cooltime = st.SkillCoolTime;
		st.CoolUntil[m.card_handle] = DateTime.Now.AddSeconds(st.SkillCoolTime);
		if (st.SkillGacha)
			ShopAnswers.SendDraw(s, 1, 1);
		s.Send(MSG_COMMAND.SC_USE_SKILL, reply);
	}


	static void SendBossMileage(Session s)
	{
		ProgressState st = State(s.Player);
		SC_UpdateBossMileage reply = new SC_UpdateBossMileage();
		reply.isOpen = st.BossOpen;
		reply.value = st.BossPoint;
		s.Send(MSG_COMMAND.SC_UPDATE_BOSSMILEAGE, reply);
	}

	static void SendTransfer(Session s)
	{
		ProgressState st = State(s.Player);
		SC_TransferUpdate reply = new SC_TransferUpdate();
		reply.slot = st.TransferSlots;
		reply.transfer_id = (int[])st.TransferIds.Clone();
		reply.remain_second = (uint)ShopAnswers.SeasonSec;
		s.Send(MSG_COMMAND.SC_TRANSFER_UPDATE, reply);
	}

	/// <summary>A market purchase for GP: result 1 when short of GP, 2 for an empty or closed slot.
	/// The slot empties; the card (type 0) joins the record.</summary>
	static void TransferBuy(Session s, CS_TransferBuy m)
	{
		ProgressState st = State(s.Player);
		SC_TransferBuy reply = new SC_TransferBuy();
		if (m.index < 0 || m.index >= st.TransferSlots || st.TransferIds[m.index] == 0) reply.result = 2;
		else if (s.Player.GP < st.TransferPrice) reply.result = 1;
		else
		{
			s.Player.GP -= st.TransferPrice;
			// The slot holds a Transfers row (the client shows it by GetTransfer); the card bought is that row's card.
			Transfer row = DBManager.Instance.GetTransfer(st.TransferIds[m.index]);
			reply.card_id = row == null ? st.TransferIds[m.index] : row.Trans_CardID;
			reply.isnewcard = (byte)(s.Player.Cards.Exists(c => c.iId == reply.card_id) ? 0 : 1);
			reply.card_sid = AddCard(s, reply.card_id).iHandle;
			st.TransferIds[m.index] = 0;
			SC_UpdateGP gp = new SC_UpdateGP();
			gp.GP = s.Player.GP;
			s.Send(MSG_COMMAND.SC_UPDATE_GP, gp);
		}
		s.Send(MSG_COMMAND.SC_TRANSFER_BUY, reply);
		if (reply.result == 0) SendTransfer(s);
	}

	static void SendEventScout(Session s)
	{
		ProgressState st = State(s.Player);
		SC_EventScoutInfo reply = new SC_EventScoutInfo();
		reply.isOpen = st.BossOpen;
		reply.remain_second = ShopAnswers.SeasonSec;
		reply.total_second = ShopAnswers.SeasonSec;
		reply.list = (BasicEventScout[])st.EventScouts.Clone();
		s.Send(MSG_COMMAND.SC_EVENT_SCOUT_INFO, reply);
	}

	/// <summary>An event scout for boss points: result 4 when short of them, 1 when the season is
	/// closed, 2 for an empty or sold-out slot.</summary>
	static void BuyEventScout(Session s, CS_BuyEventScout m)
	{
		ProgressState st = State(s.Player);
		SC_BuyEventScout reply = new SC_BuyEventScout();
		if (!st.BossOpen) reply.result = 1;
		else if (m.slot < 0 || m.slot >= st.EventScouts.Length || st.EventScouts[m.slot].card_id == 0 || st.EventScouts[m.slot].remain_count <= 0) reply.result = 2;
		else if (st.BossPoint < st.EventScouts[m.slot].price) reply.result = 4;
		else
		{
			st.BossPoint -= st.EventScouts[m.slot].price;
			st.EventScouts[m.slot].remain_count--;
			reply.card_id = st.EventScouts[m.slot].card_id;
			reply.isnewcard = (byte)(s.Player.Cards.Exists(c => c.iId == reply.card_id) ? 0 : 1);
			AddCard(s, reply.card_id);
			SendBossMileage(s);
		}
		s.Send(MSG_COMMAND.SC_BUY_EVENT_SCOUT, reply);
	}
}
