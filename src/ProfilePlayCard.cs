/*
 * Card panel for the card, manager, super-rare and collection-rate rows. After all values are
 * placed, it derives the collection rate itself from the collection count that ProfilePlay
 * supplied.
 */
using UnityEngine;

public class ProfilePlayCard : ProfilePlayBase
{
	private void Start()
	{
		base.transform.Find("LabelTitle").GetComponent<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_card_main");
	}

	public override bool IsThisGroup(ePROFILE eType)
	{
		switch (eType)
		{
		case ePROFILE.CARD:
		case ePROFILE.MANAGER:
		case ePROFILE.SUPER_RARE:
		case ePROFILE.COLLECTION_RATE:
			return true;
		}
		return false;
	}

	protected override ProfilePlayBase GetProfilePlay(ePROFILE eType)
	{
		return base.GetProfilePlay(eType);
	}

	public override void SetPlayItem(ePROFILE eType, ulong nValue)
	{
		base.SetPlayItem(eType, nValue);
	}

	public override void SetPlayEnd()
	{
		// The rate becomes a truncated percentage. For example, 37 collected out of 250 in total
		// gives 0.148, then 14.8, which is stored as 14.
		float num = (float)this.m_CollectionCount / (float)SingletonBehaviour<DBManager>.Instance.GetTotalCollectionCardCount();
		ulong nValue = (ulong)(num * 100f);
		this.SetPlayItem(ePROFILE.COLLECTION_RATE, nValue);
	}
}
