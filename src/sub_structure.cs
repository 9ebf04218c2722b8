/*
 * Defines fixed-layout network messages. Request classes set their command id and a Marshal.SizeOf
 * length into msgBase in the constructor, and WriteArray then passes msgBase and the payload
 * fields to CNetConverter.WriteFields in declaration order. Response classes and record structs
 * have a static Parse that reads msgBase through MsgBase.Parse first, then each field with
 * BinaryReader in that same order, and calls nested record parsers inline. Pack = 1 leaves no
 * padding, so declaration order, the computed size and the read or write order must be changed
 * together. Parse returns object, so callers cast the result.
 */
using System.IO;
using System.Runtime.InteropServices;

// Galaxy League 리셋
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_GalaxyLeagueReset
{
	public MsgBase	msgBase;
	/// <summary>
	/// A single byte on the wire, so the payload after the header is exactly 1 byte.
	/// </summary>
	public byte		is_pay;

	public CS_GalaxyLeagueReset()
	{
		msgBase.msg = MSG_COMMAND.CS_GALAXY_LEAGUE_RESET;
		// Marshal.SizeOf measures the packed unmanaged layout of the whole type, so size is
		// MsgBase's size plus 1. Every request constructor here uses this pattern: a new field
		// grows size on its own, but WriteArray must be extended by hand to match.
		msgBase.size = Marshal.SizeOf(typeof(CS_GalaxyLeagueReset));
	}

	public void WriteArray(BinaryWriter bw)
	{
		// The arguments follow declaration order, which is the layout the constructor's size was
		// measured from.
		CNetConverter.WriteFields(bw, msgBase, is_pay);
	}
};

// Galaxy League 리셋 결과
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_GalaxyLeagueReset
{
	public MsgBase	msgBase;
	public uint		remain_reset_time;
	public byte		error_code;

	public static object Parse(BinaryReader br)
	{
		SC_GalaxyLeagueReset r = new SC_GalaxyLeagueReset();
		// The header is read first, and every later read assumes the stream sits right after it.
		// BinaryReader reads little-endian, and ReadUInt32 or ReadByte throws EndOfStreamException
		// if fewer than 5 body bytes remain.
		r.msgBase = (MsgBase)MsgBase.Parse(br);
		r.remain_reset_time = br.ReadUInt32();
		r.error_code = br.ReadByte();
		return r;
	}
};

/// <summary>
/// Inbound only, with no constructor or WriteArray, so all header values come from MsgBase.Parse.
/// The body is two 32-bit ints, 8 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_GalaxyAwayReward
{
	public MsgBase	msgBase;
	public int		away_win_cnt;
	public int		total_gold_reward;

	public static object Parse(BinaryReader br)
	{
		SC_GalaxyAwayReward r = new SC_GalaxyAwayReward();
		r.msgBase = (MsgBase)MsgBase.Parse(br);
		r.away_win_cnt = br.ReadInt32();
		r.total_gold_reward = br.ReadInt32();

		return r;
	}
};

// Galaxy League 리스트 요청
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_GalaxyRank
{
	public MsgBase		msgBase;
	/// <summary>
	/// page is written before type, following declaration order, so the body is 2 bytes.
	/// </summary>
	public byte			page;

	// 0 - ladder
	// 1 - 친구랭킹
	public byte			type;

	public CS_GalaxyRank()
	{
		msgBase.msg = MSG_COMMAND.CS_GALAXY_RANK;
		msgBase.size = Marshal.SizeOf(typeof(CS_GalaxyRank));
	}

	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, msgBase, page, type);
	}
};

