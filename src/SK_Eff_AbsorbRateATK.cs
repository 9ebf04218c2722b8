/*
 * Moves attack power from the targeted cards to the card that owns the skill, as a percentage of
 * each target's ATK. The single-argument entry gets the targets from the skill's SkillTarget and
 * passes them to the list overload, which runs the absorb routine; the player overload does
 * nothing. For each target the routine first goes through the base class's AddIncCardSkillEffect.
 * It then attaches a negative SK_Eff_DecAtkSteal effect to that target and measures how far ATK
 * actually fell. The summed drop goes to the casting card as one SK_Eff_IncAtkSteal effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class SK_Eff_AbsorbRateATK : SK_Eff_Base{

	public SK_Eff_AbsorbRateATK(){
	}

	/// <summary>
	/// スキル実行
	/// </summary>
	/// <param name="_CardSkill"></param>
	/// <param name="index"></param>
	public override void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv){
		List<Card> TargetList = new List<Card>();
	
		// 指定対象の取得
		_CardSkill.SkillTarget.GetTargetList(_CardSkill, ref TargetList);
		
		ExecuteSkillEffect(_CardSkill, TargetList, index, SkillLv);
	}

	public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv){
	}
	public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv){
		ExeEffAbsorbRateATK(_CardSkill, TargetList, index, SkillLv);
	}

	/// <summary>
	/// 攻撃力吸収エフェクト処理
	/// </summary>
	void ExeEffAbsorbRateATK(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv){
		// 効果値の算出
		Skill SkillData = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
		float EffectValue = NumValCalculator.CalcSkillEffectValue(SkillData, index, _CardSkill.CardLevel, SkillLv);
		// The table value is a percentage: 20 becomes a rate of 0.2.
		EffectValue /= 100;

		// デバッグ用
		eSKEFFECT eEffect = eSKEFFECT.SK_Eff_AbsorbRateATK;

		int InRateTotal = 0;
		foreach(Card card in TargetList){
			// スキル付加攻撃力吸収エフェクトの生成
			// 効果値の算出
			float EnableValue = EffectValue;
			EnableValue = GetEffectValueByPassiveTypeSkill(card, SkillData.ePassiveType, EnableValue);
			bool enabled = true;
			SKCardEffect findEffect = null;
			findEffect = AddIncCardSkillEffect(ref enabled, _CardSkill, card, SkillData, eEffect, EnableValue, SkillLv);
			if (!enabled){
				continue;
			}

			// 他のカードの攻撃力は割合に応じて減る（対象のみ　SkillTargetが合っているかによって攻撃を受けるものは変わるが）
			int DecAttack = (int)(card.ATK * EnableValue);
			int AttackBefore = card.ATK;
			User user;
			if(card.IsUserPlayerCard()){
				user = Singleton<BattleInfo>.Instance.UserPlayer;
			}else{
				user = Singleton<BattleInfo>.Instance.RivalPlayer;
			}

			SKCardEffect DecAttakEffect = new SKCardEffect();
			DecAttakEffect.SetSKCardEffect(_CardSkill, eSKEFFECT.SK_Eff_DecAtkSteal, -DecAttack, SkillLv, card, user);
			card.ListSKEffect.Add(DecAttakEffect);
			// ATK is read again after the effect is added, so the amount stolen is the change the
			// effect list produced, not DecAttack itself. Targets skipped by the continue add
			// nothing.
			int AttackAfter = card.ATK;
			InRateTotal += (AttackBefore - AttackAfter);
		}

		// 吸収した攻撃力をつけたす
		SKCardEffect IncAttackEffect = new SKCardEffect();
		// The caster gets one effect holding the total from all enabled targets. If no target was
		// enabled, the effect holds 0.
		IncAttackEffect.SetSKCardEffect(_CardSkill, eSKEFFECT.SK_Eff_IncAtkSteal, InRateTotal, SkillLv, _CardSkill.CardInfo, _CardSkill.Owner);
		IncAttackEffect.IsEffectShow = true;
		_CardSkill.CardInfo.ListSKEffect.Add(IncAttackEffect);

		Debug.Log(string.Format("SkillEffect {0} Value is {1}.", eEffect.ToString(), EffectValue));
	}
}
