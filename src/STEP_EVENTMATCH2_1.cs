using UnityEngine;

/// <summary>
/// Keeps card movement and the round tick frozen every physics step while this step is shown.
/// </summary>
public class STEP_EVENTMATCH2_1 : TutorialState
{
	void FixedUpdate()
	{
		// 카드 이동막기, 경기 틱 중지
		CardPanelManager.Instance.SetStopAllCardATB();
		BattlePlayManager.Instance.SetRoundTick(false);
	}
}
