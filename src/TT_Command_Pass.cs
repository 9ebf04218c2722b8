/*
 * Passes SetPossibleBG the shared 120 by 120 command size, centred at (415, -238) with z -1.
 */
using UnityEngine;

public class TT_Command_Pass : TT_Common
{
	public override void StartScript()
	{
        Vector3 CenterPos = new Vector3(415f, -238f, -1f);
        SingletonBehaviour<TutorialManager>.Instance.SetPossibleBG(CenterPos, c_fCommandWidth, c_fCommandHeight);
	}
}
