/*
 * Asks the server for its date by sending list_num, then parses the reply. The reply holds
 * list_num, six 16-bit date and time parts, and a count. BasicEventDate is a headerless record of
 * a list number and two 20-byte date buffers, read in that order.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using System.IO;

/// 서버 Date를 얻기 위한 프로토ㅗ.

[StructLayout(LayoutKind.Sequential, Pack=1)]
public class CS_ServerDate
{
	public MsgBase msgBase;
	public int list_num;

	public CS_ServerDate()
	{
		msgBase.msg = MSG_COMMAND.CS_SERVERDATE;
		msgBase.size = Marshal.SizeOf(typeof(CS_ServerDate));
	}

	public void WriteArray(System.IO.BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, msgBase, list_num);
	}
};

// 서버 date를 얻기 위한 응답

[StructLayout(LayoutKind.Sequential, Pack=1)]
public class SC_ServerDate
{
	public MsgBase msgBase;
	public int list_num;
	public Int16 year;
	public Int16 month;
	public Int16 day;
	public Int16 hour;
	public Int16 minute;
	public Int16 second;
	public int count; 					// list_num 까지만 셋팅된다.

	static public System.Object Parse(System.IO.BinaryReader br)
	{
		SC_ServerDate li = new SC_ServerDate();
		li.msgBase = (MsgBase)MsgBase.Parse(br);
		li.list_num = br.ReadInt32();
		// Each part is a separate Int16, so year through second take 12 bytes. With list_num and
		// count, the payload is 20 bytes after the header.
		li.year = br.ReadInt16();
		li.month = br.ReadInt16();
		li.day = br.ReadInt16();
		li.hour = br.ReadInt16();
		li.minute = br.ReadInt16();
		li.second = br.ReadInt16();
		li.count = br.ReadInt32(); 
		return li;
	}
};

[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct BasicEventDate
{
	public int list_num;
	[MarshalAs(UnmanagedType.ByValArray,SizeConst=20)]
	public byte[] start_date; // 달력 편집기에서 지정한 순서.
	[MarshalAs(UnmanagedType.ByValArray,SizeConst=20)]
	public byte[] end_date; // 달력 편집기에서 지정한 순서.
	static public System.Object Parse(System.IO.BinaryReader br)
	{
		BasicEventDate li = new BasicEventDate();
		li.list_num = br.ReadInt32();
		// The dates stay raw bytes, and no text decoding happens here. One record is 4 + 20 + 20 =
		// 44 bytes.
		li.start_date = br.ReadBytes(20);
		li.end_date = br.ReadBytes(20);
		return li;
	}
};
