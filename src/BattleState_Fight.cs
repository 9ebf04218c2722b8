/*
 * Runs one action turn of the fight. FixedUpdate polls CardPanelManager for the card whose turn
 * has come and ends the match on time over. Otherwise it stops ATB charging and, if the actor is a
 * teammate of the ball holder, first animates a pass to it, then calls StartFight. StartFight
 * resets per-action result flags, decides ball ownership and targets, then either skips the turn
 * or zooms in, and EndZoom hands control to the battle AI or to the player's command UI.
 * FindActionOrder gates the polling and is cleared only while a skipped turn waits to restart the
 * timers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleState_Fight : BattleState
{
    const float c_fNextActionTime = 1.0f;  // 다음 액션 까지 대기 시간...
    /// <summary>
    /// Delay before the command panel opens, and before a skipped turn restarts ATB charging and
    /// the round tick.
    /// </summary>
    const float c_fWaitStateDelay = 0.4f;

    private Player UserPlayer;
    private Enemy RivalPlayer;
    private BattleCard m_BattleActionCard;

    /// <summary>
    /// While false, FixedUpdate does nothing; WaitStateDelay sets it back to true.
    /// </summary>
    public bool FindActionOrder = true;


    void Awake()
    {         
        UserPlayer = Singleton<BattleInfo>.Instance.UserPlayer;
        RivalPlayer = Singleton<BattleInfo>.Instance.RivalPlayer;
    }

    public override IEnumerator StartPlay( BattleCard TargetCard )
    {
        yield return new WaitForSeconds( c_fNextActionTime );
    }

    void FixedUpdate()
    {
        if( FindActionOrder != true )
        {
            return;
        }

        // Round is compared with BattleEndTime set during the intro; e.g. with 45 plus a bonus of
        // 0 the match times over once Round reaches 45.
        if(BattlePlayManager.Instance.Round >= BattlePlayManager.Instance.BattleEndTime)
        {
            CardPanelManager.Instance.SetStopAllCardATB();
            BattlePlayManager.Instance.SetRoundTick(false);
            BattleSceneManager.Instance.ChangeBattleState(eSTATE_BATTLESCENE.STATE_TIMEOVER);
            return;
        }
        
        // Null means no card's turn has come yet, so polling simply continues on the next physics
        // step.
        Card ActionCard = CardPanelManager.Instance.GetNowActionOrder();
        if (null == ActionCard)
        {
            return;
        }

        Singleton<BattleInfo>.Instance.UserPlayer.ClearRemainSkillEffect();
        Singleton<BattleInfo>.Instance.RivalPlayer.ClearRemainSkillEffect();

        m_BattleActionCard = CardPanelManager.Instance.FindBattleCard( ActionCard );

        // 혹시라도 타이머가 다 되서 강제로 실행시키면 ATB 차는것을 멈춘다......
        CardPanelManager.Instance.SetStopAllCardATB();
        BattlePlayManager.Instance.SetRoundTick( false );

		// Three cases: the actor already holds the ball, the actor is a teammate of the holder and
		// receives a pass first, or the actor is on the defending side.
		if( BattlePlayManager.Instance.BallOwnCard == m_BattleActionCard )
        {
            StartFight();
        }
        else if( BattlePlayManager.Instance.BallOwnCard.m_Owner == m_BattleActionCard.m_Owner )
        {
            // StartFight is handed to SetBallMove as a callback here rather than called directly,
            // alongside EndBallMoveCardToCard for the pass arrival.
            CardPanelManager.Instance.SetBallMove( BattlePlayManager.Instance.BallOwnCard, m_BattleActionCard, EndBallMoveCardToCard, StartFight );
        }
        else
        {
            StartFight();
        }
    }

    /// <summary>
    /// Called when the pass tween arrives; the actor plays its receive bounce and
    /// EndReceiveCardBounce runs when that bounce finishes.
    /// </summary>
    void EndBallMoveCardToCard( UITweener tween )
    {
        m_BattleActionCard.SetReceiveBall( BattlePlayManager.Instance.BallOwnCard, EndReceiveCardBounce );

        CSoundManager.Instance.PlaySound( "snd_match_pass_part2", true );   // Magic Number : 스킬사용 배틀상황 중 패스 도착
    }

    void EndReceiveCardBounce( UITweener tween )
    {
        // Takes the BattleCard from the finished tween itself rather than from m_BattleActionCard.
        BattleCard tweencard = tween.GetComponent< BattleCard >();

        tweencard.BackToOriginActionDepthZ();

        CardPanelManager.Instance.PlayBallMovePutGround();
    }

    void StartFight()
    {   
        // These result flags are cleared at the start of every action, so each action begins with
        // none of them set.
        BattlePlayManager.Instance.AttackSuccess = false;
        BattlePlayManager.Instance.DefenseSuccess = false;
        BattlePlayManager.Instance.ShootSuccess = false;
        BattlePlayManager.Instance.CounterByAttackSteal = false;
        BattlePlayManager.Instance.CounterByStealForLineMove = false;
        BattlePlayManager.Instance.UseSkill = false;

        Singleton<BattleInfo>.Instance.UserPlayer.AllCardsClearEffectShow();
        Singleton<BattleInfo>.Instance.RivalPlayer.AllCardsClearEffectShow();

        // Attacking side: the actor takes the ball and enemies are targeted as against the holder.
        // Defending side: targets are chosen against a non-holder, and if every enemy of the actor
        // is dead the actor takes the ball, which sends it down the attacking path below.
        if(m_BattleActionCard.m_Owner == BattlePlayManager.Instance.BallOwnCard.m_Owner)
        {        
            BattlePlayManager.Instance.SetBallOwner( m_BattleActionCard );

            CardPanelManager.Instance.InitTargetStatus(Singleton<BattleInfo>.Instance.UserPlayer);
            CardPanelManager.Instance.InitTargetStatus(Singleton<BattleInfo>.Instance.RivalPlayer);
            CardPanelManager.Instance.SetTargetEnemyCardsBallOwner(m_BattleActionCard);
        }
        else
        {
            CardPanelManager.Instance.InitTargetStatus(Singleton<BattleInfo>.Instance.UserPlayer);
            CardPanelManager.Instance.InitTargetStatus(Singleton<BattleInfo>.Instance.RivalPlayer);
            CardPanelManager.Instance.SetTargetEnemyCardsNotBallOwner(m_BattleActionCard);

            if (CardPanelManager.Instance.AllDie(BattlePlayManager.Instance.GetEnemyUser(m_BattleActionCard.m_Owner)))
            {
                BattlePlayManager.Instance.SetBallOwner(m_BattleActionCard);
            }
        }

        m_BattleActionCard.SetActionOrder();

        // Pulls the actor to z -20 while keeping its x and y.
        m_BattleActionCard.transform.localPosition = new Vector3( m_BattleActionCard.transform.localPosition.x, m_BattleActionCard.transform.localPosition.y, -20);
        
        if(CardPanelManager.Instance.m_TargetObjectList.Count == 0)
        {
            // Defender with no targets: DEF is marked invalid, polling pauses, and after
            // c_fWaitStateDelay WaitStateDelay restarts ATB and the round tick; returning here
            // skips the zoom, command backgrounds and command panel.
            if(m_BattleActionCard.m_Owner != BattlePlayManager.Instance.BallOwnCard.m_Owner)
            {
                m_BattleActionCard.SetInvalidDEF(true);
                m_BattleActionCard.WaitBtnClick(false, false);
                FindActionOrder = false;
                StartCoroutine(WaitStateDelay());
                return;
            }
            else
            {   
                // A forward with no targets gets the opponent's goalkeeper in formation slot 0
                // back with respawn HP as its target, so the list is no longer empty.
                if (m_BattleActionCard.m_Owner.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_FW)
                {
                    User TargetUser = BattlePlayManager.Instance.GetEnemyUser(m_BattleActionCard.m_Owner);
                    Card RespawnCard = TargetUser.GetFormationCard(eBATTLEPLAY_POSITION.POS_GK, 0);
                    
                    // 골키퍼 카드가 남아있 있는경우에만 처리...
                    BattleCard RespawnBatCard = CardPanelManager.Instance.GetBattleCard(TargetUser, RespawnCard);
                    if (RespawnBatCard != null)
                    {
                        RespawnBatCard.m_CardInfo.HP = BattlePlayManager.Instance.GetRespawnHP(RespawnCard);
                        RespawnBatCard.SetEnableTarget();
                        RespawnBatCard.InitUpdateHP();
                        RespawnBatCard.UpdateStatus();

                        CardPanelManager.Instance.m_TargetObjectList.Add(RespawnBatCard.gameObject);
                    }
                    
                    // These lambdas read m_BattleActionCard when the zoom ends, not when it
                    // starts.
                    BattleSceneManager.Instance.BallOwnCardZoomIn(m_BattleActionCard, (tween)=>
                        {
                            EndZoom(m_BattleActionCard);
                        });
                }
                else // 내 차례에 나밖에 없어요 동료들이 죽었어요
                {
                    BattleSceneManager.Instance.BallOwnCardZoomIn(BattlePlayManager.Instance.BallOwnCard, (tween)=>
                        {
                            EndZoom(m_BattleActionCard);
                        });
					
                }
            }
        }
        else
        {
            BattleSceneManager.Instance.BallOwnCardZoomIn(BattlePlayManager.Instance.BallOwnCard, (tween)=>
                {
                    EndZoom(m_BattleActionCard);
                });
        }

        // GetTargetListLeaderCard can return null; then only the actor's command background is
        // shown.
        BattleCard EnemyLeaderCard = CardPanelManager.Instance.GetTargetListLeaderCard();
        BackBarPanelManager.Instance.EnableCommandBG(m_BattleActionCard.m_Owner, true, m_BattleActionCard.m_CardInfo.data.CharInfo.Ch_ID);

        if (null != EnemyLeaderCard)
        {
            BackBarPanelManager.Instance.EnableCommandBG(EnemyLeaderCard.m_Owner, true, EnemyLeaderCard.m_CardInfo.data.CharInfo.Ch_ID);
        }
        
        // Only a user-owned actor with auto play off gets the command panel, opened after
        // c_fWaitStateDelay; other turns continue from EndZoom.
        if (BattleAutoAIManager.Instance.m_EnableAuto != true && m_BattleActionCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer)
        {
            StartCoroutine(ShowCommandCoroutine());
        }

        CardPanelManager.Instance.MoveEnemyLeaderCard(m_BattleActionCard, null);
        CardPanelManager.Instance.MoveOutNonTargetCard();
    }

    IEnumerator ShowCommandCoroutine()
    {
        yield return new WaitForSeconds( c_fWaitStateDelay );

        CommandPanelManager.Instance.SetCommand( m_BattleActionCard );
    }

    /// <summary>
    /// Runs after the zoom-in. For the user's card with auto play on, the battle AI starts only if
    /// AutoAIPlaying is false and that flag is set first, so a later zoom end does not start it
    /// again; otherwise the manual targeting UI is prepared. Rival cards always go to the AI.
    /// </summary>
    void EndZoom(BattleCard ActionBattleCard)
    {
        BattlePanelManager.Instance.EnableZoomEffect(false);

        if (ActionBattleCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer)
        {
            if (BattleAutoAIManager.Instance.m_EnableAuto == true && BattleAutoAIManager.Instance.AutoAIPlaying == false)
            {
                Debug.Log(string.Format("EndZoom StartAI And Enable Command is {0}",CommandPanelManager.Instance.IsEnableCommand()));
                BattleAutoAIManager.Instance.AutoAIPlaying = true;
                ActionBattleCard.StartBattleAI();
            }
            else
            {
                // 화살표에 Enable 표시가 남는 문제가 있어서...
                CardPanelManager.Instance.MoveEnemyTargetCard(ActionBattleCard);
                CardPanelManager.Instance.ShowCollaborationDefense();
            }
        }
        else
        {
            ActionBattleCard.StartBattleAI();
        }
    }
    
    /// <summary>
    /// Resumes the turn loop after a skipped defender: re-enables polling, then restarts ATB
    /// charging and the round tick stopped in FixedUpdate.
    /// </summary>
    IEnumerator WaitStateDelay()
    {
        yield return new WaitForSeconds(c_fWaitStateDelay);
        
        FindActionOrder = true;

        CardPanelManager.Instance.SetStartAllCardATB();
        BattlePlayManager.Instance.SetRoundTick( true );
    }
}
