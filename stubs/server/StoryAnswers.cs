// Part of the game server's stand-in: the team affection event of a match (a card's question and the
// player's answer). The server hands an event out with LoveEvent (whoever runs the server says when,
// as after a won match); an answer to that event earns the points Points gives that answer (none
// when the event has no entry) and adds them to the card's affection kept here; an answer to no
// event handed out is refused (error 1). No rule of the real server is rebuilt.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public static class StoryAnswers
{
	/// <summary>Points the answers earn (the first, second and third: love_answer 1, 2, 4), by love event id.</summary>
	public static readonly Dictionary<int, int[]> Points = new Dictionary<int, int[]>();

	/// <summary>What this stand-in keeps of one player's team affection.</summary>
	public class LoveState
	{
		public int Card, Event;                                          // the event handed out, not yet answered (0: none)
		public readonly Dictionary<int, int> Love = new Dictionary<int, int>();   // affection by card
	}

	static readonly ConditionalWeakTable<PlayerRecord, LoveState> s_State = new ConditionalWeakTable<PlayerRecord, LoveState>();

	public static LoveState Of(PlayerRecord p) { return s_State.GetOrCreateValue(p); }

	/// <summary>Hands the player a love event for the card (SC_LOVE_EVENT).</summary>
	public static void LoveEvent(Session s, int card, int loveId)
	{
		LoveState st = Of(s.Player);
		st.Card = card;
		st.Event = loveId;
		SC_LoveEvent msg = new SC_LoveEvent();
		msg.love_card_tid = card;
		msg.love_id = loveId;
		s.Send(MSG_COMMAND.SC_LOVE_EVENT, msg);
	}

	public static void Add(GameServer server)
	{
		server.Answer<CS_LoveResult>(MSG_COMMAND.CS_LOVE_RESULT, (s, m) =>
		{
			if (s.Player == null) return;
			LoveState st = Of(s.Player);
			SC_LoveResult reply = new SC_LoveResult();
			if (st.Event == 0 || st.Event != m.love_id) reply.error_code = 1;
			else
			{
				int index = m.love_answer == 4 ? 2 : m.love_answer - 1;
				int[] points;
				if (Points.TryGetValue(m.love_id, out points) && index >= 0 && index < points.Length) reply.earn_point = points[index];
				int love;
				st.Love.TryGetValue(st.Card, out love);
				st.Love[st.Card] = love + reply.earn_point;
				st.Card = st.Event = 0;
			}
			s.Send(MSG_COMMAND.SC_LOVE_RESULT, reply);
		});
	}
}
