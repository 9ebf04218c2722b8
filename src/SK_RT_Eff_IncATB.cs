/*
 * Shifts a card's ATB, then refreshes whichever battle card displays it. It checks both players'
 * panels first and then, as a fallback, each player's line-push card.
 */
using UnityEngine;

public class SK_RT_Eff_IncATB : SK_RT_Eff_Base
{

	public SK_RT_Eff_IncATB()
		: base()
	{
	}

	public override void ExecuteEffect(Card EffectCard, float effectValue)
	{
		if (null == CardPanelManager.Instance)
			return;

		// Truncated toward zero, so 3.9 adds 3.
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

		// By this point _TargetCard holds only the rival lookup's result, so this branch runs
		// whenever that lookup found nothing.
		if (null == _TargetCard)
		{
			BattleCard _LineCard = CardPanelManager.Instance.GetLinePushCard(Singleton<BattleInfo>.Instance.UserPlayer);
			if (null != _LineCard && _LineCard.m_CardInfo == EffectCard)
			{
				_TargetCard = _LineCard;
			}

			// If both line-push cards match, this later assignment wins and only one UpdateATB
			// call follows.
			_LineCard = CardPanelManager.Instance.GetLinePushCard(Singleton<BattleInfo>.Instance.RivalPlayer);
			if (null != _LineCard && _LineCard.m_CardInfo == EffectCard)
			{
				_TargetCard = _LineCard;
			}

			if (null != _TargetCard)
			{
				_TargetCard.UpdateATB();
			}
		}
	}
}
