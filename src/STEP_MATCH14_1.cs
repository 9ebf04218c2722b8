/*
 * Awake makes the same main-scene jump as STEP_MATCH14: step 164 when match 10102 has info, and
 * step 132 otherwise. In the battle scene it instead presses the home button on the clear popup.
 * In any other scene Awake does nothing.
 */
using UnityEngine;
public class STEP_MATCH14_1 : TutorialState
{
	void Awake()
	{
		if(SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene == eSCENE.MAIN)
		{
			if(Singleton<MatchManager>.Instance.GetMatchInfo(10102) != null)	
				SingletonBehaviour<TutorialManager>.Instance.SetTutorialStep(164);
			else
				SingletonBehaviour<TutorialManager>.Instance.SetTutorialStep(132);
		}
		else
		if(SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene == eSCENE.BATTLE)
		{
			PopupPanelManager.Instance.TransformClear.GetComponent<BattleClearPopup>().HomeBtnClick();
		}	
	}
	/// <summary>
	/// The exception hook simply moves the tutorial on by one step.
	/// </summary>
	public override void ExecuteException()
	{
		SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
	}
	
}
