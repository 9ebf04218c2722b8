/*
 * Parses the card list and card count replies, each a header followed by fixed fields.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using System.IO;

[StructLayout(LayoutKind.Sequential, Pack=1)]
public class SC_CardList
{
	public MsgBase msgBase;
	/// <summary>
	/// I1 marshals the bool as one byte, so Marshal.SizeOf agrees with the single byte Parse reads.
	/// </summary>
	[MarshalAs(UnmanagedType.I1)]
	public bool call_client;
	public int card_count;
	static public System.Object Parse(System.IO.BinaryReader br)
	{
		SC_CardList li = new SC_CardList();
		li.msgBase = (MsgBase)MsgBase.Parse(br);			// 상속 받았을 경우 base parsing은 이렇게 해야되는듯
		// Any nonzero byte becomes true.
		li.call_client = (br.ReadByte() != 0);
		li.card_count = br.ReadInt32();
		return li;
	}
};

[StructLayout(LayoutKind.Sequential, Pack=1)]
public class SC_Card_Count
{
	public MsgBase msgBase;
	public int count;
	static public System.Object Parse(System.IO.BinaryReader br)
	{
		SC_Card_Count li = new SC_Card_Count();
		li.msgBase = (MsgBase)MsgBase.Parse(br);
		li.count = br.ReadInt32();
		return li;
	}
};
