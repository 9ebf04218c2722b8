/*
 * Raises or lowers each targeted card's MaxHP by a percentage and moves current HP by the same
 * amount. The per-card rate uses RateReceiveHP when IsWeatherSkillInfluenceMaxHP says weather
 * applies, and RateReceiveHPExceptWeatherInfluence otherwise. It then passes through passive
 * skills. The code never writes MaxHP itself: it reads MaxHP before and after registering the
 * effect and adds the difference to HP.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// HP上昇 / 減少
/// </summary>
public class SK_Eff_IncRateMaxHP : SK_Eff_Base
{
	public SK_Eff_IncRateMaxHP() : base() { }

	/// <summary>
	/// Collects targets into the new list through the ref argument, then runs the list overload.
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
	/// Calls that pass a player rather than cards do nothing here.
	/// </summary>
	public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
	{
		// 必要ないので空
	}

	public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
	{
		// スキルの効果
		ExeEffIncreaseRateMaxHP(_CardSkill,
								 TargetList,
								 index,
								 SkillLv);
	}

	/// <summary>
	/// スキル効果実行
	/// </summary>
	private void ExeEffIncreaseRateMaxHP(CardSkill _CardSkill,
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

		// 現在の最大HP
		float BeginMaxHp = 0;

		// 増加後の最大HP
		float EndMaxHp = 0;

		// スキル効果タイプ
		eSKEFFECT eSkEffType = eSKEFFECT.SK_Eff_IncRateMaxHP;

		// 対象のカードを取得する
		foreach (Card card in TargetList)
		{
			// 一時変数
			float incValueRate = EffectValue;

			// 天候変動で有効/無効するかの判断を行う
			if (IsWeatherSkillInfluenceMaxHP(skillData, eSkEffType)) {
				// 天候変動の影響を受ける
				incValueRate = incValueRate + (incValueRate * card.RateReceiveHP);
			} else {
				// 天候変動の影響を受けない
				incValueRate = incValueRate + (incValueRate * card.RateReceiveHPExceptWeatherInfluence);
			}

			// パッシブスキル
			incValueRate = GetEffectValueByPassiveTypeSkill(card, skillData.ePassiveType, incValueRate);

			// 増加前のHP
			BeginMaxHp = card.MaxHP;

			// 効果追加、制限超えたら抜ける
			bool isAdd = true;
			SKCardEffect skEffect = null;
			// BeginMaxHp is read just before this call, so any MaxHP change made during
			// registration shows up in the difference below.
			skEffect = AddIncCardSkillEffect(ref isAdd,
											 _CardSkill,
											 card,
											 skillData,
											 eSkEffType,
											 incValueRate,
											 SkillLv);
			// A rejected card gets no HP change and no panel update.
			if (isAdd == false) {
				continue;
			}

			// HP最大値上昇
			EndMaxHp = card.MaxHP;

			// 現在HPを調整する
			int changeNowHp = (int)(EndMaxHp - BeginMaxHp);
			// MaxHP going from 1000 to 1150 adds 150 HP, and 1000 to 900 removes 100. The int cast
			// truncates a fractional difference toward zero, and an unchanged MaxHP adds nothing.
			card.HP += changeNowHp;

			// The panel lookup uses the target card's own side.
			User userOnBattle = (card.IsUserPlayerCard()) ?
									Singleton<BattleInfo>.Instance.UserPlayer :
									Singleton<BattleInfo>.Instance.RivalPlayer;

			// カードパネルのバーも更新する
			if (CardPanelManager.Instance != null)
			{
				// 所有者パネルの取得
				BattleCard battleCard = CardPanelManager.Instance.GetBattleCard(userOnBattle, card);

				// The display rule is the same as for HP recovery. Non-active skills, and active
				// skills with an auto-play-after condition, show the effect at once; other active
				// skills show it only when the active count check passes. The rate, not an HP
				// amount, is passed to the effect.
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

		// Logs the base fraction before any per-card scaling.
		Debug.Log(string.Format("SkillEffect SK_Eff_IncRateMaxHP Value is {0}.",
									EffectValue));
	}
}
