/*
 * Applies a recovery-rate reduction, tagged SK_Eff_DecRateHP, and also cuts each living target's
 * current HP at once by a share of its MaxHP. Targets come from the skill's SkillTarget through
 * the index-only overload. Each card's value is adjusted by passive type and registered with
 * AddDecCardSkillEffect. For each card where the effect takes hold, HP is lowered and floored at
 * 1. If a battle panel exists, the on-screen card is refreshed, and the recover-HP effect is
 * played at most once per SKCardEffect, gated by the skill type and by BattleSkillManager checks.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// HP총량에 대한 회복량 비율 감소
/// </summary>
public class SK_Eff_DecRateHP : SK_Eff_Base
{
    public SK_Eff_DecRateHP()
    {
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv)
    {
        List<Card> TargetList = new List<Card>();
        // GetTargetList fills the new list by ref; if it stays empty, nothing below runs.
        _CardSkill.SkillTarget.GetTargetList(_CardSkill, ref TargetList);
        ExecuteSkillEffect(_CardSkill, TargetList, index, SkillLv);
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
    {

    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        ExeEffDecreaseRateHP(_CardSkill, TargetList, index, SkillLv);
    }

    /// <summary>
    /// HP 총량에 대한 회복량 비율 감소
    /// </summary>
    private void ExeEffDecreaseRateHP(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill _Skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
        // The value is negated so that a positive result means a loss, e.g. 15 becomes -15.
        float effValue = -NumValCalculator.CalcSkillEffectValue(_Skill, index, _CardSkill.CardLevel, SkillLv);

        // Percentage to fraction: -15 becomes -0.15.
        effValue = effValue / 100.0f;

        eSKEFFECT eSkillEffect = eSKEFFECT.SK_Eff_DecRateHP;
        foreach (Card card in TargetList)
        {
            // Dead cards are skipped before registration, so they neither receive the effect nor
            // lose HP.
            if (card.IsDie())
                continue;

            float _effValue = effValue;
            // Each card gets its own copy, so passive-type adjustments stay per card.
            _effValue = GetEffectValueByPassiveTypeSkill(card, _Skill.ePassiveType, _effValue);

            bool isEffectShow = true;
            SKCardEffect skillEffect = null;

            // AddDecCardSkillEffect may clear isEffectShow through ref. If it does, the HP cut and
            // the display below are skipped for this card.
            skillEffect = AddDecCardSkillEffect(ref isEffectShow, _CardSkill, card, _Skill, eSkillEffect, _effValue, SkillLv);
            // 효과 적용을 못했으면 다음 으로 
            if (isEffectShow == false)
            {
                continue;
            }

            // The loss is a share of MaxHP, truncated toward zero by the cast. For example, MaxHP
            // 1000 at -0.155 gives -155.
            int addHP = (int)(card.MaxHP * _effValue);
            // HP is lowered here and then floored at 1 on the following statement. So 100 HP minus
            // 155 ends at 1, and this effect alone never brings a living card to zero.
            card.HP += addHP;

            //HP 0미만 없음
            card.HP = Mathf.Max(1f, card.HP);

            User user;

            // The owning side is needed because the panel manager looks up the on-screen card per
            // user.
            if (card.IsUserPlayerCard())
                user = Singleton<BattleInfo>.Instance.UserPlayer;
            else
                user = Singleton<BattleInfo>.Instance.RivalPlayer;
            // When CardPanelManager.Instance is null, the HP change still stands but nothing on
            // screen is refreshed.
            if (CardPanelManager.Instance != null)
            {
                BattleCard batCard = CardPanelManager.Instance.GetBattleCard(user, card);
                if (batCard != null)
                {
                    // The displayed HP is refreshed whether or not the effect animation plays
                    // below.
                    batCard.InitUpdateHP();
                    SK_Con_Base SK_Con = BattleSkillManager.Instance.IsAutoPlayAfterActiveSkill(_Skill, null);
                    // The effect is shown only while this SKCardEffect still has IsEffectShow set.
                    if ((skillEffect != null) && (skillEffect.IsEffectShow))
                    {
                        // Non-active skills always show the effect. An active skill shows it when
                        // IsAutoPlayAfterActiveSkill returned a condition, and otherwise only if
                        // IsEffectActiveCountExecuteSkill returns true.
                        if ((_Skill.Sk_Type != eSkType.active) ||
                            ((_Skill.Sk_Type == eSkType.active) && (SK_Con != null)))
                        {
                            // _effValue is negative here, so the recover display receives the
                            // reduction, not a heal.
                            batCard.ShowRecoverHPSkillEffect(eSkillEffect, _effValue);
                            // Clearing the flag makes the check above fail for this SKCardEffect
                            // afterwards, so the effect is not shown twice.
                            skillEffect.IsEffectShow = false;
                        }
                        else if ((_Skill.Sk_Type == eSkType.active) && (BattleSkillManager.Instance.IsEffectActiveCountExecuteSkill(_Skill)))
                        {
                            batCard.ShowRecoverHPSkillEffect(eSkillEffect, _effValue);
                            skillEffect.IsEffectShow = false;
                        }
                    }
                }
            }
        }

        // Logs the unadjusted base fraction.
        Debug.Log(string.Format("SkillEffect {0} Value is {1}.", eSkillEffect.ToString(), effValue));
    }
}
