/*
 * Defines fixed-layout binary messages and two embedded record types that are read and written
 * field by field. Each CS_ type's constructor stamps msgBase with a MSG_COMMAND value and the
 * marshalled size of the whole class. Its WriteArray then passes the header and each field, in
 * declaration order, to CNetConverter.WriteFields. Most SC_ types are rebuilt by a static Parse
 * that reads the header through MsgBase.Parse and then each field in declaration order. Parse
 * returns an object that the caller must cast to the right type. Every type uses sequential layout
 * with Pack = 1, so a message's size is the plain sum of its field widths with no alignment
 * padding.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

/// <summary>
/// Pack = 1 removes alignment padding, so the marshalled size equals the sum of the field widths,
/// the same bytes that Parse consumes one read at a time.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_UpdateGachaTicket
{
  public MsgBase msgBase = new MsgBase();
  public Int32 ticket = new Int32();

  /// <summary>
  /// Reads the header first, then one little-endian Int32. BinaryReader throws EndOfStreamException
  /// if the stream ends before all four bytes are available.
  /// </summary>
  static public object Parse(BinaryReader br)
  {
    SC_UpdateGachaTicket obj = new SC_UpdateGachaTicket();
    // The field initializer's default header is discarded here and replaced by the header read
    // from the stream.
    obj.msgBase = (MsgBase)MsgBase.Parse(br);
    obj.ticket = br.ReadInt32();
    return obj;
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_FriendRequestCount
{
  public MsgBase msgBase = new MsgBase();
  public Int32 count = new Int32();

  static public object Parse(BinaryReader br)
  {
    SC_FriendRequestCount obj = new SC_FriendRequestCount();
    obj.msgBase = (MsgBase)MsgBase.Parse(br);
    obj.count = br.ReadInt32();
    return obj;
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_CollectionList
{
  public MsgBase msgBase = new MsgBase();

  /// <summary>
  /// Marshal.SizeOf measures the marshalled layout of the whole class, header included, so the
  /// stamped size changes whenever a field is added, removed or resized.
  /// </summary>
  public CS_CollectionList()
  {
    msgBase.msg = MSG_COMMAND.CS_COLLECTION_LIST;
    msgBase.size = Marshal.SizeOf(typeof(CS_CollectionList));
  }

  /// <summary>
  /// Only the header is sent, because this request declares no body fields.
  /// </summary>
  public void WriteArray(BinaryWriter bw)
  {
    CNetConverter.WriteFields(bw, msgBase);
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_CollectionList
{
  public MsgBase msgBase = new MsgBase();
  public Int32 count = new Int32();

  static public object Parse(BinaryReader br)
  {
    // Reads only the header and count, returning count as read with no range check, so a negative
    // value passes through unchanged.
    SC_CollectionList obj = new SC_CollectionList();
    obj.msgBase = (MsgBase)MsgBase.Parse(br);
    obj.count = br.ReadInt32();
    return obj;
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_CollectionReward
{
  public MsgBase msgBase = new MsgBase();
  public Int32 id = new Int32();

  public CS_CollectionReward()
  {
    msgBase.msg = MSG_COMMAND.CS_COLLECTION_REWARD;
    msgBase.size = Marshal.SizeOf(typeof(CS_CollectionReward));
  }

  /// <summary>
  /// Arguments follow declaration order. A field added to the class must be added here in the same
  /// position, or the written sequence no longer follows the layout that Marshal.SizeOf measured.
  /// </summary>
  public void WriteArray(BinaryWriter bw)
  {
    CNetConverter.WriteFields(bw, msgBase, id);
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_CollectionReward
{
  public MsgBase msgBase = new MsgBase();
  public Int32 id = new Int32();
  public Int32 reward = new Int32();
  public Int32 value = new Int32();

  /// <summary>
  /// Three Int32 values follow the header, 12 bytes in total, read in the order id, reward, value.
  /// </summary>
  static public object Parse(BinaryReader br)
  {
    SC_CollectionReward obj = new SC_CollectionReward();
    obj.msgBase = (MsgBase)MsgBase.Parse(br);
    obj.id = br.ReadInt32();
    obj.reward = br.ReadInt32();
    obj.value = br.ReadInt32();
    return obj;
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_CollectionReward_Fail
{
  public MsgBase msgBase = new MsgBase();
  public Int32 result = new Int32();

  static public object Parse(BinaryReader br)
  {
    SC_CollectionReward_Fail obj = new SC_CollectionReward_Fail();
    obj.msgBase = (MsgBase)MsgBase.Parse(br);
    obj.result = br.ReadInt32();
    return obj;
  }
}

/// <summary>
/// An embedded record with no header: a 4-byte id, 14 raw card bytes and a 1-byte reward. That is
/// 19 bytes in all, the size Marshal.SizeOf reports under Pack = 1.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class BasicCollection
{
  public Int32 id = new Int32();
  [MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
  public Byte[] card;
  public Byte reward = new Byte();

  static public object Parse(BinaryReader br)
  {
    BasicCollection obj = new BasicCollection();
    obj.id = br.ReadInt32();
    // ReadBytes returns a shorter array instead of throwing when fewer than 14 bytes remain, so
    // card can be shorter than its declared SizeConst at the end of a stream.
    obj.card = br.ReadBytes(14);
    obj.reward = br.ReadByte();
    return obj;
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_Tutorial
{
  public MsgBase msgBase = new MsgBase();
  public Int32 value = new Int32();

  public CS_Tutorial()
  {
    msgBase.msg = MSG_COMMAND.CS_TUTORIAL;
    msgBase.size = Marshal.SizeOf(typeof(CS_Tutorial));
  }

  public void WriteArray(BinaryWriter bw)
  {
    CNetConverter.WriteFields(bw, msgBase, value);
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_Tutorial
{
  public MsgBase msgBase = new MsgBase();
  public Int32 value = new Int32();

  static public object Parse(BinaryReader br)
  {
    SC_Tutorial obj = new SC_Tutorial();
    obj.msgBase = (MsgBase)MsgBase.Parse(br);
    obj.value = br.ReadInt32();
    return obj;
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_Display
{
  public MsgBase msgBase = new MsgBase();
  /// <summary>
  /// A single byte, so the body of this request is one byte long after the header.
  /// </summary>
  public Byte locale_code = new Byte();

  public CS_Display()
  {
    msgBase.msg = MSG_COMMAND.CS_DISPLAY;
    msgBase.size = Marshal.SizeOf(typeof(CS_Display));
  }

  public void WriteArray(BinaryWriter bw)
  {
    CNetConverter.WriteFields(bw, msgBase, locale_code);
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_Display
{
  public MsgBase msgBase = new MsgBase();
  public Int32 size_notice = new Int32();
  public Int32 size_news = new Int32();
  public Byte locale_code = new Byte();

  /// <summary>
  /// Reads two Int32 values and then the one-byte locale code, 9 bytes after the header. Parse
  /// consumes nothing beyond these fields.
  /// </summary>
  static public object Parse(BinaryReader br)
  {
    SC_Display obj = new SC_Display();
    obj.msgBase = (MsgBase)MsgBase.Parse(br);
    obj.size_notice = br.ReadInt32();
    obj.size_news = br.ReadInt32();
    obj.locale_code = br.ReadByte();
    return obj;
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_ColosseumInfo
{
  public MsgBase msgBase = new MsgBase();

  public CS_ColosseumInfo()
  {
    msgBase.msg = MSG_COMMAND.CS_COLOSSEUM_INFO;
    msgBase.size = Marshal.SizeOf(typeof(CS_ColosseumInfo));
  }

  public void WriteArray(BinaryWriter bw)
  {
    CNetConverter.WriteFields(bw, msgBase);
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_ColosseumStart
{
  public MsgBase msgBase = new MsgBase();
  public Int32 friend_sid = new Int32();

  public CS_ColosseumStart()
  {
    msgBase.msg = MSG_COMMAND.CS_COLOSSEUM_START;
    msgBase.size = Marshal.SizeOf(typeof(CS_ColosseumStart));
  }

  public void WriteArray(BinaryWriter bw)
  {
    CNetConverter.WriteFields(bw, msgBase, friend_sid);
  }
}

/// <summary>
/// Built for sending by the constructor and WriteArray, and also readable from a stream by Parse
/// using the same field order.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_ColosseumComplete
{
  public MsgBase msgBase = new MsgBase();
  public Int32 match_id = new Int32();
  public Int32 point = new Int32();
  public Int32 lose_point = new Int32();
  public Int32 score = new Int32();
  public UInt32 first_score = new UInt32();
  public Byte team_id = new Byte();

  public CS_ColosseumComplete()
  {
    msgBase.msg = MSG_COMMAND.CS_COLOSSEUM_COMPLETE;
    msgBase.size = Marshal.SizeOf(typeof(CS_ColosseumComplete));
  }

  public void WriteArray(BinaryWriter bw)
  {
    // first_score is unsigned and team_id is one byte, so the body is 4 * 4 + 4 + 1 = 21 bytes.
    CNetConverter.WriteFields(bw, msgBase, match_id, point, lose_point, score, first_score, team_id);
  }

  static public object Parse(BinaryReader br)
  {
    // The constructor stamps msg and size here, but the next line replaces msgBase with the header
    // read from the stream, so those stamped values do not survive.
    CS_ColosseumComplete obj = new CS_ColosseumComplete();
    obj.msgBase = (MsgBase)MsgBase.Parse(br);
    obj.match_id = br.ReadInt32();
    obj.point = br.ReadInt32();
    obj.lose_point = br.ReadInt32();
    obj.score = br.ReadInt32();
    obj.first_score = br.ReadUInt32();
    obj.team_id = br.ReadByte();
    return obj;
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_ColosseumReset
{
  public MsgBase msgBase = new MsgBase();

  public CS_ColosseumReset()
  {
    msgBase.msg = MSG_COMMAND.CS_COLOSSEUM_RESET;
    msgBase.size = Marshal.SizeOf(typeof(CS_ColosseumReset));
  }

  public void WriteArray(BinaryWriter bw)
  {
    CNetConverter.WriteFields(bw, msgBase);
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_ColosseumReward
{
  public MsgBase msgBase = new MsgBase();

  public CS_ColosseumReward()
  {
    msgBase.msg = MSG_COMMAND.CS_COLOSSEUM_REWARD;
    msgBase.size = Marshal.SizeOf(typeof(CS_ColosseumReward));
  }

  public void WriteArray(BinaryWriter bw)
  {
    CNetConverter.WriteFields(bw, msgBase);
  }
}

/// <summary>
/// A value type, so Parse returns it boxed and callers unbox it with a cast. Its layout is 4 + 4 +
/// 40 + 4 + 4 + 4 + 3 = 63 bytes, and the nickname and country stay raw bytes with no text
/// decoding.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BasicColosseumRank
{
  public Int32 sid;
  public Int32 card_id;
  [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
  public Byte[] strNickName;
  public Int32 rank;
  public Int32 match;
  public Int32 score;
  [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
  public Byte[] country;

  static public object Parse(BinaryReader br)
  {
    // new on a struct zero-initializes every field. The two array fields stay null until ReadBytes
    // assigns them.
    BasicColosseumRank obj = new BasicColosseumRank();
    obj.sid = br.ReadInt32();
    obj.card_id = br.ReadInt32();
    obj.strNickName = br.ReadBytes(40);
    obj.rank = br.ReadInt32();
    obj.match = br.ReadInt32();
    obj.score = br.ReadInt32();
    obj.country = br.ReadBytes(3);
    return obj;
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_ColosseumInfo
{
  public MsgBase msgBase = new MsgBase();
  public Int32 free_reset = new Int32();
  public Int32 now_rank = new Int32();
  public Int32 now_match = new Int32();
  public Int32 now_score = new Int32();
  public Int32 isChamp = new Int32();
  public Int32 champ_lv = new Int32();
  public Int32 high_match = new Int32();
  public Int32 high_score = new Int32();
  public Int32 season = new Int32();
  public Int32 max_list = new Int32();
  [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
  public BasicColosseumRank[] Rank;
  public Int32 reward_type = new Int32();
  public Int32 friend_rank_count = new Int32();

  /// <summary>
  /// After the header come ten Int32 fields (40 bytes), five 63-byte rank records (315 bytes) and
  /// then two Int32 fields (8 bytes), 363 bytes in all. Any change to BasicColosseumRank shifts the
  /// offsets at which reward_type and friend_rank_count are read.
  /// </summary>
  static public object Parse(BinaryReader br)
  {
    SC_ColosseumInfo obj = new SC_ColosseumInfo();
    obj.msgBase = (MsgBase)MsgBase.Parse(br);
    obj.free_reset = br.ReadInt32();
    obj.now_rank = br.ReadInt32();
    obj.now_match = br.ReadInt32();
    obj.now_score = br.ReadInt32();
    obj.isChamp = br.ReadInt32();
    obj.champ_lv = br.ReadInt32();
    obj.high_match = br.ReadInt32();
    obj.high_score = br.ReadInt32();
    obj.season = br.ReadInt32();
    obj.max_list = br.ReadInt32();
    // Five slots are allocated, matching SizeConst, and each pass of the loop advances the reader
    // by one 63-byte record.
    obj.Rank = new BasicColosseumRank[5];
    for (int i = 0; i < obj.Rank.Length; i++)
      obj.Rank[i] = (BasicColosseumRank)BasicColosseumRank.Parse(br);
    obj.reward_type = br.ReadInt32();
    obj.friend_rank_count = br.ReadInt32();
    return obj;
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_Colosseum_RemainCount
{
  public MsgBase msgBase = new MsgBase();
  public Int32 remain_second = new Int32();

  static public object Parse(BinaryReader br)
  {
    SC_Colosseum_RemainCount obj = new SC_Colosseum_RemainCount();
    obj.msgBase = (MsgBase)MsgBase.Parse(br);
    obj.remain_second = br.ReadInt32();
    return obj;
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_ColosseumStart
{
  public MsgBase msgBase = new MsgBase();
  public Int32 match_id = new Int32();
  public Int32 get_type = new Int32();
  public Int32 get_card_id = new Int32();
  public Int32 get_card_lv = new Int32();
  /// <summary>
  /// One byte, so the body is four Int32 values plus this byte, 17 bytes after the header.
  /// </summary>
  public Byte isnewcard = new Byte();

  static public object Parse(BinaryReader br)
  {
    SC_ColosseumStart obj = new SC_ColosseumStart();
    obj.msgBase = (MsgBase)MsgBase.Parse(br);
    obj.match_id = br.ReadInt32();
    obj.get_type = br.ReadInt32();
    obj.get_card_id = br.ReadInt32();
    obj.get_card_lv = br.ReadInt32();
    obj.isnewcard = br.ReadByte();
    return obj;
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_ColosseumComplete
{
  public MsgBase msgBase = new MsgBase();
  public Int32 match_id = new Int32();
  public Int32 isChamp = new Int32();
  public UInt16 get_exp = new UInt16();
  public UInt16 get_player_exp = new UInt16();
  public Int32 get_type = new Int32();
  public Int32 get_card_id = new Int32();
  public Byte get_card_clover = new Byte();
  public Int32 get_card_lv = new Int32();
  public Byte isnewcard = new Byte();

  /// <summary>
  /// Field widths are mixed and unaligned under Pack = 1: 4, 4, 2, 2, 4, 4, 1, 4, 1, giving 26
  /// bytes after the header. Each read must match its field's width, or every later field is taken
  /// from the wrong offset.
  /// </summary>
  static public object Parse(BinaryReader br)
  {
    SC_ColosseumComplete obj = new SC_ColosseumComplete();
    obj.msgBase = (MsgBase)MsgBase.Parse(br);
    obj.match_id = br.ReadInt32();
    obj.isChamp = br.ReadInt32();
    // get_exp and get_player_exp are UInt16, so each consumes only two bytes.
    obj.get_exp = br.ReadUInt16();
    obj.get_player_exp = br.ReadUInt16();
    obj.get_type = br.ReadInt32();
    obj.get_card_id = br.ReadInt32();
    obj.get_card_clover = br.ReadByte();
    obj.get_card_lv = br.ReadInt32();
    obj.isnewcard = br.ReadByte();
    return obj;
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_ColosseumReset
{
  public MsgBase msgBase = new MsgBase();
  public Int32 result = new Int32();

  static public object Parse(BinaryReader br)
  {
    SC_ColosseumReset obj = new SC_ColosseumReset();
    obj.msgBase = (MsgBase)MsgBase.Parse(br);
    obj.result = br.ReadInt32();
    return obj;
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_ColosseumReward
{
  public MsgBase msgBase = new MsgBase();
  public Int32 type = new Int32();
  public Int32 value = new Int32();
  public Int32 reward_type = new Int32();

  static public object Parse(BinaryReader br)
  {
    SC_ColosseumReward obj = new SC_ColosseumReward();
    obj.msgBase = (MsgBase)MsgBase.Parse(br);
    obj.type = br.ReadInt32();
    obj.value = br.ReadInt32();
    obj.reward_type = br.ReadInt32();
    return obj;
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_ColosseumEndSession
{
  public MsgBase msgBase = new MsgBase();

  /// <summary>
  /// Header only, so Parse consumes just the bytes that MsgBase.Parse reads.
  /// </summary>
  static public object Parse(BinaryReader br)
  {
    SC_ColosseumEndSession obj = new SC_ColosseumEndSession();
    obj.msgBase = (MsgBase)MsgBase.Parse(br);
    return obj;
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_ColosseumChangeRankPage
{
  public MsgBase msgBase = new MsgBase();
  public Int32 page = new Int32();
  public Byte type = new Byte();

  public CS_ColosseumChangeRankPage()
  {
    msgBase.msg = MSG_COMMAND.CS_COLOSSEUM_CHANGE_RANK_PAGE;
    msgBase.size = Marshal.SizeOf(typeof(CS_ColosseumChangeRankPage));
  }

  public void WriteArray(BinaryWriter bw)
  {
    // page is written before type, matching the declared order of Int32 then Byte, so the body is
    // 5 bytes.
    CNetConverter.WriteFields(bw, msgBase, page, type);
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_ColosseumChangeRankPage
{
  public MsgBase msgBase = new MsgBase();
  [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
  public BasicColosseumRank[] Rank;
  public Byte type = new Byte();
  public Int32 page = new Int32();
  public Int32 max_list = new Int32();

  /// <summary>
  /// Unlike SC_ColosseumInfo, the five rank records come directly after the header. They are
  /// followed by a 1-byte type, then page and max_list, 315 + 1 + 4 + 4 = 324 bytes.
  /// </summary>
  static public object Parse(BinaryReader br)
  {
    SC_ColosseumChangeRankPage obj = new SC_ColosseumChangeRankPage();
    obj.msgBase = (MsgBase)MsgBase.Parse(br);
    obj.Rank = new BasicColosseumRank[5];
    for (int i = 0; i < obj.Rank.Length; i++)
      obj.Rank[i] = (BasicColosseumRank)BasicColosseumRank.Parse(br);
    obj.type = br.ReadByte();
    obj.page = br.ReadInt32();
    obj.max_list = br.ReadInt32();
    return obj;
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_BuyGold
{
  public MsgBase msgBase = new MsgBase();
  public Int32 id = new Int32();

  public CS_BuyGold()
  {
    msgBase.msg = MSG_COMMAND.CS_BUY_GOLD;
    msgBase.size = Marshal.SizeOf(typeof(CS_BuyGold));
  }

  public void WriteArray(BinaryWriter bw)
  {
    CNetConverter.WriteFields(bw, msgBase, id);
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_ShopBuyStoneForIOS
{
  public MsgBase msgBase = new MsgBase();
  public Int32 id = new Int32();
  public Int32 selection_id = new Int32();
  /// <summary>
  /// SizeConst = 4096 makes Marshal.SizeOf count the full 4096 bytes for receipt however much of it
  /// is filled, so the stamped size is the same for every receipt.
  /// </summary>
  [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4096)]
  public Byte[] receipt;

  public CS_ShopBuyStoneForIOS()
  {
    msgBase.msg = MSG_COMMAND.CS_BUY_STONE_FOR_IOS;
    msgBase.size = Marshal.SizeOf(typeof(CS_ShopBuyStoneForIOS));
    // Allocated at the declared length so the array matches the 4096 bytes counted in size. Any
    // unused tail stays zero.
    receipt = new Byte[4096];
  }

  public void WriteArray(BinaryWriter bw)
  {
    CNetConverter.WriteFields(bw, msgBase, id, selection_id, receipt);
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_PurchaseTransaction
{
  public MsgBase msgBase = new MsgBase();
  public Byte type = new Byte();
  [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
  public Byte[] transaction_id;

  public CS_PurchaseTransaction()
  {
    msgBase.msg = MSG_COMMAND.CS_PURCHASE_TRANSACTION;
    msgBase.size = Marshal.SizeOf(typeof(CS_PurchaseTransaction));
    // Allocated at its 30-byte SizeConst, so an identifier shorter than 30 bytes leaves trailing
    // zero bytes.
    transaction_id = new Byte[30];
  }

  public void WriteArray(BinaryWriter bw)
  {
    CNetConverter.WriteFields(bw, msgBase, type, transaction_id);
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_PurchaseTransaction
{
  public MsgBase msgBase = new MsgBase();
  [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
  public Byte[] transaction_id;
  public Byte error_code = new Byte();
  public Byte type = new Byte();

  /// <summary>
  /// Reads the header, the 30 raw bytes of transaction_id, then error_code and type at one byte
  /// each, 32 bytes after the header.
  /// </summary>
  static public object Parse(BinaryReader br)
  {
    SC_PurchaseTransaction obj = new SC_PurchaseTransaction();
    obj.msgBase = (MsgBase)MsgBase.Parse(br);
    obj.transaction_id = br.ReadBytes(30);
    obj.error_code = br.ReadByte();
    obj.type = br.ReadByte();
    return obj;
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_PurchaseUnknown
{
  public MsgBase msgBase = new MsgBase();
  [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
  public Byte[] transaction_id;

  static public object Parse(BinaryReader br)
  {
    SC_PurchaseUnknown obj = new SC_PurchaseUnknown();
    obj.transaction_id = br.ReadBytes(30);
    return obj;
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_BuyGold
{
  public MsgBase msgBase = new MsgBase();
  public Int32 result = new Int32();
  public Int32 id = new Int32();

  static public object Parse(BinaryReader br)
  {
    SC_BuyGold obj = new SC_BuyGold();
    obj.msgBase = (MsgBase)MsgBase.Parse(br);
    obj.result = br.ReadInt32();
    obj.id = br.ReadInt32();
    return obj;
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_CardLock
{
  public MsgBase msgBase = new MsgBase();
  public Int64 card_sid = new Int64();
  /// <summary>
  /// MarshalAs I1 makes Marshal.SizeOf count iFavorite as one byte instead of the default four-byte
  /// Win32 BOOL. With the 8-byte card_sid, the body is 9 bytes.
  /// </summary>
  [MarshalAs(UnmanagedType.I1)]
  public Boolean iFavorite = new Boolean();

  public CS_CardLock()
  {
    msgBase.msg = MSG_COMMAND.CS_CARD_LOCK;
    msgBase.size = Marshal.SizeOf(typeof(CS_CardLock));
  }

  public void WriteArray(BinaryWriter bw)
  {
    CNetConverter.WriteFields(bw, msgBase, card_sid, iFavorite);
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_CardLock
{
  public MsgBase msgBase = new MsgBase();
  public Int32 result = new Int32();

  static public object Parse(BinaryReader br)
  {
    SC_CardLock obj = new SC_CardLock();
    obj.msgBase = (MsgBase)MsgBase.Parse(br);
    obj.result = br.ReadInt32();
    return obj;
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_UpdateInvenCount
{
  public MsgBase msgBase = new MsgBase();
  public Int32 inven = new Int32();

  static public object Parse(BinaryReader br)
  {
    SC_UpdateInvenCount obj = new SC_UpdateInvenCount();
    obj.msgBase = (MsgBase)MsgBase.Parse(br);
    obj.inven = br.ReadInt32();
    return obj;
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_UpdateChainMission
{
  public MsgBase msgBase = new MsgBase();
  public Int32 chain_mission_id = new Int32();
  public Byte status = new Byte();
  public Int32 after_value = new Int32();

  /// <summary>
  /// The one-byte status sits between two Int32 values, so after_value starts at body offset 5, not
  /// 8.
  /// </summary>
  static public object Parse(BinaryReader br)
  {
    SC_UpdateChainMission obj = new SC_UpdateChainMission();
    obj.msgBase = (MsgBase)MsgBase.Parse(br);
    obj.chain_mission_id = br.ReadInt32();
    obj.status = br.ReadByte();
    obj.after_value = br.ReadInt32();
    return obj;
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_UpdateSponsorMission
{
  public MsgBase msgBase = new MsgBase();
  public Int32 sponsor_mission_id = new Int32();
  [MarshalAs(UnmanagedType.ByValArray, SizeConst = 18)]
  public Byte[] status;
  [MarshalAs(UnmanagedType.ByValArray, SizeConst = 18)]
  public SByte[] apply_index;
  [MarshalAs(UnmanagedType.ByValArray, SizeConst = 18)]
  public Int32[] after_value;

  /// <summary>
  /// The three arrays are read as whole blocks rather than interleaved entries: 18 status bytes, 18
  /// signed bytes, then 18 Int32 values. That is 18 + 18 + 72 = 108 bytes after the 4-byte id.
  /// </summary>
  static public object Parse(BinaryReader br)
  {
    SC_UpdateSponsorMission obj = new SC_UpdateSponsorMission();
    obj.msgBase = (MsgBase)MsgBase.Parse(br);
    obj.sponsor_mission_id = br.ReadInt32();
    obj.status = br.ReadBytes(18);
    // Each ReadSByte keeps the byte's sign, giving values from -128 to 127.
    obj.apply_index = new SByte[18];
    for (int i = 0; i < obj.apply_index.Length; i++)
      obj.apply_index[i] = br.ReadSByte();
    obj.after_value = new Int32[18];
    for (int i = 0; i < obj.after_value.Length; i++)
      obj.after_value[i] = br.ReadInt32();
    return obj;
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_UpdateGachaSavedPoint
{
  public MsgBase msgBase = new MsgBase();
  public Int32 point = new Int32();

  static public object Parse(BinaryReader br)
  {
    SC_UpdateGachaSavedPoint obj = new SC_UpdateGachaSavedPoint();
    obj.msgBase = (MsgBase)MsgBase.Parse(br);
    obj.point = br.ReadInt32();
    return obj;
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_Tutorial_Reset
{
  public MsgBase msgBase = new MsgBase();

  public CS_Tutorial_Reset()
  {
    msgBase.msg = MSG_COMMAND.CS_TUTORIAL_RESET;
    msgBase.size = Marshal.SizeOf(typeof(CS_Tutorial_Reset));
  }

  public void WriteArray(BinaryWriter bw)
  {
    CNetConverter.WriteFields(bw, msgBase);
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_Tutorial_Reset
{
  public MsgBase msgBase = new MsgBase();
  public Int32 result = new Int32();

  static public object Parse(BinaryReader br)
  {
    SC_Tutorial_Reset obj = new SC_Tutorial_Reset();
    obj.msgBase = (MsgBase)MsgBase.Parse(br);
    obj.result = br.ReadInt32();
    return obj;
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_Disconnect
{
  public MsgBase msgBase = new MsgBase();
  public Int32 result = new Int32();

  static public object Parse(BinaryReader br)
  {
    SC_Disconnect obj = new SC_Disconnect();
    obj.msgBase = (MsgBase)MsgBase.Parse(br);
    obj.result = br.ReadInt32();
    return obj;
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_UpdateFriendCount
{
  public MsgBase msgBase = new MsgBase();
  public Int32 fri = new Int32();

  static public object Parse(BinaryReader br)
  {
    SC_UpdateFriendCount obj = new SC_UpdateFriendCount();
    obj.msgBase = (MsgBase)MsgBase.Parse(br);
    obj.fri = br.ReadInt32();
    return obj;
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_GuestBind
{
  public MsgBase msgBase = new MsgBase();
  public Int32 game_index = new Int32();
  public Byte choice_another_account = new Byte();
  [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
  public Byte[] new_uid;

  public CS_GuestBind()
  {
    msgBase.msg = MSG_COMMAND.CS_GUEST_BIND;
    msgBase.size = Marshal.SizeOf(typeof(CS_GuestBind));
    // Allocated at its 16-byte SizeConst. WriteArray passes it after game_index and the one-byte
    // choice_another_account, so the body is 4 + 1 + 16 = 21 bytes.
    new_uid = new Byte[16];
  }

  public void WriteArray(BinaryWriter bw)
  {
    CNetConverter.WriteFields(bw, msgBase, game_index, choice_another_account, new_uid);
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_GuestBind
{
  public MsgBase msgBase = new MsgBase();
  public Byte error_code = new Byte();
  [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
  public Byte[] new_uid;
  [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
  public Byte[] new_hub_id;

  /// <summary>
  /// error_code is read first here, before the 16-byte uid and 20-byte hub id, while
  /// SC_GuestExistData reads its error_code last. The two orders are not interchangeable.
  /// </summary>
  static public object Parse(BinaryReader br)
  {
    SC_GuestBind obj = new SC_GuestBind();
    obj.msgBase = (MsgBase)MsgBase.Parse(br);
    obj.error_code = br.ReadByte();
    obj.new_uid = br.ReadBytes(16);
    obj.new_hub_id = br.ReadBytes(20);
    return obj;
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_GuestExistData
{
  public MsgBase msgBase = new MsgBase();
  [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
  public Byte[] new_uid;
  [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
  public Byte[] new_hub_id;

  public CS_GuestExistData()
  {
    msgBase.msg = MSG_COMMAND.CS_GUEST_EXIST_DATA;
    msgBase.size = Marshal.SizeOf(typeof(CS_GuestExistData));
    // Both identifier arrays are allocated at their declared lengths, 16 and 20 bytes, giving a
    // 36-byte body after the header.
    new_uid = new Byte[16];
    new_hub_id = new Byte[20];
  }

  public void WriteArray(BinaryWriter bw)
  {
    CNetConverter.WriteFields(bw, msgBase, new_uid, new_hub_id);
  }
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_GuestExistData
{
  public MsgBase msgBase = new MsgBase();
  [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
  public Byte[] new_uid;
  [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
  public Byte[] new_hub_id;
  [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
  public Byte[] exist_nickname;
  public Byte error_code = new Byte();

  /// <summary>
  /// The body is 16 + 20 + 40 + 1 = 77 bytes. exist_nickname stays as 40 raw bytes, the same width
  /// as strNickName in BasicColosseumRank.
  /// </summary>
  static public object Parse(BinaryReader br)
  {
    SC_GuestExistData obj = new SC_GuestExistData();
    obj.msgBase = (MsgBase)MsgBase.Parse(br);
    obj.new_uid = br.ReadBytes(16);
    obj.new_hub_id = br.ReadBytes(20);
    obj.exist_nickname = br.ReadBytes(40);
    obj.error_code = br.ReadByte();
    return obj;
  }
}
