/// <summary>
/// SC_FriendRequest.result.
/// </summary>
public enum eFriendRequestReturn
{
    /// <summary>
    /// Success is 0; the other results are numbered 1 to 6 in order.
    /// </summary>
    Success = 0,
    Fail,
    Overlap,
    MyListFull,
    OtherListFull,
    OtherApplyFull,
    NotExist,
}
