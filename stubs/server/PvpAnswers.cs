// Part of the game server's stand-in: the answers of the player-against-player contents (colosseum,
// PVP league, arena, globe shop, all-star rooms). Each reply is built from what the client sent and
// the players this server knows (their record and a small PVP record kept beside it); the opponents
// are the other players of this server. No rule of the real server is rebuilt: a win adds the
// client's score, a reset starts the run again, a shop buy moves the numbers the client shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;

public static class PvpAnswers
{
	/// <summary>What the server keeps of one player's PVP contents.</summary>
	public class PvpRecord
	{
		public int ColoMatch, ColoScore, ColoHighMatch, ColoHighScore, ColoFreeReset = 1;
		public int Globe = PlayerAssetManager.c_nMaxGlobe;
		public int PvpScore;
		public byte League = (byte)eMatchStep.STEP_FINAL;   // players left in the player's round (16 .. 2, 1: won)
		public byte LeagueResult;           // eResult of the last league match
		public uint RemainResetTime;        // 0: the next league reset is free
		public bool SeasonRewardTaken;
		public short ArenaWins;             // the arena's win streak
		public int RoomSid;                 // the all-star room the player made or joined
		public int AwayWins, AwayGold;      // league wins while away (others lost to the player's team), not yet told
		public long SupportCard;            // the PVP team's support card (CS_UpdateTeam.support_card_sid), 0: none
	}

	/// <summary>An all-star room: its maker, the match and its raid level, the ten slots of a team (card
	/// handle by slot, 0 empty), who holds each and who has it kept from entering the room.</summary>
	public class Room
	{
		public long Sid;
		public PlayerRecord Owner;
		public int MatchId, RaidLevel;
		public readonly long[] Slots = new long[RoomSlots];
		public readonly PlayerRecord[] Members = new PlayerRecord[RoomSlots];
		public readonly PlayerRecord[] Reserved = new PlayerRecord[RoomSlots];
		public readonly DateTime Made = DateTime.Now;
		/// <summary>Seconds left of the room's life (RoomLife from its making).</summary>
		public uint Remain { get { return (uint)Math.Max(0, RoomLife - (DateTime.Now - Made).TotalSeconds); } }
	}

	public const int RoomSlots = (int)eTEAM_DATA_SLOT_SIZE.DEFAULT_CARD_SLOT_SIZE;
	/// <summary>Stones a paid league reset and a globe refill take (the stand-in's own price).</summary>
	public const int LeagueResetCost = 5, GlobeCost = PVPLeagueManager.c_nRechargeGlobeCrystal, GlobeRefill = PlayerAssetManager.c_nMaxGlobe;
	public const uint LeagueResetWait = 3600;
	/// <summary>How long an all-star room stays open (the stand-in's own choice).</summary>
	public const int RoomLife = 3600;

	static readonly ConditionalWeakTable<PlayerRecord, PvpRecord> s_Pvp = new ConditionalWeakTable<PlayerRecord, PvpRecord>();
	static readonly ConditionalWeakTable<GameServer, List<Room>> s_Rooms = new ConditionalWeakTable<GameServer, List<Room>>();

	public static PvpRecord Of(PlayerRecord p) { return s_Pvp.GetOrCreateValue(p); }
	public static List<Room> Rooms(GameServer server) { return s_Rooms.GetOrCreateValue(server); }

