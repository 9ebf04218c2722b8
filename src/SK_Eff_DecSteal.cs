/*
 * Registers a steal reduction, tagged SK_Eff_DecSteal, on each targeted card. The index-only
 * overload resolves targets through the skill's SkillTarget and passes them to the list overload,
 * which runs ExeEffDecreaseSteal. The negated value is kept as a whole amount rather than a
 * fraction, adjusted per card by passive type, and stored via AddDecCardSkillEffect.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 절도 감소
/// </summary>
public class SK_Eff_DecSteal : SK_Eff_Base
{
    public SK_Eff_DecSteal()
    {
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv)
    {
        List<Card> TargetList = new List<Card>();
        // GetTargetList writes the targets into the fresh list by ref.
        _CardSkill.SkillTarget.GetTargetList(_CardSkill, ref TargetList);
        ExecuteSkillEffect(_CardSkill, TargetList, index, SkillLv);
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
    {

    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        ExeEffDecreaseSteal(_CardSkill, TargetList, index, SkillLv);
    }

    /// <summary>
    /// 절도 감소
    /// </summary>
    private void ExeEffDecreaseSteal(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill _Skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
        // The value is negated with no division by 100, so a calculated 3 stays a flat -3.
        float effValue = -NumValCalculator.CalcSkillEffectValue(_Skill, index, _CardSkill.CardLevel, SkillLv);

        eSKEFFECT eSkillEffect = eSKEFFECT.SK_Eff_DecSteal;
        foreach (Card card in TargetList)
        {
            float _effValue = effValue;
            // The per-card copy keeps passive-type adjustments separate between targets.
            _effValue = GetEffectValueByPassiveTypeSkill(card, _Skill.ePassiveType, _effValue);

            bool isEffectShow = true;
            SKCardEffect skillEffect = null;

            // Through the ref flag, AddDecCardSkillEffect reports when this card was not affected.
            skillEffect = AddDecCardSkillEffect(ref isEffectShow, _CardSkill, card, _Skill, eSkillEffect, _effValue, SkillLv);
            // 효과 적용을 못했으면 다음 으로 
            if (isEffectShow == false)
            {
                continue;
            }
        }

        // The logged value is the unadjusted base amount.
        Debug.Log(string.Format("SkillEffect SK_Eff_DecSteal Value is {0}.", effValue));
    }
}
