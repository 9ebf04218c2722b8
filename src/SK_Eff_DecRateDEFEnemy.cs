/*
 * Applies the SK_Eff_DecRateDEFEnemy effect to target cards. The overload without a list fills a
 * target list from the skill's SkillTarget and hands it to the list overload; the User overload
 * does nothing. The value comes from NumValCalculator, negated and scaled from percent to a
 * fraction. Where ValidCreateSkill refuses a card, a stronger existing passive effect of this
 * skill is refreshed and kept, and any other one is removed. Cards that get this far then have the
 * value superposed onto a matching add-on effect, or receive a new SKCardEffect.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Eff_DecRateDEFEnemy : SK_Eff_Base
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
        ExeEffDecreaseRateDEFEnemy(_CardSkill, TargetList, index, SkillLv);
    }

    private void ExeEffDecreaseRateDEFEnemy(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);

        // Negated so the reduction is stored as a negative value. A calculated 30 gives -30 and
        // then -0.3.
        float SkillEff = -NumValCalculator.CalcSkillEffectValue(skill, index, _CardSkill.CardInfo.data.Lv, SkillLv); // 계산된 값을 넣는다.
        SkillEff /= 100; // 수치는 %단위이기 때문에 100을 나눠준다.

        eSKEFFECT eEffect = eSKEFFECT.SK_Eff_DecRateDEFEnemy;

        foreach (Card targetCard in TargetList) // 대상 카드들에 SkillEffect를 넣어준다.
        {
            if (!targetCard.ValidCreateSkill(skill))
            {
                SKCardEffect skEffect = targetCard.GetPassiveSKCardEffect(eEffect, skill.Sk_ID);
                // With negative values, the smaller one is the larger reduction. An existing -0.4
                // against a new -0.3 is refreshed and the card is skipped. An existing -0.3 or
                // -0.2 fails the strict comparison and is removed.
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

            // Reached after creation is allowed or a weaker passive effect was removed.
            // IsHaveAddOnSkillEffect decides between stacking the value and adding a new effect.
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
        Debug.Log(string.Format("SkillEffect SK_Eff_DecRateDEFEnemy Value is {0}.", SkillEff));
    }

}
