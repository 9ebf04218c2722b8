/*
 * Adds battle spirits to the owner of each targeted card. The skill value is read as a percentage,
 * adjusted per card by passive skills and registered as an SK_Eff_IncRateSpirits effect. Only when
 * registration succeeds is the resulting amount added to that card's side.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// スピリット増減
/// </summary>
public class SK_Eff_IncRateSpirits : SK_Eff_Base
{
	public SK_Eff_IncRateSpirits() : base() { }

	/// <summary>
	/// Fills the list by ref from the skill's target object, then runs the list overload.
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
	/// Calls that pass a player do nothing here.
	/// </summary>
	public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
	{
		// 必要ないので空
	}

	public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
	{
		// スキルの効果
		ExeEffIncRateSpirits(_CardSkill,
							TargetList,
							index,
							SkillLv);
	}

	/// <summary>
	/// スキル効果実行
	/// </summary>
	private void ExeEffIncRateSpirits(CardSkill _CardSkill,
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

		// 割合
		EffectValue = EffectValue / 100;

		// スキル効果タイプ
		eSKEFFECT eSkEffType = eSKEFFECT.SK_Eff_IncRateSpirits;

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

			// Spirits go to the target card's side, which may differ from the side that owns the
			// skill.
			User user = (card.IsUserPlayerCard()) ?
							Singleton<BattleInfo>.Instance.UserPlayer:
							Singleton<BattleInfo>.Instance.RivalPlayer;

			// Multiplying by 100 restores the percentage scale: 5 becomes 0.05, and if passive
			// skills raise that to 0.075 this adds 7.5, truncated to 7. The addition runs once per
			// accepted card, so three accepted cards of one player add three times; negative
			// values subtract.
			user.BattleSpirits += (int)(incValueRate * 100);
		}

		// Logs the shared fraction before passive adjustment.
		Debug.Log(string.Format("SkillEffect SK_Eff_IncRateSpirits Value is {0}.",
									EffectValue));
	}
}
