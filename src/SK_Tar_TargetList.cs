/*
 * Skill targeting that uses the cards currently targeted on the battle panel: GetTarget returns
 * the owner of the first targeted card, or null if the panel manager is missing or nothing is
 * targeted.
 */
using UnityEngine;
using System.Collections.Generic;

public class SK_Tar_TargetList : SK_Tar_Base
{
    public override User GetTarget( CardSkill CardSkill )
    {
        if(CardPanelManager.Instance == null)
        {
            return null;
        }
        
        if( CardPanelManager.Instance.m_TargetObjectList.Count > 0 )
        {
            return CardPanelManager.Instance.m_TargetObjectList[0].GetComponent<BattleCard>().m_Owner;
        }

        return null;
    }
    
    /// <summary>
    /// Appends each targeted card's data to RetTarget without clearing it first.
    /// </summary>
    public override void GetTargetList( CardSkill CardSkillEffect, ref List< Card> RetTarget )
    {
        for( int nIndex = 0; nIndex < CardPanelManager.Instance.m_TargetObjectList.Count; nIndex = nIndex + 1)
        {
            BattleCard TargetCard = CardPanelManager.Instance.m_TargetObjectList[nIndex].GetComponent<BattleCard>();
            
            RetTarget.Add( TargetCard.m_CardInfo );
        }
    }
}
