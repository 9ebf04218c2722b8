/*
 * Requests package info for one match type, sent as one byte after the header, and parses a reply
 * holding one 32-bit package value.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using System.IO;

/// 패키지 정보 요청.
[StructLayout(LayoutKind.Sequential, Pack=1)]
public class CS_MatchPackage
{
	public MsgBase msgBase;
	/// <summary>
	/// One byte on the wire, so values run from 0 to 255.
	/// </summary>
	public byte match_type;

	public CS_MatchPackage() 
	{
		msgBase.msg = MSG_COMMAND.CS_MATCH_PACKAGE;
		msgBase.size = Marshal.SizeOf(typeof(CS_MatchPackage));
	}

	public void WriteArray(System.IO.BinaryWriter bw)
	{
		CNetConverter.WriteFields(bw, msgBase, match_type);	
	}
};

/// 패키지 정보
[StructLayout(LayoutKind.Sequential, Pack=1)]
public class SC_MatchPackage
{
	public MsgBase msgBase;
	public int package;
	static public System.Object Parse(System.IO.BinaryReader br)
	{
		SC_MatchPackage li = new SC_MatchPackage();
		li.msgBase = (MsgBase)MsgBase.Parse(br);
		// Four bytes read little-endian, as BinaryReader always does.
		li.package = br.ReadInt32();	
		return li;
	}
};
