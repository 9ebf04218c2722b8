// Part of the game server's stand-in: the answers to the card management and spirit stone
// requests (enchant, upgrade, evolve, sell, lock, specialization, character chains; stone list,
// equip, lock, enchant, combine, sell, evolve). Each changes the player's in-memory record as the
// request asks and sends the replies the client's handlers read: SC_Card (ADD/DEL/RELOAD) and
// SC_Item_* for the records it changed, SC_UpdateMoney for gold, then the request's own reply.
// Where a reply needs a value from the game's data tables (a card's price, an evolution's result,
// a stone's evolved form, an enchant's exp) it reads the same tables the client loaded (DBManager;
// the stand-alone server loads them as it starts). No rule of the real server
// (random options, success rates) is rebuilt: an enchanted card gains the exp and level the client
// shows as expected, an enchanted stone goes up one level.
using System.Collections.Generic;

public static class CardsAnswers
{
	public static void Add(GameServer server)
	{
		server.Answer<CS_Enchant>(MSG_COMMAND.CS_ENCHANT, Enchant);
		server.Answer<CS_SpecialEnchant>(MSG_COMMAND.CS_SPECIAL_ENCHANT, SpecialEnchant);
		server.Answer<CS_Evolution>(MSG_COMMAND.CS_EVOLUTION, Evolution);
		server.Answer<CS_SellCard>(MSG_COMMAND.CS_SELL_CARD, SellCard);
		server.Answer<CS_CardLock>(MSG_COMMAND.CS_CARD_LOCK, CardLock);
		server.Answer<CS_UpdatePassive>(MSG_COMMAND.CS_UPDATE_PASSIVE, UpdatePassive);
		server.Answer<CS_CharacterChain>(MSG_COMMAND.CS_CHARACTER_CHAIN, CharacterChain);
		server.Answer<CS_MiniCollection>(MSG_COMMAND.CS_MINI_COLLECTION, MiniCollection);
		server.Answer<CS_Item_Equip>(MSG_COMMAND.CS_ITEM_EQUIP, ItemEquip);
		server.Answer<CS_ItemLock>(MSG_COMMAND.CS_ITEM_LOCK, ItemLock);
		server.Answer<CS_Item_Enchant>(MSG_COMMAND.CS_ITEM_ENCHANT, (s, m) => ItemEnchant(s, m.item_sid));
		server.Answer<CS_Just_Enchant>(MSG_COMMAND.CS_JUST_ENCHANT, JustEnchant);
		server.Answer<CS_Item_Combine>(MSG_COMMAND.CS_ITEM_COMBINE, ItemCombine);
		server.Answer<CS_Item_Sell>(MSG_COMMAND.CS_ITEM_SELL, ItemSell);
		server.Answer<CS_Item_Evol>(MSG_COMMAND.CS_ITEM_EVOL, ItemEvol);
	}

	// ---- the player's record

	static int FindCard(PlayerRecord p, long handle)
	{
		if (handle == 0) return -1;
		return p.Cards.FindIndex(c => c.iHandle == handle);
	}

	static int FindItem(PlayerRecord p, long sid)
	{
		if (sid == 0) return -1;
		return p.Items.FindIndex(i => i.sid == sid);
	}

	static void SendCard(Session s, CARD_TYPE type, BasicCard card)
	{
		SC_Card msg = new SC_Card();
		msg.type = (int)type;
		msg.card = card;
		s.Send(MSG_COMMAND.SC_CARD, msg);
	}

	/// <summary>Takes the cards of the given handles out of the record (each told to the client); returns them.</summary>
	static List<BasicCard> RemoveCards(Session s, long[] handles)
	{
		List<BasicCard> removed = new List<BasicCard>();
		foreach (long handle in handles)
		{
			int idx = FindCard(s.Player, handle);
			if (idx < 0) continue;
			BasicCard card = s.Player.Cards[idx];
			s.Player.Cards.RemoveAt(idx);
			removed.Add(card);
			SendCard(s, CARD_TYPE.DEL, card);
		}
		return removed;
	}

