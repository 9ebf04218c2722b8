/*
 * Root for effects applied straight to one card; ExecuteEffect does nothing unless a subclass
 * overrides it.
 */
using UnityEngine;

public class SK_RT_Eff_Base
{

	public SK_RT_Eff_Base()
	{
	}

	public virtual void ExecuteEffect(Card EffectCard, float effectValue)
	{

	}

}
