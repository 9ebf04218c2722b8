/*
 * Player interaction panel for the ranking, best-score, tournament and best-league rows. Writing
 * the best score also writes the best-league row from the same value.
 */
using UnityEngine;

public class ProfilePlayInteraction : ProfilePlayBase
{
	private void Start()
	{
		base.transform.Find("LabelTitle").GetComponent<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_player_main");
	}

	public override bool IsThisGroup(ePROFILE eType)
	{
		switch (eType)
		{
		case ePROFILE.INTERATION_RANKING:
		case ePROFILE.INTERATION_BESTSCORE:
		case ePROFILE.INTERATION_TOURNAMENT:
		case ePROFILE.INTERATION_BESTLEAGUE:
			return true;
		}
		return false;
	}

	protected override ProfilePlayBase GetProfilePlay(ePROFILE eType)
	{
		return base.GetProfilePlay(eType);
	}

	/// <summary>
	/// Declared with new rather than override, so ProfilePlayBase.SetPlayItem does not reach this
	/// method and keeps using the base row names.
	/// </summary>
	protected new Transform GetParent(ePROFILE eType)
	{
		switch (eType)
		{
		case ePROFILE.MATCH:
			return this.m_transform.Find("test");
		case ePROFILE.RAID:
			return this.m_transform.Find("test");
		case ePROFILE.MISSION:
			return this.m_transform.Find("test");
		case ePROFILE.S_MISSION:
			return this.m_transform.Find("test");
		case ePROFILE.LEAGUE:
			return this.m_transform.Find("test");
		case ePROFILE.CHALLENGE:
			return this.m_transform.Find("test");
		default:
			return null;
		}
	}

	public override void SetPlayItem(ePROFILE eType, ulong nValue)
	{
		base.SetPlayItem(eType, nValue);
		// The best-score value is reused as a league id for the best-league row and read by
		// PVPManager.GetLeagueName. If the value array also holds INTERATION_BESTLEAGUE, whichever
		// of the two indices ProfilePlay reaches later sets the final text.
		if (eType == ePROFILE.INTERATION_BESTSCORE)
		{
			this.SetPlayItem(ePROFILE.INTERATION_BESTLEAGUE, nValue);
		}
	}
}
