/*
 * General panel that takes the match, raid, mission, daily-mission, league and challenge rows. It
 * sets its heading on Start and inherits row filling from ProfilePlayBase.
 */
using UnityEngine;

public class ProfilePlayGeneral : ProfilePlayBase
{
	private void Start()
	{
		base.transform.Find("LabelTitle").GetComponent<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_normal_main");
	}

	public override bool IsThisGroup(ePROFILE eType)
	{
		switch (eType)
		{
		case ePROFILE.MATCH:
		case ePROFILE.RAID:
		case ePROFILE.MISSION:
		case ePROFILE.S_MISSION:
		// LEAGUE and CHALLENGE are shown by GetValue as text, a chapter name and a fixed message,
		// instead of as formatted numbers.
		case ePROFILE.LEAGUE:
		case ePROFILE.CHALLENGE:
			return true;
		}
		return false;
	}

	protected override ProfilePlayBase GetProfilePlay(ePROFILE eType)
	{
		return base.GetProfilePlay(eType);
	}

	/// <summary>
	/// Declared with new, so calls made from ProfilePlayBase.SetPlayItem bind to the base
	/// GetParent. The base row names therefore decide where the values land.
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
	}
}
