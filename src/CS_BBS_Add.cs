/*
 * Builds the bulletin board post request, whose header size counts the 600-byte message buffer,
 * and reads the one-byte result from the reply.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using System.IO;

[StructLayout(LayoutKind.Sequential, Pack=1)]
public class CS_BBS_Add
{
	public MsgBase msgBase;
	public int player_id;
	[MarshalAs(UnmanagedType.ByValArray,SizeConst=600)]
	public byte[] message;
	public CS_BBS_Add() 
	{
		msgBase.msg = MSG_COMMAND.CS_BBS_ADD;
		msgBase.size = Marshal.SizeOf(typeof(CS_BBS_Add));
		message = new byte[ 600 ];
	}
	public void WriteArray(System.IO.BinaryWriter bw)
	{
		// Field order here is the wire order: header, then player_id, then the 600-byte message.
		CNetConverter.WriteFields(bw, msgBase, player_id, message);	
	}
};

// 응답.
[StructLayout(LayoutKind.Sequential, Pack=1)]
public class SC_BBS_Add
{
	public MsgBase msgBase;
	public byte result;
	static public System.Object Parse(System.IO.BinaryReader br)
	{
		SC_BBS_Add li = new SC_BBS_Add();
		li.msgBase = (MsgBase)MsgBase.Parse(br);
		li.result = br.ReadByte();
		return  li;
	}
};
