/*
 * Opening also activates the ParentBG object after the base open.
 */
using UnityEngine;

public class SubContentsMenuBackground : SimpleComeOutBehaviour {

	public Transform ParentBG;

	public override void setOpen ()
	{
		base.setOpen ();
		ParentBG.gameObject.SetActive (true);
	}
}
