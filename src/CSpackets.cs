/*
 * Defines the fixed-layout binary messages exchanged with the game server for dummy login, stamina
 * and spirit, matches, sponsor missions, chain missions, friends, passive upgrades and all-star
 * rooms. Each client-to-server (CS_) class stamps its command id and its marshalled size into
 * msgBase in its constructor, and its WriteArray passes the header and then the body fields, in
 * wire order, to CNetConverter.WriteFields. Each server-to-client (SC_) class and each Basic
 * record has a static Parse that reads fields from a BinaryReader in declaration order and returns
 * the result as object, for the caller to cast. SC_ messages read msgBase first, while Basic
 * records have no header and are read nested inside messages or after them. Count-only replies
 * read just the count and leave the reader at the first of the records that follow.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;

#region Dummy 기능 관련 패킷
/// <summary>
/// Login request for the dummy flow. Every text field is a fixed-width byte array whose width is
/// its SizeConst, so the body after msgBase is 382 bytes: 16+16+30 for the ids and session key, 4
/// for game_index, 1 each for game_language and isGuest, 3+4 for country and language, 1 for the
/// market, then 60+100+16+20+60+50.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_DummyLogin
{
    /// <summary>
    /// msgBase stays the first field: the constructor fills it, WriteArray sends it before the
    /// body, and every SC_ Parse reads it before any other field.
    /// </summary>
    public MsgBase		msgBase;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public byte[]		szID;	    //userid max:15자 : email일수 도 있음
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public byte[]		szDID;	    //device id
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
    public byte[]		szSessionKey;
    public System.Int32 game_index; //version information
    public byte		    game_language;	//사용하는 언어(0:우리나라, 1:일본 ...)
    /// <summary>
    /// MarshalAs I1 makes Marshal.SizeOf count isGuest as one byte; the default bool marshalling is
    /// four bytes, which would make msgBase.size three bytes larger than the body layout listed
    /// above.
    /// </summary>
    [MarshalAs(UnmanagedType.I1)]
    public bool         isGuest;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public byte[]		szCountry;          //국가코드(GEO ip체크에 사용)
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public byte[]       szLanguage;         //언어코드
    public byte         nMarket;	    	//마켓코드
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 60)]		//단말기 모델명
    public byte[]		szModel;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]   //OS Version
    public byte[]		szOS;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public byte[]		szGame_Ver;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
    public byte[]  		szHubID;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 60)]
    public byte[]  		szEmail;            //email : 녹스에서 이메일로 로그인하지 않더라도 일단 넘어옴
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
    public byte[]       szMacAddr;          //macaddr
    
    public CS_DummyLogin()
    {
        // msgBase.size comes from Marshal.SizeOf over the layout attributes, not from the arrays
        // allocated below. Each array is therefore created at its field's SizeConst, and an array
        // of another length would no longer agree with the size in the header.
        msgBase.msg = MSG_COMMAND.CS_DUMMY_LOGIN;
        msgBase.size = Marshal.SizeOf(typeof(CS_DummyLogin));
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


    /// <summary>
    /// The argument order is the wire order and matches the declaration order that Marshal.SizeOf
    /// sums. A new field has to go into both the class and this call, at the same position.
    /// </summary>
    public void WriteArray(BinaryWriter bw)
    {
        //C#의 문자열의 MarshalAs(UnmanagedType.ByValArray)가 작동하지 않음으로 별도 처리
        CNetConverter.WriteFields(bw,
            msgBase,
            szID,
            szDID,
            szSessionKey,
            game_index,
            game_language,
            isGuest,
            szCountry,
            szLanguage,
            nMarket,
            szModel,
            szOS,
            szGame_Ver,
            szHubID,
            szEmail, 
            szMacAddr);
    }
}

/// <summary>
/// Reply to the dummy login: the 16-byte id, then the error_code and result bytes, 18 bytes after
/// the header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_DummyLogin
{
    public MsgBase		msgBase;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public byte[]		szID;
    public System.Byte  error_code;
    public System.Byte result;

    public static object Parse(BinaryReader br)
    {
        // Object initializer assignments run in the order written, so each line consumes the next
        // bytes of the stream. Swapping two lines swaps which bytes land in which field.
        var packet = new SC_DummyLogin
        {
            msgBase = (MsgBase)MsgBase.Parse(br),
            szID = br.ReadBytes(16),
            error_code = br.ReadByte(),
            result = br.ReadByte(),
        };
        // The return type is object, so callers cast the result back, as the nested Parse calls
        // elsewhere in this file do.
        return packet;
    }
}

/// <summary>
/// Request with no body, so msgBase.size is the size of the header alone.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_RequestSTSP
{
    public MsgBase msgBase;

    public CS_RequestSTSP()
    {
        msgBase.msg = MSG_COMMAND.CS_REQUEST_STSP;
        msgBase.size = Marshal.SizeOf(typeof(CS_RequestSTSP));
    }

    public void WriteArray(BinaryWriter bw)
    {
        CNetConverter.WriteFields(bw, msgBase);
    }
}


/// <summary>
/// Reply with current and maximum stamina and spirit and the seconds left until each next refill:
/// six Int32 values, 24 bytes after the header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_RequestSTSP
{
    public MsgBase msgBase;
    public System.Int32 stamina;				// 현재 스태미너
    public System.Int32 max_stamina;			// 길드보너스등의 이유로 바뀌는 수치
    public System.Int32 spirit;					// 현재 스피릿
    public System.Int32 max_spirit;				// 길드보너스 등의 이유로 바뀌는 수치
    public System.Int32 stamimna_remain_next_refill_time; // 다음 충전까지 남은 초
    public System.Int32 spirit_remain_next_refill_time;   // 다음 충전까지 남은 초

    public static object Parse(BinaryReader br)
    {
        var packet = new SC_RequestSTSP
        {
            msgBase = (MsgBase)MsgBase.Parse(br),
            stamina = br.ReadInt32(),
            max_stamina = br.ReadInt32(),
            spirit = br.ReadInt32(),
            max_spirit = br.ReadInt32(),
            stamimna_remain_next_refill_time = br.ReadInt32(),
            spirit_remain_next_refill_time = br.ReadInt32()
        };
        return packet;
    }
}

/// <summary>
/// Reports a match that failed to start: a 4-byte match id and a 1-byte reason, 5 bytes after the
/// header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_MatchStartFail
{
    public MsgBase msgBase;
    public System.Int32 match_id;	// 시작 실패한 매치의 id
    public Byte reason;				// 실패 원인

    public static object Parse(BinaryReader br)
    {
        var packet = new SC_MatchStartFail
        {
            msgBase = (MsgBase)MsgBase.Parse(br),
            match_id = br.ReadInt32(),
            reason = br.ReadByte()
        };
        return packet;
    }
}

/// <summary>
/// Cheat command: a 20-byte cheat id followed by five Int32 arguments, 40 bytes after the header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_Cheat
{
    public MsgBase msgBase;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
    public byte[] cheat_id;
    /// <summary>
    /// SizeConst on an Int32 array counts elements, so Marshal.SizeOf adds 5 × 4 = 20 bytes. v must
    /// stay five elements long to agree with msgBase.size.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
    public Int32[] v;

    public CS_Cheat()
    {
        msgBase.msg = MSG_COMMAND.CS_CHEAT;
        msgBase.size = Marshal.SizeOf(typeof(CS_Cheat));
        cheat_id = new byte[20];
        v = new Int32[5];
    }

    public void WriteArray(BinaryWriter bw)
    {
        // The Int32 array is handed to WriteFields as a single argument after the 20-byte
        // cheat_id.
        CNetConverter.WriteFields(bw, msgBase, cheat_id, v);
    }
}

/// <summary>
/// Requests the reward for one mission of a match. match_id and mission_index are left at 0 by the
/// constructor and are set by the caller before WriteArray.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_MissionReward
{
    public MsgBase msgBase;
    public System.Int32 match_id;	// 미션들이 적용된 매치 id
    public System.Int32 mission_index;	// 미션의 index

    public CS_MissionReward()
    {
        msgBase.msg = MSG_COMMAND.CS_MISSION_REWARD;
        msgBase.size = Marshal.SizeOf(typeof(CS_MissionReward));
    }

    public void WriteArray(BinaryWriter bw)
    {
        CNetConverter.WriteFields(bw, msgBase, match_id, mission_index);
    }
}

/// <summary>
/// Failure reply to the mission reward request: match id, mission index and an Int32 reason, 12
/// bytes after the header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_MissionRewardFail
{
    public MsgBase msgBase;
    public System.Int32 match_id;	// 미션들이 적용된 매치 id
    public Int32 index; // 보상요청한 미션의 index
    public Int32 fail_reason;

    public static object Parse(BinaryReader br)
    {
        var packet = new SC_MissionRewardFail
        {
            msgBase = (MsgBase)MsgBase.Parse(br),
            match_id = br.ReadInt32(),
            index = br.ReadInt32(),
            fail_reason = br.ReadInt32()
        };
        return packet;
    }
}

/// <summary>
/// Carries one updated special match; its body is whatever BasicSpecialMatch.Parse consumes right
/// after the header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_SpecialMatch
{
    public MsgBase msgBase;
    public BasicSpecialMatch updated_match; // 갱신된 special match 한개

    public static object Parse(BinaryReader br)
    {
        var packet = new SC_SpecialMatch
        {
            msgBase = (MsgBase)MsgBase.Parse(br),
            updated_match = (BasicSpecialMatch)BasicSpecialMatch.Parse(br),
        };
        return packet;
    }
}

/// <summary>
/// Only the header and the count are read. The reader is left on the first of match_count
/// BasicSpecialMatch records, so the next read from the same reader starts at those records; a
/// count of 0 means none follow.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_AllSpecialMatch
{
    public MsgBase msgBase;
    public Int32 match_count;   // BasicSpecialMatch 가 연달아 받아질 것임

    public static object Parse(BinaryReader br)
    {
        var packet = new SC_AllSpecialMatch
        {
            msgBase = (MsgBase)MsgBase.Parse(br),
            match_count = br.ReadInt32(),
        };
        return packet;
    }
}

/// <summary>
/// Empty request; the reply is not parsed in this class.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_RefreshSpecialMatch
{
    public MsgBase msgBase;

    public CS_RefreshSpecialMatch()
    {
        msgBase.msg = MSG_COMMAND.CS_REFRESH_SPECIAL_MATCH;
        msgBase.size = Marshal.SizeOf(typeof(CS_RefreshSpecialMatch));
    }

    public void WriteArray(BinaryWriter bw)
    {
        CNetConverter.WriteFields(bw, msgBase);
    }
}
#endregion

#region 스폰서 관련
/// <summary>
/// Per-sponsor mission state: an Int32 sponsor id, 18 status bytes and 18 Int32 values. One record
/// is 4 + 18 + 72 = 94 bytes on the wire.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BasicSponsorMission
{
    public System.Int32 sponsor_id;    // 후원자 아이디

    // 미션별 상태
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 18)]
    public Byte[] status;

    // 미션별 값
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 18)]
    public System.Int32[] val;

    public static object Parse(BinaryReader br)
    {
        var packet = new BasicSponsorMission();
        packet.sponsor_id = br.ReadInt32();
        // BinaryReader.ReadBytes returns a shorter array if the stream ends early, whereas the
        // ReadInt32 calls below throw EndOfStreamException in that case.
        packet.status = br.ReadBytes(18);
        // val gets 18 slots and the loop reads one Int32 per slot. The allocation, the SizeConst
        // and ReadBytes(18) must change together to keep the record at the same width.
        packet.val = new int[18];
        for (int i = 0; i < packet.val.Length; ++i)
        {
            packet.val[i] = br.ReadInt32();
        }
        return packet;
    }
}


/// <summary>
/// Empty request for the sponsor list.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_SponsorList
{
    public MsgBase msgBase;

    public CS_SponsorList()
    {
        msgBase.msg = MSG_COMMAND.CS_SPONSOR_LIST;
        msgBase.size = Marshal.SizeOf(typeof(CS_SponsorList));
    }

    public void WriteArray(BinaryWriter bw)
    {
        CNetConverter.WriteFields(bw, msgBase);
    }
}

/// <summary>
/// Two BasicSponsorMission records back to back, then two Int32 timers: 94 + 94 + 4 + 4 = 196 bytes
/// after the header. daily is parsed before season, which matches the field order.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_SponsorList
{
    public MsgBase msgBase;

    public BasicSponsorMission daily;   // 일일 후원
    public BasicSponsorMission season;  // 시즌 후원 

    public System.Int32  season_remain_second;        // 시즌 후원 남은 시간
    public System.Int32  season_total_second;        // 시즌 후원 완료까지 총 시간

    public static object Parse(BinaryReader br)
    {
        var packet = new SC_SponsorList
        {
            msgBase = (MsgBase)MsgBase.Parse(br),
            daily = (BasicSponsorMission)BasicSponsorMission.Parse(br),
            season = (BasicSponsorMission)BasicSponsorMission.Parse(br),
            season_remain_second = br.ReadInt32(),
            season_total_second = br.ReadInt32()
        };
            
        return packet;
    }
}

/// <summary>
/// Change request carrying the new and the previous sponsor id, 8 bytes after the header. Both ids
/// are left at 0 until the caller sets them.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_SponsorChange
{
    public MsgBase msgBase;
    public int sponsor_id; // 후원자 아이디
    public int old_sponsor_id; // 원래 아이디

    public CS_SponsorChange()
    {
        msgBase.msg = MSG_COMMAND.CS_SPONSOR_CHANGE;
        msgBase.size = Marshal.SizeOf(typeof(CS_SponsorChange));
    }

    public void WriteArray(BinaryWriter bw)
    {
        CNetConverter.WriteFields(bw, msgBase, sponsor_id, old_sponsor_id);
    }
}

/// <summary>
/// Reply holding the sponsor record now in use: one 94-byte BasicSponsorMission after the header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_SponsorChange
{
    public MsgBase msgBase;
    public BasicSponsorMission using_sponsor; // season 후원자

    public static object Parse(BinaryReader br)
    {
        var packet = new SC_SponsorChange
        {
            msgBase = (MsgBase)MsgBase.Parse(br),
            using_sponsor = (BasicSponsorMission)BasicSponsorMission.Parse(br),
        };
        return packet;
    }
}


/// <summary>
/// Failure reply to the sponsor change, with a single error byte.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_SponsorChangeFail
{
    public MsgBase msgBase;
    public Byte error_code;

    public static object Parse(BinaryReader br)
    {
        var packet = new SC_SponsorChangeFail
        {
            msgBase = (MsgBase)MsgBase.Parse(br),
            error_code = br.ReadByte(),
        };
        return packet;
    }
}

/// <summary>
/// Adds a sponsor by id, 4 bytes after the header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_SponsorAdd
{
    public MsgBase msgBase;
    public int sponsor_id; //1 : 국민 후원자

    public CS_SponsorAdd()
    {
        msgBase.msg = MSG_COMMAND.CS_SPONSOR_ADD;
        msgBase.size = Marshal.SizeOf(typeof(CS_SponsorAdd));
    }

    public void WriteArray(BinaryWriter bw)
    {
        CNetConverter.WriteFields(bw, msgBase, sponsor_id);
    }
}



/// <summary>
/// Reply carrying a single return byte.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_SponsorAdd
{
    public MsgBase msgBase;

    public byte return_code; // CEC_SPONSOR_ADD_RET

    public static object Parse(BinaryReader br)
    {
        var packet = new SC_SponsorAdd
        {
            msgBase = (MsgBase)MsgBase.Parse(br),
            return_code = br.ReadByte()
        };
        return packet;
    }
}


/// <summary>
/// Requests the reward for mission index of a sponsor, 8 bytes after the header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_SponsorMissionReward
{
    public MsgBase msgBase;
    public int sponsor_id;  // 후원자 아이디
    public int index;       // reward 할 미션 index

    public CS_SponsorMissionReward()
    {
        msgBase.msg = MSG_COMMAND.CS_SPONSOR_MISSION_REWARD;
        msgBase.size = Marshal.SizeOf(typeof(CS_SponsorMissionReward));
    }

    public void WriteArray(BinaryWriter bw)
    {
        CNetConverter.WriteFields(bw, msgBase, sponsor_id, index);
    }
}

/// <summary>
/// Reward reply: 4-byte sponsor_id and index, then a 1-byte reward_type directly followed by a
/// 4-byte reward_value. Pack = 1 leaves no padding, so the body is 4+4+1+4 = 13 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_SponsorMissionReward
{
    public MsgBase msgBase;
    public System.Int32 sponsor_id; // 변화 없음
    public System.Int32 index; // 변화 없음

    public Byte reward_type; // 보상 종류
    public System.Int32 reward_value; // 보상 값

    public static object Parse(BinaryReader br)
    {
        var packet = new SC_SponsorMissionReward
        {
            msgBase = (MsgBase)MsgBase.Parse(br),
            sponsor_id = br.ReadInt32(),
            index = br.ReadInt32(),

            reward_type = br.ReadByte(),
            reward_value = br.ReadInt32(),
        };
        return packet;
    }
}

/// <summary>
/// Failure reply: sponsor id, index and an Int32 reason, 12 bytes after the header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_SponsorMissionRewardFail
{
    public MsgBase msgBase;
    public System.Int32 sponsor_id;
    public System.Int32 index;
    public Int32 fail_reason; // CE_SPONSOR_MISSION_REWARD     

    public static object Parse(BinaryReader br)
    {
        var packet = new SC_SponsorMissionRewardFail
        {
            msgBase = (MsgBase)MsgBase.Parse(br),
            sponsor_id = br.ReadInt32(),
            index = br.ReadInt32(),
            fail_reason = br.ReadInt32()
        };
        return packet;
    }
}
#endregion

#region Chain 퀘스트 관련
/// <summary>
/// One chain mission record: an Int32 id, a status byte and an Int32 value. It is 9 bytes, with val
/// starting right after the status byte.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BasicChainMission
{
    public int mission_id;	// CP_CHAIN 이상의 id
    public byte status;

    public int val;

    public static object Parse(BinaryReader br)
    {
        var packet = new BasicChainMission
        {
            mission_id = br.ReadInt32(),
            status = br.ReadByte(),
            val = br.ReadInt32()
        };
        return packet;
    }
}

/// <summary>
/// Empty request for the chain mission list.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_ChainMissionList
{
    public MsgBase msgBase;

    public CS_ChainMissionList()
    {
        msgBase.msg = MSG_COMMAND.CS_CHAIN_MISSION_LIST;
        msgBase.size = Marshal.SizeOf(typeof(CS_ChainMissionList));
    }

    public void WriteArray(BinaryWriter bw)
    {
        CNetConverter.WriteFields(bw, msgBase);
    }
}

/// <summary>
/// Like SC_AllSpecialMatch, only the count is read. chain_mission_count 9-byte BasicChainMission
/// records follow, so a count of 3 means 27 more bytes after this message.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_ChainMissionList
{
    public MsgBase msgBase;
    public System.Int32 chain_mission_count; // BasicChainMission 이 연달아 받아질 것임

    public static object Parse(BinaryReader br)
    {
        var packet = new SC_ChainMissionList
        {
            msgBase = (MsgBase)MsgBase.Parse(br),
            chain_mission_count = br.ReadInt32()
        };
        return packet;
    }
}

/// <summary>
/// Carries one 9-byte chain mission record after the header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_AddChainMission
{
    public MsgBase msgBase;
    public BasicChainMission added_mission; // 추가된 chain 미션

    public static object Parse(BinaryReader br)
    {
        var packet = new SC_AddChainMission
        {
            msgBase = (MsgBase)MsgBase.Parse(br),
            added_mission = (BasicChainMission)BasicChainMission.Parse(br),
        };
        return packet;
    }
}

/// <summary>
/// Same layout as SC_AddChainMission: one 9-byte record after the header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_ClearChainMission
{
    public MsgBase msgBase;
    public BasicChainMission cleared_mission; // 완료된 chain 미션

    public static object Parse(BinaryReader br)
    {
        var packet = new SC_ClearChainMission
        {
            msgBase = (MsgBase)MsgBase.Parse(br),
            cleared_mission = (BasicChainMission)BasicChainMission.Parse(br),
        };
        return packet;
    }
}

/// <summary>
/// Requests the reward for one chain mission by id, 4 bytes after the header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_ChainMissionReward
{
    public MsgBase msgBase;
    public System.Int32 chain_mission_id; // CP_CHAIN 이상의 id

    public CS_ChainMissionReward()
    {
        msgBase.msg = MSG_COMMAND.CS_CHAIN_MISSION_REWARD;
        msgBase.size = Marshal.SizeOf(typeof(CS_ChainMissionReward));
    }

    public void WriteArray(BinaryWriter bw)
    {
        CNetConverter.WriteFields(bw, msgBase, chain_mission_id);
    }
}

/// <summary>
/// Reward reply: id, 1-byte type and 4-byte value, 9 bytes after the header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_ChainMissionReward
{
    public MsgBase msgBase;
    public System.Int32 chain_mission_id; // 요청한 것 변화 없음
    public Byte reward_type;  // 요청한 것의 reward
    public System.Int32 reward_value; // 요청한 것의 value

    public static object Parse(BinaryReader br)
    {
        var packet = new SC_ChainMissionReward
        {
            msgBase = (MsgBase)MsgBase.Parse(br),
            chain_mission_id = br.ReadInt32(),
            reward_type = br.ReadByte(),
            reward_value = br.ReadInt32()
        };
        return packet;
    }
}

/// <summary>
/// Failure reply: the id and one error byte, 5 bytes after the header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_ChainMissionRewardFail
{
    public MsgBase msgBase;
    public System.Int32 chain_mission_id; // 요청한 것 변화 없음
    public Byte error_code;     // CE_REWARD_CHAIN_MISSION

    public static object Parse(BinaryReader br)
    {
        var packet = new SC_ChainMissionRewardFail
        {
            msgBase = (MsgBase)MsgBase.Parse(br),
            chain_mission_id = br.ReadInt32(),
            error_code = br.ReadByte()
        };
        return packet;
    }
}
#endregion

#region 친구
/// <summary>
/// Empty request for the friend and recommendation list.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_FriendAndRecommend
{
    public MsgBase msgBase;

    public CS_FriendAndRecommend()
    {
        msgBase.msg = MSG_COMMAND.CS_FRIEND_AND_RECOMMEND;
        msgBase.size = Marshal.SizeOf(typeof(CS_FriendAndRecommend));
    }

    public void WriteArray(BinaryWriter bw)
    {
        CNetConverter.WriteFields(bw, msgBase);
    }
}

/// <summary>
/// Only the count is read. count BasicFriendInfo records of 87 bytes each follow in the stream.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_FriendAndRecommend
{
    public MsgBase msgBase;

    public System.Int32 count;   // BasicFriendInfo 연달아 올 갯수

    public static object Parse(BinaryReader br)
    {
        var packet = new SC_FriendAndRecommend
        {
            msgBase = (MsgBase)MsgBase.Parse(br),
            count = br.ReadInt32()
        };
        return packet;
    }
}

/// <summary>
/// Empty request for the friend list.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_Friend
{
    public MsgBase msgBase;

    public CS_Friend()
    {
        msgBase.msg = MSG_COMMAND.CS_FRIEND;
        msgBase.size = Marshal.SizeOf(typeof(CS_Friend));
    }

    public void WriteArray(BinaryWriter bw)
    {
        CNetConverter.WriteFields(bw, msgBase);
    }
}


/// <summary>
/// Count-only reply, like SC_FriendAndRecommend. my_friend_count 87-byte BasicFriendInfo records
/// follow.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_Friend
{
    public MsgBase msgBase;
    public System.Int32 my_friend_count;   // BasicFriendInfo 연달아 올 갯수

    public static object Parse(BinaryReader br)
    {
        var packet = new SC_Friend
        {
            msgBase = (MsgBase)MsgBase.Parse(br),
            my_friend_count = br.ReadInt32()
        };
        return packet;
    }
}

/// <summary>
/// Friend request to one account sid, 4 bytes after the header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_FriendRequest
{
    public MsgBase msgBase;
    public System.Int32 target_account_sid;

    public CS_FriendRequest()
    {
        msgBase.msg = MSG_COMMAND.CS_FRIEND_REQUEST;
        msgBase.size = Marshal.SizeOf(typeof(CS_FriendRequest));
    }

    public void WriteArray(BinaryWriter bw)
    {
        CNetConverter.WriteFields(bw, msgBase, target_account_sid);
    }
}

/// <summary>
/// Reply with a single result byte.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_FriendRequest
{
    public MsgBase msgBase;

    public Byte result; // CEC_FRIEND_REQUEST_RESULT

    public static object Parse(BinaryReader br)
    {
        var packet = new SC_FriendRequest
        {
            msgBase = (MsgBase)MsgBase.Parse(br),
            result = br.ReadByte()
        };
        return packet;
    }
}

/// <summary>
/// Answer to a pending request: the target sid and one agree byte, 5 bytes after the header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_FriendResponse
{
    public MsgBase msgBase;
    public System.Int32 target_account_sid; // 상대 user_sid
    public Byte agree_ck;   // 0 : 거절, 1 : 승인

    public CS_FriendResponse()
    {
        msgBase.msg = MSG_COMMAND.CS_FRIEND_RESPONSE;
        msgBase.size = Marshal.SizeOf(typeof(CS_FriendResponse));
    }

    public void WriteArray(BinaryWriter bw)
    {
        CNetConverter.WriteFields(bw, msgBase, target_account_sid, agree_ck);
    }
}

/// <summary>
/// Reply with a single result byte.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_FriendResponse
{
    public MsgBase msgBase;
    public Byte result; // CEC_FRIEND_RESPONSE_RESULT

    public static object Parse(BinaryReader br)
    {
        var packet = new SC_FriendResponse
        {
            msgBase = (MsgBase)MsgBase.Parse(br),
            result = br.ReadByte()
        };
        return packet;
    }
}

/// <summary>
/// Summary of a player and their card, 81 bytes on the wire. It holds a 40-byte nickname, a 2-byte
/// level, 4-byte sid and card id, a 2-byte card level and five 2-byte counters, 4 passive-level
/// bytes, a 2-byte skill level, two single-byte levels, a 3-byte country code, and 4-byte pvp score
/// and ability.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BasicRecommendFriendInfo
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
    public byte[] friend_nickname;
    public ushort friend_lv;//유저 레벨
    public System.Int32 friend_sid;
    public System.Int32 card_id;
    public ushort card_lv; // 카드 레벨
    public ushort  iPOWplusCnt;
    public ushort  iTECplusCnt;
    public ushort  iPHYplusCnt;
    public ushort  iSPDplusCnt;
    public ushort  iClover; //초월횟수
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
	public Byte[]	 iPassiveLv;	//패시브 레벨
	public ushort	 skill_lv;
	public System.Byte   special_enchant_lv;
	public Byte		overdrive_lv; //리밋돌파
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
	public Byte[]	country; //국가코드
	public Int32 pvp_score; // pvp 점수
    public Int32 ability;       //능력치

    public static object Parse(BinaryReader br)
    {
        // Each ushort is read with ReadUInt16, two bytes, so reading any of them with a different
        // width shifts every later field.
        var packet = new BasicRecommendFriendInfo
        {
            friend_nickname = br.ReadBytes(40),
            friend_lv = br.ReadUInt16(),
            friend_sid = br.ReadInt32(),
            card_id = br.ReadInt32(),
            card_lv = br.ReadUInt16(),
            iPOWplusCnt = br.ReadUInt16(),
            iTECplusCnt = br.ReadUInt16(),
            iPHYplusCnt = br.ReadUInt16(),
            iSPDplusCnt = br.ReadUInt16(),
            iClover = br.ReadUInt16(),
            iPassiveLv = br.ReadBytes(4),
            skill_lv = br.ReadUInt16(),
            special_enchant_lv = br.ReadByte(),
            overdrive_lv = br.ReadByte(),
            country = br.ReadBytes(3),
            pvp_score = br.ReadInt32(),
            ability = br.ReadInt32()
        };
        return packet;
    }
}

/// <summary>
/// Wraps the 81-byte BasicRecommendFriendInfo with the agree byte, a UInt32 last_play_time and the
/// friend_type byte: 87 bytes per record. The single Parse means every friend_type value arrives in
/// this same format.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class BasicFriendInfo
{
    public BasicRecommendFriendInfo friend_info;

    public Byte agree_ck; // CE_FRIEND_STATE 

    public System.UInt32 last_play_time; // 마지막으로 플레이한 시간

    public Byte friend_type; // 0 : 추천(권유), 1 : 친구, 2 : 친구 요청(내가 승인 필요), 3 : 승인 대기(상대방이승인해줘야)

    public BasicFriendInfo()
    {
    }

	public static object Parse(BinaryReader br)
	{
		// The nested record is read first because it leads the layout, and the three trailing
		// fields come after its 81 bytes.
		var packet = new BasicFriendInfo
		{
		    friend_info = (BasicRecommendFriendInfo)BasicRecommendFriendInfo.Parse(br),
		    agree_ck = br.ReadByte(),
		    last_play_time = br.ReadUInt32(),

		    friend_type = br.ReadByte()
		};
		return packet;
	}
}

/// <summary>
/// Deletes one friend by sid, 4 bytes after the header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_FriendDelete
{
    public MsgBase msgBase;
    public Int32 delete_friend_sid;

    public CS_FriendDelete()
    {
        msgBase.msg = MSG_COMMAND.CS_FRIEND_DELETE;
        msgBase.size = Marshal.SizeOf(typeof(CS_FriendDelete));
    }

    public void WriteArray(BinaryWriter bw)
    {
        CNetConverter.WriteFields(bw, msgBase, delete_friend_sid);
    }
}

/// <summary>
/// Reply with a single result byte.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_FriendDelete
{
    public MsgBase msgBase;
    public Byte result; // CEC_FRIEND_DEL_RESULT

    public static object Parse(BinaryReader br)
    {
        var packet = new SC_FriendDelete
        {
            msgBase = (MsgBase)MsgBase.Parse(br),
            result = br.ReadByte()
        };
        return packet;
    }
}
#endregion

/// <summary>
/// Passive upgrade request: an Int32 type, an Int64 card_sid and 4 passive level bytes, 16 bytes
/// after the header. passive_lv is created with 4 slots to match its SizeConst.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_UpdatePassive
{
    public MsgBase msgBase;
    public System.Int32	type; // eINVENTORY_TYPE
    public System.Int64	card_sid;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
    public Byte[]	passive_lv;

    public CS_UpdatePassive()
    {
        msgBase.msg = MSG_COMMAND.CS_UPDATE_PASSIVE;
        msgBase.size = Marshal.SizeOf(typeof(CS_UpdatePassive));
        passive_lv = new Byte[4];
    }
    public void WriteArray(BinaryWriter bw)
    {
        CNetConverter.WriteFields(bw, msgBase, type, card_sid, passive_lv);
    }
}

/// <summary>
/// Reply with a single error byte, read right after the header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_UpdatePassive
{
    public MsgBase msgBase;
    public Byte        error_code; // Error_code ( 0-Success(오류없음), 1-결과에러, 2-가지고 있지 않은 카드, 3-진화 못하는 카드)
    public static object Parse(BinaryReader br)
    {
        var packet = new SC_UpdatePassive
        {
            msgBase = (MsgBase)MsgBase.Parse(br),
            error_code = br.ReadByte()
        };
        return packet;
    }
}




#region 얼스타 이벤트
/// <summary>
/// All-star room creation request: an Int64 card sid and a 1-byte slot position, 9 bytes after the
/// header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CS_AllStarCreate
{
    public MsgBase msgBase;
    public System.Int64 using_card;		// 사용할 카드 sid
    public byte join_pos;	// 참가 슬롯 포지션

    public CS_AllStarCreate()
    {
        msgBase.msg = MSG_COMMAND.CS_ALLSTAR_CREATE;
        msgBase.size = Marshal.SizeOf(typeof(CS_AllStarCreate));
    }

    public void WriteArray(BinaryWriter bw)
    {
        CNetConverter.WriteFields(bw, msgBase, using_card, join_pos);
    }
}

/// <summary>
/// All-star room record: 8+4+4+1+4+4+1 = 26 bytes. expire_remain_time is read unsigned with
/// ReadUInt32.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BasicAllStarRoomInfo
{
    public System.Int64 room_sid;
    public System.Int32 join_count;
    public System.Int32 match_id;
    public Byte room_status; //ALL_STAR_ROOM_STATUS_OPEN , ALL_STAR_ROOM_STATUS_ALL_READY , ALL_STAR_ROOM_STATUS_CLOSE
    public System.UInt32 expire_remain_time;		// the expire remain time (by second)
    public System.Int32 my_card_id;
    public Byte my_join_status;

    public static object Parse(BinaryReader br)
    {
        var packet = new BasicAllStarRoomInfo
        {
            room_sid = br.ReadInt64(),
            join_count = br.ReadInt32(),
            match_id = br.ReadInt32(),
            room_status = br.ReadByte(),
            expire_remain_time = br.ReadUInt32(),
            my_card_id = br.ReadInt32(),
            my_join_status = br.ReadByte()
        };
        return packet;
    }
}

/// <summary>
/// Reply carrying the caller's room as one 26-byte BasicAllStarRoomInfo after the header.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SC_AllStarCreate
{
    public MsgBase msgBase;
    public BasicAllStarRoomInfo my_room_info;

    public static object Parse(BinaryReader br)
    {
        var packet = new SC_AllStarCreate
        {
            msgBase = (MsgBase)MsgBase.Parse(br),
            my_room_info = (BasicAllStarRoomInfo)BasicAllStarRoomInfo.Parse(br)
        };
        return packet;
    }
}
#endregion
