/*
 * Passes SetPossibleBG the shared 120 by 120 command size, centred at (280, -236) with z -1.
 */
using UnityEngine;

public class TT_Command_Atk : TT_Common
{
	public override void StartScript()
	{
        Vector3 CenterPos = new Vector3(280f, -236f, -1f);
        SingletonBehaviour<TutorialManager>.Instance.SetPossibleBG(CenterPos, c_fCommandWidth, c_fCommandHeight);
	}
}
