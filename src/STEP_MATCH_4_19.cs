/*
 * In the main scene, Awake jumps to step 251 when match 10201 has info and to step 229 otherwise.
 * Other scenes leave the step untouched. The exception hook advances one step.
 */
using UnityEngine;
public class STEP_MATCH_4_19 : TutorialState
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
	}	
	public override void ExecuteException()
	{
		SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
	}
}
