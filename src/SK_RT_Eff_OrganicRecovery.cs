/*
 * Adds the truncated effect value to a card's Organic, and ignores a null card.
 */
using UnityEngine;

public class SK_RT_Eff_OrganicRecovery : SK_RT_Eff_Base
{

	public SK_RT_Eff_OrganicRecovery()
		: base()
	{
	}

	public override void ExecuteEffect(Card EffectCard, float effectValue)
	{
		if (null == EffectCard)
			return;

		EffectCard.Organic += (int)effectValue;
	}

}
