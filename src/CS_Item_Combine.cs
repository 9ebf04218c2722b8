/*
 * Item combine request naming a main item and four resource items by 64-bit id, and its reply with
 * a 32-bit result and a 64-bit new id.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using System.IO;

[StructLayout(LayoutKind.Sequential, Pack=1)]
public class CS_Item_Combine
{
	public MsgBase msgBase;
	public long main_item_sid;
	[MarshalAs(UnmanagedType.ByValArray,SizeConst=4)]
	public long[] resource_item_sid;

	public CS_Item_Combine() 
	{
		msgBase.msg = MSG_COMMAND.CS_ITEM_COMBINE;
		msgBase.size = Marshal.SizeOf(typeof(CS_Item_Combine));
		// Four slots of 8 bytes each, matching SizeConst. The header size was computed from that
		// count, so the array must keep length four.
		resource_item_sid = new long[ 4 ];
	}

	public void WriteArray(System.IO.BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, msgBase, main_item_sid, resource_item_sid);	
	}
};
/// 아이템 합성 처리 결과.
[StructLayout(LayoutKind.Sequential, Pack=1)]
public class SC_Item_Combine
{
	public MsgBase msgBase;
	public int result;
	public long new_sid;
	static public System.Object Parse(System.IO.BinaryReader br)
	{
		SC_Item_Combine li = new SC_Item_Combine();
		li.msgBase = (MsgBase)MsgBase.Parse(br);
		li.result = br.ReadInt32();
		li.new_sid = br.ReadInt64();					// 라위드 데이터는 정렬 문제 처리를 해줘야 된다.
		return li;
	}
};
