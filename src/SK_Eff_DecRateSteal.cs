/*
 * Registers a steal-rate reduction, tagged SK_Eff_DecRateSteal, on each targeted card. The
 * index-only overload collects targets through the skill's SkillTarget and hands them to the list
 * overload, which runs ExeEffDecreaseRateSteal. That method builds a negative fraction from the
 * skill data, adjusts it per card by passive type, and stores it through AddDecCardSkillEffect
 * without touching card fields directly.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 절도 비율 감소
/// </summary>
public class SK_Eff_DecRateSteal : SK_Eff_Base
{
    public SK_Eff_DecRateSteal()
    {
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv)
    {
        List<Card> TargetList = new List<Card>();
        // GetTargetList fills the fresh list by ref.
        _CardSkill.SkillTarget.GetTargetList(_CardSkill, ref TargetList);
        ExecuteSkillEffect(_CardSkill, TargetList, index, SkillLv);
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
    {

    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        ExeEffDecreaseRateSteal(_CardSkill, TargetList, index, SkillLv);
    }

    /// <summary>
    /// 절도 비율 감소
    /// </summary>
    private void ExeEffDecreaseRateSteal(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill _Skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
        // The sign is flipped so the effect is a decrease, e.g. 8 becomes -8.
        float effValue = -NumValCalculator.CalcSkillEffectValue(_Skill, index, _CardSkill.CardLevel, SkillLv);

        // The percentage is scaled to a fraction: -8 becomes -0.08.
        effValue = effValue / 100.0f;

        eSKEFFECT eSkillEffect = eSKEFFECT.SK_Eff_DecRateSteal;
        foreach (Card card in TargetList)
        {
            float _effValue = effValue;
            // Working on a copy keeps each card's passive-type adjustment from affecting other
            // targets.
            _effValue = GetEffectValueByPassiveTypeSkill(card, _Skill.ePassiveType, _effValue);

            bool isEffectShow = true;
            SKCardEffect skillEffect = null;

            // Through the ref flag, AddDecCardSkillEffect reports whether the effect was applied
            // to this card.
            skillEffect = AddDecCardSkillEffect(ref isEffectShow, _CardSkill, card, _Skill, eSkillEffect, _effValue, SkillLv);
            // 효과 적용을 못했으면 다음 으로 
            if (isEffectShow == false)
            {
                continue;
            }
        }

        // The base fraction is logged before any adjustment.
        Debug.Log(string.Format("SkillEffect SK_Eff_DecRateSteal Value is {0}.", effValue));
    }
}
