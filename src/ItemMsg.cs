/*
 * Fixed-layout network messages for items, the VIP store, the card gallery, support registration
 * and galaxy league matches. Each outgoing type's constructor stamps its MsgBase header with a
 * MSG_COMMAND value and its marshalled byte size, and WriteArray hands the fields, in declaration
 * order, to CNetConverter.WriteFields. Each incoming type's static Parse reads the header through
 * MsgBase.Parse and then every field in declaration order from a BinaryReader. It returns the
 * result boxed as object, so the caller must cast it. Nested structs such as BasicItem and
 * GalaxySlot parse themselves and are reused by the enclosing parsers. Read order, array lengths
 * and Pack = 1 must all agree with the byte layout, or every later field is misread.
 */
using UnityEngine;
using System.IO;
using System.Runtime.InteropServices;

#region Item Setup Info

/// <summary>
/// One item record of 54 bytes, read as an 8-byte sid, a 4-byte id, two single bytes, then five
/// 4-byte option ids and five 4-byte option values. It is embedded in SC_Item_Add and
/// SC_Item_Update.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BasicItem
{
	public long sid;
	public int id;
	public byte level;
	public byte favorite;
	
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
	public int[] option_id;
	
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
	public int[] option_value;
	
	/// <summary>
	/// Both array lengths are fixed at 5 to match SizeConst, so exactly 20 bytes are consumed for
	/// ids and then 20 for values, with ids and values never interleaved. If the stream ends early,
	/// BinaryReader throws EndOfStreamException.
	/// </summary>
	public static object Parse(BinaryReader br)
	{
		BasicItem info = new BasicItem();
		info.sid = br.ReadInt64();
		info.id = br.ReadInt32();
		info.level = br.ReadByte();
		info.favorite = br.ReadByte();
		
		info.option_id = new int[5];
		for (int i=0; i< info.option_id.Length; i++)
		{
			info.option_id[i] = br.ReadInt32();
		}
		
		info.option_value = new int[5];
		for (int i=0; i< info.option_value.Length; i++)
		{
			info.option_value[i] = br.ReadInt32();
		}
		
		return info;
	}
}

/// <summary>
/// This is the BasicItem layout without sid and favorite, so it is 45 bytes: a 4-byte id, a 1-byte
/// level, then five option ids and five option values.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BasicItemInfo
{
	public int iItemID;
	public byte iItemLevel;
	
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
	public int[] iItemOptionID;
	
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
	public int[] iItemOptionValue;
	
	public static object Parse(BinaryReader br)
	{
		BasicItemInfo setup = new BasicItemInfo();
		setup.iItemID = br.ReadInt32();
		setup.iItemLevel = br.ReadByte();
		
		setup.iItemOptionID = new int[5];
		for (int i=0; i< setup.iItemOptionID.Length; i++)
		{
			setup.iItemOptionID[i] = br.ReadInt32();
		}
		
		setup.iItemOptionValue = new int[5];
		for (int i=0; i< setup.iItemOptionValue.Length; i++)
		{
			setup.iItemOptionValue[i] = br.ReadInt32();
		}
		
		return setup;
	}
}

/// <summary>
/// The header is followed directly by one 54-byte BasicItem. The object initializer evaluates left
/// to right, so the header is consumed before the item.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_Item_Add
{
	public MsgBase msgBase;
	public BasicItem item;
	
	public static object Parse(BinaryReader br)
	{
		return new SC_Item_Add() {
			msgBase = (MsgBase)MsgBase.Parse(br), item = (BasicItem)BasicItem.Parse(br)
		};
	}
}

/// <summary>
/// This layout is byte-for-byte the same as SC_Item_Add; only the type, and so the handler it
/// reaches, differs.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_Item_Update
{
	public MsgBase msgBase;
	public BasicItem item;
	
	public static object Parse(BinaryReader br)
	{
		return new SC_Item_Update() {
			msgBase = (MsgBase)MsgBase.Parse(br), item = (BasicItem)BasicItem.Parse(br)
		};
	}
}