	/// <summary>The record's gold and stones, as the client keeps them (SC_UpdateMoney).</summary>
	internal static void SendMoney(Session s)
	{
		SC_UpdateMoney money = new SC_UpdateMoney();
		money.gold = s.Player.Gold;
		money.stone = s.Player.Stone;
		s.Send(MSG_COMMAND.SC_UPDATE_MONEY, money);
	}

	static void SendItem(Session s, MSG_COMMAND cmd, BasicItem item)
	{
		if (cmd == MSG_COMMAND.SC_ITEM_ADD)
		{
			SC_Item_Add add = new SC_Item_Add();
			add.item = item;
			s.Send(cmd, add);
		}
		else
		{
			SC_Item_Update update = new SC_Item_Update();
			update.item = item;
			s.Send(cmd, update);
		}
	}

	static void RemoveItem(Session s, long sid)
	{
		int idx = FindItem(s.Player, sid);
		if (idx < 0) return;
		s.Player.Items.RemoveAt(idx);
		// An equipped stone leaves its card's slot.
		for (int i = 0; i < s.Player.Cards.Count; i++)
		{
			BasicCard card = s.Player.Cards[i];
			int slot = System.Array.IndexOf(card.iItemHandle, sid);
			if (slot < 0) continue;
			card.iItemHandle[slot] = 0;
			SendCard(s, CARD_TYPE.RELOAD, card);
		}
		SC_Item_Remove msg = new SC_Item_Remove();
		msg.sid = sid;
		s.Send(MSG_COMMAND.SC_ITEM_REMOVE, msg);
	}

	/// <summary>The game's data tables as the client loaded them (the real server has the same).</summary>
	static Character CharData(int id)
	{
		return DBManager.Instance.GetCharacter(id);
	}

	/// <summary>A card of the record as the client's own class sees it (its level, exp and upgrades; a copy of no one's stones).</summary>
	static InvenCard Card(BasicCard card)
	{
		return new InvenCard(card.iHandle, card.iId, card.iLv, card.iExp, upgValueCnt: card.iSpecialEnchantLv, isDummy: true);
	}

	// ---- cards

	/// <summary>Enchant: the materials go; the base card gains the exp the client shows as expected
	/// (NumValCalculator.CalcEnchantExp of each material, its same-element bonus as EnchantTap's
	/// CheckSameElementBonus; the managers' bonus left out) and the level that exp reaches (InvenCard.Exp).</summary>
	static void Enchant(Session s, CS_Enchant m)
	{
		if (s.Player == null) return;
		int baseIdx = FindCard(s.Player, m.enchant_card);
		if (baseIdx < 0)
		{
			s.Send(MSG_COMMAND.SC_ENCHANT_FAIL, new SC_EnchantFail());
			return;
		}
		List<BasicCard> mats = RemoveCards(s, m.resource_card);
		baseIdx = FindCard(s.Player, m.enchant_card);
		BasicCard baseCard = s.Player.Cards[baseIdx];
		InvenCard enchanted = Card(baseCard);
		int earned = 0;
		foreach (BasicCard mat in mats)
		{
			InvenCard material = Card(mat);
			earned += NumValCalculator.CalcEnchantExp(material, !material.CharInfo.IsNoneElemental && material.CharInfo.Ch_Element == enchanted.CharInfo.Ch_Element, false);
		}
		enchanted.Exp += earned;
		baseCard.iExp = enchanted.Exp;
		baseCard.iLv = enchanted.Lv;
		s.Player.Cards[baseIdx] = baseCard;

		SC_UpdateCardExp exp = new SC_UpdateCardExp();
		exp.card_handle = baseCard.iHandle;
		exp.earned_exp = earned;
		exp.current_exp = baseCard.iExp;
		exp.current_level = baseCard.iLv;
		s.Send(MSG_COMMAND.SC_UPDATE_CARD_EXP, exp);
		SendCard(s, CARD_TYPE.RELOAD, baseCard);

		SC_Enchant reply = new SC_Enchant();
		reply.enchanted_card = baseCard.iHandle;
		reply.deleted_card_count = mats.Count;
		s.Send(MSG_COMMAND.SC_ENCHANT, reply);
	}

