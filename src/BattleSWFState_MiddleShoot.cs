/*
 * Runs a middle shot in two stages. In the first stage the ball flies to the midfield line, where
 * non-goalkeeper targets and the shooter take damage. A coroutine then clears the cards, gives the
 * line to the shooter, rebuilds positions, card objects and AI, and brings in the defending
 * goalkeeper. When the goalkeeper arrives it takes damage and the result is shown by
 * AttackSuccess. The ball's final spin then either records a goal and switches to the goal state
 * or gives the ball to the goalkeeper. SetShootState must run before Start, which reads the fields
 * it fills.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleSWFState_MiddleShoot : BattleSWFState
{
    /// <summary>
    /// Seconds to wait after the shoot effect stops and before cards leave the scene; this only
    /// applies when there is more than one target.
    /// </summary>
    const float c_fGoDFLineDelay            = 0.2f;
    /// <summary>
    /// Seconds to wait after the leave calls and before the line change begins.
    /// </summary>
    const float c_fCardEnterSceneDelay      = 0.15f;

    BattleCard              m_ShootBattleCard       = null;
    /// <summary>
    /// Kept apart from the card because the goal record in SetAfterShootSuccess reads this value
    /// rather than m_ShootBattleCard.
    /// </summary>
    Card                    m_ShootCardInfo         = null;     
    /// <summary>
    /// Passed through unchanged to SetShootBallMove in Start.
    /// </summary>
    Vector3                 m_ShootCardBeforePos    = Vector3.zero;
    /// <summary>
    /// This field and the three below are set in SetShootState by comparing the shooter's owner
    /// with the user player.
    /// </summary>
    User                    m_ShootPlayer           = null;
    User                    m_GKPlayer              = null;
    eCARDPLAYERINDEX        m_ShootUserIndex        = eCARDPLAYERINDEX.IDX_USER;
    eCARDPLAYERINDEX        m_GKUserIndex           = eCARDPLAYERINDEX.IDX_USER;
    int                     m_nMFLineTargetCount    = 0;

    /// <summary>
    /// Tween on the shoot-ball parent; PlayBallTweenRotate looks up its child named Ball to restart
    /// the spin.
    /// </summary>
    UITweener               m_BallMoveTween         = null;

    
    /// <summary>
    /// If the user shot, the user is the shooting side and the rival defends the goal; in every
    /// other case the roles are reversed.
    /// </summary>
    public void SetShootState(BattleCard ShootCard, Vector3 BeforePos)
    {
        m_ShootBattleCard       = ShootCard;
        m_ShootCardInfo         = ShootCard.m_CardInfo;     
        m_ShootCardBeforePos    = BeforePos;
        m_ShootPlayer           = (m_ShootBattleCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer) ? Singleton<BattleInfo>.Instance.UserPlayer : Singleton<BattleInfo>.Instance.RivalPlayer;
        m_GKPlayer              = (m_ShootBattleCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer) ? Singleton<BattleInfo>.Instance.RivalPlayer : Singleton<BattleInfo>.Instance.UserPlayer;
        m_ShootUserIndex        = (m_ShootBattleCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer) ? eCARDPLAYERINDEX.IDX_USER : eCARDPLAYERINDEX.IDX_RIVAL;
        m_GKUserIndex           = (m_ShootBattleCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer) ? eCARDPLAYERINDEX.IDX_RIVAL : eCARDPLAYERINDEX.IDX_USER;
    }

    void Start()
    {
        // Moves the ball toward the midfield line; EndMiddleShootMFLine runs when that tween
        // finishes.
        BattlePanelManager.Instance.SetShootBallMove(m_ShootBattleCard, m_ShootCardBeforePos, EndMiddleShootMFLine);
        m_nMFLineTargetCount = CardPanelManager.Instance.m_TargetObjectList.Count;
        
        CSoundManager.Instance.PlaySound("snd_match_shoot", true);

        // Must be assigned before PlayBallTweenRotate runs, because that method searches under
        // this tween's transform.
        m_BallMoveTween = BattlePanelManager.Instance.m_ParentBallShoot.GetComponent<TweenPosition>();
        PlayBallTweenRotate();
    }
    
    /// <summary>
    /// Applies the midfield hits (MFLine true: non-goalkeeper targets plus the shooter), restarts
    /// the spin, then starts the line-change coroutine.
    /// </summary>
    void EndMiddleShootMFLine(UITweener tween)
    {
        ProcMiddleShootCollider(true);
        PlayBallTweenRotate();
        StartCoroutine(MiddleShootGoDFLineCoroutine(tween));
    }

    System.Collections.IEnumerator MiddleShootGoDFLineCoroutine(UITweener tween)
    {
        // With more than one target, cards leave the scene with delays around it; with one or no
        // target, the only step is resetting a line-pushed shooter.
        if (CardPanelManager.Instance.m_TargetObjectList.Count > 1)
        {
            BattlePanelManager.Instance.m_BallShootEffect.StopBallShootEffect();

            yield return new WaitForSeconds(c_fGoDFLineDelay);

            // Cards of both players leave, and each call receives the shooter as its second
            // argument.
            CardPanelManager.Instance.CardLeaveInSceneByMiddleShoot(m_ShootPlayer, m_ShootPlayer);
            CardPanelManager.Instance.CardLeaveInSceneByMiddleShoot(m_GKPlayer, m_ShootPlayer);

            // A line-pushed shooter is sent back to origin and re-initialised for its owner's
            // current position before the lines change.
            if (m_ShootBattleCard.LinePush)
            {
                m_ShootBattleCard.BackToOrigin();
                m_ShootBattleCard.InitLinePushCard(false, m_ShootBattleCard.m_Owner.m_CurrentPosition);
            }

            yield return new WaitForSeconds(c_fCardEnterSceneDelay);
        }
        else
        {
            if (m_ShootBattleCard.LinePush)
            {
                m_ShootBattleCard.BackToOrigin();
                m_ShootBattleCard.InitLinePushCard(false, m_ShootBattleCard.m_Owner.m_CurrentPosition);
            }
        }

        #region 라인 변경

        PlayBallTweenRotate();

        // The shooter wins the line before positions are recalculated; the user's old position is
        // saved first so the minimap can show the move from the old position to the new one.
        BattlePlayManager.Instance.SetLineWinner(m_ShootPlayer, m_GKPlayer);
        eBATTLEPLAY_POSITION eUserPrevPosition = Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition;
        BattlePlayManager.Instance.UpdatePlayerPosition();

        BattleSceneManager.Instance.LineMoveByMiddleShoot(null);                             
        CardPanelManager.Instance.InitCardListPosition();                                
        BattlePanelManager.Instance.ShowMiniMap(true, Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition, eUserPrevPosition);
        BattlePanelManager.Instance.m_BallShootEffect.PlayShootEffectMFtoDF();
        
        // Card objects and AI for both players are rebuilt after the position update; Initialize
        // runs before either CreateAI call.
        CardPanelManager.Instance.SetPlayerCardObject(Singleton<BattleInfo>.Instance.UserPlayer); 
        CardPanelManager.Instance.SetPlayerCardObject(Singleton<BattleInfo>.Instance.RivalPlayer);
        BattleAIManager.Instance.Initialize();
        BattleAIManager.Instance.CreateAI(Singleton<BattleInfo>.Instance.UserPlayer);
        BattleAIManager.Instance.CreateAI(Singleton<BattleInfo>.Instance.RivalPlayer);
        
        // The shooting side enters first, then the defending goalkeeper enters against the
        // shooting card; EndEnterSceneGKCard runs when that goalkeeper tween ends.
        CardPanelManager.Instance.CardEnterScene(m_ShootUserIndex);
        CardPanelManager.Instance.GKCardEnterSceneByMiddleShoot(m_GKUserIndex, m_ShootBattleCard, EndEnterSceneGKCard);


        #endregion 라인 변경

        // Waits one frame after issuing all the calls, then the coroutine ends.
        yield return null;
    }

    /// <summary>
    /// Refreshes the goalkeeper entry in the target list, hits only goalkeeper targets, then shows
    /// the result; the spin's end callback picks which follow-up coroutine runs.
    /// </summary>
    void EndEnterSceneGKCard(UITweener tween)
    {
        RemoveTempGKAndAddGKCard();
        ProcMiddleShootCollider(false);
        BattlePanelManager.Instance.m_BallShootEffect.StopBallShootEffect();

        // Success plays the second shoot sound and the success sprite; failure plays the first
        // shoot sound again and the fail sprite.
        if (BattlePlayManager.Instance.AttackSuccess)
        {
            CSoundManager.Instance.PlaySound("snd_match_shoot2", true);
            BattlePanelManager.Instance.ShowShootSuccess(EndShootSprAnim);  
            PlayBallTweenRotate(EndBallRotateSuccess);
        }
        else
        {
            CSoundManager.Instance.PlaySound("snd_match_shoot", true);
            BattlePanelManager.Instance.ShowShootFail(EndShootSprAnim);     
            PlayBallTweenRotate(EndBallRotateFail);
        }
    }

    /// <summary>
    /// Spins the Ball child linearly toward 2000 on the forward axis. onFinished is assigned last,
    /// so the default null clears any earlier callback; only the two calls from EndEnterSceneGKCard
    /// lead on to the result coroutines.
    /// </summary>
    void PlayBallTweenRotate(UITweener.OnFinished EndRotate = null)
    {
        Tween360Rotation tweenBallRotate = m_BallMoveTween.transform.Find("Ball").GetComponent<Tween360Rotation>();
        tweenBallRotate.to = Vector3.forward * 2000.0f;
        tweenBallRotate.method = UITweener.Method.Linear;
        tweenBallRotate.Play(true);
        tweenBallRotate.Reset();
        tweenBallRotate.onFinished = EndRotate;
    }

    /// <summary>
    /// Removes every goalkeeper BattleCard from the target list and adds the defending player's
    /// current goalkeeper, with Damage reset from its card info.
    /// </summary>
    void RemoveTempGKAndAddGKCard()
    {
        // The index advances only when nothing is removed, because Remove shifts later items down.
        // Example with [A, GK, B]: A is kept and i becomes 1; GK is removed, the list becomes [A,
        // B] and i stays 1; B is kept and i becomes 2; the loop ends.
        for (int i = 0; i < CardPanelManager.Instance.m_TargetObjectList.Count; )
        {
            GameObject objTarget = CardPanelManager.Instance.m_TargetObjectList[i];
            BattleCard target = objTarget.GetComponent<BattleCard>();
            // Entries without a BattleCard stay in the list and are skipped.
            if (target == null)
            {
                i++;
                continue;
            }

            if (target.IsGK())
                CardPanelManager.Instance.m_TargetObjectList.Remove(objTarget);
            else
                i++;
        }

        BattleCard newGKCard = CardPanelManager.Instance.GetGKBattleCard(m_GKPlayer);
        newGKCard.Damage = newGKCard.m_CardInfo.Damage;
        CardPanelManager.Instance.m_TargetObjectList.Add(newGKCard.gameObject);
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
        // The minimap is passed the same position for both arguments, since the line has already
        // changed.
        BattlePanelManager.Instance.ShowMiniMap(false, Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition, Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition);
    }

    void EndBallRotateFail(UITweener tween)
    {
        StartCoroutine(SetAfterShootFail());
        BattlePanelManager.Instance.ShowMiniMap(false, Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition, Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition);
    }

    /// <summary>
    /// With MFLine true, each non-goalkeeper target gets a broken flash and damage, then the
    /// shooter takes damage. With MFLine false, only goalkeeper targets get a white flash and
    /// damage, then the camera shakes.
    /// </summary>
    void ProcMiddleShootCollider(bool MFLine)
    {
        bool IsUserCriticalLog = false;
        for (int i = 0; i < CardPanelManager.Instance.m_TargetObjectList.Count; i++)
        {
            BattleCard target = CardPanelManager.Instance.m_TargetObjectList[i].GetComponent<BattleCard>();
            if (target == null)
                continue;

            if(MFLine)
            {
                if (target.IsGK())
                    continue;
            }
            else
            {
                if (target.IsGK() == false)
                    continue;
            }

            // At most one critical log is written per call, on the first affected target marked
            // critical, and it is credited to the battle action card's owner.
            if( target.IsHaveCriticaled() || target.m_CardInfo.AttackedCritical)
            {
                if( IsUserCriticalLog == false )
                {
                    IsUserCriticalLog = true;
                    BattleLogManager.Instance.CreateLog(null, CardPanelManager.Instance.m_BattleActionCard.m_Owner, eBATTLELOG.LOG_Critical);
                }
            }

            if(MFLine)
                target.SetFightBrokenFlash();
            else
                target.SetFightWhiteFlash();

            target.DecreaseHPByDamage();
        }

        if (MFLine) {
            m_ShootBattleCard.DecreaseHPByDamage();
        } else {
            BackBarPanelManager.Instance.SetCameraShake();
        }
    }

    /// <summary>
    /// After 0.3 seconds, hides the ball and records the line winner, the goal with its keeper
    /// info, and the reward; it then switches to the goal SWF state and passes the reward to it.
    /// </summary>
    System.Collections.IEnumerator SetAfterShootSuccess()
    {
        yield return new WaitForSeconds(0.3f);
        
        Singleton<BattleInfo>.Instance.DebugBattleRewardId();
        BattlePanelManager.Instance.HideShootBall(BattlePlayManager.Instance.AttackSuccess);

        // Falls back to the current ball owner if no shooter was stored.
        if (m_ShootBattleCard == null)
        {
            m_ShootBattleCard = BattlePlayManager.Instance.BallOwnCard;
        }

        BattlePlayManager.Instance.SetLineWinner(m_ShootBattleCard.m_Owner, BattlePlayManager.Instance.GetEnemyUser(m_ShootBattleCard.m_Owner));
        BattlePlayManager.Instance.SetGoalInUserGoalKeepUser(m_ShootCardInfo);
                
        // Filled by SetGoalReward through ref; each value stays 0 unless that call writes it.
        int     Rarity      = 0;
        byte    RewardType  = 0;
        int     RewardId    = 0;
        BattlePlayManager.Instance.SetGoalReward(m_ShootBattleCard.m_Owner, ref Rarity, ref RewardType, ref RewardId);

        SWFPanelManager.Instance.ChangeSWFState(eBATTLESWFSTATE.SWF_GOAL);
        // Runs after ChangeSWFState, and only then is the goal state component looked up on the
        // panel manager.
        SWFPanelManager.Instance.GetComponent<BattleSWFState_Goal>().SetGoal(Rarity, RewardType, RewardId);
        BattleSceneManager.Instance.ChangeBattleState(eSTATE_BATTLESCENE.STATE_GOAL);
    }

    /// <summary>
    /// After 0.3 seconds, brings the defending side's DF cards back in, moves the goalkeeper, and
    /// gives it the ball with ATB set to 3000.
    /// </summary>
    System.Collections.IEnumerator SetAfterShootFail()
    {
        yield return new WaitForSeconds(0.3f);

        BattlePanelManager.Instance.HideShootBall(BattlePlayManager.Instance.AttackSuccess);
        CardPanelManager.Instance.CardEnterSceneDFByMiddleShoot(m_GKUserIndex);   
        CardPanelManager.Instance.InitMoveGKCardByMiddleShoot(m_GKUserIndex);  

        BattleCard GKBattleCard = CardPanelManager.Instance.GetGKBattleCard(m_GKPlayer);
        BattlePlayManager.Instance.SetBallOwner(GKBattleCard);
        GKBattleCard.m_CardInfo.ATB = 3000;
        // Called after ATB is assigned so the new value is applied to the card.
        GKBattleCard.UpdateATB();

        // The ATB restart is handed to the zoom-out as its completion callback.
        BattleSceneManager.Instance.NormalZoomOut(BattleSceneManager.Instance.ReStartATB);
        CardPanelManager.Instance.SetActionOrderList();   
    }
}
