/*
 * Advances the manager to its next step only when DefaultCard is WOMAN; otherwise it does nothing.
 */
using UnityEngine;

public class TT_WomanSkip : TT_Common
{
	public override void StartScript()
	{
        if (SingletonBehaviour<TutorialManager>.Instance.DefaultCard == eDEFAULTCARD.WOMAN)
        {
            SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
        }
	}
}
