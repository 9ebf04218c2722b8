/*
 * Registers an SK_Eff_DecRateDamageYellowElement reduction on each card a skill targets. When
 * called without a list, targets are collected from the skill's SkillTarget and sent through the
 * list overload to the worker. The worker reads the skill record by SkillId, turns the calculated
 * value into a negative fraction, and for each target adjusts it for passives and records it with
 * AddDecCardSkillEffect.
 */
using System.Collections.Generic;

public class SK_Eff_DecRateDamageYellowElement : SK_Eff_Base
{
    public SK_Eff_DecRateDamageYellowElement()
    {
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv)
    {
        List<Card> TargetList = new List<Card>();
        _CardSkill.SkillTarget.GetTargetList(_CardSkill, ref TargetList);

        ExecuteSkillEffect(_CardSkill, TargetList, index, SkillLv);
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
    {
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        ExeEffDecRateDamageYellowElement(_CardSkill, TargetList, index, SkillLv);
    }

    private void ExeEffDecRateDamageYellowElement(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill idx = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
        // For example, a calculator result of 6 becomes -0.06.
        float value = -NumValCalculator.CalcSkillEffectValue(idx, index, _CardSkill.CardLevel, SkillLv);
        value /= 100f;
        eSKEFFECT skEffect = eSKEFFECT.SK_Eff_DecRateDamageYellowElement;


        foreach (Card card in TargetList)
        {
            float real_value = value;
            real_value = GetEffectValueByPassiveTypeSkill(card, idx.ePassiveType, real_value);

            bool Isnew = true;
            SKCardEffect newSkInst = null;
            {
                newSkInst = AddDecCardSkillEffect(ref Isnew, _CardSkill, card, idx, skEffect, real_value, SkillLv);
                if (!Isnew) continue;
            }
        }

        // Only the base value is logged, not the per-card amounts.
        UnityEngine.Debug.Log(string.Format("SkillEffect SK_Eff_DecRateDamageYellowElement Value is {0}.", value));
    }
}
