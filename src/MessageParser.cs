/*
 * Defines fixed-layout message records for a binary protocol and moves them to and from streams.
 * Each record with a static Parse reads its fields from a BinaryReader in declaration order and
 * returns a boxed object that the caller casts. Each record with a WriteArray hands its fields to
 * CNetConverter.WriteFields in the same order. Every CS_ constructor stamps msgBase with its
 * command and with Marshal.SizeOf of the whole class. Nested records such as BasicCard, Team,
 * Manager, BasicItemInfo and BasicMatch are parsed inline by the enclosing Parse, so each read
 * sequence must match the byte layout exactly.
 */
using System.IO;
using System.Runtime.InteropServices;

#pragma warning disable 1591

/// <summary>
/// Pack = 1 removes padding, so the marshalled size is the plain sum of field widths:
/// 8+4+2+4+4+2+1+1+4×2+2+1+4+5×8 = 81 bytes, exactly what Parse consumes.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack = 1)]
public struct BasicCard
{
	public long iHandle;
	public int iId;
	public ushort iLv;
	public int iExp;
	public int iMaxExp;
	public ushort iSkillLv;
	public byte iSpecialEnchantLv;
	public byte iOverdriveLv;
	public ushort iPOWplusCnt;
	public ushort iTECplusCnt;
	public ushort iPHYplusCnt;
	public ushort iSPDplusCnt;
	public ushort iClover;
	public byte iFavorite;
	/// <summary>
	/// SizeConst fixes the marshalled length at 4 bytes; Parse reads exactly that many, so the two
	/// must change together.
	/// </summary>
	[MarshalAs (UnmanagedType.ByValArray, SizeConst = 4)] public byte[] iPassiveLv;
	[MarshalAs (UnmanagedType.ByValArray, SizeConst = 5)] public long[] iItemHandle;

	public override string ToString()
	{
		// Summarises only the handle, id and level; the other fields are left out of the text.
		return string.Format ("[BasicCard : Hanlde={0}, ID={1}, Lv={2}]", iHandle, iId, iLv);
	}

	/// <summary>
	/// BinaryReader always reads little-endian, so multi-byte fields arrive low byte first. The
	/// result is boxed because the return type is object, which is why BasicCardEx, SC_Card and
	/// SC_Evolution unbox it with a cast.
	/// </summary>
	public static object Parse(BinaryReader br)
	{
		BasicCard card = new BasicCard();
		// The handle is the first 8 bytes of the record; every later read depends on starting
		// here.
		card.iHandle = br.ReadInt64();
		card.iId = br.ReadInt32();
		card.iLv = br.ReadUInt16();
		card.iExp = br.ReadInt32();
		card.iMaxExp = br.ReadInt32();
		card.iSkillLv = br.ReadUInt16();
		card.iSpecialEnchantLv = br.ReadByte();
		card.iOverdriveLv = br.ReadByte();
		card.iPOWplusCnt = br.ReadUInt16();
		card.iTECplusCnt = br.ReadUInt16();
		card.iPHYplusCnt = br.ReadUInt16();
		card.iSPDplusCnt = br.ReadUInt16();
		card.iClover = br.ReadUInt16();
		card.iFavorite = br.ReadByte();
		// ReadBytes returns a shorter array if the stream ends early instead of throwing, unlike
		// the ReadInt64 calls below, which throw EndOfStreamException.
		card.iPassiveLv = br.ReadBytes(4);
		// A default struct leaves the array null, so it is allocated here at the length given by
		// SizeConst before it is filled.
		card.iItemHandle = new long[5];
		for(int i=0; i<card.iItemHandle.Length; ++i)
		{
			card.iItemHandle[i] = br.ReadInt64();
		}

		return card;
	}
}

/// <summary>
/// Parse consumes the 81-byte BasicCard, one iLove byte, then five BasicItemInfo records, whose
/// size is whatever BasicItemInfo.Parse reads.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack = 1)]
public struct BasicCardEx
{
	public BasicCard basic_card;
	public byte iLove;
	[MarshalAs (UnmanagedType.ByValArray, SizeConst = 5)] public BasicItemInfo[] iItemInfo;