/// <summary>
/// The header is followed by a single 8-byte item sid.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_Item_Remove
{
	public MsgBase msgBase;
	public long sid;
	
	public static object Parse(BinaryReader br)
	{
		SC_Item_Remove setup = new SC_Item_Remove();
		setup.msgBase = (MsgBase)MsgBase.Parse(br);
		setup.sid = br.ReadInt64();
		
		return setup;
	}
}

/// <summary>
/// A request made of the header alone, so size equals the marshalled size of MsgBase.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_Item_List
{
	public MsgBase msgBase;
	
	public CS_Item_List()
	{
		msgBase.msg = MSG_COMMAND.CS_ITEM_LIST;
		msgBase.size = Marshal.SizeOf(typeof(CS_Item_List));
	}
	
	
	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, new object[] {
			msgBase
		});
	}
}

/// <summary>
/// The login_send flag is marshalled as I1, so it occupies one byte and is followed directly by a
/// 4-byte count.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_Item_List
{
	public MsgBase msgBase;
	
	[MarshalAs(UnmanagedType.I1)]
	public bool login_send;
	public int count;
	
	public static object Parse(BinaryReader br)
	{
		SC_Item_List setup = new SC_Item_List();
		setup.msgBase = (MsgBase)MsgBase.Parse(br);
		
		// Any nonzero byte becomes true, not only 1.
		int temp = br.ReadByte();
		if (temp == 0)
		{
			setup.login_send = false;
		}
		else
		{
			setup.login_send = true;
		}
		
		// Parsing stops after the count, and no entries are read here, so whatever follows must be
		// consumed by other code.
		setup.count = br.ReadInt32();
		return setup;
	}
	
}

// 착성 아이템
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_Item_Enchant
{
	public MsgBase msgBase;
	/// <summary>
	/// Size is the MsgBase size plus 8 bytes for item_sid, because Pack = 1 adds no padding.
	/// </summary>
	public long item_sid;			//! 착성 대상 아이템 SID
	
	public CS_Item_Enchant()
	{
		msgBase.msg = MSG_COMMAND.CS_ITEM_ENCHANT;
		msgBase.size = Marshal.SizeOf(typeof(CS_Item_Enchant));
	}
	
	
	/// <summary>
	/// The field list here must match the class fields in number and order. The size comes from
	/// Marshal.SizeOf on the whole class, so a new field changes size automatically but is not sent
	/// unless it is added here too.
	/// </summary>
	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, new object[] {
			msgBase, item_sid
		});
	}
}

/// <summary>
/// The reply is read as three 4-byte integers after the header: result, then id, then value.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_Item_Enchant
{
	public MsgBase msgBase;
	public int result;
	public int id;
	public int value;
	
	public static object Parse(BinaryReader br)
	{
		SC_Item_Enchant setup = new SC_Item_Enchant();
		
		setup.msgBase = (MsgBase)MsgBase.Parse(br);
		setup.result = br.ReadInt32();
		setup.id = br.ReadInt32();
		setup.value = br.ReadInt32();

		return setup;

	}

}

/// <summary>
/// The sell request always carries 12 sids, making the size the header plus 96 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_Item_Sell
{
	public MsgBase msgBase;
	
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
	public long[] sell_item_sid;
	
	public CS_Item_Sell()
	{
		msgBase.msg = MSG_COMMAND.CS_ITEM_SELL;
		msgBase.size = Marshal.SizeOf(typeof(CS_Item_Sell));
		// The array is allocated here so WriteArray always has 12 entries. Unused slots stay 0.
		sell_item_sid = new long[12];
	}
	
	
	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, new object[] {
			msgBase, sell_item_sid
		});
	}
}

/// <summary>
/// The reply carries result and gold, then always 12 eight-byte sids, whatever number of items was
/// actually sold.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_Item_Sell
{
	public MsgBase msgBase;
	public int result;
	public int get_gold;
	
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
	public long[] sell_item_sid;
	
	public static object Parse(BinaryReader br)
	{
		SC_Item_Sell setup = new SC_Item_Sell();
		
		setup.msgBase = (MsgBase)MsgBase.Parse(br);
		setup.result = br.ReadInt32();
		setup.get_gold = br.ReadInt32();
		setup.sell_item_sid = new long[12];
		for (int i=0; i<setup.sell_item_sid.Length; i++)
		{
			setup.sell_item_sid[i] = br.ReadInt64();
		}
		
		return setup;
	}
}

