/*
 * Runs a direct shot. Start sends the ball along a path whose end callback depends on
 * AttackSuccess. That callback damages every target and the shooter, shows the result, and spins
 * the ball, and the spin's end starts a coroutine delayed by 0.3 seconds. On success the goal and
 * reward are recorded and the goal state begins. On failure cards return to origin, a goalkeeper
 * or a living card gets the ball with ATB 3000, and ATB restarts after the zoom-out. SetShootState
 * must run before Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleSWFState_Shoot : BattleSWFState
{
    BattleCard m_ShootCard = null;
    Vector3 m_ShootCardBeforePos = Vector3.zero;

    /// <summary>
    /// Start reads both fields, so this must be called before it.
    /// </summary>
    public void SetShootState(BattleCard ShootCard, Vector3 BeforePos)
    {
        m_ShootCard         = ShootCard;
        m_ShootCardBeforePos= BeforePos;        
    }

    void Start()
    {
        // AttackSuccess is already decided at this point; it picks the ball-move callback and
        // which sounds play.
        if (BattlePlayManager.Instance.AttackSuccess)
        {
            BattlePanelManager.Instance.SetShootBallMove(m_ShootCard, m_ShootCardBeforePos, EndShootBallMoveSuccess);   

            CSoundManager.Instance.PlaySound("snd_match_shoot", true);
            CSoundManager.Instance.PlaySound("snd_match_shoot2", true);
        }
        else
        {
            BattlePanelManager.Instance.SetShootBallMove(m_ShootCard, m_ShootCardBeforePos, EndShootBallMoveFail);   

            CSoundManager.Instance.PlaySound("snd_match_shoot", true);
        }
    }
    
    /// <summary>
    /// On success the shot spins fast and linearly toward 2000 on the forward axis, and the spin's
    /// end leads to the goal handling.
    /// </summary>
    void EndShootBallMoveSuccess(UITweener tween)
    {
        ProcShootCollider();
        BattlePanelManager.Instance.m_BallShootEffect.StopBallShootEffect();

        BattlePanelManager.Instance.ShowShootSuccess(EndShootSprAnim);      // 끝나고 안보이게 해야 했음 이펙트 추가로
        // Reads the Ball child from the ball-move tween passed to this callback.
        Tween360Rotation tweenBallRotate = tween.transform.Find("Ball").GetComponent<Tween360Rotation>();
        tweenBallRotate.to = Vector3.forward * 2000.0f;
        tweenBallRotate.method = UITweener.Method.Linear;
        tweenBallRotate.Play(true);
        tweenBallRotate.Reset();
        tweenBallRotate.onFinished = EndBallRotateSuccess;
    }

    /// <summary>
    /// On failure the damage is the same, but the spin is shorter (1000) and eases out before the
    /// fail handling.
    /// </summary>
    void EndShootBallMoveFail(UITweener tween)
    {
        ProcShootCollider();
        BattlePanelManager.Instance.m_BallShootEffect.StopBallShootEffect();

        BattlePanelManager.Instance.ShowShootFail(EndShootSprAnim);      // 끝나고 안보이게 해야 했음 이펙트 추가로
        Tween360Rotation tweenBallRotate = tween.transform.Find("Ball").GetComponent<Tween360Rotation>();
        tweenBallRotate.to = Vector3.forward * 1000.0f;
        tweenBallRotate.method = UITweener.Method.EaseOut;
        tweenBallRotate.Play(true);
        tweenBallRotate.Reset();
        tweenBallRotate.onFinished = EndBallRotateFail;
    }

    /// <summary>
    /// Only a successful shot adds the success effect after the sprite animation.
    /// </summary>
    void EndShootSprAnim()
    {
        if (BattlePlayManager.Instance.AttackSuccess)
        {
            BattlePanelManager.Instance.ShowSootSuccessEffect();
        }
    }

    void EndBallRotateSuccess(UITweener tween)
    {
        StartCoroutine(SetAfterShootSuccess());
    }

    void EndBallRotateFail(UITweener tween)
    {
        StartCoroutine(SetAfterShootFail());
    }

    System.Collections.IEnumerator SetAfterShootSuccess()
    {
        yield return new WaitForSeconds(0.3f);

        Singleton<BattleInfo>.Instance.DebugBattleRewardId();
        BattlePanelManager.Instance.HideShootBall(BattlePlayManager.Instance.AttackSuccess);
        
        // Falls back to the current ball owner if no shooter was stored.
        if (m_ShootCard == null)
        {
            m_ShootCard = BattlePlayManager.Instance.BallOwnCard;
        }

        BattlePlayManager.Instance.SetLineWinner(m_ShootCard.m_Owner, BattlePlayManager.Instance.GetEnemyUser(m_ShootCard.m_Owner));
        BattlePlayManager.Instance.SetGoalInUserGoalKeepUser(m_ShootCard.m_CardInfo);
                
        // Filled by SetGoalReward through ref; each value stays 0 unless that call writes it.
        int     Rarity      = 0;
        byte    RewardType  = 0;
        int     RewardId    = 0;
        BattlePlayManager.Instance.SetGoalReward(m_ShootCard.m_Owner, ref Rarity, ref RewardType, ref RewardId);

        SWFPanelManager.Instance.ChangeSWFState(eBATTLESWFSTATE.SWF_GOAL);
        SWFPanelManager.Instance.GetComponent<BattleSWFState_Goal>().SetGoal(Rarity, RewardType, RewardId);
        BattleSceneManager.Instance.ChangeBattleState( eSTATE_BATTLESCENE.STATE_GOAL );
    }

    System.Collections.IEnumerator SetAfterShootFail()
    {
        yield return new WaitForSeconds(0.3f);

        BattlePanelManager.Instance.HideShootBall(BattlePlayManager.Instance.AttackSuccess);            

        m_ShootCard.BackToOrigin();    
        m_ShootCard.InitLinePushCard(false, m_ShootCard.m_Owner.m_CurrentPosition); // 슛처리 종료하고 원위치       

        // Chooses who gets the ball. Any goalkeeper in the target list wins, and the last one seen
        // is kept; otherwise the first target that is alive and not blacked out. Example: for [A
        // alive, GK], A is chosen first, then GK replaces it.
        BattleCard aliveCard = null;
        for(int i = 0; i < CardPanelManager.Instance.m_TargetObjectList.Count; i++)
        {
            BattleCard TargetCard = CardPanelManager.Instance.m_TargetObjectList[i].GetComponent<BattleCard>();
            // Every target is reset and refreshed before the goalkeeper check, so goalkeepers are
            // reset as well.
            TargetCard.BackToOrigin();
            TargetCard.UpdateStatus();

            if(TargetCard.IsGK())
            {
                aliveCard = TargetCard;
                continue;
            }

            if (aliveCard == null && TargetCard.m_CardInfo.IsAlive() && TargetCard.m_CardInfo.IsBlackOut() == false)
                aliveCard = TargetCard;
        }

        // If no target qualified, scans the enemy children named BattleCard0, BattleCard1, and so
        // on up to childCount, keeping the last active one that is alive.
        if(aliveCard == null)
        {
            Transform ParentEnemy = CardPanelManager.Instance.GetEnemyCardsParent(m_ShootCard.m_Owner);
            for (int i = 0; i < ParentEnemy.childCount; i++ )
            {
                GameObject child = ParentEnemy.Find(string.Format("BattleCard{0}", i)).gameObject;
                if (child.activeSelf)
                {
                    BattleCard card = child.GetComponent<BattleCard>();
                    if (card.m_CardInfo.IsAlive())
                        aliveCard = card;
                }
            }
        }

        CardPanelManager.Instance.MoveOutCardsBackToOrigin();
        BattlePlayManager.Instance.SetBallOwner(aliveCard);
        // ATB is set to 3000 and then applied with UpdateATB before the zoom-out restarts ATB.
        aliveCard.m_CardInfo.ATB = 3000;
        aliveCard.UpdateATB();

        BattleSceneManager.Instance.NormalZoomOut(BattleSceneManager.Instance.ReStartATB);
        CardPanelManager.Instance.SetActionOrderList();                                     
    }

    /// <summary>
    /// Hits every target with a white flash and damage, with no goalkeeper filter. It writes at
    /// most one critical log, for the action card's owner, then damages the shooter and shakes both
    /// cameras.
    /// </summary>
    void ProcShootCollider()
    {
        bool IsUserCriticalLog = false;
        for (int i = 0; i < CardPanelManager.Instance.m_TargetObjectList.Count; i++)
        {
            BattleCard target = CardPanelManager.Instance.m_TargetObjectList[i].GetComponent<BattleCard>();
            if( target.IsHaveCriticaled() || target.m_CardInfo.AttackedCritical)
            {
                if( IsUserCriticalLog == false )
                {
                    IsUserCriticalLog = true;
                    BattleLogManager.Instance.CreateLog(null, CardPanelManager.Instance.m_BattleActionCard.m_Owner, eBATTLELOG.LOG_Critical);
                }
            }

            target.SetFightWhiteFlash();
            target.DecreaseHPByDamage();
        }

        m_ShootCard.DecreaseHPByDamage();
        BackBarPanelManager.Instance.SetCameraShake();      
        BackGroundPanelManager.Instance.EnableCameraShake();
    }
}
