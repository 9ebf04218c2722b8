/*
 * Attaches and removes per-card AI components for a battle. CreateAI picks the component type by
 * name from the card's character type ("BattleAI_" plus the type, such as BattleAI_ABI), gives it
 * the player, rival and completion callback, and stores it on the card. Initialize removes any AI
 * left on both players' cards and their line-push cards. Instance is a scene-wide handle set in
 * Awake and cleared on destroy.
 */
using UnityEngine;

public class BattleAIManager : MonoBehaviour {

	public static BattleAIManager Instance;

	void Awake () {
		Instance = this;
	}	

	void Start () {

	}	

	void OnDestroy()
	{
		Instance = null;
	}
	
	public void Initialize()
	{
		ClearAIComponent(BattleInfo.Instance.UserPlayer);
		ClearAIComponent(BattleInfo.Instance.RivalPlayer);
	}

	/// <summary>
	/// Completion callback handed to each AI; it does nothing here.
	/// </summary>
	void CompleteAI(BattleAI AI )
	{
	}

	public void CreateAI(User player)
	{
		User AIPlayer = player;
		User RivalAIPlayer = BattlePlayManager.Instance.GetEnemyUser(player);
		Transform parent = CardPanelManager.Instance.GetPlayerCardsParent(player);

		// Card children must be named BattleCard0 to BattleCard(n−1); a missing name makes Find
		// return null.
		for(int i=0 ; i < parent.childCount ; i++)
		{
			GameObject obj = parent.Find(string.Format ("BattleCard{0}", i)).gameObject;
			BattleCard battlecard = obj.GetComponent<BattleCard>();

			if(battlecard.m_CardInfo != null) 
			{
				string tempString = string.Format("BattleAI_{0}",battlecard.m_CardInfo.data.CharInfo.Ch_Type.ToString());
				// Adding by type name means a character type without a matching BattleAI_ class
				// gives no component.
				BattleAI battleAI = (BattleAI)obj.AddComponent(tempString);
				battleAI.SetParam(CompleteAI, AIPlayer, RivalAIPlayer);
				battlecard.m_BattleAI = battleAI;
			}
		}
	}

	/// <summary>
	/// Replaces the AI on a single card, for example after its character changes; Destroy is
	/// deferred to the end of the frame, so the old component is only gone after that.
	/// </summary>
	public void CreateAI(BattleCard AIBattleCardInfo)
	{
		User AIPlayer = AIBattleCardInfo.m_Owner;
		User RivalAIPlayer = BattlePlayManager.Instance.GetEnemyUser(AIPlayer);

		BattleAI exist_AI = AIBattleCardInfo.GetComponent<BattleAI>();
		if(exist_AI != null)
		{
			Destroy(exist_AI);
		}

		string tempString = string.Format("BattleAI_{0}",AIBattleCardInfo.m_CardInfo.data.CharInfo.Ch_Type.ToString());
		BattleAI battleAI = (BattleAI)AIBattleCardInfo.gameObject.AddComponent(tempString);
		battleAI.SetParam(CompleteAI, AIPlayer, RivalAIPlayer);
		AIBattleCardInfo.m_BattleAI = battleAI;
	}

	void ClearAIComponent(User player)
	{
		Transform parent = CardPanelManager.Instance.GetPlayerCardsParent(player);
		for(int i=0 ; i < parent.childCount ; i++)
		{
			GameObject obj = parent.Find(string.Format ("BattleCard{0}", i)).gameObject;
			BattleAI battleAI = obj.GetComponent<BattleAI>();

			if(battleAI != null)
			{
				Destroy(battleAI);
			}
		}

		// The line-push card is cleared separately, so it may not be one of the numbered children.
		BattleCard pushCard = CardPanelManager.Instance.GetLinePushCard(player);
		if(pushCard != null)
		{
			BattleAI battleAI = pushCard.GetComponent<BattleAI>();
			if(battleAI != null)
			{
				Destroy(battleAI);
			}
		}
	}

}