/// <summary>
/// With Pack = 1, the 8-byte card_sid directly follows the 1-byte slot, so the size is the header
/// plus 9.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_Item_Evol
{
	public MsgBase msgBase;
	
	public byte slot;
	public long card_sid;
	
	public CS_Item_Evol()
	{
		msgBase.msg = MSG_COMMAND.CS_ITEM_EVOL;
		msgBase.size = Marshal.SizeOf(typeof(CS_Item_Evol));
	}
	
	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, new object[] {
			msgBase, slot, card_sid
		});
	}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_Item_Evol
{
	public MsgBase msgBase;
	public int result;
	public long item_sid;
	
	public static object Parse(BinaryReader br)
	{
		SC_Item_Evol setup = new SC_Item_Evol();
		
		setup.msgBase = (MsgBase)MsgBase.Parse(br);
		setup.result = br.ReadInt32();
		setup.item_sid = br.ReadInt64();

		return setup;
	}

}

/// <summary>
/// The request carries item_sid, then slot, then card_sid, which is the header plus 17 bytes with
/// no padding.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_Item_Equip
{
	public MsgBase msgBase;
	public long item_sid;
	public byte slot;
	public long card_sid;
	
	public CS_Item_Equip()
	{
		msgBase.msg = MSG_COMMAND.CS_ITEM_EQUIP;
		msgBase.size = Marshal.SizeOf(typeof(CS_Item_Equip));
	}
	
	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, new object[] {
			msgBase, item_sid, slot, card_sid
		});
	}
}

/// <summary>
/// The reply carries only a 4-byte result after the header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_Item_Equip
{
	public MsgBase msgBase;
	public int result;
	
	public static object Parse(BinaryReader br)
	{
		SC_Item_Equip setup = new SC_Item_Equip();
		
		setup.msgBase = (MsgBase)MsgBase.Parse(br);
		setup.result = br.ReadInt32();

		return setup;
	}

}

/// <summary>
/// The message is the header plus a 4-byte count.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_Item_Count
{
	public MsgBase msgBase;
	public int count;
	
	public static object Parse(BinaryReader br)
	{
		SC_Item_Count setup = new SC_Item_Count();
		
		setup.msgBase = (MsgBase)MsgBase.Parse(br);
		setup.count = br.ReadInt32();

		return setup;
	}
}

/// <summary>
/// The I1 marshalling makes the bool count as 1 byte in Marshal.SizeOf instead of the default 4,
/// giving the header plus 9.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_ItemLock
{
	public MsgBase msgBase;
	public long item_sid;
	[MarshalAs(UnmanagedType.I1)] public bool iFavorite;
	
	public CS_ItemLock()
	{
		msgBase.msg = MSG_COMMAND.CS_ITEM_LOCK;
		msgBase.size = Marshal.SizeOf(typeof(CS_ItemLock));
	}
	
	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, new object[]
		{
			msgBase, item_sid, iFavorite
		});
	}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_ItemLock
{
	public MsgBase msgBase;
	public int result;

	public static object Parse(BinaryReader br)
	{
		SC_ItemLock setup = new SC_ItemLock();
		
		setup.msgBase = (MsgBase)MsgBase.Parse(br);
		setup.result = br.ReadInt32();
		
		return setup;
	}
}

#endregion // Item Setup Info

#region Cash Item

