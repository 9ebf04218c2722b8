// Part of the game server's stand-in: the main menu's and the tutorial's requests - the rolling
// notices, the tutorial's step save and restart, the starter card. Built from what the client sent
// and the player's record.
public static class MainMenuAnswers
{
	public static void Add(GameServer server)
	{
		server.Answer<CS_Display>(MSG_COMMAND.CS_DISPLAY, (s, m) =>
		{
			byte[] notice = Util.GetBytes(s.Player.Notice), news = Util.GetBytes(s.Player.News);
			SC_Display reply = new SC_Display();
			reply.size_notice = notice.Length;
			reply.size_news = news.Length;
			reply.locale_code = m.locale_code;
			byte[] both = new byte[notice.Length + news.Length];
			System.Buffer.BlockCopy(notice, 0, both, 0, notice.Length);
			System.Buffer.BlockCopy(news, 0, both, notice.Length, news.Length);
			s.Send(MSG_COMMAND.SC_DISPLAY, reply, both);
		});
		server.Answer<CS_Tutorial>(MSG_COMMAND.CS_TUTORIAL, (s, m) =>
		{
			s.Player.Tutorial = (ushort)m.value;
			SC_Tutorial reply = new SC_Tutorial();
			reply.value = m.value;
			s.Send(MSG_COMMAND.SC_TUTORIAL, reply);
		});
		server.Answer<CS_Tutorial_Reset>(MSG_COMMAND.CS_TUTORIAL_RESET, (s, m) =>
		{
			s.Player.Tutorial = 0;
			s.Send(MSG_COMMAND.SC_TUTORIAL_RESET, new SC_Tutorial_Reset());
		});
		server.Answer<CS_DefaultCard>(MSG_COMMAND.CS_DEFAULT_CARD, (s, m) =>
		{
			s.Player.DefaultCard = (byte)m.index;
			// The chosen side's starting members, as its choice screen shows them (TP_CharacterSelect's
			// c_nLeft/RightCharId and its three Sub ids), join the player; its main card stands in the first
			// team's midfield centre, where the event match plays it (STEP_EVENTMATCH1 takes team 1).
			string side = m.index == 1 ? "Left" : m.index == 2 ? "Right" : null;
			if (side != null && s.Player.Cards.Count == 0)
			{
				foreach (string member in new[] { "CharId", "Sub0Id", "Sub1Id", "Sub2Id" })
				{
					int id = (int)typeof(TP_CharacterSelect).GetField("c_n" + side + member, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetRawConstantValue();
					s.Send(MSG_COMMAND.SC_CARD, new SC_Card { type = (int)CARD_TYPE.ADD, card = s.Player.AddCard(id) });
				}
				s.Player.Teams[0].iCardHandle[4] = s.Player.Cards[0].iHandle;
				s.Send(MSG_COMMAND.SC_UPDATE_TEAM, new SC_UpdateTeam { isMainTeam = 1, updated_team = s.Player.Teams[0] });
				// What the tutorial's own steps then spend, the new player starts with: the enchant part's one
				// material (no bonus medium) on the level-1 starter, 1 * 100 gold (NumValCalculator.CalcEnchantPrice),
				// and the scouting part's single rare draw, which the tutorial pays in crystals (GachaSceneTab.cs:251, 294).
				s.Player.Gold += 1 * 100;
				s.Player.Stone += GachaSceneTab.GachaCashCost;
				CardsAnswers.SendMoney(s);
			}
			SC_DefaultCard reply = new SC_DefaultCard();
			reply.result = 0;
			reply.index = m.index;
			s.Send(MSG_COMMAND.SC_DEFAULT_CARD, reply);
		});
	}
}
