/*
 * Registers a penetration-rate reduction, tagged SK_Eff_DecRatePenetration, on each card the skill
 * targets. The index-only overload resolves targets through the skill's SkillTarget and passes
 * them on to the list overload, which runs ExeEffDecRatePenetration. That method turns the skill's
 * calculated value into a negative fraction, lets each card's passive type adjust it, and records
 * it with AddDecCardSkillEffect.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 관통 비율 감소
/// </summary>
public class SK_Eff_DecRatePenetration : SK_Eff_Base
{
    public SK_Eff_DecRatePenetration()
    {
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv)
    {
        List<Card> TargetList = new List<Card>();
        // GetTargetList writes into the new list by ref.
        _CardSkill.SkillTarget.GetTargetList(_CardSkill, ref TargetList);
        ExecuteSkillEffect(_CardSkill, TargetList, index, SkillLv);
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
    {

    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        ExeEffDecRatePenetration(_CardSkill, TargetList, index, SkillLv);
    }

    /// <summary>
    /// 관통 비율 감소
    /// </summary>
    private void ExeEffDecRatePenetration(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill _Skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
        // The sign is flipped so that the stored effect is a decrease, e.g. 12 becomes -12.
        float effValue = -NumValCalculator.CalcSkillEffectValue(_Skill, index, _CardSkill.CardLevel, SkillLv);

        // Percentage to fraction: -12 becomes -0.12.
        effValue = effValue / 100.0f;

        eSKEFFECT eSkillEffect = eSKEFFECT.SK_Eff_DecRatePenetration;
        foreach (Card card in TargetList)
        {
            float _effValue = effValue;
            // Each card adjusts its own copy, so the base value stays the same for every target.
            _effValue = GetEffectValueByPassiveTypeSkill(card, _Skill.ePassiveType, _effValue);

            bool isEffectShow = true;
            SKCardEffect skillEffect = null;

            // Through the ref flag, the helper signals when the effect was not applied to this
            // card.
            skillEffect = AddDecCardSkillEffect(ref isEffectShow, _CardSkill, card, _Skill, eSkillEffect, _effValue, SkillLv);
            // 효과 적용을 못했으면 다음 으로 
            if (isEffectShow == false)
            {
                continue;
            }
        }

        // The enum name and the base fraction are logged before any passive-type adjustment.
        Debug.Log(string.Format("SkillEffect {0} Value is {1}.", eSkillEffect.ToString(), effValue));
    }
}
