/*
 * Manager info request made of the MsgBase header only, written by WriteArray with no further
 * fields.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using System.IO;

/// 매니저 정보 요청.
[StructLayout(LayoutKind.Sequential, Pack=1)]
public class CS_ManagerInfo
{
	public MsgBase msgBase;

	public CS_ManagerInfo() 
	{
		msgBase.msg = MSG_COMMAND.CS_MANAGER_INFO;
		msgBase.size = Marshal.SizeOf(typeof(CS_ManagerInfo));
	}

	public void WriteArray(System.IO.BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, msgBase);	
	}
};
