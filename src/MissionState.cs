// A mission's status as the server sends it (0: not finished).
public enum MissionState
{
	Complete = 1,
	NonReward = 2,
}