/// <summary>
/// The request is the header plus two 4-byte ids, 8 bytes in all.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_BuyVipStore
{
	public MsgBase msgBase;
	
	public int vip_category_id;		//! VIP상점 카테고리
	public int selection_id;		//! 선택한 선물 ID
	
	public CS_BuyVipStore()
	{
		msgBase.msg = MSG_COMMAND.CS_BUY_VIP_STORE;
		msgBase.size = Marshal.SizeOf(typeof(CS_BuyVipStore));
	}
	
	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, new object[] {
			msgBase, vip_category_id, selection_id
		});
	}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_BuyVipStore
{
	public MsgBase msgBase;
	
	public int vip_category_id;		//! VIP상점 카테고리
	public int selection_goods_id;	//! 선물 아이템ID
	public int remain_buyable_count;//! 남은 구매 횟수
	public byte selection_type;		//! 선물의 타입
	public byte error_code;			//! 결과 코드
	
	/// <summary>
	/// The reply is read as three 4-byte integers followed by two single bytes, 14 bytes after the
	/// header.
	/// </summary>
	public static object Parse(BinaryReader br)
	{
		SC_BuyVipStore setup = new SC_BuyVipStore();
		setup.msgBase = (MsgBase)MsgBase.Parse(br);
		setup.vip_category_id = br.ReadInt32();
		setup.selection_goods_id = br.ReadInt32();
		setup.remain_buyable_count = br.ReadInt32();
		setup.selection_type = br.ReadByte();
		setup.error_code = br.ReadByte();
		
		return setup;
	}
}

/// <summary>
/// An 8-byte record read as category_id and then remain_buyable_count. The initializer's
/// left-to-right order fixes that sequence.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct VipStoreBuyable
{
	public int category_id;			//! VIP상점 카테고리 ID
	public int remain_buyable_count;//! 남은 구매 횟수
	
	public static object Parse(BinaryReader br)
	{
		return new VipStoreBuyable() {
			category_id = br.ReadInt32(), remain_buyable_count = br.ReadInt32()
		};
	}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_VipStoreBuyable
{
	public MsgBase msgBase;
	
	public CS_VipStoreBuyable()
	{
		msgBase.msg = MSG_COMMAND.CS_VIP_STORE_BUYABLE;
		msgBase.size = Marshal.SizeOf(typeof(CS_VipStoreBuyable));
	}
	
	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, new object[] {
			msgBase
		});
	}
}

/// <summary>
/// Parsing stops after count, and no VipStoreBuyable entries are read by this method.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_VipStoreBuyable
{
	public MsgBase msgBase;
	public int remain_reset_time;	//! 다음 초기화까지 남은 시간
	public int count;				//! 이하 패킷스 갯수
	
	public static object Parse(BinaryReader br)
	{
		SC_VipStoreBuyable setup = new SC_VipStoreBuyable();
		setup.msgBase = (MsgBase)MsgBase.Parse(br);
		setup.remain_reset_time = br.ReadInt32();
		setup.count = br.ReadInt32();
		
		return setup;
	}
}

#endregion // Cash Item

#region Gallery

/// <summary>
/// The request is two single bytes followed by a 4-byte id, 6 bytes after the header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_CharacterChain
{
	public MsgBase msgBase;
	public byte chain_command;	//! 인술도감 커맨드
	public byte chain_position;	//! 인술도감 위치
	public int card_base_id;	//! 카드 기본 ID
	
	public CS_CharacterChain()
	{
		msgBase.msg = MSG_COMMAND.CS_CHARACTER_CHAIN;
		msgBase.size = Marshal.SizeOf(typeof(CS_CharacterChain));
	}
	
	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, new object[] {
			msgBase, chain_command, chain_position, card_base_id
		});
	}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_CharacterChain
{
	public MsgBase msgBase;
	public byte error_code;		//! 처리 결과
	public byte chain_command;	//! 인술도감 커맨드
	public byte chain_position;	//! 완료된 위치
	public int card_base_id;	//! 완료된 카드 ID
	public int mission_value;	//! 남은 미션 횟수
	
	/// <summary>
	/// Three single bytes come first, then two 4-byte integers, for 11 bytes after the header.
	/// </summary>
	public static object Parse(BinaryReader br)
	{
		SC_CharacterChain setup = new SC_CharacterChain();
		
		setup.msgBase = (MsgBase)MsgBase.Parse(br);
		setup.error_code = br.ReadByte();
		setup.chain_command = br.ReadByte();
		setup.chain_position = br.ReadByte();
		setup.card_base_id = br.ReadInt32();
		setup.mission_value = br.ReadInt32();

		return setup;
	}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_CharacterChainList
{
	public MsgBase msgBase;
	public int complete_mission_cnt;
	
	public static object Parse(BinaryReader br)
	{
		SC_CharacterChainList setup = new SC_CharacterChainList();
		
		setup.msgBase = (MsgBase)MsgBase.Parse(br);
		setup.complete_mission_cnt = br.ReadInt32();

		return setup;
	}
}

/// <summary>
/// Here the 4-byte card id precedes the 1-byte position, which is the reverse of the order in
/// CS_CharacterChain, so the two must not be swapped.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_MiniCollection
{
	public MsgBase msgBase;
	public int card_base_id;
	public byte chain_position;
	
	public CS_MiniCollection()
	{
		msgBase.msg = MSG_COMMAND.CS_MINI_COLLECTION;
		msgBase.size = Marshal.SizeOf(typeof(CS_MiniCollection));
	}
	
	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, new object[]
		                          {
			msgBase, card_base_id, chain_position
		});
	}
	
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_MiniCollection
{
	public MsgBase msgBase;
	public int card_base_id;
	
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)] 
	public byte[] collection_history;	// 왼쪽부터 1씩 담겨있음.
	public byte chain_position;
	public byte error_code;
	
	/// <summary>
	/// ReadBytes(5) returns a shorter array if the stream ends early, whereas the ReadByte calls
	/// that follow would throw instead.
	/// </summary>
	public static object Parse(BinaryReader br)
	{
		return new SC_MiniCollection() {
msgBase = (MsgBase)MsgBase.Parse(br), card_base_id = br.ReadInt32(), collection_history = br.ReadBytes(5), chain_position = br.ReadByte(), error_code = br.ReadByte()
		};
	}
}

