/*
 * Gacha tutorial steps, mostly empty markers. On the main scene, STEP_GACHA4 opens the gacha
 * subscene under the main menu's anchor, hides popup menus and stops the BGM. STEP_GACHA8 clears
 * the current tutorial object and jumps to step 278, and STEP_GACHA8_1 advances to the next step
 * as soon as it wakes.
 */
using UnityEngine;

public class STEP_GACHA1 : TutorialState
{

}

public class STEP_GACHA10 : TutorialState
{

}

public class STEP_GACHA2 : TutorialState
{

}

public class STEP_GACHA3 : TutorialState
{

}

public class STEP_GACHA4 : TutorialState
{
	void Start()
	{
		// 서브용 Subscene 생성
		if(LoadSceneManager.Instance.eLoadScene == eSCENE.MAIN)
		{
			// MenuMain
			MenuMain.instance.SetPopupMenuUnShow(true);
			// The main scene root is passed as the last argument, next to the anchor the subscene
			// is attached under.
			SubSceneManager.Instance.LoadSubScene(eSUBSCENE.GACHA, MenuMain.instance.AnchorTrans, null, MenuMain.instance.MainSceneRootTrans.gameObject);

			CSoundManager.Instance.StopBGM();
		}
	}
}

public class STEP_GACHA5 : TutorialState
{

}

public class STEP_GACHA6 : TutorialState
{

}

public class STEP_GACHA7 : TutorialState
{

}

public class STEP_GACHA8 : TutorialState
{
	void Start()
	{
		if(LoadSceneManager.Instance.eLoadScene == eSCENE.MAIN)
		{
			TutorialManager.Instance.ClearCurrentObject();
			// Clears the current tutorial object before jumping, so nothing from this step stays
			// on screen.
			TutorialManager.Instance.SetTutorialStep(278); // 다음번 가챠를 시도
		}
	}
}

public class STEP_GACHA8_1 : TutorialState
{
	void Awake()
	{
		TutorialManager.Instance.SetNextStep();
	}
}

public class STEP_GACHA9 : TutorialState
{

}
