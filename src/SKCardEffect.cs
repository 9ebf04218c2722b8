/*
 * One applied instance of a skill effect on a card: the effect kind and value, a lifetime and
 * count copied from a CardSkill, and conditions that decide whether it fires. SetSKCardEffect
 * copies from the CardSkill, then builds up to two conditions from the skill record by reflection.
 * IsValidConditionList evaluates those conditions. SetEffectRefresh resets the lifetime when the
 * same skill is applied again, and IsLive reports whether lifetime and count are still
 * non-negative.
 */
using System.Collections.Generic;
using System.Linq;
using System;

public class SKCardEffect
{
    public eSKEFFECT eSkillEffect;
    public float EffectValue;
    public int LivedATB;
    public int EffectCount;
    public eSKEFF_TIME eTime;

    // 스킬 효과 등록 주체
    public int SkillId;
    public eSkType SkillType;
    public int AddOnCount;
    public bool IsEffectShow;

    public Card EffectOwnCard;
    public int EffectCardLevel;
    public int EffectSkillLevel;

    // 스펙트 스톤 추가(itemID를 추가해서, 넣어준다.)
    public int ItemID;

    public List<SK_Con_Base> ConditionList = new List<SK_Con_Base>();

    public SKCardEffect()
    {
    }

    // 화수지풍명 스킬의 횟수차감(액티브)를 발동시키는 AddOn을 위해 생성때, 이펙토를 미리 더해준다.
    public SKCardEffect(ActiveCountExeSkill ActiveCountExeSkillInfo, Card CardInfo, Skill SkillData)
    {
        // This path takes the id, count, lifetime and skill level from the ActiveCountExeSkill and
        // the effect kind from the record's first effect slot; ConditionList stays empty and
        // SkillType keeps its default.
        SkillId = ActiveCountExeSkillInfo.SkillId;
        EffectCount = ActiveCountExeSkillInfo.SkillCount;
        LivedATB = ActiveCountExeSkillInfo.LiveATB;
        EffectOwnCard = CardInfo;
        EffectCardLevel = CardInfo.data.Lv;
        EffectSkillLevel = ActiveCountExeSkillInfo.SkillLevel;
        eSkillEffect = (eSKEFFECT)SkillData.Sk_Effect1;
    }

    public virtual void SetSKCardEffect(CardSkill _CardSkill, eSKEFFECT eEffect, float fValue, int SkillLv, Card TargetCard=null, User TargetUser=null)
    {
        SkillId = _CardSkill.SkillId;
        eSkillEffect = eEffect;
        EffectValue = fValue;
        LivedATB = _CardSkill.LivedATB;
        EffectCount = _CardSkill.EffectCount;
        AddOnCount = 1;

        EffectOwnCard = _CardSkill.CardInfo;

        // CardSkill의 CardInfo가 null일 수 있기 때문.
        if (_CardSkill.CardInfo == null)
            EffectCardLevel = 1;
        else
            EffectCardLevel = _CardSkill.CardInfo.data.Lv;

        EffectSkillLevel = SkillLv;

        ItemID = _CardSkill.ItemID;

        // Conditions are built last because CreateCondition looks the skill up by the SkillId just
        // set.
        CreateCondition(_CardSkill, TargetCard, TargetUser);
    }

    public virtual void CreateCondition(CardSkill _CardSkill, Card TargetCard, User TargetUser)
    {
        Skill SkInfo = SingletonBehaviour<DBManager>.Instance.GetSkill(SkillId);

        // An unknown skill id leaves SkillType, IsEffectShow and the conditions untouched.
        if (SkInfo == null) return;

        SkillType = SkInfo.Sk_Type;

        IsEffectShow = BattleSkillManager.Instance == null ? false : BattleSkillManager.Instance.IsSkillCardEffectShow(SkInfo);

        SK_Con_Base pSkiilCondition = null;

        // A condition id of 0 means no condition, so the list ends with zero, one or two entries;
        // each condition class is found by its eSKCONDITION member name.
        if (SkInfo.Sk_condition1 != 0)
        {
            pSkiilCondition = (SK_Con_Base)System.Activator.CreateInstance(System.Type.GetType(((eSKCONDITION)SkInfo.Sk_condition1).ToString()));
            ConditionList.Add(pSkiilCondition);
            pSkiilCondition.SetCondition(_CardSkill, SkInfo.Sk_condition_value1, TargetCard, TargetUser);
        }

        if (SkInfo.Sk_condition2 != 0)
        {
            pSkiilCondition = (SK_Con_Base)System.Activator.CreateInstance(System.Type.GetType(((eSKCONDITION)SkInfo.Sk_condition2).ToString()));

            ConditionList.Add(pSkiilCondition);
            pSkiilCondition.SetCondition(_CardSkill, SkInfo.Sk_condition_value2, TargetCard, TargetUser);
        }
    }

    // Condition을 파악하여 Effect를 발동해줘야하는지에 대한 여부
    public virtual bool IsValidConditionList()
    {
        // ace 스킬 등록시 발동 여부 체크
        Skill SkInfo = SingletonBehaviour<DBManager>.Instance.GetSkill(SkillId);


        // Ace skills fire when any condition passes; all others need every condition to pass. With
        // an empty list, an ace skill never fires and any other skill always does.
        if (SkInfo.Sk_Type == eSkType.ace)
        {
            foreach (SK_Con_Base SkillCondition in ConditionList.Where(prop => prop.IsValidSkillEffect() == true))
            {
                return true;
            }
            return false;
        }
        else
        {
            foreach (SK_Con_Base SkillCondition in ConditionList.Where(prop => prop.IsValidSkillEffect() == false))
            {
                return false;
            }

            return true;
        }
    }
    // 만약 동일 스킬인경우 리프레쉬를 해주어야한다.
    public virtual void SetEffectRefresh(Skill SkillData, CardSkill CardSkillInfo)
    {
        // Only the lifetime and the show flag are refreshed; EffectValue, EffectCount and the
        // conditions keep their values.
        LivedATB = CardSkillInfo.LivedATB;
        IsEffectShow = BattleSkillManager.Instance == null ? false : BattleSkillManager.Instance.IsSkillCardEffectShow(SkillData);
    }

    // Is it alive?
    public virtual bool IsLive()
    {
        // Zero still counts as alive; the effect ends once lifetime or count drops below 0. For
        // example, LivedATB 0 with EffectCount 3 is alive, while LivedATB -1 with EffectCount 3 is
        // not.
        return LivedATB >= 0 && EffectCount >= 0;
    }
}
