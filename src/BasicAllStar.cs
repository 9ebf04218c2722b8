/*
 * Defines the packed wire messages for the all-star room flow. Each CS_ class is built by the
 * client: its constructor stamps the command id and the class's own marshalled size into msgBase,
 * and WriteArray hands the fields to CNetConverter.WriteFields in declaration order. Each SC_
 * class rebuilds a reply from a BinaryReader through a static Parse, which reads MsgBase first and
 * then every field in declaration order, little-endian. BasicAllStarSlotInfo and
 * BasicAllStarContribution are parsed inline by the replies that hold them, so their read order is
 * part of those replies' layout.
 */
using System.IO;
using System.Runtime.InteropServices;

/// <summary>
/// Sequential layout with Pack = 1 makes Marshal.SizeOf sum the field sizes with no padding, and
/// that sum is what the constructor writes into msgBase.size. A request with only a header
/// therefore reports just the MsgBase size.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_AllStarList {
	public MsgBase		msgBase;

	public CS_AllStarList() {
		msgBase.msg		= MSG_COMMAND.CS_ALLSTAR_LIST;
		msgBase.size	= Marshal.SizeOf(typeof(CS_AllStarList));
	}

	/// <summary>
	/// The argument order is the wire order. A field that is declared but left out here is still
	/// counted in msgBase.size, because the size comes from the declarations.
	/// </summary>
	public void WriteArray(System.IO.BinaryWriter bw) {
		CNetConverter.WriteFields(
				bw,
				msgBase);
	}
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_AllStarList {
	public MsgBase	msgBase;
	/// <summary>
	/// Parse stops after this int and leaves any further bytes in the reader.
	/// </summary>
	public int count;

	/// <summary>
	/// Returns object, so callers cast the result back, as the other Parse results are cast in this
	/// file. ReadInt32 throws EndOfStreamException if the stream ends before four bytes are read.
	/// </summary>
	public static object Parse(BinaryReader br) {
		var package = new SC_AllStarList();

		package.msgBase	= (MsgBase) MsgBase.Parse(br);
		package.count = br.ReadInt32 ();

		return package;
	}
};

//---------------------------

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_MyAllStar {
	public MsgBase		msgBase;

	public CS_MyAllStar() {
		msgBase.msg		= MSG_COMMAND.CS_MY_ALLSTAR;
		msgBase.size	= Marshal.SizeOf(typeof(CS_MyAllStar));
	}

	public void WriteArray(System.IO.BinaryWriter bw) {
		CNetConverter.WriteFields(
				bw,
				msgBase);
	}
};

/// <summary>
/// After the header the body is 22 bytes: 8 for room_sid, 4 for total_other_room_cnt, 1 for
/// my_room_join_cnt, 4 for remain_time, 4 for match_id and 1 for raid_level. No field carries a
/// tag, so the reads must stay in exactly this order.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_MyAllStar {
	public MsgBase		msgBase;
	public long room_sid;
	public int total_other_room_cnt;
	public byte my_room_join_cnt;
	public uint remain_time;
	public int match_id;
	public byte raid_level;

	public static object Parse(BinaryReader br) {
		var package = new SC_MyAllStar();

		package.msgBase	= (MsgBase) MsgBase.Parse(br);
		package.room_sid = br.ReadInt64 ();
		package.total_other_room_cnt = br.ReadInt32 ();
		package.my_room_join_cnt = br.ReadByte ();
		package.remain_time = br.ReadUInt32 ();
		package.match_id = br.ReadInt32 ();
		package.raid_level = br.ReadByte ();

		return package;
	}
};

//---------------

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_AllStarJoin {
	public MsgBase		msgBase;
	public long room_sid;
	public long card_sid;
	public byte reserved_join_pos;

	public CS_AllStarJoin() {
		msgBase.msg		= MSG_COMMAND.CS_ALLSTAR_JOIN;
		// With Pack = 1 the size is the MsgBase size plus 17 bytes: 8 for room_sid, 8 for card_sid
		// and 1 for reserved_join_pos.
		msgBase.size	= Marshal.SizeOf(typeof(CS_AllStarJoin));
	}

	public void WriteArray(System.IO.BinaryWriter bw) {
		CNetConverter.WriteFields(
				bw,
				msgBase,
				room_sid,
				card_sid,
				reserved_join_pos);
	}
};

