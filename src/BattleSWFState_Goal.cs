/*
 * Plays the goal SWF effect with reward values set by SetGoal before Start runs. EndGoalEffect,
 * passed to PlayGoalEffect, stops the effect, resets the SWF state to normal and moves the battle
 * scene to STATE_GOALEND.
 */
using UnityEngine;

public class BattleSWFState_Goal : BattleSWFState
{
	int m_GoalRewardRarity;
	byte m_GoalRewardType;
	int m_GoalRewardId;
	
	void Start()
	{
		SWFPanelManager.Instance.PlayGoalEffect( m_GoalRewardRarity, m_GoalRewardType, m_GoalRewardId, EndGoalEffect );
		BattleSceneManager.Instance.ShowGoalSWF = true;
	}
	
	public void SetGoal( int rarity, byte GoalRewardType, int GoalRewardId )
	{
		m_GoalRewardRarity = rarity;
		m_GoalRewardType = GoalRewardType;
		m_GoalRewardId = GoalRewardId;
	}
	
	public void EndGoalEffect()
	{
		SWFPanelManager.Instance.StopGoalEffect();
		SWFPanelManager.Instance.ChangeSWFState(eBATTLESWFSTATE.SWF_NORMAL);
       BattleSceneManager.Instance.ChangeBattleState(eSTATE_BATTLESCENE.STATE_GOALEND);
	}
}
