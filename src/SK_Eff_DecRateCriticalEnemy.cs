/*
 * Applies the SK_Eff_DecRateCriticalEnemy effect to target cards. The overload without a list
 * collects targets through SkillTarget.GetTargetList and forwards them; the User overload is
 * empty. The effect value is the calculated skill value, negated and divided by 100. When
 * ValidCreateSkill is false for a card, an existing passive effect of this skill with a lower
 * value is refreshed and the card is skipped; otherwise that effect is dropped. Each remaining
 * card then either superposes the value onto a found add-on effect or gets a fresh SKCardEffect.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Eff_DecRateCriticalEnemy : SK_Eff_Base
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
        ExeEffDecreaseRateCriticalEnemy(_CardSkill, TargetList, index, SkillLv);
    }

    private void ExeEffDecreaseRateCriticalEnemy(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);

        // The negation makes the stored value negative. A calculated 15 becomes -15 here and then
        // -0.15.
        float SkillEff = -NumValCalculator.CalcSkillEffectValue(skill, index, _CardSkill.CardInfo.data.Lv, SkillLv); // 계산된 값을 넣는다.
        SkillEff /= 100; // 수치는 %단위이기 때문에 100을 나눠준다.

        eSKEFFECT eEffect = eSKEFFECT.SK_Eff_DecRateCriticalEnemy;

        foreach (Card targetCard in TargetList) // 대상 카드들에 SkillEffect를 넣어준다.
        {
            if (!targetCard.ValidCreateSkill(skill))
            {
                SKCardEffect skEffect = targetCard.GetPassiveSKCardEffect(eEffect, skill.Sk_ID);
                // Among negative values, lower means stronger. An existing -0.25 beats a new
                // -0.15, so it is only refreshed. A weaker or equal existing value is removed so
                // the new one can be applied.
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

            // Runs either when creation is allowed or after the weaker passive effect is gone. A
            // found add-on effect is stacked; otherwise a new effect is appended to ListSKEffect.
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
        Debug.Log(string.Format("SkillEffect SK_Eff_DecRateCriticalEnemy Value is {0}.", SkillEff));
    }

}
