/*
 * Two request and reply pairs for post listings. The best-post request sends only the player id,
 * while the list request adds a sort type and a sort_value used as a paging cursor. Both replies
 * are parsed as a header plus a 32-bit count, and Parse reads nothing past it.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using System.IO;

[StructLayout(LayoutKind.Sequential, Pack=1)]
public class CS_BBS_List_Best
{
	public MsgBase msgBase;
	public int player_id;
	public CS_BBS_List_Best() 
	{
		msgBase.msg = MSG_COMMAND.CS_BBS_LIST_BEST;
		msgBase.size = Marshal.SizeOf(typeof(CS_BBS_List_Best));
	}
	public void WriteArray(System.IO.BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, msgBase, player_id);	
	}
};

/// 최고의 에이스 게시글 요청 응답
[StructLayout(LayoutKind.Sequential, Pack=1)]
public class SC_BBS_List_Best
{
	public MsgBase msgBase;
	public Int32 count;
	static public System.Object Parse(System.IO.BinaryReader br)
	{
		SC_BBS_List_Best li = new SC_BBS_List_Best();
		li.msgBase = (MsgBase)MsgBase.Parse(br);
		li.count = br.ReadInt32();
		return li;
	}
};



[StructLayout(LayoutKind.Sequential, Pack=1)]
public class CS_BBS_List
{
	public MsgBase msgBase;
	public int player_id;				// 나의 플레이어 id
	public byte sort;					// 이하 정렬 타입 최신글 0 , 에이스 레벨순 1 , 나의 플레이어 id 근처 output id 2, 추천에이스 3
	public long sort_value;				// 이전 출력 마지막 bbs_sid
	public CS_BBS_List() 
	{
		msgBase.msg = MSG_COMMAND.CS_BBS_LIST;
		msgBase.size = Marshal.SizeOf(typeof(CS_BBS_List));
	}
	public void WriteArray(System.IO.BinaryWriter bw)
	{
		// Wire order is player_id, sort, sort_value: 4 + 1 + 8 = 13 bytes after the header, with
		// no padding under Pack=1.
		CNetConverter.WriteFields(bw, msgBase, player_id, sort, sort_value);	
	}
};

/// 게시글 목록 요청 응답
[StructLayout(LayoutKind.Sequential, Pack=1)]
public class SC_BBS_List
{
	public MsgBase msgBase;
	public Int32 count;
	static public System.Object Parse(System.IO.BinaryReader br)
	{
		SC_BBS_List li = new SC_BBS_List();
		li.msgBase = (MsgBase)MsgBase.Parse(br);
		// count is read little-endian, as BinaryReader always reads.
		li.count = br.ReadInt32();
		return li;
	}
};
