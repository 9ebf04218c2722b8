/*
 * Registers a percentage reduction, tagged SK_Eff_DecRateDebuffType, on every card a skill
 * targets. The three-argument ExecuteSkillEffect resolves targets through the skill's SkillTarget
 * and passes them to the list overload, which runs ExeEffDecreaseRateDebuffType. That method reads
 * the Skill record, turns the calculated value into a negative fraction, lets each card's passive
 * type adjust it, and hands it to the base class's AddDecCardSkillEffect; no card stat is changed
 * here directly.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 하강目 상태이상효과 비률
/// </summary>
public class SK_Eff_DecRateDebuffType : SK_Eff_Base
{
    public SK_Eff_DecRateDebuffType()
    {
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv)
    {
        List<Card> TargetList = new List<Card>();
        // GetTargetList fills the new list through ref; if it stays empty, the effect loop simply
        // does nothing.
        _CardSkill.SkillTarget.GetTargetList(_CardSkill, ref TargetList);
        ExecuteSkillEffect(_CardSkill, TargetList, index, SkillLv);
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
    {

    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        ExeEffDecreaseRateDebuffType(_CardSkill, TargetList, index, SkillLv);
    }

    /// <summary>
    /// 하강目 상태이상효과 비률 증가
    /// </summary>
    private void ExeEffDecreaseRateDebuffType(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill _Skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
        // The result is negated so that a positive table value becomes a reduction, e.g. 15
        // becomes -15.
        float effValue = -NumValCalculator.CalcSkillEffectValue(_Skill, index, _CardSkill.CardLevel, SkillLv);

        // Converts the percentage to a fraction: -15 becomes -0.15.
        effValue = effValue / 100.0f;

        eSKEFFECT eSkillEffect = eSKEFFECT.SK_Eff_DecRateDebuffType;
        foreach (Card card in TargetList)
        {
            float _effValue = effValue;
            // Each card starts from the shared base value, so one card's passive-type adjustment
            // never carries over to the next.
            _effValue = GetEffectValueByPassiveTypeSkill(card, _Skill.ePassiveType, _effValue);
                        
            bool isEffectShow = true;
            SKCardEffect skillEffect = null;

            // The call passes isEffectShow by ref, so AddDecCardSkillEffect can clear it when the
            // effect is not applied to this card.
            skillEffect = AddDecCardSkillEffect(ref isEffectShow, _CardSkill, card, _Skill, eSkillEffect, _effValue, SkillLv);
            // 효과 적용을 못했으면 다음 으로 
            if (isEffectShow == false)
            {
                continue;
            }
        }

        // Logs the shared base value, not the per-card adjusted values.
        Debug.Log(string.Format("SkillEffect {0} Value is {1}.", eSkillEffect.ToString(), effValue));
    }
}
