/*
 * Club setting request plus system message types. The two system message replies share one layout,
 * a 40-byte nickname and three 32-bit ints after the header, and are parsed the same way. The item
 * variant is an outgoing message built with the S2S_SYSTEM_CHANNEL_MESSAGE command. It carries a
 * BasicItemInfo after the same fields, so its header size includes that struct.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using System.IO;

/// 클럽 설정 요청
[StructLayout(LayoutKind.Sequential, Pack=1)]
public class CS_Set_Club
{
	public MsgBase msgBase;
	public int club_sid;
	public CS_Set_Club() 
	{
		msgBase.msg = MSG_COMMAND.CS_SET_CLUB;
		msgBase.size = Marshal.SizeOf(typeof(CS_Set_Club));
	}
	public void WriteArray(System.IO.BinaryWriter bw)
	{
		// Header followed by the 4-byte club_sid.
		CNetConverter.WriteFields(bw, msgBase, club_sid);	
	}
};

/// 시스템 메시지
[StructLayout(LayoutKind.Sequential, Pack=1)]
public class SC_System_Message
{
	public MsgBase msgBase;
	[MarshalAs(UnmanagedType.ByValArray,SizeConst=40)]
	public byte[] nickname;
	public System.Int32 get_type;
	public System.Int32 get;
	public System.Int32 param;
	static public System.Object Parse(System.IO.BinaryReader br)
	{
		SC_System_Message li = new SC_System_Message();
		li.msgBase = (MsgBase)MsgBase.Parse(br);
		// 40 + 4 + 4 + 4 = 52 bytes follow the header.
		li.nickname = br.ReadBytes(40);
		li.get_type = br.ReadInt32();
		li.get = br.ReadInt32();
		li.param = br.ReadInt32();
		return li;
	}
};
/// 시스템 메시지
[StructLayout(LayoutKind.Sequential, Pack=1)]
public class SC_System_Channel_Message
{
	public MsgBase msgBase;
	[MarshalAs(UnmanagedType.ByValArray,SizeConst=40)]
	public byte[] nickname;
	public System.Int32 get_type;
	public System.Int32 get;
	public System.Int32 param;
	static public System.Object Parse(System.IO.BinaryReader br)
	{
		SC_System_Channel_Message li = new SC_System_Channel_Message();
		li.msgBase = (MsgBase)MsgBase.Parse(br);
		li.nickname = br.ReadBytes(40);
		li.get_type = br.ReadInt32();
		li.get = br.ReadInt32();
		li.param = br.ReadInt32();
		return li;
	}
};

/// 시스템 메시지
[StructLayout(LayoutKind.Sequential, Pack=1)]
public class CS_System_Channel_Message_Item
{
	public MsgBase msgBase;
	[MarshalAs(UnmanagedType.ByValArray,SizeConst=40)]
	public byte[] nickname;
	public System.Int32 get_type;
	public System.Int32 get;
	public System.Int32 param;
	public BasicItemInfo item;
	public CS_System_Channel_Message_Item() 
	{
		msgBase.msg = MSG_COMMAND.S2S_SYSTEM_CHANNEL_MESSAGE;
		msgBase.size = Marshal.SizeOf(typeof(CS_System_Channel_Message_Item));
		// Only nickname is allocated here; item is not assigned and is left for the caller to set
		// before WriteArray.
		nickname = new byte[40];
	}
	public void WriteArray(System.IO.BinaryWriter bw)
	{
		// Fields go out in declaration order, with item last.
		CNetConverter.WriteFields(bw, msgBase, nickname, get_type, get, param, item);
	}
};
