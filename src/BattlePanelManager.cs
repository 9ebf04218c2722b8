/*
 * Singleton MonoBehaviour that drives the battle screen's overlay presentation: background fades,
 * fight and shoot sprite effects, the shot ball's flight, the minimap and the time-over panel. The
 * special counter and attack-defense flows stop ATB, publish the acting attacker and target to
 * BattlePlayManager, and slide the command background. When that slide's tween ends, an SWF clip
 * plays, and its end callback EndAttackMovieClip chooses between a goal, a line move, a pass or a
 * reset. SetAttackAndTargetLeader must run before the attack methods read m_AttackCard and
 * m_TargetCard. SetShootBallMove records the hit position that ShowShootSuccess and ShowShootFail
 * later read.
 */
using UnityEngine;

public class BattlePanelManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake and cleared in OnDestroy, so Instance is null before the panel wakes and
	/// after it is destroyed.
	/// </summary>
	private static BattlePanelManager s_Instance = null;
	public static BattlePanelManager Instance { get { return s_Instance; } }

	private const float c_fIncreaseNumTime = 0.4f;						
	private const float c_fPointUnShowInvokeTime = 0.7f;			
	private const float c_fNormalShootScale = 2f;
	private const float c_fKeeperGuardShootScale = 3f;

	private Transform m_transform = null;

	/// <summary>
	/// Public, but Awake overwrites it with the child named "BG", so any inspector assignment is
	/// replaced.
	/// </summary>
	public Transform m_BackBG = null;					
	public Transform m_ActionList = null;
	public Transform m_TargetEffect = null;
	public Transform m_ZoomEffect = null;
	public CSprAnimInstantEffect m_SprAnimInstant = null;

	/// <summary>
	/// The leader pair stored by SetAttackAndTargetLeader; ShowSpeicalCounterByAttackSteal may
	/// overwrite m_TargetCard with a card it picks from the target list.
	/// </summary>
	public BattleCard m_AttackCard = null;		
	public BattleCard m_TargetCard = null;		

	public Transform m_ParentFightBackEffect = null;
	public Transform m_ParentFightFrontEffect = null;

	public Transform m_ParentMinimap = null;
	/// <summary>
	/// ShowMiniMap stores both positions and MinimapPositionMove reads them after the show tween
	/// ends; cast to int, they index ar_MinimapPosY.
	/// </summary>
	private eBATTLEPLAY_POSITION m_UserPrevPosition = eBATTLEPLAY_POSITION.POS_MF;
	private eBATTLEPLAY_POSITION m_UserMovePosition = eBATTLEPLAY_POSITION.POS_MF;
	private float m_fMinimapPosX = 485f;
	/// <summary>
	/// One y per minimap row, indexed by the int value of an eBATTLEPLAY_POSITION, so only
	/// positions that cast to 0, 1 or 2 are in range.
	/// </summary>
	private float[] ar_MinimapPosY = new float[] {- 70f, -150f, -230f};

	public Transform m_ParentBallShoot = null;
	public Transform m_ParentBallShootBall = null;
	public Transform m_ParentShootSuccess = null;
	public Transform m_ParentShootSuccessEffect = null;
	public Transform m_ParentShootFail = null;		

	public Transform m_ParentTimeOver = null;
	private Vector3 m_ShootEffectPos = Vector3.zero;

	/// <summary>
	/// Row 0 is used for shots by the local user player and row 1 for the rival; column 0 is the x
	/// offset and column 1 is added to y. Example: a user card at y 50 starts the ball at (70,
	/// -50).
	/// </summary>
	private float[,] ar_ShootStartPos = new float[,] { { 70f, -100f }, { 60f, -80f } };
	/// <summary>
	/// A user's shot shrinks the ball from 1 to 0.8 and a rival's grows it from 0.8 to 1, as chosen
	/// in SetShootBallMove.
	/// </summary>
	private float[] ar_BallScale = new float[] { 1f, 0.8f };

	public CBattleGKInfo m_BattleGKInfo = null;

	public CBallShootEffect m_BallShootEffect = null;

	private void Awake()
	{
		s_Instance = this;
		m_transform = transform;
		m_BackBG = m_transform.Find("BG");
	}

	private void OnDestroy()
	{
		s_Instance = null;
	}

	/// <summary>
	/// Hides every child, then re-enables only the FightEffect and ShootEffect containers. The
	/// sprite animations' finish callbacks are hooked here, which lets the fight effects hide
	/// themselves after each play. Must run after Awake because it uses m_transform.
	/// </summary>
	public void Initialize() 
	{
		Util.AllActiveChildObject(m_transform, false);

		m_transform.Find("FightEffect").gameObject.SetActive(true);
		m_transform.Find("ShootEffect").gameObject.SetActive(true);

		m_ParentFightBackEffect.Find("SprAnimEffect").GetComponent<UISpriteAnimationInstant>().OnFinished = BackSprAnimEndAction;
		m_ParentFightFrontEffect.Find("SprAnimEffect").GetComponent<UISpriteAnimationInstant>().OnFinished = FrontSprAnimEndAction;
		m_ShootEffectPos = Vector3.zero;
	}

	public void BGFadeOut() 
	{
		// The background is activated before the fade starts so that the fade component runs on an
		// active object.
		m_BackBG.gameObject.SetActive(true);
		CFadeInOut fadeInOut = m_BackBG.GetComponent<CFadeInOut>();
		fadeInOut.PlayFadeOut();
	}

	public void BGFadeIn() 
	{
		m_BackBG.gameObject.SetActive(true);
		CFadeInOut fadeInOut = m_BackBG.GetComponent<CFadeInOut>();
		fadeInOut.PlayFadeIn();	

		// Cleared so that no finish callback attached earlier to this fade runs when the fade-in
		// ends.
		fadeInOut.FadeIn.onFinished = null;
	}

	public void BGHide() 
	{
		m_BackBG.gameObject.SetActive(false);
	}

	public void BGShow() 
	{
		m_BackBG.gameObject.SetActive(true);
		// Alpha is forced back to 1 because an earlier fade may have left the sprite transparent.
		m_BackBG.GetComponent<UISprite>().alpha = 1f;
	}

	/// <summary>
	/// Must be called before ShowNormalAttack, SetAttackCardByShoot or ShowSpecialCounterAttack,
	/// which read only these stored fields.
	/// </summary>
	public void SetAttackAndTargetLeader(BattleCard AttackCard, BattleCard TargetLeaderCard) 
	{
		m_AttackCard = AttackCard;
		m_TargetCard = TargetLeaderCard;
	}

	/// <summary>
	/// Switches the SWF panel to its fight state, hands it the pair and the optional end callback
	/// (null by default), then publishes the same pair to BattlePlayManager.
	/// </summary>
	public void ShowNormalAttack(System.Action ActionEndFight = null)
	{
		SWFPanelManager.Instance.ChangeSWFState(eBATTLESWFSTATE.SWF_FIGHT);
		SWFPanelManager.Instance.GetComponent<BattleSWFState_Fight>().SetActionAndTargetLeader(m_AttackCard, m_TargetCard);
		SWFPanelManager.Instance.GetComponent<BattleSWFState_Fight>().SetActionEndFight(ActionEndFight);
		BattlePlayManager.Instance.AttackCard = m_AttackCard;
		BattlePlayManager.Instance.TargetCard = m_TargetCard;
	}

	/// <summary>
	/// Publishes the stored pair to BattlePlayManager as ShowNormalAttack does, without changing
	/// the SWF state.
	/// </summary>
	public void SetAttackCardByShoot()
	{
		BattlePlayManager.Instance.AttackCard = m_AttackCard;
		BattlePlayManager.Instance.TargetCard = m_TargetCard;
	}

	/// <summary>
	/// Runs only when BattlePlayManager.CounterAttack is already set. When bAttackCounter is true
	/// the roles swap, so m_TargetCard attacks m_AttackCard. Every later step reads the swapped
	/// pair from BattlePlayManager, not the fields.
	/// </summary>
	public void ShowSpecialCounterAttack(bool bAttackCounter)
	{
		if (BattlePlayManager.Instance.CounterAttack == false)	{ return ; }

		// 공격 카드 셋팅 
		CardPanelManager.Instance.SetStopAllCardATB();
		// The round tick is stopped along with every card's ATB so nothing advances while the
		// counter plays.
		BattlePlayManager.Instance.SetRoundTick(false);

		// 실제 Attack, Target 
		if (bAttackCounter) {
			BattlePlayManager.Instance.AttackCard = m_TargetCard;
			BattlePlayManager.Instance.TargetCard = m_AttackCard;
		}
		else {
			BattlePlayManager.Instance.AttackCard = m_AttackCard;
			BattlePlayManager.Instance.TargetCard = m_TargetCard;
		}

		BattlePlayManager.Instance.CounterAttack = true;
		// The previous ball owner is recorded here, before SetBallOwner below hands the ball to
		// the acting attacker.
		BattlePlayManager.Instance.PrevBallOwnUser = BattlePlayManager.Instance.BallOwnCard.m_Owner;

		// 카운터시 스킬 
		if (BattleSkillManager.Instance.IsHavePassiveSkill(BattlePlayManager.Instance.AttackCard.m_CardInfo, eSKCONDITION.SK_Con_CounterAttack))	{ 
			BattleSkillManager.Instance.CreateTimingPassiveSkill(BattlePlayManager.Instance.AttackCard.m_CardInfo, eSKCONDITION.SK_Con_CounterAttack);
		}

		// 액티브 스킬 
		if (BattleSkillManager.Instance.IsHaveActiveEffectCountSkill(BattlePlayManager.Instance.AttackCard.m_CardInfo, eSKCONDITION.SK_Con_CounterAttack))	{
			BattleSkillManager.Instance.ProcActiveSkillEffectCount(BattlePlayManager.Instance.AttackCard.m_CardInfo, eSKCONDITION.SK_Con_CounterAttack);
		}


		// 크리티컬
		BattlePlayManager.Instance.TargetCard.m_CardInfo.AttackedCriticalList.Clear();	
		BattlePlayManager.Instance.AttackCard.m_CardInfo.AttackedCriticalList.Clear();
		BattlePlayManager.Instance.TargetCard.SetCritical(BattlePlayManager.Instance.AttackCard, true);		
		BattlePlayManager.Instance.AttackCard.SetCritical(BattlePlayManager.Instance.TargetCard, true);	

		// HackNSlash 무조건 데미지 1깍는걸로 셋팅으로 변경 - 속성을 더하고 빼는 연산이 있기때문에 데미지를 1로 셋팅해주면 안됨 
		BattlePlayManager.Instance.TargetCard.SetStealDamage(BattlePlayManager.Instance.AttackCard, BattlePlayManager.Instance.TargetCard, 1);		
			
		BattlePlayManager.Instance.AttackCard.SetAttackDamage(BattlePlayManager.Instance.TargetCard, BattlePlayManager.Instance.AttackCard, 1);				

		// A card's Damage is treated as damage it takes. If the attacker would drop to zero or
		// below (HP 5, Damage 7 gives -2), it is held at a minimum HP and the SWF panel's Great
		// flag is raised.
		if (BattlePlayManager.Instance.AttackCard.m_CardInfo.HP - BattlePlayManager.Instance.AttackCard.Damage <= 0){
			BattlePlayManager.Instance.AttackCard.SetMinimumHPFromGreat();
			SWFPanelManager.Instance.m_bGreat = true;  
		}

		// Each InflictDamage is zeroed and then added to, so it ends equal to the other card's
		// Damage for this exchange.
		BattlePlayManager.Instance.AttackCard.m_CardInfo.InflictDamage = 0;
		BattlePlayManager.Instance.AttackCard.m_CardInfo.InflictDamage += BattlePlayManager.Instance.TargetCard.Damage;

		BattlePlayManager.Instance.TargetCard.m_CardInfo.InflictDamage = 0;
		BattlePlayManager.Instance.TargetCard.m_CardInfo.InflictDamage += BattlePlayManager.Instance.AttackCard.Damage;

		// The success-attack passive fires only when roles were not swapped.
		if (!bAttackCounter)	{		
			BattleSkillManager.Instance.CreateTimingPassiveSkill(BattlePlayManager.Instance.AttackCard.m_CardInfo, eSKCONDITION.SK_Con_SuccessAttack);
		}
		//================================================================================	
		BackBarPanelManager.Instance.MoveBGBySpecialAttackDefense(EndMoveCommandBGCounterAttack);
		BattlePlayManager.Instance.SetBallOwner(BattlePlayManager.Instance.AttackCard);
		// The ball-owner animation is switched off for the cutscene.
		BattlePlayManager.Instance.AttackCard.EnableBallOwnAnim(false);

		// 게이지 최대로 셋팅
		if (!bAttackCounter && BattlePlayManager.Instance.AttackCard.m_Owner.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_MF) {
			BattlePlayManager.Instance.AttackCard.m_CardInfo.ATB = 3000;
			BattlePlayManager.Instance.AttackCard.UpdateATB();
			BattlePlayManager.Instance.AttackCard.m_CardInfo.Priority += 1;
			CardPanelManager.Instance.SetActionOrderList();
		}
	}

	/// <summary>
	/// Unlike the counter paths, this checks no flag. The target is the passed card, not
	/// m_TargetCard, and that field is left unchanged.
	/// </summary>
	public void ShowSpecialAttackDefense(BattleCard HPLowTargetCard)
	{	
		CardPanelManager.Instance.SetStopAllCardATB();
		BattlePlayManager.Instance.SetRoundTick(false);

		// 실제 Attack, Target  
		BattlePlayManager.Instance.AttackCard = m_AttackCard;
		BattlePlayManager.Instance.TargetCard = HPLowTargetCard;
		BattlePlayManager.Instance.PrevBallOwnUser = BattlePlayManager.Instance.BallOwnCard.m_Owner;

		BackBarPanelManager.Instance.MoveBGBySpecialAttackDefense(EndMoveCommandBGAttackDefense);
	}

	// 방해에 의한 돌발 상황 
	// 터치 시점과 카드 뽑는 시점 때문에 세이브 해놓은 정보를 직접 쓰지 않음 
	public void ShowSpeicalCounterByAttackSteal()
	{
		// Returns unless BattlePlayManager.CounterByAttackSteal is set.
		if (BattlePlayManager.Instance.CounterByAttackSteal == false)	{ return ; }

		// 공격 카드 셋팅 
		CardPanelManager.Instance.SetStopAllCardATB();
		BattlePlayManager.Instance.SetRoundTick(false);


		// 실제 Attack, Target : 이제 공수 교대까지 해줌 
		BattleCard firstTarget = null;
		// The loop does not break, so the last non-keeper card that survives in list order is
		// chosen; exactly zero remaining HP still counts as surviving. Example: with [A ok, GK, B
		// ok], B is picked.
		for (int i = 0; i < CardPanelManager.Instance.m_TargetObjectList.Count; ++i) {
			BattleCard oneCard = CardPanelManager.Instance.m_TargetObjectList[i].GetComponent<BattleCard>();
			if (oneCard.IsGK() == false && (oneCard.m_CardInfo.HP - oneCard.Damage >= 0)) {
				m_TargetCard = oneCard;
				firstTarget = oneCard;
			}
		}
		// 골키퍼만 남은경우 - Ex) 1군 3명
		if (firstTarget == null) {
			for (int i = 0; i < CardPanelManager.Instance.m_TargetObjectList.Count; ++i) {
				BattleCard oneCard = CardPanelManager.Instance.m_TargetObjectList[i].GetComponent<BattleCard>();
				if (oneCard.m_CardInfo.HP - oneCard.Damage >= 0) {
					m_TargetCard = oneCard;
				}
			}
		}

		// The chosen card becomes the attacker against m_AttackCard, swapping offence and defence.
		BattlePlayManager.Instance.AttackCard = m_TargetCard;
		BattlePlayManager.Instance.TargetCard = m_AttackCard;

		BattlePlayManager.Instance.PrevBallOwnUser = BattlePlayManager.Instance.BallOwnCard.m_Owner;

		// 카운터 연출 
		BackBarPanelManager.Instance.MoveBGBySpecialAttackDefense(EndMoveCommandBGCounterAttack);
		BattlePlayManager.Instance.SetBallOwner(BattlePlayManager.Instance.AttackCard);
		BattlePlayManager.Instance.AttackCard.EnableBallOwnAnim(false);
	}

	/// <summary>
	/// Tween callback for the counter paths. It plays the counter clip with EndAttackMovieClip as
	/// its end, restores card depth and hides the command texture.
	/// </summary>
	private void EndMoveCommandBGCounterAttack(UITweener tween) 
	{
		SWFPanelManager.Instance.PlayCounterAttack(BattlePlayManager.Instance.AttackCard, BattlePlayManager.Instance.TargetCard, EndAttackMovieClip);
		BackBarPanelManager.Instance.HideCommandCardTexture();
		CardPanelManager.Instance.SetOriginDepthZ();
		
		BattlePlayManager.Instance.BallOwnCard.EnableBallOwnAnim(false);
	}

	/// <summary>
	/// Same as the counter callback but plays the attack-defense clip; both end in
	/// EndAttackMovieClip.
	/// </summary>
	private void EndMoveCommandBGAttackDefense(UITweener tween) 
	{
		SWFPanelManager.Instance.PlayAttackDefense(BattlePlayManager.Instance.AttackCard, BattlePlayManager.Instance.TargetCard, EndAttackMovieClip);
		BackBarPanelManager.Instance.HideCommandCardTexture();
		CardPanelManager.Instance.SetOriginDepthZ();
		
		BattlePlayManager.Instance.BallOwnCard.EnableBallOwnAnim(false);
	}
	//--------------------------------------------------------------------------

	// Rush, CounterAttack, CounterSkill
	private void EndAttackMovieClip() 
	{
		BackBarPanelManager.Instance.InitPosCommandBG();

		CardPanelManager.Instance.UpdateTargetBySpecialAttack(BattlePlayManager.Instance.TargetCard.gameObject, BattlePlayManager.Instance.AttackCard.gameObject);

		if (BattlePlayManager.Instance.CounterByAttackSteal)	{	
			CardPanelManager.Instance.m_BattleActionCard.BackToOrigin();
		}

		if (BattlePlayManager.Instance.CounterAttack)	{	SWFPanelManager.Instance.StopCounterAttack();	}
		if (BattlePlayManager.Instance.CounterByAttackSteal)	{	SWFPanelManager.Instance.StopCounterAttack();	}
		if (BattlePlayManager.Instance.AttackSuccess || BattlePlayManager.Instance.DefenseSuccess){
			SWFPanelManager.Instance.StopAttackDefense();
		}
		//-------------------------------------------------------------------------------
		// 마무리 
		if (BattlePlayManager.Instance.IsGoal(BattlePlayManager.Instance.TargetCard)) {	// 상대방 Goal
			// 라인 승리
			if (BattlePlayManager.Instance.AttackSuccess || BattlePlayManager.Instance.DefenseSuccess) {	
				BattlePlayManager.Instance.SetLineWinner(BattlePlayManager.Instance.AttackCard.m_Owner, BattlePlayManager.Instance.GetEnemyUser(BattlePlayManager.Instance.AttackCard.m_Owner));
				BattlePlayManager.Instance.SetGoalInUserGoalKeepUser(BattlePlayManager.Instance.AttackCard.m_CardInfo);
				int Glamour = 0;
				byte GoalPoint = 0;
				int FalseGoalGoalPoint = 0;
				// Glamour, GoalPoint and FalseGoalGoalPoint start at zero and take whatever
				// SetGoalReward writes before they go to the goal SWF state.
				BattlePlayManager.Instance.SetGoalReward(BattlePlayManager.Instance.AttackCard.m_Owner, ref Glamour, ref GoalPoint, ref FalseGoalGoalPoint); 

				SWFPanelManager.Instance.ChangeSWFState(eBATTLESWFSTATE.SWF_GOAL);
				SWFPanelManager.Instance.GetComponent<BattleSWFState_Goal>().SetGoal(Glamour, GoalPoint, FalseGoalGoalPoint);
				BattleSceneManager.Instance.ChangeBattleState(eSTATE_BATTLESCENE.STATE_GOAL);	// Goal	
			}
			// 골
			else {	
				BattlePlayManager.Instance.SetLineWinner(BattlePlayManager.Instance.AttackCard.m_Owner, BattlePlayManager.Instance.TargetCard.m_Owner);
				BattlePlayManager.Instance.SetGoalInUserGoalKeepUser(BattlePlayManager.Instance.AttackCard.m_CardInfo);
				// StateUnit Shoot에서 처리 
				BattleSceneManager.Instance.ChangeBattleState(eSTATE_BATTLESCENE.STATE_SHOOT);
			}
		}
		// 라인 이동 
		else if (BattlePlayManager.Instance.IsLineMove(BattlePlayManager.Instance.TargetCard))	{	
			// 카운터로 끝났을 경우- targetcard가 한 칸 더 가면 안됨.
			// CardPanelManager.Instance.SetMoveLine();에서 ++ 추가 한 만큼 -- 해줌.
			if (BattlePlayManager.Instance.CounterAttack && (BattlePlayManager.Instance.TargetCard.m_CardInfo.eSkillEffPos != BattlePlayManager.Instance.AttackCard.m_CardInfo.eSkillEffPos)) {
				BattlePlayManager.Instance.TargetCard.BackToOriginLinePush();
			}

			// The steal-for-line-move flag is cleared before the scene enters its line-move state.
			BattlePlayManager.Instance.CounterByStealForLineMove = false;

			BattlePlayManager.Instance.SetLineWinner(BattlePlayManager.Instance.AttackCard.m_Owner, BattlePlayManager.Instance.TargetCard.m_Owner);
			CardPanelManager.Instance.SetLinePushCard(BattlePlayManager.Instance.AttackCard);

			BattleSceneManager.Instance.ChangeBattleState(eSTATE_BATTLESCENE.STATE_LINEMOVE);
		}
		else {	

			// The pass source is CardPanelManager's action card, not BattlePlayManager.AttackCard.
			// A pass happens only if that card carries a BattleLinePushComponent and the exchange
			// was not a counter.
			BattleCard attackCard = CardPanelManager.Instance.m_BattleActionCard;		
			// 패스 호출 
			if (attackCard.gameObject.GetComponent<BattleLinePushComponent>() != null && !BattlePlayManager.Instance.CounterAttack) {
				BattleCard receiveCard = CardPanelManager.Instance.GetBallPassLinePushCardAfterActionCard(attackCard);
				// Stored so EndActionLinePushCardPass can give the ball to this card once the ball
				// move finishes.
				BattlePlayManager.Instance.PassReceiveCard = receiveCard;
				CardPanelManager.Instance.SetBallMove(attackCard, receiveCard, attackCard.EndBallMoveCardToCardByPass, EndActionLinePushCardPass);
			}
			// 승리라면 원점으로 돌아감.
			else {
				CardPanelManager.Instance.m_BattleActionCard.BackToOrigin();
				CardPanelManager.Instance.TargetListBackToOrigin();
				CardPanelManager.Instance.MoveOutCardsBackToOrigin();

				BattleSceneManager.Instance.NormalZoomOut(BattleSceneManager.Instance.ReStartATB);
			}
		}
	}

	//  공격한 시점에서 선수가 하나씩 뒤로 켜짐 : 패스 받은게 원점으로 돌아감.
	private void EndActionLinePushCardPass() 
	{
		CardPanelManager.Instance.m_BattleActionCard.BackToOrigin();
		CardPanelManager.Instance.TargetListBackToOrigin();
		CardPanelManager.Instance.MoveOutCardsBackToOrigin();

		BattlePlayManager.Instance.SetBallOwner(BattlePlayManager.Instance.PassReceiveCard);
		BattlePlayManager.Instance.PassReceiveCard = null;

		BattleSceneManager.Instance.NormalZoomOut(BattleSceneManager.Instance.ReStartATB);
	}

	// Great 
	private void EndGreat() 
	{
		SWFPanelManager.Instance.StopBattleCompeteGreat();
	}

	/// <summary>
	/// Maps an element to its attack-wave effect name; any other element yields an empty string.
	/// </summary>
	private string GetAttackEffectName(eChElement element)
	{
		switch (element) {
		case eChElement.fire:			return  "EF_atk_wave_red";	
		case eChElement.electric:		return  "EF_atk_wave_blue";	
		case eChElement.wind:			return  "EF_atk_wave_green";
		case eChElement.light:			return  "EF_atk_wave_yellow";
		case eChElement.darkness:	return	"EF_atk_wave_violet";	
		default:									return string.Empty;
		}
	}

	#region Effect 
	// 몰입 효과 
	public void EnableZoomEffect(bool bEnable)
	{
		m_ZoomEffect.gameObject.SetActive(bEnable);
	}

	/// <summary>
	/// Finish callback hooked in Initialize that hides the back effect after one play; the front
	/// callback below does the same.
	/// </summary>
	private void BackSprAnimEndAction()
	{
		m_ParentFightBackEffect.gameObject.SetActive(false);
	}

	private void FrontSprAnimEndAction()
	{
		m_ParentFightFrontEffect.gameObject.SetActive(false);
	}

	/// <summary>
	/// Reactivates both containers hidden by their finish callbacks and resets their sprite
	/// animations.
	/// </summary>
	public void ShowFightEffect()
	{
		m_ParentFightBackEffect.gameObject.SetActive(true);
		m_ParentFightBackEffect.Find("SprAnimEffect").GetComponent<UISpriteAnimationInstant>().Reset();

		m_ParentFightFrontEffect.gameObject.SetActive(true);
		m_ParentFightFrontEffect.Find("SprAnimEffect").GetComponent<UISpriteAnimationInstant>().Reset();
	}

	//--------------------------------------------------------------------------------
	// Shoot Effect

	// 준비 
	public void ShowPrepareShootBall(BattleCard ShootCard) 
	{
		m_ParentBallShootBall.gameObject.SetActive(true);
		// Alpha goes back to 1 because HideShootBall(true) fades the ball out without deactivating
		// it.
		m_ParentBallShootBall.Find("SprBall").GetComponent<UISprite>().alpha = 1f;
	
		// Index 0 for the local user's shots and 1 for the rival's, selecting the offset row of
		// ar_ShootStartPos.
		int index = (ShootCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer) ? 0 : 1;	
		m_ParentBallShoot.transform.localPosition = Vector3.up * ShootCard.transform.localPosition.y + Vector3.right * ar_ShootStartPos[index, 0] + Vector3.up * ar_ShootStartPos[index, 1];
	}

	// 공 날라감.
	public void SetShootBallMove(BattleCard ShootCard, Vector3 ShootBeforePos, UITweener.OnFinished EndBallMove)
	{
		m_ParentBallShootBall.gameObject.SetActive(true);
		m_ParentBallShootBall.Find("SprBall").GetComponent<UISprite>().alpha = 1f;
		
		// shoot start position
		int index = (ShootCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer) ? 0 : 1;	
		// The start point is built from ShootBeforePos rather than the card's current position,
		// using the same offsets as ShowPrepareShootBall.
		m_ParentBallShoot.transform.localPosition = Vector3.up * ShootBeforePos.y + Vector3.right * ar_ShootStartPos[index, 0] + Vector3.up * ar_ShootStartPos[index, 1];
		
		// shoot position 
		User enemyUser = BattlePlayManager.Instance.GetEnemyUser(ShootCard.m_Owner);
		float ShootTargetPosY = CardPanelManager.Instance.GetTargetPosY(enemyUser);
		
		// position 
		Vector3 ShootPos = new Vector3(0, ShootTargetPosY, m_ParentBallShoot.transform.localPosition.z);
		TweenPosition tweenPos = m_ParentBallShoot.GetComponent<TweenPosition>();
		tweenPos.from = m_ParentBallShoot.transform.localPosition;
		tweenPos.to = ShootPos;
		tweenPos.Play(true);
		tweenPos.Reset();
		// EndBallMove is invoked when the flight tween ends.
		tweenPos.onFinished = EndBallMove;

		// scale 
		float fStartScale = (ShootCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer) ? ar_BallScale[0] : ar_BallScale[1];
		float fTargetScale = (ShootCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer) ? ar_BallScale[1] : ar_BallScale[0];
		TweenScale tweenScale = m_ParentBallShootBall.GetComponent<TweenScale>();
		tweenScale.from = new Vector3(fStartScale, fStartScale, 1f);
		tweenScale.to = new Vector3(fTargetScale, fTargetScale, 1f);
		tweenScale.Play(true);
		tweenScale.Reset();

		// The success and fail effects appear 20 units above the landing point. This stays zero
		// from Initialize until the first shot.
		m_ShootEffectPos = ShootPos + Vector3.up * 20f;

		// 슛 이펙트 
		m_BallShootEffect.PlayBallShootEffect(ShootCard.m_Owner);
	}

	// 성공 
	public void ShowShootSuccess(System.Action EndSprAnim)
	{
		m_ParentShootSuccess.gameObject.SetActive(true);
		m_ParentShootFail.gameObject.SetActive(false);
		m_ParentShootSuccess.transform.localPosition = m_ShootEffectPos;
		m_ParentShootSuccessEffect.transform.localPosition = m_ShootEffectPos;

		// 골키퍼 경직 효과 
		User enemyUser = BattlePlayManager.Instance.GetEnemyUser(BattlePlayManager.Instance.BallOwnCard.m_Owner);
		BattleCard GKCard = CardPanelManager.Instance.GetGKBattleCard(enemyUser);

		// A guarding keeper enlarges the effect to 3 instead of 2, matching
		// c_fKeeperGuardShootScale and c_fNormalShootScale. The guard is then cleared, so the next
		// shot is back at 2 unless the guard is raised again.
		if (GKCard != null && GKCard.GoalKeeperGuard == true) {	
			m_ParentShootSuccess.localScale = new Vector3(3f, 3f, 1f);
			GKCard.InitGoalKeeperGuard();

		}
		else	{	
			m_ParentShootSuccess.localScale = new Vector3(2f, 2f, 1f);
		}

		m_ParentShootSuccess.Find("SprAnimEffect").GetComponent<UISpriteAnimationInstant>().Reset();
		// The finish callback is replaced on each call, so only the latest caller's EndSprAnim
		// runs.
		m_ParentShootSuccess.Find("SprAnimEffect").GetComponent<UISpriteAnimationInstant>().OnFinished = EndSprAnim;		
	}

	// 실패 
	public void ShowShootFail(System.Action EndSprAnim)
	{
		// Mirrors ShowShootSuccess for a miss, with the same keeper-guard scaling and guard reset.
		m_ParentShootFail.gameObject.SetActive(true);
		m_ParentShootSuccess.gameObject.SetActive(false);
		m_ParentShootFail.transform.localPosition = m_ShootEffectPos;

		// 골키퍼 경직 효과 
		User enemyUser = BattlePlayManager.Instance.GetEnemyUser(BattlePlayManager.Instance.BallOwnCard.m_Owner);
		BattleCard GKCard = CardPanelManager.Instance.GetGKBattleCard(enemyUser);
		if (GKCard != null && GKCard.GoalKeeperGuard == true) {	
			m_ParentShootFail.localScale = new Vector3(3f, 3f, 1f);
			GKCard.InitGoalKeeperGuard();
		}
		else	{	
			m_ParentShootFail.localScale = new Vector3(2f, 2f, 1f);
		}

		m_ParentShootFail.Find("SprAnimEffect").GetComponent<UISpriteAnimationInstant>().Reset();
		m_ParentShootFail.Find("SprAnimEffect").GetComponent<UISpriteAnimationInstant>().OnFinished = EndSprAnim;
	}

	// 성공했을 때 효과 
	public void ShowSootSuccessEffect() 
	{
		// Plays the scale tween, and EndShootSuccessEffect deactivates the object when it ends.
		m_ParentShootSuccessEffect.gameObject.SetActive(true);
		TweenScale tweenScale = m_ParentShootSuccessEffect.GetComponent<TweenScale>();
		tweenScale.Play(true);
		tweenScale.Reset();
		tweenScale.onFinished = EndShootSuccessEffect;
	}

	private void EndShootSuccessEffect(UITweener tween)
	{
		// Deactivates whichever object the finished tween belongs to.
		tween.gameObject.SetActive(false); 
	}

	// 초기화 
	public void HideShootBall(bool bGoal) 
	{
		// On a goal the ball fades out but stays active, and the next shot restores its alpha. On
		// a miss it is hidden immediately.
		if (bGoal) {	
			TweenAlpha tweenAlpha = m_ParentBallShootBall.GetComponent<TweenAlpha>();
			tweenAlpha.Play(true);
			tweenAlpha.Reset();
		}
		else	{	
			m_ParentBallShootBall.gameObject.SetActive(false);
		}
	}

	#endregion

	public void HideMinimap()
	{
		m_ParentMinimap.gameObject.SetActive(false);
	}

	// 슬라이드 후 포지션 && 박스 아웃 
	public void ShowMiniMap(bool bShow, eBATTLEPLAY_POSITION eUserCurPosition, eBATTLEPLAY_POSITION eUserPrevPosition) 
	{
		// Both positions are stored even when hiding, but only the show path later reads them.
		m_UserMovePosition = eUserCurPosition;
		m_UserPrevPosition = eUserPrevPosition;

		if (bShow) {
			// Showing slides the minimap in and hides both frames until EndShowMove moves one into
			// place.
			m_ParentMinimap.gameObject.SetActive(true);
			m_ParentMinimap.GetComponent<TweenPosition>().Play(true);
			m_ParentMinimap.GetComponent<TweenPosition>().onFinished = EndShowMove;

			Transform clipMap = m_ParentMinimap.Find("ClipMap");
			clipMap.Find("FrameUser").gameObject.SetActive(false);
			clipMap.Find("FrameRival").gameObject.SetActive(false);
		}
		else {
			// Hiding plays the slide in reverse and deactivates the minimap when it ends.
			m_ParentMinimap.GetComponent<TweenPosition>().Play(false);
			m_ParentMinimap.GetComponent<TweenPosition>().onFinished = EndUnShowMove;
		}
	}

	private void EndShowMove(UITweener tween) 
	{
		MinimapPositionMove();
	}

	private void EndUnShowMove(UITweener tween)
	{
			m_ParentMinimap.gameObject.SetActive(false);
	}

	/// <summary>
	/// Scrolls the clip range to the new row's y, keeping x, z and w. It then shows FrameUser if
	/// the local user is LineWinner, else FrameRival, and slides that frame between rows over 0.5
	/// s. Example: if prev casts to 1 and next to 0, the frame goes from (485, -150) to (485, -70).
	/// </summary>
	private void MinimapPositionMove()
	{
		Transform clipMap = m_ParentMinimap.Find("ClipMap");
		int prevPosition = (int)m_UserPrevPosition;
		int nextPosition = (int)m_UserMovePosition;

		// 전체 화면 이동 
		Vector4 v4Range = clipMap.GetComponent<UIPanel>().clipRange;
		Vector4 v4Move = new Vector4(v4Range.x, ar_MinimapPosY[nextPosition], v4Range.z, v4Range.w);
		clipMap.GetComponent<CPanelClippingMove>().enabled = true;
		clipMap.GetComponent<CPanelClippingMove>().SetPosition(v4Move);
		
		// 경계 위치 & 튀어 나옴 
		clipMap.Find("FrameUser").gameObject.SetActive(false);
		clipMap.Find("FrameRival").gameObject.SetActive(false);
		Transform frame = ( Singleton<BattleInfo>.Instance.UserPlayer == BattlePlayManager.Instance.LineWinner ) ? clipMap.Find("FrameUser") : clipMap.Find("FrameRival");
		frame.gameObject.SetActive(true);

		Vector3 destPos = new Vector3(m_fMinimapPosX, ar_MinimapPosY[nextPosition], 0f);
	
		TweenPosition tween = TweenPosition.Begin(frame.gameObject, 0.5f, destPos);
		// From is set after Begin so the slide starts at the previous row, not wherever the frame
		// currently sits.
		tween.from = new Vector3(m_fMinimapPosX, ar_MinimapPosY[prevPosition], 0f);
	}

	/// <summary>
	/// Only activates the panel; Initialize hides it again with the other children.
	/// </summary>
	public void ShowTimeOver()
	{
		m_ParentTimeOver.gameObject.SetActive(true);
	}
}
