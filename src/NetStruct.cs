/*
 * Defines the byte layouts of network messages and of the records nested in them. Every message
 * starts with a MsgBase header, read and written as a 2-byte command and a 4-byte size. Outgoing
 * CS_ classes fill their header and fixed-width arrays in the constructor. Their WriteArray hands
 * the fields, in order, to CNetConverter.WriteFields. Incoming SC_ classes and nested structs are
 * read by a static Parse that consumes a BinaryReader field by field and returns the result boxed
 * as object, so callers cast it. Pack = 1 and the MarshalAs sizes keep the marshalled layouts free
 * of padding.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.IO;

/// <summary>
/// The field order is the wire order: command first, then size.
/// </summary>
[StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)]
public struct MsgBase
{
    public MSG_COMMAND msg;
    public int size;

    public override string ToString()
    {
        return string.Format("[MsgBase: msg={0}, size={1}]", msg, size);
    }

    /// <summary>
    /// Returns true for exactly the commands listed below and false for any other, including values
    /// with no named member; a command added later returns false until it is listed here.
    /// </summary>
    public bool HasAttachedInfo()
	{
		switch( msg)
		{
			case MSG_COMMAND.SC_MAIL_ITEM_RECEIVE_ALL							:
		  	case MSG_COMMAND.SC_MAIL_DELETE_ALL									:
		  	case MSG_COMMAND.SC_FRIEND_FIND										:
		    case MSG_COMMAND.SC_ALL_SPECIAL_MATCH								:
		  	case MSG_COMMAND.SC_SPONSOR_LIST									:
			case MSG_COMMAND.SC_ALL_BASIC_DATA 									:
			case MSG_COMMAND.SC_ALL_TEAM_DATA 									:
			case MSG_COMMAND.SC_FLAG												:
			case MSG_COMMAND.SC_SELL_CARD										:
			case MSG_COMMAND.SC_EVOLUTION										:
			case MSG_COMMAND.SC_FRIEND_AND_RECOMMEND 							:
			case MSG_COMMAND.SC_FRIEND 											:
			case MSG_COMMAND.SC_BUFF_LIST										:
			case MSG_COMMAND.SC_LOVE_LIST										:
			case MSG_COMMAND.SC_BBS_LIST_BEST 									:
			case MSG_COMMAND.SC_BBS_LIST 										:
			case MSG_COMMAND.SC_MAIL_LOAD 										:
			case MSG_COMMAND.SC_MAIL_OPEN 										:
			case MSG_COMMAND.SC_ALL_NORMAL_MATCH 								:
			case MSG_COMMAND.SC_ENCHANT 										:
			case MSG_COMMAND.SC_CHAIN_MISSION_LIST								:
			case MSG_COMMAND.SC_ALLSTAR_LIST									:
			case MSG_COMMAND.SC_ENTER_ROOM										:
			case MSG_COMMAND.SC_CASH_LIST										:
			case MSG_COMMAND.SC_COLLECTION_LIST									:
			case MSG_COMMAND.SC_DISPLAY											:
			case MSG_COMMAND.SC_COLOSSEUM_INFO									:
			case MSG_COMMAND.SC_GALAXY_RANK										:
			case MSG_COMMAND.SC_ARENA_INFO										:
			case MSG_COMMAND.SC_CARD_LIST										:
			case MSG_COMMAND.SC_SPECIAL_ENCHANT									:
			case MSG_COMMAND.SC_SERVERDATE										:
			case MSG_COMMAND.SC_SHOP_MATCH_LIST									:
			case MSG_COMMAND.SC_ITEM_LIST										:
			case MSG_COMMAND.SC_CHARACTER_CHAIN_LIST							:
			case MSG_COMMAND.SC_VIP_STORE_BUYABLE								:
			case MSG_COMMAND.S2S_SYSTEM_CHANNEL_MESSAGE									:
			case MSG_COMMAND.SC_SYSTEM_MESSAGE									:
				return true;

			default:
				return false;
		}
	}

    /// <summary>
    /// Reads 6 bytes: the command as an unsigned 16-bit value cast to MSG_COMMAND, then the size as
    /// a 32-bit integer, both little-endian as BinaryReader reads them. The cast accepts any
    /// number, so an unknown command arrives as an unnamed enum value rather than an error.
    /// </summary>
    static public object Parse(BinaryReader br)
    {
        var inst = new MsgBase();
        {
            inst.msg = (MSG_COMMAND)br.ReadUInt16();
            inst.size = br.ReadInt32();
        }
        return inst;
    }

    public void WriteArray(BinaryWriter bw)
    {
        // msg is cast to UInt16 because WriteField matches exact runtime types, and a boxed enum
        // would reach its logging branch and write nothing. The cast also fixes the command at the
        // 2 bytes Parse reads.
        CNetConverter.WriteFields(bw, (UInt16)msg, size);
    }
}

// CS_Login

[StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)]
public class CS_Login
{
    /// <summary>
    /// The header comes first both in the marshalled layout and in WriteArray's output.
    /// </summary>
    public MsgBase			msgBase;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public byte[]   szID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public byte[]   szDID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
    public byte[]   szSessionKey;
    public Int32    game_index;
    public byte game_language;
    /// <summary>
    /// I1 marshals the bool as one byte, the same width WriteField writes for it.
    /// </summary>
    [MarshalAs(UnmanagedType.I1)]
    public bool   isGuest;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public byte[]   szCountry;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public byte[]   szLanguage;
    public byte nMarket;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 60)]
    public byte[]   szModel;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
    public byte[]   szOS;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public byte[]   szGame_Ver;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
    public byte[] szHubID;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 60)]
    public byte[] szEmail;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
    public byte[] szMacAddr;

    public CS_Login()
    {
        msgBase.msg = MSG_COMMAND.CS_LOGIN;
        // size holds the marshalled length of the whole class, header included, taken from the
        // type rather than from the bytes WriteArray produces.
        msgBase.size = Marshal.SizeOf(typeof(CS_Login));
        // Each array is allocated at its SizeConst length, and WriteField writes byte arrays at
        // their current length with no prefix. Callers should therefore copy data into these
        // arrays rather than replace them. A null field would make WriteField throw.
        szID = new byte[16];
        szDID = new byte[16];
        szSessionKey = new byte[30];
        szCountry = new byte[3];
        szLanguage = new byte[4];
        szModel = new byte[60];
        szOS = new byte[100];
        szGame_Ver = new byte[16];
        szHubID = new byte[20];
        szEmail = new byte[60];
        szMacAddr = new byte[50];
    }

    public void WriteArray(BinaryWriter bw)
    {
        // Writes the fields in declaration order: the 6-byte header and 382 bytes of body, 388
        // bytes in all while every array keeps its allocated length.
        CNetConverter.WriteFields(bw, msgBase, szID, szDID, szSessionKey, game_index, game_language, isGuest, szCountry, szLanguage, nMarket, szModel, szOS, szGame_Ver, szHubID, szEmail, szMacAddr);
    }
}

/// <summary>
/// Same fields and order as CS_Login under its own command, plus a trailing 100-byte key array, so
/// WriteArray emits 488 bytes while the arrays keep their allocated lengths.
/// </summary>
[StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)]
public class CS_XignCodeLogin
{
    public MsgBase			msgBase;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public byte[]   szID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public byte[]   szDID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
    public byte[]   szSessionKey;
    public Int32    game_index;
    public byte game_language;
    [MarshalAs(UnmanagedType.I1)]
    public bool   isGuest;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public byte[]   szCountry;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public byte[]   szLanguage;
    public byte nMarket;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 60)]
    public byte[]   szModel;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
    public byte[]   szOS;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public byte[]   szGame_Ver;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
    public byte[] szHubID;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 60)]
    public byte[] szEmail;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
    public byte[] szMacAddr;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
    public byte[] xigncode_key_string;

    public CS_XignCodeLogin()
    {
        msgBase.msg = MSG_COMMAND.CS_XIGNCODE_LOGIN;
        msgBase.size = Marshal.SizeOf(typeof(CS_XignCodeLogin));
        szID = new byte[16];
        szDID = new byte[16];
        szSessionKey = new byte[30];
        szCountry = new byte[3];
        szLanguage = new byte[4];
        szModel = new byte[60];
        szOS = new byte[100];
        szGame_Ver = new byte[16];
        szHubID = new byte[20];
        szEmail = new byte[60];
        szMacAddr = new byte[50];
        xigncode_key_string = new byte[100];
    }

    public void WriteArray(BinaryWriter bw)
    {
        CNetConverter.WriteFields(bw, msgBase, szID, szDID, szSessionKey, game_index, game_language, isGuest, szCountry, szLanguage, nMarket, szModel, szOS, szGame_Ver, szHubID, szEmail, szMacAddr, xigncode_key_string);
    }
}

/// <summary>
/// Login reply; Parse reads 24 bytes: the 6-byte header, a 16-byte ID, then error_code and result
/// as one byte each.
/// </summary>
[StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)]
public class SC_Login
{
    public MsgBase msgBase;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public byte[] szID;
    public byte error_code;
    public byte result;

    public SC_Login() { }

    /// <summary>
    /// The reader must be positioned at the start of the message, since the header is read here
    /// too; the new instance is returned as object.
    /// </summary>
    static public object Parse(BinaryReader br)
    {
        SC_Login inst = new SC_Login();
        {
            inst.msgBase = (MsgBase)MsgBase.Parse(br);
            // ReadBytes returns a shorter array if the stream ends early, whereas ReadByte and the
            // other fixed-width reads throw EndOfStreamException.
            inst.szID = br.ReadBytes(16);
            inst.error_code = br.ReadByte();
            inst.result = br.ReadByte();
        }
        return inst;
    }
}

/// <summary>
/// Account record embedded in SC_AllBasicData. Parse reads it in declaration order, 218 bytes in
/// all, matching the field widths with Pack = 1; for example, the two names take 20 + 40 bytes
/// before the first integer.
/// </summary>
[StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)]
public struct Account
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
    public byte[]   strAccountId;	        // 계정아이디

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
    public byte[]   strNickName;  	        // 닉네임

    public int      iUserHandle;            // UserHandle

    public int      iMaxStamina;            // 최대 스테미나
    public int      iMaxSpirit;             // 최대 정신력

    public int      iStamina;               // 현재 스테미나
    public int      iSpirit;                // 정신력
    public long     iStone;                 // 스톤
    public long     iGold;                  // 골드

    public ushort   iHomeLv;		        // 홈 레벨
    public uint      iHomeExp;              // 진행경험치
    public uint      iHomeMaxExp;           // 필요경험치
    public ushort   iMaxInven;	            // 인벤토 최대크기
    public ushort   iCost;		            // 코스트
    public ushort   iMaxFriend;	            // 최대 친구수
    public long     iGP;	                // Gp

    public int      stamimna_remain_next_refill_time;
    public int      spirit_remain_next_refill_time;
    public int      globe_remain_next_refill_time;

    public int  iLeague_Result_My;
    public int  iLeague_Result_T1;
    public int  iLeague_Result_T2;
    public int  iLeague_Result_T3;

    public int  iHLeague_Result_My;
    public int  iHLeague_Result_T1;
    public int  iHLeague_Result_T2;
    public int  iHLeague_Result_T3;

    public long    iBuddyPoint;
    public byte  iContinueityLogin;
    public int  iGachaTicket;
    public ushort   iTutorial;
	public byte   iDefaultCard;

    public uint     iMaxScore;
	public int  iGachaSavedPoint;
    public int      iJoinCount;
    public int iJoinBuddyPoint;

    public int      iPvpScore;				//	아레나 점수
    public int      iGlobe;					//	구슬

    [MarshalAs(UnmanagedType.I1)]
    public bool   isAdmin;

    public int          iCharChainBaseID;		            //  체인 기본 ID
    public int          iCharChainValue;			            // 	체인 값 (전략포인트)
    public byte         iCharChainPosition;		            //  적용 위치 (진형)
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public byte[]       etc;

	
	/// <summary>
	/// The reads must keep the order and widths of the fields above; changing one type, such as
	/// iTutorial from ushort to int, moves every later field by the size difference.
	/// </summary>
	static public object Parse(BinaryReader br)
    {
        var inst = new Account();
        {
            inst.strAccountId = br.ReadBytes(20);
			inst.strNickName = br.ReadBytes(40);

			inst.iUserHandle = br.ReadInt32();

            inst.iMaxStamina = br.ReadInt32();
			inst.iMaxSpirit = br.ReadInt32();

			inst.iStamina = br.ReadInt32();
			inst.iSpirit = br.ReadInt32();
			inst.iStone = br.ReadInt64();
			inst.iGold = br.ReadInt64();

			inst.iHomeLv = br.ReadUInt16();
			inst.iHomeExp = br.ReadUInt32();
			inst.iHomeMaxExp = br.ReadUInt32();
			inst.iMaxInven = br.ReadUInt16();
			inst.iCost = br.ReadUInt16();
			inst.iMaxFriend = br.ReadUInt16();
			inst.iGP = br.ReadInt64();

			inst.stamimna_remain_next_refill_time = br.ReadInt32();
            inst.spirit_remain_next_refill_time = br.ReadInt32();
			inst.globe_remain_next_refill_time = br.ReadInt32();


			inst.iLeague_Result_My = br.ReadInt32();
			inst.iLeague_Result_T1 = br.ReadInt32();
			inst.iLeague_Result_T2 = br.ReadInt32();
			inst.iLeague_Result_T3 = br.ReadInt32();

			inst.iHLeague_Result_My = br.ReadInt32();
			inst.iHLeague_Result_T1 = br.ReadInt32();
			inst.iHLeague_Result_T2 = br.ReadInt32();
			inst.iHLeague_Result_T3 = br.ReadInt32();

			inst.iBuddyPoint = br.ReadInt64();
			inst.iContinueityLogin = br.ReadByte();
			inst.iGachaTicket = br.ReadInt32();
			inst.iTutorial = br.ReadUInt16();
            inst.iDefaultCard = br.ReadByte();

			inst.iMaxScore = br.ReadUInt32();
			inst.iGachaSavedPoint = br.ReadInt32();
			inst.iJoinCount = br.ReadInt32();
            inst.iJoinBuddyPoint = br.ReadInt32();
            inst.iPvpScore = br.ReadInt32();
			inst.iGlobe = br.ReadInt32();

			// The flag arrives as one byte; any nonzero value reads as true.
			inst.isAdmin = (br.ReadByte() == 0) ? false : true;

			inst.iCharChainBaseID = br.ReadInt32();
			inst.iCharChainValue = br.ReadInt32();
			inst.iCharChainPosition = br.ReadByte();
			// etc takes the last 4 bytes of the record without interpreting them.
			inst.etc = br.ReadBytes(4);
		}
        return inst;
    }
}


/// <summary>
/// Mission record of 13 bytes: a 4-byte id, three status bytes and three 16-bit values.
/// </summary>
[StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)]
public struct BasicMission
{
    public Int32    MissionId;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public byte[]   MissionStatus;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public ushort[] Value;


    static public object Parse(BinaryReader br)
    {
        var inst = new BasicMission();

        inst.MissionId = br.ReadInt32();
        inst.MissionStatus = br.ReadBytes(3);

        // Value is allocated here at the SizeConst length 3 and filled with three little-endian
        // 16-bit reads, 6 bytes.
        inst.Value = new ushort[3];
        for (int i = 0; i < inst.Value.Length; i++)
        {
            inst.Value[i] = br.ReadUInt16();
        }

        return inst;
    }
}

/// <summary>
/// Match record of 20 bytes: id, status byte, the 13-byte BasicMission read inline, and two
/// one-byte flags.
/// </summary>
[StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)]
public struct BasicMatch
{
    public Int32    MatchId;
    public byte   MatchStatus;
    public BasicMission sMission;
    [MarshalAs(UnmanagedType.I1)]
    public bool   isExpDoubleEvent;
    [MarshalAs(UnmanagedType.I1)]
    public bool   isGoldDoubleEvent;


    static public object Parse(BinaryReader br)
    {
        var inst = new BasicMatch();
        {
            inst.MatchId = br.ReadInt32();
            inst.MatchStatus = br.ReadByte();
            // Nested records are parsed by their own Parse on the same reader, so its position
            // carries through; the cast unboxes the result and throws InvalidCastException on a
            // different type.
            inst.sMission = (BasicMission)BasicMission.Parse(br);

            inst.isExpDoubleEvent = (br.ReadByte() == 0) ? false : true;
            inst.isGoldDoubleEvent = (br.ReadByte() == 0) ? false : true;
        }
        return inst;
    }
}

/// <summary>
/// Adds 7 bytes after a BasicMatch: a 32-bit remaining time, two one-byte flags and a count, 27
/// bytes in all.
/// </summary>
[StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)]
public struct BasicSpecialMatch
{
    public BasicMatch		 match;
    public UInt32            remain_time;
    [MarshalAs(UnmanagedType.I1)]
    public bool            isOpen;
    [MarshalAs(UnmanagedType.I1)]
    public bool            isDoubleEvent;
    public byte            remain_count;

    static public object Parse(BinaryReader br)
    {
        var inst = new BasicSpecialMatch();
        {
            inst.match = (BasicMatch)BasicMatch.Parse(br);
            inst.remain_time = br.ReadUInt32();
            inst.isOpen = (br.ReadByte() == 0) ? false : true;
            inst.isDoubleEvent = (br.ReadByte() == 0) ? false : true;
            inst.remain_count = br.ReadByte();
        }
        return inst;
    }
}

/// <summary>
/// One 32-bit field, 4 bytes, read as a single Int32.
/// </summary>
[StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)]
public struct BasicLeague
{
    public Int32  test;

    static public object Parse(BinaryReader br)
    {
        var inst = new BasicLeague();
        {
            inst.test = br.ReadInt32();
        }
        return inst;
    }
}

/// <summary>
/// History entry of 14 bytes: 16-bit type, 64-bit value, 32-bit date.
/// </summary>
[StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)]
public struct BasicHistory
{
    public UInt16  type;
    public Int64 value;
    public Int32  date;

    static public object Parse(BinaryReader br)
    {
        var inst = new BasicHistory();
        {
            inst.type = br.ReadUInt16();
            inst.value = br.ReadInt64();
            inst.date = br.ReadInt32();
        }
        return inst;
    }
}

/// <summary>
/// Profile of 1059 bytes: the 95-byte account part, 50 history entries of 14 bytes (700), a 4-byte
/// league record, 20 unsigned 64-bit values (160) and a 100-byte memo.
/// </summary>
[StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)]
public struct BasicProfile
{
    public BasicProfileAccount	accountinfo;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
    public BasicHistory[]		history;
    public BasicLeague			league;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
    public ulong[]                      value;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
    public byte[]               memo;

    static public object Parse(BinaryReader br)
    {
        var inst = new BasicProfile();
        {
            inst.accountinfo = (BasicProfileAccount)BasicProfileAccount.Parse(br);
            // Exactly 50 entries are read whatever they contain, matching SizeConst, so the array
            // length is fixed.
            inst.history = new BasicHistory[50];
            for (int i = 0; i < inst.history.Length; i++)
            {
                inst.history[i] = (BasicHistory)BasicHistory.Parse(br);
            }
            inst.league = (BasicLeague)BasicLeague.Parse(br);

            inst.value = new ulong[20];
            for (int i = 0; i < inst.value.Length; i++)
            {
                inst.value[i] = br.ReadUInt64();
            }
            inst.memo = br.ReadBytes(100);
        }
        return inst;
    }
}

/// <summary>
/// Account part of a profile, 95 bytes in declaration order; iClover is its only 16-bit field and
/// country its only 3-byte array, so both widths place every field after them.
/// </summary>
[StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)]
public struct BasicProfileAccount
{
    public Int64                sid;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
    public byte[]               nickname;					// 닉넴
    public Int32                card_id;					// 대표카드 정보
    public Int32                card_lv;					// 대표카드 정보
    public Int32                rank;

    public Int32                plus_pow;
    public Int32                plus_tec;
    public Int32                plus_phy;
    public Int32                plus_spd;

	public ushort iClover;                //	클로버의 수

    public Int32                collection;					// 수집도
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public byte[]               country;
    public Int32                pvp_score;
    public byte               special_enchant_lv;
    public byte               overdrive_lv;
    public Int32			    ability;

    static public object Parse(BinaryReader br)
    {
        var inst = new BasicProfileAccount();
        {
            inst.sid = br.ReadInt64();
            inst.nickname = br.ReadBytes(40);
            inst.card_id = br.ReadInt32();
            inst.card_lv = br.ReadInt32();
            inst.rank = br.ReadInt32();

            inst.plus_pow = br.ReadInt32();
            inst.plus_tec = br.ReadInt32();
            inst.plus_phy = br.ReadInt32();
            inst.plus_spd = br.ReadInt32();

			inst.iClover = br.ReadUInt16();

			inst.collection = br.ReadInt32();
            inst.country = br.ReadBytes(3);
            inst.pvp_score = br.ReadInt32();
            inst.special_enchant_lv = br.ReadByte();
            inst.overdrive_lv = br.ReadByte();
            inst.ability = br.ReadInt32();
        }
        return inst;
    }
}

/// <summary>
/// Reply carrying the account record; Parse reads 228 bytes: the 6-byte header, the 218-byte
/// Account and a 4-byte card count.
/// </summary>
[StructLayoutAttribute(LayoutKind.Sequential, Pack = 1)]
public class SC_AllBasicData
{
    public MsgBase			msgBase;
	public Account		    accountInfo;
    public Int32            card_count; // 친구카드 포함

    public SC_AllBasicData() { }

    public static object Parse(BinaryReader br)
    {
        SC_AllBasicData inst = new SC_AllBasicData();
        {
            inst.msgBase = (MsgBase)MsgBase.Parse(br);
            inst.accountInfo = (Account)Account.Parse(br);
            inst.card_count = br.ReadInt32();
        }
        return inst;
    }
}
