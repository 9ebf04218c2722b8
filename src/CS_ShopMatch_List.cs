/*
 * Requests the shop match list with a header-only message, and the reply gives a 32-bit count.
 * BasicMatchMakret is the headerless entry record, read field by field in declaration order.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using System.IO;

[StructLayout(LayoutKind.Sequential, Pack=1)]
public class CS_ShopMatch_List
{
	public MsgBase msgBase;

	public CS_ShopMatch_List() 
	{
		msgBase.msg = MSG_COMMAND.CS_SHOP_MATCH_LIST;
		msgBase.size = Marshal.SizeOf(typeof(CS_ShopMatch_List));
	}

	public void WriteArray(System.IO.BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, msgBase);	
	}
};
// 응답 패킷.
[StructLayout(LayoutKind.Sequential, Pack=1)]
public class SC_ShopMatch_List
{
	public MsgBase msgBase;
	public int count;
	static public System.Object Parse(System.IO.BinaryReader br)
	{
		SC_ShopMatch_List li = new SC_ShopMatch_List();
		li.msgBase = (MsgBase)MsgBase.Parse(br);
		li.count = br.ReadInt32();
		return li;
	}
};

[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct BasicMatchMakret
{
	public int index;				// 측정 list index;
	public int match_id;				// match_id
	public byte count;				// 경기 회수
	public byte price_type;
	public int price;				// 가격
	public byte remain_count;		// 잔여회수
	public int remain_second;			// 잔여시간
	static public System.Object Parse(System.IO.BinaryReader br)
	{
		BasicMatchMakret li = new BasicMatchMakret();
		// Mixed widths give 4 + 4 + 1 + 1 + 4 + 1 + 4 = 19 bytes per entry. With Pack=1 there is
		// no padding, so reading one byte field with the wrong width would shift every later
		// field.
		li.index = br.ReadInt32();
		li.match_id = br.ReadInt32();
		li.count = br.ReadByte();
		li.price_type = br.ReadByte();
		li.price = br.ReadInt32();
		li.remain_count = br.ReadByte();
		li.remain_second = br.ReadInt32();
		return li;
	}
};
