/*
 * Card list request that carries only the MsgBase header, so its recorded size is the header
 * alone.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using System.IO;

[StructLayout(LayoutKind.Sequential, Pack=1)]
public class CS_CardList
{
	public MsgBase msgBase;
	public CS_CardList() 
	{
		msgBase.msg = MSG_COMMAND.CS_CARD_LIST;
		msgBase.size = Marshal.SizeOf(typeof(CS_CardList));
	}
	public void WriteArray(System.IO.BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, msgBase);	
	}
};
