/*
 * Applies the SK_Eff_IncRateDamage effect to target cards. The overload without a list gathers
 * targets through the skill's SkillTarget and forwards them; the User overload does nothing.
 * Unlike the reduction effects, the value stays positive: the calculated skill value divided by
 * 100. When ValidCreateSkill is false, an existing passive effect of this skill that is at least
 * as strong is refreshed and the card is skipped; a weaker one is removed. Each remaining card
 * stacks the value onto a found add-on effect or receives a new SKCardEffect.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Eff_IncRateDamage : SK_Eff_Base
{
    public override void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv)
    {
        List<Card> listTargetCard = new List<Card>();
        _CardSkill.SkillTarget.GetTargetList(_CardSkill, ref listTargetCard);
        ExecuteSkillEffect(_CardSkill, listTargetCard, index, SkillLv);
    }
    public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv) { }
    public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        ExeEffIncreaseRateDamage(_CardSkill, TargetList, index, SkillLv);
    }
    private void ExeEffIncreaseRateDamage(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);

        // No negation here, so the value is a positive fraction. For example, a calculated 25
        // becomes 0.25 after the next line.
        float SkillEff = NumValCalculator.CalcSkillEffectValue(skill, index, _CardSkill.CardInfo.data.Lv, SkillLv); // 계산된 값을 넣는다.
        SkillEff /= 100; // 수치는 %단위이기 때문에 100을 나눠준다.

        eSKEFFECT eEffect = eSKEFFECT.SK_Eff_IncRateDamage;

        foreach (Card targetCard in TargetList) // 대상 카드들에 SkillEffect를 넣어준다.
        {
            if (!targetCard.ValidCreateSkill(skill))
            {
                SKCardEffect skEffect = targetCard.GetPassiveSKCardEffect(eEffect, skill.Sk_ID);
                // Positive values compare the other way round, and equal values count as well. An
                // existing 0.3 or 0.25 against a new 0.25 is refreshed and kept. An existing 0.2
                // is removed and replaced.
                if (skEffect != null && skEffect.EffectValue >= SkillEff)
                {
                    skEffect.SetEffectRefresh(skill, _CardSkill);
                    continue;
                }
                else
                {
                    if (skEffect != null)
                        targetCard.ListSKEffect.Remove(skEffect);
                }
            }

            // Reached when creation is allowed or after a weaker passive effect was removed. A
            // found add-on effect takes the value by superposition; otherwise a new effect is
            // added.
            SKCardEffect skEff = (SKCardEffect)targetCard.IsHaveAddOnSkillEffect(skill, eEffect);

            if (skEff != null)
            {
                targetCard.SetSuperPositionSKEffect(_CardSkill, skEff, SkillEff);
            }
            else
            {
                SKCardEffect newSKCardEffect = new SKCardEffect();
                newSKCardEffect.SetSKCardEffect(_CardSkill, eEffect, SkillEff, targetCard);
                targetCard.ListSKEffect.Add(newSKCardEffect);
            }
        }
        Debug.Log(string.Format("SkillEffect SK_Eff_IncRateDamage Value is {0}.", SkillEff));
    }
}
