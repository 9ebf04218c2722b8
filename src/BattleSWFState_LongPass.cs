/*
 * Plays the long-pass animation for the card holding the ball when the component wakes; the end
 * callback finishes the pass.
 */
using UnityEngine;

public class BattleSWFState_LongPass : BattleSWFState
{
    void Awake()
    {
        SWFPanelManager.Instance.PlayBattleLongPass(BattlePlayManager.Instance.BallOwnCard, EndBattleLongPass);
    }

    void EndBattleLongPass()
    {
        SWFPanelManager.Instance.StopBattleLongPass();
        // Switches back to the normal SWF state first, then moves the battle on to the
        // long-pass-move-end state.
        SWFPanelManager.Instance.ChangeSWFState(eBATTLESWFSTATE.SWF_NORMAL);
        BattleSceneManager.Instance.ChangeBattleState(eSTATE_BATTLESCENE.STATE_LONGPASSMOVEEND);
    }
}
