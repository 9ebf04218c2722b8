using System;
using UnityEngine;

/// <summary>
/// Client copy of one mail, keyed by its server handle.
/// </summary>
public class MailData : IData<long>
{
    public long Handle { get; set; }
    public string Subject { get; set; }     // 제목
    public string Nickname { get; set; }    // 보낸사람 닉네임
    public eRewardType RewardType { get; set; }  // 보상 유형
    public int RewardCardID { get; set; }        // 보상 카드 아이디
    public ushort RewardCardLv { get; set; }     // 보상 카드 레벨
    public int RewardCount { get; set; }         // 보상 갯수
    public eMailSealState SealState { get; set; }     // 개봉 상태
    public DateTime Date { get; set; }               // 메일 받은 일시
    public string DateStr
    {
        get
        {
            return Date.ToString("yyyy-MM-dd HH:mm:ss");
        }
        set
        {
            Date = DateTime.Parse(value);
        }
    }
    public DateTime? ExpireTime { get; set; }        // 메일 유효 시간 (null이면 기간제한 없는 메일)

    public long Key { get { return Handle; } }

    public MailData()
    {
    }

    public MailData(BasicMailListNode info)
    {
        FromServerData(info);
    }

    public void FromServerData(BasicMailListNode info)
    {
        Handle = info.handle;
        Subject = Util.GetStringTrimNull(info.subject);

        // [c0,66001]어벤져스 지금가입하면 이벤트!\nw\nw\nw[-]
        // 아래는 개행문자가 이상하게 앞뒤로 붙어있을때 앞뒤 개행문자만 잘라내기 (글 내용중간에 \n은 그대로 남도록)
        Subject = Util.StringTrim(Subject, '\n');

        Nickname = Util.GetStringTrimNull(info.nickname);    
        RewardType = (eRewardType)info.type;
        // The server params mean different things by reward type: param1 is the count (a buff id
        // for BUFF), param2 a card or table id, and param3 a level.
        RewardCount = info.param1;
        RewardCardID = info.param2;
        RewardCardLv = (ushort)info.param3;
        SealState = (eMailSealState)info.seal;
        DateStr = Util.GetStringTrimNull(info.date);
        // remain_second -1 means no expiry. Otherwise expiry is fixed from the local clock at
        // receipt, e.g. 3600 gives now plus one hour.
        ExpireTime = info.remain_second == -1 ? null : (DateTime?)(DateTime.Now.AddSeconds(info.remain_second));
    }
}
