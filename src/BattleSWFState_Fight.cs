/*
 * Runs the fight animation between an acting card and the target leader's side.
 * SetActionAndTargetLeader must be called before Start, since Start dereferences both cards. Start
 * moves both sides to prepare positions. When the action card's prepare move ends, both sides
 * tween toward the fight point, and on arrival each card flashes and moves back. Once the action
 * card has returned, a pending line-push pass runs first if flagged; then all cards are restored
 * and the camera zooms out, restarting ATB.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public class BattleSWFState_Fight : BattleSWFState
{
	BattleCard m_ActionCard;
	BattleCard m_TargetLeaderCard;
	Action m_ActionEndFight;
	
	void Start()
	{
		// Only the action card's prepare move has a callback, so the fight step is timed from it
		// alone.
		CardPanelManager.Instance.SetPrepareFightMoveCard(m_ActionCard, EndPrepareFightMove);
		CardPanelManager.Instance.SetPrepareFightMoveCard(m_TargetLeaderCard.m_Owner, CardPanelManager.Instance.m_TargetObjectList, null);
		
		CSoundManager.Instance.PlaySound("snd_match_breakthrough", true);
	}

	void EndPrepareFightMove( UITweener tween )
	{
		CardPanelManager.Instance.SetFightMoveCard(m_ActionCard, m_ActionCard.transform.localPosition.x, EndActionFightCardMove );
		// Target cards move relative to the action card's current x, read after its prepare move.
		CardPanelManager.Instance.SetFightMoveCard(m_TargetLeaderCard.m_Owner, CardPanelManager.Instance.m_TargetObjectList, m_ActionCard.transform.localPosition.x, EndTargetFightCardMove );
	}
	
	void EndActionFightCardMove( UITweener tween )
	{
		BackBarPanelManager.Instance.SetCameraShake();
		BattlePanelManager.Instance.ShowFightEffect();
		BackGroundPanelManager.Instance.EnableCameraShake();

		CardPanelManager.Instance.UpdateTargetListByDamage(Singleton<BattleInfo>.Instance.UserPlayer);
		CardPanelManager.Instance.UpdateTargetListByDamage(Singleton<BattleInfo>.Instance.RivalPlayer); 

		//공격자 선수 타입 이름 출력
		User AttackOwner = CardPanelManager.Instance.m_BattleActionCard.m_Owner;
		User DependentOwner = BattlePlayManager.Instance.GetEnemyUser(AttackOwner);

		// A critical on the action card is logged for the opposing user.
		if (CardPanelManager.Instance.m_BattleActionCard.IsHaveCriticaled() ||
			CardPanelManager.Instance.m_BattleActionCard.m_CardInfo.AttackedCritical)
		{
			BattleLogManager.Instance.CreateLog(null, DependentOwner, eBATTLELOG.LOG_Critical, 0, 0, 0);
		}
		
		//피격자 선수 타입 이름 출력
		bool NameOut = false;

		// Critical logs here are attributed to the attacker. NameOut limits them to one log,
		// however many targets had a critical.
		for (int i = 0; i < CardPanelManager.Instance.m_TargetObjectList.Count; i++)
		{
			BattleCard TargetBattleCard = CardPanelManager.Instance.m_TargetObjectList[i].GetComponent<BattleCard>();

			if (TargetBattleCard.IsHaveCriticaled() ||
				TargetBattleCard.m_CardInfo.AttackedCritical)
			{

				if (!NameOut)
				{
					NameOut = true;

					BattleLogManager.Instance.CreateLog(null, AttackOwner, eBATTLELOG.LOG_Critical, 0, 0, 0);
				}
			}

		}

		// The finished tween's object is the action card, which flashes and then heads back.
		BattleCard ActionBattleCard = tween.GetComponent<BattleCard>();
		
		ActionBattleCard.SetFightWhiteFlash();
		StartCoroutine( BackMoveToPreparePos( ActionBattleCard, EndBackMoveActionCard) );
	}
	
	void EndTargetFightCardMove( UITweener tween )
	{
		BattleCard TargetBattleCard = tween.GetComponent<BattleCard>();

		TargetBattleCard.SetFightWhiteFlash();
		StartCoroutine( BackMoveToPreparePos( TargetBattleCard, EndBackMoveTargetCard) );
	}

	IEnumerator BackMoveToPreparePos( BattleCard BackMoveCard, UITweener.OnFinished EndBackMove )
	{
		CardPanelManager.Instance.SetBackMoveToPrepareFightPos( BackMoveCard, EndBackMove );
		yield return null;
	}

	void EndBackMoveActionCard( UITweener tween ) 
	{
		// A pending line-push pass runs before restoring; without it the cards are restored at
		// once.
		if( m_ActionCard.PassAfterLineAction == true )
		{
			StartCoroutine( LinePushCardPass(m_ActionCard, EndActionSetBackToOrigianAllCards) );
		}
		else
		{
			SetBackToOrigianAllCards();
		}
	}
	
	void EndBackMoveTargetCard( UITweener tween )
	{
	}
	
	void SetBackToOrigianAllCards()
	{
		m_ActionCard.BackToOrigin();
		for( int i = 0 ; i < CardPanelManager.Instance.m_TargetObjectList.Count ; i++ )
		{
			CardPanelManager.Instance.UpdateTargetByNormalAttack( CardPanelManager.Instance.m_TargetObjectList[i] );
		}

		CardPanelManager.Instance.MoveOutCardsBackToOrigin();

		// ReStartATB is passed as the zoom-out callback, so ATB resumes only after the zoom
		// finishes.
		BattleSceneManager.Instance.NormalZoomOut( BattleSceneManager.Instance.ReStartATB );

	}	

	public void SetActionAndTargetLeader( BattleCard ActionCard, BattleCard TargetLeaderCard )
	{
		m_ActionCard = ActionCard;
		m_TargetLeaderCard = TargetLeaderCard;
	}
	
	public void SetActionEndFight( Action ActionEndFight )
	{
		m_ActionEndFight = ActionEndFight;
	}

	IEnumerator LinePushCardPass(BattleCard FightActionCard, Action EndActionLinePushCardPass)
	{
		yield return new WaitForSeconds(0.1f);
		
		// The flag is cleared before passing, so the pass is not repeated on a later return.
		FightActionCard.PassAfterLineAction = false;
		
		// 라인업한 카드 패스 이벤트 발생시키기
		BattleCard ReceiveCard = CardPanelManager.Instance.GetBallPassLinePushCardAfterActionCard(FightActionCard);
		BattlePlayManager.Instance.PassReceiveCard = ReceiveCard;
		CardPanelManager.Instance.SetBallMove(FightActionCard, ReceiveCard, FightActionCard.EndBallMoveCardToCardByPass, EndActionLinePushCardPass);
	}
	
	void EndActionSetBackToOrigianAllCards()
	{
		// The pass receiver stored in LinePushCardPass becomes ball owner only after the ball move
		// ends, then is cleared.
		BattlePlayManager.Instance.SetBallOwner(BattlePlayManager.Instance.PassReceiveCard);
		BattlePlayManager.Instance.PassReceiveCard = null;
		
		SetBackToOrigianAllCards();
	}
}
