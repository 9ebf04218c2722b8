/*
 * Enchant request with one 64-bit item id and ten 64-bit resource card ids, 88 bytes after the
 * header.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using System.IO;

/// 저스트 인챈트 요청.
[StructLayout(LayoutKind.Sequential, Pack=1)]
public class CS_Just_Enchant
{
	public MsgBase msgBase;
	public long item_sid;
	[MarshalAs(UnmanagedType.ByValArray,SizeConst=10)]
	public long[] resource_card;

	public CS_Just_Enchant() 
	{
		msgBase.msg = MSG_COMMAND.CS_JUST_ENCHANT;
		msgBase.size = Marshal.SizeOf(typeof(CS_Just_Enchant));
		// The array must stay ten long to match the size recorded in the header.
		resource_card = new long[ 10 ];
	}

	public void WriteArray(System.IO.BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, msgBase, item_sid, resource_card);	
	}
};
