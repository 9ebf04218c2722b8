/*
 * Sends a shop match request carrying one 32-bit index and parses a reply holding one 32-bit
 * result.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using System.IO;

[StructLayout(LayoutKind.Sequential, Pack=1)]
public class CS_ShopMatch
{
	public MsgBase msgBase;
	public int index;

	public CS_ShopMatch() 
	{
		msgBase.msg = MSG_COMMAND.CS_SHOP_MATCH;
		// Size is the header plus the 4-byte index.
		msgBase.size = Marshal.SizeOf(typeof(CS_ShopMatch));
	}

	public void WriteArray(System.IO.BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, msgBase, index);	
	}
};
// 응답 패킷.
[StructLayout(LayoutKind.Sequential, Pack=1)]
public class SC_ShopMatch
{
	public MsgBase msgBase;
	public int result;
	static public System.Object Parse(System.IO.BinaryReader br)
	{
		SC_ShopMatch li = new SC_ShopMatch();
		li.msgBase = (MsgBase)MsgBase.Parse(br);
		// result is a signed int, so negative codes keep their sign when parsed.
		li.result = br.ReadInt32();
		return li;
	}
};
