/*
 * Header-only message sent when loading is complete; its size field equals the size of MsgBase
 * alone.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using System.IO;


[StructLayout(LayoutKind.Sequential, Pack=1)]
public class CS_LoadingComplete
{
	public MsgBase msgBase;
	public CS_LoadingComplete() 
	{
		msgBase.msg = MSG_COMMAND.CS_LOADINGCOMPLETE;
		msgBase.size = Marshal.SizeOf(typeof(CS_LoadingComplete));
	}
	public void WriteArray(System.IO.BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, msgBase);	
	}
};
