/*
 * Registers an attack increase, tagged SK_Eff_IncATKByRatePASS, on each targeted card. The
 * index-only overload collects targets through the skill's SkillTarget and forwards them to the
 * list overload, which runs the private worker. Unlike the decrease effects, the value keeps its
 * sign, is scaled to a fraction, adjusted per card by passive type, and registered through
 * AddIncCardSkillEffect.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 패스 비율에따른 배틀의지량 비례 공격력 증가
/// </summary>
public class SK_Eff_IncATKByRatePASS : SK_Eff_Base
{
    public SK_Eff_IncATKByRatePASS()
    {
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv)
    {
        List<Card> TargetList = new List<Card>();
        // Targets are gathered into a new list that is filled by ref.
        _CardSkill.SkillTarget.GetTargetList(_CardSkill, ref TargetList);
        ExecuteSkillEffect(_CardSkill, TargetList, index, SkillLv);
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
    {

    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        ExeEffIncATKByRateATK(_CardSkill, TargetList, index, SkillLv);
    }

    private void ExeEffIncATKByRateATK(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill _Skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
        // The sign is kept, so a positive table value is an increase.
        float effValue = NumValCalculator.CalcSkillEffectValue(_Skill, index, _CardSkill.CardLevel, SkillLv);

        // Percentage to fraction: 20 becomes 0.2.
        effValue = effValue / 100.0f;

        eSKEFFECT eSkillEffect = eSKEFFECT.SK_Eff_IncATKByRatePASS;
        foreach (Card card in TargetList)
        {
            float _effValue = effValue;
            // Each card gets its own copy, so passive-type adjustments do not carry over between
            // targets.
            _effValue = GetEffectValueByPassiveTypeSkill(card, _Skill.ePassiveType, _effValue);

            bool isEffectShow = true;
            SKCardEffect skillEffect = null;

            // The increase helper is used here, and it can clear isEffectShow by ref when the
            // effect does not take hold.
            skillEffect = AddIncCardSkillEffect(ref isEffectShow, _CardSkill, card, _Skill, eSkillEffect, _effValue, SkillLv);
            // 효과 적용을 못했으면 다음 으로 
            if (isEffectShow == false)
            {
                continue;
            }
        }

        // Logs the base fraction before any per-card adjustment.
        Debug.Log(string.Format("SkillEffect SK_Eff_IncATKByRatePASS Value is {0}.", effValue));
    }
}