	/// <summary>Upgrade (limit break): the materials go; the base card's upgrade count rises by one and it starts again at level 1.</summary>
	static void SpecialEnchant(Session s, CS_SpecialEnchant m)
	{
		if (s.Player == null) return;
		SC_SpecialEnchant reply = new SC_SpecialEnchant();
		reply.enchanted_card = m.enchant_card;
		int baseIdx = FindCard(s.Player, m.enchant_card);
		if (baseIdx < 0)
		{
			reply.error_code = 1;
			s.Send(MSG_COMMAND.SC_SPECIAL_ENCHANT, reply);
			return;
		}
		reply.deleted_card_count = RemoveCards(s, m.resource_card).Count;
		BasicCard baseCard = s.Player.Cards[baseIdx];
		baseCard.iSpecialEnchantLv++;
		baseCard.iLv = 1;
		baseCard.iExp = 0;
		s.Player.Cards[baseIdx] = baseCard;
		SendCard(s, CARD_TYPE.RELOAD, baseCard);
		s.Send(MSG_COMMAND.SC_SPECIAL_ENCHANT, reply);
	}

	/// <summary>Evolve: the materials go; the card becomes its evolution's result (Evolutions table), paying its cost.</summary>
	static void Evolution(Session s, CS_Evolution m)
	{
		if (s.Player == null) return;
		int idx = FindCard(s.Player, m.original_card_handle);
		Character ch = idx < 0 ? null : CharData(s.Player.Cards[idx].iId);
		Evolution evol = ch == null ? null : DBManager.Instance.GetEvolution(ch.Ch_Evolution1);
		if (evol == null || s.Player.Gold < evol.Evol_Cost)
		{
			SC_EvolutionFail fail = new SC_EvolutionFail();
			fail.fail_reason = evol == null ? 1 : 2;
			s.Send(MSG_COMMAND.SC_EVOLUTION_FAIL, fail);
			return;
		}
		SC_Evolution reply = new SC_Evolution();
		reply.original_card = s.Player.Cards[idx];
		reply.removed_card_count = RemoveCards(s, m.material_card_handle).Count;
		idx = FindCard(s.Player, m.original_card_handle);
		BasicCard card = s.Player.Cards[idx];
		card.iId = evol.Evol_Result;
		s.Player.Cards[idx] = card;
		s.Player.Gold -= evol.Evol_Cost;
		SendMoney(s);
		SendCard(s, CARD_TYPE.RELOAD, card);
		reply.price = evol.Evol_Cost;
		reply.replaced_card = card;
		reply.isnewcard = 0;
		s.Send(MSG_COMMAND.SC_EVOLUTION, reply);
	}

	/// <summary>Sell: the cards go; the player gets each card's price (Ch_Price of its character).</summary>
	static void SellCard(Session s, CS_SellCard m)
	{
		if (s.Player == null) return;
		int price = 0;
		List<BasicCard> sold = RemoveCards(s, m.sell_card_handle);
		foreach (BasicCard card in sold)
		{
			Character ch = CharData(card.iId);
			if (ch != null) price += ch.Ch_Price;
		}
		s.Player.Gold += price;
		SendMoney(s);
		SC_SellCard reply = new SC_SellCard();
		reply.price = price;
		reply.selled_card_count = sold.Count;
		s.Send(MSG_COMMAND.SC_SELL_CARD, reply);
	}

	static void CardLock(Session s, CS_CardLock m)
	{
		if (s.Player == null) return;
		SC_CardLock reply = new SC_CardLock();
		int idx = FindCard(s.Player, m.card_sid);
		if (idx < 0) reply.result = 1;
		else
		{
			BasicCard card = s.Player.Cards[idx];
			card.iFavorite = (byte)(m.iFavorite ? 1 : 0);
			s.Player.Cards[idx] = card;
		}
		s.Send(MSG_COMMAND.SC_CARD_LOCK, reply);
	}

