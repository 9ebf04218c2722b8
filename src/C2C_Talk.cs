/*
 * Chat wire messages: C2C_Talk goes out through WriteArray and comes back through Parse, while the
 * switch request, its reply and the ignore reply each travel in one direction only. Every type
 * starts with a MsgBase header. Constructors fill that header with the command and the
 * Marshal.SizeOf total. Parse always reads the header first, then the fields in declaration order.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using System.IO;

/// 채팅 패킷
[StructLayout(LayoutKind.Sequential, Pack=1)]
public class C2C_Talk
{
	public MsgBase msgBase;
	public byte type; // 타입
	[MarshalAs(UnmanagedType.ByValArray,SizeConst=40)]
	public byte[] nickname;
	[MarshalAs(UnmanagedType.ByValArray,SizeConst=1024)]
	public byte[] chat;
	public C2C_Talk() 
	{
		msgBase.msg = MSG_COMMAND.C2C_TALK;
		// With Pack=1 there is no padding, so the size is the header plus 1 + 40 + 1024 = 1065
		// bytes. The buffers allocated below must keep those lengths to match it.
		msgBase.size = Marshal.SizeOf(typeof(C2C_Talk));
		nickname = new byte[40];
		chat = new byte[1024];
	}
	public void WriteArray(System.IO.BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, msgBase, type, nickname, chat);	
	}
	static public System.Object Parse(System.IO.BinaryReader br)
	{
		C2C_Talk li = new C2C_Talk();
		li.msgBase = (MsgBase)MsgBase.Parse(br);			
		li.type = br.ReadByte();
		// ReadBytes returns fewer bytes instead of throwing when the stream ends early, so a short
		// packet gives truncated arrays.
		li.nickname = br.ReadBytes(40);
		li.chat = br.ReadBytes(1024);
		return li;
	}
};
// 응답 패킷.
[StructLayout(LayoutKind.Sequential, Pack=1)]
public class SC_Talk_Ignore
{
	public MsgBase msgBase;
	public int result;											// -2 파라메터 오류 -1 이미 차단된 사람 1 차단되었음
	static public System.Object Parse(System.IO.BinaryReader br)
	{
		SC_Talk_Ignore li = new SC_Talk_Ignore();
		li.msgBase = (MsgBase)MsgBase.Parse(br);			
		li.result = br.ReadInt32();
		return li;
	}
};
/// 타입 스위치. 
[StructLayout(LayoutKind.Sequential, Pack=1)]
public class CS_Talk_Switch
{
	public MsgBase msgBase;
	public byte type;
	public byte on;
	public CS_Talk_Switch() 
	{
		msgBase.msg = MSG_COMMAND.CS_TALK_SWITCH;
		msgBase.size = Marshal.SizeOf(typeof(CS_Talk_Switch));
	}
	public void WriteArray(System.IO.BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, msgBase, type, on);	
	}

};
// 응답 패킷.
[StructLayout(LayoutKind.Sequential, Pack=1)]
public class SC_Talk_Switch
{
	public MsgBase msgBase;
	public byte type;
	public byte on;
	
	static public System.Object Parse(System.IO.BinaryReader br)
	{
		SC_Talk_Switch li = new SC_Talk_Switch();
		li.msgBase = (MsgBase)MsgBase.Parse(br);			
		li.type = br.ReadByte();
		li.on = br.ReadByte();
		return li;
	}
};
