/*
 * Shows a reward amount by writing the integer into its label.
 */
using UnityEngine;

public class VSTONERewardBehaviour : BaseRewardBehaviour {
	
	public UILabel	m_LabelValue;		// 수량
	
	public override void SetData(int nValue) {
		m_LabelValue.text = nValue.ToString();
		return;
	}

}
