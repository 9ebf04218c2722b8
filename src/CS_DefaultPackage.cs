/*
 * Bundle package request with a header only, and the reply that carries three parallel arrays of
 * four 32-bit ints plus a flag byte.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using System.IO;

/// 번들 패키지 요청
[StructLayout(LayoutKind.Sequential, Pack=1)]
public class CS_DefaultPackage
{
	public MsgBase msgBase;

	public CS_DefaultPackage() 
	{
		msgBase.msg = MSG_COMMAND.CS_DEFAULT_PACKAGE;
		msgBase.size = Marshal.SizeOf(typeof(CS_DefaultPackage));
	}

	public void WriteArray(System.IO.BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, msgBase);	
	}
};

/// 번들 패키지 정보
[StructLayout(LayoutKind.Sequential, Pack=1)]
public class SC_DefaultPackage
{
	public MsgBase msgBase;
	/// <summary>
	/// SizeConst=4 matches the four reads per array in Parse.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray,SizeConst=4)]
	public int[] package; // select type's  last matchsid in this index

	[MarshalAs(UnmanagedType.ByValArray,SizeConst=4)]
	public int[] remain_time; // select type's
	[MarshalAs(UnmanagedType.ByValArray,SizeConst=4)]
	public int[] package_remain_buy_cnt; // 패키지 남은 구입 가능 회수
	public byte bonus_package_first_buy; // 보너스 팩을 구입한 상태이면 true 그렇지 않으면 false
	static public System.Object Parse(System.IO.BinaryReader br)
	{
		SC_DefaultPackage li = new SC_DefaultPackage();
		li.msgBase = (MsgBase)MsgBase.Parse(br);
		// Each array is filled completely before the next one starts. The wire therefore holds
		// four package values, then four remain_time values, then four buy counts: 48 bytes, then
		// the flag, for 49 bytes after the header.
		li.package = new int[ 4 ];
		for (int ii = 0; ii < li.package.Length; ++ii) {
			li.package[ii] = br.ReadInt32();
		}
		li.remain_time = new int[ 4 ];
		for (int ii = 0; ii < li.remain_time.Length; ++ii) {
			li.remain_time[ii] = br.ReadInt32();
		}
		li.package_remain_buy_cnt = new int[ 4 ];
		for (int ii = 0; ii < li.package_remain_buy_cnt.Length; ++ii) {
			li.package_remain_buy_cnt[ii] = br.ReadInt32();
		}
		// Kept as a raw byte, not converted to bool.
		li.bonus_package_first_buy = br.ReadByte();
		return li;
	}
};
