/*
 * Defines the transfer-market messages, plus standalone updates for GP and cost. Requests stamp
 * their command id and packed size in the constructor and pass their fields to
 * CNetConverter.WriteFields. Replies are rebuilt from a BinaryReader, header first, in declaration
 * order. Market, reload, buy and slot-plus each have a request and a reply, and most of those
 * replies carry just a 4-byte result. SC_TransferUpdate carries the market state, including five
 * transfer ids read as a fixed block.
 */
using System.IO;
using System.Runtime.InteropServices;

/// <summary>
/// The body after the header is 44 bytes: three ints, five transfer ids (20 bytes), two unsigned
/// 32-bit second counts and season. The id array is allocated at 5 to match its SizeConst before
/// the loop fills it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_TransferUpdate {
	public MsgBase msgBase;
	public int slot;
	public int reload_free;
	public int reload_remain_next_refill_time;

	[MarshalAs (UnmanagedType.ByValArray, SizeConst=5)]
	public int[] transfer_id;

	public uint remain_second;
	public uint manager_remain_second;
	public int season;

	public static object Parse(BinaryReader br) {
		var package = new SC_TransferUpdate();

		package.msgBase = (MsgBase) MsgBase.Parse(br);
		package.slot = br.ReadInt32 ();
		package.reload_free = br.ReadInt32 ();
		package.reload_remain_next_refill_time = br.ReadInt32 ();

		package.transfer_id = new int[5];
		for (int i = 0; i < package.transfer_id.Length; i++) {
			package.transfer_id [i] = br.ReadInt32 ();
		}
		package.remain_second = br.ReadUInt32 ();
		package.manager_remain_second = br.ReadUInt32 ();
		package.season = br.ReadInt32 ();

		return package;
	}
};

//--------------

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_TransferMarket {
	public MsgBase msgBase;
	public int result;

	public static object Parse(BinaryReader br) {
		var package = new SC_TransferMarket ();

		package.msgBase = (MsgBase) MsgBase.Parse (br);
		package.result = br.ReadInt32 ();
	
		return package;
	}
};
	
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_TransferMarket {
	public MsgBase msgBase;

	public CS_TransferMarket() {
		msgBase.msg = MSG_COMMAND.CS_TRANSFER_MARKET;
		msgBase.size = Marshal.SizeOf(typeof(CS_TransferMarket));
	}

	public void WriteArray(System.IO.BinaryWriter bw) {
		CNetConverter.WriteFields(
				bw,
				msgBase);
	}
};

//-------

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_TransferReload {
	public MsgBase msgBase;
	public int result;

	public static object Parse(BinaryReader br) {
		var package = new SC_TransferReload ();

		package.msgBase = (MsgBase) MsgBase.Parse (br);
		package.result = br.ReadInt32 ();

		return package;
	}
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_TransferReload {
	public MsgBase msgBase;
	/// <summary>
	/// usetype is sent as a 4-byte int right after the header; its value is not checked here.
	/// </summary>
	public int usetype;

	public CS_TransferReload() {
		msgBase.msg = MSG_COMMAND.CS_TRANSFER_RELOAD;
		msgBase.size = Marshal.SizeOf(typeof(CS_TransferReload));
	}

	public void WriteArray(System.IO.BinaryWriter bw) {
		CNetConverter.WriteFields(
				bw,
				msgBase,
				usetype);
	}
};

//-------

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_TransferBuy {
	/// <summary>
	/// The body is 22 bytes: result, type, an 8-byte card_sid and card_id, then clover and
	/// isnewcard as single bytes. All fields are read whatever result holds.
	/// </summary>
	public MsgBase msgBase;
	public int result;
	public int type;
	public long card_sid;
	public int card_id;
	public byte clover;
	public byte isnewcard;

	public static object Parse(BinaryReader br) {
		var package = new SC_TransferBuy ();

		package.msgBase = (MsgBase) MsgBase.Parse (br);
		package.result = br.ReadInt32 ();
		package.type = br.ReadInt32 ();
		package.card_sid = br.ReadInt64 ();
		package.card_id = br.ReadInt32 ();
		package.clover = br.ReadByte ();
		package.isnewcard = br.ReadByte ();

		return package;
	}
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_TransferBuy {
	public MsgBase msgBase;
	/// <summary>
	/// index is sent as a plain 4-byte int and is not range-checked here.
	/// </summary>
	public int index;

	public CS_TransferBuy() {
		msgBase.msg = MSG_COMMAND.CS_TRANSFER_BUY;
		msgBase.size = Marshal.SizeOf(typeof(CS_TransferBuy));
	}

	public void WriteArray(System.IO.BinaryWriter bw) {
		CNetConverter.WriteFields(
				bw,
				msgBase,
				index);
	}
};

//--------
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_TransferSlotPlus {
	public MsgBase msgBase;
	public int result;

	public static object Parse(BinaryReader br) {
		var package = new SC_TransferSlotPlus ();

		package.msgBase = (MsgBase) MsgBase.Parse (br);
		package.result = br.ReadInt32 ();

		return package;
	}
};
	
/// <summary>
/// This request is header only, like CS_TransferMarket; the command id set in the constructor is
/// the whole request.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_TransferSlotPlus {
	public MsgBase msgBase;

	public CS_TransferSlotPlus() {
		msgBase.msg = MSG_COMMAND.CS_TRANSFER_SLOT_PLUS;
		msgBase.size = Marshal.SizeOf(typeof(CS_TransferSlotPlus));
	}

	public void WriteArray(System.IO.BinaryWriter bw) {
		CNetConverter.WriteFields(
				bw,
				msgBase);
	}
};


//---------

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_UpdateGP {
	public MsgBase msgBase;
	/// <summary>
	/// GP is read as a signed 64-bit value, which is wider than the unsigned 32-bit get_gp in the
	/// all-star match reply.
	/// </summary>
	public long GP;		// GP

	public static object Parse(BinaryReader br) {
		var package = new SC_UpdateGP ();
		package.msgBase = (MsgBase) MsgBase.Parse (br);
		package.GP = br.ReadInt64 ();

		return package;
	}
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_UpdateCost {
	public MsgBase msgBase;
	/// <summary>
	/// cost is 16-bit unsigned, so it holds 0 to 65535.
	/// </summary>
	public ushort cost;

	public static object Parse(BinaryReader br) {
		var package = new SC_UpdateCost ();
		package.msgBase = (MsgBase) MsgBase.Parse (br);
		package.cost = br.ReadUInt16 ();

		return package;
	}
};
