/*
 * Registers a negative SK_Eff_DecPass effect on each targeted card through the base class's
 * AddDecCardSkillEffect. The targets come from SkillTarget through the single-argument entry and
 * the list overload; the player overload is empty. No counter on the card is changed directly
 * here; the reduction is carried by the registered effect.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
///  対象が技キャスト時に使用するスキル発動回数を減らす(持久スキル対応）
/// </summary>
public class SK_Eff_DecPass : SK_Eff_Base{
	///-------------------------------------------------------
	/// 減退効果　
	public SK_Eff_DecPass(){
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
		ExeEffDecreasePass(_CardSkill, TargetList, index, SkillLv);
	}

	/// <summary>
	/// 技キャスト時に使用するスキル発動回数を減らす(持久スキル対応）
	/// </summary>
	void ExeEffDecreasePass(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv){
		// 効果値の算出
		Skill SkillData = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
		// The value is negated so it counts as a reduction. It is not divided by 100, so a table
		// value of 1 becomes -1.
		float EffectValue = -NumValCalculator.CalcSkillEffectValue(SkillData, index, _CardSkill.CardLevel, SkillLv);

		// デバッグ用
		eSKEFFECT eEffect = eSKEFFECT.SK_Eff_DecPass;

		foreach(Card card in TargetList){
			// 効果値の算出
			float EnableValue = EffectValue;
			EnableValue = GetEffectValueByPassiveTypeSkill(card, SkillData.ePassiveType, EnableValue);
			// 重ね付け処理
			bool enabled = true;
			SKCardEffect findEffect = null;
			findEffect = AddDecCardSkillEffect(ref enabled, _CardSkill, card, SkillData, eEffect, EnableValue, SkillLv);
			// This is the last step in the loop, so skipping a target only means its effect was
			// not added or stacked.
			if (!enabled){
				continue;
			}
		}
		Debug.Log(string.Format("SkillEffect SK_Eff_DecPass Value is {0}.", EffectValue));
	}
}
