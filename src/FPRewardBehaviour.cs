/*
 * Shows a reward amount as plain decimal text in one label.
 */
using UnityEngine;

public class FPRewardBehaviour : BaseRewardBehaviour
{
    public UILabel m_LabelValue;

    public override void SetData(int nValue)
    {
        m_LabelValue.text = nValue.ToString();
    }
}
