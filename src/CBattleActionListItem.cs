using UnityEngine;

/// <summary>
/// Shows one card in the battle action list under either the user or the rival branch, depending on
/// who owns the card. Slot 0 gets the attack marker; every other slot shows a 1-based number.
/// SetItem must run first because it looks up the attack sprite. SetLabelIndex followed by
/// UpdateLabelIndex renumbers the item later.
/// </summary>
public class CBattleActionListItem : MonoBehaviour {
	public UITexture	TexCard;
	
	public Transform	ParentUser;
	public Transform	ParentRival;
	
	private GameObject CircleObject;
	private GameObject SprAttackObject;

	public Card			m_CardInfo;
	
	public int			m_nIndex;
	public bool			m_bLinePush;
	
	public void SetItem( Card CardInfo, int nIndex, bool bLinePush = false)
	{
		m_CardInfo = CardInfo;
		m_nIndex = nIndex;
		m_bLinePush = bLinePush;
		
		SprAttackObject = transform.Find("SprAttack").gameObject;
		
		bool bIsUser = m_CardInfo.IsUserPlayerCard();
		ParentUser.gameObject.SetActive(bIsUser);
		ParentRival.gameObject.SetActive(!bIsUser);
		
		// Both calls are made, but SetOwnerInfo returns early for the branch that was just
		// deactivated, so only the owner's branch is filled in.
		SetOwnerInfo(ParentUser, nIndex);
		SetOwnerInfo(ParentRival, nIndex);
	}	
	
	private void SetOwnerInfo(Transform Parent, int nIndex)
	{
		if (Parent.gameObject.activeSelf == false)		return;
		
		m_nIndex = nIndex;
		
		CircleObject = Parent.Find("BackCircle").gameObject;
		UILabel LabelIndex = Parent.Find("LabelIndex").GetComponent<UILabel>();
		
		// Index 0 shows the circle and the attack sprite with a blank label. Any other index shows
		// index+1, so index 2 displays "3".
		if(nIndex == 0)
		{
			CircleObject.SetActive(true);
			SprAttackObject.SetActive(true);
			LabelIndex.text = string.Empty;
		}
		else
		{
			CircleObject.SetActive(false);
			SprAttackObject.SetActive(false);
			LabelIndex.text = (m_nIndex+1).ToString();
		}
	}
	
	public void SetLabelIndex(int nIndex)
	{
		m_nIndex = nIndex;
	}
	/// <summary>
	/// Uses the index stored by SetLabelIndex, and depends on SetItem having already found
	/// SprAttackObject.
	/// </summary>
	public void UpdateLabelIndex()
	{
		SetOwnerInfo(ParentUser, m_nIndex);
		SetOwnerInfo(ParentRival, m_nIndex);
	}
}
