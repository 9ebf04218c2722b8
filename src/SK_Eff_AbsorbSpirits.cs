/*
 * Takes spirits (BattleSpirits, which is held on each User rather than on each card) from the
 * owners of the targeted cards and gives the total to the owner of the casting card. The targets
 * come from SkillTarget through the single-argument entry and the list overload; the player
 * overload is empty. Each target first goes through the base class's AddIncCardSkillEffect. After
 * the transfer, one SK_Eff_AbsorbSpirits effect holding the rate is attached to the casting card
 * and marked to be shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class SK_Eff_AbsorbSpirits : SK_Eff_Base{

	public SK_Eff_AbsorbSpirits(){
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
		ExeEffAbsorbSpirits(_CardSkill, TargetList, index, SkillLv);
	}

	/// <summary>
	/// 気力吸収エフェクト処理
	/// </summary>
	void ExeEffAbsorbSpirits(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv){
		// 効果値の算出
		Skill SkillData = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
		float EffectValue = NumValCalculator.CalcSkillEffectValue(SkillData, index, _CardSkill.CardLevel, SkillLv);
		EffectValue /= 100;

		// デバッグ用
		eSKEFFECT eEffect = eSKEFFECT.SK_Eff_AbsorbSpirits;

		int InRateTotal = 0;
		foreach(Card card in TargetList){
			// スキル付加気力吸収エフェクトの生成
			// 効果値の算出
			float EnableValue = EffectValue;
			EnableValue = GetEffectValueByPassiveTypeSkill(card, SkillData.ePassiveType, EnableValue);
			bool enabled = true;
			SKCardEffect findEffect = null;
			findEffect = AddIncCardSkillEffect(ref enabled, _CardSkill, card, SkillData, eEffect, EnableValue, SkillLv);
			if (!enabled){
				continue;
			}

			// 他カードの気力は割合に応じて減る（対象のみ　SkillTargetが合っているかによって攻撃を受けるものは変わるが）
			User user;
			if(card.IsUserPlayerCard()){
				user = Singleton<BattleInfo>.Instance.UserPlayer;
			}else{
				user = Singleton<BattleInfo>.Instance.RivalPlayer;
			}
			// The rate is turned back into points: 0.25 takes 25. Spirits belong to the User, so
			// two targets owned by the same player reduce that player twice.
			int DecSpirits = (int)(EnableValue * 100);
			int SpiritsBefore = user.BattleSpirits;
			user.BattleSpirits = user.BattleSpirits + -DecSpirits;
			int SpiritsAfter = user.BattleSpirits;
			// The amount is measured from the value before and after the write, so any limit
			// applied by the BattleSpirits setter is reflected in what is absorbed.
			InRateTotal += (SpiritsBefore - SpiritsAfter);
		}
		
		// 自身の気力に吸収分を足す
		User userPlayer = null;
		if(_CardSkill.CardInfo.IsUserPlayerCard()){
			userPlayer = Singleton<BattleInfo>.Instance.UserPlayer;
		}else{
			userPlayer = Singleton<BattleInfo>.Instance.RivalPlayer;
		}
		// If the caster and a target have the same owner, that owner loses and then regains the
		// same amount.
		userPlayer.BattleSpirits = userPlayer.BattleSpirits + InRateTotal;

		SKCardEffect IncSpiritsEffect = new SKCardEffect();
		IncSpiritsEffect.SetSKCardEffect(_CardSkill, eEffect, EffectValue, SkillLv, _CardSkill.CardInfo, null);
		IncSpiritsEffect.IsEffectShow = true;
		_CardSkill.CardInfo.ListSKEffect.Add(IncSpiritsEffect);

		Debug.Log(string.Format("SkillEffect {0} Value is {1}.", eEffect.ToString(), EffectValue));
	}
}
