/*
 * Registers a SPD reduction, tagged SK_Eff_DecSpd, on each targeted card. Targets come from the
 * skill's SkillTarget through the index-only overload, and the list overload runs
 * ExeEffDecreaseSpd. Unlike the rate effects, the negated value is used as a whole amount, with no
 * division by 100, before the per-card passive-type adjustment and registration through
 * AddDecCardSkillEffect.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// SPD 증감 효과 감소
/// </summary>
public class SK_Eff_DecSpd : SK_Eff_Base
{
    public SK_Eff_DecSpd()
    {
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv)
    {
        List<Card> TargetList = new List<Card>();
        // Targets are collected into a new list filled by ref.
        _CardSkill.SkillTarget.GetTargetList(_CardSkill, ref TargetList);
        ExecuteSkillEffect(_CardSkill, TargetList, index, SkillLv);
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
    {

    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        ExeEffDecreaseSpd(_CardSkill, TargetList, index, SkillLv);
    }

    /// <summary>
    /// SPD 증감 효과 감소
    /// </summary>
    private void ExeEffDecreaseSpd(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill _Skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
        // Negated but not divided by 100, so a calculated 5 is stored as -5, not -0.05.
        float effValue = -NumValCalculator.CalcSkillEffectValue(_Skill, index, _CardSkill.CardLevel, SkillLv);

        eSKEFFECT eSkillEffect = eSKEFFECT.SK_Eff_DecSpd;
        foreach (Card card in TargetList)
        {
            float _effValue = effValue;
            // Each card adjusts its own copy of the base amount.
            _effValue = GetEffectValueByPassiveTypeSkill(card, _Skill.ePassiveType, _effValue);

            bool isEffectShow = true;
            SKCardEffect skillEffect = null;

            // isEffectShow goes in by ref, and the helper may clear it when the effect is not
            // applied.
            skillEffect = AddDecCardSkillEffect(ref isEffectShow, _CardSkill, card, _Skill, eSkillEffect, _effValue, SkillLv);
            // 효과 적용을 못했으면 다음 으로 
            if (isEffectShow == false)
            {
                continue;
            }
        }

        // Logs the base amount before passive-type adjustment.
        Debug.Log(string.Format("SkillEffect SK_Eff_DecSpd Value is {0}.", effValue));
    }
}