	public static void Add(GameServer server)
	{
		server.Answer<CS_ColosseumInfo>(MSG_COMMAND.CS_COLOSSEUM_INFO, (s, m) => ColosseumInfo(s));
		server.Answer<CS_ColosseumStart>(MSG_COMMAND.CS_COLOSSEUM_START, ColosseumStart);
		server.Answer<CS_ColosseumComplete>(MSG_COMMAND.CS_COLOSSEUM_COMPLETE, ColosseumComplete);
		server.Answer<CS_ColosseumChangeRankPage>(MSG_COMMAND.CS_COLOSSEUM_CHANGE_RANK_PAGE, ColosseumRankPage);
		server.Answer<CS_ColosseumReset>(MSG_COMMAND.CS_COLOSSEUM_RESET, ColosseumReset);
		server.Answer<CS_ColosseumReward>(MSG_COMMAND.CS_COLOSSEUM_REWARD, ColosseumReward);

		server.Answer<CS_GalaxyInfo>(MSG_COMMAND.CS_GALAXY_INFO, (s, m) => GalaxyInfo(s));
		server.Answer<CS_GalaxyMatchTarget>(MSG_COMMAND.CS_GALAXY_MATCH_TARGET, GalaxyMatchTarget);
		server.Answer<CS_GalaxyMatchStart>(MSG_COMMAND.CS_GALAXY_MATCH_START, GalaxyMatchStart);
		server.Answer<CS_GalaxyMatchComplete>(MSG_COMMAND.CS_GALAXY_MATCH_COMPLETE, GalaxyMatchComplete);
		server.Answer<CS_GalaxyLeagueReset>(MSG_COMMAND.CS_GALAXY_LEAGUE_RESET, GalaxyLeagueReset);
		server.Answer<CS_GalaxyRank>(MSG_COMMAND.CS_GALAXY_RANK, GalaxyRank);
		server.Answer<CS_GalaxySeasonReward>(MSG_COMMAND.CS_GALAXY_SEASON_REWARD, GalaxySeasonReward);
		server.Answer<CS_GalaxyLeagueReward>(MSG_COMMAND.CS_GALAXY_LEAGUE_REWARD, (s, m) => s.Send(MSG_COMMAND.SC_GALAXY_LEAGUE_REWARD, new SC_GalaxyLeagueReward()));
		server.Answer<CS_ShopGlobe>(MSG_COMMAND.CS_SHOP_GLOBE, ShopGlobe);

		server.Answer<CS_ArenaInfo>(MSG_COMMAND.CS_ARENA_INFO, (s, m) => ArenaInfo(s));
		server.Answer<CS_ArenaRefresh>(MSG_COMMAND.CS_ARENA_REFRESH, ArenaRefresh);
		server.Answer<CS_ArenaDummyLoad>(MSG_COMMAND.CS_ARENA_DUMMY_LOAD, ArenaDummyLoad);
		server.Answer<CS_ArenaTargetInfo>(MSG_COMMAND.CS_ARENA_TARGET_INFO, ArenaTargetInfo);
		server.Answer<CS_ArenaMatchStart>(MSG_COMMAND.CS_ARENA_MATCH_START, ArenaMatchStart);
		server.Answer<CS_ArenaMatchComplete>(MSG_COMMAND.CS_ARENA_MATCH_COMPLETE, ArenaMatchComplete);

		server.Answer<CS_AllStarList>(MSG_COMMAND.CS_ALLSTAR_LIST, (s, m) => AllStarList(s));
		server.Answer<CS_MyAllStar>(MSG_COMMAND.CS_MY_ALLSTAR, (s, m) => MyAllStar(s));
		server.Answer<CS_AllStarCreate>(MSG_COMMAND.CS_ALLSTAR_CREATE, AllStarCreate);
		server.Answer<CS_EnterRoom>(MSG_COMMAND.CS_ENTER_ROOM, EnterRoom);
		server.Answer<CS_AllStarJoin>(MSG_COMMAND.CS_ALLSTAR_JOIN, AllStarJoin);
		server.Answer<CS_AllStarJoinCancel>(MSG_COMMAND.CS_ALLSTAR_JOIN_CANCEL, AllStarJoinCancel);
		server.Answer<CS_AllStarMatchStart>(MSG_COMMAND.CS_ALLSTAR_MATCH_START, AllStarMatchStart);
		server.Answer<CS_AllStarMatchComplete>(MSG_COMMAND.CS_ALLSTAR_MATCH_COMPLETE, AllStarMatchComplete);
	}

	/// <summary>The other players of this server (the opponents), in the order they came.</summary>
	static List<PlayerRecord> Others(Session s)
	{
		lock (s.Server.Players) return s.Server.Players.Values.Where(p => p != s.Player).OrderBy(p => p.UserHandle).ToList();
	}

	static PlayerRecord ByHandle(Session s, int sid)
	{
		lock (s.Server.Players) return s.Server.Players.Values.FirstOrDefault(p => p.UserHandle == sid);
	}

	/// <summary>The first card of the player's main team (the ace shown for the player).</summary>
	static BasicCard Ace(PlayerRecord p)
	{
		Team t = p.Teams[p.MainTeam];
		long handle = t.iAceIndex >= 0 && t.iAceIndex < t.iCardHandle.Length ? t.iCardHandle[t.iAceIndex] : 0;
		foreach (BasicCard c in p.Cards) if (c.iHandle == handle) return c;
		return p.Cards.Count > 0 ? p.Cards[0] : new BasicCard();
	}

	/// <summary>The player's main team as the match target reads it: ten players and the ace's index.</summary>
	static BasicCardEx[] TeamOf(PlayerRecord p, out byte aceIndex)
	{
		BasicCardEx[] team = new BasicCardEx[11];
		Team t = p.Teams[p.MainTeam];
		aceIndex = (byte)Math.Max(0, (int)t.iAceIndex);
		for (int i = 0; i < t.iCardHandle.Length && i < team.Length; i++)
			foreach (BasicCard c in p.Cards)
				if (c.iHandle == t.iCardHandle[i] && c.iHandle != 0) team[i].basic_card = c;
		if (team[aceIndex].basic_card.iId == 0) team[aceIndex].basic_card = Ace(p);
		return team;
	}

