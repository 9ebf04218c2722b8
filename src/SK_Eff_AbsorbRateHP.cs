/*
 * Drains a percentage of each targeted card's maximum HP and adds the total drained to the casting
 * card's HP. The single-argument entry gets the targets from SkillTarget and passes them to the
 * list overload; the player overload does nothing. Each target first goes through the base class's
 * AddIncCardSkillEffect, and only targets it leaves enabled lose HP. When a CardPanelManager
 * exists, the on-screen cards of both the targets and the caster refresh their HP and play the
 * change.
 */
using UnityEngine;
using System.Collections.Generic;

public class SK_Eff_AbsorbRateHP : SK_Eff_Base{

	public SK_Eff_AbsorbRateHP(){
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
		ExeEffAbsorbRateHP(_CardSkill, TargetList, index, SkillLv);
	}

	/// <summary>
	/// HP吸収エフェクト処理
	/// </summary>
	void ExeEffAbsorbRateHP(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv){
		// 効果値の算出
		Skill SkillData = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
		float EffectValue = NumValCalculator.CalcSkillEffectValue(SkillData, index, _CardSkill.CardLevel, SkillLv);
		EffectValue /= 100;

		// デバッグ用
		eSKEFFECT eEffect = eSKEFFECT.SK_Eff_AbsorbRateHP;

		int InRateTotal = 0;
		foreach(Card card in TargetList){
			// スキル付加HP吸収エフェクトの生成
			float EnableValue = EffectValue;
			// 効果値の算出
			EnableValue = GetEffectValueByPassiveTypeSkill(card, SkillData.ePassiveType, EnableValue);
			bool enabled = true;
			SKCardEffect findEffect = null;
			findEffect = AddIncCardSkillEffect(ref enabled, _CardSkill, card, SkillData, eEffect, EnableValue, SkillLv);
			if (!enabled){
				continue;
			}

			// 他のカードのHPは割合に応じて減る（対象のみ　SkillTargetが合っているかによって攻撃を受けるものは変わるが）
			int DecHP = (int)(card.MaxHP * EnableValue);
			int HPBefore = (int)card.HP;
			card.HP += -DecHP;
			int HPAfter = (int)card.HP;
			// The drain is measured from HP before and after the write, so what the HP setter does
			// with the new value decides the amount absorbed. The total is added to the caster
			// once, after the loop.
			InRateTotal += (HPBefore - HPAfter);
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
					bc.ShowRecoverHPSkillEffect(eSKEFFECT.SK_Eff_DecRateHP, -EnableValue);
					// This is reached only when a panel card exists, after the loss has just been
					// shown on it.
					findEffect.IsEffectShow = false;
				}
			}
		}
		
		// 自身のHPに吸収分を足す
		_CardSkill.CardInfo.HP = 	_CardSkill.CardInfo.HP + InRateTotal;
		// BC更新
		User user2;
		if(_CardSkill.CardInfo.IsUserPlayerCard()){
			user2 = Singleton<BattleInfo>.Instance.UserPlayer;
		}else{
			user2 = Singleton<BattleInfo>.Instance.RivalPlayer;
		}
		if(CardPanelManager.Instance != null){
			BattleCard bc = CardPanelManager.Instance.GetBattleCard(user2, _CardSkill.CardInfo);
			if(bc != null){
				bc.InitUpdateHP();
				bc.ShowRecoverHPSkillEffect(eSKEFFECT.SK_Eff_IncHP, InRateTotal);
			}
		}

		Debug.Log(string.Format("SkillEffect {0} Value is {1}.", eEffect.ToString(), EffectValue));
	}
}
