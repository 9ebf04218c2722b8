/*
 * Skill targeting aimed at the caster's opposing side, chosen the same way in GetTarget and
 * GetTargetList: an owner equal to UserPlayer means RivalPlayer, anything else means UserPlayer.
 * GetTargetList then picks either the opponent's current line or one specific line of it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SK_Tar_YourTeam : SK_Tar_Base
{
    public override User GetTarget( CardSkill CardSkill )
    {
        if (Singleton<BattleInfo>.Instance.UserPlayer == CardSkill.Owner)
        {
            return Singleton<BattleInfo>.Instance.RivalPlayer;
        }
        else
        {
            return Singleton<BattleInfo>.Instance.UserPlayer;
        }
    }
    
    public override void GetTargetList( CardSkill CardSkillEffect, ref List< Card> RetTarget )
    {
        User TargetPlayer = null;
        
        if (Singleton<BattleInfo>.Instance.UserPlayer == CardSkillEffect.Owner)
        {
            TargetPlayer = Singleton<BattleInfo>.Instance.RivalPlayer;
        }
        else
        {
            TargetPlayer = Singleton<BattleInfo>.Instance.UserPlayer;
        }
        
        // Both skill conditions are read from the database entry for the skill id.
        Skill skill = SingletonBehaviour<DBManager>.Instance.GetSkill( CardSkillEffect.SkillId );
        eSKCONDITION Condition1 = (eSKCONDITION)skill.Sk_condition1;
        eSKCONDITION Condition2 = (eSKCONDITION)skill.Sk_condition2;
        
        if (BattleSkillManager.Instance.IsTimingCheckAceAndPassive( Condition1) == true
        || BattleSkillManager.Instance.IsTimingCheckAceAndPassive( Condition2) == true)
        {
            // 두 조건 중 하나라도 Ace, Passive 이면
            // 상대팀 전체를 넘긴다.
            GetCurLineTargetList( TargetPlayer, ref RetTarget);
        }
        else
        {
            // Lines are mirrored across the field: DF targets the opposing FW line, FW targets the
            // DF line, MF stays MF, and any other value passes through unchanged. E.g. a forward's
            // skill hits the defenders facing it.
            eSKILL_EFF_POS TargetSkillEffPos = CardSkillEffect.CardInfo.eSkillEffPos;
            
            if( CardSkillEffect.CardInfo.eSkillEffPos == eSKILL_EFF_POS.DF )
            {
                TargetSkillEffPos = eSKILL_EFF_POS.FW;
            }
            else if( CardSkillEffect.CardInfo.eSkillEffPos == eSKILL_EFF_POS.MF )
            {
                TargetSkillEffPos = eSKILL_EFF_POS.MF;
            }
            else if( CardSkillEffect.CardInfo.eSkillEffPos == eSKILL_EFF_POS.FW )
            {
                TargetSkillEffPos = eSKILL_EFF_POS.DF;
            }
            
            GetLineTargetList( TargetPlayer, TargetSkillEffPos, ref RetTarget);
        }
    }
}
