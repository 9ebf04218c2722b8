/*
 * Shows one reward slot. SetData stores the reward and hides the slot for null; otherwise it turns
 * on only the child of m_ContentObj named after the reward type and hands the data to that child's
 * BaseRewardBehaviour. Card rewards get an InvenCard built from the reward, and every other type
 * gets Val. IsNewCard and CardInfo read back the stored reward.
 */
using UnityEngine;

public class RewardListItem : MonoBehaviour {

	/// <summary>
	/// Its children are named exactly after RewardType values; SetData picks one by that name.
	/// </summary>
	public GameObject m_ContentObj;
	
	RewardData m_RewardData;
	
	/// <summary>
	/// False while the slot is inactive or empty, or when the reward is not a card.
	/// </summary>
	public bool IsNewCard { 
		get {
			if(gameObject.activeSelf == false || m_RewardData == null) return false;
			RewardData_Card RwdCard = m_RewardData as RewardData_Card;
			if(RwdCard != null) return RwdCard.IsNew;
			return false;
		}
	}

	public RewardData_Card CardInfo {
		get {
			// Null when there is no reward or it is not a card reward.
			return m_RewardData as RewardData_Card;
		}
	}
	
	public void SetData(RewardData data)
	{
		m_RewardData= data;
		
		// The null reward has already been stored, so IsNewCard and CardInfo both report nothing
		// afterward.
		if(data == null)
		{
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
		
		Transform contentTr = m_ContentObj.transform;
		GameObject target = null;
		for(int i=0; i < contentTr.childCount; i++)
		{
			Transform child = contentTr.GetChild(i);
			// A child is chosen only if its name equals RewardType.ToString(); if none matches,
			// all children are hidden and nothing is filled in.
			bool isTarget = child.name == data.RewardType.ToString();
			
			child.gameObject.SetActive(isTarget);
			if(isTarget) target = child.gameObject;
		}
		
		// The matching child needs a BaseRewardBehaviour; with none, the non-card branch calls
		// SetData on null and throws.
		if(target != null)
			SetData(target.GetComponent<BaseRewardBehaviour>(), data);
	}
	
	void SetData(BaseRewardBehaviour targetUI, RewardData data) 
	{
		// 별도의 세팅이 필요한 카드 입력
		if(targetUI is CardRewardBehaviour)
		{
			// The card UI expects a RewardData_Card; otherwise the as-cast gives null and the
			// field reads below throw.
			RewardData_Card rwdCard = data as RewardData_Card;
			
			CardRewardBehaviour rwdUI = targetUI as CardRewardBehaviour;
			// Builds a temporary inventory card from the reward's ID, level and four plus counts
			// so the card UI can draw it; the zero arguments take nothing from the reward.
			rwdUI.CardInfo		= new InvenCard( 0, rwdCard.ID, rwdCard.Lv, 0, 0, rwdCard.POWPlusCnt, rwdCard.TECPlusCnt, rwdCard.PHYPlusCnt, rwdCard.SPDPlusCnt );
			rwdUI.IsNew			= rwdCard.IsNew;
			rwdUI.CardCnt		= rwdCard.Cnt;
			return;
		}
		// 아니면 Value 또는 ID 입력
		targetUI.SetData(data.Val);
	}
}
