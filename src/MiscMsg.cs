/*
 * Holds the request for the gacha page, which is only a stamped header, and its two replies. Each
 * reply reads the header through MsgBase.Parse and then its fields in declaration order, each as a
 * 4-byte integer, through an object initializer whose left-to-right order fixes the read sequence.
 */
using System.Runtime.InteropServices;
using System.IO;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_Gacha_Page
{
	public MsgBase msgBase;
	
	public CS_Gacha_Page()
	{
		msgBase.msg = MSG_COMMAND.CS_GACHA_PAGE;
		msgBase.size = Marshal.SizeOf(typeof(CS_Gacha_Page));
	}
	
	
	public void WriteArray(BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, new object[] {
			msgBase
		});
	}

}

/// <summary>
/// The reply is five 4-byte integers after the header, 20 bytes in all.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_Gacha_Page
{
	public MsgBase msgBase;
	public int index;
	public int event_manager;
	public int remain_second;
	public int premium_free_remain_second;
	public int buddypoint_free_remain_second;

	public static object Parse(BinaryReader br)
	{
		return new SC_Gacha_Page() {
			msgBase = (MsgBase)MsgBase.Parse(br), index = br.ReadInt32(), event_manager = br.ReadInt32(), remain_second = br.ReadInt32(), premium_free_remain_second = br.ReadInt32(), buddypoint_free_remain_second = br.ReadInt32()
		};
	}
}

/// <summary>
/// The reply carries the two trailing fields of SC_Gacha_Page in the same order, 8 bytes after the
/// header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_Gacha_Cooltime_Update
{
	public MsgBase msgBase;
	public int premium_free_remain_second;
	public int buddypoint_free_remain_second;

	public static object Parse(BinaryReader br)
	{
		return new SC_Gacha_Cooltime_Update() {
			msgBase = (MsgBase)MsgBase.Parse(br), premium_free_remain_second = br.ReadInt32(), buddypoint_free_remain_second = br.ReadInt32()
		};
	}
}
