/*
 * Registers a reduction, tagged SK_Eff_DecRateSupportType, on each targeted card. The index-only
 * overload gathers targets through the skill's SkillTarget and forwards them to the list overload,
 * which runs ExeEffDecreaseRateSupportType. That method derives a negative fraction from the skill
 * data, adjusts it per card by passive type, and stores it through AddDecCardSkillEffect; no stat
 * is modified directly here.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 자원/지원스킬의 강화량 비율 감소
/// </summary>
public class SK_Eff_DecRateSupportType : SK_Eff_Base
{
    public SK_Eff_DecRateSupportType()
    {
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv)
    {
        List<Card> TargetList = new List<Card>();
        // GetTargetList fills the new list by ref; an empty list means no effects are registered.
        _CardSkill.SkillTarget.GetTargetList(_CardSkill, ref TargetList);
        ExecuteSkillEffect(_CardSkill, TargetList, index, SkillLv);
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
    {

    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        ExeEffDecreaseRateSupportType(_CardSkill, TargetList, index, SkillLv);
    }

    /// <summary>
    /// 자원/지원스킬의 강화량 비율 감소
    /// </summary>
    private void ExeEffDecreaseRateSupportType(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill _Skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
        // The calculated value is negated into a reduction, e.g. 22 becomes -22.
        float effValue = -NumValCalculator.CalcSkillEffectValue(_Skill, index, _CardSkill.CardLevel, SkillLv);

        // Converts the percentage to a fraction: -22 becomes -0.22.
        effValue = effValue / 100.0f;

        eSKEFFECT eSkillEffect = eSKEFFECT.SK_Eff_DecRateSupportType;
        foreach (Card card in TargetList)
        {
            float _effValue = effValue;
            // A per-card copy keeps passive-type adjustments from spreading between targets.
            _effValue = GetEffectValueByPassiveTypeSkill(card, _Skill.ePassiveType, _effValue);

            bool isEffectShow = true;
            SKCardEffect skillEffect = null;

            // AddDecCardSkillEffect can clear isEffectShow by ref when the effect does not apply
            // to this card.
            skillEffect = AddDecCardSkillEffect(ref isEffectShow, _CardSkill, card, _Skill, eSkillEffect, _effValue, SkillLv);
            // 효과 적용을 못했으면 다음 으로 
            if (isEffectShow == false)
            {
                continue;
            }
        }

        // The logged value is the base fraction, not the per-card ones.
        Debug.Log(string.Format("SkillEffect {0} Value is {1}.", eSkillEffect.ToString(), effValue));
    }
}