/// <summary>
/// A 5-byte record: a 4-byte card id, then a 1-byte position.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BasicCompletedCharChain
{
	public int card_id;
	public byte position;
	
	public static object Parse(BinaryReader br)
	{
		return new BasicCompletedCharChain() {
card_id = br.ReadInt32(), position = br.ReadByte()
		};
	}
}

#endregion // Gallery

#region 영웅지원 등록 / 가챠

/// <summary>
/// The request is the header plus an 8-byte card sid.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_RegisterSupport
{
	public MsgBase msgBase;
	public long card_sid;			//! 등록할 카드 SID
	
	public CS_RegisterSupport()
	{
		msgBase.msg = MSG_COMMAND.CS_REGISTER_SUPPORT;
		msgBase.size = Marshal.SizeOf(typeof(CS_RegisterSupport));
	}
	
	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, new object[] {
			msgBase, card_sid
		});
	}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_RegisterSupport
{
	public MsgBase msgBase;
	public byte error_code;			//! error code
	
	public static object Parse(BinaryReader br)
	{
		SC_RegisterSupport setup = new SC_RegisterSupport();
		
		setup.msgBase = (MsgBase)MsgBase.Parse(br);
		setup.error_code = br.ReadByte();

		return setup;
	}
}


[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_GalaxyInfo
{
	public MsgBase msgBase;
	
	public CS_GalaxyInfo()
	{
		msgBase.msg = MSG_COMMAND.CS_GALAXY_INFO;
		msgBase.size = Marshal.SizeOf(typeof(CS_GalaxyInfo));
	}
	
	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, new object[] {
			msgBase
		});
	}
}

/// <summary>
/// After the header come three 4-byte integers, three bytes, three 4-byte unsigned values and two
/// flag bytes, 29 bytes in all. Then come 16 GalaxySlot records of 59 bytes each, making 944 more
/// bytes and 973 after the header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_GalaxyInfo
{
	public MsgBase msgBase;
	public int season_id;
	public int pvp_score;
	public int match_score;
	public byte now_league;
	public byte league_result;
	public byte league_ck;
	public uint remain_reset_time;
	public uint remain_season_reset_time;
	public uint remain_season_start_reward_time;
	
	[MarshalAs(UnmanagedType.I1)] public bool isPreseason;
	[MarshalAs(UnmanagedType.I1)] public bool isPrevSeasonReward;
	
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)] 
	public GalaxySlot[] slot;
	
	public static object Parse(BinaryReader br)
	{
		SC_GalaxyInfo setup = new SC_GalaxyInfo();
		
		setup.msgBase = (MsgBase)MsgBase.Parse(br);
		setup.season_id = br.ReadInt32();
		setup.pvp_score = br.ReadInt32();
		setup.match_score = br.ReadInt32();
		setup.now_league = br.ReadByte();
		setup.league_result = br.ReadByte();
		setup.league_ck = br.ReadByte();
		setup.remain_reset_time = br.ReadUInt32();
		setup.remain_season_reset_time = br.ReadUInt32();
		setup.remain_season_start_reward_time = br.ReadUInt32();
		
		// Each flag is one byte, and any nonzero value reads as true.
		setup.isPreseason = br.ReadByte() != 0;
		setup.isPrevSeasonReward = br.ReadByte() != 0;

		setup.slot = new GalaxySlot[16];
		for (int i=0; i<setup.slot.Length; i++)
		{
			setup.slot[i] = (GalaxySlot)GalaxySlot.Parse(br);
		}
		
		return setup;
	}
}

