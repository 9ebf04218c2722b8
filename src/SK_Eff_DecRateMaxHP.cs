/*
 * Applies a recovery-rate reduction tagged SK_Eff_DecRateMaxHP, and also removes a share of MaxHP
 * from each living target's current HP. The index-only overload resolves targets through the
 * skill's SkillTarget. Each card's value is adjusted by passive type and registered with
 * AddDecCardSkillEffect. Where the effect takes hold, HP is recomputed in whole numbers and
 * floored at 1. Then, if a battle panel exists, the card's HP display is refreshed and the
 * recover-HP effect is shown at most once per SKCardEffect, depending on skill type and
 * BattleSkillManager checks.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 최대 HP에 대한 회복량 비율 감소
/// </summary>
public class SK_Eff_DecRateMaxHP : SK_Eff_Base
{
    public SK_Eff_DecRateMaxHP()
    {
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv)
    {
        List<Card> TargetList = new List<Card>();
        // The new list is filled by ref; an empty target list makes the method a no-op apart from
        // the log.
        _CardSkill.SkillTarget.GetTargetList(_CardSkill, ref TargetList);
        ExecuteSkillEffect(_CardSkill, TargetList, index, SkillLv);
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
    {

    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        ExeEffDecreaseRateMaxHP(_CardSkill, TargetList, index, SkillLv);
    }

    /// <summary>
    /// 최대 HP에 대한 회복량 비율 감소
    /// </summary>
    private void ExeEffDecreaseRateMaxHP(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill _Skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
        // Negation turns the calculated value into a reduction, e.g. 10 becomes -10.
        float effValue = -NumValCalculator.CalcSkillEffectValue(_Skill, index, _CardSkill.CardLevel, SkillLv);

        // Percentage to fraction: -10 becomes -0.1.
        effValue = effValue / 100.0f;

        eSKEFFECT eSkillEffect = eSKEFFECT.SK_Eff_DecRateMaxHP;
        foreach (Card card in TargetList)
        {
            // Dead targets are passed over before any effect is registered or HP is touched.
            if (card.IsDie())
                continue;

            float _effValue = effValue;
            // This is a per-card copy, so one target's passive-type adjustment does not change the
            // next target's value.
            _effValue = GetEffectValueByPassiveTypeSkill(card, _Skill.ePassiveType, _effValue);

            bool isEffectShow = true;
            SKCardEffect skillEffect = null;

            // isEffectShow goes in by ref, and the HP change runs only if the helper leaves it
            // true.
            skillEffect = AddDecCardSkillEffect(ref isEffectShow, _CardSkill, card, _Skill, eSkillEffect, _effValue, SkillLv);
            // 효과 적용을 못했으면 다음 으로 
            if (isEffectShow == false)
            {
                continue;
            }

            // MaxHP times the negative fraction, truncated toward zero, e.g. MaxHP 500 at -0.1
            // gives -50.
            int addHP = (int)(card.MaxHP * _effValue);
            // The current HP is truncated to an int before adding, and the result is clamped at 0.
            // For example, HP 80.7 with -100 gives 80 - 100 = -20, which becomes 0.
            int hp = Mathf.Max(0, (int)card.HP + addHP);
            // The int result replaces HP, so any fraction is dropped. The next statement then
            // raises 0 to 1, so this effect never kills.
            card.HP = hp;

            //HP 0미만 없음
            card.HP = Mathf.Max(1f, card.HP);

            User user;

            // The panel lookup is per user, so the side that owns the card is picked first.
            if (card.IsUserPlayerCard())
                user = Singleton<BattleInfo>.Instance.UserPlayer;
            else
                user = Singleton<BattleInfo>.Instance.RivalPlayer;
            // With no CardPanelManager instance, only the stored HP changes.
            if (CardPanelManager.Instance != null)
            {
                BattleCard batCard = CardPanelManager.Instance.GetBattleCard(user, card);
                if (batCard != null)
                {
                    // The HP display is refreshed even when the effect animation is not played.
                    batCard.InitUpdateHP();
                    SK_Con_Base SK_Con = BattleSkillManager.Instance.IsAutoPlayAfterActiveSkill(_Skill, null);
                    if ((skillEffect != null) && (skillEffect.IsEffectShow))
                    {
                        // Non-active skills show the effect. Active skills show it if
                        // IsAutoPlayAfterActiveSkill returned a condition, or otherwise only if
                        // IsEffectActiveCountExecuteSkill allows it.
                        if ((_Skill.Sk_Type != eSkType.active) ||
                            ((_Skill.Sk_Type == eSkType.active) && (SK_Con != null)))
                        {
                            batCard.ShowRecoverHPSkillEffect(eSkillEffect, _effValue);
                            // Resetting IsEffectShow stops the same SKCardEffect from playing the
                            // effect again.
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

        // The log records the base fraction before passive-type adjustment.
        Debug.Log(string.Format("SkillEffect SK_Eff_DecRateMaxHP Value is {0}.", effValue));
    }
}
