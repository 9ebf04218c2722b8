/*
 * Holds the player's own all-star room as reported by the server, turning its remaining seconds
 * into a local end time.
 */
using System;

public class MyAllStarRoomInfo
{
    public long SID { get; set; }
    public int JoinCnt { get; set; }
    public DateTime EndTime;

    public void FromServerData(SC_MyAllStar msg)
    {
        this.SID = msg.room_sid;
        this.JoinCnt = msg.my_room_join_cnt;
        // Remaining seconds are added to the local clock at the moment the message is handled.
        this.EndTime = DateTime.Now.AddSeconds(msg.remain_time);
    }

    public void FromServerData(BasicAllStarRoomInfo roomInfo)
    {
        this.SID = roomInfo.room_sid;
        this.JoinCnt = roomInfo.join_count;
        this.EndTime = DateTime.Now.AddSeconds(roomInfo.expire_remain_time);
    }

    public bool IsExist
    {
        get
        {
            // A SID of 0, as Clear sets, means there is no room.
            return (this.SID > 0);
        }
    }

    public void Clear()
    {
        this.SID = 0;
        this.JoinCnt = 0;
        this.EndTime = new DateTime();
    }
}