	public static object Parse(BinaryReader br)
	{
		BasicCardEx card = new BasicCardEx ();
		// Must come first, because the embedded card precedes iLove in the stream.
		card.basic_card = (BasicCard)BasicCard.Parse (br);
		card.iLove = br.ReadByte ();
		// Allocated at five entries to match SizeConst; each entry is filled by its own Parse call
		// in stream order.
		card.iItemInfo = new BasicItemInfo[5];
		for (int i = 0; i < card.iItemInfo.Length; ++i) {
			card.iItemInfo [i] = (BasicItemInfo)BasicItemInfo.Parse (br);
		}
		
		return card;
	}
}

/// <summary>
/// After the header, the payload is 8+4+4 = 16 bytes.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class SC_AllTeamData{
	public MsgBase		msgBase;
	public long 		support_card_sid;
	public int 			main_team_index;
	public int 			TeamCount;

	public SC_AllTeamData()
	{
	}

	public static object Parse(BinaryReader br)
	{
		SC_AllTeamData obj = new SC_AllTeamData();
		obj.msgBase = (MsgBase)MsgBase.Parse(br);
		obj.support_card_sid = br.ReadInt64 ();
		obj.main_team_index = br.ReadInt32 ();
		// Parse stops after the count, and any bytes after it stay unread in br.
		obj.TeamCount = br.ReadInt32 ();
		return obj;
	}
}

/// <summary>
/// Marshals to 82 bytes: a 1-byte id, ten 8-byte handles and a 1-byte ace index. The sbyte fields
/// are signed, so a byte of 0xFF reads as -1.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack = 1)]
public struct Team
{
	public sbyte			iTeamId;
	[MarshalAs (UnmanagedType.ByValArray, SizeConst = 10)] public long[] iCardHandle;
	public sbyte			iAceIndex;

	public static object Parse(BinaryReader br)
	{
		Team team = new Team ();
		team.iTeamId = br.ReadSByte ();
		team.iCardHandle = new long[10];
		for(int i=0; i<team.iCardHandle.Length; ++i)
		{
			team.iCardHandle[i] = br.ReadInt64();
		}

		// The ace index comes after all ten handles, so it sits at offset 81 of the record.
		team.iAceIndex = br.ReadSByte ();
		return team;
	}
	
	/// <summary>
	/// Writes no header because Team is only a nested field; CS_UpdateTeam passes it to WriteFields
	/// as a single argument.
	/// </summary>
	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, iTeamId, 
		                          iCardHandle,
		                          iAceIndex);

	}
}

