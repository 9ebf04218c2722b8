/*
 * Advances the manager to its next step only when DefaultCard is MAN; otherwise it does nothing.
 */
using UnityEngine;

public class TT_ManSkip : TT_Common
{
	public override void StartScript()
	{
        if (SingletonBehaviour<TutorialManager>.Instance.DefaultCard == eDEFAULTCARD.MAN)
        {
            SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
        }
	}
}
