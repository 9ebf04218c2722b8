/*
 * Ends a normal turn from Start: fades out the background, adds one to the turn count and switches
 * to the line move state.
 */
using UnityEngine;

public class BattleState_TurnEnd : BattleState
{
    private bool m_bStageEnd;

    void Awake()
    {
    }

    void Start()
    {
        StartNormalTurnEnd();
    }

    void StartSkillTurnEnd()
    {
    }

    void StartNormalTurnEnd()
    {
        BattlePanelManager.Instance.BGFadeOut();

        BattlePlayManager.Instance.TurnCount++;
        BattleSceneManager.Instance.ChangeBattleState(eSTATE_BATTLESCENE.STATE_LINEMOVE);
    }

    void EndCardMove()
    {
        StartNormalTurnEnd();
    }
}
