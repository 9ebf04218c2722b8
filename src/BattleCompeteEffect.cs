/*
 * Plays the clash between an attacking and a target battle card: the user's card on the left, the
 * rival's on the right, a battle ball flying to the centre, a flash, both HP values counting down,
 * and the attacker's card sliding off screen. PlayStart resets the object, fills both sides and
 * sets up the ball tweens. From there, tween and coroutine callbacks run in a chain:
 * BattleBallAlpha, EndBattleBallHit2, EndMoveBattleBall1, OutFrameCoroutine and finally
 * EndBattleCompeteEffect. Every step reads the card, HP and ball-owner fields stored by PlayStart,
 * so PlayStart has to come first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BattleCompeteEffect : MonoBehaviour
{
	public Transform ParentLeft;
	public UITexture TexLeftCard;
	public UITexture TexLeftCardFlash;

	public Transform ParentRight;
	public UITexture TexRightCard;
	public UITexture TexRightCardFlash;
	public UITexture TexGrayCard;

	public UILabel LabelLeftHP;
	public UILabel LabelRightHP;

	public GameObject FlashEffectObject;
	public CSwitchOnOff2 FlashSwitchOnOff2;

	public Transform ParentBattleBall;
	public Transform BattleBall;
	public UISprite SprBattleBall;
	public UISprite SprBattleBallHit1;
	public UISprite SprBattleBallHit2;

	public Transform ParentBackEffect;

	/// <summary>
	/// Vertical offset of each HP label below its card parent, applied on every FixedUpdate.
	/// </summary>
	const float c_fHPPosY = -65f;
	/// <summary>
	/// Ball X distances: it enters from 645 to 545 on one side, later stops 540 out on the target's
	/// side, and finally moves 1200 further.
	/// </summary>
	const float c_fBallStartPosX = 545f;
	const float c_fBallEndPosX = 540f;
	const float c_fOutPosX = 1200f;

	BattleCard m_AttackBattleCard;
	BattleCard m_TargetBattleCard;

	/// <summary>
	/// The previous ball owner picks the side the ball enters from. The end card is always the
	/// attacking card, and it picks where the ball stops and which card slides out.
	/// </summary>
	User m_StartBallOwnUser;
	BattleCard m_EndBallOwnCard;

	eATTACKSTATUS m_eAttackStatus;

	bool m_bCounterAttack;
	int m_LeftHP;
	int m_RightHP;

	int m_LeftDamage;
	int m_RightDamage;

	System.Action m_ActionEndBattleCompeteEffect;

	/// <summary>
	/// Restores the hidden, stopped state. It runs at the start of PlayStart and again after the
	/// end callback, so the object is ready for the next play. The card textures get their
	/// positions and alpha reset here because the Begin tweens of a play move and fade them.
	/// </summary>
	public void Initialize()
	{
		ParentLeft.gameObject.SetActive(false);
		ParentRight.gameObject.SetActive(false);
		ParentBattleBall.gameObject.SetActive(false);
		BattleBall.GetComponent<TweenAlpha>().enabled = false;

		ParentLeft.GetComponent<CListTween>().ClearTweenAction();
		BattleBall.GetComponent<CListTween>().ClearTweenAction();

		SprBattleBallHit1.gameObject.SetActive(false);
		SprBattleBallHit2.gameObject.SetActive(false);
		SprBattleBallHit2.alpha = 0;

		ParentBackEffect.gameObject.SetActive(false);

		FlashSwitchOnOff2.GetComponent<UISprite>().enabled = false;
		FlashSwitchOnOff2.enabled = false;
		TexLeftCardFlash.gameObject.SetActive(false);
		TexRightCardFlash.gameObject.SetActive(false);

		ClearCardTweener();
		TexLeftCard.transform.localPosition = Vector3.zero;
		TexRightCard.transform.localPosition = Vector3.zero;
		TexLeftCard.alpha = 1;
		TexRightCard.alpha = 1;
    }
    
	/// <summary>
	/// Initialize runs first, so the actions added below go onto cleared lists.
	/// </summary>
	public void PlayStart(BattleCard AttackBattleCard, BattleCard TargetBattleCard, bool Counter,
							Action EndBattleCompeteEffect, eATTACKSTATUS eAttackStatus)
	{
		Initialize();

		ParentLeft.gameObject.SetActive(true);
		ParentRight.gameObject.SetActive(true);
		ParentBattleBall.gameObject.SetActive(true);

		ParentLeft.GetComponent<CListTween>().AddAction(0, BattleBallAlpha);
        ParentLeft.GetComponent<CListTween>().EndListTween = EndMoveCardListTween;

		BattleBall.GetComponent<CListTween>().AddAction(0, StartBattleBallMove);		

		m_AttackBattleCard = AttackBattleCard;
		m_TargetBattleCard = TargetBattleCard;
		m_bCounterAttack = Counter;
		m_eAttackStatus = eAttackStatus;

		m_ActionEndBattleCompeteEffect = EndBattleCompeteEffect;

		// Has to run before SetStartBattleBallListTween, which reads the m_StartBallOwnUser set
		// here.
		SetAllBattleCard();
		SetStartBattleBallListTween();

		CSoundManager.Instance.PlayMatchBattle((int)eMATCH_BATTLE_SOUND_TYPE.BdeBall);
	}

	/// <summary>
	/// The user's card always goes on the left. Comparing the attacker's owner with the user player
	/// decides whether the attacker or the target fills that side.
	/// </summary>
	void SetAllBattleCard()
	{
		if (m_AttackBattleCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer)
		{
			SetLeftUserCardInfo(m_AttackBattleCard);
			SetRightRivalCardInfo(m_TargetBattleCard);	
		}
		else
		{
			SetLeftUserCardInfo(m_TargetBattleCard);
			SetRightRivalCardInfo(m_AttackBattleCard);
		}

		m_StartBallOwnUser = BattlePlayManager.Instance.PrevBallOwnUser;
		m_EndBallOwnCard = m_AttackBattleCard;
	}

	void SetLeftUserCardInfo(BattleCard UserBattleCard)
	{
		// HP is rounded up for display, so 12.2 shows as 13. Damage is kept for the countdown in
		// EndBattleBallHit2.
		m_LeftHP = (int)Mathf.Ceil(UserBattleCard.m_CardInfo.HP);
		m_LeftDamage = UserBattleCard.Damage;

		LabelLeftHP.text = m_LeftHP.ToString();

		string CardCO = Singleton<ResourceManager>.Instance.GetCardImageCOName(UserBattleCard.m_CardInfo.data.CharInfo);

		// The same image is loaded twice: plain for the card and with the WHITE shader for the
		// flash overlay.
		SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(TexLeftCard.gameObject, CardCO, typeof(UITexture), eASSETSHADER.NONE);
		SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(TexLeftCardFlash.gameObject, CardCO, typeof(UITexture), eASSETSHADER.WHITE);

		// Leftover label tweens are stopped so the label sits where FixedUpdate places it.
		LabelLeftHP.GetComponent<TweenScale>().enabled = false;	
		LabelLeftHP.GetComponent<TweenPosition>().enabled = false;
		LabelLeftHP.GetComponent<TweenAlpha>().enabled = false;	

		LabelLeftHP.gameObject.SetActive(true);
	}

	void SetRightRivalCardInfo(BattleCard RivalBattleCard)
	{
		m_RightHP = (int)Mathf.Ceil(RivalBattleCard.m_CardInfo.HP);
		m_RightDamage = RivalBattleCard.Damage;
		LabelRightHP.text = m_RightHP.ToString();

		string CardCO = Singleton<ResourceManager>.Instance.GetCardImageCOName(RivalBattleCard.m_CardInfo.data.CharInfo);

		SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(TexRightCard.gameObject, CardCO, typeof(UITexture), eASSETSHADER.NONE);
		SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(TexRightCardFlash.gameObject, CardCO, typeof(UITexture), eASSETSHADER.WHITE);

		LabelRightHP.GetComponent<TweenScale>().enabled = false;
		LabelRightHP.GetComponent<TweenPosition>().enabled = false;
		LabelRightHP.GetComponent<TweenAlpha>().enabled = false;
		
		LabelRightHP.gameObject.SetActive(true);
    }

    void FixedUpdate()
	{
		// The labels follow their card parents. A left parent at (100,0,0) puts its label at
		// (100,-65,-1.6). The right label uses a depth of -1.5 instead.
		LabelLeftHP.transform.localPosition = ParentLeft.localPosition + Vector3.up * c_fHPPosY + Vector3.forward * -1.6f;
		LabelRightHP.transform.localPosition = ParentRight.localPosition + Vector3.up * c_fHPPosY + Vector3.forward * -1.5f;
	}

	/// <summary>
	/// Runs as action 0 of the left card's list tween. The ball fades from 1 to 0 over 0.12 s after
	/// a 0.096 s delay and the hit sprites appear. The end of Hit2's list is hooked to
	/// EndBattleBallHit2, the back effect plays forward and the flash is scheduled.
	/// </summary>
	void BattleBallAlpha()
	{
		TweenAlpha Ta = BattleBall.GetComponent<TweenAlpha>();
		Ta.delay = 0.096f;
		Ta.from = 1f;
		Ta.to = 0f;
		Ta.duration = 0.12f;
		Ta.Reset();
		Ta.enabled = true;

		SprBattleBallHit1.gameObject.SetActive(true);
		SprBattleBallHit2.gameObject.SetActive(true);	
		SprBattleBallHit2.GetComponent<CListTween>().EndListTween = EndBattleBallHit2;

		ParentBackEffect.GetComponent<TweenAlpha>().Reset();
		ParentBackEffect.GetComponent<TweenAlpha>().Play(true);

		StartCoroutine(FlashEffectCoroutine());

		CSoundManager.Instance.PlayMatchBattle((int)eMATCH_BATTLE_SOUND_TYPE.Collide);
	}

	/// <summary>
	/// Runs as action 0 of the ball's list tween. It shows the back effect and clears the ball's
	/// actions so this fires once per play.
	/// </summary>
	void StartBattleBallMove()
	{
		ParentBackEffect.gameObject.SetActive(true);

		BattleBall.GetComponent<CListTween>().ClearTweenAction();
    }

    /// <summary>
    /// 0.125 s after the hit, both white flash copies fade in. EndFadeIn then fades each one back
    /// out.
    /// </summary>
    IEnumerator FlashEffectCoroutine()
	{
		yield return new WaitForSeconds(0.125f);

		FlashSwitchOnOff2.GetComponent<UISprite>().enabled = true;
		FlashSwitchOnOff2.enabled = true;

		TexLeftCardFlash.gameObject.SetActive(true);
		TexRightCardFlash.gameObject.SetActive(true);

		TexLeftCardFlash.GetComponent<CFadeInOut>().PlayFadeIn();
		TexLeftCardFlash.GetComponent<CFadeInOut>().FadeIn.onFinished = EndFadeIn;
		TexRightCardFlash.GetComponent<CFadeInOut>().PlayFadeIn();
		TexRightCardFlash.GetComponent<CFadeInOut>().FadeIn.onFinished = EndFadeIn;

		CSoundManager.Instance.PlayMatchBattle((int)eMATCH_BATTLE_SOUND_TYPE.Flash);
	}

	/// <summary>
	/// Looks up the fader on the object of the finished tween, so one handler serves both the left
	/// and right flash.
	/// </summary>
	void EndFadeIn(UITweener tween)
	{
		tween.transform.GetComponent<CFadeInOut>().PlayFadeOut();
	}

	/// <summary>
	/// The ball enters from the previous owner's side. For the user it moves from (-645,0,0) to
	/// (-545,0,0) in 0.15 s, and the second tween, delayed 0.15 s, takes it to the centre in 0.3 s.
	/// For the rival the X values are positive.
	/// </summary>
	void SetStartBattleBallListTween()
	{
		Vector3 vecLeftStandard = (m_StartBallOwnUser == Singleton<BattleInfo>.Instance.UserPlayer) ? Vector3.left : Vector3.right;

		TweenPosition Tp1 = (TweenPosition)BattleBall.GetComponent<CListTween>().TweenList[0];
		Tp1.from = vecLeftStandard * 645;
		Tp1.to = vecLeftStandard * c_fBallStartPosX;
		Tp1.delay = 0f;
		Tp1.duration = 0.15f;
		Tp1.method = UITweener.Method.EaseInOut;
		Tp1.Reset();
		Tp1.enabled = true;

		TweenPosition Tp2 = (TweenPosition)BattleBall.GetComponent<CListTween>().TweenList[1];
		Tp2.from = vecLeftStandard * c_fBallStartPosX;
		Tp2.to = Vector3.zero;
		Tp2.delay = 0.15f;
		Tp2.duration = 0.3f;
		Tp2.method = UITweener.Method.EaseIn;
		Tp2.Reset();
		Tp2.enabled = true;
	}    

    /// <summary>
    /// Called when the left card's list tween ends. It plays the result sound and the attacker's
    /// win voice; once a sound name comes back, the winner's speech bubble is shown. The "great"
    /// effect plays when its flag is set, and the attack status shows 0.1 s later.
    /// </summary>
    void EndMoveCardListTween(CListTween listtween)
	{
		CSoundManager.Instance.PlayMatchBattle((int)eMATCH_BATTLE_SOUND_TYPE.BattleResult);
		CSoundManager.Instance.PlayBattleWin(m_AttackBattleCard.m_CardInfo.data.CharInfo.Ch_ID, 1, 3, (soundName) => WinnerSpeechBubble(soundName));

		if (SWFPanelManager.Instance.m_bGreat == true)
			SWFPanelManager.Instance.PlayBattleCompeteGreat();

		StartCoroutine(OPFrameCoroutine());
    }

    IEnumerator OPFrameCoroutine()
    {
        yield return new WaitForSeconds(0.1f);

		SWFPanelManager.Instance.ShowAttackStatus();
		SWFPanelManager.Instance.ShowAttackStatusEffect();
	}
    

	/// <summary>
	/// The impact step. It reuses the ball tweens for the ball's exit, fades the ball back in from
	/// 0 to 1, reverses the back effect, turns the flash off and shakes three panels.
	/// </summary>
	void EndBattleBallHit2(CListTween listtween)
	{
		SetEndBattleBallListTween();

		TweenAlpha Ta = BattleBall.GetComponent<TweenAlpha>();
		Ta.from = 0f;
		Ta.to = 1f;
		Ta.delay = 0.06f;
		Ta.duration = 0.15f;
		Ta.Reset();
		Ta.enabled = true;

		ParentBackEffect.GetComponent<TweenAlpha>().Reset();
		ParentBackEffect.GetComponent<TweenAlpha>().Play(false);

		FlashSwitchOnOff2.GetComponent<UISprite>().enabled = false;
		FlashSwitchOnOff2.enabled = false;

		BackBarPanelManager.Instance.SetCameraShake();
		BackGroundPanelManager.Instance.EnableCameraShake();
		SWFPanelManager.Instance.EnableCameraShake();

		// A new counter component is added to each label on every play. The target value stops at
		// 0: 10 HP with 15 damage counts from 10 down to 0 over 0.5 s.
		CGraduallyDecreaseNum LeftGdn = (CGraduallyDecreaseNum)LabelLeftHP.gameObject.AddComponent("CGraduallyDecreaseNum");
		LeftGdn.SetDecreaseNumber(m_LeftHP, Mathf.Max(0, m_LeftHP - m_LeftDamage), 0.5f, 0);
		CGraduallyDecreaseNum RightGdn = (CGraduallyDecreaseNum)LabelRightHP.gameObject.AddComponent("CGraduallyDecreaseNum");
		RightGdn.SetDecreaseNumber(m_RightHP, Mathf.Max(0, m_RightHP - m_RightDamage), 0.5f, 0);

		CardPanelManager.Instance.UpdateTargetListByDamage(Singleton<BattleInfo>.Instance.UserPlayer);
		CardPanelManager.Instance.UpdateTargetListByDamage(Singleton<BattleInfo>.Instance.RivalPlayer);
		BattlePlayManager.Instance.BallOwnCard.EnableBallOwnAnim(true);

		// The counter state and attack card are read from BattlePlayManager here.
		if (BattlePlayManager.Instance.CounterAttack == true)
			BattleLogManager.Instance.CreateLog(null, BattlePlayManager.Instance.AttackCard.m_Owner, eBATTLELOG.LOG_Counter, 0);

		User tmpAttackUser = CardPanelManager.Instance.m_BattleActionCard.m_Owner;
		User tmpTargetUser = BattlePlayManager.Instance.GetEnemyUser(tmpAttackUser);

		// A critical on the action card is logged under the target user.
		if (CardPanelManager.Instance.m_BattleActionCard.IsHaveCriticaled() || CardPanelManager.Instance.m_BattleActionCard.m_CardInfo.AttackedCritical)
			BattleLogManager.Instance.CreateLog(null, tmpTargetUser, eBATTLELOG.LOG_Critical, 0);

		// Any critical among the target cards is logged once under the attacking user, however
		// many targets have one.
		bool bMyCritical = false;
		for(int i = 0; i < CardPanelManager.Instance.m_TargetObjectList.Count; ++i)
		{
			BattleCard tmpTargetCard = CardPanelManager.Instance.m_TargetObjectList[i].GetComponent<BattleCard>();
			if(tmpTargetCard.IsHaveCriticaled() || tmpTargetCard.m_CardInfo.AttackedCritical)
			{
                if (bMyCritical == false)
				{
					bMyCritical = true;
					BattleLogManager.Instance.CreateLog(null, tmpAttackUser, eBATTLELOG.LOG_Critical, 0);
				}
            }
		}

		StartCoroutine(PlayHitSound());
	}

	/// <summary>
	/// 0.05 s after impact, plays the hit sound and the target card's lose voice, then shows the
	/// loser's bubble with the returned sound name.
	/// </summary>
	IEnumerator PlayHitSound()
	{
		yield return new WaitForSeconds(0.05f);

		CSoundManager.Instance.PlayMatchBattle((int)eMATCH_BATTLE_SOUND_TYPE.Hit);
		CSoundManager.Instance.PlayBattleLose(m_TargetBattleCard.m_CardInfo.data.CharInfo.Ch_Sound_ID, (soundName) => LoserSpeechBubble(soundName));

		yield return new WaitForSeconds(0.05f);
	}

	/// <summary>
	/// The ball moves from the centre to +540 when the attacker is the user's card, or to -540
	/// otherwise, which is the target's side. It takes 0.27 s. The second tween is switched off so
	/// only one moves the ball. The target card fades to 0.5 alpha over 0.4 s.
	/// </summary>
	void SetEndBattleBallListTween()
	{
		Vector3 vecStandard = (m_EndBallOwnCard.m_CardInfo.IsUserPlayerCard() == true) ? Vector3.right : Vector3.left;

		TweenPosition Tp1 = (TweenPosition)BattleBall.GetComponent<CListTween>().TweenList[0];
		Tp1.from = Vector3.zero;
		Tp1.to = vecStandard * c_fBallEndPosX;
		Tp1.delay = 0f;
		Tp1.duration = 0.27f;
		Tp1.method = UITweener.Method.EaseOut;
		Tp1.Reset();
		Tp1.enabled = true;
		Tp1.onFinished = EndMoveBattleBall1;

		TweenPosition Tp2 = (TweenPosition)BattleBall.GetComponent<CListTween>().TweenList[1];
		Tp2.enabled = false;

		Transform WinCardTransform = GetBattleResultCardTransform(false);
		TweenAlpha TwAlphaWinCard = TweenAlpha.Begin(WinCardTransform.gameObject, 0.4f, 0.5f);
    }

    /// <summary>
    /// The handler is removed because OutFrameCoroutine reuses this same tween, which would call it
    /// again.
    /// </summary>
    void EndMoveBattleBall1(UITweener tween)
	{
		tween.onFinished = null;

		StartCoroutine(OutFrameCoroutine());
    }

    /// <summary>
    /// After 0.5 s the attacker's card slides 1200 toward its own side in 0.35 s, and the end of
    /// that slide finishes the effect. The ball moves 1200 the same way in 0.21 s: with a user
    /// attacker it goes from +540 to -660. The HP labels are hidden and the "great" effect stops.
    /// </summary>
    IEnumerator OutFrameCoroutine()
    {
		yield return new WaitForSeconds(0.5f);


		Vector3 vecStandard = (m_EndBallOwnCard.m_CardInfo.IsUserPlayerCard() == true) ? Vector3.left : Vector3.right;
		Vector3 vecWinCardPos = vecStandard * c_fOutPosX;

		Transform WinCardTransform = GetBattleResultCardTransform(true);
		TweenPosition TwPosWinCard = TweenPosition.Begin(WinCardTransform.gameObject, 0.35f, vecWinCardPos);
		TwPosWinCard.method = UITweener.Method.EaseInOut;
		TwPosWinCard.onFinished = EndBattleCompeteEffect;


		TweenPosition TwPosBattleBall1 = (TweenPosition)BattleBall.GetComponent<CListTween>().TweenList[0];
		TwPosBattleBall1.from = BattleBall.transform.localPosition;
		TwPosBattleBall1.to = BattleBall.transform.localPosition + vecStandard * c_fOutPosX;
		TwPosBattleBall1.delay = 0f;
		TwPosBattleBall1.method = UITweener.Method.EaseInOut;
		TwPosBattleBall1.duration = 0.21f;
		TwPosBattleBall1.Reset();
		TwPosBattleBall1.enabled = true;

		LabelLeftHP.gameObject.SetActive(false);
		LabelRightHP.gameObject.SetActive(false);
		SWFPanelManager.Instance.StopBattleCompeteGreat();
	}

	void WinnerSpeechBubble(string SoundName)
	{
		Transform WinBallOwnTr;
		WinBallOwnTr = SWFPanelManager.Instance.GetBubbleParent(m_AttackBattleCard.m_Owner);
		// The flag passed on tells whether the winner's owner is a Player.
		BattleSceneManager.Instance.CreateSpeechBubble(WinBallOwnTr, 0f, 0f, (m_AttackBattleCard.m_Owner is Player), SoundName, -1);
	}

	void LoserSpeechBubble(string SoundName)
	{
		Transform LoseBallOwnTr;
		LoseBallOwnTr = SWFPanelManager.Instance.GetBubbleParent(m_TargetBattleCard.m_Owner);
		BattleSceneManager.Instance.CreateSpeechBubble(LoseBallOwnTr, 0f, 0f, (m_TargetBattleCard.m_Owner is Player), SoundName, -1);
	}

	//bWin == true : 공격 이긴넘, false : 공격 진넘
	Transform GetBattleResultCardTransform(bool bWin)
	{
		if(bWin == true)
		{
			if(m_EndBallOwnCard.m_CardInfo.IsUserPlayerCard() == true)
				return TexLeftCard.transform;
			else
				return TexRightCard.transform;
		}
		else
		{
			if(m_EndBallOwnCard.m_CardInfo.IsUserPlayerCard() == true)
				return TexRightCard.transform;
			else	
				return TexLeftCard.transform;
		}
	}

	/// <summary>
	/// Destroys every tweener on both card textures, including the ones TweenAlpha.Begin and
	/// TweenPosition.Begin added, so no leftover tween carries into the next play. Unity carries
	/// out Destroy at the end of the frame.
	/// </summary>
	void ClearCardTweener()
	{
		UITweener[] TweenList;

		TweenList = TexLeftCard.GetComponents<UITweener>();
		for(int i = 0; i < TweenList.Length; ++i)
		{
			UnityEngine.Object.Destroy(TweenList[i]);
        }
		TweenList = null;

		TweenList = TexRightCard.GetComponents<UITweener>();
		for (int i = 0; i < TweenList.Length; ++i)
		{
			UnityEngine.Object.Destroy(TweenList[i]);
		}
		TweenList = null;
    }

	/// <summary>
	/// The tweeners are cleared first, then the caller's callback runs, then Initialize hides
	/// everything.
	/// </summary>
	void EndBattleCompeteEffect(UITweener tween)
	{
        ClearCardTweener();

		if (m_ActionEndBattleCompeteEffect != null)
		{
			m_ActionEndBattleCompeteEffect.Invoke();
		}

		Initialize();
	}
}
