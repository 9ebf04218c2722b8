/*
 * Applies an SK_Eff_DecRateDamageToMe reduction to a skill's targets. The target-less overload
 * resolves targets via SkillTarget and passes them on; the list overload forwards to the worker,
 * and the player overload has an empty body. The worker fetches the skill, derives one negative
 * fraction, then adjusts and registers it for each card.
 */
using System.Collections.Generic;

public class SK_Eff_DecRateDamageToMe : SK_Eff_Base
{
    public SK_Eff_DecRateDamageToMe()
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
        ExeEffDecreaseRateDamageToMe(_CardSkill, TargetList, index, SkillLv);
    }

    private void ExeEffDecreaseRateDamageToMe(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill idx = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
        // The minus sign makes the stored value negative: 30 becomes -0.3 after the divide.
        float value = -NumValCalculator.CalcSkillEffectValue(idx, index, _CardSkill.CardLevel, SkillLv);
        value /= 100f;
        eSKEFFECT skEffect = eSKEFFECT.SK_Eff_DecRateDamageToMe;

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

        // skEffect.ToString() keeps the logged name in step with the enum member set above; the
        // value shown is the unadjusted base.
        UnityEngine.Debug.Log(string.Format("SkillEffect {0} Value is {1}.", skEffect.ToString(), value));
    }
}
