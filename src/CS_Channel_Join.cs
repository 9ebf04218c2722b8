using System;
using System.Runtime.InteropServices;
using UnityEngine;
using System.IO;

/// 채널 들어가기 요청. // 역으로 장외시장 , 클럽시장 정보도 리스트롤 보낸다. 클럽시장은 채널에 들어가 있는  클럽원에게 브로드캐스팅
[StructLayout(LayoutKind.Sequential, Pack=1)]
public class CS_Channel_Join
{
	/// <summary>
	/// Request to join a channel by its 64-bit id.
	/// </summary>
	public MsgBase msgBase;
	public Int64 channel;

	public CS_Channel_Join() 
	{
		msgBase.msg = MSG_COMMAND.CS_CHANNEL_JOIN;
		msgBase.size = Marshal.SizeOf(typeof(CS_Channel_Join));
	}

	public void WriteArray(System.IO.BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, msgBase, channel);	
	}
};
// 응답.
[StructLayout(LayoutKind.Sequential, Pack=1)]
public class SC_Channel_Join
{
	/// <summary>
	/// Reply echoing the channel, followed by a one-byte result.
	/// </summary>
	public MsgBase msgBase;
	public Int64 channel;
	public byte result; // SUCCESS or FAIL
	static public System.Object Parse(System.IO.BinaryReader br)
	{
		SC_Channel_Join li = new SC_Channel_Join();
		li.msgBase = (MsgBase)MsgBase.Parse(br);
		li.channel = br.ReadInt64();
		li.result = br.ReadByte();
		return li;
	}
};
