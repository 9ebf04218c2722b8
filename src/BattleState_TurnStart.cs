/// <summary>
/// Runs the start of a battle turn. Start sets up card objects and AI for both players, gives
/// respawn HP to dead sides when a line-push card exists, plays the card entry and builds the
/// action order, then launches StartPlay. StartPlay waits 1.5 s and until FindActionOrder is true,
/// clears the per-turn flags and starts ATB and the round tick. If it finds a line-push card, it
/// stops ATB, sets ball owner and targets, and then either shoots, switches to line move, or zooms
/// in and prepares commands. Any path that does not end early goes on to the fight state. EndZoom
/// runs when the zoom tween finishes and hands control to auto AI, the player's targeting or rival
/// AI.
/// </summary>
public class BattleState_TurnStart : BattleState 
{
	/// <summary>
	/// 컨트롤 시작 전 총 대기 시간(초)
	/// </summary>
	private const float c_fControlStart = 1.5f;

	/// <summary>
	/// StartPlay checks this every frame after its opening delay and goes on only once it is true,
	/// so setting it false holds the turn until it is set back.
	/// </summary>
	public bool FindActionOrder = true; //항상 ... true 한번 false (-> 이동중)- > true.......

	void Start()
	{
		// Both players' card objects are registered before the AI is created and before
		// CardEnterScene runs below.
		CardPanelManager.Instance.SetPlayerCardObject(Singleton<BattleInfo>.Instance.UserPlayer);
		CardPanelManager.Instance.SetPlayerCardObject(Singleton<BattleInfo>.Instance.RivalPlayer);

		// Initialize runs before every CreateAI call in this method.
		BattleAIManager.Instance.Initialize();
		BattleAIManager.Instance.CreateAI(Singleton<BattleInfo>.Instance.UserPlayer);
		BattleAIManager.Instance.CreateAI(Singleton<BattleInfo>.Instance.RivalPlayer);

		// BallOwnCard must already be set, since its m_Owner is read to find the line-push card.
		BattleCard LinePushCard = CardPanelManager.Instance.GetLinePushCard(BattlePlayManager.Instance.BallOwnCard.m_Owner);
		// EnemyUser stays null with no line-push card; both blocks below test LinePushCard first,
		// so it is only used when set.
		User EnemyUser = (LinePushCard != null) ? BattlePlayManager.Instance.GetEnemyUser(LinePushCard.m_Owner) : null;

		// If every enemy card is dead, the enemy goalkeeper (GK formation slot 0) gets respawn HP
		// before its HP display and status are refreshed.
		if (LinePushCard != null && CardPanelManager.Instance.AllDie(EnemyUser))
		{
			Card GKCard = EnemyUser.GetFormationCard(eBATTLEPLAY_POSITION.POS_GK, 0);
			BattleCard EnemyGKCard = CardPanelManager.Instance.GetBattleCard(EnemyUser, GKCard);

			if (EnemyGKCard != null)
			{
				EnemyGKCard.m_CardInfo.HP = BattlePlayManager.Instance.GetRespawnHP(GKCard);
				EnemyGKCard.InitUpdateHP();
				EnemyGKCard.UpdateStatus();
			}
		}

		// If the line-push side itself is all dead, its formation card at index 1 of its current
		// position gets respawn HP the same way.
		if (LinePushCard != null && CardPanelManager.Instance.AllDie(LinePushCard.m_Owner))
		{
			Card RespawnCard = LinePushCard.m_Owner.GetFormationCard(LinePushCard.m_Owner.m_CurrentPosition, 1);
			BattleCard RespawnBattleCard = CardPanelManager.Instance.GetBattleCard(LinePushCard.m_Owner, RespawnCard);

			if (RespawnBattleCard != null)
			{
				RespawnBattleCard.m_CardInfo.HP = BattlePlayManager.Instance.GetRespawnHP(RespawnCard);
				RespawnBattleCard.InitUpdateHP();
				RespawnBattleCard.UpdateStatus();
			}
		}

		BattleAIManager.Instance.CreateAI(LinePushCard);

		// Entry plays for both sides before SetActionOrderList builds the list that
		// GetNowActionOrder reads in StartPlay.
		CardPanelManager.Instance.CardEnterScene(eCARDPLAYERINDEX.IDX_USER);
		CardPanelManager.Instance.CardEnterScene(eCARDPLAYERINDEX.IDX_RIVAL);
		CardPanelManager.Instance.SetActionOrderList();

		StartCoroutine(StartPlay(null));
	}

