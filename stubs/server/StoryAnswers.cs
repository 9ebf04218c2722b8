// Part of the game server's stand-in: the team affection event of a match (a card's question and the
// player's answer). A won match's complete hands an event out (SC_LOVE_EVENT, MatchEndAnswers.Completed,
// before the complete's reply: the clear popup that the reply opens asks it at its first click,
// BattleClearPopup.AlphaClearPopupBtnClick, and the client forgets it as the next battle starts,
// BattleState_Init), by a plain rule from the game's tables (the data the client loads): the first card
// in the slot order of the team that played whose character has an event type (Characters'
// Ch_Event_Type1; a card of none has no answer it likes and is asked nothing: in the made-up tables
// only character 10405 has types, so a team without it ends its matches as before, without the
// question), with the first event of TaEvents (by id) whose requirement (Ta_Event_Requre) the card's
// affection meets and which that card has not answered yet (an event handed out and not answered is
// asked again at a later win).
// The answer (love_answer 1, 2, 4: the event's answers A, B, C) earns the table's points for its
// answer's type (Ta_Event_TypeA..C): Ta_TypeX_1p when it is the card's first event type
// (Ch_Event_Type1), Ta_TypeX_2p its second, none otherwise; they add to the card's affection kept
// here, kept within 0..BasicTeamAffection.MAX_LEVEL as the client keeps it, and sent with each login
// (SC_LOVE_LIST). An answer to no event handed out is refused (error 1). No rule of the real server is rebuilt.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

public static class StoryAnswers
{
	/// <summary>What this stand-in keeps of one player's team affection (cards by character number,
	/// the client's love_card_tid).</summary>
	public class LoveState
	{
		public int Card, Event;                                          // the event handed out, not yet answered (0: none)
		public readonly Dictionary<int, int> Love = new Dictionary<int, int>();   // affection by card
		public readonly HashSet<KeyValuePair<int, int>> Answered = new HashSet<KeyValuePair<int, int>>();   // (card, event)
	}

	static readonly ConditionalWeakTable<PlayerRecord, LoveState> s_State = new ConditionalWeakTable<PlayerRecord, LoveState>();

	public static LoveState Of(PlayerRecord p) { return s_State.GetOrCreateValue(p); }

	/// <summary>A table of the game's data as the client loads it (Resources/DB), by key.</summary>
	static Dictionary<int, T> Table<T>(string name) where T : IData<int>
	{
		Dictionary<int, T> rows = new Dictionary<int, T>();
		DBManager.Instance.LoadResourceXml<T, int>(name, rows);
		return rows;
	}

	/// <summary>After a won match of the team (the complete's team_id): hands the player the love event
	/// of the rule above (SC_LOVE_EVENT), if a card and an event meet it.</summary>
	public static void Won(Session s, int team)
	{
		PlayerRecord p = s.Player;
		if (p == null || team >= p.Teams.Length) return;
		LoveState st = Of(p);
		Dictionary<int, Character> chars = Table<Character>("Characters");
		List<TaEvent> events = Table<TaEvent>("TaEvents").Values.OrderBy(e => e.Ta_Id).ToList();
		foreach (long handle in p.Teams[team].iCardHandle)
		{
			int i = p.Cards.FindIndex(c => c.iHandle == handle);
			Character ch;
			if (handle == 0 || i < 0 || !chars.TryGetValue(p.Cards[i].iId, out ch) || ch.Ch_Event_Type1 == 0) continue;
			int love;
			st.Love.TryGetValue(ch.Ch_Number, out love);
			TaEvent ev = events.FirstOrDefault(e => e.Ta_Event_Requre <= love && !st.Answered.Contains(new KeyValuePair<int, int>(ch.Ch_Number, e.Ta_Id)));
			if (ev == null) continue;
			st.Card = ch.Ch_Number;
			st.Event = ev.Ta_Id;
			SC_LoveEvent msg = new SC_LoveEvent();
			msg.love_card_tid = st.Card;
			msg.love_id = st.Event;
			s.Send(MSG_COMMAND.SC_LOVE_EVENT, msg);
			return;
		}
	}

	/// <summary>The cards' affection kept here, as the login sends it (SC_LOVE_LIST): the client keeps it
	/// for the card info and the love skill of a match (PlayerAssetManager.GetBasicTeamAffection).</summary>
	public static void SendLoveList(Session s)
	{
		List<BasicLove> list = Of(s.Player).Love.Select(l => new BasicLove { card_tid = l.Key, love = (byte)l.Value }).ToList();
		s.Send(MSG_COMMAND.SC_LOVE_LIST, new SC_LoveList { love_count = list.Count }, GameServer.Join(list));
	}

	/// <summary>The points an answer (0, 1, 2: A, B, C) of the event earns the card's character.</summary>
	static int Points(TaEvent ev, Character ch, int answer)
	{
		int[] types = { ev.Ta_Event_TypeA, ev.Ta_Event_TypeB, ev.Ta_Event_TypeC };
		int[] first = { ev.Ta_TypeA_1p, ev.Ta_TypeB_1p, ev.Ta_TypeC_1p };
		int[] second = { ev.Ta_TypeA_2p, ev.Ta_TypeB_2p, ev.Ta_TypeC_2p };
		if (ch == null || answer < 0 || answer > 2) return 0;
		if (types[answer] == ch.Ch_Event_Type1) return first[answer];
		if (types[answer] == ch.Ch_Event_Type2) return second[answer];
		return 0;
	}

	public static void Add(GameServer server)
	{
		server.Answer<CS_LoveResult>(MSG_COMMAND.CS_LOVE_RESULT, (s, m) =>
		{
			if (s.Player == null) return;
			LoveState st = Of(s.Player);
			SC_LoveResult reply = new SC_LoveResult();
			TaEvent ev;
			if (st.Event == 0 || st.Event != m.love_id || !Table<TaEvent>("TaEvents").TryGetValue(st.Event, out ev)) reply.error_code = 1;
			else
			{
				Character ch = Table<Character>("Characters").Values.FirstOrDefault(c => c.Ch_Number == st.Card);
				reply.earn_point = Points(ev, ch, m.love_answer == 4 ? 2 : m.love_answer - 1);
				int love;
				st.Love.TryGetValue(st.Card, out love);
				st.Love[st.Card] = Math.Max(0, Math.Min(BasicTeamAffection.MAX_LEVEL, love + reply.earn_point));
				st.Answered.Add(new KeyValuePair<int, int>(st.Card, st.Event));
				st.Card = st.Event = 0;
			}
			s.Send(MSG_COMMAND.SC_LOVE_RESULT, reply);
		});
	}
}
