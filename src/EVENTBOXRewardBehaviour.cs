/*
 * Reward behaviour that adds nothing to its BaseRewardBehaviour base.
 */
using UnityEngine;

public class EVENTBOXRewardBehaviour : BaseRewardBehaviour {
}