	static void UpdateMoney(Session s)
	{
		SC_UpdateMoney money = new SC_UpdateMoney();
		money.gold = s.Player.Gold;
		money.stone = s.Player.Stone;
		s.Send(MSG_COMMAND.SC_UPDATE_MONEY, money);
	}

	// ---- colosseum

	static BasicColosseumRank ColoRank(PlayerRecord p, int rank)
	{
		PvpRecord r = Of(p);
		BasicColosseumRank e = new BasicColosseumRank();
		e.sid = p.UserHandle;
		e.card_id = Ace(p).iId;
		e.strNickName = PlayerRecord.Fixed(p.NickName, 40);
		e.rank = rank;
		e.match = r.ColoMatch;
		e.score = r.ColoScore;
		e.country = new byte[3];
		return e;
	}

	/// <summary>The colosseum match a player with these wins plays next, as the client looks it up (a row of
	/// the game's CMatch table, the data the client loads: GameListColosseumInfo.SetBattleInfo): the row
	/// numbered one past the wins, the last row once all are won; 0 where the table isn't here.</summary>
	static int ColoMatchId(int wins)
	{
		UnityEngine.TextAsset table = UnityEngine.Resources.Load("DB/CMatchs") as UnityEngine.TextAsset;
		if (table == null) return 0;
		List<XElement> rows = XDocument.Parse(table.text.TrimStart((char)0xFEFF)).Root.Elements("CMatch").OrderBy(e => (int)e.Attribute("match_number")).ToList();
		return rows.Count == 0 ? 0 : (int)rows[Math.Min(wins, rows.Count - 1)].Attribute("match_id");
	}

	/// <summary>Every player of this server by colosseum wins, then score (best first).</summary>
	static List<PlayerRecord> ColoOrder(Session s)
	{
		lock (s.Server.Players)
			return s.Server.Players.Values.OrderByDescending(p => Of(p).ColoMatch).ThenByDescending(p => Of(p).ColoScore).ThenBy(p => p.UserHandle).ToList();
	}

	/// <summary>The five ranks of one page (page 0 holds ranks 1 to 5).</summary>
	static BasicColosseumRank[] ColoPage(List<PlayerRecord> order, int page)
	{
		BasicColosseumRank[] ranks = new BasicColosseumRank[5];
		for (int i = 0; i < 5; i++)
		{
			int at = page * 5 + i;
			if (at >= 0 && at < order.Count) ranks[i] = ColoRank(order[at], at + 1);
		}
		return ranks;
	}

	static void ColosseumInfo(Session s)
	{
		if (s.Player == null) return;
		PvpRecord r = Of(s.Player);
		List<PlayerRecord> order = ColoOrder(s);
		SC_Colosseum_RemainCount remain = new SC_Colosseum_RemainCount();
		remain.remain_second = 7 * 24 * 3600;
		s.Send(MSG_COMMAND.SC_COLOSSEUM_REMAIN_COUNT, remain);

		SC_ColosseumInfo reply = new SC_ColosseumInfo();
		reply.free_reset = r.ColoFreeReset;
		reply.now_rank = r.ColoMatch > 0 ? order.IndexOf(s.Player) + 1 : 0;
		reply.now_match = ColoMatchId(r.ColoMatch);
		reply.now_score = r.ColoScore;
		reply.high_match = r.ColoHighMatch;
		reply.high_score = r.ColoHighScore;
		reply.season = 1;
		reply.max_list = order.Count;
		reply.Rank = ColoPage(order, 0);
		reply.reward_type = -1;
		s.Send(MSG_COMMAND.SC_COLOSSEUM_INFO, reply);
	}

	static void ColosseumStart(Session s, CS_ColosseumStart m)
	{
		if (s.Player == null) return;
		SC_ColosseumStart reply = new SC_ColosseumStart();
		reply.match_id = ColoMatchId(Of(s.Player).ColoMatch);
		s.Send(MSG_COMMAND.SC_COLOSSEUM_START, reply);
	}

	/// <summary>A win counts one more match and adds the score the client reports.</summary>
	static void ColosseumComplete(Session s, CS_ColosseumComplete m)
	{
		if (s.Player == null) return;
		PvpRecord r = Of(s.Player);
		if (m.point > m.lose_point)
		{
			r.ColoMatch++;
			r.ColoScore += m.score;
			r.ColoHighMatch = Math.Max(r.ColoHighMatch, r.ColoMatch);
			r.ColoHighScore = Math.Max(r.ColoHighScore, r.ColoScore);
		}
		SC_ColosseumComplete reply = new SC_ColosseumComplete();
		reply.match_id = m.match_id;
		s.Send(MSG_COMMAND.SC_COLOSSEUM_COMPLETE, reply);
	}

