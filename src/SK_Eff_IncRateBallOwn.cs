/*
 * Asks the skill's target selector for cards and hands them to the list overload. That overload's
 * body is empty, so no effect value is computed or attached to any card here.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Eff_IncRateBallOwn : SK_Eff_Base
{
    public override void ExecuteSkillEffect(CardSkill _CardSkill, int index, int SkillLv)
    {
        List<Card> targetList = new List<Card>();
        _CardSkill.SkillTarget.GetTargetList(_CardSkill, ref targetList);
        ExecuteSkillEffect(_CardSkill, targetList, index, SkillLv);
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, User player, int index, int SkillLv)
    {
    }

    public override void ExecuteSkillEffect(CardSkill _CardSkill, List<Card> TargetList, int index, int SkillLv)
    {
    }
}
