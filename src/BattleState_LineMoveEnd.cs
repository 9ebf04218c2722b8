/*
 * When a line move ends, resets player state and card positions, shows the current tutorial state
 * at step 4-7 when the rival sits at position 0, and then switches to the turn start state from
 * Start, which Unity runs after Awake.
 */
using UnityEngine;

public class BattleState_LineMoveEnd : BattleState
{

    void Awake()
    {
        BattlePlayManager.Instance.UpdateInitPlayer();

        CardPanelManager.Instance.InitCardListPosition();
			if (TutorialManager.CreateInstance) {
				if ((int)Singleton<BattleInfo>.Instance.RivalPlayer.m_CurrentPosition == 0) {	// 공격진형에서 수비로 이동이라면 튜토리얼 설명 진입
					if (SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH_4_7)) {
						SingletonBehaviour<TutorialManager>.Instance.GetCurState().ShowState(true);
					}
				}
			}
    }

    void Start()
    {
        BattleSceneManager.Instance.ChangeBattleState(eSTATE_BATTLESCENE.STATE_TURNSTART);
    }
}
