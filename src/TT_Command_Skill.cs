/*
 * Passes SetPossibleBG the shared 120 by 120 command size, centred at (349, -118) with z -1.
 */
using UnityEngine;

public class TT_Command_Skill : TT_Common
{
	public override void StartScript()
	{
        Vector3 CenterPos = new Vector3(349f, -118f, -1f);
        SingletonBehaviour<TutorialManager>.Instance.SetPossibleBG(CenterPos, c_fCommandWidth, c_fCommandHeight);
	}
}
