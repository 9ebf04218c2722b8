/*
 * Tutorial steps for the management screen, most of them declaring nothing of their own. Those
 * with per-frame code look up SubScene_Management under MainSceneRoot on each frame or physics
 * step and act only while it is loaded. One stops the trainer slot button from dragging its panel.
 * Another passes TT_Arrow's local position with 110 and 110 to SetPossibleBG, and zeros while the
 * subscene is absent. STEP_MANAGER14 jumps to step 229 when it wakes on the main page.
 */
using UnityEngine;

public class STEP_MANAGER1 : TutorialState
{
}

public class STEP_MANAGER10 : TutorialState
{
}

public class STEP_MANAGER11 : TutorialState
{
	/// <summary>
	/// Runs in Update, so the setting is applied in the first frame the subscene is present and
	/// then reapplied each frame.
	/// </summary>
	void Update()
	{
		Transform goMainSceneRoot = TutorialManager.Instance.transform.parent;
		// 서브씬이 로딩되었는지 확인한다.
		Transform transSubScene = goMainSceneRoot.Find("MainSceneRoot").Find("SubScene_Management");

		if(transSubScene != null)
		{
			ManagementMain comManage = transSubScene.Find("Management").GetComponent<ManagementMain>();

			// Only the drag hookup of that one slot button is disabled; the button itself stays
			// active.
			comManage.m_TrainerSlot.transform.Find("Slot").Find("SlotBtn").GetComponent<UIDragPanelContents>().enabled = false;
		}
	}
}

public class STEP_MANAGER12 : TutorialState
{	
	void FixedUpdate()
	{
		Transform goMainSceneRoot = TutorialManager.Instance.transform.parent;
		// 서브씬이 로딩되었는지 확인한다.
		Transform transSubScene = goMainSceneRoot.Find("MainSceneRoot").Find("SubScene_Management");
		if(transSubScene == null)
		{
			// A zero-size highlight at the origin is used while the management subscene is not
			// loaded.
			TutorialManager.Instance.SetPossibleBG(Vector3.zero, 0f, 0f);
			return;
		}

		GameObject goTT = TutorialManager.Instance.GetObject("TT_Arrow");

		Vector3 vLocalPos = goTT.transform.localPosition;

		// The highlight follows wherever TT_Arrow currently sits, with fixed 110 and 110
		// arguments.
		TutorialManager.Instance.SetPossibleBG(vLocalPos, 110f, 110f);
	}

}

public class STEP_MANAGER13 : TutorialState
{

}

public class STEP_MANAGER14 : TutorialState
{
	void Awake()
	{
		// Only on the main page; on any other page the current step is kept.
		if(MenuMain.instance.CurPage == eMAINPAGE.MAIN)
		{
			TutorialManager.Instance.SetTutorialStep(229);	// 관리4-5번
		}
	}
}

public class STEP_MANAGER15 : TutorialState
{

}

public class STEP_MANAGER16 : TutorialState
{

}

public class STEP_MANAGER17 : TutorialState
{

}

public class STEP_MANAGER18 : TutorialState
{

}

public class STEP_MANAGER19 : TutorialState
{

}

public class STEP_MANAGER20 : TutorialState
{

}

public class STEP_MANAGER21 : TutorialState
{

}

public class STEP_MANAGER22 : TutorialState
{

}

public class STEP_MANAGER23 : TutorialState
{

}

public class STEP_MANAGER24 : TutorialState
{

}

public class STEP_MANAGER25 : TutorialState
{

}

public class STEP_MANAGER26 : TutorialState
{

}

public class STEP_MANAGER4 : TutorialState
{

}

public class STEP_MANAGER5 : TutorialState
{

}

public class STEP_MANAGER6 : TutorialState
{

}

public class STEP_MANAGER7 : TutorialState
{

}

public class STEP_MANAGER7_1 : TutorialState
{

}

public class STEP_MANAGER8 : TutorialState
{

}

public class STEP_MANAGER9 : TutorialState
{

}
