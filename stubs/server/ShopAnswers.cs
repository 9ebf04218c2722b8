// Part of the game server's stand-in: the answers to the scouting (gacha), shop, package, VIP store
// and gift box requests. Prices and the card pool are this stand-in's own (made up, like the data
// rows), kept per player next to the record; each answer charges the record and sends the updates
// the client's handlers read. No rule of the real server is rebuilt.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public static class ShopAnswers
{
	/// <summary>What this stand-in keeps for one player's shop.</summary>
	public class ShopState
	{
		public int GachaTicket;
		public int SavedPoint;                                    // the VIP store's currency (DimensionStone)
		public DateTime FreeGachaAt = DateTime.MinValue;          // next free rare draw
		public DateTime FreeFriendGachaAt = DateTime.MinValue;    // next free friend draw
		public List<int> GachaPool = new List<int> { 10101, 10201, 10301 };
		public int NextDraw;
		public int GachaEventIndex;
		public Dictionary<int, int> VipRemain = new Dictionary<int, int>();   // category -> purchases left
		public int VipCost = 100;
		public int GiftBoxRemain = 1;
		public int ShopPrice = 10;                                // crystals for ST, LP, inventory, friend slots
		public List<BasicMatchMakret> MatchPacks = new List<BasicMatchMakret>();   // the match shop's list
		public int[] Packages = new int[4];                        // bundle package ids (SC_DefaultPackage)
		public int[] PackageRemainBuy = new int[4];
		public int PackageSec = 86400;                            // their remaining sale time
		public int MatchPackage;                                  // the package offered after a match (0: none)
		// The price list (SC_CashList): one row per crystals row (Resources/DB/crystals.xml), made up like
		// the data: 1 and 2 plain crystals, 3 the gift box package, 4 the beginner package, 5 the monthly package.
		public List<BasicCash> Prices = new List<BasicCash>
		{
			new BasicCash { id = 1, price = 99, stone = 10 },
			new BasicCash { id = 2, price = 499, stone = 60, bonus = 6 },
			new BasicCash { id = 3, price = 999, stone = 1200, type = 3 },
			new BasicCash { id = 4, price = 299, stone = 100, gold = 5000, type = 4, first_buy = 1 },
			new BasicCash { id = 5, price = 1499, stone = 1500, type = 7 },
		};
	}

	static readonly ConditionalWeakTable<PlayerRecord, ShopState> s_State = new ConditionalWeakTable<PlayerRecord, ShopState>();

	public static ShopState State(PlayerRecord p) { return s_State.GetOrCreateValue(p); }

	// The terms and prices the client shows (GachaScenePanel, GachaSceneTab, MsgBoxVipStore), kept
	// here as the server's own numbers.
	public const int SeasonSec = 604800, FreeGachaSec = 259200, FreeFriendGachaSec = 86400, VipTermSec = 2592000;
	public const int GachaCashCost = 30, GachaFPCost = 200;

	public static void Add(GameServer server)
	{
		server.Answer<CS_Gacha_Page>(MSG_COMMAND.CS_GACHA_PAGE, (s, m) => { if (s.Player != null) GachaPage(s); });
		server.Answer<CS_Gacha>(MSG_COMMAND.CS_GACHA, (s, m) => { if (s.Player != null) Gacha(s, m); });
		server.Answer<CS_BuyGold>(MSG_COMMAND.CS_BUY_GOLD, (s, m) => { if (s.Player != null) BuyGold(s, m); });
		server.Answer<CS_ShopST>(MSG_COMMAND.CS_SHOP_ST, (s, m) =>
		{
			SC_ShopST reply = new SC_ShopST();
			reply.result = Buy(s, p => p.Stamina = p.MaxStamina);
			s.Send(MSG_COMMAND.SC_SHOP_ST, reply);
		});
		server.Answer<CS_ShopLP>(MSG_COMMAND.CS_SHOP_LP, (s, m) =>
		{
			SC_ShopLP reply = new SC_ShopLP();
			reply.result = Buy(s, p => p.Spirit = p.MaxSpirit);
			s.Send(MSG_COMMAND.SC_SHOP_LP, reply);
		});
		server.Answer<CS_ShopExtendInven>(MSG_COMMAND.CS_EXTEND_INVEN, (s, m) =>
		{
			SC_ShopExtendInven reply = new SC_ShopExtendInven();
			reply.result = Buy(s, p => p.MaxInven += 3);
			reply.limit = s.Player.MaxInven;
			s.Send(MSG_COMMAND.SC_EXTEND_INVEN, reply);
		});
		server.Answer<CS_ShopExtendFriend>(MSG_COMMAND.CS_EXTEND_FRIEND, (s, m) =>
		{
			SC_ShopExtendFriend reply = new SC_ShopExtendFriend();
			reply.result = Buy(s, p => p.MaxFriend += 5);
			reply.limit = s.Player.MaxFriend;
			s.Send(MSG_COMMAND.SC_EXTEND_FRIEND, reply);
		});
		server.Answer<CS_VipStoreBuyable>(MSG_COMMAND.CS_VIP_STORE_BUYABLE, (s, m) => { if (s.Player != null) VipBuyable(s); });
		server.Answer<CS_BuyVipStore>(MSG_COMMAND.CS_BUY_VIP_STORE, (s, m) => { if (s.Player != null) BuyVip(s, m); });
		server.Answer<CS_UseGiftBox>(MSG_COMMAND.CS_USE_GIFTBOX, (s, m) => { if (s.Player != null) UseGiftBox(s); });
		// A real-money purchase: the server opens (type 0) or drops (type 1) a transaction; the store
		// itself is the billing stand-in, and nothing is granted here.
		server.Answer<CS_PurchaseTransaction>(MSG_COMMAND.CS_PURCHASE_TRANSACTION, (s, m) =>
		{
			SC_PurchaseTransaction reply = new SC_PurchaseTransaction();
			reply.type = m.type;
			reply.transaction_id = m.type == 0 ? PlayerRecord.Fixed("T" + s.Id + "-" + DateTime.Now.Ticks, 30) : m.transaction_id;
			s.Send(MSG_COMMAND.SC_PURCHASE_TRANSACTION, reply);
		});
		server.Answer<CS_DefaultPackage>(MSG_COMMAND.CS_DEFAULT_PACKAGE, (s, m) =>
		{
			ShopState st = s.Player == null ? new ShopState() : State(s.Player);
			SC_DefaultPackage reply = new SC_DefaultPackage();
			reply.package = (int[])st.Packages.Clone();
			reply.remain_time = new int[4];
			for (int i = 0; i < 4; i++) reply.remain_time[i] = st.Packages[i] == 0 ? 0 : st.PackageSec;
			reply.package_remain_buy_cnt = (int[])st.PackageRemainBuy.Clone();
			s.Send(MSG_COMMAND.SC_DEFAULT_PACKAGE, reply);
		});
		server.Answer<CS_MatchPackage>(MSG_COMMAND.CS_MATCH_PACKAGE, (s, m) =>
		{
			SC_MatchPackage reply = new SC_MatchPackage();
			reply.package = s.Player == null ? 0 : State(s.Player).MatchPackage;
			s.Send(MSG_COMMAND.SC_MATCH_PACKAGE, reply);
		});
		server.Answer<CS_ShopMatch_List>(MSG_COMMAND.CS_SHOP_MATCH_LIST, (s, m) =>
		{
			List<BasicMatchMakret> list = s.Player == null ? new List<BasicMatchMakret>() : State(s.Player).MatchPacks;
			SC_ShopMatch_List reply = new SC_ShopMatch_List();
			reply.count = list.Count;
			s.Send(MSG_COMMAND.SC_SHOP_MATCH_LIST, reply, GameServer.Join(list));
		});
		server.Answer<CS_ShopMatch>(MSG_COMMAND.CS_SHOP_MATCH, (s, m) => { if (s.Player != null) BuyMatch(s, m); });
	}

	/// <summary>The price list at login (SC_CashList): the packages on sale (as SC_DefaultPackage sends them),
	/// then this stand-in's price rows.</summary>
	public static void SendCashList(Session s)
	{
		ShopState st = s.Player == null ? new ShopState() : State(s.Player);
		SC_CashList list = new SC_CashList();
		list.package = (int[])st.Packages.Clone();
		list.remain_time = new int[4];
		for (int i = 0; i < 4; i++) list.remain_time[i] = st.Packages[i] == 0 ? 0 : st.PackageSec;
		list.package_remain_buy_cnt = (int[])st.PackageRemainBuy.Clone();
		list.count = st.Prices.Count;
		s.Send(MSG_COMMAND.SC_CASH_LIST, list, GameServer.Join(st.Prices));
	}

	static void SendMoney(Session s)
	{
		SC_UpdateMoney money = new SC_UpdateMoney();
		money.gold = s.Player.Gold;
		money.stone = s.Player.Stone;
		s.Send(MSG_COMMAND.SC_UPDATE_MONEY, money);
	}

	static void GachaPage(Session s)
	{
		ShopState st = State(s.Player);
		SC_Gacha_Page page = new SC_Gacha_Page();
		page.index = st.GachaEventIndex;
		page.remain_second = SeasonSec;
		page.premium_free_remain_second = Remain(st.FreeGachaAt);
		page.buddypoint_free_remain_second = Remain(st.FreeFriendGachaAt);
		s.Send(MSG_COMMAND.SC_GACHA_PAGE, page);
	}

	static int Remain(DateTime at)
	{
		return Math.Max(0, (int)Math.Ceiling((at - DateTime.Now).TotalSeconds));
	}

	/// <summary>A draw: the kind the client asked for is paid from the record (a free draw starts its
	/// cool time), then the cards come from the pool in turn. Code 2: short of crystals, 3: of friend
	/// points, 1: a free draw before its time or without a ticket.</summary>
	static void Gacha(Session s, CS_Gacha m)
	{
		PlayerRecord p = s.Player;
		ShopState st = State(p);
		int count = Math.Max(1, Math.Min(m.count, 11));
		int fail = 0;
		switch ((CS_Gacha.Type)m.type)
		{
			case CS_Gacha.Type.FREE:
				if (count != 1 || st.FreeGachaAt > DateTime.Now) fail = 1;
				else st.FreeGachaAt = DateTime.Now.AddSeconds(FreeGachaSec);
				break;
			case CS_Gacha.Type.FREEFP:
				if (count != 1 || st.FreeFriendGachaAt > DateTime.Now) fail = 1;
				else st.FreeFriendGachaAt = DateTime.Now.AddSeconds(FreeFriendGachaSec);
				break;
			case CS_Gacha.Type.TICKET:
				if (st.GachaTicket < count) fail = 1;
				else st.GachaTicket -= count;
				break;
			case CS_Gacha.Type.FP:
				if (p.BuddyPoint < GachaFPCost * count) fail = 3;
				else p.BuddyPoint -= GachaFPCost * count;
				break;
			default:
				if (p.Stone < GachaCashCost * count) fail = 2;
				else p.Stone -= GachaCashCost * count;
				break;
		}
		if (fail != 0)
		{
			SC_GachaFail no = new SC_GachaFail();
			no.result = fail;
			s.Send(MSG_COMMAND.SC_GACHA_FAIL, no);
			return;
		}

		SendMoney(s);
		SC_UpdateBuddyPoint fp = new SC_UpdateBuddyPoint();
		fp.buddy_point = p.BuddyPoint;
		s.Send(MSG_COMMAND.SC_UPDATE_BUDDY_POINT, fp);
		SC_UpdateGachaTicket ticket = new SC_UpdateGachaTicket();
		ticket.ticket = st.GachaTicket;
		s.Send(MSG_COMMAND.SC_UPDATE_GACHA_TICKET, ticket);
		SC_Gacha_Cooltime_Update cool = new SC_Gacha_Cooltime_Update();
		cool.premium_free_remain_second = Remain(st.FreeGachaAt);
		cool.buddypoint_free_remain_second = Remain(st.FreeFriendGachaAt);
		s.Send(MSG_COMMAND.SC_GACHA_COOLTIME_UPDATE, cool);

		// gacha_type 0: rare, 2: friend (1 is the manager skill's draw, GachaBySkill).
		bool friend = m.type == (int)CS_Gacha.Type.FP || m.type == (int)CS_Gacha.Type.FREEFP;
		SendDraw(s, count, (byte)(friend ? 2 : 0));
	}

	/// <summary>Cards from the player's pool join the record and the client's inventory (SC_Card ADD),
	/// then the draw itself (SC_Gacha of the given type).</summary>
	public static void SendDraw(Session s, int count, byte gachaType)
	{
		PlayerRecord p = s.Player;
		ShopState st = State(p);
		SC_Gacha reply = new SC_Gacha();
		reply.gacha_type = gachaType;
		reply.count = count;
		reply.info = new BasicGacha[11];
		for (int i = 0; i < count; i++)
		{
			int id = st.GachaPool[st.NextDraw++ % st.GachaPool.Count];
			bool isNew = !p.Cards.Exists(c => c.iId == id);
			BasicCard card = p.AddCard(id);
			reply.info[i].card_id = id;
			reply.info[i].card_sid = card.iHandle;
			reply.info[i].isnewcard = (byte)(isNew ? 1 : 0);
			SC_Card add = new SC_Card();
			add.type = (int)CARD_TYPE.ADD;
			add.card = card;
			s.Send(MSG_COMMAND.SC_CARD, add);
		}
		s.Send(MSG_COMMAND.SC_GACHA, reply);
	}

	/// <summary>Gold for crystals: the Golds row's id buys id * 1000 gold for id * 10 crystals.</summary>
	static void BuyGold(Session s, CS_BuyGold m)
	{
		SC_BuyGold reply = new SC_BuyGold();
		reply.id = m.id;
		int price = m.id * 10;
		if (m.id <= 0 || s.Player.Stone < price) reply.result = 2;
		else
		{
			s.Player.Stone -= price;
			s.Player.Gold += m.id * 1000;
			SendMoney(s);
		}
		s.Send(MSG_COMMAND.SC_BUY_GOLD, reply);
	}

	/// <summary>A match pack from the list: its price in crystals (price_type 2) or gold (1), one fewer
	/// left; result 6 when none is left (or no such pack), 4 when short of the price.</summary>
	static void BuyMatch(Session s, CS_ShopMatch m)
	{
		PlayerRecord p = s.Player;
		List<BasicMatchMakret> list = State(p).MatchPacks;
		int i = list.FindIndex(x => x.index == m.index);
		SC_ShopMatch reply = new SC_ShopMatch();
		if (i < 0 || list[i].remain_count == 0) reply.result = 6;
		else if ((list[i].price_type == 2 ? p.Stone : p.Gold) < list[i].price) reply.result = 4;
		else
		{
			BasicMatchMakret pack = list[i];
			if (pack.price_type == 2) p.Stone -= pack.price; else p.Gold -= pack.price;
			pack.remain_count--;
			list[i] = pack;
			SendMoney(s);
		}
		s.Send(MSG_COMMAND.SC_SHOP_MATCH, reply);
	}

	/// <summary>A purchase for ShopPrice crystals: 0 and the grant, or 2 (short of crystals).</summary>
	static int Buy(Session s, Action<PlayerRecord> grant)
	{
		int price = State(s.Player).ShopPrice;
		if (s.Player.Stone < price) return 2;
		s.Player.Stone -= price;
		grant(s.Player);
		SendMoney(s);
		SC_UpdateSTSP stsp = new SC_UpdateSTSP();
		stsp.stamina = s.Player.Stamina;
		stsp.max_stamina = s.Player.MaxStamina;
		stsp.spirit = s.Player.Spirit;
		stsp.max_spirit = s.Player.MaxSpirit;
		s.Send(MSG_COMMAND.SC_UPDATE_STSP, stsp);
		return 0;
	}

	static void VipBuyable(Session s)
	{
		ShopState st = State(s.Player);
		List<VipStoreBuyable> list = new List<VipStoreBuyable>();
		foreach (KeyValuePair<int, int> kv in st.VipRemain)
			list.Add(new VipStoreBuyable { category_id = kv.Key, remain_buyable_count = kv.Value });
		SC_UpdateGachaSavedPoint point = new SC_UpdateGachaSavedPoint();   // the store's currency
		point.point = st.SavedPoint;
		s.Send(MSG_COMMAND.SC_UPDATE_GACHA_SAVED_POINT, point);
		SC_VipStoreBuyable reply = new SC_VipStoreBuyable();
		reply.remain_reset_time = VipTermSec;
		reply.count = list.Count;
		s.Send(MSG_COMMAND.SC_VIP_STORE_BUYABLE, reply, GameServer.Join(list));
	}

	/// <summary>A VIP store purchase: error 4 when short of the store's currency, 1 when sold out.</summary>
	static void BuyVip(Session s, CS_BuyVipStore m)
	{
		ShopState st = State(s.Player);
		SC_BuyVipStore reply = new SC_BuyVipStore();
		reply.vip_category_id = m.vip_category_id;
		int remain;
		st.VipRemain.TryGetValue(m.vip_category_id, out remain);
		if (remain <= 0) reply.error_code = 1;
		else if (st.SavedPoint < st.VipCost) reply.error_code = 4;
		else
		{
			st.SavedPoint -= st.VipCost;
			st.VipRemain[m.vip_category_id] = --remain;
			reply.remain_buyable_count = remain;
			// The chosen reward, from the tables the client loaded (Vipstores, Selects): a card (type 0) joins
			// the record and the client's inventory, a stone is type 1.
			Vipstore store = DBManager.Instance.GetVipStore(m.vip_category_id);
			Select chosen = store == null ? null : DBManager.Instance.GetSelectItems(store.Vip_id)?.Find(x => x.Key == m.selection_id);
			if (chosen != null)
			{
				reply.selection_goods_id = chosen.Sl_goods_id;
				reply.selection_type = (byte)(chosen.Sl_category_type == eSlCategoryType.item ? 1 : 0);
				if (chosen.Sl_category_type == eSlCategoryType.character)
				{
					SC_Card add = new SC_Card();
					add.type = (int)CARD_TYPE.ADD;
					add.card = s.Player.AddCard(chosen.Sl_goods_id);
					s.Send(MSG_COMMAND.SC_CARD, add);
				}
			}
			SC_UpdateGachaSavedPoint point = new SC_UpdateGachaSavedPoint();
			point.point = st.SavedPoint;
			s.Send(MSG_COMMAND.SC_UPDATE_GACHA_SAVED_POINT, point);
		}
		reply.remain_buyable_count = remain;
		s.Send(MSG_COMMAND.SC_BUY_VIP_STORE, reply);
	}

	/// <summary>Opens a gift box: 1000 gold while boxes remain (result 0), else result 1.</summary>
	static void UseGiftBox(Session s)
	{
		ShopState st = State(s.Player);
		SC_UseGiftBox reply = new SC_UseGiftBox();
		if (st.GiftBoxRemain <= 0) reply.result = 1;
		else
		{
			st.GiftBoxRemain--;
			reply.type = (int)eRewardType.GOLD;
			reply.value = 1000;
			s.Player.Gold += 1000;
			SendMoney(s);
		}
		s.Send(MSG_COMMAND.SC_USE_GIFTBOX, reply);
		ProgressionAnswers.SendGiftBox(s);
	}
}
