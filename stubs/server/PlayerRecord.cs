// Part of the game server's stand-in: the small in-memory record of one player (money, stamina,
// cards, items, teams, flags) that the answers are built from. Nothing is stored on disk.
using System.Collections.Generic;

public class PlayerRecord
{
	public string AccountId;
	public string NickName = string.Empty;
	public int UserHandle;
	public bool Banned;

	public long Gold;
	public long Stone;
	public long GP;
	public long BuddyPoint;
	public ushort Level = 1;
	public int Stamina = 10, MaxStamina = 10;
	public int Spirit = 10, MaxSpirit = 10;
	public ushort MaxInven = 100, MaxFriend = 20, Cost = 50;
	/// <summary>Seconds until the client adds the next stamina / spirit point itself (sent in milliseconds,
	/// as the client reads them: PlayerAsset.cs:89, 121).</summary>
	public int RefillSeconds = 300;

	public readonly List<BasicCard> Cards = new List<BasicCard>();
	public readonly List<BasicItem> Items = new List<BasicItem>();
	public readonly Team[] Teams = new Team[5];
	public sbyte MainTeam;
	public ushort Tutorial;      // the saved tutorial step (10000: finished)
	public byte DefaultCard;     // the starter chosen in the tutorial
	public string Notice = string.Empty, News = string.Empty;   // the rolling notices (SC_Display)
	public int DailyLogin;                // the day reached on the daily login calendar (one-based; a login on a new date goes on a day)
	public System.DateTime LastLoginDate;
	public readonly Dictionary<string, string> Flags = new Dictionary<string, string>();
	/// <summary>The normal matches the player has reached (id, status) and the league's results: the
	/// player's, then its three rival teams' (points*1000 + wins*100 + draws*10 + losses).</summary>
	public readonly List<BasicMatch> Matches = new List<BasicMatch>();
	public readonly int[] League = new int[4];

	long m_NextHandle = 1;

	public PlayerRecord(string accountId, int userHandle)
	{
		AccountId = accountId;
		UserHandle = userHandle;
		for (int i = 0; i < Teams.Length; i++)
		{
			Teams[i].iTeamId = (sbyte)i;
			Teams[i].iCardHandle = new long[10];
			Teams[i].iAceIndex = -1;
		}
	}

	/// <summary>Gives the player a card of the given id (a new handle) and returns it.</summary>
	public BasicCard AddCard(int cardId, ushort level = 1)
	{
		BasicCard card = new BasicCard();
		card.iHandle = m_NextHandle++;
		card.iId = cardId;
		card.iLv = level;
		card.iSkillLv = 1;   // a new card's: no limit break (the client reads iSkillLv - 1 as the count, InvenCard.cs:74)
		card.iPassiveLv = new byte[4];
		card.iItemHandle = new long[5];
		Cards.Add(card);
		return card;
	}

	/// <summary>Gives the player an item of the given id (a new handle) and returns it.</summary>
	public BasicItem AddItem(int itemId, byte level = 1)
	{
		BasicItem item = new BasicItem();
		item.sid = m_NextHandle++;
		item.id = itemId;
		item.level = level;
		item.option_id = new int[5];
		item.option_value = new int[5];
		Items.Add(item);
		return item;
	}

	public Account ToAccount()
	{
		Account a = new Account();
		a.strAccountId = Fixed(AccountId, 20);
		a.strNickName = Fixed(NickName, 40);
		a.iUserHandle = UserHandle;
		a.iMaxStamina = MaxStamina;
		a.iMaxSpirit = MaxSpirit;
		a.iStamina = Stamina;
		a.iSpirit = Spirit;
		a.iStone = Stone;
		a.iGold = Gold;
		a.iHomeLv = Level;
		a.iMaxInven = MaxInven;
		a.iCost = Cost;
		a.iMaxFriend = MaxFriend;
		a.iGP = GP;
		a.iBuddyPoint = BuddyPoint;
		a.stamimna_remain_next_refill_time = a.spirit_remain_next_refill_time = a.globe_remain_next_refill_time = RefillSeconds * 1000;
		a.iTutorial = Tutorial;
		a.iDefaultCard = DefaultCard;
		a.iLeague_Result_My = League[0];
		a.iLeague_Result_T1 = League[1];
		a.iLeague_Result_T2 = League[2];
		a.iLeague_Result_T3 = League[3];
		a.etc = new byte[4];
		return a;
	}

	/// <summary>A string in a fixed, NUL-padded byte field, encoded as the client's Util.GetBytes does.</summary>
	public static byte[] Fixed(string text, int size)
	{
		byte[] field = new byte[size];
		byte[] bytes = Util.GetBytes(text ?? string.Empty);
		System.Buffer.BlockCopy(bytes, 0, field, 0, System.Math.Min(bytes.Length, size));
		return field;
	}
}