/// <summary>
/// A 59-byte record: two 4-byte integers, four single bytes, 40 raw nickname bytes, 3 raw country
/// bytes and a 4-byte ability. The sid here is 4 bytes, unlike the 8-byte sids used for items.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct GalaxySlot
{
	public int sid;
	public int card_id;
	public byte final_league;
	public byte slot_index;
	public byte special_enchant_lv;
	public byte overdrive_lv;

	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)] 
	public byte[] nickname;

	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)] 
	public byte[] country;

	public int ability;
	
	public static object Parse(BinaryReader br)
	{
		// Nickname and country are kept as raw bytes, with no text decoding at this point.
		return new GalaxySlot() {
			sid = br.ReadInt32(), card_id = br.ReadInt32(), final_league = br.ReadByte(), slot_index = br.ReadByte(), special_enchant_lv = br.ReadByte(), overdrive_lv = br.ReadByte(), nickname = br.ReadBytes(40), country = br.ReadBytes(3), ability = br.ReadInt32()
		};
	}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_GalaxyInfoError
{
	public MsgBase msgBase;
	public byte error_code;
	
	public static object Parse(BinaryReader br)
	{
		SC_GalaxyInfoError setup = new SC_GalaxyInfoError();
		
		setup.msgBase = (MsgBase)MsgBase.Parse(br);
		setup.error_code = br.ReadByte();
		
		return setup;
	}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_GalaxyMatchTarget
{
	public MsgBase msgBase;
	public int target_sid;						//! user sid
	
	public CS_GalaxyMatchTarget()
	{
		msgBase.msg = MSG_COMMAND.CS_GALAXY_MATCH_TARGET;
		msgBase.size = Marshal.SizeOf(typeof(CS_GalaxyMatchTarget));
	}
	
	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, new object[] {
			msgBase, target_sid
		});
	}
}

/// <summary>
/// After one byte, 11 BasicCardEx records and then 6 BasicCard records are read through their own
/// Parse methods. Their sizes determine how far the stream advances.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_GalaxyMatchTarget
{
	public MsgBase msgBase;
	public byte target_ace_index;
	
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
	public BasicCardEx[] Card;
	
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)] 
	public BasicCard[] manager;
	
	public static object Parse(BinaryReader br)
	{
		SC_GalaxyMatchTarget setup = new SC_GalaxyMatchTarget();
		
		setup.msgBase = (MsgBase)MsgBase.Parse(br);
		setup.target_ace_index = br.ReadByte();
		
		setup.Card = new BasicCardEx[11];
		for (int i=0; i<setup.Card.Length; i++)
		{
			setup.Card[i] = (BasicCardEx)BasicCardEx.Parse(br);
		}
		
		setup.manager = new BasicCard[6];
		for (int i=0; i<setup.manager.Length; i++)
		{
			setup.manager[i] = (BasicCard)BasicCard.Parse(br);
		}
		
		return setup;
	}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_GalaxyMatchStart
{
	public MsgBase msgBase;
	public int target_sid;
	
	public CS_GalaxyMatchStart()
	{
		msgBase.msg = MSG_COMMAND.CS_GALAXY_MATCH_START;
		msgBase.size = Marshal.SizeOf(typeof(CS_GalaxyMatchStart));
	}
	
	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, new object[] {
			msgBase, target_sid
		});
	}
}

