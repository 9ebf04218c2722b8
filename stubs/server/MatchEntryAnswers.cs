// Part of the game server's stand-in: the match lists' requests. The special matches open on this
// server are set by whoever runs it (match id, minutes left, plays left); a refresh sends them all.
// No rule of the real server is rebuilt.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public static class MatchEntryAnswers
{
	public class Special { public uint Minutes; public byte Plays; }

	static readonly ConditionalWeakTable<GameServer, Dictionary<int, Special>> s_Open = new ConditionalWeakTable<GameServer, Dictionary<int, Special>>();

	/// <summary>The special matches open on this server, by match id.</summary>
	public static Dictionary<int, Special> OpenSpecials(GameServer server) { return s_Open.GetOrCreateValue(server); }

	public static void Add(GameServer server)
	{
		server.Answer<CS_RefreshSpecialMatch>(MSG_COMMAND.CS_REFRESH_SPECIAL_MATCH, (s, m) =>
		{
			List<BasicSpecialMatch> open = new List<BasicSpecialMatch>();
			Dictionary<int, Special> specials = OpenSpecials(s.Server);
			lock (specials)
				foreach (KeyValuePair<int, Special> e in specials)
				{
					BasicSpecialMatch match = new BasicSpecialMatch();
					match.match.MatchId = e.Key;
					match.remain_time = e.Value.Minutes;
					match.remain_count = e.Value.Plays;
					match.isOpen = true;
					open.Add(match);
				}
			SC_AllSpecialMatch reply = new SC_AllSpecialMatch();
			reply.match_count = open.Count;
			s.Send(MSG_COMMAND.SC_ALL_SPECIAL_MATCH, reply, GameServer.Join(open));
		});
	}
}