	static void ColosseumRankPage(Session s, CS_ColosseumChangeRankPage m)
	{
		List<PlayerRecord> order = ColoOrder(s);
		SC_ColosseumChangeRankPage reply = new SC_ColosseumChangeRankPage();
		reply.Rank = ColoPage(order, m.page);
		reply.type = m.type;
		reply.page = m.page;
		reply.max_list = order.Count;
		s.Send(MSG_COMMAND.SC_COLOSSEUM_CHANGE_RANK_PAGE, reply);
	}

	/// <summary>A reset starts the run again: free while a free reset is left, else refused (FAIL).</summary>
	static void ColosseumReset(Session s, CS_ColosseumReset m)
	{
		if (s.Player == null) return;
		PvpRecord r = Of(s.Player);
		SC_ColosseumReset reply = new SC_ColosseumReset();
		if (r.ColoFreeReset > 0)
		{
			r.ColoFreeReset--;
			r.ColoMatch = r.ColoScore = 0;
			reply.result = (int)eResult.OK;
		}
		else reply.result = (int)eResult.FAIL;
		s.Send(MSG_COMMAND.SC_COLOSSEUM_RESET, reply);
	}

	/// <summary>No finished season here: the reward is not yet there (type -1).</summary>
	static void ColosseumReward(Session s, CS_ColosseumReward m)
	{
		SC_ColosseumReward reply = new SC_ColosseumReward();
		reply.type = -1;
		reply.reward_type = -1;
		s.Send(MSG_COMMAND.SC_COLOSSEUM_REWARD, reply);
	}

	// ---- PVP league

	/// <summary>The bracket: the player and up to fifteen others, in the order they came. Each slot's
	/// final_league is the round it reached (16, 8, 4, 2; 1: won), from which the client lists a round's
	/// pairs (PVPLeagueManager.SetPVPLeagueInfo: List8, List4, List2, the slots of that round or past it).
	/// The rounds played are those before the player's (and the player's own once lost); in the player's
	/// pairing the player's result decides, in each other the stand-in's plain rule: the higher PVP score
	/// goes on (an empty slot has none; a tie: the first of the pair).</summary>
	static void GalaxyInfo(Session s)
	{
		if (s.Player == null) return;
		PvpRecord r = Of(s.Player);
		SC_GalaxyInfo reply = new SC_GalaxyInfo();
		reply.season_id = 1;
		reply.pvp_score = r.PvpScore;
		reply.now_league = r.League;
		reply.league_result = r.LeagueResult;
		reply.remain_reset_time = r.RemainResetTime;
		reply.remain_season_reset_time = 7 * 24 * 3600;
		reply.isPrevSeasonReward = r.SeasonRewardTaken;
		reply.slot = new GalaxySlot[16];
		List<PlayerRecord> bracket = new List<PlayerRecord> { s.Player };
		bracket.AddRange(Others(s).Take(15));
		byte[] reached = Enumerable.Repeat((byte)eMatchStep.STEP_FINAL, reply.slot.Length).ToArray();
		List<int> left = Enumerable.Range(0, reply.slot.Length).ToList();
		for (int round = left.Count; round > r.League || (round == r.League && r.LeagueResult == (byte)eResult.LOSE); round /= 2)
		{
			List<int> on = new List<int>();
			for (int k = 0; k < left.Count; k += 2)
			{
				int a = left[k], b = left[k + 1];   // the player is slot 0, always the first of a pair
				int winner = a == 0 ? (round > r.League ? a : b) : Score(bracket, a) >= Score(bracket, b) ? a : b;
				reached[winner] = (byte)(round / 2);
				on.Add(winner);
			}
			left = on;
		}
		for (int i = 0; i < reply.slot.Length; i++)
		{
			reply.slot[i].slot_index = (byte)i;
			reply.slot[i].final_league = reached[i];
			if (i >= bracket.Count) continue;
			PlayerRecord p = bracket[i];
			reply.slot[i].sid = p.UserHandle;
			reply.slot[i].card_id = Ace(p).iId;
			reply.slot[i].nickname = PlayerRecord.Fixed(p.NickName, 40);
		}
		s.Send(MSG_COMMAND.SC_GALAXY_INFO, reply);
		SendGlobe(s, r);
		if (r.AwayWins > 0)
		{
			// The away wins' gold is the player's now; the client is told once, after the league info.
			s.Player.Gold += r.AwayGold;
			UpdateMoney(s);
			s.Send(MSG_COMMAND.SC_GALAXY_AWAY_REWARD, new SC_GalaxyAwayReward { away_win_cnt = r.AwayWins, total_gold_reward = r.AwayGold });
			r.AwayWins = r.AwayGold = 0;
		}
	}

	/// <summary>A bracket slot's PVP score; an empty slot has none (-1).</summary>
	static int Score(List<PlayerRecord> bracket, int slot)
	{
		return slot < bracket.Count ? Of(bracket[slot]).PvpScore : -1;
	}

