/*
 * Applies the SK_Eff_DecRateCounterEnemy effect to target cards. The overload without a target
 * list gathers targets through the skill's SkillTarget and forwards to the list overload; the User
 * overload does nothing. The value is the calculated skill value, negated and turned from percent
 * into a fraction. For each card, a blocked creation either refreshes a weaker existing passive
 * effect or removes it. The card then gets the value stacked onto a matching add-on effect, or
 * gets a new SKCardEffect.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Eff_DecRateCounterEnemy : SK_Eff_Base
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
        ExeEffDecreaseRateCounterEnemy(_CardSkill, TargetList, index, SkillLv);
    }

    private void ExeEffDecreaseRateCounterEnemy(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);

        // The value is negated, so the reduction is stored as a negative number. For example, a
        // calculated 20 becomes -20 here and -0.2 after the next line.
        float SkillEff = -NumValCalculator.CalcSkillEffectValue(skill, index, _CardSkill.CardInfo.data.Lv, SkillLv); // 계산된 값을 넣는다.
        SkillEff /= 100; // 수치는 %단위이기 때문에 100을 나눠준다.

        eSKEFFECT eEffect = eSKEFFECT.SK_Eff_DecRateCounterEnemy;

        foreach (Card targetCard in TargetList) // 대상 카드들에 SkillEffect를 넣어준다.
        {
            if (!targetCard.ValidCreateSkill(skill))
            {
                SKCardEffect skEffect = targetCard.GetPassiveSKCardEffect(eEffect, skill.Sk_ID);
                // Because values are negative, a lower EffectValue is the stronger reduction. An
                // existing -0.3 against a new -0.2 is refreshed and the card is skipped. An
                // existing -0.1, or an equal -0.2, is removed and replaced below.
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

            // Reached when ValidCreateSkill is true or after a weaker passive effect was removed.
            // Only one of the two paths below runs: stacking onto the found effect, or adding a
            // new one.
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
        Debug.Log(string.Format("SkillEffect SK_Eff_DecRateCounterEnemy Value is {0}.", SkillEff));
    }

}
