/*
 * Sends a recommendation for one post by its 64-bit id and parses the one-byte result reply. BBS
 * is the fixed-size post record. Its Parse reads the eight fields in order with no header, so each
 * call consumes exactly one record.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using System.IO;

[StructLayout(LayoutKind.Sequential, Pack=1)]
public class CS_BBS_Recommend
{
	public MsgBase msgBase;
	public long bbs_sid;
	public CS_BBS_Recommend() 
	{
		msgBase.msg = MSG_COMMAND.CS_BBS_RECOMMEND;
		msgBase.size = Marshal.SizeOf(typeof(CS_BBS_Recommend));
	}
	public void WriteArray(System.IO.BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, msgBase, bbs_sid);	
	}
};
// 응답.
[StructLayout(LayoutKind.Sequential, Pack=1)]
public class SC_BBS_Recommend
{
	public MsgBase msgBase;
	public byte result;
	static public System.Object Parse(System.IO.BinaryReader br)
	{
		SC_BBS_Recommend li = new SC_BBS_Recommend();
		li.msgBase = (MsgBase)MsgBase.Parse(br);
		li.result = br.ReadByte();
		return li;
	}
};
[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct BBS
{
	public Int64 bbs_sid;
	[MarshalAs(UnmanagedType.ByValArray,SizeConst=40)]
	public byte[] nickname;
	public Int32 account_sid;
	public ushort home_lv;
	public int ace_player_id;
	[MarshalAs(UnmanagedType.ByValArray,SizeConst=600)]
	public byte[] message;
	[MarshalAs(UnmanagedType.ByValArray,SizeConst=20)]
	public byte[] regist_date; // char 형식으로 온다. YYYY-MM-DD
	public ushort recomm; // 추천 수
	static public System.Object Parse(System.IO.BinaryReader br)
	{
		BBS li = new BBS();
		// One record is 8 + 40 + 4 + 2 + 4 + 600 + 20 + 2 = 680 bytes. The reads must stay in this
		// order because the layout has no tags or padding.
		li.bbs_sid = br.ReadInt64();
		li.nickname = br.ReadBytes(40);
		li.account_sid = br.ReadInt32();
		li.home_lv = br.ReadUInt16();
		li.ace_player_id = br.ReadInt32();
		li.message = br.ReadBytes( 600);
		li.regist_date = br.ReadBytes(20);
		li.recomm = br.ReadUInt16();
		return li;
	}
};
