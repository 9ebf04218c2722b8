// A mission's status as the server sends it (BasicMatch.sMission.MissionStatus): 0 not finished,
// 1 finished with its reward still to claim (the claim request goes out for these, as
// CMissionListPopup does for status 1), 2 finished and claimed (CMissionListItem.IsMissionReceive).
public enum MissionState
{
	NonReward = 1,
	Complete = 2,
}
