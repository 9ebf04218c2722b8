/*
 * Applies the SK_Eff_DecRateDamage effect to target cards. Called without a list, it gathers
 * targets through SkillTarget and forwards them; the User overload is empty. The effect value is
 * the calculated skill value, negated and divided by 100. For cards where ValidCreateSkill is
 * false, an existing passive effect of this skill with a lower value wins and is refreshed,
 * skipping the card, while any other such effect is removed. Remaining cards either stack the
 * value onto a found add-on effect or get a new SKCardEffect appended.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Eff_DecRateDamage : SK_Eff_Base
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
        ExeEffDecreaseRateDamageToMe(_CardSkill, TargetList, index, SkillLv);
    }
    private void ExeEffDecreaseRateDamageToMe(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);

        // The minus sign stores the reduction as a negative value. For example, a calculated 10
        // yields -10 here and -0.1 after the division.
        float SkillEff = -NumValCalculator.CalcSkillEffectValue(skill, index, _CardSkill.CardInfo.data.Lv, SkillLv); // 계산된 값을 넣는다.
        SkillEff /= 100; // 수치는 %단위이기 때문에 100을 나눠준다.

        eSKEFFECT eEffect = eSKEFFECT.SK_Eff_DecRateDamage;

        foreach (Card targetCard in TargetList) // 대상 카드들에 SkillEffect를 넣어준다.
        {
            if (!targetCard.ValidCreateSkill(skill))
            {
                SKCardEffect skEffect = targetCard.GetPassiveSKCardEffect(eEffect, skill.Sk_ID);
                // Lower negative values are stronger. An existing -0.2 against a new -0.1 is only
                // refreshed. An existing -0.05, or an equal -0.1, is removed and the new value is
                // applied below.
                if (skEffect != null && skEffect.EffectValue < SkillEff)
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

            // Reached when creation is allowed or after a weaker passive effect was dropped. Only
            // one path follows: superposing onto the found effect, or adding a new one.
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
        Debug.Log(string.Format("SkillEffect SK_Eff_DecRateDamage Value is {0}.", SkillEff));

    }
}