// Galaxy League 리스트 요청
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_GalaxyRank
{
	public MsgBase		msgBase;
	/// <summary>
	/// my_rank is a 32-bit int, while each GalaxyRank entry stores its rank in a single byte.
	/// </summary>
	public int			my_rank;
	public byte			current_page;
	public byte			max_page;
	public byte			type;

	/// <summary>
	/// SizeConst 5 must stay equal to the length allocated in Parse, or the declared layout and the
	/// bytes actually read will disagree.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
	public GalaxyRank[]	ranker;
	public int			friend_rank_list;

	/// <summary>
	/// The body after the header is 4 + 1 + 1 + 1 + 5 × 56 + 4 = 291 bytes. Five full ranker
	/// entries are always consumed whatever current_page or max_page say, so the message must carry
	/// all five.
	/// </summary>
	public static object Parse(BinaryReader br)
	{
		SC_GalaxyRank r = new SC_GalaxyRank();
		r.msgBase = (MsgBase)MsgBase.Parse(br);
		r.my_rank = br.ReadInt32();
		r.current_page = br.ReadByte();
		r.max_page = br.ReadByte();
		r.type = br.ReadByte();

		r.ranker = new GalaxyRank[5];
		for(int i = 0; i < r.ranker.Length; ++i)
		{
			// Each GalaxyRank.Parse advances the reader by 56 bytes, so entry i starts 7 + 56 × i
			// bytes into the body.
			r.ranker[i] = (GalaxyRank)GalaxyRank.Parse(br);
		}
		// Read as one 32-bit value after the last ranker entry, not as a list of entries.
		r.friend_rank_list = br.ReadInt32();

		return r;
	}
};

/// <summary>
/// Each entry is 40 + 1 + 4 + 8 + 3 = 56 bytes with no padding. It has no header of its own because
/// it is only read inside SC_GalaxyRank.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GalaxyRank
{
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
	public byte[]		nickname;
	public byte			rank;
	public int			ace_card;
	public long			score;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
	public byte[]		country;

	public static object Parse(BinaryReader br)
	{
		GalaxyRank r = new GalaxyRank();
		// The nickname is kept as 40 raw bytes with no text decoding here. ReadBytes returns a
		// shorter array instead of throwing if the stream ends early.
		r.nickname = br.ReadBytes(40);
		r.rank = br.ReadByte();
		r.ace_card = br.ReadInt32();
		// score is the only 64-bit field, read with ReadInt64 to match the long declaration.
		r.score = br.ReadInt64();
		// country is likewise kept as 3 raw bytes, undecoded.
		r.country = br.ReadBytes(3);
		return r;
	}
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_PrepareDailyEvent
{
	public MsgBase		msgBase;
	public byte			using_resource;
	public int			turn;
	public int			remain_this_event;

	public static object Parse(BinaryReader br)
	{
		SC_PrepareDailyEvent r = new SC_PrepareDailyEvent();

		r.msgBase = (MsgBase)MsgBase.Parse(br);
		// using_resource is one byte read before the two 32-bit counters, so the body is 1 + 4 + 4
		// = 9 bytes.
		r.using_resource = br.ReadByte();
		r.turn = br.ReadInt32();
		r.remain_this_event = br.ReadInt32();

		return r;
	}
};

/// <summary>
/// The body is two 32-bit ints, globe then remain_next_refill_time, 8 bytes in all.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_UpdateGlobe
{
	public MsgBase	msgBase;
	public int		globe;
    public int      remain_next_refill_time;

	public static object Parse(BinaryReader br)
	{
		SC_UpdateGlobe r = new SC_UpdateGlobe();

		r.msgBase = (MsgBase)MsgBase.Parse(br);
		r.globe = br.ReadInt32();
        r.remain_next_refill_time = br.ReadInt32();

		return r;
	}
}

// 구슬 구매 요청
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_ShopGlobe
{
	public MsgBase	msgBase;
	
	public CS_ShopGlobe()
	{
		msgBase.msg = MSG_COMMAND.CS_SHOP_GLOBE;
		// There is no payload, so the size is that of MsgBase alone and the message consists of
		// the header only.
		msgBase.size = Marshal.SizeOf(typeof(CS_ShopGlobe));
	}
	
	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, msgBase);
	}
}

// 구슬 구매 결과
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_ShopGlobe
{
	public MsgBase	msgBase;
	public int		result; // 1 - ok, -1 - 보석 부족

	public static object Parse(BinaryReader br)
	{
		SC_ShopGlobe r = new SC_ShopGlobe();
		
		r.msgBase = (MsgBase)MsgBase.Parse(br);
		// result is a full 32-bit signed int, which is what lets it carry the -1 case described on
		// the field.
		r.result = br.ReadInt32();
		
		return r;
	}
};

// 선물 상자 사용 결과
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_UseGiftBox
{
	public MsgBase  msgBase;
	public int      result;
	public int      type;
	public int      value;

	public static object Parse(BinaryReader br)
	{
		SC_UseGiftBox r = new SC_UseGiftBox();

		r.msgBase = (MsgBase)MsgBase.Parse(br);
		// result, type and value are three consecutive 32-bit ints, 12 bytes after the header.
		r.result = br.ReadInt32();
		r.type = br.ReadInt32();
		r.value = br.ReadInt32();

		return r;
	}
}

