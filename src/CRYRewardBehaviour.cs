/*
 * Shows a reward amount with an asterisk in front; for example, 30 shows as "*30".
 */
using UnityEngine;

public class CRYRewardBehaviour : BaseRewardBehaviour {

	
	public UILabel	m_LabelValue;

	public override void SetData(int nValue)
	{
		m_LabelValue.text = "*" + nValue.ToString();
	}
}