	/// <summary>Specialization: the card keeps the passive levels sent (error 2: a card the player does not have).</summary>
	static void UpdatePassive(Session s, CS_UpdatePassive m)
	{
		if (s.Player == null) return;
		SC_UpdatePassive reply = new SC_UpdatePassive();
		int idx = FindCard(s.Player, m.card_sid);
		if (idx < 0) reply.error_code = 2;
		else
		{
			BasicCard card = s.Player.Cards[idx];
			card.iPassiveLv = (byte[])m.passive_lv.Clone();
			s.Player.Cards[idx] = card;
			SendCard(s, CARD_TYPE.RELOAD, card);
		}
		s.Send(MSG_COMMAND.SC_UPDATE_PASSIVE, reply);
	}

	/// <summary>A character chain command is taken as asked (the mission count is not kept: 0).</summary>
	static void CharacterChain(Session s, CS_CharacterChain m)
	{
		if (s.Player == null) return;
		SC_CharacterChain reply = new SC_CharacterChain();
		reply.chain_command = m.chain_command;
		reply.chain_position = m.chain_position;
		reply.card_base_id = m.card_base_id;
		s.Send(MSG_COMMAND.SC_CHARACTER_CHAIN, reply);
	}

	/// <summary>The chain's collection history: which of the chain's cards the player holds (1 each, from the left).</summary>
	static void MiniCollection(Session s, CS_MiniCollection m)
	{
		if (s.Player == null) return;
		SC_MiniCollection reply = new SC_MiniCollection();
		reply.card_base_id = m.card_base_id;
		reply.chain_position = m.chain_position;
		reply.collection_history = new byte[5];
		CharacterCh chain = DBManager.Instance.GetCharacterCh(m.card_base_id);
		CnMissionInfo mission = chain == null ? null : chain.GetMissionInfo(m.chain_position - 1);   // positions start at 1
		if (mission != null)
		{
			for (int i = 0; i < mission.Characters.Length && i < reply.collection_history.Length; i++)
				if (mission.Characters[i] != 0 && s.Player.Cards.Exists(c => { Character ch = CharData(c.iId); return ch != null && ch.Ch_Chain_Id == mission.Characters[i]; }))
					reply.collection_history[i] = 1;
		}
		s.Send(MSG_COMMAND.SC_MINI_COLLECTION, reply);
	}

	// ---- spirit stones

	/// <summary>Equip: the stone goes into the card's slot (item 0 empties the slot).</summary>
	static void ItemEquip(Session s, CS_Item_Equip m)
	{
		if (s.Player == null) return;
		SC_Item_Equip reply = new SC_Item_Equip();
		int cardIdx = FindCard(s.Player, m.card_sid);
		if (cardIdx < 0 || m.slot >= s.Player.Cards[cardIdx].iItemHandle.Length || (m.item_sid != 0 && FindItem(s.Player, m.item_sid) < 0))
		{
			reply.result = (int)RESULT.FAIL;
			s.Send(MSG_COMMAND.SC_ITEM_EQUIP, reply);
			return;
		}
		// A stone sits on one card at a time.
		foreach (BasicCard other in s.Player.Cards)
		{
			int slot = m.item_sid == 0 ? -1 : System.Array.IndexOf(other.iItemHandle, m.item_sid);
			if (slot < 0) continue;
			other.iItemHandle[slot] = 0;
			SendCard(s, CARD_TYPE.RELOAD, other);
		}
		BasicCard card = s.Player.Cards[cardIdx];
		card.iItemHandle[m.slot] = m.item_sid;
		SendCard(s, CARD_TYPE.RELOAD, card);
		reply.result = (int)RESULT.SUCCESS;
		s.Send(MSG_COMMAND.SC_ITEM_EQUIP, reply);
	}

	static void ItemLock(Session s, CS_ItemLock m)
	{
		if (s.Player == null) return;
		SC_ItemLock reply = new SC_ItemLock();
		int idx = FindItem(s.Player, m.item_sid);
		if (idx < 0) reply.result = (int)RESULT.FAIL;
		else
		{
			BasicItem item = s.Player.Items[idx];
			item.favorite = (byte)(m.iFavorite ? 1 : 0);
			s.Player.Items[idx] = item;
		}
		s.Send(MSG_COMMAND.SC_ITEM_LOCK, reply);
	}