// 선물 상자 Update
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_UpdateGiftBox
{
	public MsgBase  msgBase;
	public int      remain_count;
	public int      remain_second;

	// 1. 일반 구슬, 2. 메달 구슬, 3. 강화석, 4. 초강화석
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
	public byte[]   type;

	// k-ary로 지정 받음.
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
	public int[]    value;

	/// <summary>
	/// On the wire, all 10 type bytes come before all 10 ints, so the body is 4 + 4 + 10 + 40 = 58
	/// bytes. The value for slot i starts 18 + 4 × i bytes into the body.
	/// </summary>
	public static object Parse(BinaryReader br)
	{
		SC_UpdateGiftBox r = new SC_UpdateGiftBox();

		r.msgBase = (MsgBase)MsgBase.Parse(br);
		r.remain_count = br.ReadInt32();
		r.remain_second = br.ReadInt32();
		// A short stream does not make ReadBytes throw, but the later ReadInt32 calls do, so a
		// truncated message fails inside the value loop.
		r.type = br.ReadBytes(10);

		// Length 10 matches SizeConst, keeping the two parallel arrays the same size.
		r.value = new int[10];
		for (int i = 0; i < r.value.Length; ++i )
		{
			r.value[i] = br.ReadInt32();
		}
		return r;
	}
}

// 선물 사용 하기
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_UseGiftBox
{
	public MsgBase	msgBase;
	
	public CS_UseGiftBox()
	{
		msgBase.msg = MSG_COMMAND.CS_USE_GIFTBOX;
		// This is a header-only request like CS_ShopGlobe, so its size is just MsgBase's size.
		msgBase.size = Marshal.SizeOf(typeof(CS_UseGiftBox));
	}
	
	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, msgBase);
	}
}

// Team Buff 포맷
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BasicBuff
{
	/// <summary>
	/// This record has no header. It is 4 + 4 + 1 = 9 bytes and is parsed only when embedded in
	/// another message.
	/// </summary>
	public int	buff_id;
	public int	remain_time;
	public byte level;
	
	public static object Parse(BinaryReader br)
	{
		BasicBuff r = new BasicBuff();
		r.buff_id = br.ReadInt32();
		r.remain_time = br.ReadInt32();
		r.level = br.ReadByte();
		
		return r;
	}
};

// take 버프 구매 결과
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_Buff
{
	public MsgBase			msgBase;
	public byte             type;
	/// <summary>
	/// buff is embedded by value, so it is not a reference that could be null. It is parsed inline
	/// right after type, making the body 1 + 9 = 10 bytes.
	/// </summary>
	public BasicBuff		buff;
	
	public static object Parse(BinaryReader br)
	{
		SC_Buff r = new SC_Buff();
	
		r.msgBase = (MsgBase)MsgBase.Parse(br);
		r.type = br.ReadByte();
		r.buff = (BasicBuff)BasicBuff.Parse(br);
		
		return r;
	}
};

// 버프 리스트
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_BuffList
{
	public MsgBase		msgBase;
	public int			buff_count;
	
	public static object Parse(BinaryReader br)
	{
		SC_BuffList r = new SC_BuffList();
		r.msgBase = (MsgBase)MsgBase.Parse(br);
		// Parse stops after buff_count, and this method reads no BasicBuff entries.
		r.buff_count = br.ReadInt32();
		
		return r;
	}
}

// 호감도 리스트
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_LoveList
{
	public MsgBase	msgBase;
	public int		love_count;
	
	public static object Parse(BinaryReader br)
	{
		SC_LoveList r = new SC_LoveList();
		r.msgBase = (MsgBase)MsgBase.Parse(br);
		// As with SC_BuffList, only the count is read here, and no BasicLove entries are consumed
		// by this method.
		r.love_count = br.ReadInt32();
		
		return r;
	}
};

// 마위 걸렸을 시 서버에서 오는 메세지
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_LoveEvent
{
	public MsgBase	msgBase;
	public int		love_card_tid;
	public int		love_id;

	public static object Parse(BinaryReader br)
	{
		SC_LoveEvent r = new SC_LoveEvent();
		
		r.msgBase = (MsgBase)MsgBase.Parse(br);
		// love_card_tid is read before love_id, matching declaration order.
		r.love_card_tid = br.ReadInt32();
		r.love_id = br.ReadInt32();

		return r;
	}
}

