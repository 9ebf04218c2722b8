using UnityEngine;

/// <summary>
/// What UIGridExt.Adjust needs to know about the item the grid was last snapped to: that object,
/// how far the panel must have moved away from it before another item is chosen, and whether it
/// is the first (leftmost) or last (rightmost) item, which may not be pulled further out.
/// </summary>
public class AdjustCriterionInfo
{
	public GameObject prevObj;
	public float baseDistForMove;
	public bool isLeftMost;
	public bool isRightMost;

	public AdjustCriterionInfo(GameObject prevObj, float baseDistForMove, bool isLeftMost, bool isRightMost)
	{
		this.prevObj = prevObj;
		this.baseDistForMove = baseDistForMove;
		this.isLeftMost = isLeftMost;
		this.isRightMost = isRightMost;
	}
}
