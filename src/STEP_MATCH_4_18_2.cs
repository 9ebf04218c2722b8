/*
 * Awake jumps to step 251 or step 229 in the main scene, depending on whether match 10201 has
 * info, and hides the tutorial object elsewhere. The exception hook calls SetNextStep.
 */
using UnityEngine;
public class STEP_MATCH_4_18_2 : TutorialState
{
	void Awake ()
	{
		if(SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene == eSCENE.MAIN)
		{
			if(Singleton<MatchManager>.Instance.GetMatchInfo(10201) != null)		
				SingletonBehaviour<TutorialManager>.Instance.SetTutorialStep(251);
			else
				SingletonBehaviour<TutorialManager>.Instance.SetTutorialStep(229);
		}
		else
			ShowState(false);
	}	
	public override void ExecuteException()
	{
		SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
	}
}
