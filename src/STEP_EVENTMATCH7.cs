using UnityEngine;

public class STEP_EVENTMATCH7 : TutorialState
{
	void Awake()
	{
		// PVP 매치가 있으면 스킬 업군
		if(LoadSceneManager.Instance.eLoadScene == eSCENE.MAIN)
		{
			if(MatchManager.Instance.GetMatchInfo(10101) != null)
			{
				TutorialManager.Instance.SetTutorialStep(76);	// 초보자 가이드 업그레이드 컷신
			}
			else
			{
				TutorialManager.Instance.SetTutorialStep(52);	// 초보자 가이드 업그레이드 컷신
			}
		}
	}

	/// <summary>
	/// On an exception the tutorial simply advances to the next step.
	/// </summary>
	public override void ExecuteException()
	{
		TutorialManager.Instance.SetNextStep();
	}
}
