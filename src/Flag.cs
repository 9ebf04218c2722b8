/*
 * Holds two client requests and one reply. CS_Flag sends a fixed-width flag id and value,
 * CS_DefaultCard sends an index, and SC_DefaultCard reads back a result and the index.
 */
using System.IO;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_Flag {
	public MsgBase msgBase;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
	public byte[] szFlagId = new byte[20];
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
	public byte[] szFlagValue = new byte[20];

	public CS_Flag() {
		msgBase.msg = MSG_COMMAND.CS_FLAG;
		msgBase.size = Marshal.SizeOf(typeof(CS_Flag));
	}

	public void WriteArray(System.IO.BinaryWriter bw) {
		CNetConverter.WriteFields(
				bw,
				msgBase, 
				szFlagId,
				szFlagValue);
	}
};
	
//------------

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_DefaultCard {
	public MsgBase msgBase;
	public int index;

	public CS_DefaultCard() {
		msgBase.msg = MSG_COMMAND.CS_DEFAULT_CARD;
		msgBase.size = Marshal.SizeOf(typeof(CS_DefaultCard));
	}

	public void WriteArray(System.IO.BinaryWriter bw) {
		CNetConverter.WriteFields(
				bw,
				msgBase, 
				index);
	}
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_DefaultCard {
	public MsgBase msgBase;
	public int result;
	public int index;

	public static object Parse(BinaryReader br) {
		var package = new SC_DefaultCard();

		package.msgBase = (MsgBase) MsgBase.Parse(br);
		package.result = br.ReadInt32 ();
		package.index = br.ReadInt32 ();

		return package;
	}
};
