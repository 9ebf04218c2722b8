/*
 * Shifts a card's ATB by a flat amount, then refreshes the battle panel that shows the card.
 */
using UnityEngine;

public class SK_RT_Eff_DecATB : SK_RT_Eff_Base
{

	public SK_RT_Eff_DecATB()
		: base()
	{
	}

	public override void ExecuteEffect(Card EffectCard, float effectValue)
	{
		// Without a panel manager, ATB is left unchanged.
		if (null == CardPanelManager.Instance)
			return;

		// The cast truncates toward zero, so an effectValue of -2.7 changes ATB by -2.
		EffectCard.ATB += (int)effectValue;
		BattleCard _TargetCard = null;
		_TargetCard = CardPanelManager.Instance.GetBattleCard(Singleton<BattleInfo>.Instance.UserPlayer, EffectCard);
		if (null != _TargetCard)
		{
			_TargetCard.UpdateATB();
		}

		_TargetCard = CardPanelManager.Instance.GetBattleCard(Singleton<BattleInfo>.Instance.RivalPlayer, EffectCard);
		if (null != _TargetCard)
		{
			_TargetCard.UpdateATB();
		}
	}

}
