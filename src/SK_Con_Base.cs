/*
 * Base for skill conditions: SetCondition stores the owning skill, target card, target user and
 * value, and subclasses read these in their overrides. Every virtual check here defaults to
 * passing, and auto-play after an active skill defaults to off.
 */
using UnityEngine;
using System;

public class SK_Con_Base
{
    protected CardSkill OwnerSkill = null;
    protected Card Target = null;
    protected User TargetUser = null;
    /// <summary>
    /// Threshold that the HP-ratio conditions read as a percentage.
    /// </summary>
    protected Int32 ConditionValue = 0;

    /// <summary>
    /// Call this before any check that reads the fields; until then they are null or zero.
    /// </summary>
    public void SetCondition(CardSkill _CardSkill, int nValue, Card targetCard, User targetUser)
    {
        OwnerSkill = _CardSkill;
        Target = targetCard;
        TargetUser = targetUser;
        ConditionValue = nValue;
    }

    public virtual bool IsValidSkillEffect()
    {
        return true;
    }

    //발동 스킬의 조건 체크시 사용
    public virtual bool IsCreateValidSkillEffect()
    {
        return true;
    }

    //Active Skill 에서 추가적으로 사용
    public virtual bool IsValidActiveCondition(BattleCard BattleSkillCard)
    {
        return true;
    }

    public virtual bool IsValidPassiveCondition(Card SkillCard, int conditionvalue)
    {
        return true;
    }

    //Active 스킬 사용 끝나고 자동으로 실행하는 스킬들
    public virtual bool IsAutoPlayAfterActiveSkill()
    {
        return false;
    }

    //위에꺼가 True 일때만사용
    public virtual void ExecuteAutoPlayByActiveSkill(BattleCard BattleSkillCard)
    {

    }
}
