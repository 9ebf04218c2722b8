/*
 * Shows a reward count as a label with an asterisk in front; for example, 5 becomes *5.
 */
using UnityEngine;

public class TICKETRewardBehaviour : BaseRewardBehaviour 
{
	public UILabel m_LabelValue;

	public override void SetData(int nValue)
	{
		m_LabelValue.text = "*" + nValue.ToString();
	}
}
