/*
 * Parses a reply holding a 32-bit result, and builds the speed check request, which sends a cdn
 * byte and a millisecond count.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using System.IO;

[StructLayout(LayoutKind.Sequential, Pack=1)]
public class SC_GC_Complete
{
	public MsgBase msgBase;
	public int result;
	static public System.Object Parse(System.IO.BinaryReader br)
	{
		SC_GC_Complete li = new SC_GC_Complete();
		li.msgBase = (MsgBase)MsgBase.Parse(br);
		li.result = br.ReadInt32();
		return li;
	}
};

/// 스프트 체크 요청.
/// 세션연결만 된 상태. 게임 로비 들어오지 않았음.

[StructLayout(LayoutKind.Sequential, Pack=1)]
public class CS_SpeedCheck
{
	public MsgBase msgBase;
	public byte cdn;
	public int complete_ms;

	public CS_SpeedCheck() 
	{
		msgBase.msg = MSG_COMMAND.CS_SPEED_CHECK;
		msgBase.size = Marshal.SizeOf(typeof(CS_SpeedCheck));
	}

	public void WriteArray(System.IO.BinaryWriter bw)
	{
		// Five bytes follow the header: the cdn byte, then complete_ms as four bytes.
		CNetConverter.WriteFields(bw, msgBase, cdn, complete_ms);	
	}
};