	static void GalaxyMatchTarget(Session s, CS_GalaxyMatchTarget m)
	{
		PlayerRecord target = ByHandle(s, m.target_sid);
		if (target == null) return;
		SC_GalaxyMatchTarget reply = new SC_GalaxyMatchTarget();
		reply.Card = TeamOf(target, out reply.target_ace_index);
		s.Send(MSG_COMMAND.SC_GALAXY_MATCH_TARGET, reply);
	}

	/// <summary>A match takes one globe; none left: error 2 (the client's "battle ball shortage").</summary>
	static void GalaxyMatchStart(Session s, CS_GalaxyMatchStart m)
	{
		if (s.Player == null) return;
		PvpRecord r = Of(s.Player);
		SC_GalaxyMatchStart reply = new SC_GalaxyMatchStart();
		if (r.Globe < PVPLeagueManager.c_nNeedEnterGlobe) reply.error_code = 2;
		else
		{
			r.Globe -= PVPLeagueManager.c_nNeedEnterGlobe;
			SendGlobe(s, r);
		}
		s.Send(MSG_COMMAND.SC_GALAXY_MATCH_START, reply);
	}

	static void GalaxyMatchComplete(Session s, CS_GalaxyMatchComplete m)
	{
		if (s.Player == null) return;
		PvpRecord r = Of(s.Player);
		// result: the client's eResult of the match (a win halves the player's round)
		r.LeagueResult = m.result;
		if (m.result == (byte)eResult.WIN)
		{
			r.PvpScore += m.match_score;
			r.League = (byte)Math.Max(1, r.League / 2);
		}
		s.Send(MSG_COMMAND.SC_GALAXY_MATCH_COMPLETE, new SC_GalaxyMatchComplete());
		// The league's end (the final won, or a match lost: PVPLeagueManager.LeagueEnd) is told with what it
		// earned (this match's score) and its reward stone, which the client's popup shows
		// (CPVPRewardPopup.PVPPopListCall: a stone of the Items table; the stand-in's choice: its lowest id,
		// first) and takes (CS_GalaxyLeagueReward).
		if (r.League == 1 || m.result == (byte)eResult.LOSE)
		{
			SC_GalaxyLeagueComplete done = new SC_GalaxyLeagueComplete();
			done.final_league = r.League;
			done.pvp_score = r.PvpScore;
			done.earn_score = m.result == (byte)eResult.WIN ? m.match_score : 0;
			done.earn_match_score = m.match_score;
			done.league_reward_item_id = DBManager.Instance.GetItems().Select(i => i.It_ID).DefaultIfEmpty().Min();
			s.Send(MSG_COMMAND.SC_GALAXY_LEAGUE_COMPLETE, done);
		}
	}

	/// <summary>The league starts again: free when no wait is left (then a wait starts), paid otherwise
	/// (LeagueResetCost stones; too few: error 2, the client's "reset fail").</summary>
	static void GalaxyLeagueReset(Session s, CS_GalaxyLeagueReset m)
	{
		if (s.Player == null) return;
		PvpRecord r = Of(s.Player);
		SC_GalaxyLeagueReset reply = new SC_GalaxyLeagueReset();
		if (m.is_pay == 0 && r.RemainResetTime != 0) reply.error_code = 1;
		else if (m.is_pay != 0 && s.Player.Stone < LeagueResetCost) reply.error_code = 2;
		else
		{
			if (m.is_pay != 0)
			{
				s.Player.Stone -= LeagueResetCost;
				UpdateMoney(s);
			}
			r.League = (byte)eMatchStep.STEP_FINAL;
			r.LeagueResult = 0;
			r.RemainResetTime = LeagueResetWait;
		}
		reply.remain_reset_time = r.RemainResetTime;
		s.Send(MSG_COMMAND.SC_GALAXY_LEAGUE_RESET, reply);
	}

	/// <summary>Five rankers a page (page 1 first) by PVP score.</summary>
	static void GalaxyRank(Session s, CS_GalaxyRank m)
	{
		List<PlayerRecord> order;
		lock (s.Server.Players) order = s.Server.Players.Values.OrderByDescending(p => Of(p).PvpScore).ThenBy(p => p.UserHandle).ToList();
		SC_GalaxyRank reply = new SC_GalaxyRank();
		reply.my_rank = order.IndexOf(s.Player) + 1;
		reply.max_page = (byte)Math.Max(1, (order.Count + 4) / 5);
		reply.current_page = (byte)Math.Min(Math.Max((int)m.page, 1), reply.max_page);
		reply.type = m.type;
		reply.ranker = new GalaxyRank[5];
		for (int i = 0; i < 5; i++)
		{
			int at = (reply.current_page - 1) * 5 + i;
			if (at >= order.Count) break;
			reply.ranker[i].nickname = PlayerRecord.Fixed(order[at].NickName, 40);
			reply.ranker[i].rank = (byte)(at + 1);
			reply.ranker[i].ace_card = Ace(order[at]).iId;
			reply.ranker[i].score = Of(order[at]).PvpScore;
		}
		s.Send(MSG_COMMAND.SC_GALAXY_RANK, reply);
	}

