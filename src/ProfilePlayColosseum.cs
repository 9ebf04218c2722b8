/*
 * Colosseum panel that takes the COLO_HIGH_MATCH and COLO_HIGH_SCORE rows and sets its heading on
 * Start. Filling the rows is inherited unchanged from ProfilePlayBase.
 */
using UnityEngine;

public class ProfilePlayColosseum : ProfilePlayBase
{
	private void Start()
	{
		base.transform.Find("LabelTitle").GetComponent<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_arena_title");
	}

	public override bool IsThisGroup(ePROFILE eType)
	{
		return eType == ePROFILE.COLO_HIGH_MATCH || eType == ePROFILE.COLO_HIGH_SCORE;
	}

	protected override ProfilePlayBase GetProfilePlay(ePROFILE eType)
	{
		return base.GetProfilePlay(eType);
	}

	public override void SetPlayItem(ePROFILE eType, ulong nValue)
	{
		base.SetPlayItem(eType, nValue);
	}
}
