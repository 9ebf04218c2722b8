/*
 * Drains ATB from each target of a skill and adds the total to the casting card. The skill value
 * is treated as a percentage, adjusted per target by passive bonuses, then scaled by 3000 and
 * truncated to give the ATB taken. Each target is registered through AddIncCardSkillEffect and
 * skipped if refused. Afterwards an effect record is added to the caster's own ListSKEffect, the
 * caster gains the summed ATB, and panels refresh when CardPanelManager exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class SK_Eff_AbsorbRateATB : SK_Eff_Base
{
    public override void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv)
    {
        List<Card> TargetList = new List<Card>();
        _CardSkill.SkillTarget.GetTargetList(_CardSkill, ref TargetList);
        ExecuteSkillEffect(_CardSkill, TargetList, index, SkillLv);
    }

    /// <summary>
    /// The player-targeted variant does nothing for this effect.
    /// </summary>
    public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
    {

    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        ExeEffAbsorbRateATB(_CardSkill, TargetList, index, SkillLv);
    }

    void ExeEffAbsorbRateATB(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv )
    {
        Skill skillInfo = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);

        float fFinalValue = NumValCalculator.CalcSkillEffectValue(skillInfo, index, _CardSkill.CardLevel, SkillLv);
        // Dividing by 100 turns a percentage into a fraction, so 10 becomes 0.1.
        fFinalValue /= 100.0f;
        eSKEFFECT eEffectType = eSKEFFECT.SK_Eff_AbsorbRateATB;
        int absorbATB = 0;

        foreach (var target in TargetList)
        {
            float fEffectValue = fFinalValue;

            //패시브 스킬 효과에 대한 보너스 적용
            fEffectValue = GetEffectValueByPassiveTypeSkill(target, skillInfo.ePassiveType, fEffectValue);

            bool isAdd = true;
            SKCardEffect cardSkillEffect = null;
            cardSkillEffect = AddIncCardSkillEffect(ref isAdd, _CardSkill, target, skillInfo, eEffectType, fEffectValue, SkillLv);
            if (isAdd == false)
            {
                // A refused target keeps its ATB and adds nothing to absorbATB.
                continue;
            }

            // Worked case: a fraction of 0.1 gives (int)(3000 × 0.1) = 300 ATB taken from this
            // target, and the cast drops any fractional part.
            int incATB = (int)(3000.0f * fEffectValue);
            int oldATB = target.ATB;
            target.ATB += -incATB;
            // The gain is measured as old minus current ATB read back from the card, not as
            // incATB.
            int curATB = target.ATB;

            //오른쪽 플레이어 대상 처리
            absorbATB += oldATB - curATB;

            User user;
            if (target.IsUserPlayerCard())
            {
                user = Singleton<BattleInfo>.Instance.UserPlayer;
            }
            else
            {
                user = Singleton<BattleInfo>.Instance.RivalPlayer;
            }

            if (CardPanelManager.Instance != null)
            {
                BattleCard BattleCard = CardPanelManager.Instance.GetBattleCard(user, target);
                if (BattleCard != null)
                {
                    BattleCard.UpdateATB();
                }
            }
        }

        //셀프 카드에 해당 스킬 표시
        SKCardEffect tCardSkillEffect = new SKCardEffect();
        // The caster's record carries the base fraction, not a per-target value, and is added
        // directly instead of through AddIncCardSkillEffect.
        tCardSkillEffect.SetSKCardEffect(_CardSkill, eEffectType, fFinalValue, SkillLv, _CardSkill.CardInfo, null );
        tCardSkillEffect.IsEffectShow = true;
        _CardSkill.CardInfo.ListSKEffect.Add(tCardSkillEffect);

        //왼쪽 플레이어 대상 처리
        _CardSkill.CardInfo.ATB += absorbATB;

        // The caster's side is chosen the same way so that its panel card can be found and its ATB
        // bar refreshed.
        User user2;
        if (_CardSkill.CardInfo.IsUserPlayerCard())
        {
            user2 = Singleton<BattleInfo>.Instance.UserPlayer;
        }
        else
        {
            user2 = Singleton<BattleInfo>.Instance.RivalPlayer;
        }

        if (CardPanelManager.Instance != null)
        {
            BattleCard BattleCard = CardPanelManager.Instance.GetBattleCard(user2, _CardSkill.CardInfo);
            if (BattleCard != null)
            {
                BattleCard.UpdateATB();
            }
        }

        // Logs the base fraction after the division by 100.
        Debug.Log(string.Format("SkillEffect {0} Value is {1}.", eEffectType.ToString(), fFinalValue));
    }
}
