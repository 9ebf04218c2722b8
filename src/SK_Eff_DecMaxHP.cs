/*
 * Handles the SK_Eff_DecMaxHP effect on living targeted cards and plays the HP change on their
 * on-screen cards. The targets come from SkillTarget through the single-argument entry and the
 * list overload; the player overload is empty. Each target first goes through
 * AddDecCardSkillEffect. Only enabled targets have their current HP lowered by the same value,
 * with a floor of 1.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// カードのMaxHPを減少させます
/// </summary>
public class SK_Eff_DecMaxHP : SK_Eff_Base{
	///-------------------------------------------------------
	/// HP減退効果　
	public SK_Eff_DecMaxHP(){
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
		ExeEffDecreaseMaxHP(_CardSkill, TargetList, index, SkillLv);
	}

	/// <summary>
	/// MaxHPの減少処理
	/// </summary>
	void ExeEffDecreaseMaxHP(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv){
		// 効果値の算出
		Skill SkillData = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
		// The value is negated so it counts as a reduction. It is not divided by 100, so 30
		// becomes -30.
		float EffectValue = -NumValCalculator.CalcSkillEffectValue(SkillData, index, _CardSkill.CardLevel, SkillLv);

		// デバッグ用
		eSKEFFECT eEffect = eSKEFFECT.SK_Eff_DecMaxHP;

		// Cards for which IsDie is true are skipped before any effect is registered.
		foreach(Card card in TargetList){
			// 対象が既に戦闘不能状態であれば、エフェクトを適用させない　
			if (card.IsDie()){
				continue;
			}

			// 効果値の算出
			float EnableValue = EffectValue;
			EnableValue = GetEffectValueByPassiveTypeSkill(card, SkillData.ePassiveType, EnableValue);
			// 重ね付け処理
			bool enabled = true;
			SKCardEffect findEffect = null;
			findEffect = AddDecCardSkillEffect(ref enabled, _CardSkill, card, SkillData, eEffect, EnableValue, SkillLv);
			if (!enabled){
				continue;
			}
			
			// HPを下げていく
			card.HP = card.HP + EnableValue;
			// The current HP was lowered by the same value registered as the effect. For example,
			// 25 HP plus -30 gives -5, which is clamped to 1.
			card.HP = Mathf.Max(1, card.HP);// HPを減らすスキルでは瀕死になるだけだよ？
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
					bc.InitUpdateHP();
					//  スキル発動エフェクトを再生させる	// スキル発動待機状態の場合にエフェクト再生する
					SK_Con_Base _SK_Con_Base = BattleSkillManager.Instance.IsAutoPlayAfterActiveSkill(SkillData, null);

					// 効果表示有り
					if(findEffect != null && findEffect.IsEffectShow){
						// アクティブスキルではない場合 または、発動確認中の場合には、実行
						if (SkillData.Sk_Type != eSkType.active || (SkillData.Sk_Type == eSkType.active && _SK_Con_Base != null )){// 即実行するか　確認中であれば
							// This uses the same display rules as SK_Eff_DecHP: show now for
							// non-active skills, or for active ones that have a pending condition
							// or whose activation count is complete.
							bc.ShowRecoverHPSkillEffect(eEffect, EnableValue);
							findEffect.IsEffectShow = false;
						}else if (SkillData.Sk_Type == eSkType.active && BattleSkillManager.Instance.IsEffectActiveCountExecuteSkill(SkillData) == true){// 発動回数分の実行が終わっている場合
							bc.ShowRecoverHPSkillEffect(eEffect, EnableValue);
							findEffect.IsEffectShow = false;
						}
					}
				}
			}
		}
		
		Debug.Log(string.Format("SkillEffect SK_Eff_DecMaxHP Value is {0}.", EffectValue));
	}
}
