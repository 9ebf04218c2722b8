/*
 * Economy panel for the GOLD and HONOR rows, with a localized heading set on Start.
 */
using UnityEngine;

public class ProfilePlayEconomy : ProfilePlayBase
{
	private void Start()
	{
		base.transform.Find("LabelTitle").GetComponent<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_economy_main");
	}

	public override bool IsThisGroup(ePROFILE eType)
	{
		return eType == ePROFILE.GOLD || eType == ePROFILE.HONOR;
	}

	protected override ProfilePlayBase GetProfilePlay(ePROFILE eType)
	{
		return base.GetProfilePlay(eType);
	}

	/// <summary>
	/// Declared with new, so it hides rather than overrides. ProfilePlayBase.SetPlayItem still
	/// finds rows through the base GetParent, which uses "Gold" and "GP".
	/// </summary>
	protected new Transform GetParent(ePROFILE eType)
	{
		if (eType == ePROFILE.GOLD)
		{
			return this.m_transform.Find("test");
		}
		if (eType != ePROFILE.HONOR)
		{
			return null;
		}
		return this.m_transform.Find("test");
	}

	public override void SetPlayItem(ePROFILE eType, ulong nValue)
	{
		base.SetPlayItem(eType, nValue);
	}
}