// 마위 응답에 대한 응답
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_LoveResult
{
	public MsgBase	msgBase;
	public int		card_tid;
	public int		love_id;
	public byte		love_answer;

	public CS_LoveResult()
	{
		msgBase.msg = MSG_COMMAND.CS_LOVE_RESULT;
		msgBase.size = Marshal.SizeOf(typeof(CS_LoveResult));
	}

	public void WriteArray(BinaryWriter bw)
	{
		// Writes 4 + 4 + 1 = 9 payload bytes after the header. love_answer goes last as a single
		// byte.
		CNetConverter.WriteFields(bw, msgBase, card_tid, love_id, love_answer);
	}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_LoveResult
{
	public MsgBase	msgBase;
	public int		earn_point;
	public byte		error_code;

	public static object Parse(BinaryReader br)
	{
		SC_LoveResult r = new SC_LoveResult();

		r.msgBase = (MsgBase)MsgBase.Parse(br);
		r.earn_point = br.ReadInt32();
		// error_code is one byte after the 32-bit earn_point, so the body is 5 bytes.
		r.error_code = br.ReadByte();

		return r;
	}
};

// LOVE 포맷
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BasicLove
{
	/// <summary>
	/// This record has no header and is 5 bytes: a 32-bit card id followed by a one-byte love
	/// value.
	/// </summary>
	public int card_tid;
	public byte love;

	public static object Parse(BinaryReader br)
	{
		BasicLove r = new BasicLove();
		r.card_tid = br.ReadInt32();
		r.love = br.ReadByte();

		return r;
	}
}

/// <summary>
/// This is not a wire type, since it has no StructLayout or Parse. It pairs a card id with a love
/// level that the love property keeps within 0 to MAX_LEVEL.
/// </summary>
public class BasicTeamAffection
{
	public const int MAX_LEVEL = 30;

	public int	card_tid;
	/// <summary>
	/// This field is written only through the love setter, so it always holds a clamped value.
	/// </summary>
	private int	nLove;

	public BasicTeamAffection(BasicLove LoveInfo)
	{
		card_tid = LoveInfo.card_tid;
		// Assigning through the property rather than nLove applies the clamp. The byte widens to
		// int, so a BasicLove value of 200 is stored as 30.
		love = LoveInfo.love;
	}

	public BasicTeamAffection(int cardid, int point)
	{
		card_tid = cardid;
		// point is clamped the same way, so -5 becomes 0 and 12 stays 12.
		love = point;
	}
	
	public int love
	{
		set
		{
			// The raw value is stored first and then corrected, and the getter only ever returns
			// the corrected value in 0 to 30.
			nLove = value;

			if(nLove < 0)
			{
				nLove = 0;
			}
			else if(nLove > MAX_LEVEL)
			{
				nLove = MAX_LEVEL;
			}
		}		
		get
		{
			return nLove;
		}			
	}	
};

// 월드 보스 상태정보
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_UpdateBossMileage
{
	public MsgBase	msgBase;
	/// <summary>
	/// I1 makes the bool occupy one byte in the packed layout, which matches the single ReadByte in
	/// Parse.
	/// </summary>
	[MarshalAs(UnmanagedType.I1)]
    public bool		isOpen;
	public int		icon;
	public int		value;

	public static object Parse(BinaryReader br)
	{
		SC_UpdateBossMileage r = new SC_UpdateBossMileage();
		
		r.msgBase = (MsgBase)MsgBase.Parse(br);
		// Any nonzero byte reads as true, not only 1.
		r.isOpen = br.ReadByte() == 0 ? false : true;
		r.icon = br.ReadInt32();
		r.value = br.ReadInt32();

		return r;
	}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_RequestBossMileage
{
	public MsgBase	msgBase;

	public CS_RequestBossMileage()
	{
		msgBase.msg = MSG_COMMAND.CS_REQUEST_BOSSMILEAGE;
		// This is a header-only request, so its size is MsgBase's size alone.
		msgBase.size = Marshal.SizeOf(typeof(CS_RequestBossMileage));
	}

	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, msgBase);
	}
}

