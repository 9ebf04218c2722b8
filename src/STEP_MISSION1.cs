/*
 * On Awake, if either the start chapter type or the start content is NOTHING, clears the current
 * tutorial object and jumps to step 267.
 */
using UnityEngine;
public class STEP_MISSION1 : TutorialState
{
	void Awake()
	{
		if(Singleton<MatchManager>.Instance.m_PlayStartChapterType == eCHAPTER.NOTHING ||
		   Singleton<MatchManager>.Instance.m_PlayStartContent == eCONTENT.NOTHING)
		{
			SingletonBehaviour<TutorialManager>.Instance.ClearCurrentObject();
			SingletonBehaviour<TutorialManager>.Instance.SetTutorialStep(267);
		}
	}
}
