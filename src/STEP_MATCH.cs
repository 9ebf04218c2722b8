/*
 * Tutorial steps for the first matches. Several steps freeze play by stopping card ATB and the
 * round tick, either once in Awake or on every physics step in FixedUpdate, and later steps start
 * both again; STEP_MATCH10 and STEP_MATCH10_1 also turn the collider of BattleCommandBtn under
 * CommandPass off and on. Other steps only hide or show the tutorial view. STEP_MATCH1 jumps to
 * step 164 when match 10101 has a nonzero status. On the main scene, STEP_MATCH12, STEP_MATCH12_1
 * and STEP_MATCH13 jump to 164 if match 10102 is recorded and to 132 otherwise.
 */
using UnityEngine;

public class STEP_MATCH1 : TutorialState
{
	void Awake()
	{
		// 매치 진행중이라면 1~4스텝 생략
		BasicMatch? info = MatchManager.Instance.GetMatchInfo(10101);
		// A null result means there is no record for 10101; a record whose status is 0 also leaves
		// the current step unchanged.
		if(info != null)
		{
			if(info.Value.MatchStatus != 0)
			{
				TutorialManager.Instance.SetTutorialStep(164);	// PVP 매치 시작으로.
			}
		}
	}
}

public class STEP_MATCH10 : TutorialState
{
	/// <summary>
	/// Repeated every physics step, so the ATB and the tick stay stopped for as long as this step
	/// is active.
	/// </summary>
	void FixedUpdate()
	{
		// 카드 이동막기, 경기 틱 중지
		CardPanelManager.Instance.SetStopAllCardATB();
		BattlePlayManager.Instance.SetRoundTick(false);

		// ParentCommand can be null before the command panel exists; the collider is then set on a
		// later physics step once it does.
		if(CommandPanelManager.Instance.ParentCommand != null)
		{
			Transform transObject = CommandPanelManager.Instance.ParentCommand.Find("CommandPass").Find("BattleCommandBtn");

			// Turning the collider off blocks taps on the button; STEP_MATCH10_1 turns it back on.
			transObject.GetComponent<BoxCollider>().enabled = false;
		}
	}
}

public class STEP_MATCH10_1 : TutorialState
{
	void FixedUpdate()
	{
		// 카드 이동막기, 경기 틱 중지
		CardPanelManager.Instance.SetStopAllCardATB();
		BattlePlayManager.Instance.SetRoundTick(false);

		if(CommandPanelManager.Instance.ParentCommand != null)
		{
			Transform transObject = CommandPanelManager.Instance.ParentCommand.Find("CommandPass").Find("BattleCommandBtn");

			// Re-enables the button that STEP_MATCH10 disabled, while play stays frozen.
			transObject.GetComponent<BoxCollider>().enabled = true;
		}
	}
}

public class STEP_MATCH11 : TutorialState
{
	void Awake()
	{
		ShowState(false);
	}
}

public class STEP_MATCH11_1 : TutorialState
{

}

public class STEP_MATCH11_10 : TutorialState
{
	void Awake()
	{
		ShowState(false);
	}
}

public class STEP_MATCH11_11 : TutorialState
{

}

public class STEP_MATCH11_12 : TutorialState
{
	void Awake()
	{
		// The only step here that explicitly shows the tutorial view again after earlier steps hid
		// it.
		ShowState(true);
	}
}

public class STEP_MATCH11_14 : TutorialState
{
	void FixedUpdate()
	{
		// 카드 이동막기, 경기 틱 중지
		CardPanelManager.Instance.SetStopAllCardATB();
		BattlePlayManager.Instance.SetRoundTick(false);
	}
}

public class STEP_MATCH11_15 : TutorialState
{
	void Awake()
	{
		// 카드 두기 가능, 경기 틱 시작
		CardPanelManager.Instance.SetStartAllCardATB();
		BattlePlayManager.Instance.SetRoundTick(true);

		// The tutorial view is hidden while play runs.
		ShowState(false);
	}
}

public class STEP_MATCH11_2 : TutorialState
{

}

public class STEP_MATCH11_3 : TutorialState
{
	void FixedUpdate()
	{
		// 카드 이동막기, 경기 틱 중지
		CardPanelManager.Instance.SetStopAllCardATB();
		BattlePlayManager.Instance.SetRoundTick(false);
	}
}

public class STEP_MATCH11_4 : TutorialState
{
	void Awake()
	{
		// 카드 두기 가능, 경기 틱 시작
		CardPanelManager.Instance.SetStartAllCardATB();
		BattlePlayManager.Instance.SetRoundTick(true);

		// The tutorial view is hidden while play runs.
		ShowState(false);
	}
}

public class STEP_MATCH11_5 : TutorialState
{
	void Awake()
	{
		// 카드 이동막기, 경기 틱 중지
		CardPanelManager.Instance.SetStopAllCardATB();
		// Stopped once here; unlike the FixedUpdate steps, this step does not re-stop them if
		// another call restarts them.
		BattlePlayManager.Instance.SetRoundTick(false);
	}
}

public class STEP_MATCH11_6 : TutorialState
{
	void Awake()
	{
	}
}

public class STEP_MATCH11_7 : TutorialState
{

}

public class STEP_MATCH11_8 : TutorialState
{
	void Awake()
	{
		ShowState(false);
	}
}

public class STEP_MATCH11_9 : TutorialState
{
	void Awake()
	{
		// 카드 이동막기, 경기 틱 중지
		CardPanelManager.Instance.SetStopAllCardATB();
		BattlePlayManager.Instance.SetRoundTick(false);
	}
}

public class STEP_MATCH12 : TutorialState
{
	/// <summary>
	/// Acts only on the main scene; in any other scene the current step is kept.
	/// </summary>
	void Awake()
	{
		// 1~4 스텝으로
		if(LoadSceneManager.Instance.eLoadScene == eSCENE.MAIN)
		{
			BasicMatch? info = MatchManager.Instance.GetMatchInfo(10102);
			
			// Any record for 10102 counts, whatever its status, unlike STEP_MATCH1, which also
			// checks the status of 10101.
			if(info != null)
			{
				TutorialManager.Instance.SetTutorialStep(164);	// PVP 매치 시작으로.
			}
			else
			{
				TutorialManager.Instance.SetTutorialStep(132);
			}
		}
	}
}

public class STEP_MATCH12_1 : TutorialState
{
	/// <summary>
	/// Branches exactly like STEP_MATCH12: step 164 if match 10102 is recorded, step 132 if not.
	/// </summary>
	void Awake()
	{
		// 1~4 스텝으로
		if(LoadSceneManager.Instance.eLoadScene == eSCENE.MAIN)
		{
			BasicMatch? info = MatchManager.Instance.GetMatchInfo(10102);
			if(info != null)
			{
				TutorialManager.Instance.SetTutorialStep(164);	// PVP 매치 시작으로.
			}
			else
			{
				TutorialManager.Instance.SetTutorialStep(132);
			}
		}
	}
}

public class STEP_MATCH13 : TutorialState
{
	/// <summary>
	/// Branches exactly like STEP_MATCH12: step 164 if match 10102 is recorded, step 132 if not.
	/// </summary>
	void Awake()
	{
		// 1~4 스텝으로
		if(LoadSceneManager.Instance.eLoadScene == eSCENE.MAIN)
		{
			BasicMatch? info = MatchManager.Instance.GetMatchInfo(10102);
			if(info != null)
			{
				TutorialManager.Instance.SetTutorialStep(164);	// PVP 매치 시작으로.
			}
			else
			{
				TutorialManager.Instance.SetTutorialStep(132);
			}
		}
	}
}
