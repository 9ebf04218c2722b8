/*
 * Registers an SK_Eff_IncSpd effect on each targeted card. Unlike the rate effects, the skill
 * value is not divided by 100, so 20 stays 20. It is adjusted per card by passive skills and
 * passed to AddIncCardSkillEffect, which reports acceptance through isAdd. No card field is
 * written here.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 攻撃速度増減
/// </summary>
public class SK_Eff_IncSpd : SK_Eff_Base
{
	public SK_Eff_IncSpd() : base() { }

	/// <summary>
	/// Fills the list by ref through the skill's target object, then delegates to the list
	/// overload.
	/// </summary>
	public override void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv)
	{
		List<Card> TargetList = new List<Card>();

		// ターゲットを取得
		_CardSkill.SkillTarget.GetTargetList(_CardSkill,
											 ref TargetList);
		ExecuteSkillEffect(_CardSkill,
						   TargetList,
						   index,
						   SkillLv);
	}

	/// <summary>
	/// Calls that pass a player do nothing for this effect.
	/// </summary>
	public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
	{
		// 必要ないので空
	}

	public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
	{
		// スキルの効果
		ExeEffIncreaseSpd(_CardSkill,
						  TargetList,
						  index,
						  SkillLv);
	}

	/// <summary>
	/// スキル効果実行
	/// </summary>
	private void ExeEffIncreaseSpd(CardSkill _CardSkill,
										List<Card> TargetList,
										int index,
										int SkillLv)
	{
		// スキルの単体情報取得する
		Skill skillData = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
		// 効果値を計算する
		float EffectValue = NumValCalculator.CalcSkillEffectValue(skillData,
																		 index,
																		 _CardSkill.CardLevel,
																		 SkillLv);

		// スキル効果タイプ
		eSKEFFECT eSkEffType = eSKEFFECT.SK_Eff_IncSpd;

		// 対象のカードを取得する
		foreach (Card card in TargetList)
		{
			// 一時変数
			float incValueRate = EffectValue;

			// パッシブスキル
			incValueRate = GetEffectValueByPassiveTypeSkill(card, skillData.ePassiveType, incValueRate);

			// 効果追加、制限超えたら抜ける
			bool isAdd = true;
			SKCardEffect skEffect = null;
			// The raw value, after passive adjustment, is registered as it is, with no percentage
			// conversion.
			skEffect = AddIncCardSkillEffect(ref isAdd,
											 _CardSkill,
											 card,
											 skillData,
											 eSkEffType,
											 incValueRate,
											 SkillLv);
			if (isAdd == false) {
				continue;
			}
		}

		// Logs the raw value before passive adjustment.
		Debug.Log(string.Format("SkillEffect SK_Eff_IncSpd Value is {0}.",
									EffectValue));
	}
}
