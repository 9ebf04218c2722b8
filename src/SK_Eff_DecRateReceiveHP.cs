/*
 * Registers a reduction in received recovery, tagged SK_Eff_DecRateReceiveHP, on each targeted
 * card. The index-only overload gathers targets through the skill's SkillTarget and forwards them
 * to the list overload, which runs ExeEffDecreaseRateReceiveHP. That method converts the skill
 * value into a negative fraction, adjusts it per card by passive type, and stores it through
 * AddDecCardSkillEffect; current HP is not changed here.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 회복량 비율 감소
/// </summary>
public class SK_Eff_DecRateReceiveHP : SK_Eff_Base
{
    public SK_Eff_DecRateReceiveHP()
    {
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv)
    {
        List<Card> TargetList = new List<Card>();
        // Targets are gathered into a fresh list filled by ref.
        _CardSkill.SkillTarget.GetTargetList(_CardSkill, ref TargetList);
        ExecuteSkillEffect(_CardSkill, TargetList, index, SkillLv);
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
    {

    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        ExeEffDecreaseRateReceiveHP(_CardSkill, TargetList, index, SkillLv);
    }

    /// <summary>
    /// 회복량 비율 감소
    /// </summary>
    private void ExeEffDecreaseRateReceiveHP(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill _Skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
        // Negation makes the value a decrease, e.g. 40 becomes -40.
        float effValue = -NumValCalculator.CalcSkillEffectValue(_Skill, index, _CardSkill.CardLevel, SkillLv);

        // The percentage becomes a fraction: -40 becomes -0.4.
        effValue = effValue / 100.0f;

        eSKEFFECT eSkillEffect = eSKEFFECT.SK_Eff_DecRateReceiveHP;
        foreach (Card card in TargetList)
        {
            float _effValue = effValue;
            // A per-card copy keeps each target's passive-type adjustment separate.
            _effValue = GetEffectValueByPassiveTypeSkill(card, _Skill.ePassiveType, _effValue);

            bool isEffectShow = true;
            SKCardEffect skillEffect = null;

            // isEffectShow is passed by ref so AddDecCardSkillEffect can mark this card as not
            // affected.
            skillEffect = AddDecCardSkillEffect(ref isEffectShow, _CardSkill, card, _Skill, eSkillEffect, _effValue, SkillLv);
            // 효과 적용을 못했으면 다음 으로 
            if (isEffectShow == false)
            {
                continue;
            }
        }

        // The logged value is the base fraction before per-card adjustment.
        Debug.Log(string.Format("SkillEffect {0} Value is {1}.", eSkillEffect.ToString(), effValue));
    }
}
