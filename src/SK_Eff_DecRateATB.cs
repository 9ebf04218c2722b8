/*
 * Pushes back the ATB of targeted cards and records an SK_Eff_DecRateATB effect on each. Targets
 * come from the skill when none are passed in, and the list overload forwards to the worker. For
 * each card the worker adjusts the shared base fraction for passives, registers the effect,
 * changes card.ATB, then refreshes that card's battle panel if one is found.
 */
using System.Collections.Generic;

public class SK_Eff_DecRateATB : SK_Eff_Base
{
    public SK_Eff_DecRateATB()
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
        ExeEffDecreaseATB(_CardSkill, TargetList, index, SkillLv);
    }

    private void ExeEffDecreaseATB(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill idx = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
        float value = -NumValCalculator.CalcSkillEffectValue(idx, index, _CardSkill.CardLevel, SkillLv);
        value /= 100f;
        eSKEFFECT skEffect = eSKEFFECT.SK_Eff_DecRateATB;

        foreach (Card card in TargetList)
        {
            float real_value = value;
            real_value = GetEffectValueByPassiveTypeSkill(card, idx.ePassiveType, real_value);

            bool Isnew = true;
            SKCardEffect newSkInst = null;
            {
                newSkInst = AddDecCardSkillEffect(ref Isnew, _CardSkill, card, idx, skEffect, real_value, SkillLv);
                // When Isnew comes back false, this card gets neither the ATB change nor the panel
                // refresh.
                if (!Isnew) continue;
            }

            // The fraction scales 3000: -0.15 gives -450, and the int cast truncates toward zero,
            // so -0.1234 gives -370.
            float ATB = (float)3000 * real_value;
            card.ATB += (int)ATB;

            User player;

            if (card.IsUserPlayerCard())
                player = Singleton<BattleInfo>.Instance.UserPlayer;
            else
                player = Singleton<BattleInfo>.Instance.RivalPlayer;

            // Without a CardPanelManager the ATB still changes, but no panel is updated.
            if (CardPanelManager.Instance != null)
            {
                BattleCard battleCard = CardPanelManager.Instance.GetBattleCard(player, card);

                if (battleCard != null)
                    battleCard.UpdateATB();
            }
        }

        UnityEngine.Debug.Log(string.Format("SkillEffect SK_Eff_DecRateATB Value is {0}.", value));
    }
}
