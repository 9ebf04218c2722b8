/*
 * In the main scene, Awake jumps the tutorial to step 164 if match 10102 has info, and otherwise
 * to step 132.
 */
using UnityEngine;
public class STEP_MATCH14 : TutorialState
{
	void Awake ()
	{
		if(SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene == eSCENE.MAIN)
		{
			if(Singleton<MatchManager>.Instance.GetMatchInfo(10102) != null)	
				SingletonBehaviour<TutorialManager>.Instance.SetTutorialStep(164);
			else
				SingletonBehaviour<TutorialManager>.Instance.SetTutorialStep(132);
		}
	}	
}
