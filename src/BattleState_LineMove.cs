/*
 * Moves play to another line after a line contest. Start freezes ATB charging, gives the ball to
 * the winning side's line push card, sends both teams off, updates positions and scrolls the
 * field, and the end of that scroll switches to the line move end state.
 */
using UnityEngine;

public class BattleState_LineMove : BattleState
{
    const float c_fChangeStateTime = 0.9f;

    void Awake()
    {      
        Debug.Log("BattleState_TurnMove");
    }

    void Start()
    {
        CardPanelManager.Instance.SetStopAllCardATB();
        BattlePlayManager.Instance.SetRoundTick( false );

        CardPanelManager.Instance.ShowLinePushCard();
        BattleCard LinePushCard = CardPanelManager.Instance.GetLinePushCard( BattlePlayManager.Instance.LineWinner );

        BattlePlayManager.Instance.SetBallOwner( LinePushCard );

        CardPanelManager.Instance.CardLeaveInScene(Singleton<BattleInfo>.Instance.UserPlayer);
        CardPanelManager.Instance.CardLeaveInScene(Singleton<BattleInfo>.Instance.RivalPlayer);

        BattleCard EnemyLinePushCard = CardPanelManager.Instance.GetEnemyLinePushCard( LinePushCard.m_Owner );

        // The enemy's push card returns to its origin only if it exists and its origin is not
        // Vector3.zero.
        if( null != EnemyLinePushCard && EnemyLinePushCard.GetOriginPos() != Vector3.zero)
        {
            EnemyLinePushCard.BackToOrigin();
        }

        // The user's position is saved before UpdatePlayerPosition so the minimap can show the
        // move from the old line to the new one.
        eBATTLEPLAY_POSITION OldPos = Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition;

        BattlePlayManager.Instance.UpdatePlayerPosition();

        BattleSceneManager.Instance.LineMove(EndLineMove);
        BackBarPanelManager.Instance.SetEnableStatusGK(false, Singleton<BattleInfo>.Instance.UserPlayer);
        BackBarPanelManager.Instance.SetEnableStatusGK(false, Singleton<BattleInfo>.Instance.RivalPlayer);

        BattlePanelManager.Instance.ShowMiniMap(true, Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition, OldPos);
    }

    void EndLineMove( UITweener tween)
    {
        BattleSceneManager.Instance.ChangeBattleState(eSTATE_BATTLESCENE.STATE_LINEMOVEEND);
    }
}
