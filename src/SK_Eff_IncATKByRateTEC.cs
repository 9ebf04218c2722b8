/*
 * Registers an attack increase, tagged SK_Eff_IncATKByRateTEC, on each card the skill targets. The
 * index-only overload resolves targets through the skill's SkillTarget and passes them to the list
 * overload, which runs ExeEffIncATKByRateTEC. That method keeps the calculated value positive,
 * scales it to a fraction, lets each card's passive type adjust it, and registers it with
 * AddIncCardSkillEffect.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 전투력에 비례한 공격력 상승
/// </summary>
public class SK_Eff_IncATKByRateTEC : SK_Eff_Base
{
    public SK_Eff_IncATKByRateTEC()
    {
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv)
    {
        List<Card> TargetList = new List<Card>();
        // GetTargetList fills the fresh list by ref; if it stays empty, nothing is registered.
        _CardSkill.SkillTarget.GetTargetList(_CardSkill, ref TargetList);
        ExecuteSkillEffect(_CardSkill, TargetList, index, SkillLv);
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
    {

    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        ExeEffIncATKByRateTEC(_CardSkill, TargetList, index, SkillLv);
    }

    private void ExeEffIncATKByRateTEC(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill _Skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
        // No negation here, so the stored effect is an increase.
        float effValue = NumValCalculator.CalcSkillEffectValue(_Skill, index, _CardSkill.CardLevel, SkillLv);

        // The percentage becomes a fraction: 35 becomes 0.35.
        effValue = effValue / 100.0f;

        eSKEFFECT eSkillEffect = eSKEFFECT.SK_Eff_IncATKByRateTEC;
        foreach (Card card in TargetList)
        {
            float _effValue = effValue;
            // Each target adjusts its own copy of the base value by passive type.
            _effValue = GetEffectValueByPassiveTypeSkill(card, _Skill.ePassiveType, _effValue);

            bool isEffectShow = true;
            SKCardEffect skillEffect = null;

            // AddIncCardSkillEffect receives isEffectShow by ref and may set it to false when the
            // effect is not applied.
            skillEffect = AddIncCardSkillEffect(ref isEffectShow, _CardSkill, card, _Skill, eSkillEffect, _effValue, SkillLv);
            // 효과 적용을 못했으면 다음 으로 
            if (isEffectShow == false)
            {
                continue;
            }
        }

        // The base fraction is logged, not the adjusted per-card values.
        Debug.Log(string.Format("SkillEffect SK_Eff_IncATKByRateTEC Value is {0}.", effValue));
    }
}
