// Part of the game server's stand-in: the answers of a match (start and complete) and the server date
// the special schedule asks for. The start is
// acknowledged with no reward card; the complete is answered with what the client reported (goals,
// score), the match's gold and exp on a win (those its row names, match_gold and match_exp of the match
// tables as the client loaded them, unless Rewards, filled by whoever runs the server, has an entry) and
// the player's best score. No rule of the real server is rebuilt.
using System;
using System.Collections.Generic;

public static class BattleAnswers
{
	/// <summary>Gold and exp a won match gives instead of its row's, by match id.</summary>
	public static readonly Dictionary<int, KeyValuePair<ushort, ushort>> Rewards = new Dictionary<int, KeyValuePair<ushort, ushort>>();

	static readonly Dictionary<string, uint> s_BestScore = new Dictionary<string, uint>();

	public static void Add(GameServer server)
	{
		server.Answer<CS_MatchStart>(MSG_COMMAND.CS_MATCH_START, MatchStart);
		server.Answer<CS_MatchComplete>(MSG_COMMAND.CS_MATCH_COMPLETE, MatchComplete);
		server.Answer<CS_ServerDate>(MSG_COMMAND.CS_SERVERDATE, ServerDate);
	}

	/// <summary>The server's clock for the asked schedule list, with no schedule entries.</summary>
	static void ServerDate(Session s, CS_ServerDate m)
	{
		DateTime now = DateTime.Now;
		SC_ServerDate reply = new SC_ServerDate();
		reply.list_num = m.list_num;
		reply.year = (short)now.Year;
		reply.month = (short)now.Month;
		reply.day = (short)now.Day;
		reply.hour = (short)now.Hour;
		reply.minute = (short)now.Minute;
		reply.second = (short)now.Second;
		s.Send(MSG_COMMAND.SC_SERVERDATE, reply);
	}

	static void MatchStart(Session s, CS_MatchStart m)
	{
		SC_MatchStart reply = new SC_MatchStart();
		reply.match_id = m.match_id;
		reply.reward_type = new byte[5];
		reply.reward_gettype = new byte[5];
		reply.reward_card_id = new int[5];
		reply.reward_plus = new byte[5];
		reply.isnewcard = new byte[5];
		s.Send(MSG_COMMAND.SC_MATCH_START, reply);
	}

	static void MatchComplete(Session s, CS_MatchComplete m)
	{
		SC_MatchComplete reply = new SC_MatchComplete();
		reply.match_id = m.match_id;
		reply.point = m.point;
		reply.lose_point = m.lose_point;
		reply.score = m.score;
		if (s.Player != null)
		{
			// The league table the record keeps goes with the reply, as the login sends it (PlayerRecord.ToAccount).
			reply.league_result_my = s.Player.League[0];
			reply.league_result_t1 = s.Player.League[1];
			reply.league_result_t2 = s.Player.League[2];
			reply.league_result_t3 = s.Player.League[3];
		}
		if (m.point > m.lose_point)
		{
			KeyValuePair<ushort, ushort> reward;
			Match row = DBManager.Instance.GetGameMatch(m.match_id);     // the Matchs row, or the SMatchs, CMatchs, HMatchs, RMatchs one
			if (!Rewards.TryGetValue(m.match_id, out reward) && row != null)
				reward = new KeyValuePair<ushort, ushort>((ushort)row.match_gold, (ushort)row.match_exp);
			reply.get_gold = reward.Key;
			reply.get_exp = reward.Value;
		}
		reply.reward_type = new byte[5];
		reply.reward_gettype = new byte[5];
		reply.get_card_id = new int[5];
		reply.get_card_clover = new byte[5];
		reply.isnewcard = new byte[5];
		reply.card_exp = new int[10];
		for (int i = 0; i < reply.card_exp.Length; ++i) reply.card_exp[i] = reply.get_exp;

		PlayerRecord p = s.Player;
		if (p != null)
		{
			p.Gold += reply.get_gold;
			lock (s_BestScore)
			{
				uint best;
				s_BestScore.TryGetValue(p.AccountId, out best);
				reply.maxscore = s_BestScore[p.AccountId] = Math.Max(best, m.score);
			}
		}
		else reply.maxscore = m.score;
		// The client's gold with the win's (the clear popup counts the gold held up to it, less the gain).
		if (p != null) CardsAnswers.SendMoney(s);
		MatchEndAnswers.Completed(s, m, reply);
		s.Send(MSG_COMMAND.SC_MATCH_COMPLETE, reply);
	}
}
