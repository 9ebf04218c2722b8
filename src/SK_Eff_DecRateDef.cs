/*
 * Registers a defence-rate reduction, tagged SK_Eff_DecRateDef, on each targeted card. The
 * index-only overload collects targets through the skill's SkillTarget and forwards them to the
 * list overload, which runs ExeEffDecreaseRateDef. That method derives a negative fraction from
 * the skill data, adjusts it per card by passive type, and records it with AddDecCardSkillEffect,
 * leaving the stat change itself to that stored effect.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 방어 비율 감소
/// </summary>
public class SK_Eff_DecRateDef : SK_Eff_Base
{
    public SK_Eff_DecRateDef()
    {
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv)
    {
        List<Card> TargetList = new List<Card>();
        // Targets are gathered fresh on every call into a new list that is filled by ref.
        _CardSkill.SkillTarget.GetTargetList(_CardSkill, ref TargetList);
        ExecuteSkillEffect(_CardSkill, TargetList, index, SkillLv);
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
    {

    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        ExeEffDecreaseRateDef(_CardSkill, TargetList, index, SkillLv);
    }

    /// <summary>
    /// 방어 비율 감소
    /// </summary>
    private void ExeEffDecreaseRateDef(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill _Skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
        // The calculator's value is negated to make it a decrease, e.g. 20 becomes -20.
        float effValue = -NumValCalculator.CalcSkillEffectValue(_Skill, index, _CardSkill.CardLevel, SkillLv);

        // Turns the percentage into a fraction: -20 becomes -0.2.
        effValue = effValue / 100.0f;

        eSKEFFECT eSkillEffect = eSKEFFECT.SK_Eff_DecRateDef;
        foreach (Card card in TargetList)
        {
            float _effValue = effValue;
            // The per-card copy lets each target's passive type change its own value without
            // affecting other cards.
            _effValue = GetEffectValueByPassiveTypeSkill(card, _Skill.ePassiveType, _effValue);

            bool isEffectShow = true;
            SKCardEffect skillEffect = null;

            // isEffectShow goes in by ref, and the helper can set it to false when the effect does
            // not take hold.
            skillEffect = AddDecCardSkillEffect(ref isEffectShow, _CardSkill, card, _Skill, eSkillEffect, _effValue, SkillLv);
            // 효과 적용을 못했으면 다음 으로 
            if (isEffectShow == false)
            {
                continue;
            }
        }

        // The logged value is the base fraction before any passive-type adjustment.
        Debug.Log(string.Format("SkillEffect SK_Eff_DecRateDef Value is {0}.", effValue));
    }
}
