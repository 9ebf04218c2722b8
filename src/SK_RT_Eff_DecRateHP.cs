/*
 * Changes a card's HP by a fraction of its MaxHP, then refreshes the card's display on either
 * player's panel.
 */
using UnityEngine;

public class SK_RT_Eff_DecRateHP : SK_RT_Eff_Base
{

	public SK_RT_Eff_DecRateHP()
		: base()
	{
	}

	public override void ExecuteEffect(Card EffectCard, float effectValue)
	{
		if (null == CardPanelManager.Instance)
			return;

		// With a MaxHP of 1000 and an effectValue of -0.1, HP changes by -100; a fractional
		// product is truncated toward zero.
		EffectCard.HP += (int)(EffectCard.MaxHP * effectValue);
		BattleCard _TargetCard = null;
		// Both players' panels are searched, because the card's side is not worked out first.
		_TargetCard = CardPanelManager.Instance.GetBattleCard(Singleton<BattleInfo>.Instance.UserPlayer, EffectCard);
		if (_TargetCard != null)
		{
			_TargetCard.UpdateHP(0, true);
		}

		_TargetCard = CardPanelManager.Instance.GetBattleCard(Singleton<BattleInfo>.Instance.RivalPlayer, EffectCard);
		if (_TargetCard != null)
		{
			_TargetCard.UpdateHP(0, true);
		}
	}

}
