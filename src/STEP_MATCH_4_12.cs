/*
 * On Awake, hides the tutorial object, then restarts the round tick and card ATB. The one case
 * where it does not restart them is when the user owns the ball and kick-off has not yet been
 * pressed.
 */
using UnityEngine;
public class STEP_MATCH_4_12 : TutorialState
{
	void Awake ()
	{
		ShowState(false);
		if(BattlePlayManager.Instance.BallOwnCard.m_Owner == BattleInfo.Instance.UserPlayer)
		{
			if(CommandPanelManager.Instance.bPressKickOff)
			{
				BattlePlayManager.Instance.SetRoundTick(true);
				CardPanelManager.Instance.SetStartAllCardATB();
			}
		}
		else
		{
			BattlePlayManager.Instance.SetRoundTick(true);
			CardPanelManager.Instance.SetStartAllCardATB();
		}
	}	
}
