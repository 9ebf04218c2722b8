/*
 * Forwards the story menu's log, skip and next button handlers to the StoryEventManager singleton.
 */
using UnityEngine;

public class StoryEventMenu : MonoBehaviour
{
	void LogBtnClick()
	{
		SingletonBehaviour<StoryEventManager>.Instance.LogBtnClick();
	}

	void SkipBtnClick()
	{
		SingletonBehaviour<StoryEventManager>.Instance.SkipBtnClick();
	}

	void NextBtnClick()
	{
		SingletonBehaviour<StoryEventManager>.Instance.NextClick();
	}
}