/// <summary>
/// This struct is read inline by SC_AllStarJoin.Parse. Its Parse consumes 65 bytes
/// (1+1+4+4+4+2+1+40+8), which matches the packed size given by the SizeConst values.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BasicAllStarSlotInfo {
	public byte joined_pos;
	public byte joined_status;

	[MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
	public byte[] passive_lv;

	public int card_id;
	public int user_handle;
	public ushort card_lv;
	public byte is_owner_card;

	[MarshalAs(UnmanagedType.ByValArray, SizeConst=40)]
	public byte[] nickname;

	public ushort iPOWplusCnt;
	public ushort iTECplusCnt;
	public ushort iPHYplusCnt;
	public ushort iSPDplusCnt;

	public static object Parse(BinaryReader br) {
		var info = new BasicAllStarSlotInfo();

		info.joined_pos = br.ReadByte ();
		info.joined_status = br.ReadByte ();
		// ReadBytes returns a new array and may return fewer than 4 bytes if the stream ends,
		// whereas ReadInt32 throws instead. The same applies to the 40-byte nickname below.
		info.passive_lv = br.ReadBytes (4);
		info.card_id = br.ReadInt32 ();
		info.user_handle = br.ReadInt32 ();
		info.card_lv = br.ReadUInt16 ();
		info.is_owner_card = br.ReadByte ();
		// The nickname is kept as raw bytes; no text decoding happens here.
		info.nickname = br.ReadBytes (40);
		info.iPOWplusCnt = br.ReadUInt16 ();
		info.iTECplusCnt = br.ReadUInt16 ();
		info.iPHYplusCnt = br.ReadUInt16 ();
		info.iSPDplusCnt = br.ReadUInt16 ();

		return info;
	}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_AllStarJoin {
	public MsgBase		msgBase;
	public long room_sid;
	public BasicAllStarSlotInfo joined_info;

	/// <summary>
	/// The slot record is parsed in place right after room_sid, so the body after the header is 8 +
	/// 65 = 73 bytes.
	/// </summary>
	public static object Parse(BinaryReader br) {
		var package = new SC_AllStarJoin();

		package.msgBase	= (MsgBase) MsgBase.Parse(br);
		package.room_sid = br.ReadInt64 ();
		package.joined_info = (BasicAllStarSlotInfo) BasicAllStarSlotInfo.Parse (br);

		return package;
	}
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_AllStarJoinFail {
	public MsgBase		msgBase;
	public byte error_code;

	public static object Parse(BinaryReader br) {
		var package = new SC_AllStarJoinFail();

		package.msgBase	= (MsgBase) MsgBase.Parse(br);
		package.error_code = br.ReadByte ();

		return package;
	}
};

//-----------

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_EnterRoom {
	public MsgBase		msgBase;
	public long room_sid;
	public byte flag;

	public CS_EnterRoom() {
		msgBase.msg		= MSG_COMMAND.CS_ENTER_ROOM;
		msgBase.size	= Marshal.SizeOf(typeof(CS_EnterRoom));
	}

	public void WriteArray(System.IO.BinaryWriter bw) {
		CNetConverter.WriteFields(
				bw,
				msgBase,
				room_sid,
				flag);
	}
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_EnterRoom {
	public MsgBase msgBase;
	public long room_sid;
	public int my_reservation_index;
	public byte flag;
	public byte hero_open;
	public byte raid_level;
	public int match_id;
	/// <summary>
	/// The body is 23 bytes (8+4+1+1+1+4+4). count is the last value read, and nothing after it is
	/// consumed.
	/// </summary>
	public int count;

	public static object Parse(BinaryReader br) {
		var package = new SC_EnterRoom();

		package.msgBase	= (MsgBase) MsgBase.Parse(br);
		package.room_sid = br.ReadInt64 ();
		package.my_reservation_index = br.ReadInt32 ();
		package.flag = br.ReadByte ();
		package.hero_open = br.ReadByte ();
		package.raid_level = br.ReadByte ();
		package.match_id = br.ReadInt32 ();
		package.count = br.ReadInt32 ();

		return package;
	}
};

//------------

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_AllStarMatchStart {
	public MsgBase		msgBase;
	public long room_sid;
	public int match_id;

	public CS_AllStarMatchStart() {
		msgBase.msg		= MSG_COMMAND.CS_ALLSTAR_MATCH_START;
		msgBase.size	= Marshal.SizeOf(typeof(CS_AllStarMatchStart));
	}

	public void WriteArray(System.IO.BinaryWriter bw) {
		CNetConverter.WriteFields(
				bw,
				msgBase,
				room_sid,
				match_id);
	}
};

/// <summary>
/// The three arrays are parallel: index i of reward_card_id, reward_card_lv and isnewcard describes
/// the same reward. On the wire, however, all five ids come first, then all five levels, then five
/// flag bytes, giving 8+4+20+20+5 = 57 bytes after the header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_AllStarMatchStart {
	public MsgBase		msgBase;
	public long room_sid;
	public int match_id;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=5)]
	public int[] reward_card_id;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=5)]
	public int[] reward_card_lv;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=5)]
	public byte[] isnewcard;

	public static object Parse(BinaryReader br) {
		var package = new SC_AllStarMatchStart();

		package.msgBase	= (MsgBase) MsgBase.Parse(br);
		package.room_sid = br.ReadInt64 ();
		package.match_id = br.ReadInt32 ();

		package.reward_card_id = new int[5];
		// Each array is allocated at 5 before its loop, so the loop count follows that allocation.
		// Changing the allocation without changing the SizeConst shifts every later read.
		for (int i = 0; i < package.reward_card_id.Length; i++) {
			package.reward_card_id [i] = br.ReadInt32 ();
		}

		package.reward_card_lv = new int[5];
		for (int i = 0; i < package.reward_card_lv.Length; i++) {
			package.reward_card_lv [i] = br.ReadInt32 ();
		}
		package.isnewcard = br.ReadBytes (5);

		return package;
	}
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_AllStarMatchStartFail {
	public MsgBase		msgBase;
	public long room_sid;
	public byte error_code;

	public static object Parse(BinaryReader br) {
		var package = new SC_AllStarMatchStartFail();

		package.msgBase	= (MsgBase) MsgBase.Parse(br);
		package.room_sid = br.ReadInt64 ();
		package.error_code = br.ReadByte ();

		return package;
	}
};

