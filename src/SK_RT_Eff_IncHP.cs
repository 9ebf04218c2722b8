/*
 * Adds a flat amount to a card's HP, then refreshes the card's display on either player's panel.
 */
using UnityEngine;

public class SK_RT_Eff_IncHP : SK_RT_Eff_Base
{

	public SK_RT_Eff_IncHP()
		: base()
	{
	}

	public override void ExecuteEffect(Card EffectCard, float effectValue)
	{
		// Without a panel manager, HP is left unchanged.
		if (null == CardPanelManager.Instance)
			return;

		// Truncated toward zero, so 49.9 adds 49.
		EffectCard.HP += (int)effectValue;
		BattleCard _TargetCard = null;
		// Both panels are checked, because the card's owner is not looked up.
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
