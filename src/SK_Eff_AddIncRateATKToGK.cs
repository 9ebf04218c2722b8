/*
 * Puts an SK_Eff_AddIncRateATKToGK effect on every targeted card. The rate for each card is
 * adjusted by the card's passive-type multiplier. Nothing else on the cards is changed here; the
 * result rests entirely on the effect that the base class's AddIncCardSkillEffect creates or
 * stacks. The player overload is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class SK_Eff_AddIncRateATKToGK : SK_Eff_Base
{

    public SK_Eff_AddIncRateATKToGK()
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
        ExeEffAddDamageToGK(_CardSkill, TargetList, index, SkillLv);
    }
    void ExeEffAddDamageToGK(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {

        // 効果値の算出
        Skill SkillData = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
        float EffectValue = NumValCalculator.CalcSkillEffectValue(SkillData, index, _CardSkill.CardLevel, SkillLv);
        // The percentage becomes a rate: 30 becomes 0.3.
        EffectValue /= 100;

        // デバッグ用
        eSKEFFECT eEffect = eSKEFFECT.SK_Eff_AddIncRateATKToGK;

        foreach (Card card in TargetList)
        {
            float IncValue = EffectValue;
            // 効果値の算出
            IncValue = GetEffectValueByPassiveTypeSkill(card, SkillData.ePassiveType, IncValue);
            bool enabled = true;
            SKCardEffect findEffect = null;
            findEffect = AddIncCardSkillEffect(ref enabled, _CardSkill, card, SkillData, eEffect, IncValue, SkillLv);
            // The loop body ends after this check, so skipping here changes nothing.
            if (!enabled)
            {
                continue;
            }
        }
        Debug.Log(string.Format("SkillEffect SK_Eff_AddDamageToGK Value is {0}.", EffectValue));
    }
}
