/*
 * Awake shows the time-over display, then Start waits two seconds and switches the battle to the
 * stage end state.
 */
using UnityEngine;
using System.Collections;

public class BattleState_TimeOver : BattleState
{    
    const float EndTimeOver = 2f;
    
    void Awake()
    {
        BattlePanelManager.Instance.ShowTimeOver();
    }

    void Start()
    {
        StartCoroutine(EndTimeOverCoroutine());
    }

    IEnumerator EndTimeOverCoroutine()
    {
        yield return new WaitForSeconds(EndTimeOver);
        BattleSceneManager.Instance.ChangeBattleState(eSTATE_BATTLESCENE.STATE_STAGEEND);
    }
}