	/// <summary>Once a season: a second claim is refused (a code that is not TOWER_ERROR.ERR_NONE).</summary>
	static void GalaxySeasonReward(Session s, CS_GalaxySeasonReward m)
	{
		if (s.Player == null) return;
		PvpRecord r = Of(s.Player);
		SC_GalaxySeasonReward reply = new SC_GalaxySeasonReward();
		if (r.SeasonRewardTaken) reply.error_code = (byte)(TOWER_ERROR.ERR_NONE + 1);
		else
		{
			r.SeasonRewardTaken = true;
			reply.error_code = (byte)TOWER_ERROR.ERR_NONE;
		}
		s.Send(MSG_COMMAND.SC_GALAXY_SEASON_REWARD, reply);
	}

	static void SendGlobe(Session s, PvpRecord r)
	{
		SC_UpdateGlobe globe = new SC_UpdateGlobe();
		globe.globe = r.Globe;
		// Below the cap the client counts down to its next globe (and refills one itself at 0).
		if (r.Globe < PlayerAssetManager.c_nMaxGlobe) globe.remain_next_refill_time = PlayerAssetManager.c_nGlobeRefillTime;
		s.Send(MSG_COMMAND.SC_UPDATE_GLOBE, globe);
	}

	/// <summary>Refills the globes for GlobeCost stones: 1 while globes are left, 2 when the stones are short.</summary>
	static void ShopGlobe(Session s, CS_ShopGlobe m)
	{
		if (s.Player == null) return;
		PvpRecord r = Of(s.Player);
		SC_ShopGlobe reply = new SC_ShopGlobe();
		if (r.Globe > 0) reply.result = 1;
		else if (s.Player.Stone < GlobeCost) reply.result = 2;
		else
		{
			s.Player.Stone -= GlobeCost;
			r.Globe = GlobeRefill;
			UpdateMoney(s);
			SendGlobe(s, r);
		}
		s.Send(MSG_COMMAND.SC_SHOP_GLOBE, reply);
	}

	// ---- arena

	/// <summary>The win streak and the other players as the targets, as many as the PVP screen's arena
	/// rows (ArenaList.Rows).</summary>
	static void ArenaInfo(Session s)
	{
		if (s.Player == null) return;
		PvpRecord r = Of(s.Player);
		List<BasicArenaPlayer> targets = new List<BasicArenaPlayer>();
		foreach (PlayerRecord p in Others(s).Take(ArenaList.Rows))
		{
			BasicArenaPlayer t = new BasicArenaPlayer();
			t.target_sid = p.UserHandle;
			t.ace_card = Ace(p).iId;
			t.rank = targets.Count + 1;
			t.pvp_score = Of(p).PvpScore;
			t.nickname = PlayerRecord.Fixed(p.NickName, 40);
			t.country = new byte[3];
			targets.Add(t);
		}
		SC_ArenaInfo reply = new SC_ArenaInfo();
		reply.con_win = r.ArenaWins;
		reply.target_count = targets.Count;
		s.Send(MSG_COMMAND.SC_ARENA_INFO, reply, GameServer.Join(targets));
		SendGlobe(s, r);
	}

	/// <summary>A new list of targets ends the win streak.</summary>
	static void ArenaRefresh(Session s, CS_ArenaRefresh m)
	{
		if (s.Player == null) return;
		PvpRecord r = Of(s.Player);
		SC_ArenaRefresh reply = new SC_ArenaRefresh();
		reply.isCancelConWin = r.ArenaWins > 0;
		r.ArenaWins = 0;
		s.Send(MSG_COMMAND.SC_ARENA_REFRESH, reply);
		ArenaInfo(s);
	}

	static void ArenaDummyLoad(Session s, CS_ArenaDummyLoad m)
	{
		SC_ArenaDummyLoad reply = new SC_ArenaDummyLoad();
		reply.client_checksum = 2;    // nothing left over to send again
		s.Send(MSG_COMMAND.SC_ARENA_DUMMY_LOAD, reply);
	}

	static void ArenaTargetInfo(Session s, CS_ArenaTargetInfo m)
	{
		PlayerRecord target = ByHandle(s, m.target_sid);
		if (target == null) return;
		SC_ArenaTargetInfo reply = new SC_ArenaTargetInfo();
		reply.target_sid = m.target_sid;
		reply.target_team = TeamOf(target, out reply.target_ace_index);
		s.Send(MSG_COMMAND.SC_ARENA_TARGET_INFO, reply);
	}

