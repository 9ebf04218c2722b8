/// <summary>
/// Shows the stamina reward amount as plain text in its label.
/// </summary>
public class STAMINARewardBehaviour : BaseRewardBehaviour
{
	public UILabel m_LabelValue;

	public override void SetData(int nValue)
	{
		m_LabelValue.text = nValue.ToString();
	}
}