	/// <summary>Enchant a stone: one level up (its options as they are).</summary>
	static void ItemEnchant(Session s, long sid)
	{
		if (s.Player == null) return;
		SC_Item_Enchant reply = new SC_Item_Enchant();
		int idx = FindItem(s.Player, sid);
		if (idx < 0)
		{
			reply.result = 2;
			s.Send(MSG_COMMAND.SC_ITEM_ENCHANT, reply);
			return;
		}
		BasicItem item = s.Player.Items[idx];
		item.level++;
		s.Player.Items[idx] = item;
		SendItem(s, MSG_COMMAND.SC_ITEM_UPDATE, item);
		s.Send(MSG_COMMAND.SC_ITEM_ENCHANT, reply);
	}

	/// <summary>Definite enchant: the material cards go, then the stone is enchanted as above (1001: no material sent).</summary>
	static void JustEnchant(Session s, CS_Just_Enchant m)
	{
		if (s.Player == null) return;
		if (RemoveCards(s, m.resource_card).Count == 0)
		{
			SC_Item_Enchant reply = new SC_Item_Enchant();
			reply.result = 1001;
			s.Send(MSG_COMMAND.SC_ITEM_ENCHANT, reply);
			return;
		}
		ItemEnchant(s, m.item_sid);
	}

	/// <summary>Combine: the main stone and the resources go; a new level-1 stone of the main stone's kind comes.</summary>
	static void ItemCombine(Session s, CS_Item_Combine m)
	{
		if (s.Player == null) return;
		SC_Item_Combine reply = new SC_Item_Combine();
		int mainIdx = FindItem(s.Player, m.main_item_sid);
		if (mainIdx < 0)
		{
			reply.result = 1;
			s.Send(MSG_COMMAND.SC_ITEM_COMBINE, reply);
			return;
		}
		int kind = s.Player.Items[mainIdx].id;
		RemoveItem(s, m.main_item_sid);
		foreach (long sid in m.resource_item_sid) RemoveItem(s, sid);
		BasicItem made = s.Player.AddItem(kind);
		SendItem(s, MSG_COMMAND.SC_ITEM_ADD, made);
		reply.new_sid = made.sid;
		s.Send(MSG_COMMAND.SC_ITEM_COMBINE, reply);
	}

	/// <summary>Sell stones: they go; the player gets each stone's selling price (Items table).</summary>
	static void ItemSell(Session s, CS_Item_Sell m)
	{
		if (s.Player == null) return;
		SC_Item_Sell reply = new SC_Item_Sell();
		reply.sell_item_sid = new long[m.sell_item_sid.Length];
		int n = 0;
		foreach (long sid in m.sell_item_sid)
		{
			int idx = FindItem(s.Player, sid);
			if (idx < 0) continue;
			Item data = DBManager.Instance.GetItem(s.Player.Items[idx].id);
			if (data != null) reply.get_gold += data.It_Selling_Price;
			RemoveItem(s, sid);
			reply.sell_item_sid[n++] = sid;
		}
		s.Player.Gold += reply.get_gold;
		SendMoney(s);
		s.Send(MSG_COMMAND.SC_ITEM_SELL, reply);
	}

	/// <summary>Evolve the stone in a card's slot into its evolved form (Items table), at level 1.</summary>
	static void ItemEvol(Session s, CS_Item_Evol m)
	{
		if (s.Player == null) return;
		SC_Item_Evol reply = new SC_Item_Evol();
		int cardIdx = FindCard(s.Player, m.card_sid);
		long sid = cardIdx < 0 || m.slot >= 5 ? 0 : s.Player.Cards[cardIdx].iItemHandle[m.slot];
		int idx = FindItem(s.Player, sid);
		Item data = idx < 0 ? null : DBManager.Instance.GetItem(s.Player.Items[idx].id);
		if (data == null || data.EvolUniqueItem == null)
		{
			reply.result = 1;
			s.Send(MSG_COMMAND.SC_ITEM_EVOL, reply);
			return;
		}
		BasicItem item = s.Player.Items[idx];
		item.id = data.EvolUniqueItem.It_ID;
		item.level = 1;
		s.Player.Items[idx] = item;
		SendItem(s, MSG_COMMAND.SC_ITEM_UPDATE, item);
		reply.item_sid = sid;
		s.Send(MSG_COMMAND.SC_ITEM_EVOL, reply);
	}
}
