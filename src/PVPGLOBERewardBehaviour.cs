/*
 * Shows a reward amount on one label, with an asterisk in front.
 */
using UnityEngine;

public class PVPGLOBERewardBehaviour : BaseRewardBehaviour
{
	#region Public Field
	public UILabel m_LabelValue;
	#endregion

	#region Public Function
	public override void SetData(int nValue)
	{
		m_LabelValue.text = "*" + nValue.ToString();
	}
	#endregion
}
