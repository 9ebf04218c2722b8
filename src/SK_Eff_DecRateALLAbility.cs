/*
 * Registers an SK_Eff_DecRateALLAbility reduction on the cards a skill targets. The target-less
 * overload gathers targets from the skill and reuses the list overload, which hands off to the
 * private worker; the player overload has an empty body. The worker computes one base fraction and
 * adjusts it separately for each card before registering it.
 */
using System.Collections.Generic;

public class SK_Eff_DecRateALLAbility : SK_Eff_Base
{
    public SK_Eff_DecRateALLAbility()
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
        ExeEffDecRateALLAbility(_CardSkill, TargetList, index, SkillLv);
    }

    private void ExeEffDecRateALLAbility(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill idx = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
        // Negation plus the divide by 100 turns a calculator result of 25 into -0.25.
        float value = -NumValCalculator.CalcSkillEffectValue(idx, index, _CardSkill.CardLevel, SkillLv);
        value /= 100f;
        eSKEFFECT skEffect = eSKEFFECT.SK_Eff_DecRateALLAbility;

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

        // Only the unadjusted base value is logged.
        UnityEngine.Debug.Log(string.Format("SkillEffect {0} Value is {1}.", skEffect.ToString(), value));
    }
}
