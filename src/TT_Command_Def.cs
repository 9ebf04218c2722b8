/*
 * Passes SetPossibleBG a 120 by 120 area at (280, -236), z -1, the same centre TT_Command_Atk
 * uses.
 */
using UnityEngine;

public class TT_Command_Def : TT_Common
{
	public override void StartScript()
	{
        Vector3 CenterPos = new Vector3(280f, -236f, -1f);
        SingletonBehaviour<TutorialManager>.Instance.SetPossibleBG(CenterPos, c_fCommandWidth, c_fCommandHeight);
	}
}
