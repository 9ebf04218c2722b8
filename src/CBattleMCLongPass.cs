using UnityEngine;
using pumpkin.display;
using pumpkin.swf;
using pumpkin.events;	

public class CBattleMCLongPass : BasePumpkinBehaviour
{
	//OnStart is called once the SWF has been downloaded and prepared for display
	//as well as completely loaded.
	public override void OnStart()
	{
		base.OnStart();

		root.addFrameScript("In_P", CardInCallBack);
	}

	//This callback occurs when card moving animation started, member function of BattleState_LongPassMove is called.
	private void CardInCallBack(CEvent e)
	{
		// A BattleState_LongPassMove must be on the BattleSceneManager object when the In_P frame
		// is reached.
		BattleSceneManager.Instance.GetComponent<BattleState_LongPassMove>().SetMoveInCardByLongPass();
	}
}
