/*
 * Heals each targeted card by a fraction of its own MaxHP. The skill value is read as a percentage
 * and reduced for active HP skills by the owner's active-skill decrease rate. It is then scaled
 * per card by that card's received-HP rate and by passive skills. Only cards whose effect
 * registration succeeds are healed, have their panel's HP bar refreshed and may show the recovery
 * effect.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// HP回復
/// </summary>
public class SK_Eff_IncRateHP : SK_Eff_Base
{
	public SK_Eff_IncRateHP() : base() { }

	/// <summary>
	/// Fills the empty list through the skill's target object by ref, then hands it to the list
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
	/// Calls made with a player instead of cards change nothing for this effect.
	/// </summary>
	public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
	{
		// 必要ないので空
	}

	public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
	{
		// スキルの効果
		ExeEffIncreaseRateHP(_CardSkill,
							 TargetList,
							 index,
							 SkillLv);
	}

	/// <summary>
	/// スキル効果実行
	/// </summary>
	private void ExeEffIncreaseRateHP(CardSkill _CardSkill,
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

		// カードの所有者
		User user = (_CardSkill.CardInfo.IsUserPlayerCard()) ?
						Singleton<BattleInfo>.Instance.UserPlayer :
						Singleton<BattleInfo>.Instance.RivalPlayer;

		// 能動スキル効果値減少処理
		if (BattleSkillManager.Instance.IsActiveIncHPSkill(skillData) == true) {
			// Example: 0.2 with a decrease rate of 0.25 gives 0.2 - 0.05 = 0.15, rounded to three
			// decimals. The result is shared by every target in the loop below.
			EffectValue = (float)Math.Round(
							EffectValue - (EffectValue * user.GetActiveSkillCountDecRate()),
							3);
		}

		// スキル効果タイプ
		eSKEFFECT eSkEffType = eSKEFFECT.SK_Eff_IncRateHP;
		// 対象のカードを取得する
		foreach (Card card in TargetList)
		{
			// 一時変数
			float incValueRate = EffectValue;
			// 0.15 with RateReceiveHP 0.2 becomes 0.15 + 0.03 = 0.18; a negative RateReceiveHP
			// lowers the rate instead.
			incValueRate = incValueRate + (incValueRate * card.RateReceiveHP);

			// パッシブスキル
			incValueRate = GetEffectValueByPassiveTypeSkill(card, skillData.ePassiveType, incValueRate);

			// 効果追加、制限超えたら抜ける
			bool isAdd = true;
			SKCardEffect skEffect = null;
			// Registration comes before the HP change, so a card that is rejected here keeps its
			// HP untouched.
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

			// HP回復
			int healHP = (int)(card.MaxHP * incValueRate);
			// The int cast truncates toward zero: MaxHP 1000 at 0.18 adds 180, but at 0.0015 only
			// 1. A negative rate subtracts HP.
			card.HP += healHP;

			// The panel is looked up by the target card's own side, which may differ from the
			// skill owner's side used above for the decrease rate.
			User userOnBattle = (card.IsUserPlayerCard()) ?
									Singleton<BattleInfo>.Instance.UserPlayer :
									Singleton<BattleInfo>.Instance.RivalPlayer;

			// カードパネルのバーも更新する
			if (CardPanelManager.Instance != null)
			{
				// 対応するカードパネルを取得
				BattleCard battleCard = CardPanelManager.Instance.GetBattleCard(userOnBattle, card);
						   
				// The bar is refreshed whenever a panel is found. The effect plays only while the
				// entry's IsEffectShow is still true, and clearing it after showing limits the
				// entry to one showing.
				if (battleCard != null)
				{
					// HPバーを更新する
					battleCard.InitUpdateHP();

					// エフェクトを表示
					SK_Con_Base activeSkillAutoPlayAfter = BattleSkillManager.Instance.IsAutoPlayAfterActiveSkill(skillData, null);
					// アニメーションエフェクトの表示がONでエフェクトが表示されていない場合
					if (skEffect != null && skEffect.IsEffectShow == true) {
						// 「発動が自動実行」、または「効果が自動実行」、または「効果攻撃速度累計条件」、
						// または「効果攻撃速度累計条件 - 効果がHP回復の場合」の能動スキル
						if (skillData.Sk_Type != eSkType.active ||
							(skillData.Sk_Type == eSkType.active && activeSkillAutoPlayAfter != null)) {

							// エフェクトを表示
							battleCard.ShowRecoverHPSkillEffect(eSkEffType, incValueRate);

							// エフェクトを表示したら非表示状態にする
							skEffect.IsEffectShow = false;

						// 能動スキルのエフェクトを表示したかの判定
						} else if (skillData.Sk_Type == eSkType.active &&
								   BattleSkillManager.Instance.IsEffectActiveCountExecuteSkill(skillData))
						{
							// エフェクトを表示
							battleCard.ShowRecoverHPSkillEffect(eSkEffType, incValueRate);

							// エフェクトを表示したら非表示状態にする
							skEffect.IsEffectShow = false;
						}
					}
				}
			}
		}

		// Logs the shared value after the active reduction, not any per-card rate.
		Debug.Log(string.Format("SkillEffect SK_Eff_IncRateHP Value is {0}.",
									EffectValue));
	}
}
