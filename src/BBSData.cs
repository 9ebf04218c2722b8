/*
 * Holds one bulletin-board entry as plain properties, filled from a server BBS record by
 * FromServerData. MORE and NOMORE entries skip that copy and keep only their DataType. ListType is
 * never set here.
 */
using UnityEngine;


public class BBSData
{
    public long BBS_sid { get; set; }
    public string Nickname { get; set; }
    public int AccountSID { get; set; }
    public ushort Rank { get; set; }
    public int AceCardID { get; set; }
    public string Message { get; set; }
    public string RegistDate { get; set; }
    public ushort ReccomendCnt { get; set; }

    public eBBSDataType DataType { get; set; }
    public eBBSListType ListType { get; set; }

    public BBSData() { }

    /// <summary>
    /// For MORE or NOMORE the info argument is never read, so it can be null for those types. Every
    /// other type copies all fields through FromServerData.
    /// </summary>
    public BBSData(BBS info, eBBSDataType type)
    {
        this.DataType = type;

        if (type == eBBSDataType.MORE || type == eBBSDataType.NOMORE)
        {
            return;
        }

        FromServerData(info);
    }

    public void FromServerData( BBS info )
    {
        BBS_sid = info.bbs_sid;
        Nickname = Util.GetStringTrimNull(info.nickname, 0);
        AccountSID = info.account_sid;
        Rank = info.home_lv;
        AceCardID = info.ace_player_id;
        Message = Util.GetStringTrimNull(info.message, 0);
        RegistDate = Util.GetStringTrimNull(info.regist_date, 0);
        ReccomendCnt = info.recomm;
    }
}