	public override System.Collections.IEnumerator StartPlay(BattleCard TargetCard = null )
	{
		// Fixed 1.5 s pause (c_fControlStart) before any control is given.
		yield return new UnityEngine.WaitForSeconds(c_fControlStart);

		while (FindActionOrder == false)
		{
			yield return null;
		}



		// Success and skill flags from the previous turn are cleared before a new acting card is
		// picked.
		BattlePlayManager.Instance.AttackSuccess = false;
		BattlePlayManager.Instance.DefenseSuccess = false;
		BattlePlayManager.Instance.ShootSuccess = false; 

		BattlePlayManager.Instance.CounterByAttackSteal = false;
		BattlePlayManager.Instance.UseSkill = false; 

		Card ActionCard = CardPanelManager.Instance.GetNowActionOrder();
		// FindBattleCard may give null; the check below uses Unity's implicit bool, so a missing
		// card just skips the LinePush test.
		BattleCard ActionBattleCard = CardPanelManager.Instance.FindBattleCard(ActionCard);

		CardPanelManager.Instance.CardsInitActionStatus(Singleton<BattleInfo>.Instance.UserPlayer);
		CardPanelManager.Instance.CardsInitActionStatus(Singleton<BattleInfo>.Instance.RivalPlayer);

		// ATB and round tick start for everyone; when a line-push card is found they are stopped
		// again before it acts.
		CardPanelManager.Instance.SetStartAllCardATB();
		BattlePlayManager.Instance.SetRoundTick(true);

		BattleCard LinePushCardInfo = null;

		// The acting card wins if it has LinePush set; otherwise the panel's stored m_LinePushCard
		// is used; if neither, the turn goes straight to fight.
		if (ActionBattleCard && ActionBattleCard.LinePush)
		{
			LinePushCardInfo = ActionBattleCard;
		}
		else if (CardPanelManager.Instance.m_LinePushCard != null)
		{
			LinePushCardInfo = CardPanelManager.Instance.m_LinePushCard;
		}

		if (LinePushCardInfo != null)
		{
			BattlePlayManager.Instance.UseSkill = false;

			// Pass and critical bonuses and used skill effects on the line-push card are cleared,
			// and both players drop remaining skill effects tied to it.
			LinePushCardInfo.m_CardInfo.IncATKByPass = 0;
			LinePushCardInfo.m_CardInfo.IncATKBySkillPass = false;
			LinePushCardInfo.m_CardInfo.CriticalAtk = 0.0f;
			LinePushCardInfo.m_CardInfo.UsedSKEffectClearByAttackSuccess();
			Singleton<BattleInfo>.Instance.UserPlayer.ClearRemainSkillEffect(LinePushCardInfo.m_CardInfo);
			Singleton<BattleInfo>.Instance.RivalPlayer.ClearRemainSkillEffect(LinePushCardInfo.m_CardInfo);

			CardPanelManager.Instance.SetStopAllCardATB();
			BattlePlayManager.Instance.SetRoundTick(false);

			BattlePlayManager.Instance.SetBallOwner(LinePushCardInfo);
			CardPanelManager.Instance.InitTargetStatus(Singleton<BattleInfo>.Instance.UserPlayer);
			CardPanelManager.Instance.InitTargetStatus(Singleton<BattleInfo>.Instance.RivalPlayer);

			// Targeting depends on whether the current ball owner's side is the line-push card's
			// side.
			if (BattlePlayManager.Instance.BallOwnCard.m_Owner == LinePushCardInfo.m_Owner)
			{
				CardPanelManager.Instance.SetTargetEnemyCardsBallOwner(LinePushCardInfo);
			}
			else
			{
				CardPanelManager.Instance.SetTargetEnemyCardsNotBallOwner(LinePushCardInfo);
			}


			// A forward with no targets faces the enemy goalkeeper: it gets respawn HP, is made
			// targetable and is added to the target list, so the empty-list branch below is
			// skipped when the GK card exists.
			if (CardPanelManager.Instance.m_TargetObjectList.Count == 0 && LinePushCardInfo.m_Owner.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_FW)
			{
				User EnemyUser = BattlePlayManager.Instance.GetEnemyUser(LinePushCardInfo.m_Owner);

				Card GKCard = EnemyUser.GetFormationCard(eBATTLEPLAY_POSITION.POS_GK, 0);
				BattleCard EnemyGKCard = CardPanelManager.Instance.GetBattleCard(EnemyUser, GKCard);

				if (EnemyGKCard != null)
				{
					EnemyGKCard.m_CardInfo.HP = BattlePlayManager.Instance.GetRespawnHP(GKCard);

					EnemyGKCard.SetEnableTarget();
					EnemyGKCard.InitUpdateHP();
					EnemyGKCard.UpdateStatus();

					CardPanelManager.Instance.m_TargetObjectList.Add(EnemyGKCard.gameObject);
				}
			}

			// Still no targets: a rival forward shoots, and a user forward shoots only in auto
			// mode; a manual user forward falls through with an empty list. Elsewhere on the
			// field, a valid middle shoot skill falls through too; otherwise the owner wins the
			// line and the state switches to line move.
			if (CardPanelManager.Instance.m_TargetObjectList.Count == 0)
			{
				if (LinePushCardInfo.m_Owner.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_FW)
				{
					if (LinePushCardInfo.m_Owner == Singleton<BattleInfo>.Instance.RivalPlayer)
					{
						LinePushCardInfo.ShootBtnClick();
						yield break;
					}
					else if (BattleAutoAIManager.Instance.m_EnableAuto && LinePushCardInfo.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer)
					{
						LinePushCardInfo.ShootBtnClick();
						yield break;
					}
				}
				else
				{
					if (LinePushCardInfo.IsValidMiddleShootSkill() == true) //ExtraAttack
					{
						//슈팅스킬이 적용 되면... 위치변경이 있을수 있다. 예) 슬라이딩 태클시 관련...
					}
					else
					{
						//라인이동이 불가능시...
						BattlePlayManager.Instance.SetLineWinner(LinePushCardInfo.m_Owner, BattlePlayManager.Instance.GetEnemyUser(LinePushCardInfo.m_Owner));

						CardPanelManager.Instance.SetLinePushCard(LinePushCardInfo);
						BattleSceneManager.Instance.ChangeBattleState(eSTATE_BATTLESCENE.STATE_LINEMOVE);
						yield break;
					}
				}
			}

			// EndZoom is bound to the zoom tween and gets the same card when it finishes.
			LinePushCardInfo.SetActionOrder();

			BattleSceneManager.Instance.BallOwnCardZoomIn(LinePushCardInfo, tween => EndZoom(LinePushCardInfo));

			CardPanelManager.Instance.MoveEnemyTargetCard(LinePushCardInfo);
			CardPanelManager.Instance.ShowCollaborationDefense();
			CardPanelManager.Instance.MoveOutNonTargetCard();

			
			// The enemy command background is shown only when the target list has a leader card.
			BattleCard EnemyLeaderCard = CardPanelManager.Instance.GetTargetListLeaderCard();

			BackBarPanelManager.Instance.EnableCommandBG( LinePushCardInfo.m_Owner, true, LinePushCardInfo.m_CardInfo.data.CharInfo.Ch_ID  );
			if (EnemyLeaderCard != null)
			{
				BackBarPanelManager.Instance.EnableCommandBG(EnemyLeaderCard.m_Owner, true, EnemyLeaderCard.m_CardInfo.data.CharInfo.Ch_ID);
			}

			//라인 푸쉬 이전에 커맨드 초기화.
			if (BattleAutoAIManager.Instance.m_EnableAuto == false && LinePushCardInfo.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer)
			{
				// Only a manually played user card gets the command panel here; auto play and the
				// rival act through EndZoom.
				CommandPanelManager.Instance.SetCommand(LinePushCardInfo);
			}
		} 

		//TOP 에 미니맵을 보여준다.
		BattlePanelManager.Instance.ShowMiniMap(false, Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition, Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition);

		// Reached with no line-push card or after target setup; the early yield breaks above skip
		// it.
		BattleSceneManager.Instance.ChangeBattleState(eSTATE_BATTLESCENE.STATE_FIGHT);
	}

	/// <summary>
	/// For a user card with auto on, AutoAIPlaying is set before AI starts so a second zoom cannot
	/// start it twice; otherwise targets and collaboration defense are shown again. Rival cards
	/// always start their AI.
	/// </summary>
	private void EndZoom(BattleCard ActionBattleCard)
	{
		BattlePanelManager.Instance.EnableZoomEffect(false);

		if (ActionBattleCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer)
		{
			if (BattleAutoAIManager.Instance.m_EnableAuto == true && BattleAutoAIManager.Instance.AutoAIPlaying == false)
			{
				BattleAutoAIManager.Instance.AutoAIPlaying = true;
				ActionBattleCard.StartBattleAI();
			}
			else
			{
				CardPanelManager.Instance.MoveEnemyTargetCard(ActionBattleCard);
				CardPanelManager.Instance.ShowCollaborationDefense();
			}
		}
		else
		{
			ActionBattleCard.StartBattleAI();
		}
	}
}
