// Part of the game server's stand-in: what a match's complete changes of the player besides its reply
// (BattleAnswers.MatchComplete): the exp it gains, with the rank that exp reaches (SC_UpdateUserExp);
// the exp each card of the team that played gains (SC_UpdateCardExp, levels kept); the card a won match
// gives (in the reply's first reward box, and to the player: SC_Card); the won match's own status and
// the match it opens (SC_UpdateMatch, kept in the record's matches); the league result a won league match
// earns (the record's League, in the reply); the all-star match whose powerful enemy a won match brings out (the player's flag
// "_AS_OPEN", with the raid level "_RaidLevel": SC_Flag, as FlagManager keeps them); a won match's team
// affection event (StoryAnswers.Won). The ranks, the cards and the matches come from the game's tables as
// the client loaded them (DBManager; each rule below says which); the all-star matches each match gives
// (and other cards and matches) are filled by whoever runs the server (none: no all-star enemy). No rule of the real server is rebuilt.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public static class MatchEndAnswers
{
	/// <summary>What whoever runs this server gives besides the data's: the card a won match gives instead,
	/// the matches it opens too, by match id.</summary>
	public class Table
	{
		public readonly Dictionary<int, int> Cards = new Dictionary<int, int>();
		public readonly Dictionary<int, int[]> Opens = new Dictionary<int, int[]>();
		/// <summary>The all-star match (an RMatch) and its raid level a won match brings out, by match id.</summary>
		public readonly Dictionary<int, KeyValuePair<int, int>> AllStars = new Dictionary<int, KeyValuePair<int, int>>();
	}
	static readonly ConditionalWeakTable<GameServer, Table> s_Tables = new ConditionalWeakTable<GameServer, Table>();

	public static Table Of(GameServer server) { return s_Tables.GetOrCreateValue(server); }

	class Progress { public int Exp, League; }     // the exp gained; the league (chapter) the record's League is of
	static readonly ConditionalWeakTable<PlayerRecord, Progress> s_Progress = new ConditionalWeakTable<PlayerRecord, Progress>();

	/// <summary>Sends what the complete changed, before its reply goes out.</summary>
	public static void Completed(Session s, CS_MatchComplete m, SC_MatchComplete reply)
	{
		PlayerRecord p = s.Player;
		if (p == null) return;
		Table t = Of(s.Server);
		DBManager db = DBManager.Instance;
		Progress progress = s_Progress.GetOrCreateValue(p);
		if (reply.get_exp > 0)
		{
			// The ranks of the client's own table (Ranks), each from the total exp it starts at (DBManager.GetTotalReqExp).
			progress.Exp += reply.get_exp;
			while (IsRank(p.Level + 1) && progress.Exp >= db.GetTotalReqExp(p.Level + 1)) p.Level++;
			SC_UpdateUserExp exp = new SC_UpdateUserExp();
			exp.earned_exp = reply.get_exp;
			exp.current_exp = progress.Exp;
			exp.max_exp = IsRank(p.Level + 1) ? db.GetTotalReqExp(p.Level + 1) : progress.Exp;
			exp.current_level = p.Level;
			s.Send(MSG_COMMAND.SC_UPDATE_USER_EXP, exp);
		}
		if (m.team_id < p.Teams.Length)
			for (int slot = 0; slot < p.Teams[m.team_id].iCardHandle.Length; slot++)
			{
				long handle = p.Teams[m.team_id].iCardHandle[slot];
				int i = p.Cards.FindIndex(c => c.iHandle == handle);
				if (handle == 0 || i < 0) continue;
				BasicCard card = p.Cards[i];
				card.iExp += reply.card_exp[slot];
				p.Cards[i] = card;
				SC_UpdateCardExp exp = new SC_UpdateCardExp();
				exp.card_handle = handle;
				exp.earned_exp = reply.card_exp[slot];
				exp.current_exp = card.iExp;
				exp.current_level = card.iLv;
				s.Send(MSG_COMMAND.SC_UPDATE_CARD_EXP, exp);
			}
		int cardId;
		if (!t.Cards.TryGetValue(m.match_id, out cardId)) cardId = WonCard(m.match_id);
		if (m.point > m.lose_point && cardId != 0)
		{
			reply.get_card_id[0] = cardId;             // reward_type 0: a card
			reply.get_card_lv = 1;
			reply.isnewcard[0] = (byte)(p.Cards.Exists(c => c.iId == cardId) ? 0 : 1);
			SC_Card card = new SC_Card();
			card.type = (int)CARD_TYPE.ADD;
			card.card = p.AddCard(cardId);
			s.Send(MSG_COMMAND.SC_CARD, card);
		}
		List<Chapter> chapters = db.GetGameChapterList(eCONTENT.NORMAL, false);
		int league = chapters.FindIndex(c => System.Array.IndexOf(c.matchs, m.match_id) >= 0);
		if (m.point > m.lose_point)
		{
			// The won match itself when it is one of the record's normal matches, now won (status 1:
			// MatchManager.GetNorMatchType's COMPLETE, its missions as the record keeps them), then the match
			// it opens (status 0), kept in the record for the next login: the next of its league's matches
			// (chapter_1.. of the Chapters table, the match table's order), else the next league's first (the
			// leagues by chapter_num, as the client sorts them: Chapter.CompareSortOrder).
			if (p.Matches.Exists(x => x.MatchId == m.match_id)) Match(s, m.match_id, 1);
			if (league >= 0)
			{
				int[] matchs = chapters[league].matchs;
				int next = System.Array.IndexOf(matchs, m.match_id) + 1;
				int opened = next < matchs.Length && matchs[next] != 0 ? matchs[next] : league + 1 < chapters.Count ? chapters[league + 1].chapter_1 : 0;
				if (opened != 0) Match(s, opened, 0);
			}
			int[] opens;
			if (t.Opens.TryGetValue(m.match_id, out opens))
				foreach (int id in opens) Match(s, id, 0);
			// The league result it earns, as the client reads the record's League (MatchRankListItem: points*1000
			// + wins*100 + draws*10 + losses): one win more and three points (a football league's; the client
			// has no rule of its own), counted anew in another league than the last one won in. The tutorial's
			// event match is in no league (its chapter is left out of the client's lists: GameListNORMAL.cs:517).
			if (league >= 0 && chapters[league].Key != TutorialManager.st_nEventChapterId)
			{
				if (progress.League != chapters[league].Key) System.Array.Clear(p.League, 0, p.League.Length);
				progress.League = chapters[league].Key;
				p.League[0] += 3 * 1000 + 100;
				reply.league_result_my = p.League[0];
				reply.league_result_t1 = p.League[1];
				reply.league_result_t2 = p.League[2];
				reply.league_result_t3 = p.League[3];
			}
		}
		KeyValuePair<int, int> allStar;
		if (m.point > m.lose_point && t.AllStars.TryGetValue(m.match_id, out allStar))
		{
			Flag(s, "_AS_OPEN", allStar.Key.ToString());
			Flag(s, "_RaidLevel", allStar.Value.ToString());
		}
		if (m.point > m.lose_point) StoryAnswers.Won(s, m.team_id);
	}

	/// <summary>Whether the client's rank table has that rank (DBManager.GetRank answers the rank below for one past the last).</summary>
	static bool IsRank(int rank)
	{
		Rank row = DBManager.Instance.GetRank(rank);
		return row != null && row.Pl_Rank == rank;
	}

	/// <summary>The card a won match gives: the first card of the first drop of the box its match_goal_reward
	/// names (the drops the match's info shows: MainMatchInfo.SetDropList), no chance rolled; 0: none.</summary>
	static int WonCard(int matchId)
	{
		Match match = DBManager.Instance.GetGameMatch(matchId);
		Box box = match == null ? null : DBManager.Instance.GetBox(match.match_goal_reward);
		Drop drop = box == null ? null : DBManager.Instance.GetDrop(System.Array.Find(box.Box_Drops, d => d != 0));
		return drop == null || drop.Drop_Cards.Count == 0 ? 0 : drop.Drop_Cards[0];
	}

	/// <summary>Sets a normal match's status in the record (added when new) and tells the client (SC_UpdateMatch).</summary>
	static void Match(Session s, int id, byte status)
	{
		int at = s.Player.Matches.FindIndex(x => x.MatchId == id);
		BasicMatch match = at < 0 ? new BasicMatch { MatchId = id, sMission = new BasicMission { MissionStatus = new byte[3], Value = new ushort[3] } } : s.Player.Matches[at];
		if (at >= 0 && match.MatchStatus == 1 && status == 0) return;     // a match won before stays won
		match.MatchStatus = status;
		if (at < 0) s.Player.Matches.Add(match); else s.Player.Matches[at] = match;
		SC_UpdateMatch update = new SC_UpdateMatch();
		update.updateMatch = match;
		s.Send(MSG_COMMAND.SC_UPDATE_MATCH, update);
	}

	/// <summary>Sets a flag of the player and tells the client (SC_Flag, its value after the message).</summary>
	static void Flag(Session s, string id, string value)
	{
		s.Player.Flags[id] = value;
		byte[] bytes = Util.GetBytes(value);
		SC_Flag msg = new SC_Flag();
		msg.szFlagId = PlayerRecord.Fixed(id, 20);
		msg.ValueSize = bytes.Length;
		s.Send(MSG_COMMAND.SC_FLAG, msg, bytes);
	}
}
