/*
 * Base class for skill effects. It has three virtual ExecuteSkillEffect overloads that do nothing
 * by default, plus helpers that the derived effects call. AddIncCardSkillEffect and
 * AddDecCardSkillEffect attach a SKCardEffect to a target card. They first settle any passive
 * effect of the same kind, then either stack onto an existing add-on effect or create a new one,
 * and the ref flag tells the caller whether to go on with its own side effects.
 * GetEffectValueByPassiveTypeSkill scales a value by the card's passive-type rate, and
 * IsWeatherSkillInfluenceMaxHP sorts skills for MaxHP handling.
 */
using UnityEngine;
using System.Collections.Generic;

public class SK_Eff_Base {

    public SK_Eff_Base()
    {
    }

    ///----------------------------------------------------
    /// 派生クラスで使うことが出来る関数
    /// 
    public virtual void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv)
    {
    }
    public virtual void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
    {
    }
    public virtual void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
    }

    /// <summary>
	/// スキルエフェクトを増加型SKCardEffectを追加する
	/// 重ね付け可能かどうかを返す　
	/// </summary>
	/// <param name="TargetCard"></param>
	/// <param name="_CardSkill"></param>
	/// <param name="eEffect"></param>
	/// <param name="EffectValue"></param>
	public virtual SKCardEffect AddIncCardSkillEffect(ref bool EnableEffect, CardSkill _CardSkill, Card TargetCard, Skill SkillData, eSKEFFECT eEffect, float fValue, int nSkillLv){
		// デフォルトは重ね付け可能
		EnableEffect = true;
		// Returns null, with EnableEffect set to false, when a passive effect with an equal or
		// larger value exists; that passive effect is refreshed instead. Otherwise it returns the
		// effect now carrying the value. Example: a passive 0.3 against a new 0.2 is kept, while
		// against 0.4 it is removed and the new value applied.
		var retSKCardEffect = (SKCardEffect)null;

		// 既にSKEffectが付加されている場合には、付加処理を行わない
		// 常時効果で発動しているSKEffectがあれば、そちらを更新する　
		if(TargetCard.ValidCreateSkill(SkillData) == false){
			SKCardEffect PassiveSKCardEffect = TargetCard.GetPassiveSKCardEffect(eEffect, SkillData.Sk_ID);
			if(PassiveSKCardEffect != null){
				if(PassiveSKCardEffect.EffectValue >= fValue){
					PassiveSKCardEffect.SetEffectRefresh(SkillData, _CardSkill);
					EnableEffect = false;
					return retSKCardEffect;
				}else{
					// 現状のパッシブ効果よりも増加値が大きいため
					TargetCard.ListSKEffect.Remove(PassiveSKCardEffect);
				}
			}
		}

		/// 重ね付け可能であれば、追加エフエクトを生成し重ね付け、不可能であれば、最新の効果に書き換える　
		SKCardEffect findEffect = TargetCard.IsHaveAddOnSkillEffect(SkillData, eEffect);
		if(findEffect != null){
			// When an add-on effect already exists, SetSuperPositionSKEffect decides the stacking
			// and its result becomes EnableEffect. The found effect is returned either way.
			EnableEffect = TargetCard.SetSuperPositionSKEffect(_CardSkill, findEffect, fValue);
			retSKCardEffect = (SKCardEffect)findEffect;
		}else{
			// スキル付加エフェクトの生成
			SKCardEffect TargetCardEffect = new SKCardEffect();
			TargetCardEffect.SetSKCardEffect(_CardSkill, eEffect, fValue, nSkillLv, TargetCard, null);
			TargetCard.ListSKEffect.Add(TargetCardEffect);
			retSKCardEffect = (SKCardEffect)TargetCardEffect;
		}
		return retSKCardEffect;
	}

	/// <summary>
	/// スキルエフェクトを減少型SKCardEffectを追加する
	/// 重ね付け可能かどうかを返す　
	/// </summary>
	/// <param name="TargetCard"></param>
	/// <param name="_CardSkill"></param>
	/// <param name="eEffect"></param>
	/// <param name="EffectValue"></param>
	public virtual SKCardEffect AddDecCardSkillEffect(ref bool EnableEffect, CardSkill _CardSkill, Card TargetCard, Skill SkillData, eSKEFFECT eEffect, float fValue, int nSkillLv){
		// デフォルトは重ね付け可能
		EnableEffect = true;
		// Mirrors the increase helper, but here the smaller value counts as stronger. A passive
		// -10 against a new -5 is kept and refreshed; against -15 it is removed. On a tie the
		// passive is removed and the new value applied.
		var retSKCardEffect = (SKCardEffect)null;

		// 既にSKEffectが付加されている場合には、付加処理を行わない
		// 常時効果で発動しているSKEffectがあれば、そちらを更新する　
		if(TargetCard.ValidCreateSkill(SkillData) == false){
			SKCardEffect findEffect = TargetCard.GetPassiveSKCardEffect(eEffect, SkillData.Sk_ID);
			if(findEffect != null){
				if(findEffect.EffectValue < fValue){
					findEffect.SetEffectRefresh(SkillData, _CardSkill);
					EnableEffect = false;
					return retSKCardEffect;
				}else{
					// 現状のパッシブ効果よりも減軽値が大きいため
					TargetCard.ListSKEffect.Remove(findEffect);
				}
			}
		}

		/// 重ね付け可能であれば、追加エフエクトを生成し重ね付け、不可能であれば、最新の効果に書き換える　
		SKCardEffect ExistingEffect = TargetCard.IsHaveAddOnSkillEffect(SkillData, eEffect);
		if(ExistingEffect != null){
			EnableEffect = TargetCard.SetSuperPositionSKEffect(_CardSkill, ExistingEffect, fValue);
			retSKCardEffect = (SKCardEffect)ExistingEffect;
		}else{
			// スキル付加エフェクトの生成
			SKCardEffect TargetCardEffect = new SKCardEffect();
			TargetCardEffect.SetSKCardEffect(_CardSkill, eEffect, fValue, nSkillLv, TargetCard, null);
			TargetCard.ListSKEffect.Add(TargetCardEffect);
			retSKCardEffect = (SKCardEffect)TargetCardEffect;
		}
		return retSKCardEffect;
	}

    /// <summary>
    /// Multiplies the value by one plus the card's rate for the skill's passive type. For example,
    /// 0.2 with RateSupportType 0.5 gives 0.3. A null card or any other passive type leaves the
    /// value unchanged. Negative values scale the same way, so a decrease gets larger in size.
    /// </summary>
    public float GetEffectValueByPassiveTypeSkill(Card CardInfo, ePASSIVETYPE ePassive, float EffectValue){
    	if (CardInfo == null){return EffectValue;}
    	float RetEffectValue = EffectValue;
    	if (ePassive == ePASSIVETYPE.STRENGTHEN){
    		RetEffectValue = RetEffectValue + RetEffectValue * CardInfo.RateStrengthenType;
    	}else if (ePassive == ePASSIVETYPE.SUPPORT){
    		RetEffectValue = RetEffectValue + RetEffectValue * CardInfo.RateSupportType;
    	}else if (ePassive == ePASSIVETYPE.DEBUFF){
    		RetEffectValue = RetEffectValue + RetEffectValue * CardInfo.RateDebuffType;
    	}
    	return RetEffectValue;
    }

    /// <summary>
    /// 天候スキルによるMaxHP影響範囲かどうか
    /// </summary>
    protected bool IsWeatherSkillInfluenceMaxHP(Skill SkillData, eSKEFFECT effect){
        // Returns false for ace, weather, job and love skills. It also returns false for the two
        // MaxHP-raising effects when the first condition is passive or one of the listed ace
        // conditions. Every other case returns true.
        if (SkillData.Sk_Type == eSkType.ace 	// エース系
            || SkillData.Sk_Type == eSkType.weather 	// 天候系 
            || SkillData.Sk_Type == eSkType.job 	// 職業系
            || SkillData.Sk_Type == eSkType.love){	// LOVE系
                return false;
        }
        if (effect == eSKEFFECT.SK_Eff_IncRateMaxHP || effect == eSKEFFECT.SK_Eff_IncMaxHP){
            // Sk_condition1 is stored as a number and cast to eSKCONDITION for the comparison.
            switch ((eSKCONDITION)SkillData.Sk_condition1){
            case eSKCONDITION.SK_Con_Passive:
            case eSKCONDITION.SK_Con_Ace_Fire:
            case eSKCONDITION.SK_Con_Ace_Electric:
            case eSKCONDITION.SK_Con_Ace_Wind:
            case eSKCONDITION.SK_Con_Ace_Light:
            case eSKCONDITION.SK_Con_Ace_Dark:
            case eSKCONDITION.SK_Con_Ace_AllElement:
            case eSKCONDITION.SK_Con_Ace_TypePHY:
            case eSKCONDITION.SK_Con_Ace_TypeABI:
            case eSKCONDITION.SK_Con_Ace_TypeSPD:
            case eSKCONDITION.SK_Con_Ace_TypeINT:
            case eSKCONDITION.SK_Con_Ace_TypeBAL:
            case eSKCONDITION.SK_Con_Ace_TypeSUP:
            case eSKCONDITION.SK_Con_Ace_TypeALL:
            case eSKCONDITION.SK_Con_Ace_AllTypeElement:
                return false;
            }
        }
        return true;
    }
}