// 이벤트 스카우트 포맷
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BasicEventScout
{
	/// <summary>
	/// Each record is three 32-bit ints, 12 bytes.
	/// </summary>
	public int card_id;
	public int price;
	public int remain_count;

	public static object Parse(BinaryReader br)
	{
		BasicEventScout r = new BasicEventScout();

		r.card_id = br.ReadInt32();
		r.price = br.ReadInt32();
		r.remain_count = br.ReadInt32();

		return r;
	}
};

// 이벤트 스카우트 정보
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_EventScoutInfo
{
	public MsgBase	msgBase;
	[MarshalAs(UnmanagedType.I1)]
    public bool		isOpen;
	public int		icon;
	public int		remain_second;
    public int		total_second;

	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
	public BasicEventScout[] list;

	/// <summary>
	/// The body is 1 + 4 + 4 + 4 + 6 × 12 = 85 bytes. All six list slots are read whatever isOpen
	/// says.
	/// </summary>
	public static object Parse(BinaryReader br)
	{
		SC_EventScoutInfo r = new SC_EventScoutInfo();

		r.msgBase = (MsgBase)MsgBase.Parse(br);
		// A nonzero byte means open. This matches the one-byte I1 layout of isOpen.
		r.isOpen = br.ReadByte() == 0 ? false : true;
		r.icon = br.ReadInt32();
		r.remain_second = br.ReadInt32();
        r.total_second = br.ReadInt32();

		r.list = new BasicEventScout[6];
		for (int i = 0; i < r.list.Length; ++i)
		{
			r.list[i] = (BasicEventScout)BasicEventScout.Parse(br);
		}

		return r;
	}
}

// 이벤트 스카우에 제시 요청 메시지
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_EventScoutInfo
{
	public MsgBase	msgBase;

	public CS_EventScoutInfo()
	{
		msgBase.msg = MSG_COMMAND.CS_EVENT_SCOUT_INFO;
		msgBase.size = Marshal.SizeOf(typeof(CS_EventScoutInfo));
	}

	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, msgBase);
	}
}

// 이벤트 스카우에 제시 요청 메시지
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_BuyEventScout
{
	public MsgBase msgBase;
	public int slot;
	public int sponsor_id;

	public CS_BuyEventScout()
	{
		msgBase.msg = MSG_COMMAND.CS_BUY_EVENT_SCOUT;
		msgBase.size = Marshal.SizeOf(typeof(CS_BuyEventScout));
	}

	public void WriteArray(BinaryWriter bw)
	{
		// Writes slot then sponsor_id, 8 payload bytes after the header.
		CNetConverter.WriteFields(bw, msgBase, slot, sponsor_id);
	}

};

// 이벤트 스카우 결과
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_BuyEventScout
{
	public MsgBase	msgBase;
	public int		result; // 1 - ok, -1, - 보석부족
	public int		card_id;
	public byte		clover;
    public byte     isnewcard;

	public static object Parse(BinaryReader br)
	{
		SC_BuyEventScout r = new SC_BuyEventScout();

		r.msgBase = (MsgBase)MsgBase.Parse(br);
		r.result = br.ReadInt32();
		r.card_id = br.ReadInt32();
		// clover and isnewcard are single bytes read after the two ints, so the body is 4 + 4 + 1
		// + 1 = 10 bytes.
		r.clover = br.ReadByte();
        r.isnewcard = br.ReadByte();

		return r;
	}
};

// 아레나 정보
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_ArenaInfo
{
	public MsgBase	msgBase;

	public CS_ArenaInfo()
	{
		msgBase.msg = MSG_COMMAND.CS_ARENA_INFO;
		msgBase.size = Marshal.SizeOf(typeof(CS_ArenaInfo));
	}

	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, msgBase);
	}
}

// 아레나 정보
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_ArenaInfo
{
	public MsgBase	msgBase;
	/// <summary>
	/// con_win is 16-bit, so the body is 2 + 4 + 4 = 10 bytes.
	/// </summary>
	public short	con_win;
	public int		remain_buff_time;
	public int		target_count;
	
	public static object Parse(BinaryReader br)
	{
		SC_ArenaInfo r = new SC_ArenaInfo();

		r.msgBase = (MsgBase)MsgBase.Parse(br);
		// ReadInt16 matches the short field. Reading 4 bytes here would shift remain_buff_time and
		// target_count by two bytes.
		r.con_win = br.ReadInt16();
		r.remain_buff_time = br.ReadInt32();
		r.target_count = br.ReadInt32();
		
		return r;
	}
}

