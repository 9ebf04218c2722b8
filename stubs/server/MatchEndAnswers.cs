// Part of the game server's stand-in: what a match's complete changes of the player besides its reply
// (BattleAnswers.MatchComplete): the exp it gains, with the rank that exp reaches (SC_UpdateUserExp);
// the exp each card of the team that played gains (SC_UpdateCardExp, levels kept); the card a won match
// gives (in the reply's first reward box, and to the player: SC_Card); the won match's own status and
// the matches it opens (SC_UpdateMatch, kept in the record's matches); the all-star match whose powerful enemy a won match brings out (the player's flag
// "_AS_OPEN", with the raid level "_RaidLevel": SC_Flag, as FlagManager keeps them); a won match's team
// affection event (StoryAnswers.Won). The exp each rank
// starts at, the cards, the matches and the all-star matches each match gives are filled by whoever
// runs the server (none: no rank-up, no card, nothing opens). No rule of the real server is rebuilt.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public static class MatchEndAnswers
{
	/// <summary>What whoever runs this server gives: the total exp each rank starts at (RankExp[0] for
	/// rank 1, RankExp[1] for rank 2, ...), the card a won match gives and the matches it opens, by match id.</summary>
	public class Table
	{
		public int[] RankExp = new int[0];
		public readonly Dictionary<int, int> Cards = new Dictionary<int, int>();
		public readonly Dictionary<int, int[]> Opens = new Dictionary<int, int[]>();
		/// <summary>The all-star match (an RMatch) and its raid level a won match brings out, by match id.</summary>
		public readonly Dictionary<int, KeyValuePair<int, int>> AllStars = new Dictionary<int, KeyValuePair<int, int>>();
	}
	static readonly ConditionalWeakTable<GameServer, Table> s_Tables = new ConditionalWeakTable<GameServer, Table>();

	public static Table Of(GameServer server) { return s_Tables.GetOrCreateValue(server); }

	class Progress { public int Exp; }
	static readonly ConditionalWeakTable<PlayerRecord, Progress> s_Progress = new ConditionalWeakTable<PlayerRecord, Progress>();

	/// <summary>Sends what the complete changed, before its reply goes out.</summary>
	public static void Completed(Session s, CS_MatchComplete m, SC_MatchComplete reply)
	{
		PlayerRecord p = s.Player;
		if (p == null) return;
		Table t = Of(s.Server);
		int[] rankExp = t.RankExp;
		if (reply.get_exp > 0)
		{
			Progress progress = s_Progress.GetOrCreateValue(p);
			progress.Exp += reply.get_exp;
			while (p.Level < rankExp.Length && progress.Exp >= rankExp[p.Level]) p.Level++;
			SC_UpdateUserExp exp = new SC_UpdateUserExp();
			exp.earned_exp = reply.get_exp;
			exp.current_exp = progress.Exp;
			exp.max_exp = p.Level < rankExp.Length ? rankExp[p.Level] : progress.Exp;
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
		if (m.point > m.lose_point && t.Cards.TryGetValue(m.match_id, out cardId))
		{
			reply.get_card_id[0] = cardId;             // reward_type 0: a card
			reply.get_card_lv = 1;
			reply.isnewcard[0] = (byte)(p.Cards.Exists(c => c.iId == cardId) ? 0 : 1);
			SC_Card card = new SC_Card();
			card.type = (int)CARD_TYPE.ADD;
			card.card = p.AddCard(cardId);
			s.Send(MSG_COMMAND.SC_CARD, card);
		}
		int[] opened;
		if (m.point > m.lose_point)
		{
			// The won match itself when it is one of the record's normal matches, now won (status 1:
			// MatchManager.GetNorMatchType's COMPLETE, its missions as the record keeps them), then the matches
			// it opens (status 0), kept in the record for the next login.
			if (p.Matches.Exists(x => x.MatchId == m.match_id)) Match(s, m.match_id, 1);
			if (t.Opens.TryGetValue(m.match_id, out opened))
				foreach (int id in opened) Match(s, id, 0);
		}
		KeyValuePair<int, int> allStar;
		if (m.point > m.lose_point && t.AllStars.TryGetValue(m.match_id, out allStar))
		{
			Flag(s, "_AS_OPEN", allStar.Key.ToString());
			Flag(s, "_RaidLevel", allStar.Value.ToString());
		}
		if (m.point > m.lose_point) StoryAnswers.Won(s, m.team_id);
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
