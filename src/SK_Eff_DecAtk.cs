/*
 * Lowers the attack of the targeted cards by registering a negative SK_Eff_DecAtk effect on each
 * one through the base class's AddDecCardSkillEffect. The targets come from SkillTarget through
 * the single-argument entry and the list overload; the player overload is empty. ATK itself is
 * never written here.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
///  カードの攻撃力を減少させます
/// </summary>
public class SK_Eff_DecAtk : SK_Eff_Base{
	///-------------------------------------------------------
	/// 減退効果　
	public SK_Eff_DecAtk(){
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
		ExeEffDecreaseAtk(_CardSkill, TargetList, index, SkillLv);
	}

	/// <summary>
	/// 攻撃力減少処理
	/// </summary>
	void ExeEffDecreaseAtk(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv){
		// 効果値の算出
		Skill SkillData = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
		// The value is negated so it enters the effect list as a reduction. It is not divided by
		// 100, so a table value of 15 becomes -15.
		float EffectValue = -NumValCalculator.CalcSkillEffectValue(SkillData, index, _CardSkill.CardLevel, SkillLv);

		// デバッグ用
		eSKEFFECT eEffect = eSKEFFECT.SK_Eff_DecAtk;

		foreach(Card card in TargetList){
			// 効果値の算出
			float EnableValue = EffectValue;
			EnableValue = GetEffectValueByPassiveTypeSkill(card, SkillData.ePassiveType, EnableValue);
			// 重ね付け処理
			bool enabled = true;
			SKCardEffect findEffect = null;
			findEffect = AddDecCardSkillEffect(ref enabled, _CardSkill, card, SkillData, eEffect, EnableValue, SkillLv);
			// Nothing follows in the loop, so this check changes nothing; the reduction lives
			// entirely in the registered effect.
			if (!enabled){
				continue;
			}
		}
		Debug.Log(string.Format("SkillEffect SK_Eff_DecAtk Value is {0}.", EffectValue));
	}
}