// 아레나 대전 유저 정보
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_ArenaTargetInfo
{
	public MsgBase	msgBase;
	public int		target_sid;
	
	public CS_ArenaTargetInfo()
	{
		msgBase.msg = MSG_COMMAND.CS_ARENA_TARGET_INFO;
		msgBase.size = Marshal.SizeOf(typeof(CS_ArenaTargetInfo));
	}
	
	public void WriteArray(BinaryWriter bw)
	{
		// target_sid is the only payload, 4 bytes after the header.
		CNetConverter.WriteFields(bw, msgBase, target_sid);
	}
}

// 아레나 대전
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_ArenaTargetInfo
{
	public MsgBase	msgBase;
	public int		target_sid;
	public byte		target_ace_index;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
	public BasicCardEx[] target_team;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
	public BasicCard[] manager;
	
	public static object Parse(BinaryReader br)
	{
		SC_ArenaTargetInfo r = new SC_ArenaTargetInfo();
		
		r.msgBase = (MsgBase)MsgBase.Parse(br);
		r.target_sid = br.ReadInt32();
		r.target_ace_index = br.ReadByte();
		// The 11 BasicCardEx records come first, then the 6 BasicCard records. Each nested Parse
		// advances the reader by its own record size, so the two loops must keep this order.
		r.target_team = new BasicCardEx[11];
		for (int i = 0; i < r.target_team.Length; ++i )
		{
			r.target_team[i] = (BasicCardEx)BasicCardEx.Parse(br);
		}

		// Length 6 matches the SizeConst declared on manager.
		r.manager = new BasicCard[6];
		for (int i = 0; i < r.manager.Length; ++i)
		{
			r.manager[i] = (BasicCard)BasicCard.Parse(br);
		}
		
		return r;
	}
}

// 아레나 대전 시작
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_ArenaMatchStart
{
	public MsgBase	msgBase;
	public int		target_sid;
	
	public CS_ArenaMatchStart()
	{
		msgBase.msg = MSG_COMMAND.CS_ARENA_MATCH_START;
		msgBase.size = Marshal.SizeOf(typeof(CS_ArenaMatchStart));
	}
	
	public void WriteArray(BinaryWriter bw)
	{
		// target_sid is the only payload, 4 bytes after the header.
		CNetConverter.WriteFields(bw, msgBase, target_sid);
	}
}

// 아레나 대전 시작
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_ArenaMatchStart
{
	public MsgBase	msgBase;
	public int		target_sid;
	public byte		error_code;
	
	public static object Parse(BinaryReader br)
	{
		SC_ArenaMatchStart r = new SC_ArenaMatchStart();
		
		r.msgBase = (MsgBase)MsgBase.Parse(br);
		r.target_sid = br.ReadInt32();
		// The reply echoes target_sid before the one-byte error_code.
		r.error_code = br.ReadByte();

		return r;
	}
}

// 아레나 대전 결과
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_ArenaMatchComplete
{
	public MsgBase	msgBase;
	public int		target_sid;
	public int		match_score;
	/// <summary>
	/// first_score is unsigned and is written and read as a 32-bit uint, unlike the signed
	/// match_score.
	/// </summary>
	public uint		first_score;
	public byte		result;	// p1 result
	
	
	public CS_ArenaMatchComplete()
	{
		msgBase.msg = MSG_COMMAND.CS_ARENA_MATCH_COMPLETE;
		msgBase.size = Marshal.SizeOf(typeof(CS_ArenaMatchComplete));
	}
	
	public void WriteArray(BinaryWriter bw)
	{
		// The payload is 4 + 4 + 4 + 1 = 13 bytes, written in the same order Parse below reads
		// them.
		CNetConverter.WriteFields(bw, msgBase, target_sid, match_score, first_score, result);
	}
	
	/// <summary>
	/// Reads back exactly what WriteArray writes, in the same order, so the two must change
	/// together. The constructor's msgBase values are overwritten by MsgBase.Parse.
	/// </summary>
	public static object Parse(BinaryReader br)
	{
		CS_ArenaMatchComplete r = new CS_ArenaMatchComplete();
		
		r.msgBase = (MsgBase)MsgBase.Parse(br);
		r.target_sid = br.ReadInt32();
		r.match_score = br.ReadInt32();
		r.first_score = br.ReadUInt32();
		r.result = br.ReadByte();
		
		return r;
	}
}

