/*
 * Special enchant request with a target card id and five resource card ids. Its result reply holds
 * the enchanted card id, an error byte and a deleted card count.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using System.IO;

/// 스페셜 인챈트 요청.
[StructLayout(LayoutKind.Sequential, Pack=1)]
public class CS_SpecialEnchant
{
	public MsgBase msgBase;
	public long enchant_card;
	[MarshalAs(UnmanagedType.ByValArray,SizeConst=5)]
	public long[] resource_card;

	public CS_SpecialEnchant() 
	{
		msgBase.msg = MSG_COMMAND.CS_SPECIAL_ENCHANT;
		msgBase.size = Marshal.SizeOf(typeof(CS_SpecialEnchant));
		// Five 8-byte slots, so together with enchant_card there are 48 bytes after the header.
		resource_card = new long[ 5 ];
	}

	public void WriteArray(System.IO.BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, msgBase, enchant_card, resource_card);	
	}
};
/// 스페셜 인챈트 처리 결과.
[StructLayout(LayoutKind.Sequential, Pack=1)]
public class SC_SpecialEnchant
{
	public MsgBase msgBase;
	public long enchanted_card;
	public byte error_code;
	public int deleted_card_count;
	static public System.Object Parse(System.IO.BinaryReader br)
	{
		SC_SpecialEnchant li = new SC_SpecialEnchant();
		li.msgBase = (MsgBase)MsgBase.Parse(br);
		li.enchanted_card = br.ReadInt64();					// 라위드 데이터는 정렬 문제 처리를 해줘야 된다.
		// Reply payload is 8 + 1 + 4 = 13 bytes, and the int follows the byte directly.
		li.error_code = br.ReadByte();
		li.deleted_card_count = br.ReadInt32();
		return li;
	}
};
