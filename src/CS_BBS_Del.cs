/*
 * Deletion request carrying one 64-bit post id, and its reply, which Parse reads as the header
 * followed by a single result byte.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using System.IO;

[StructLayout(LayoutKind.Sequential, Pack=1)]
public class CS_BBS_Del
{
	public MsgBase msgBase;
	public long bbs_sid;
	public CS_BBS_Del() 
	{
		msgBase.msg = MSG_COMMAND.CS_BBS_DEL;
		// Header plus an 8-byte bbs_sid, since Pack=1 adds no padding.
		msgBase.size = Marshal.SizeOf(typeof(CS_BBS_Del));
	}
	public void WriteArray(System.IO.BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, msgBase, bbs_sid);	
	}
};

// 응답.
[StructLayout(LayoutKind.Sequential, Pack=1)]
public class SC_BBS_Del
{
	public MsgBase msgBase;
	public byte result;
	static public System.Object Parse(System.IO.BinaryReader br)
	{
		SC_BBS_Del li = new SC_BBS_Del();
		li.msgBase = (MsgBase)MsgBase.Parse(br);
		li.result = br.ReadByte();
		return li;
	}
};
