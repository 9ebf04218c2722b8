/*
 * Defines fixed-layout network messages for mail, friend search, shop, cash, reward, nickname,
 * memo, profile, gacha and recommend commands. Each CS_ type has a constructor that stamps msgBase
 * with its command and its own marshaled size, and a WriteArray that passes msgBase and then the
 * payload fields, in declaration order, to CNetConverter.WriteFields. SC_ types and the Basic*
 * records have a static Parse that reads fields from a BinaryReader in exactly the declared order
 * and widths, and returns the result boxed as object. Each SC_ Parse reads its header first
 * through MsgBase.Parse. Pack = 1 removes padding, so each message's bytes are just its fields
 * laid end to end, and reordering or retyping any field changes the format.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.InteropServices;

//////////////////////////////
//        MAIL COMMAND      //
//////////////////////////////

// client request
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_MailItemReceive
{
    public MsgBase msgBase;
    public int result;

    /// <summary>
    /// Exactly three ints on the wire, 12 bytes read back to back between result and info.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public int[] v;

    public BasicMailUpdate info;

	/// <summary>
	/// Reads the header, result and the three v values, then hands the same reader to
	/// BasicMailUpdate.Parse, so that nested record must begin right after v. A stream that ends
	/// early makes the BinaryReader calls throw.
	/// </summary>
	public static object Parse(System.IO.BinaryReader br)
	{
		SC_MailItemReceive tmp = new SC_MailItemReceive ();

        // Parse returns object, so the result is cast back here; every nested Parse call in this
        // file follows the same cast pattern.
        tmp.msgBase = (MsgBase)MsgBase.Parse (br);
		tmp.result = br.ReadInt32 ();
		// A new array is allocated on each call, so the returned object never shares storage with
		// an earlier result.
		tmp.v = new int[3];
		for(int i =0; i< tmp.v.Length; ++i)
		{
			tmp.v[i] = br.ReadInt32 ();
		}

		tmp.info = (BasicMailUpdate)BasicMailUpdate.Parse (br);
		
		return tmp;
	}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_MailItemReceiveAll
{
    public MsgBase msgBase;

    /// <summary>
    /// Sends only the header: msg picks the command, and size is Marshal.SizeOf of this packed
    /// class, which here covers msgBase alone.
    /// </summary>
    public CS_MailItemReceiveAll()
    {
        msgBase.msg = MSG_COMMAND.CS_MAIL_ITEM_RECEIVE_ALL;
        msgBase.size = Marshal.SizeOf(typeof(CS_MailItemReceiveAll));
    }

    /// <summary>
    /// The argument list has to mirror the fields counted in size; here that is just msgBase.
    /// </summary>
    public void WriteArray(BinaryWriter bw)
{CNetConverter.WriteFields(bw, msgBase);
}
}

// server request
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_MailDeleteAll
{
    public MsgBase msgBase;

    /// <summary>
    /// Same header-only shape as CS_MailItemReceiveAll, differing only in the command value.
    /// </summary>
    public CS_MailDeleteAll()
    {
        msgBase.msg = MSG_COMMAND.CS_MAIL_DELETE_ALL;
        msgBase.size = Marshal.SizeOf(typeof(CS_MailDeleteAll));
    }
    public void WriteArray(BinaryWriter bw)
{CNetConverter.WriteFields(bw, msgBase);
}
}

// client request
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_MailItemReceiveAll
{
    public MsgBase msgBase;
    public int count;
	/// <summary>
	/// Reads the header and one 4-byte count; nothing past count is consumed, so the reader is left
	/// right after it.
	/// </summary>
	public static object Parse(System.IO.BinaryReader br)
	{
		SC_MailItemReceiveAll tmp = new SC_MailItemReceiveAll ();
		
        tmp.msgBase = (MsgBase) MsgBase.Parse (br);
		tmp.count = br.ReadInt32 ();
		
		return tmp;
	}
}

// client request
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_MailDeleteAll
{
    public MsgBase msgBase;
    public int count;
	/// <summary>
	/// Same byte layout as SC_MailItemReceiveAll; the two differ only in type, so the caller's
	/// choice of Parse decides which one is built.
	/// </summary>
	public static object Parse(System.IO.BinaryReader br)
	{
		SC_MailDeleteAll tmp = new SC_MailDeleteAll ();
		
        tmp.msgBase = (MsgBase) MsgBase.Parse (br);
		tmp.count = br.ReadInt32 ();
		
		return tmp;
	}
}

// server request
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_MailWrite
{
    public MsgBase msgBase;
    public int friend_sid;
    /// <summary>
    /// Fixed 600-byte (20 * 30) body; the constructor allocates it at full length so the array
    /// matches SizeConst.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20 * 30)]
    public byte[] content;
    /// <summary>
    /// Sent after the 600-byte buffer; nothing in this class sets it, so the caller fills it along
    /// with content.
    /// </summary>
    public ushort len;

    public CS_MailWrite()
    {
        msgBase.msg = MSG_COMMAND.CS_MAIL_WRITE;
        // Worked size: the payload adds 4 (friend_sid) + 600 (content) + 2 (len) = 606 bytes to
        // the size of msgBase, with no padding because of Pack = 1.
        msgBase.size = Marshal.SizeOf(typeof(CS_MailWrite));

        content = new byte[20 * 30];
    }
    /// <summary>
    /// Arguments follow declaration order, the same order Marshal.SizeOf measured for msgBase.size.
    /// </summary>
    public void WriteArray(BinaryWriter bw)
{CNetConverter.WriteFields(bw, msgBase, friend_sid, content, len);
}
}

// client request
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_MailWrite
{
    public MsgBase msgBase;
    public int result;
	public static object Parse(System.IO.BinaryReader br)
	{
		SC_MailWrite tmp = new SC_MailWrite ();
		
        tmp.msgBase = (MsgBase) MsgBase.Parse (br);
		tmp.result = br.ReadInt32 ();
		
		return tmp;
	}
}

// client request
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_MailCount
{
    public MsgBase msgBase;
    public int count;
	public static object Parse(System.IO.BinaryReader br)
	{
		SC_MailCount tmp = new SC_MailCount ();
		
        tmp.msgBase = (MsgBase) MsgBase.Parse (br);
		tmp.count = br.ReadInt32 ();
		
		return tmp;
	}
}

//////////////////////////////
//    FRIEND LAON COMMAND   //
//////////////////////////////

// server request
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_FriendFind
{
    public MsgBase msgBase;
    /// <summary>
    /// 40-byte (10 * 4) nickname buffer; write into this array in place, since an array of another
    /// length would no longer match the 40 bytes counted in msgBase.size.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10 * 4)]
    public byte[] nickname;

    public CS_FriendFind()
    {
        msgBase.msg = MSG_COMMAND.CS_FRIEND_FIND;
        msgBase.size = Marshal.SizeOf(typeof(CS_FriendFind));
        nickname = new byte[10 * 4];
    }
    public void WriteArray(BinaryWriter bw)
{CNetConverter.WriteFields(bw, msgBase, nickname);
}
}

// client request
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_FriendFind
{
    public MsgBase msgBase;
    public int result;
	public static object Parse(System.IO.BinaryReader br)
	{
		SC_FriendFind tmp = new SC_FriendFind ();
		
        tmp.msgBase = (MsgBase) MsgBase.Parse (br);
		tmp.result = br.ReadInt32 ();
		
		return tmp;
	}
}

// extended struct
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BasicFriendFindInfo
{
    /// <summary>
    /// Parsed first by BasicRecommendFriendInfo.Parse, so relation is the single byte right after
    /// that nested record.
    /// </summary>
    public BasicRecommendFriendInfo friend_info;
    public byte relation;
	/// <summary>
	/// There is no msgBase here; this struct is read as part of a larger message, and its boxed
	/// result has to be unboxed by the caller's cast.
	/// </summary>
	public static object Parse(System.IO.BinaryReader br)
	{
		BasicFriendFindInfo tmp = new BasicFriendFindInfo ();
		
		tmp.friend_info = (BasicRecommendFriendInfo)BasicRecommendFriendInfo.Parse (br);
		tmp.relation = br.ReadByte ();
		
		return tmp;
	}
}

//////////////////
//    SHOP   //
//////////////////
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_ShopST
{
    public MsgBase msgBase;
    /// <summary>
    /// Header-only request, like CS_ShopLP below; neither sends anything after msgBase.
    /// </summary>
    public CS_ShopST()
    {
        msgBase.msg = MSG_COMMAND.CS_SHOP_ST;
        msgBase.size = Marshal.SizeOf(typeof(CS_ShopST));
    }
    public void WriteArray(BinaryWriter bw)
{CNetConverter.WriteFields(bw, msgBase);
}
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_ShopLP
{
    public MsgBase msgBase;
    public CS_ShopLP()
    {
        msgBase.msg = MSG_COMMAND.CS_SHOP_LP;
        msgBase.size = Marshal.SizeOf(typeof(CS_ShopLP));
    }
    public void WriteArray(BinaryWriter bw)
{CNetConverter.WriteFields(bw, msgBase);
}
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_ShopST
{
    public MsgBase msgBase;
    public int result;
	public static object Parse(System.IO.BinaryReader br)
	{
		SC_ShopST tmp = new SC_ShopST ();
		
        tmp.msgBase = (MsgBase) MsgBase.Parse (br);
		tmp.result = br.ReadInt32 ();
		
		return tmp;
	}
}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_ShopLP
{
    public MsgBase msgBase;
    public int result;
	public static object Parse(System.IO.BinaryReader br)
	{
		SC_ShopLP tmp = new SC_ShopLP ();
		
        tmp.msgBase = (MsgBase) MsgBase.Parse (br);
		tmp.result = br.ReadInt32 ();
		
		return tmp;
	}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CS_ShopExtendInven
	{
    	public MsgBase msgBase;

		public CS_ShopExtendInven()
		{
			msgBase.msg = MSG_COMMAND.CS_EXTEND_INVEN;
			msgBase.size = Marshal.SizeOf(typeof(CS_ShopExtendInven));
		}
    	public void WriteArray(BinaryWriter bw)
{CNetConverter.WriteFields(bw, msgBase);
}
	}

// client response
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_ShopExtendInven
	{
    	public MsgBase msgBase;

		public int result;
		public int limit;
		/// <summary>
		/// Reads result and then limit, two 4-byte ints, so the payload after the header is 8
		/// bytes.
		/// </summary>
		public static object Parse(System.IO.BinaryReader br)
		{
			SC_ShopExtendInven tmp = new SC_ShopExtendInven ();

        	tmp.msgBase = (MsgBase) MsgBase.Parse (br);
			tmp.result = br.ReadInt32 ();
			tmp.limit = br.ReadInt32 ();

			return tmp;
		}
	}
	// server request
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class CS_ShopExtendFriend
	{
    	public MsgBase msgBase;
		
		/// <summary>
		/// Header-only, like CS_ShopExtendInven; only the command constant differs.
		/// </summary>
		public CS_ShopExtendFriend()
		{
			msgBase.msg = MSG_COMMAND.CS_EXTEND_FRIEND;
			msgBase.size = Marshal.SizeOf(typeof(CS_ShopExtendFriend));
		}
    	public void WriteArray(BinaryWriter bw)
{CNetConverter.WriteFields(bw, msgBase);
}
	}
	// client response
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class SC_ShopExtendFriend
	{
    	public MsgBase msgBase;
		
		public int result;
		public int limit;
		/// <summary>
		/// Same 8-byte result-then-limit payload as SC_ShopExtendInven.
		/// </summary>
		public static object Parse(System.IO.BinaryReader br)
		{
			SC_ShopExtendFriend tmp = new SC_ShopExtendFriend ();
			
        	tmp.msgBase = (MsgBase) MsgBase.Parse (br);
			tmp.result = br.ReadInt32 ();
			tmp.limit = br.ReadInt32 ();
			
			return tmp;
		}
	}
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_ShopBuyStone
{
    public MsgBase msgBase;
    public int id;
    public int selection_id;
    /// <summary>
    /// Two 2048-byte buffers, both allocated at full size in the constructor; with id and
    /// selection_id the payload is 4 + 4 + 2048 + 2048 = 4104 bytes after msgBase.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]
    public byte[] receipt;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]
    public byte[] signature;

    public CS_ShopBuyStone()
    {
        msgBase.msg = MSG_COMMAND.CS_BUY_STONE;
        msgBase.size = Marshal.SizeOf(typeof(CS_ShopBuyStone));

        receipt = new byte[2048];
        signature = new byte[2048];
    }
    public void WriteArray(BinaryWriter bw)
{CNetConverter.WriteFields(bw, msgBase, id, selection_id, receipt, signature);
}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_ShopBuyStoneForLebi
{
    public MsgBase msgBase;
    public int id;
    public int selection_id;
    /// <summary>
    /// Only a 20-byte receipt here, so the payload is 4 + 4 + 20 = 28 bytes after msgBase.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
    public byte[] receipt;

    public CS_ShopBuyStoneForLebi()
    {
        msgBase.msg = MSG_COMMAND.CS_BUY_STONE_FOR_LEBI;
        msgBase.size = Marshal.SizeOf(typeof(CS_ShopBuyStoneForLebi));

        receipt = new byte[20];
    }
    public void WriteArray(BinaryWriter bw)
{CNetConverter.WriteFields(bw, msgBase, id, selection_id, receipt);
}
}

// client request
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_ShopBuyStone
{
    public MsgBase msgBase;
    public int id;
	public int package;
	public int selection_id;
    public int result;
	/// <summary>
	/// Four ints follow the header in the order id, package, selection_id, result; package sits
	/// between id and selection_id in this reply, unlike the request layout.
	/// </summary>
	public static object Parse(System.IO.BinaryReader br)
	{
		SC_ShopBuyStone tmp = new SC_ShopBuyStone ();
		
        tmp.msgBase = (MsgBase) MsgBase.Parse (br);
		tmp.id = br.ReadInt32 ();
		tmp.package = br.ReadInt32 ();
		tmp.selection_id = br.ReadInt32 ();
		tmp.result = br.ReadInt32 ();
		
		return tmp;
	}
}

/////////////////////////////
/*			CASH			*/
/////////////////////////////
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_CashList
{
    public MsgBase msgBase;
    
    /// <summary>
    /// package, remain_time and package_remain_buy_cnt are each four ints, and Parse reads one
    /// whole array before starting the next.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public int[] package;
    
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public int[] remain_time;
    
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public int[] package_remain_buy_cnt;
    
    public byte bonus_package_first_buy;
    
    public int count;
	/// <summary>
	/// The payload after the header is 3 × 4 × 4 = 48 bytes of arrays, 1 byte for
	/// bonus_package_first_buy and 4 for count, 53 bytes in all; Parse reads nothing beyond count.
	/// </summary>
	public static object Parse(System.IO.BinaryReader br)
	{
		SC_CashList tmp = new SC_CashList ();
		
        tmp.msgBase = (MsgBase) MsgBase.Parse (br);
		// Each array is allocated at length 4 before its loop, so the loop bound comes from that
		// allocation and matches SizeConst.
		tmp.package = new int[4];
		for(int i =0; i< tmp.package.Length; ++i)
		{
			tmp.package[i] = br.ReadInt32 ();
		}
		tmp.remain_time = new int[4];
		for(int i =0; i< tmp.remain_time.Length; ++i)
		{
			tmp.remain_time[i] = br.ReadInt32 ();
		}
		tmp.package_remain_buy_cnt = new int[4];
		for(int i =0; i< tmp.package_remain_buy_cnt.Length; ++i)
		{
			tmp.package_remain_buy_cnt[i] = br.ReadInt32 ();
		}
		tmp.bonus_package_first_buy = br.ReadByte ();
		tmp.count = br.ReadInt32 ();
		
		return tmp;
	}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class BasicCash
{
	public ushort id;
	public uint price;
	public uint stone;
	public uint bonus;
	public uint gold;
	public uint ticket;
	public uint gp;
	public uint fp;
	public uint buff;
	public uint buff_cnt;
	
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
	public uint[] card_id;
	
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
	public byte[] card_cnt;
	
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
	public uint[] card_box;
	
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
	public byte[] card_box_count;
	
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
	public uint[] item_box;
	
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
	public byte[] item_box_count;
	
	public uint st;
	public uint st_cnt;
	public uint bp;
	public uint bp_cnt;
	public byte type;
	public byte first_buy;
	public byte first_buy_box_count;
	public uint first_buy_box_id;
	/// <summary>
	/// Reads 141 bytes per record: 2 (id) + 36 (nine uints, price to buff_cnt) + 40 (card_id) + 10
	/// (card_cnt) + 12 + 3 (card_box and counts) + 12 + 3 (item_box and counts) + 16 (st to bp_cnt)
	/// + 3 single bytes + 4 (first_buy_box_id).
	/// </summary>
	public static object Parse(System.IO.BinaryReader br)
    {
		BasicCash tmp = new BasicCash ();

		tmp.id = br.ReadUInt16 ();
		tmp.price = br.ReadUInt32 ();
		tmp.stone = br.ReadUInt32 ();
		tmp.bonus = br.ReadUInt32 ();
		tmp.gold = br.ReadUInt32 ();
		tmp.ticket = br.ReadUInt32 ();
		tmp.gp = br.ReadUInt32 ();
		tmp.fp = br.ReadUInt32 ();
		tmp.buff = br.ReadUInt32 ();
		tmp.buff_cnt = br.ReadUInt32 ();
		tmp.card_id = new uint[10];
		for(int i =0; i< tmp.card_id.Length; ++i)
		{
			tmp.card_id[i] = br.ReadUInt32 ();
		}
		// ReadBytes returns a shorter array rather than throwing when the stream ends early, but
		// the ReadUInt32 calls after it would then throw.
		tmp.card_cnt = br.ReadBytes (10);
		
		tmp.card_box = new uint[3];
		for(int i =0; i< tmp.card_box.Length; ++i)
		{
			tmp.card_box[i] = br.ReadUInt32 ();
		}
		tmp.card_box_count = br.ReadBytes(3);
		tmp.item_box = new uint[3];
		for(int i =0; i< tmp.item_box.Length; ++i)
		{
			tmp.item_box[i] = br.ReadUInt32 ();
		}
		tmp.item_box_count = br.ReadBytes(3);
		tmp.st = br.ReadUInt32 ();
		tmp.st_cnt = br.ReadUInt32 ();
		tmp.bp = br.ReadUInt32 ();
		tmp.bp_cnt = br.ReadUInt32 ();
		tmp.type = br.ReadByte ();
		tmp.first_buy = br.ReadByte ();
		tmp.first_buy_box_count = br.ReadByte ();
		// Read after the three single-byte fields, so it starts at byte 137 of the record; with
		// Pack = 1 there is no gap before it.
		tmp.first_buy_box_id = br.ReadUInt32();

		return tmp;
    }
}


// client request
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_UpdateBuddyPoint
{
    public MsgBase msgBase;
    public Int64 buddy_point;
	public static object Parse(System.IO.BinaryReader br)
	{
		SC_UpdateBuddyPoint tmp = new SC_UpdateBuddyPoint ();
		
        tmp.msgBase = (MsgBase) MsgBase.Parse (br);
		tmp.buddy_point = br.ReadInt64 ();
		
		return tmp;
	}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_SponsorMissionRewardAll
{
    public MsgBase msgBase;
    public int sponsor_id;

    public CS_SponsorMissionRewardAll()
    {
        msgBase.msg = MSG_COMMAND.CS_SPONSOR_MISSION_REWARD_ALL;
        msgBase.size = Marshal.SizeOf(typeof(CS_SponsorMissionRewardAll));
    }
    /// <summary>
    /// Payload is just the 4-byte sponsor_id after the header.
    /// </summary>
    public void WriteArray(BinaryWriter bw)
{CNetConverter.WriteFields(bw, msgBase, sponsor_id);
}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_SponsorMissionRewardAll
{
    public MsgBase msgBase;
    public int sponsor_id;
    /// <summary>
    /// Eighteen (6 * 3) one-byte types are read as one block before the eighteen 4-byte values, so
    /// the payload is 4 + 18 + 72 = 94 bytes after the header.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6 * 3)]
    public byte[] reward_type;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6 * 3)]
    public int[] reward_value;
	public static object Parse(System.IO.BinaryReader br)
	{
		SC_SponsorMissionRewardAll tmp = new SC_SponsorMissionRewardAll ();
		
        tmp.msgBase = (MsgBase) MsgBase.Parse (br);
		tmp.sponsor_id = br.ReadInt32();
		tmp.reward_type = br.ReadBytes (6 * 3);
		tmp.reward_value = new int[6 * 3];
		for(int i =0; i< tmp.reward_value.Length; ++i)
		{
			tmp.reward_value[i] = br.ReadInt32 ();
		}
		
		return tmp;
	}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public class SC_Dup_Login
	{
		public MsgBase msgBase;

		/// <summary>
		/// Consumes only the header; this message carries no payload.
		/// </summary>
		public static object Parse(System.IO.BinaryReader br)
		{
			SC_Dup_Login tmp = new SC_Dup_Login ();
			
			tmp.msgBase = (MsgBase) MsgBase.Parse (br);
			
			return tmp;
		}
	}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_SetNickName
{
    public MsgBase msgBase;

    /// <summary>
    /// nickname and recommend are each 40 bytes (10 * 4) and sent back to back, an 80-byte payload
    /// after msgBase.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10 * 4)]
    public byte[] nickname;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10 * 4)]
    public byte[] recommend;

    public CS_SetNickName()
    {
        msgBase.msg = MSG_COMMAND.CS_SET_NICKNAME;
        msgBase.size = Marshal.SizeOf(typeof(CS_SetNickName));
        nickname = new byte[10 * 4];
        recommend = new byte[10 * 4];
    }
    public void WriteArray(BinaryWriter bw)
{CNetConverter.WriteFields(bw, msgBase, nickname, recommend);
}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_SetNickName
{
    public MsgBase msgBase;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10 * 4)]
    public byte[] nickname;

    public int result;
	public static object Parse(System.IO.BinaryReader br)
	{
		SC_SetNickName tmp = new SC_SetNickName ();
		
        tmp.msgBase = (MsgBase) MsgBase.Parse (br);
		// Always reads a fixed 40 bytes, whatever the text length; no string decoding happens
		// here, so any trailing bytes stay in the array.
		tmp.nickname = br.ReadBytes (10 * 4);
		tmp.result = br.ReadInt32 ();
		
		return tmp;
	}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_MissionRewardAll
{
    public MsgBase msgBase;
    public int match_id;

    public CS_MissionRewardAll()
    {
        msgBase.msg = MSG_COMMAND.CS_MISSION_REWARD_ALL;
        msgBase.size = Marshal.SizeOf(typeof(CS_MissionRewardAll));
    }
    /// <summary>
    /// Sends match_id as 4 bytes after the header.
    /// </summary>
    public void WriteArray(BinaryWriter bw)
{CNetConverter.WriteFields(bw, msgBase, match_id);
}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_MissionRewardAll
{
    public MsgBase msgBase;
    public int match_id;
    /// <summary>
    /// Same shape as SC_SponsorMissionRewardAll but with three slots: 3 type bytes, then 3 ints, so
    /// 4 + 3 + 12 = 19 bytes after the header.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public byte[] reward_type;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public int[] reward_value;
	public static object Parse(System.IO.BinaryReader br)
	{
		SC_MissionRewardAll tmp = new SC_MissionRewardAll ();
		
        tmp.msgBase = (MsgBase) MsgBase.Parse (br);
		tmp.match_id = br.ReadInt32();
		tmp.reward_type = br.ReadBytes (3);
		tmp.reward_value = new int[3];
		for(int i =0; i< tmp.reward_value.Length; ++i)
		{
			tmp.reward_value[i] = br.ReadInt32 ();
		}
		
		return tmp;
	}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_Review
{
    public MsgBase msgBase;

    public CS_Review()
    {
        msgBase.msg = MSG_COMMAND.CS_REVIEW;
        msgBase.size = Marshal.SizeOf(typeof(CS_Review));
    }

    public void WriteArray(BinaryWriter bw)
{CNetConverter.WriteFields(bw, msgBase);
}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_Review
{
    public MsgBase msgBase;
    /// <summary>
    /// A 2-byte ushort read with ReadUInt16, unlike the 4-byte int results elsewhere in this file;
    /// reading it as Int32 would take two bytes too many.
    /// </summary>
    public ushort result;
	public static object Parse(System.IO.BinaryReader br)
	{
		SC_Review tmp = new SC_Review ();

		tmp.msgBase = (MsgBase) MsgBase.Parse (br);
		tmp.result = br.ReadUInt16();

		return tmp;
	}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_MemoUpdate
{
	public MsgBase msgBase;
	public Int64 order_sid;

	/// <summary>
	/// 100-byte (4 * 25) memo buffer allocated at full length in the constructor; the payload is 8
	/// (order_sid) + 100 = 108 bytes.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4*25)]
	public byte[] memo;

	public CS_MemoUpdate()
	{
        msgBase.msg = MSG_COMMAND.CS_MEMO_UPDATE;
        msgBase.size = Marshal.SizeOf(typeof(CS_MemoUpdate));

		memo = new byte[4 * 25];
	}
	public void WriteArray(BinaryWriter bw)
{CNetConverter.WriteFields(bw, msgBase, order_sid, memo);
}
}

// client response
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_MemoUpdate
{
	public MsgBase msgBase;
	public Int64 order_sid;
	public int result;
	public static object Parse(System.IO.BinaryReader br)
	{
		SC_MemoUpdate tmp = new SC_MemoUpdate ();
		
		tmp.msgBase = (MsgBase) MsgBase.Parse (br);
		// order_sid (8 bytes) is read before result (4 bytes), 12 bytes after the header.
		tmp.order_sid = br.ReadInt64 ();
		tmp.result = br.ReadInt32 ();
		
		return tmp;
	}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_Profile
{
	public MsgBase msgBase;
	/// <summary>
	/// Two 8-byte ids, target_sid then order_sid, 16 bytes after the header.
	/// </summary>
	public Int64 target_sid;
	public Int64 order_sid;
	
	public CS_Profile()
	{
		msgBase.msg = MSG_COMMAND.CS_PROFILE;
		msgBase.size = Marshal.SizeOf(typeof(CS_Profile));
	}

	public void WriteArray(BinaryWriter bw)
{CNetConverter.WriteFields(bw, msgBase, target_sid, order_sid);
}
}

// client response
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_Profile
{
	public MsgBase msgBase;
	public Int64 order_sid;
	public BasicProfile info;
	/// <summary>
	/// BasicProfile.Parse continues from the same reader right after the 8-byte order_sid.
	/// </summary>
	public static object Parse(System.IO.BinaryReader br)
	{
		SC_Profile tmp = new SC_Profile ();

		tmp.msgBase = (MsgBase) MsgBase.Parse (br);
		tmp.order_sid = br.ReadInt64 ();
		tmp.info = (BasicProfile) BasicProfile.Parse (br);

		return tmp;
	}
}

// client response
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_Profile_Fail
{
	public MsgBase msgBase;
	public Int64 order_sid;
	public int err_code;

	/// <summary>
	/// Shares the order_sid prefix with SC_Profile but ends with a 4-byte err_code instead of a
	/// profile record.
	/// </summary>
	public static object Parse(System.IO.BinaryReader br)
	{
		SC_Profile_Fail tmp = new SC_Profile_Fail ();

		tmp.msgBase = (MsgBase) MsgBase.Parse (br);
		tmp.order_sid = br.ReadInt64 ();
		tmp.err_code = br.ReadInt32 ();

		return tmp;
	}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_Gacha
{
    public MsgBase msgBase;
    public int type;
    public int color;
    public int count;

    /// <summary>
    /// Members take the default values 0 to 5 in declared order, so writing (int)Type.TICKET into
    /// type sends 2.
    /// </summary>
    public enum Type { CASH, FREE, TICKET, MILEAGE, FP, FREEFP }

    /// <summary>
    /// type, color and count stay 0 until the caller sets them; together they form a 12-byte
    /// payload.
    /// </summary>
    public CS_Gacha()
    {
        msgBase.msg = MSG_COMMAND.CS_GACHA;
        msgBase.size = Marshal.SizeOf(typeof(CS_Gacha));
    }
    public void WriteArray(BinaryWriter bw)
{CNetConverter.WriteFields(bw, msgBase, type, color, count);
}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BasicGacha
{
    public int card_id;
    public Int64 card_sid;
    public byte isnewcard;
    public ushort iPOWplusCnt;
    public ushort iTECplusCnt;
    public ushort iPHYplusCnt;
    public ushort iSPDplusCnt;
    public ushort iClover;

	/// <summary>
	/// Each record is 4 + 8 + 1 + 5 × 2 = 23 bytes, read in declaration order.
	/// </summary>
	public static object Parse(System.IO.BinaryReader br)
	{
		BasicGacha tmp = new BasicGacha ();
		
		tmp.card_id = br.ReadInt32 ();
		tmp.card_sid = br.ReadInt64 ();
		tmp.isnewcard = br.ReadByte ();
		tmp.iPOWplusCnt = br.ReadUInt16 ();
		tmp.iTECplusCnt = br.ReadUInt16 ();
		tmp.iPHYplusCnt = br.ReadUInt16 ();
		tmp.iSPDplusCnt = br.ReadUInt16 ();
		tmp.iClover = br.ReadUInt16 ();
		
		return tmp;
	}
}

// client response
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_Gacha
{
    public MsgBase msgBase;
    public byte gacha_type;
    public int count;
    
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
    public BasicGacha[] info;
	/// <summary>
	/// The loop reads all 11 records whatever count says, which keeps the reader aligned with the
	/// fixed 11-slot array; with 23-byte records the payload after the header is 1 + 4 + 253 = 258
	/// bytes.
	/// </summary>
	public static object Parse(System.IO.BinaryReader br)
	{
		SC_Gacha tmp = new SC_Gacha ();
		
        tmp.msgBase = (MsgBase) MsgBase.Parse (br);
		tmp.gacha_type = br.ReadByte ();
		tmp.count = br.ReadInt32 ();

		tmp.info = new BasicGacha[11];
		for(int i =0; i< tmp.info.Length; ++i)
		{
			tmp.info[i] = (BasicGacha)BasicGacha.Parse (br);
		}

		return tmp;
	}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_GachaFail
{
    public MsgBase msgBase;
    public int result;
	public static object Parse(System.IO.BinaryReader br)
	{
		SC_GachaFail tmp = new SC_GachaFail ();
		
        tmp.msgBase = (MsgBase) MsgBase.Parse (br);
		tmp.result = br.ReadInt32 ();
		
		return tmp;
	}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_InviteCount
{
    public MsgBase msgBase;
    public int count;
	public static object Parse(System.IO.BinaryReader br)
	{
		SC_InviteCount tmp = new SC_InviteCount ();
		
        tmp.msgBase = (MsgBase) MsgBase.Parse (br);
		tmp.count = br.ReadInt32 ();
		
		return tmp;
	}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_RecommendCount
{
    public MsgBase msgBase;

    /// <summary>
    /// Header-only request with no payload after msgBase.
    /// </summary>
    public CS_RecommendCount()
    {
        msgBase.msg = MSG_COMMAND.CS_RECOMMEND_COUNT;
        msgBase.size = Marshal.SizeOf(typeof(CS_RecommendCount));
    }

    public void WriteArray(BinaryWriter bw)
{CNetConverter.WriteFields(bw, msgBase);
}
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_RecommendCount
{
    public MsgBase msgBase;
    public int count;
	public static object Parse(System.IO.BinaryReader br)
	{
		SC_RecommendCount tmp = new SC_RecommendCount ();
		
        tmp.msgBase = (MsgBase) MsgBase.Parse (br);
		tmp.count = br.ReadInt32 ();
		
		return tmp;
	}
}
