/*
 * Shows a reward value on a label with an asterisk in front; for example, 30 becomes "*30".
 */
using UnityEngine;

public class LPRewardBehaviour : BaseRewardBehaviour
{
	public UILabel	m_LabelValue;
	
	public override void SetData( int nValue )
	{
		m_LabelValue.text = "*" + nValue.ToString();
	}
}
