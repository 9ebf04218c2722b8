/*
 * Drains HP from each target of a skill and gives the total to the casting card. The target list
 * comes from the skill's SkillTarget and the amount from NumValCalculator, adjusted per target by
 * passive bonuses. Each target is first registered through AddIncCardSkillEffect, which may refuse
 * it. Lost HP is summed in whole points and added to the caster, and each changed card's panel
 * refreshes and shows the change when CardPanelManager exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class SK_Eff_AbsorbHP : SK_Eff_Base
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
        ExeEffAbsorbHP(_CardSkill, TargetList, index, SkillLv);
    }

    void ExeEffAbsorbHP(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill skillInfo = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);

        // The same base value starts every target; only the passive bonus below changes it.
        float fFinalValue = NumValCalculator.CalcSkillEffectValue(skillInfo, index, _CardSkill.CardLevel, SkillLv);
        eSKEFFECT eEffectType = eSKEFFECT.SK_Eff_AbsorbHP;
        int absorbHP = 0;

        foreach (var target in TargetList)
        {
            float fEffectValue = fFinalValue;

            //패시브 스킬 효과에 대한 보너스 적용
            fEffectValue = GetEffectValueByPassiveTypeSkill(target, skillInfo.ePassiveType, fEffectValue);

            bool isAdd = true;
            SKCardEffect cardSkillEffect = null;
            cardSkillEffect = AddIncCardSkillEffect(ref isAdd, _CardSkill, target, skillInfo, eEffectType, fEffectValue, SkillLv );
            // A refused target is skipped entirely, so it loses no HP and adds nothing to the
            // caster's gain.
            if (isAdd == false)
            {
                continue;
            }

            // HP is truncated to int before and after the change, so the gain counts whole points:
            // HP 100 minus 12.7 gives 87.3, truncated to 87, a gain of 13.
            int oldHP = (int)target.HP;
            target.HP += -fEffectValue;
            int curHP = (int)target.HP;
            
            //오른쪽 플레이어 대상 처리
            absorbHP += oldHP - curHP;

            User user;
            // The panel lookup needs the side the target belongs to, chosen from IsUserPlayerCard.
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
                    BattleCard.InitUpdateHP();
                    BattleCard.ShowRecoverHPSkillEffect(eSKEFFECT.SK_Eff_DecHP, -fEffectValue);
                    // The effect's IsEffectShow flag is cleared only when a panel card has shown
                    // the HP change.
                    cardSkillEffect.IsEffectShow = false;
                }
            }
        }

        //왼쪽 플레이어 대상 처리
        _CardSkill.CardInfo.HP += absorbHP;

        // The caster's side is chosen the same way so its panel card can refresh and show the
        // summed absorbHP as an IncHP recovery.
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
                BattleCard.InitUpdateHP();
                BattleCard.ShowRecoverHPSkillEffect(eSKEFFECT.SK_Eff_IncHP, absorbHP);
            }
        }

        // Logs the base value before passive bonuses, not the amounts per target.
        Debug.Log(string.Format("SkillEffect {0} Value is {1}.", eEffectType.ToString(), fFinalValue));
    }
}
