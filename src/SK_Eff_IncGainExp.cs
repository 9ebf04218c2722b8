/*
 * Declares an experience-gain skill effect type that adds no behavior beyond its base class.
 */
using UnityEngine;

public class SK_Eff_IncGainExp : SK_Eff_Base {
	public SK_Eff_IncGainExp()
		:base()
	{}
}
