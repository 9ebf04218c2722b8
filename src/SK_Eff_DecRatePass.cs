/*
 * Registers a pass-rate reduction, tagged SK_Eff_DecRatePass, on each targeted card. The
 * index-only overload gathers targets from the skill's SkillTarget and calls the list overload,
 * which runs ExeEffDecreaseRatePass. There the skill's value is made into a negative fraction,
 * adjusted per card by passive type, and stored through AddDecCardSkillEffect; no stat is changed
 * directly.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 패스 비율 감소(토사물 확률 증가)
/// </summary>
public class SK_Eff_DecRatePass : SK_Eff_Base
{
    public SK_Eff_DecRatePass()
	{
	}

	public override void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv)
	{
        List<Card> TargetList = new List<Card>();
        // The new list is filled by ref; an empty list leaves the loop below with nothing to do.
        _CardSkill.SkillTarget.GetTargetList(_CardSkill, ref TargetList);
        ExecuteSkillEffect(_CardSkill, TargetList, index, SkillLv);
    }

	public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
	{

    }

	public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
	{
        ExeEffDecreaseRatePass(_CardSkill, TargetList, index, SkillLv);
    }

    /// <summary>
    /// 패스 비율 감소(토사물 확률 증가)
    /// </summary>
    private void ExeEffDecreaseRatePass(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill _Skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
        // Flipping the sign makes a positive table value a reduction, e.g. 30 becomes -30.
        float effValue = -NumValCalculator.CalcSkillEffectValue(_Skill, index, _CardSkill.CardLevel, SkillLv);

        // Percentage to fraction: -30 becomes -0.3.
        effValue = effValue / 100.0f;

        eSKEFFECT eSkillEffect = eSKEFFECT.SK_Eff_DecRatePass;
        foreach (Card card in TargetList)
        {
            float _effValue = effValue;
            // The adjustment is made on a per-card copy, so it does not accumulate across targets.
            _effValue = GetEffectValueByPassiveTypeSkill(card, _Skill.ePassiveType, _effValue);

            bool isEffectShow = true;
            SKCardEffect skillEffect = null;

            // AddDecCardSkillEffect can clear isEffectShow via ref when the effect does not take
            // hold.
            skillEffect = AddDecCardSkillEffect(ref isEffectShow, _CardSkill, card, _Skill, eSkillEffect, _effValue, SkillLv);
            // 효과 적용을 못했으면 다음 으로 
            if (isEffectShow == false)
            {
                continue;
            }
        }

        // Logs the base fraction, not the per-card values.
        Debug.Log(string.Format("SkillEffect SK_Eff_DecRatePass Value is {0}.", effValue));
    }
}
