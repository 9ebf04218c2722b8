/*
 * Stuns the targeted cards by adding ticks to their BlackOutTick counter; cards with IsGK set are
 * skipped. The targets come from SkillTarget through the single-argument entry and the list
 * overload; the player overload is empty. Each target first goes through the base class's
 * AddIncCardSkillEffect. Only enabled targets get the extra ticks and a status refresh on their
 * on-screen card.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
///  対象のDF発動を停止させます（GKのDF発動を除く）　
/// </summary>
public class SK_Eff_BlackOut : SK_Eff_Base{
	///-------------------------------------------------------
	/// 減退効果　
	public SK_Eff_BlackOut(){
	}

	///-------------------------------------------------------
	/// スキル実行
	public override void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv){
		List<Card> TargetList = new List<Card>();
	
		// 指定対象の取得
		_CardSkill.SkillTarget.GetTargetList(_CardSkill, ref TargetList);
		
		ExecuteSkillEffect(_CardSkill, TargetList, index, SkillLv);
	}

	public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv){
	}
	public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv){
		ExeEffBlackOut(_CardSkill, TargetList, index, SkillLv);
	}

	/// <summary>
	/// 気絶スタン処理
	/// </summary>
	void ExeEffBlackOut(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv){
		// 効果値の算出
		Skill SkillData = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
		// Unlike the absorb effects, this value is not divided by 100. It is used below as a
		// multiplier of ticks.
		float EffectValue = NumValCalculator.CalcSkillEffectValue(SkillData, index, _CardSkill.CardLevel, SkillLv);

		// デバッグ用
		eSKEFFECT eEffect = eSKEFFECT.SK_Eff_BlackOut;

		foreach(Card card in TargetList){
			// These cards are skipped before any effect is registered.
			if (card.IsGK){
			continue;}	// GKは気絶効果を受けない
			// 効果値の算出
			float EnableValue = EffectValue;
			EnableValue = GetEffectValueByPassiveTypeSkill(card, SkillData.ePassiveType, EnableValue);

			// 重ね付け処理
			bool enabled = true;
			SKCardEffect findEffect = null;
			findEffect = AddIncCardSkillEffect(ref enabled, _CardSkill, card, SkillData, eEffect, EnableValue, SkillLv);
			if (!enabled){
				continue;
			}
			// 気絶処理
			if (BattlePlayManager.Instance != null){
				// The result is truncated and added to any stun already running. A value of 1.5
				// with IncRoundTick 10 adds 15.
				card.BlackOutTick = card.BlackOutTick + (int)(EnableValue * BattlePlayManager.Instance.IncRoundTick);
			}
			else{
				// Without a BattlePlayManager the multiplier falls back to 15, so a value of 2
				// adds 30.
				card.BlackOutTick = card.BlackOutTick + (int)(EnableValue * 15);
			}
			
			User user;
			if(card.IsUserPlayerCard()){
				user = Singleton<BattleInfo>.Instance.UserPlayer;
			}else{
				user = Singleton<BattleInfo>.Instance.RivalPlayer;
			}
			// BC更新
			if(CardPanelManager.Instance != null){
				BattleCard bc = CardPanelManager.Instance.GetBattleCard(user, card);
				if(bc != null){
					bc.UpdateStatus();
				}
			}
		}
		Debug.Log(string.Format("SkillEffect SK_Eff_BlackOut Value is {0}.", EffectValue));
	}
}