// 아레나 대전 결과
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_ArenaMatchComplete
{
	public MsgBase	msgBase;
	public int		earn_gp;
	public int		earn_exp;
	public int		earn_gold;
	public byte		error_code;
	
	public static object Parse(BinaryReader br)
	{
		SC_ArenaMatchComplete r = new SC_ArenaMatchComplete();
		
		r.msgBase = (MsgBase)MsgBase.Parse(br);
		// Three 32-bit amounts and a one-byte error_code make a 13-byte body.
		r.earn_gp = br.ReadInt32();
		r.earn_exp = br.ReadInt32();
		r.earn_gold = br.ReadInt32();
		r.error_code = br.ReadByte();

		return r;
	}
}

// 새 타겟을 찾음
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_ArenaRefresh
{
	public MsgBase	msgBase;
	
	public CS_ArenaRefresh()
	{
		msgBase.msg = MSG_COMMAND.CS_ARENA_REFRESH;
		msgBase.size = Marshal.SizeOf(typeof(CS_ArenaRefresh));
	}
	
	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, msgBase);
	}
}

// 새 타겟을 찾음
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_ArenaRefresh
{
	public MsgBase	msgBase;
	[MarshalAs(UnmanagedType.I1)]
    public bool		isCancelConWin;
	public byte		error_code;
	
	public static object Parse(BinaryReader br)
	{
		SC_ArenaRefresh r = new SC_ArenaRefresh();
		
		r.msgBase = (MsgBase)MsgBase.Parse(br);
		// A nonzero byte means true. The field is declared I1, so it is one byte in the layout.
		r.isCancelConWin = br.ReadByte() == 0 ? false : true;
		r.error_code = br.ReadByte();

		return r;
	}
}

// 아레나 프리로딩
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_ArenaDummyLoad
{
	public MsgBase	msgBase;
	public byte		client_checksum; // 0 - normal, 1 - hack
	
	public CS_ArenaDummyLoad()
	{
		msgBase.msg = MSG_COMMAND.CS_ARENA_DUMMY_LOAD;
		msgBase.size = Marshal.SizeOf(typeof(CS_ArenaDummyLoad));
	}
	
	public void WriteArray(BinaryWriter bw)
	{
		// The payload is the one byte client_checksum, using the values noted on the field.
		CNetConverter.WriteFields(bw, msgBase, client_checksum);
	}
}

// 아레나 프리로딩
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_ArenaDummyLoad
{
	public MsgBase	msgBase;
	public byte		client_checksum;
	public byte		error_code;
	
	public static object Parse(BinaryReader br)
	{
		SC_ArenaDummyLoad r = new SC_ArenaDummyLoad();
		
		r.msgBase = (MsgBase)MsgBase.Parse(br);
		// client_checksum comes back in the reply before error_code, 2 bytes in all.
		r.client_checksum = br.ReadByte();
		r.error_code = br.ReadByte();

		return r;
	}
}

// 아레나 타겟
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BasicArenaPlayer
{
	/// <summary>
	/// This record has no header. It is 16 + 3 + 40 + 3 + 4 = 66 bytes: four ints, three single
	/// bytes, then nickname and country, with ability read last.
	/// </summary>
	public int		target_sid;
	public int		ace_card;
	public int		rank;
	public int		pvp_score;
	public byte		result;	// my result, 1 - win
	public byte		special_enchant_lv;
	public byte		overdrive_lv;
	
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
	public byte[]	nickname;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
	public byte[]	country;
	public int		ability;
	
	

	public static object Parse(BinaryReader br)
	{
		BasicArenaPlayer r = new BasicArenaPlayer();
		
		r.target_sid = br.ReadInt32();
		r.ace_card = br.ReadInt32();
		r.rank = br.ReadInt32();
		r.pvp_score = br.ReadInt32();
		r.result = br.ReadByte();
		r.special_enchant_lv = br.ReadByte();
		r.overdrive_lv = br.ReadByte();
		// As in GalaxyRank, nickname and country stay raw byte arrays of 40 and 3 bytes.
		r.nickname = br.ReadBytes(40);
		r.country = br.ReadBytes(3);
		r.ability = br.ReadInt32();

		return r;
	}
}

