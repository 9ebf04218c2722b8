/*
 * After a missed goal, Start resets play state, scrolls the background, fades it and sends both
 * teams off, then switches to the line move end state one second later.
 */
using UnityEngine;

public class BattleState_GoalFail : BattleState
{

    void Awake()
    {

    }

    void Start()
    {
        BattlePlayManager.Instance.SetInitAfterGoalFail();

        BackGroundPanelManager.Instance.LineMoveBackGround();
        BattlePanelManager.Instance.BGFadeOut();
        CardPanelManager.Instance.CardLeaveInScene(Singleton<BattleInfo>.Instance.UserPlayer);
        CardPanelManager.Instance.CardLeaveInScene(Singleton<BattleInfo>.Instance.RivalPlayer);

        // Invoke finds the method by name, so renaming ChangeStateTurnMoveEnd breaks this call.
        Invoke("ChangeStateTurnMoveEnd", c_fChangeStateTime);
    }

    const float c_fChangeStateTime = 1.0f;

    void ChangeStateTurnMoveEnd()
    {
        BattleSceneManager.Instance.ChangeBattleState(eSTATE_BATTLESCENE.STATE_LINEMOVEEND);
    }
}
