/*
 * Gives each targeted card an extra action by setting its ATB to a fixed value and marking
 * HaveOneMoreAction. Cards already marked are skipped before any effect is registered. The skill
 * value is passed to registration unscaled after passive adjustment. After a successful
 * registration the card's panel ATB gauge is refreshed if a panel exists.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ワンモア速攻
/// </summary>
public class SK_Eff_OneMoreAction : SK_Eff_Base
{
	public SK_Eff_OneMoreAction() : base() { }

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
	/// Calls that pass a player change nothing here.
	/// </summary>
	public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
	{
		// 必要ないので空
	}

	public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
	{
		// スキルの効果
		ExeEffOneMoreAction(_CardSkill,
							TargetList,
							index,
							SkillLv);
	}

	/// <summary>
	/// スキル効果実行
	/// </summary>
	private void ExeEffOneMoreAction(CardSkill _CardSkill,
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
		eSKEFFECT eSkEffType = eSKEFFECT.SK_Eff_OneMoreAction;

		// 対象のカードを取得する
		foreach (Card card in TargetList)
		{
			// 既に同じスキル発動状態なら次へ
			if (card.HaveOneMoreAction == true) {
				// This skip happens before registration, so casting again adds no effect entry to
				// a card that is already marked.
				continue;
			}

			// 一時変数
			float incValueRate = EffectValue;

			// パッシブスキル
			incValueRate = GetEffectValueByPassiveTypeSkill(card, skillData.ePassiveType, incValueRate);

			// 効果追加、制限超えたら抜ける
			bool isAdd = true;
			SKCardEffect skEffect = null;
			// ATB and the flag are set only after registration succeeds, so a rejected card stays
			// unmarked and can be picked up by a later cast.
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

			// ATBゲージを満タンにする + ターンもらう
			card.ATB = 3000;
			// While this stays true, the check at the top of the loop skips the card on later
			// calls.
			card.HaveOneMoreAction = true;

			// The panel is looked up by the target card's own side.
			User user = (card.IsUserPlayerCard()) ?
							Singleton<BattleInfo>.Instance.UserPlayer :
							Singleton<BattleInfo>.Instance.RivalPlayer;

			// ATBゲージを更新
			if (CardPanelManager.Instance != null)
			{
				BattleCard battleCard = CardPanelManager.Instance.GetBattleCard(user, card);
				if (battleCard != null)
				{
					// The ATB change stands even when no panel is found; this call only refreshes
					// the displayed gauge.
					battleCard.UpdateATB();
				}
			}
		}

		// Logs the unscaled value before passive adjustment.
		Debug.Log(string.Format("SkillEffect SK_Eff_OneMoreAction Value is {0}.",
									EffectValue));
	}
}