//------------

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_AllStarMatchComplete {
	public MsgBase		msgBase;
	public long room_sid;
	public int match_id;
	public byte point;
	public byte lose_point;
	/// <summary>
	/// SizeConst = 3 makes Marshal.SizeOf count 12 bytes here, whatever array is assigned later.
	/// msgBase.size is therefore the MsgBase size plus 26 (8+4+1+1+12).
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=3)]
	public int[] contribution;

	public CS_AllStarMatchComplete() {
		msgBase.msg		= MSG_COMMAND.CS_ALLSTAR_MATCH_COMPLETE;
		msgBase.size	= Marshal.SizeOf(typeof(CS_AllStarMatchComplete));
		// Allocated here so WriteArray has an array to pass even if the caller sets no
		// contributions. The three entries start at zero and are filled in place.
		contribution = new int[3];
	}

	public void WriteArray(System.IO.BinaryWriter bw) {
		CNetConverter.WriteFields(
				bw,
				msgBase,
				room_sid,
				match_id,
				point,
				lose_point,
				contribution);
	}
};

/// <summary>
/// The body after the header is 24 bytes. get_exp and get_gold are 16-bit unsigned, so they top out
/// at 65535; get_cash and get_gp are 32-bit unsigned.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_AllStarMatchComplete {
	public MsgBase		msgBase;
	public long		room_sid;
	public int		match_id;
	public ushort	get_exp;
	public ushort	get_gold;
	public uint		get_cash;
	public uint		get_gp;

	public static object Parse(BinaryReader br) {
		var package = new SC_AllStarMatchComplete();

		package.msgBase	= (MsgBase) MsgBase.Parse(br);
		package.room_sid= br.ReadInt64();
		package.match_id= br.ReadInt32();
		package.get_exp = br.ReadUInt16();
		package.get_gold = br.ReadUInt16();
		package.get_cash = br.ReadUInt32();
		package.get_gp = br.ReadUInt32();

		return package;
	}
};
//----------

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_AllStarReward {
	public MsgBase		msgBase;
	public long room_sid;

	public CS_AllStarReward() {
		msgBase.msg		= MSG_COMMAND.CS_ALLSTAR_REWARD;
		msgBase.size	= Marshal.SizeOf(typeof(CS_AllStarReward));
	}

	public void WriteArray(System.IO.BinaryWriter bw) {
		CNetConverter.WriteFields(
				bw,
				msgBase,
				room_sid);
	}
};

