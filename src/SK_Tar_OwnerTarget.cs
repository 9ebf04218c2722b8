/*
 * Keeps every SK_Tar_Base default, so its GetTargetList adds no targets.
 */
using UnityEngine;

public class SK_Tar_OwnerTarget : SK_Tar_Base
{

	public SK_Tar_OwnerTarget()
		: base()
	{
	}
}
