/*
 * Resolves a skill's targets and passes them to the list overload, but both that overload and the
 * player overload have empty bodies, so no card is changed.
 */
using System.Collections.Generic;

public class SK_Eff_DecRateBallOwn : SK_Eff_Base
{
    public SK_Eff_DecRateBallOwn()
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
    }
}
