/*
 * After a goal, Start resets play state, hides both goalkeeper status bars and moves straight to
 * the stage end state with no delay.
 */
using UnityEngine;

public class BattleState_GoalEnd : BattleState
{
    void Awake()
    {
        
        
        
    }

    void Start()
    {
        BattlePlayManager.Instance.SetInitAfterGoal();

        BackBarPanelManager.Instance.SetEnableStatusGK(false,Singleton<BattleInfo>.Instance.UserPlayer);
        BackBarPanelManager.Instance.SetEnableStatusGK(false,Singleton<BattleInfo>.Instance.RivalPlayer);
        
        ChangeStateTurnMoveEnd();
    }

    const float c_fChangeStateTime = 1.0f;

    void ChangeStateTurnMoveEnd()
    { 
        BattleSceneManager.Instance.ChangeBattleState( eSTATE_BATTLESCENE.STATE_STAGEEND );
    }
}
