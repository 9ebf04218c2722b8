/*
 * Skill targeting aimed at the caster's opponent: an owner equal to UserPlayer maps to
 * RivalPlayer, and any other owner maps to UserPlayer.
 */
using UnityEngine;
using System.Collections.Generic;

public class SK_Tar_YourOne : SK_Tar_Base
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
        
        // The opposing player is passed to the base class helper GetTargetListOne, which chooses
        // the cards.
        GetTargetListOne( TargetPlayer, CardSkillEffect, ref RetTarget);
    }
}
