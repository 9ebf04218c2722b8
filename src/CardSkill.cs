/*
 * Builds the runtime form of one skill from its database record: a target object and a list of
 * effect objects created by reflection from enum values, plus a lifetime in ticks and a use count.
 * Each Create method fills the same fields. They differ in how the lifetime is set, in whether a
 * card, owner or item id is stored, and in what they write to the card's IsSkillCreate flag. The
 * effect lists are only appended to here, so a second Create call on one instance adds to the
 * effects already there. SKCardEffect later copies the id, lifetime, count, card and item id from
 * an instance built here.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CardSkill
{
    private const int c_nATBCountAce = int.MaxValue;
    private const int c_nATBCountPassive = int.MaxValue;

    /// <summary>
    /// The eSKTARGET member name is used as the class name. Each member therefore needs a matching
    /// SK_Tar_Base subclass that Type.GetType can find by that name; otherwise GetType returns null
    /// and Activator.CreateInstance throws.
    /// </summary>
    public SK_Tar_Base SkillTarget;
    /// <summary>
    /// The two lists are filled in step, so entry i of eEffectTypeList names the type of the effect
    /// object at entry i of SkillEffectList.
    /// </summary>
    public List<SK_Eff_Base> SkillEffectList = new List<SK_Eff_Base>();
    public List<eSKEFFECT> eEffectTypeList = new List<eSKEFFECT>();
    /// <summary>
    /// Lifetime in ticks. It is int.MaxValue when the record's Sk_sustainment_time is -1. Otherwise
    /// it is that time multiplied by the battle's IncRoundTick, or by 15 when no BattlePlayManager
    /// instance exists.
    /// </summary>
    public int LivedATB;
    /// <summary>
    /// Starts at int.MaxValue, so a record with Sk_Count 0 leaves an effectively unlimited count;
    /// any nonzero Sk_Count replaces it.
    /// </summary>
    public int EffectCount = c_nATBCountPassive;
    /// <summary>
    /// Set only by CreateSpiritStoneSkill; every other builder leaves it at 0.
    /// </summary>
    public int ItemID;

    /// <summary>
    /// Owner and CardInfo are set by every Create method except CreateWeatherSkill, which leaves
    /// both null.
    /// </summary>
    public User Owner { get; set; }
    public Card CardInfo { get; set; }
    public int SkillId { get; set; }
    public eSELECT_BATTLECARD eSelectState { get; set; }
    public int CardLevel { get; set; }

    /// <summary>
    /// Reads CardData.data.Lv at once, so CardData must not be null. The card's IsSkillCreate flag
    /// is set true only after the target, effects, lifetime and count are all filled.
    /// </summary>
    public void CreateActiveSkill(Card CardData, Skill SkillData, User OwnUser)
    {
        CardInfo = CardData;
        SkillId = SkillData.Sk_ID;
        Owner = OwnUser;
        CardLevel = CardInfo.data.Lv;

        // 스킬의 타겟을 설정해준다.
        SkillTarget = (SK_Tar_Base)System.Activator.CreateInstance(System.Type.GetType(((eSKTARGET)SkillData.Sk_Target_Section).ToString()));

        // 스킬 이펙트들을 넣어준다.
        SK_Eff_Base pSkillEffect = null;
        for (int i = 0; i < SkillData.SkEffectInfoList.Length; ++i)
        {
            // An Sk_Effect of 0 marks an empty slot and is skipped, so the lists can be shorter
            // than SkEffectInfoList.
            if (SkillData.SkEffectInfoList[i].Sk_Effect != 0)
            {
                // The effect class is found the same way as the target: the eSKEFFECT member name
                // must match an SK_Eff_Base subclass.
                pSkillEffect = (SK_Eff_Base)System.Activator.CreateInstance(System.Type.GetType(((eSKEFFECT)SkillData.SkEffectInfoList[i].Sk_Effect).ToString()));
                SkillEffectList.Add(pSkillEffect);
                eEffectTypeList.Add((eSKEFFECT)(SkillData.SkEffectInfoList[i].Sk_Effect));
            }
        }

        // Example: Sk_sustainment_time 4 with an IncRoundTick of 10 gives LivedATB 40, and with no
        // BattlePlayManager it gives 4 × 15 = 60. Sk_Count 3 then sets EffectCount to 3.
        if (SkillData.Sk_sustainment_time == -1) LivedATB = int.MaxValue;
        else if (BattlePlayManager.Instance != null)
            LivedATB = SkillData.Sk_sustainment_time * BattlePlayManager.Instance.IncRoundTick;
        else
            LivedATB = SkillData.Sk_sustainment_time * 15;

        // A count of 0 in the record means keep the default of int.MaxValue.
        if (SkillData.Sk_Count != 0)
            EffectCount = SkillData.Sk_Count;

        // 스킬 생성이 완료되었다는 것을 알려준다.
        CardInfo.IsSkillCreate = true;
    }
    /// <summary>
    /// Same steps as CreateActiveSkill except the lifetime: a record whose Sk_Type is ace lives
    /// int.MaxValue ticks whatever its sustainment time.
    /// </summary>
    public void CreateAceSkill(Card CardData, Skill SkillData, User OwnUser)
    {
        CardInfo = CardData;
        SkillId = SkillData.Sk_ID;
        Owner = OwnUser;
        CardLevel = CardInfo.data.Lv;

        // 스킬의 타겟을 설정해준다.
        SkillTarget = (SK_Tar_Base)System.Activator.CreateInstance(System.Type.GetType(((eSKTARGET)SkillData.Sk_Target_Section).ToString()));

        // 스킬 이펙트들을 넣어준다.
        SK_Eff_Base pSkillEffect = null;
        for (int i = 0; i < SkillData.SkEffectInfoList.Length; ++i)
        {
            if (SkillData.SkEffectInfoList[i].Sk_Effect != 0)
            {
                pSkillEffect = (SK_Eff_Base)System.Activator.CreateInstance(System.Type.GetType(((eSKEFFECT)SkillData.SkEffectInfoList[i].Sk_Effect).ToString()));
                SkillEffectList.Add(pSkillEffect);
                eEffectTypeList.Add((eSKEFFECT)(SkillData.SkEffectInfoList[i].Sk_Effect));
            }
        }

        // The -1 check comes first, but it gives the same int.MaxValue as the ace check. Only
        // non-ace records with another sustainment time reach the tick multiplication.
        if (SkillData.Sk_sustainment_time == -1) LivedATB = int.MaxValue;
        else if (SkillData.Sk_Type == eSkType.ace) LivedATB = int.MaxValue;
        else if (BattlePlayManager.Instance != null)
            LivedATB = SkillData.Sk_sustainment_time * BattlePlayManager.Instance.IncRoundTick;
        else
            LivedATB = SkillData.Sk_sustainment_time * 15;

        if (SkillData.Sk_Count != 0)
            EffectCount = SkillData.Sk_Count;

        // 스킬 생성이 완료되었다는 것을 알려준다.
        CardInfo.IsSkillCreate = true;
    }
    // 패시브 스킬 추가
    public void CreatePassiveSkill(Card _CardInfo, Skill SkillData, User OwnUser)
    {
        // Passive skills are built exactly like active ones; the kind is told apart only by which
        // method the caller picks, not by any field set here.
        CardInfo = _CardInfo;
        SkillId = SkillData.Sk_ID;
        Owner = OwnUser;
        CardLevel = CardInfo.data.Lv;

        // 스킬의 타겟을 설정해준다.
        SkillTarget = (SK_Tar_Base)System.Activator.CreateInstance(System.Type.GetType(((eSKTARGET)SkillData.Sk_Target_Section).ToString()));

        // 스킬 이펙트들을 넣어준다.
        SK_Eff_Base pSkillEffect = null;
        for (int i = 0; i < SkillData.SkEffectInfoList.Length; ++i)
        {
            if (SkillData.SkEffectInfoList[i].Sk_Effect != 0)
            {
                pSkillEffect = (SK_Eff_Base)System.Activator.CreateInstance(System.Type.GetType(((eSKEFFECT)SkillData.SkEffectInfoList[i].Sk_Effect).ToString()));
                SkillEffectList.Add(pSkillEffect);
                eEffectTypeList.Add((eSKEFFECT)(SkillData.SkEffectInfoList[i].Sk_Effect));
            }
        }

        if (SkillData.Sk_sustainment_time == -1) LivedATB = int.MaxValue;
        else if (BattlePlayManager.Instance != null)
            LivedATB = SkillData.Sk_sustainment_time * BattlePlayManager.Instance.IncRoundTick;
        else
            LivedATB = SkillData.Sk_sustainment_time * 15;

        if (SkillData.Sk_Count != 0)
            EffectCount = SkillData.Sk_Count;

        // 스킬 생성이 완료되었다는 것을 알려준다.
        CardInfo.IsSkillCreate = true;
    }
    /// <summary>
    /// The only builder that stores an item id, which SKCardEffect.SetSKCardEffect later copies
    /// into each effect it creates.
    /// </summary>
    public void CreateSpiritStoneSkill(Card _CardInfo, Skill SkillData, User OwnUser, int itemid)
    {
        CardInfo = _CardInfo;
        SkillId = SkillData.Sk_ID;
        Owner = OwnUser;
        ItemID = itemid;
        CardLevel = CardInfo.data.Lv;

        // 스킬의 타겟을 설정해준다.
        SkillTarget = (SK_Tar_Base)System.Activator.CreateInstance(System.Type.GetType(((eSKTARGET)SkillData.Sk_Target_Section).ToString()));

        // 스킬 이펙트들을 넣어준다.
        SK_Eff_Base pSkillEffect = null;
        for (int i = 0; i < SkillData.SkEffectInfoList.Length; ++i)
        {
            if (SkillData.SkEffectInfoList[i].Sk_Effect != 0)
            {
                pSkillEffect = (SK_Eff_Base)System.Activator.CreateInstance(System.Type.GetType(((eSKEFFECT)SkillData.SkEffectInfoList[i].Sk_Effect).ToString()));
                SkillEffectList.Add(pSkillEffect);
                eEffectTypeList.Add((eSKEFFECT)(SkillData.SkEffectInfoList[i].Sk_Effect));
            }
        }

        if (SkillData.Sk_sustainment_time == -1) LivedATB = int.MaxValue;
        else if (BattlePlayManager.Instance != null)
            LivedATB = SkillData.Sk_sustainment_time * BattlePlayManager.Instance.IncRoundTick;
        else
            LivedATB = SkillData.Sk_sustainment_time * 15;

        if (SkillData.Sk_Count != 0)
            EffectCount = SkillData.Sk_Count;

        // 스킬 생성이 완료되었다는 것을 알려준다.
        CardInfo.IsSkillCreate = true;
    }
    /// <summary>
    /// Uses the same lifetime and count rules as CreateActiveSkill, with no extra fields.
    /// </summary>
    public void CreateJobSkill(Card _CardInfo, Skill SkillData, User OwnUser)
    {
        CardInfo = _CardInfo;
        SkillId = SkillData.Sk_ID;
        Owner = OwnUser;
        CardLevel = CardInfo.data.Lv;

        // 스킬의 타겟을 설정해준다.
        SkillTarget = (SK_Tar_Base)System.Activator.CreateInstance(System.Type.GetType(((eSKTARGET)SkillData.Sk_Target_Section).ToString()));

        // 스킬 이펙트들을 넣어준다.
        SK_Eff_Base pSkillEffect = null;
        for (int i = 0; i < SkillData.SkEffectInfoList.Length; ++i)
        {
            if (SkillData.SkEffectInfoList[i].Sk_Effect != 0)
            {
                pSkillEffect = (SK_Eff_Base)System.Activator.CreateInstance(System.Type.GetType(((eSKEFFECT)SkillData.SkEffectInfoList[i].Sk_Effect).ToString()));
                SkillEffectList.Add(pSkillEffect);
                eEffectTypeList.Add((eSKEFFECT)(SkillData.SkEffectInfoList[i].Sk_Effect));
            }
        }

        if (SkillData.Sk_sustainment_time == -1) LivedATB = int.MaxValue;
        else if (BattlePlayManager.Instance != null)
            LivedATB = SkillData.Sk_sustainment_time * BattlePlayManager.Instance.IncRoundTick;
        else
            LivedATB = SkillData.Sk_sustainment_time * 15;

        if (SkillData.Sk_Count != 0)
            EffectCount = SkillData.Sk_Count;

        // 스킬 생성이 완료되었다는 것을 알려준다.
        CardInfo.IsSkillCreate = true;
    }
    // 팀 인연 스킬을 생성한다.
    public void CreateTeamAffectionSkill(Card _CardInfo, Skill SkillData, User OwnUser)
    {
        CardInfo = _CardInfo;
        SkillId = SkillData.Sk_ID;
        Owner = OwnUser;
        CardLevel = CardInfo.data.Lv;

        // 스킬의 타겟을 설정해준다.
        SkillTarget = (SK_Tar_Base)System.Activator.CreateInstance(System.Type.GetType(((eSKTARGET)SkillData.Sk_Target_Section).ToString()));

        // 스킬 이펙트들을 넣어준다.
        SK_Eff_Base pSkillEffect = null;
        for (int i = 0; i < SkillData.SkEffectInfoList.Length; ++i)
        {
            if (SkillData.SkEffectInfoList[i].Sk_Effect != 0)
            {
                pSkillEffect = (SK_Eff_Base)System.Activator.CreateInstance(System.Type.GetType(((eSKEFFECT)SkillData.SkEffectInfoList[i].Sk_Effect).ToString()));
                SkillEffectList.Add(pSkillEffect);
                eEffectTypeList.Add((eSKEFFECT)(SkillData.SkEffectInfoList[i].Sk_Effect));
            }
        }

        if (SkillData.Sk_sustainment_time == -1) LivedATB = int.MaxValue;
        else if (BattlePlayManager.Instance != null)
            LivedATB = SkillData.Sk_sustainment_time * BattlePlayManager.Instance.IncRoundTick;
        else
            LivedATB = SkillData.Sk_sustainment_time * 15;

        if (SkillData.Sk_Count != 0)
            EffectCount = SkillData.Sk_Count;

        // 스킬 생성이 완료되었다는 것을 알려준다.
        CardInfo.IsSkillCreate = true;
    }
    // 투기장 버프 스킬을 생성한다.
    public void CreateArenaBuffSkill(Card _CardInfo, Skill SkillData, User OwnUser)
    {
        CardInfo = _CardInfo;
        SkillId = SkillData.Sk_ID;
        Owner = OwnUser;
        CardLevel = CardInfo.data.Lv;

        // 스킬의 타겟을 설정해준다.
        SkillTarget = (SK_Tar_Base)System.Activator.CreateInstance(System.Type.GetType(((eSKTARGET)SkillData.Sk_Target_Section).ToString()));

        // 스킬 이펙트들을 넣어준다.
        SK_Eff_Base pSkillEffect = null;
        for (int i = 0; i < SkillData.SkEffectInfoList.Length; ++i)
        {
            if (SkillData.SkEffectInfoList[i].Sk_Effect != 0)
            {
                pSkillEffect = (SK_Eff_Base)System.Activator.CreateInstance(System.Type.GetType(((eSKEFFECT)SkillData.SkEffectInfoList[i].Sk_Effect).ToString()));
                SkillEffectList.Add(pSkillEffect);
                eEffectTypeList.Add((eSKEFFECT)(SkillData.SkEffectInfoList[i].Sk_Effect));
            }
        }

        if (SkillData.Sk_sustainment_time == -1) LivedATB = int.MaxValue;
        else if (BattlePlayManager.Instance != null)
            LivedATB = SkillData.Sk_sustainment_time * BattlePlayManager.Instance.IncRoundTick;
        else
            LivedATB = SkillData.Sk_sustainment_time * 15;

        if (SkillData.Sk_Count != 0)
            EffectCount = SkillData.Sk_Count;

        // 스킬 생성이 완료되었다는 것을 알려준다.
        CardInfo.IsSkillCreate = true;
    }
    // 횟수차감( 액티브)를 발동시켰을때 수행하는 이펙트형 스킬 추가
    public void CreateActiveEffectCountExecuteSkill(Card _CardInfo, Skill SkillData, User OwnUser, ActiveCountExeSkill ActiveCountExeSkillInfo)
    {
        // Unlike the other card builders, this one fixes LivedATB at 0 and never reads the
        // record's Sk_Count, so EffectCount keeps its default of int.MaxValue.
        CardInfo = _CardInfo;
        SkillId = SkillData.Sk_ID;
        Owner = OwnUser;
        CardLevel = CardInfo.data.Lv;

        // 스킬의 타겟을 설정해준다.
        SkillTarget = (SK_Tar_Base)System.Activator.CreateInstance(System.Type.GetType(((eSKTARGET)SkillData.Sk_Target_Section).ToString()));

        // 스킬 이펙트들을 넣어준다.
        SK_Eff_Base pSkillEffect = null;
        for (int i = 0; i < SkillData.SkEffectInfoList.Length; ++i)
        {
            if (SkillData.SkEffectInfoList[i].Sk_Effect != 0)
            {
                pSkillEffect = (SK_Eff_Base)System.Activator.CreateInstance(System.Type.GetType(((eSKEFFECT)SkillData.SkEffectInfoList[i].Sk_Effect).ToString()));
                SkillEffectList.Add(pSkillEffect);
                eEffectTypeList.Add((eSKEFFECT)(SkillData.SkEffectInfoList[i].Sk_Effect));
            }
        }

        // 지속 시간은 게임 시작 전이므로 0
        LivedATB = 0;

        // 스킬 생성이 완료되었다는 것을 알려준다.
        CardInfo.IsSkillCreate = true;
    }

    /// <summary>
    /// Builds a skill with no card or owner: CardInfo and Owner stay null and no card flag is
    /// touched. Code that reads CardInfo from this skill must handle null, as
    /// SKCardEffect.SetSKCardEffect does by using level 1.
    /// </summary>
    public void CreateWeatherSkill(Skill SkillData)
    {
        SkillId = SkillData.Sk_ID;
        // Fixed at 1 because there is no card to read a level from.
        CardLevel = 1;

        // 스킬의 타겟을 설정해준다.
        SkillTarget = (SK_Tar_Base)System.Activator.CreateInstance(System.Type.GetType(((eSKTARGET)SkillData.Sk_Target_Section).ToString()));

        // 스킬 이펙트들을 넣어준다.
        SK_Eff_Base pSkillEffect = null;
        for (int i = 0; i < SkillData.SkEffectInfoList.Length; ++i)
        {
            if (SkillData.SkEffectInfoList[i].Sk_Effect != 0)
            {
                pSkillEffect = (SK_Eff_Base)System.Activator.CreateInstance(System.Type.GetType(((eSKEFFECT)SkillData.SkEffectInfoList[i].Sk_Effect).ToString()));
                SkillEffectList.Add(pSkillEffect);
                eEffectTypeList.Add((eSKEFFECT)(SkillData.SkEffectInfoList[i].Sk_Effect));
            }
        }

        if (SkillData.Sk_sustainment_time == -1) LivedATB = int.MaxValue;
        else if (BattlePlayManager.Instance != null)
            LivedATB = SkillData.Sk_sustainment_time * BattlePlayManager.Instance.IncRoundTick;
        else
            LivedATB = SkillData.Sk_sustainment_time * 15;

        if (SkillData.Sk_Count != 0)
            EffectCount = SkillData.Sk_Count;
    }

    /// <summary>
    /// Builds like the other card skills, but at the end it writes false, not true, to the card's
    /// IsSkillCreate flag.
    /// </summary>
    public void CreateWeatherImmunitySkill(Card _CardInfo, Skill SkillData, User OwnUser)
    {
        CardInfo = _CardInfo;
        SkillId = SkillData.Sk_ID;
        Owner = OwnUser;
        CardLevel = CardInfo.data.Lv;

        // 스킬의 타겟을 설정해준다.
        SkillTarget = (SK_Tar_Base)System.Activator.CreateInstance(System.Type.GetType(((eSKTARGET)SkillData.Sk_Target_Section).ToString()));

        // 스킬 이펙트들을 넣어준다.
        SK_Eff_Base pSkillEffect = null;
        for (int i = 0; i < SkillData.SkEffectInfoList.Length; ++i)
        {
            if (SkillData.SkEffectInfoList[i].Sk_Effect != 0)
            {
                pSkillEffect = (SK_Eff_Base)System.Activator.CreateInstance(System.Type.GetType(((eSKEFFECT)SkillData.SkEffectInfoList[i].Sk_Effect).ToString()));
                SkillEffectList.Add(pSkillEffect);
                eEffectTypeList.Add((eSKEFFECT)(SkillData.SkEffectInfoList[i].Sk_Effect));
            }
        }

        if (SkillData.Sk_sustainment_time == -1) LivedATB = int.MaxValue;
        else if (BattlePlayManager.Instance != null)
            LivedATB = SkillData.Sk_sustainment_time * BattlePlayManager.Instance.IncRoundTick;
        else
            LivedATB = SkillData.Sk_sustainment_time * 15;

        if (SkillData.Sk_Count != 0)
            EffectCount = SkillData.Sk_Count;

        // 스킬 생성이 완료되었다는 것을 알려준다.
        CardInfo.IsSkillCreate = false;
    }

    /// <summary>
    /// Compares the owner set by a Create call with the battle's player user; for a weather skill
    /// Owner is still null here.
    /// </summary>
    public bool IsSkillOwnerUserPlayer()
    {
        return Owner == Singleton<BattleInfo>.Instance.UserPlayer;
    }
}