[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class SC_Flag
{
	public MsgBase	msgBase;
	[MarshalAs (UnmanagedType.ByValArray, SizeConst = 20)] public byte[] szFlagId;
	/// <summary>
	/// Without MarshalAs I1, a bool marshals as 4 bytes, which would make Marshal.SizeOf disagree
	/// with the single ReadByte in Parse.
	/// </summary>
	[MarshalAs (UnmanagedType.I1)] public bool isRemove;
	public int ValueSize;


	public SC_Flag()
	{
	}

	public static object Parse(BinaryReader br)
	{
		SC_Flag obj = new SC_Flag ();
		obj.msgBase = (MsgBase)MsgBase.Parse (br);
		obj.szFlagId = br.ReadBytes (20);
		// Any nonzero byte counts as true, so both 1 and 2 give isRemove = true.
		obj.isRemove = br.ReadByte () == 0 ? false : true;
		// Reading stops after the size field, and any bytes that follow stay in br.
		obj.ValueSize = br.ReadInt32 ();

		return obj;
	}
}

[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class CS_Box
{
	public MsgBase msgBase;
	public int box_id;

	/// <summary>
	/// Only the header needs setting here; box_id starts at 0 until the caller assigns it before
	/// WriteArray.
	/// </summary>
	public CS_Box ()
	{
		msgBase.msg = MSG_COMMAND.CS_BOX;
		// Marshal.SizeOf on the class gives its packed unmanaged size, header plus the 4-byte
		// box_id, so size counts the whole message and not just the payload.
		msgBase.size = Marshal.SizeOf (typeof (CS_Box));
	}

	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields (bw, msgBase, 
		                          box_id);
		                          
	}
}

/// <summary>
/// After the header: two ints, two bytes and four ushorts, 4+4+1+1+4×2 = 18 bytes.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class SC_Box
{
	public MsgBase msgBase;
	public int box_id;
	public int created_card_id;
	public byte gacha_type;
	public byte isnewcard;
	public ushort iPOWplusCnt;
    public ushort iTECplusCnt;
    public ushort iPHYplusCnt;
    public ushort iSPDplusCnt;
	

	public static object Parse(BinaryReader br)
	{
		SC_Box obj = new SC_Box ();
		obj.msgBase = (MsgBase) MsgBase.Parse (br);
		obj.box_id = br.ReadInt32 ();
		obj.created_card_id = br.ReadInt32 ();
		obj.gacha_type = br.ReadByte ();
		obj.isnewcard = br.ReadByte ();
		obj.iPOWplusCnt = br.ReadUInt16 ();
        obj.iTECplusCnt = br.ReadUInt16 ();
        obj.iPHYplusCnt = br.ReadUInt16 ();
        obj.iSPDplusCnt = br.ReadUInt16 ();

		return obj;
	}
}

[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class SC_Card
{
	public MsgBase	msgBase;
	public int 		type;
	public BasicCard card;

	/// <summary>
	/// Reads the header, a 4-byte type, then the 81-byte card through BasicCard.Parse.
	/// </summary>
	public static object Parse(BinaryReader br)
	{
		SC_Card obj = new SC_Card ();
		obj.msgBase = (MsgBase)MsgBase.Parse (br);
		obj.type = br.ReadInt32 ();
		obj.card = (BasicCard)BasicCard.Parse (br);
		return obj;
	}
}

[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class CS_UpdateTeam
{
	/// <summary>
	/// Field order here sets both the marshalled size and the WriteArray order; the Team
	/// contributes 82 bytes.
	/// </summary>
	public MsgBase msgBase;
	public Team updated_team;
	public byte isMainTeam;
	public int ability;
	public long support_card_sid;

	public CS_UpdateTeam ()
	{
		msgBase.msg = MSG_COMMAND.CS_UPDATE_TEAM;
		// The size includes the nested Team at its packed 82 bytes, because Team also uses Pack =
		// 1.
		msgBase.size = Marshal.SizeOf (typeof(CS_UpdateTeam));
	}

	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields (bw, msgBase, 
		                           updated_team,
		                           isMainTeam,
		                           ability,
		                           support_card_sid);
	}
}

[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class SC_AllNormalMatch
{
	public MsgBase msgBase;
	public int match_count;

	public SC_AllNormalMatch ()
	{
	}

	/// <summary>
	/// Reading stops after the count, and any further bytes are left in br.
	/// </summary>
	public static object Parse(BinaryReader br)
	{
		SC_AllNormalMatch obj = new SC_AllNormalMatch ();
		obj.msgBase = (MsgBase)MsgBase.Parse (br);
		obj.match_count = br.ReadInt32 ();

		return obj;
	}
}

[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class SC_UpdateMatch
{
	public MsgBase msgBase;
	public BasicMatch updateMatch;

	public SC_UpdateMatch ()
	{
	}

	public static object Parse(BinaryReader br)
	{
		SC_UpdateMatch obj = new SC_UpdateMatch ();
		obj.msgBase = (MsgBase) MsgBase.Parse (br);
		// BasicMatch.Parse decides how many bytes the match takes, and the reader ends up just
		// past them.
		obj.updateMatch = (BasicMatch) BasicMatch.Parse (br);
		return obj;
	}
}

/// <summary>
/// In this message isMainTeam precedes the team, the opposite of CS_UpdateTeam, and Parse follows
/// this order.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class SC_UpdateTeam
{
	public MsgBase msgBase;
	public byte isMainTeam;
	public Team updated_team;

	public SC_UpdateTeam ()
	{
	}

	public static object Parse(BinaryReader br)
	{
		SC_UpdateTeam obj = new SC_UpdateTeam ();
		obj.msgBase = (MsgBase)MsgBase.Parse (br);
		obj.isMainTeam = br.ReadByte ();
		obj.updated_team = (Team)Team.Parse (br);
		return obj;
	}
}

/// <summary>
/// Both written and parsed; the payload after the header is 4+1+1+4+4+1+1+1+1 = 18 bytes.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class CS_MatchComplete
{
	public MsgBase msgBase;
	public int match_id;
	public byte point;
	public byte lose_point;
	public uint score;
	public uint first_score;
	public byte team_id;
	public byte ismvp;
	public byte isletha_finish;
	public byte isspeedgame;

	public CS_MatchComplete ()
	{
		// The command and size are stamped on every construction, including the one inside Parse
		// below.
		msgBase.msg = MSG_COMMAND.CS_MATCH_COMPLETE;
		msgBase.size = Marshal.SizeOf (typeof(CS_MatchComplete));
	}

	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields (bw, msgBase, 
			match_id,
			point,
			lose_point,
			score,
			first_score,
			team_id,
			ismvp,
			isletha_finish,
			isspeedgame
		);
	}

	/// <summary>
	/// Reads the same fields in the same order that WriteArray writes them, so a written message
	/// parses back field for field.
	/// </summary>
	public static object Parse(BinaryReader br)
	{
		// The constructor stamps msgBase, but the next line replaces it with the header read from
		// the stream, so the parsed msg and size are what was received.
		CS_MatchComplete obj = new CS_MatchComplete ();
		obj.msgBase = (MsgBase)MsgBase.Parse (br);
		obj.match_id = br.ReadInt32 ();
		obj.point = br.ReadByte ();
		obj.lose_point = br.ReadByte ();
		obj.score = br.ReadUInt32 ();
		obj.first_score = br.ReadUInt32 ();
		obj.team_id = br.ReadByte ();
		obj.ismvp = br.ReadByte ();
		obj.isletha_finish = br.ReadByte ();
		obj.isspeedgame = br.ReadByte();
		return obj;
	}
}

/// <summary>
/// After the header, the payload is 126 bytes: 22 of scalars, four 5-byte arrays, 20 bytes of card
/// ids, get_card_lv, 16 bytes of league results, 40 bytes of card_exp and maxscore.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class SC_MatchComplete
{
	public MsgBase msgBase;
	public int match_id;
	public byte point;
	public byte lose_point;
	public uint score;
	public ushort get_exp;
	public ushort get_gold;
	public uint get_cash;
	public uint get_boss_mileage;
	[MarshalAs (UnmanagedType.ByValArray, SizeConst = 5)] public byte[] reward_type;
	[MarshalAs (UnmanagedType.ByValArray, SizeConst = 5)] public byte[] reward_gettype;
	[MarshalAs (UnmanagedType.ByValArray, SizeConst = 5)] public int[] get_card_id;
	[MarshalAs (UnmanagedType.ByValArray, SizeConst = 5)] public byte[] get_card_clover;
	public int get_card_lv;
	[MarshalAs (UnmanagedType.ByValArray, SizeConst = 5)] public byte[] isnewcard;
	public int league_result_my;
	public int league_result_t1;
	public int league_result_t2;
	public int league_result_t3;
	[MarshalAs (UnmanagedType.ByValArray, SizeConst = 10)] public int[] card_exp;
	public uint maxscore;

	public SC_MatchComplete ()
	{
	}

	public static object Parse(BinaryReader br)
	{
		SC_MatchComplete obj = new SC_MatchComplete ();
		obj.msgBase = (MsgBase)MsgBase.Parse (br);
		obj.match_id = br.ReadInt32 ();
		obj.point = br.ReadByte ();
		obj.lose_point = br.ReadByte ();
		obj.score = br.ReadUInt32 ();
		obj.get_exp = br.ReadUInt16 ();
		obj.get_gold = br.ReadUInt16 ();
		obj.get_cash = br.ReadUInt32 ();
		obj.get_boss_mileage = br.ReadUInt32 ();
		obj.reward_type = br.ReadBytes (5);
		obj.reward_gettype = br.ReadBytes (5);
		// Int arrays are allocated and filled one ReadInt32 at a time, because ReadBytes only
		// produces byte arrays.
		obj.get_card_id = new int[5];
		for(int i=0; i<obj.get_card_id.Length; ++i)
		{
			obj.get_card_id[i] = br.ReadInt32();
		}
		// The clover bytes follow the card ids directly, and get_card_lv is a single int wedged
		// between two arrays, so this order cannot be regrouped by type.
		obj.get_card_clover = br.ReadBytes (5);
		obj.get_card_lv = br.ReadInt32 ();
		obj.isnewcard = br.ReadBytes (5);
		obj.league_result_my = br.ReadInt32 ();
		obj.league_result_t1 = br.ReadInt32 ();
		obj.league_result_t2 = br.ReadInt32 ();
		obj.league_result_t3 = br.ReadInt32 ();
		// Ten ints, 40 bytes, read just before the final maxscore.
		obj.card_exp = new int[10];
		for(int i=0; i<obj.card_exp.Length ; ++i)
		{
			obj.card_exp[i] = br.ReadInt32();
		}
		obj.maxscore = br.ReadUInt32 ();

		return obj;
	}
}

[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class SC_UpdateUserExp
{
	public MsgBase msgBase;
	public int earned_exp;
	public int current_exp;
	public int max_exp;
	public int current_level;

	/// <summary>
	/// Reads the header, then four ints (16 bytes) in the order earned, current, max, level.
	/// </summary>
	public static object Parse(BinaryReader br)
	{
		SC_UpdateUserExp obj = new SC_UpdateUserExp ();
		obj.msgBase = (MsgBase)MsgBase.Parse (br);
		obj.earned_exp = br.ReadInt32 ();
		obj.current_exp = br.ReadInt32 ();
		obj.max_exp = br.ReadInt32 ();
		obj.current_level = br.ReadInt32 ();

		return obj;
	}
}

[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class SC_UserLevelUp
{
	public MsgBase msgBase;
	public int prev_level;
	public int new_level;

	/// <summary>
	/// Reads the header, then two ints: the previous level followed by the new one.
	/// </summary>
	public static object Parse(BinaryReader br)
	{
		SC_UserLevelUp obj = new SC_UserLevelUp ();
		obj.msgBase = (MsgBase)MsgBase.Parse (br);
		obj.prev_level = br.ReadInt32 ();
		obj.new_level = br.ReadInt32 ();

		return obj;
	}
}

/// <summary>
/// The payload after the header is 4+4+1 = 9 bytes; team_id is a single byte, with no padding after
/// it.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class CS_MatchStart
{
	public MsgBase msgBase;
	public int match_id;
	public int friend_sid;
	public byte team_id;

	public CS_MatchStart ()
	{
		msgBase.msg = MSG_COMMAND.CS_MATCH_START;
		msgBase.size = Marshal.SizeOf (typeof(CS_MatchStart));
	}

	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields (bw, msgBase,
			match_id,
			friend_sid,
			team_id
		);
	}
}

/// <summary>
/// After the header: 4 + 5 + 5 + 20 + 4 + 5 + 5 = 48 bytes, with one int between the id array and
/// the last two byte arrays.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class SC_MatchStart
{
	public MsgBase msgBase;
	public int match_id;
	[MarshalAs (UnmanagedType.ByValArray, SizeConst = 5)] public byte[] reward_type;
	[MarshalAs (UnmanagedType.ByValArray, SizeConst = 5)] public byte[] reward_gettype;
	[MarshalAs (UnmanagedType.ByValArray, SizeConst = 5)] public int[] reward_card_id;
	public int reward_card_lv;
	[MarshalAs (UnmanagedType.ByValArray, SizeConst = 5)] public byte[] reward_plus;
	[MarshalAs (UnmanagedType.ByValArray, SizeConst = 5)] public byte[] isnewcard;

	public SC_MatchStart ()
	{
	}

	public static object Parse(BinaryReader br)
	{
		SC_MatchStart obj = new SC_MatchStart ();
		obj.msgBase = (MsgBase)MsgBase.Parse (br);
		obj.match_id = br.ReadInt32 ();
		obj.reward_type = br.ReadBytes (5);
		obj.reward_gettype = br.ReadBytes (5);
		obj.reward_card_id = new int[5];
		for(int i=0; i<obj.reward_card_id.Length; ++i)
		{
			obj.reward_card_id[i] = br.ReadInt32();
		}
		obj.reward_card_lv = br.ReadInt32 ();
		obj.reward_plus = br.ReadBytes (5);
		obj.isnewcard = br.ReadBytes (5);
		
		return obj;
	}
}

/// <summary>
/// The constructor allocates all eight slots, so WriteArray always has eight handles to write.
/// Slots the caller leaves unset stay 0.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class CS_Enchant
{
	public MsgBase msgBase;
	public long enchant_card;
	[MarshalAs (UnmanagedType.ByValArray, SizeConst = 8)] public long[] resource_card;

	public CS_Enchant ()
	{
		msgBase.msg = MSG_COMMAND.CS_ENCHANT;
		msgBase.size = Marshal.SizeOf (typeof(CS_Enchant));
		resource_card = new long[8];
	}

	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields (bw, msgBase,
		                           enchant_card,
		                           resource_card);
	}
}

/// <summary>
/// After the header: 8+4+1+4×2+4 = 25 bytes.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class SC_Enchant
{
	public MsgBase msgBase;
	public long enchanted_card;
	public int new_card;
	public byte isnewcard;
	public ushort iPOWplusCnt;
    public ushort iTECplusCnt;
    public ushort iPHYplusCnt;
    public ushort iSPDplusCnt;
	public int deleted_card_count;

	public static object Parse(BinaryReader br)
	{
		SC_Enchant obj = new SC_Enchant ();
		obj.msgBase = (MsgBase)MsgBase.Parse (br);
		obj.enchanted_card = br.ReadInt64 ();
		obj.new_card = br.ReadInt32 ();
		obj.isnewcard = br.ReadByte ();
		obj.iPOWplusCnt = br.ReadUInt16 ();
		obj.iTECplusCnt = br.ReadUInt16 ();
		obj.iPHYplusCnt = br.ReadUInt16 ();
		obj.iSPDplusCnt = br.ReadUInt16 ();
		obj.deleted_card_count = br.ReadInt32 ();

		return obj;
	}
}

[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class SC_EnchantFail
{
	public MsgBase msgBase;
	public int what_the_fuck;

	/// <summary>
	/// The payload after the header is a single int.
	/// </summary>
	public static object Parse(BinaryReader br)
	{
		SC_EnchantFail obj = new SC_EnchantFail ();
		obj.msgBase = (MsgBase)MsgBase.Parse (br);
		obj.what_the_fuck = br.ReadInt32 ();

		return obj;
	}
}

[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class SC_UpdateCardExp
{
	/// <summary>
	/// After the header: an 8-byte handle and four ints, 24 bytes.
	/// </summary>
	public MsgBase	msgBase;
	public long 	card_handle;
	public int 		earned_exp;
	public int 		current_exp;
	public int 		max_exp;
	public int 		current_level;

	public static object Parse(BinaryReader br)
	{
		SC_UpdateCardExp obj = new SC_UpdateCardExp ();
		obj.msgBase = (MsgBase)MsgBase.Parse (br);
		obj.card_handle = br.ReadInt64 ();
		obj.earned_exp = br.ReadInt32 ();
		obj.current_exp = br.ReadInt32 ();
		obj.max_exp = br.ReadInt32 ();
		obj.current_level = br.ReadInt32 ();
		return obj;
	}
}

/// <summary>
/// After the header: two 8-byte values, 16 bytes.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class SC_UpdateMoney
{
	public MsgBase msgBase;
	public long gold;
	public long stone;

	public static object Parse(BinaryReader br)
	{
		SC_UpdateMoney obj = new SC_UpdateMoney ();
		obj.msgBase = (MsgBase) MsgBase.Parse (br);
		obj.gold = br.ReadInt64 ();
		obj.stone = br.ReadInt64 ();
		return obj;
	}
}

/// <summary>
/// A 12-byte record. Parse declares it without new, which compiles because both fields are assigned
/// before it is returned.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack = 1)]
public struct Manager
{
	public long manager_card_handle;
	public uint remain_cooltime;

	public static object Parse(BinaryReader br)
	{
		Manager obj;
		obj.manager_card_handle = br.ReadInt64 ();
		obj.remain_cooltime = br.ReadUInt32 ();
		return obj;
	}
}

/// <summary>
/// The six handles are allocated in the constructor, so WriteArray always writes 48 bytes after the
/// header.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class CS_UpdateManager
{
	public MsgBase msgBase;
	[MarshalAs (UnmanagedType.ByValArray, SizeConst = 6)] public long[] manager_card;

	public CS_UpdateManager ()
	{
		msgBase.msg = MSG_COMMAND.CS_UPDATE_MANAGER;
		msgBase.size = Marshal.SizeOf (typeof(CS_UpdateManager));
		manager_card = new long[6];
	}

	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields (bw, msgBase,
		                           manager_card);
	}
}

/// <summary>
/// Six Manager records of 12 bytes each, so 72 bytes follow the header.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class SC_UpdateManager
{
	public MsgBase msgBase;
	[MarshalAs (UnmanagedType.ByValArray, SizeConst = 6)] public Manager[] updated_manager;

	public static object Parse(BinaryReader br)
	{
		SC_UpdateManager obj = new SC_UpdateManager ();
		obj.msgBase = (MsgBase) MsgBase.Parse (br);
		obj.updated_manager = new Manager[6];
		for(int i=0; i<obj.updated_manager.Length; ++i)
		{
			obj.updated_manager[i] = (Manager) Manager.Parse (br);
		}

		return obj;
	}
}

/// <summary>
/// The payload is one 8-byte card handle.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class CS_UseSkill
{
	public MsgBase msgBase;
	public long card_handle;

	public CS_UseSkill ()
	{
		msgBase.msg = MSG_COMMAND.CS_USE_SKILL;
		msgBase.size = Marshal.SizeOf (typeof(CS_UseSkill));
	}

	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields (bw, msgBase,
		                           card_handle);
	}
}

/// <summary>
/// After the header: 8+4+4+4 = 20 bytes.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class SC_UseSkill
{
	public MsgBase msgBase;
	public long card_handle;
	public int skill_id;
	public int skill_level;
	public uint remain_cooltime;

	public static object Parse(BinaryReader br)
	{
		SC_UseSkill obj = new SC_UseSkill ();
		obj.msgBase = (MsgBase) MsgBase.Parse (br);
		obj.card_handle = br.ReadInt64 ();
		obj.skill_id = br.ReadInt32 ();
		obj.skill_level = br.ReadInt32 ();
		obj.remain_cooltime = br.ReadUInt32 ();
		return obj;
	}
}

/// <summary>
/// After the header: an 8-byte handle and two ints, 16 bytes.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class SC_UseSkillFail
{
	public MsgBase msgBase;
	public long card_handle;
	public int skill_id;
	public int fail_reason;

	public static object Parse(BinaryReader br)
	{
		SC_UseSkillFail obj = new SC_UseSkillFail ();
		obj.msgBase = (MsgBase) MsgBase.Parse (br);
		obj.card_handle = br.ReadInt64 ();
		obj.skill_id = br.ReadInt32 ();
		obj.fail_reason = br.ReadInt32 ();
		return obj;
	}
}

/// <summary>
/// After the header: six ints, 24 bytes, with the maxima first, then current values, then the two
/// refill times.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class SC_UpdateSTSP
{
	public MsgBase msgBase;
	public int max_stamina;
	public int max_spirit;
	public int stamina;
	public int spirit;
	public int stamimna_remain_next_refill_time;
	public int spirit_remain_next_refill_time;

	public static object Parse(BinaryReader br)
	{
		SC_UpdateSTSP obj = new SC_UpdateSTSP ();
		obj.msgBase = (MsgBase) MsgBase.Parse (br);
		obj.max_stamina = br.ReadInt32 ();
		obj.max_spirit = br.ReadInt32 ();
		obj.stamina = br.ReadInt32 ();
		obj.spirit = br.ReadInt32 ();
		obj.stamimna_remain_next_refill_time = br.ReadInt32 ();
		obj.spirit_remain_next_refill_time = br.ReadInt32 ();
		return obj;
	}
}

/// <summary>
/// After the header: 4+4+4+1+4 = 17 bytes. The single reward_type byte sits between ints, and Pack
/// = 1 keeps reward_value unaligned right after it.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class SC_MissionReward
{
	public MsgBase msgBase;
	public int match_id;
	public int mission_id;
	public int index;
	public byte reward_type;
	public int reward_value;

	public static object Parse(BinaryReader br)
	{
		SC_MissionReward obj = new SC_MissionReward ();
		obj.msgBase = (MsgBase) MsgBase.Parse (br);
		obj.match_id = br.ReadInt32 ();
		obj.mission_id = br.ReadInt32 ();
		obj.index = br.ReadInt32 ();
		obj.reward_type = br.ReadByte ();
		obj.reward_value = br.ReadInt32 ();
		return obj;
	}
}

/// <summary>
/// The constructor allocates twelve handles, so WriteArray writes 96 bytes after the header. Unset
/// slots stay 0.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class CS_SellCard
{
	public MsgBase msgBase;
	[MarshalAs (UnmanagedType.ByValArray, SizeConst = 12)] public long[] sell_card_handle;

	public CS_SellCard ()
	{
		msgBase.msg = MSG_COMMAND.CS_SELL_CARD;
		msgBase.size = Marshal.SizeOf (typeof(CS_SellCard));
		sell_card_handle = new long[12];
	}

	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields (bw, msgBase,
		                          sell_card_handle);
	}
}

/// <summary>
/// After the header: two ints, 8 bytes.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class SC_SellCard
{
	public MsgBase msgBase;
	public int price;
	public int selled_card_count;

	public static object Parse(BinaryReader br)
	{
		SC_SellCard obj = new SC_SellCard ();
		obj.msgBase = (MsgBase) MsgBase.Parse (br);
		obj.price = br.ReadInt32 ();
		obj.selled_card_count = br.ReadInt32 ();
		return obj;
	}
}

/// <summary>
/// The constructor allocates forty material handles, so the payload is 8 + 40×8 = 328 bytes after
/// the header.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class CS_Evolution
{
	public MsgBase msgBase;
	public long original_card_handle;
	[MarshalAs (UnmanagedType.ByValArray, SizeConst = 40)] public long[] material_card_handle;

	public CS_Evolution ()
	{
		msgBase.msg = MSG_COMMAND.CS_EVOLUTION;
		msgBase.size = Marshal.SizeOf (typeof(CS_Evolution));
		material_card_handle = new long[40];
	}

	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields (bw, msgBase,
		                          original_card_handle,
		                          material_card_handle);
	}
}

/// <summary>
/// After the header: 4 + 81 + 81 + 1 + 4 = 171 bytes. The two cards are read back to back, so each
/// BasicCard.Parse must consume exactly 81 bytes.
/// </summary>
[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class SC_Evolution
{
	public MsgBase msgBase;
	public int price;
	public BasicCard original_card;
	public BasicCard replaced_card;
	public byte isnewcard;
	public int removed_card_count;

	public static object Parse(BinaryReader br)
	{
		SC_Evolution obj = new SC_Evolution ();
		obj.msgBase = (MsgBase) MsgBase.Parse (br);
		obj.price = br.ReadInt32 ();
		obj.original_card = (BasicCard) BasicCard.Parse(br);
		obj.replaced_card = (BasicCard) BasicCard.Parse (br);
		obj.isnewcard = br.ReadByte ();
		obj.removed_card_count = br.ReadInt32 ();

		return obj;
	}
}

[StructLayout (LayoutKind.Sequential, Pack = 1)]
public class SC_EvolutionFail
{
	public MsgBase msgBase;
	public int fail_reason;

	/// <summary>
	/// Reads the header, then one int holding the fail reason.
	/// </summary>
	public static object Parse(BinaryReader br)
	{
		SC_EvolutionFail obj = new SC_EvolutionFail ();
		obj.msgBase = (MsgBase) MsgBase.Parse (br);
		obj.fail_reason = br.ReadInt32 ();
		return obj;
	}
}