	/// <summary>A match takes one globe (none left: error 1).</summary>
	static void ArenaMatchStart(Session s, CS_ArenaMatchStart m)
	{
		if (s.Player == null) return;
		PvpRecord r = Of(s.Player);
		SC_ArenaMatchStart reply = new SC_ArenaMatchStart();
		reply.target_sid = m.target_sid;
		if (r.Globe < PVPArenaManager.c_nNeedEnterGlobe) reply.error_code = 1;
		else
		{
			r.Globe -= PVPArenaManager.c_nNeedEnterGlobe;
			SendGlobe(s, r);
		}
		s.Send(MSG_COMMAND.SC_ARENA_MATCH_START, reply);
	}

	/// <summary>A win (result 1) adds to the streak and gives the win's GP; a loss ends the streak.</summary>
	static void ArenaMatchComplete(Session s, CS_ArenaMatchComplete m)
	{
		if (s.Player == null) return;
		PvpRecord r = Of(s.Player);
		SC_ArenaMatchComplete reply = new SC_ArenaMatchComplete();
		if (m.result == 1)
		{
			r.ArenaWins++;
			r.PvpScore += m.match_score;
			reply.earn_gp = PVPArenaManager.c_nWinGP;
		}
		else r.ArenaWins = 0;
		s.Send(MSG_COMMAND.SC_ARENA_MATCH_COMPLETE, reply);
	}

	// ---- all-star rooms

	/// <summary>The room as a player sees it in the list: status 1 (all ready) once every slot is taken.</summary>
	static BasicAllStarRoomInfo RoomInfo(Room room, PlayerRecord viewer)
	{
		BasicAllStarRoomInfo info = new BasicAllStarRoomInfo();
		info.room_sid = room.Sid;
		info.match_id = room.MatchId;
		info.join_count = room.Slots.Count(h => h != 0);
		info.room_status = (byte)(info.join_count == RoomSlots ? 1 : 0);
		info.my_join_status = (byte)(room.Members.Contains(viewer) ? 1 : 0);
		info.expire_remain_time = room.Remain;
		return info;
	}

	static void AllStarList(Session s)
	{
		List<BasicAllStarRoomInfo> rooms;
		lock (Rooms(s.Server)) rooms = Rooms(s.Server).Where(r => r.Owner != s.Player).Select(r => RoomInfo(r, s.Player)).ToList();
		SC_AllStarList reply = new SC_AllStarList();
		reply.count = rooms.Count;
		s.Send(MSG_COMMAND.SC_ALLSTAR_LIST, reply, GameServer.Join(rooms));
	}

	static Room MyRoom(Session s)
	{
		lock (Rooms(s.Server)) return Rooms(s.Server).FirstOrDefault(r => r.Owner == s.Player);
	}

	static void MyAllStar(Session s)
	{
		SC_MyAllStar reply = new SC_MyAllStar();
		Room room = MyRoom(s);
		lock (Rooms(s.Server)) reply.total_other_room_cnt = Rooms(s.Server).Count(r => r.Owner != s.Player);
		if (room != null)
		{
			reply.room_sid = room.Sid;
			reply.my_room_join_cnt = (byte)room.Slots.Count(h => h != 0);
			reply.match_id = room.MatchId;
			reply.remain_time = room.Remain;
		}
		s.Send(MSG_COMMAND.SC_MY_ALLSTAR, reply);
	}

	/// <summary>Makes the player's room with the chosen card in the chosen slot, for the all-star match that
	/// the player's "_AS_OPEN" flag names at the raid level of "_RaidLevel" (the powerful enemy a won match
	/// brought out, as MatchEndAnswers set them and the client's room making reads them:
	/// FlagManager.PowerfulEnemyMatchID, RaidLevel).</summary>
	static void AllStarCreate(Session s, CS_AllStarCreate m)
	{
		if (s.Player == null) return;
		Room room = new Room();
		room.Owner = s.Player;
		string match, level;
		if (s.Player.Flags.TryGetValue("_AS_OPEN", out match)) room.MatchId = int.Parse(match);
		if (s.Player.Flags.TryGetValue("_RaidLevel", out level)) room.RaidLevel = int.Parse(level);
		lock (Rooms(s.Server))
		{
			Rooms(s.Server).RemoveAll(r => r.Owner == s.Player);
			room.Sid = Rooms(s.Server).Count == 0 ? 1 : Rooms(s.Server).Max(r => r.Sid) + 1;
			if (m.join_pos < RoomSlots)
			{
				room.Slots[m.join_pos] = m.using_card;
				room.Members[m.join_pos] = s.Player;
			}
			Rooms(s.Server).Add(room);
		}
		SC_AllStarCreate reply = new SC_AllStarCreate();
		reply.my_room_info = RoomInfo(room, s.Player);
		s.Send(MSG_COMMAND.SC_ALLSTAR_CREATE, reply);
	}

