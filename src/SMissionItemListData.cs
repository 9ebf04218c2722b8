/// <summary>
/// Holds one mission list entry: id, type, target, reward and status.
/// </summary>
public class SMissionItemListData
{
	public int mission_id;
	public eMissionType type;
	public int target;
	public eMissionRewardType rewardtype;
	public int rewardrate;
	public int value;
	public byte status;
	public byte index;
}
