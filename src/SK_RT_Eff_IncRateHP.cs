/*
 * Raises a card's HP by a fraction of its MaxHP, then refreshes the card's panel display.
 */
using UnityEngine;

public class SK_RT_Eff_IncRateHP : SK_RT_Eff_Base
{

	public SK_RT_Eff_IncRateHP()
		: base()
	{
	}

	public override void ExecuteEffect(Card EffectCard, float effectValue)
	{
		if (null == CardPanelManager.Instance)
			return;

		// With a MaxHP of 800 and an effectValue of 0.25, HP rises by 200; fractional results are
		// truncated.
		EffectCard.HP += (int)(EffectCard.MaxHP * effectValue);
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