	/// <summary>Entering a room to join (flag 0) keeps the first free slot for the player (my_reservation_index)
	/// and sends the taken slots; a full room or none: flag 1, which the joining client leaves unopened.
	/// Entering to play the room's match (flag 1: GameListALLSTAR.OnClickMatchBtn, which reads a reply of
	/// that flag only) keeps no slot: the reply has that flag, the room's match, its raid level and its taken
	/// slots.</summary>
	static void EnterRoom(Session s, CS_EnterRoom m)
	{
		if (s.Player == null) return;
		SC_EnterRoom reply = new SC_EnterRoom();
		reply.room_sid = m.room_sid;
		reply.my_reservation_index = -1;
		List<BasicAllStarSlotInfo> taken = new List<BasicAllStarSlotInfo>();
		lock (Rooms(s.Server))
		{
			Room room = Rooms(s.Server).FirstOrDefault(r => r.Sid == m.room_sid);
			int free = room == null ? -1 : Array.IndexOf(room.Slots, 0L);
			if (room == null || free < 0 && m.flag == 0) reply.flag = 1;
			else
			{
				reply.flag = m.flag;
				if (m.flag == 0)
				{
					room.Reserved[free] = s.Player;
					reply.my_reservation_index = free;
				}
				reply.match_id = room.MatchId;
				reply.raid_level = (byte)room.RaidLevel;
				for (int i = 0; i < RoomSlots; i++)
				{
					if (room.Slots[i] == 0) continue;
					BasicAllStarSlotInfo slot = new BasicAllStarSlotInfo();
					slot.joined_pos = (byte)i;
					slot.user_handle = room.Members[i].UserHandle;
					slot.is_owner_card = (byte)(room.Members[i] == room.Owner ? 1 : 0);
					slot.nickname = PlayerRecord.Fixed(room.Members[i].NickName, 40);
					foreach (BasicCard c in room.Members[i].Cards)
						if (c.iHandle == room.Slots[i]) { slot.card_id = c.iId; slot.card_lv = c.iLv; }
					taken.Add(slot);
				}
			}
		}
		reply.count = taken.Count;
		s.Send(MSG_COMMAND.SC_ENTER_ROOM, reply, GameServer.Join(taken));
	}

	/// <summary>Takes the slot kept for the player at entering; error 1: no such room, 2: the slot is
	/// not kept for this player (taken meanwhile, or never entered).</summary>
	static void AllStarJoin(Session s, CS_AllStarJoin m)
	{
		if (s.Player == null) return;
		byte error = 0;
		int slot = m.reserved_join_pos;
		lock (Rooms(s.Server))
		{
			Room room = Rooms(s.Server).FirstOrDefault(r => r.Sid == m.room_sid);
			if (room == null) error = 1;
			else if (slot >= RoomSlots || room.Slots[slot] != 0 || room.Reserved[slot] != s.Player) error = 2;
			else
			{
				room.Slots[slot] = m.card_sid;
				room.Members[slot] = s.Player;
			}
		}
		if (error != 0)
		{
			SC_AllStarJoinFail fail = new SC_AllStarJoinFail();
			fail.error_code = error;
			s.Send(MSG_COMMAND.SC_ALLSTAR_JOIN_FAIL, fail);
			return;
		}
		SC_AllStarJoin reply = new SC_AllStarJoin();
		reply.room_sid = m.room_sid;
		reply.joined_info.joined_pos = (byte)slot;
		reply.joined_info.user_handle = s.Player.UserHandle;
		reply.joined_info.nickname = PlayerRecord.Fixed(s.Player.NickName, 40);
		s.Send(MSG_COMMAND.SC_ALLSTAR_JOIN, reply);
	}

	static void AllStarJoinCancel(Session s, CS_AllStarJoinCancel m)
	{
		lock (Rooms(s.Server))
		{
			Room room = Rooms(s.Server).FirstOrDefault(r => r.Sid == m.room_sid);
			if (room == null) return;
			for (int i = 0; i < RoomSlots; i++)
				if (room.Members[i] == s.Player && room.Owner != s.Player) { room.Members[i] = null; room.Slots[i] = 0; }
				else if (room.Reserved[i] == s.Player) room.Reserved[i] = null;
		}
	}

	static void AllStarMatchStart(Session s, CS_AllStarMatchStart m)
	{
		SC_AllStarMatchStart reply = new SC_AllStarMatchStart();
		reply.room_sid = m.room_sid;
		reply.match_id = m.match_id;
		s.Send(MSG_COMMAND.SC_ALLSTAR_MATCH_START, reply);
	}

	/// <summary>The room's match is played: the room closes.</summary>
	static void AllStarMatchComplete(Session s, CS_AllStarMatchComplete m)
	{
		lock (Rooms(s.Server)) Rooms(s.Server).RemoveAll(r => r.Sid == m.room_sid);
		SC_AllStarMatchComplete reply = new SC_AllStarMatchComplete();
		reply.room_sid = m.room_sid;
		reply.match_id = m.match_id;
		s.Send(MSG_COMMAND.SC_ALLSTAR_MATCH_COMPLETE, reply);
	}
}
