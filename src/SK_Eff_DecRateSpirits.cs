/*
 * Registers a battle-spirits reduction, tagged SK_Eff_DecRateSpirits, on each targeted card, and
 * also lowers the owning player's BattleSpirits at once. The index-only overload resolves targets
 * through the skill's SkillTarget. Each card's value is adjusted by passive type and registered
 * with AddDecCardSkillEffect. Where the effect takes hold, the same value is applied to the card
 * owner's User as whole points.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 전투의지 비율 감소
/// </summary>
public class SK_Eff_DecRateSpirits : SK_Eff_Base
{
    public SK_Eff_DecRateSpirits()
	{
	}

	public override void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv)
	{
        List<Card> TargetList = new List<Card>();
        // The new list is filled by ref; an empty list leaves BattleSpirits unchanged.
        _CardSkill.SkillTarget.GetTargetList(_CardSkill, ref TargetList);
        ExecuteSkillEffect(_CardSkill, TargetList, index, SkillLv);
    }

	public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
	{

    }

	public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
	{
        ExeEffDecRateSpirits(_CardSkill, TargetList, index, SkillLv);
    }

    /// <summary>
    /// 전투의지 비율 감소
    /// </summary>
    private void ExeEffDecRateSpirits(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
        Skill _Skill = SingletonBehaviour<DBManager>.Instance.GetSkill(_CardSkill.SkillId);
        // The value is negated into a reduction, e.g. 10 becomes -10.
        float effValue = -NumValCalculator.CalcSkillEffectValue(_Skill, index, _CardSkill.CardLevel, SkillLv);

        // Percentage to fraction: -10 becomes -0.1.
        effValue = effValue / 100.0f;

        eSKEFFECT eSkillEffect = eSKEFFECT.SK_Eff_DecRateSpirits;
        foreach (Card card in TargetList)
        {
            float _effValue = effValue;
            // Each card adjusts a copy, so passive-type changes affect only that card's share.
            _effValue = GetEffectValueByPassiveTypeSkill(card, _Skill.ePassiveType, _effValue);

            bool isEffectShow = true;
            SKCardEffect skillEffect = null;

            // If the helper clears isEffectShow through ref, the owner's BattleSpirits is left
            // unchanged for this card.
            skillEffect = AddDecCardSkillEffect(ref isEffectShow, _CardSkill, card, _Skill, eSkillEffect, _effValue, SkillLv);
            // 효과 적용을 못했으면 다음 으로 
            if (isEffectShow == false)
            {
                continue;
            }

            User user;

            // BattleSpirits belongs to a player, so the side that owns this card is picked.
            if (card.IsUserPlayerCard())
                user = Singleton<BattleInfo>.Instance.UserPlayer;
            else
                user = Singleton<BattleInfo>.Instance.RivalPlayer;

            // The fraction is turned back into points and truncated toward zero, e.g. -0.1 gives
            // -10. This runs once per affected card, so two targets owned by one player lower that
            // player's BattleSpirits twice.
            user.BattleSpirits += (int)(_effValue * 100.0f);

        }

        // Logs the base fraction only.
        Debug.Log(string.Format("SkillEffect SK_Eff_DecRateSpirits Value is {0}.", effValue));
    }
}
