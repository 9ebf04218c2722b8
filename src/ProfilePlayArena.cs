/*
 * Arena panel that sets its localized heading on Start and claims the four arena rows: win count,
 * maximum win count, gold and GP. Filling the rows is inherited unchanged from ProfilePlayBase.
 */
using UnityEngine;

public class ProfilePlayArena : ProfilePlayBase
{
	private void Start()
	{
		base.transform.Find("LabelTitle").GetComponent<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_pvp_arena_title");
	}

	public override bool IsThisGroup(ePROFILE eType)
	{
		switch (eType)
		{
		case ePROFILE.ARENA_WIN_COUNT:
		case ePROFILE.ARENA_MAX_WIN_COUNT:
		case ePROFILE.ARENA_GOLD:
		case ePROFILE.ARENA_GP:
			return true;
		}
		return false;
	}

	/// <summary>
	/// This delegates unchanged, so it returns this panel only for the four arena types.
	/// </summary>
	protected override ProfilePlayBase GetProfilePlay(ePROFILE eType)
	{
		return base.GetProfilePlay(eType);
	}

	public override void SetPlayItem(ePROFILE eType, ulong nValue)
	{
		base.SetPlayItem(eType, nValue);
	}
}
