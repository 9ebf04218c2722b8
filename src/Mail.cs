/*
 * Defines the mail messages: four header-led requests (load, open, delete and item receive), three
 * of which carry a mail_sid. It also defines parsers for the load, open and delete replies, plus
 * two record types. SC_MailDelete embeds BasicMailUpdate inline, while BasicMailListNode has its
 * own Parse that reads one record from the reader it is given. Every Parse reads fields in
 * declaration order, so the order of the reads is the wire layout.
 */
using System.IO;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_MailLoad {
	public MsgBase msgBase;

	public CS_MailLoad() {
		msgBase.msg = MSG_COMMAND.CS_MAIL_LOAD;
		msgBase.size = Marshal.SizeOf(typeof(CS_MailLoad));
	}

	public void WriteArray(System.IO.BinaryWriter bw) {
		CNetConverter.WriteFields(
				bw, 
				msgBase);
	}
};
//-----------

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_MailOpen {
	/// <summary>
	/// CS_MailOpen, CS_MailDelete and CS_MailItemReceive share one layout: the header plus an
	/// 8-byte mail_sid. Only the command id in msgBase distinguishes them.
	/// </summary>
	public MsgBase msgBase;
	public long mail_sid;

	public CS_MailOpen() {
		msgBase.msg = MSG_COMMAND.CS_MAIL_OPEN;
		msgBase.size = Marshal.SizeOf(typeof(CS_MailOpen));
	}

	public void WriteArray(System.IO.BinaryWriter bw) {
		CNetConverter.WriteFields(
				bw, 
				msgBase,
				mail_sid);
	}
};
//----------

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_MailDelete {
	public MsgBase msgBase;
	public long mail_sid;

	public CS_MailDelete() {
		msgBase.msg = MSG_COMMAND.CS_MAIL_DELETE;
		msgBase.size = Marshal.SizeOf(typeof(CS_MailDelete));
	}

	public void WriteArray(System.IO.BinaryWriter bw) {
		CNetConverter.WriteFields(
				bw, 
				msgBase,
				mail_sid);
	}
};
//---------

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_MailItemReceive {
	public MsgBase msgBase;
	public long mail_sid;

	public CS_MailItemReceive() {
		msgBase.msg = MSG_COMMAND.CS_MAIL_ITEM_RECEIVE;
		msgBase.size = Marshal.SizeOf(typeof(CS_MailItemReceive));
	}

	public void WriteArray(System.IO.BinaryWriter bw) {
		CNetConverter.WriteFields(
				bw, 
				msgBase,
				mail_sid);
	}
};
//---------------

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_MailLoad {
	public MsgBase msgBase;
	public int result;
	/// <summary>
	/// Parse ends after count and reads no list records itself.
	/// </summary>
	public int count;

	public static object Parse(BinaryReader br) {
		var package = new SC_MailLoad();

		package.msgBase = (MsgBase) MsgBase.Parse (br);
		package.result = br.ReadInt32 ();
		package.count = br.ReadInt32 ();

		return package;
	}
};

//--------
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_MailOpen {
	public MsgBase msgBase;
	public long handle;

	[MarshalAs (UnmanagedType.ByValArray, SizeConst=40)]
	public byte[] nickname;
	[MarshalAs (UnmanagedType.ByValArray, SizeConst=20)]
	public byte[] date;
	/// <summary>
	/// Parse ends at len_content and reads no bytes beyond it.
	/// </summary>
	public ushort len_content;

	public static object Parse(BinaryReader br) {
		var package = new SC_MailOpen ();
		package.msgBase = (MsgBase) MsgBase.Parse (br);
		package.handle = br.ReadInt64 ();
		package.nickname = br.ReadBytes (40);
		package.date = br.ReadBytes (20);
		package.len_content = br.ReadUInt16 ();

		return package;
	}
};

//-----------

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_MailDelete {
	public MsgBase msgBase;
	public int result;
	/// <summary>
	/// Read inline right after result, which makes the body 4 + 9 = 13 bytes.
	/// </summary>
	public BasicMailUpdate info;

	public static object Parse(BinaryReader br) {
		var package = new SC_MailDelete ();

		package.msgBase = (MsgBase) MsgBase.Parse (br);
		package.result = br.ReadInt32 ();
		package.info = (BasicMailUpdate) BasicMailUpdate.Parse (br);

		return package;
	}
};

//-------




[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class BasicMailListNode {
	public long handle;

	[MarshalAs (UnmanagedType.ByValArray, SizeConst=72)]
	public byte[] subject;
	[MarshalAs (UnmanagedType.ByValArray, SizeConst=40)]
	public byte[] nickname;
	public byte type;
	public int param1;
	public int param2;
	public int param3;
	public int param4;
	public byte seal;
	[MarshalAs (UnmanagedType.ByValArray, SizeConst=20)]
	public byte[] date;
	public int remain_second;

	/// <summary>
	/// Reads one 162-byte record: 8 for handle, 72 for subject, 40 for nickname, 1 for type, four
	/// 4-byte params, 1 for seal, 20 for date and 4 for remain_second. subject, nickname and date
	/// stay as raw bytes.
	/// </summary>
	public static object Parse(BinaryReader br) {
		var package = new BasicMailListNode ();

		package.handle = br.ReadInt64 ();
		package.subject = br.ReadBytes (72);
		package.nickname = br.ReadBytes (40);
		package.type = br.ReadByte ();
		package.param1 = br.ReadInt32 ();
		package.param2 = br.ReadInt32 ();
		package.param3 = br.ReadInt32 ();
		package.param4 = br.ReadInt32 ();
		package.seal = br.ReadByte ();
		package.date = br.ReadBytes (20);
		package.remain_second = br.ReadInt32 ();

		return package;
	}
};
//--------

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BasicMailUpdate {
	public long handle;
	public byte seal;

	/// <summary>
	/// A 9-byte record made of an 8-byte handle and a 1-byte seal. Because it is a struct, it is
	/// copied by value into SC_MailDelete.info.
	/// </summary>
	public static object Parse(BinaryReader br) {
		var package = new BasicMailUpdate ();

		package.handle = br.ReadInt64 ();
		package.seal = br.ReadByte ();

		return package;
	}
};