/// <summary>
/// The reply is a 4-byte integer followed by a 1-byte error code.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_GalaxyMatchStart
{
	public MsgBase msgBase;
	public int if_you_win_you_will_get_this_spirit_stone;
	public byte error_code;
	
	public static object Parse(BinaryReader br)
	{
		SC_GalaxyMatchStart setup = new SC_GalaxyMatchStart();
		
		setup.msgBase = (MsgBase)MsgBase.Parse(br);
		setup.if_you_win_you_will_get_this_spirit_stone = br.ReadInt32();
		setup.error_code = br.ReadByte();
		
		return setup;
	}
}

/// <summary>
/// The request is target_sid, match_score, first_score and result, which is 4 + 4 + 4 + 1 = 13
/// bytes after the header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_GalaxyMatchComplete
{
	public MsgBase msgBase;
	
	public int target_sid;
	public int match_score;

	public uint first_score;
	
	public byte result;
	
	public CS_GalaxyMatchComplete()
	{
		msgBase.msg = MSG_COMMAND.CS_GALAXY_MATCH_COMPLETE;
		msgBase.size = Marshal.SizeOf(typeof(CS_GalaxyMatchComplete));
	}
	
	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, new object[] {
			msgBase
		, target_sid
		, match_score
		, first_score
		, result
		});
	}
	
	/// <summary>
	/// The initializer runs the constructor first, which stamps msg and size. The parsed header
	/// assignment then replaces that stamped header.
	/// </summary>
	public static object Parse(BinaryReader br)
	{
		return new CS_GalaxyMatchComplete() {
msgBase = (MsgBase)MsgBase.Parse(br), target_sid = br.ReadInt32(), match_score = br.ReadInt32(), first_score = br.ReadUInt32(), result = br.ReadByte()
			
		};
	}
}

/// <summary>
/// The reply is read as three 4-byte integers followed by a 1-byte error code.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_GalaxyMatchComplete
{
	public MsgBase msgBase;
	public int earn_gp;
	public int earn_exp;
	public int match_reward_item_id;
	public byte error_code;
	
	public static object Parse(BinaryReader br)
	{
		SC_GalaxyMatchComplete setup = new SC_GalaxyMatchComplete();
		
		setup.msgBase = (MsgBase)MsgBase.Parse(br);
		setup.earn_gp = br.ReadInt32();
		setup.earn_exp = br.ReadInt32();
		setup.match_reward_item_id = br.ReadInt32();
		setup.error_code = br.ReadByte();
		
		return setup;
	}
}

/// <summary>
/// The 1-byte league value comes first, then five 4-byte integers, for 21 bytes after the header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_GalaxyLeagueComplete
{
	public MsgBase msgBase;
	public byte final_league;
	public int pvp_score;
	public int earn_score;
	public int earn_match_score;
	public int earn_gold;
	public int league_reward_item_id;
	
	public static object Parse(BinaryReader br)
	{
		SC_GalaxyLeagueComplete setup = new SC_GalaxyLeagueComplete();
		
		setup.msgBase = (MsgBase)MsgBase.Parse(br);
		setup.final_league = br.ReadByte();
		setup.pvp_score = br.ReadInt32();
		setup.earn_score = br.ReadInt32();
		setup.earn_match_score = br.ReadInt32();
		setup.earn_gold = br.ReadInt32();
		setup.league_reward_item_id = br.ReadInt32();

		return setup;
	}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_GalaxyLeagueReward
{
	public MsgBase msgBase;
	
	public CS_GalaxyLeagueReward()
	{
		msgBase.msg = MSG_COMMAND.CS_GALAXY_LEAGUE_REWARD;
		msgBase.size = Marshal.SizeOf(typeof(CS_GalaxyLeagueReward));
	}
	
	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, new object[] {
			msgBase
		});
	}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_GalaxyLeagueReward
{
	public MsgBase msgBase;
	public byte error_code;
	
	public static object Parse(BinaryReader br)
	{
		SC_GalaxyLeagueReward setup = new SC_GalaxyLeagueReward();
		
		setup.msgBase = (MsgBase)MsgBase.Parse(br);
		setup.error_code = br.ReadByte();

		return setup;
	}
}

#endregion
