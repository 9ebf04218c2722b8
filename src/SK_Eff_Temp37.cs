/*
 * Derives from SK_Eff_Base and adds nothing beyond a parameterless constructor.
 */
using UnityEngine;

public class SK_Eff_Temp37 : SK_Eff_Base
{
	public SK_Eff_Temp37()
		: base()
	{
	}
}
