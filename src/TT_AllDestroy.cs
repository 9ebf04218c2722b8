/*
 * When its script starts, clears the tutorial manager's current object.
 */
using UnityEngine;
public class TT_AllDestroy : TT_Common
{
	public override void StartScript ()
	{
		SingletonBehaviour<TutorialManager>.Instance.ClearCurrentObject();
	}
}
