/*
 * Shows an experience reward as "*" plus the value, e.g. *50.
 */
using UnityEngine;

public class EXPRewardBehaviour : BaseRewardBehaviour
{
    public UILabel m_LabelValue;

    public override void SetData(int nValue)
    {
        m_LabelValue.text = "*" + nValue.ToString();
    }    
}
