/*
 * Registers a mental-rate reduction, tagged SK_Eff_DecRateMental, on each targeted card. The
 * index-only overload collects targets through the skill's SkillTarget and hands them to the list
 * overload, which runs ExeEffDecreaseRateMental. That method derives a negative fraction from the
 * skill data, adjusts it per card by passive type, and stores it through AddDecCardSkillEffect
 * without changing any card field itself.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 멘탈 소모 증가
/// </summary>
public class SK_Eff_DecRateMental : SK_Eff_Base
{
    public SK_Eff_DecRateMental()
    {
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv)
    {
        List<Card> TargetList = new List<Card>();
        // Targets are re-resolved each call into a fresh list filled by ref.
        _CardSkill.SkillTarget.GetTargetList(_CardSkill, ref TargetList);
        ExecuteSkillEffect(_CardSkill, TargetList, index, SkillLv);
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
    {

    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        ExeEffDecreaseRateMental(_CardSkill, TargetList, index, SkillLv);
    }

    /// <summary>
    /// 멘탈 소모 증가
    /// </summary>
    private void ExeEffDecreaseRateMental(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill _Skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
        // The calculated value is negated into a decrease, e.g. 25 becomes -25.
        float effValue = -NumValCalculator.CalcSkillEffectValue(_Skill, index, _CardSkill.CardLevel, SkillLv);

        // The percentage becomes a fraction: -25 becomes -0.25.
        effValue = effValue / 100.0f;

        eSKEFFECT eSkillEffect = eSKEFFECT.SK_Eff_DecRateMental;
        foreach (Card card in TargetList)
        {
            float _effValue = effValue;
            // Each target gets its own passive-type adjustment on a copy of the base value.
            _effValue = GetEffectValueByPassiveTypeSkill(card, _Skill.ePassiveType, _effValue);

            bool isEffectShow = true;
            SKCardEffect skillEffect = null;

            // The ref flag lets AddDecCardSkillEffect report that the effect was not applied to
            // this card.
            skillEffect = AddDecCardSkillEffect(ref isEffectShow, _CardSkill, card, _Skill, eSkillEffect, _effValue, SkillLv);
            // 효과 적용을 못했으면 다음 으로 
            if (isEffectShow == false)
            {
                continue;
            }
        }

        // Only the base value is logged.
        Debug.Log(string.Format("SkillEffect SK_Eff_DecRateMental Value is {0}.", effValue));
    }
}
