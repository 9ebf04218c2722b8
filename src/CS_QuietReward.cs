/*
 * Header-only reward request, whose command constant is spelled CS_QUIE_REWARD, paired with a
 * reply that Parse reads as the header plus a 32-bit turn value.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using System.IO;

[StructLayout(LayoutKind.Sequential, Pack=1)]
public class CS_QuietReward
{
	public MsgBase msgBase;
	public CS_QuietReward() 
	{
		msgBase.msg = MSG_COMMAND.CS_QUIE_REWARD;
		msgBase.size = Marshal.SizeOf(typeof(CS_QuietReward));
	}
	public void WriteArray(System.IO.BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, msgBase);	
	}
};

[StructLayout(LayoutKind.Sequential, Pack=1)]
public class SC_QuietReward
{
	public MsgBase msgBase;
	public int turn;
	static public System.Object Parse(System.IO.BinaryReader br)
	{
		SC_QuietReward li = new SC_QuietReward();
		li.msgBase = (MsgBase)MsgBase.Parse(br);
		// If the stream ends before these four bytes, ReadInt32 throws EndOfStreamException; turn
		// is not left at zero.
		li.turn = br.ReadInt32();
		return li;
	}
};