/// <summary>
/// This struct is read inline three times by SC_AllStarReward.Parse. Each record is 58 bytes
/// (1+4+2+1+4+40+4+2), so any change here shifts the records that follow it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BasicAllStarContribution {
	public byte rank;
	public int user_handle;
	public ushort lv;
	public byte prev_joined_pos;
	public int joined_card_id;

	[MarshalAs (UnmanagedType.ByValArray, SizeConst=40)]
	public byte[] nickname;
	public int contribution_reward_card_id;
	public ushort contribution_reward_card_lv;

	public static object Parse(BinaryReader br) {
		var info = new BasicAllStarContribution();

		info.rank = br.ReadByte ();
		info.user_handle = br.ReadInt32 ();
		info.lv = br.ReadUInt16 ();
		info.prev_joined_pos = br.ReadByte ();
		info.joined_card_id = br.ReadInt32 ();
		info.nickname = br.ReadBytes (40);
		info.contribution_reward_card_id = br.ReadInt32 ();
		info.contribution_reward_card_lv = br.ReadUInt16 ();

		return info;
	}
}

/// <summary>
/// The body after the header is 8 for room_sid, 6 for the main reward (id and level), 6 for the
/// creator reward, and then 3 x 58 contribution records, 194 bytes in all.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_AllStarReward {
	public MsgBase		msgBase;
	public long room_sid;
	public int main_reward_card_id;
	public ushort main_reward_card_lv;
	public int creator_reward_card_id;
	public ushort creator_reward_card_lv;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=3)]
	public BasicAllStarContribution[] cont;

	public static object Parse(BinaryReader br) {
		var package = new SC_AllStarReward();

		package.msgBase	= (MsgBase) MsgBase.Parse(br);
		package.room_sid = br.ReadInt64 ();
		package.main_reward_card_id = br.ReadInt32 ();
		package.main_reward_card_lv = br.ReadUInt16 ();
		package.creator_reward_card_id = br.ReadInt32 ();
		package.creator_reward_card_lv = br.ReadUInt16 ();
		package.cont = new BasicAllStarContribution[3];
		// Exactly three records are read, in wire order, so cont[0] holds the first record on the
		// wire.
		for (int i = 0; i < package.cont.Length; i++) {
			package.cont [i] = (BasicAllStarContribution) BasicAllStarContribution.Parse (br);
		}

		return package;
	}
};

//----------

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_AllStarGetReward {
	public MsgBase		msgBase;
	public long room_sid;
	public byte my_contiribution_rank;

	public CS_AllStarGetReward() {
		msgBase.msg		= MSG_COMMAND.CS_ALLSTAR_GET_REWARD;
		msgBase.size	= Marshal.SizeOf(typeof(CS_AllStarGetReward));
	}

	public void WriteArray(System.IO.BinaryWriter bw) {
		CNetConverter.WriteFields(
				bw,
				msgBase, 
				room_sid,
				my_contiribution_rank);
	}
};

/// <summary>
/// After error_code come three reward groups of the same shape: a 4-byte card id, a 2-byte level
/// and a 1-byte new-card flag. That gives 1 + 3 x 7 = 22 bytes after the header, and Parse reads
/// every group whatever error_code holds.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_AllStarGetReward {
	public MsgBase		msgBase;
	public byte error_code;
	public int get_card_main_reward;
	public ushort get_card_lv_main_reward;
	public byte get_isnewcard;
	public int creator_card_reward;
	public ushort creator_card_reward_lv;
	public byte create_isnewcard;
	public int contribution_card_reward;
	public ushort contribution_card_reward_lv;
	public byte contribution_isnewcard;

	public static object Parse(BinaryReader br) {
		var package = new SC_AllStarGetReward();

		package.msgBase	= (MsgBase) MsgBase.Parse(br);
		package.error_code = br.ReadByte ();
		package.get_card_main_reward = br.ReadInt32 ();
		package.get_card_lv_main_reward = br.ReadUInt16 ();
		package.get_isnewcard = br.ReadByte ();
		package.creator_card_reward = br.ReadInt32 ();
		package.creator_card_reward_lv = br.ReadUInt16 ();
		package.create_isnewcard = br.ReadByte ();
		package.contribution_card_reward = br.ReadInt32 ();
		package.contribution_card_reward_lv = br.ReadUInt16 ();
		package.contribution_isnewcard = br.ReadByte ();

		return package;
	}
};

//-------

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_AllStarJoinCancel {
	public MsgBase		msgBase;
	public long room_sid;

	/// <summary>
	/// This has the same header-plus-room_sid layout as CS_AllStarReward. Only the command id set
	/// here tells the two apart.
	/// </summary>
	public CS_AllStarJoinCancel() {
		msgBase.msg		= MSG_COMMAND.CS_ALLSTAR_JOIN_CANCEL;
		msgBase.size	= Marshal.SizeOf(typeof(CS_AllStarJoinCancel));
	}

	public void WriteArray(System.IO.BinaryWriter bw) {
		CNetConverter.WriteFields(
				bw,
				msgBase, 
				room_sid);
	}
};
