using System;

/// <summary>
/// One player of the friend lists (friend, request, recommended adventurer) or a virtual partner
/// made from a card, as the lists, the partner selection and the battle read it.
/// </summary>
public class FriendInfo
{
    public enum FriendState
    {
        NONE,
        ALREADY_FRIEND,
        REQUEST,
        ADVENTURER,
        VIRTUAL_HERO,
        VIRTUAL_NORMAL,
        MAX
    }

    public int SID { get; private set; }
    public string NickName { get; private set; }
    public int Lv { get; private set; }
    public string Country { get; private set; }
    public int PvpScore { get; private set; }
    public int TeamCapacity { get; private set; }
    public int LastPlayTimeMin { get; private set; }
    public FriendState State { get; private set; }
    public InvenCard CardInfo { get; private set; }

    /// <summary>
    /// A virtual partner made from a card. SID, level, score, capacity and play time stay 0, and
    /// the names are empty rather than null.
    /// </summary>
    public FriendInfo(InvenCard card, FriendState state)
    {
        NickName = string.Empty;
        Country = string.Empty;
        CardInfo = card;
        State = state;
    }

    // 추천(모험가)
    public FriendInfo(BasicRecommendFriendInfo info) : this(info, FriendState.ADVENTURER)
    {
    }

    // friend_type 0 : 추천(권유), 1 : 친구, 2 : 친구 요청(내가 승인 필요), 3 : 승인 대기
    public FriendInfo(BasicFriendInfo info) : this(info.friend_info, ToState(info.friend_type))
    {
        // Only this constructor sets LastPlayTimeMin; every other one leaves it at 0.
        LastPlayTimeMin = (int)info.last_play_time;
    }

    public FriendInfo(BasicFriendFindInfo info) : this(info.friend_info, ToState(info.relation))
    {
    }

    FriendInfo(BasicRecommendFriendInfo info, FriendState state)
    {
        SID = info.friend_sid;
        NickName = Util.GetStringTrimNull(info.friend_nickname);
        Lv = info.friend_lv;
        // A null country becomes empty, so Country is never null.
        Country = info.country == null ? string.Empty : Util.GetStringTrimNull(info.country);
        PvpScore = info.pvp_score;
        TeamCapacity = info.ability;
        State = state;
        // The skill level is stored one lower, and 0 stays 0. For example, skill_lv 3 gives 2.
        CardInfo = new InvenCard(0, info.card_id, info.card_lv, 0, (ushort)(info.skill_lv > 0 ? info.skill_lv - 1 : 0),
            info.iPOWplusCnt, info.iTECplusCnt, info.iPHYplusCnt, info.iSPDplusCnt, 0, info.iPassiveLv, null,
            info.special_enchant_lv, info.overdrive_lv, info.iClover, true);
    }

    /// <summary>
    /// Serves both friend_type and relation. Type 3 (waiting for approval) and any unknown value
    /// give NONE. The VIRTUAL states come only from the card constructor.
    /// </summary>
    static FriendState ToState(byte friendType)
    {
        switch (friendType)
        {
            case 0: return FriendState.ADVENTURER;
            case 1: return FriendState.ALREADY_FRIEND;
            case 2: return FriendState.REQUEST;
            default: return FriendState.NONE;
        }
    }
}