// 아레나 시즌
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_GalaxySeasonReward
{
	public MsgBase	msgBase;
	
	public CS_GalaxySeasonReward()
	{
		msgBase.msg = MSG_COMMAND.CS_GALAXY_SEASON_REWARD;
		msgBase.size = Marshal.SizeOf(typeof(CS_GalaxySeasonReward));
	}
	
	public void WriteArray(BinaryWriter bw)
	{
		// This is a header-only request, so its size is MsgBase's size alone.
		CNetConverter.WriteFields(bw, msgBase);
	}
}

// 아레나 시즌 보상
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_GalaxySeasonReward
{
	public MsgBase	msgBase;
	public int		reward_card_id;
	public int		reward_cnt;
	public int		reward_chawonsuk;
	public byte		error_code;
	
	public static object Parse(BinaryReader br)
	{
		SC_GalaxySeasonReward r = new SC_GalaxySeasonReward();
	
		r.msgBase = (MsgBase)MsgBase.Parse(br);
		// Three 32-bit reward values and a one-byte error_code make a 13-byte body.
		r.reward_card_id = br.ReadInt32();
		r.reward_cnt = br.ReadInt32();
		r.reward_chawonsuk = br.ReadInt32();
		r.error_code = br.ReadByte();
	
		return r;
	}
}

// 게임 서버 점검 정보
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_Maintenance
{
	public MsgBase	msgBase;
	public uint		remain_start_time;

	public static object Parse(BinaryReader br)
	{
		SC_Maintenance r = new SC_Maintenance();

		r.msgBase = (MsgBase)MsgBase.Parse(br);
		// remain_start_time is unsigned, read with ReadUInt32 to match the uint field.
		r.remain_start_time = br.ReadUInt32();
	
		return r;
	}
};

// 아이템 사용시 얻는 아이템 - 가챠
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_SkillUse_ItemGacha
{
	public MsgBase msgBase;
	public int item_id;
	/// <summary>
	/// item_sid is 64-bit while item_id is 32-bit, so the body is 12 bytes.
	/// </summary>
	public long item_sid;

	public static object Parse(BinaryReader br)
	{
		SC_SkillUse_ItemGacha r = new SC_SkillUse_ItemGacha();

		r.msgBase = (MsgBase)MsgBase.Parse(br);
		r.item_id = br.ReadInt32();
		r.item_sid = br.ReadInt64();

		return r;
	}
};

// 리더보드에 점수를 추가하기 위한 receiver.
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_Profile_LeaderBoard
{
	public MsgBase			msgBase;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
	public int[]			value;

	public static object Parse(BinaryReader br)
	{
		SC_Profile_LeaderBoard r = new SC_Profile_LeaderBoard();
		r.msgBase = (MsgBase)MsgBase.Parse(br);
		// Five values are always read, 20 bytes, matching the SizeConst of 5.
		r.value = new int[5];

		for (int i = 0; i < r.value.Length; ++i)
		{
			r.value[i] = br.ReadInt32();
		}
		
		return r;
	}
};


// GC_Change_Value
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_GC_Change_Value
{
	public MsgBase			msgBase;
	public int 				type;
	public int 				value;

	public static object Parse(BinaryReader br)
	{
		SC_GC_Change_Value r = new SC_GC_Change_Value();
		
		r.msgBase = (MsgBase)MsgBase.Parse(br);
		// type and value are two 32-bit ints, 8 bytes after the header.
		r.type = br.ReadInt32();
		r.value = br.ReadInt32();
		
		return r;
	}
};

// GC_Complete
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_GC_Complete
{
	public MsgBase			msgBase;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
	public byte[] 			quest_id;

	public CS_GC_Complete()
	{
		msgBase.msg = MSG_COMMAND.CS_GC_COMPLETE;
		msgBase.size = Marshal.SizeOf(typeof(CS_GC_Complete));
		// Allocated here, so a caller that never sets quest_id still passes a zero-filled 20-byte
		// array to WriteArray. The header size counts exactly 20 bytes for this field.
		quest_id = new byte[20];
	}
	
	public void WriteArray(BinaryWriter bw)
	{
		// quest_id is passed as one array argument after msgBase, so the payload is the 20 bytes
		// of that array.
		CNetConverter.WriteFields(bw, msgBase, quest_id);
	}
};
