using UnityEngine;

/// <summary>
/// Hides the guide display as soon as this step is created.
/// </summary>
public class STEP_EVENTMATCH5 : TutorialState
{
	void Awake()
	{
		// 경기장 소개 캐릭터 그리지 않음
		ShowState(false);
	}
}
