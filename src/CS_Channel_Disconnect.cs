/*
 * Leave-channel request that sends two 64-bit values after the header, and the reply, which
 * carries a channel id followed by a one-byte result.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using System.IO;

/// 채널 나가기 요청. 
[StructLayout(LayoutKind.Sequential, Pack=1)]
public class CS_Channel_Disconnect
{
	public MsgBase msgBase;
	public Int64 channel;
	public Int64 system_code;
	public CS_Channel_Disconnect() 
	{
		msgBase.msg = MSG_COMMAND.CS_CHANNEL_DISCONNECT;
		msgBase.size = Marshal.SizeOf(typeof(CS_Channel_Disconnect));
	}

	public void WriteArray(System.IO.BinaryWriter bw)
	{
		// Header, channel, then system_code, for 16 bytes of payload; WriteArray must keep the
		// field order of the layout.
		CNetConverter.WriteFields(bw, msgBase, channel, system_code);	
	}
};
// 응답 
[StructLayout(LayoutKind.Sequential, Pack=1)]
public class SC_Channel_Disconnect
{
	public MsgBase msgBase;
	public Int64 channel;
	public byte result;
	static public System.Object Parse(System.IO.BinaryReader br)
	{
		SC_Channel_Disconnect li = new SC_Channel_Disconnect();
		li.msgBase = (MsgBase)MsgBase.Parse(br);
		li.channel = br.ReadInt64();
		li.result = br.ReadByte();
		return li;
	}
};
