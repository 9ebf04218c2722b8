/*
 * Changes the battle spirits of the player who owns a card, and only while the battle scene is
 * loaded.
 */
using UnityEngine;

public class SK_RT_Eff_IncRateSpirits : SK_RT_Eff_Base
{

	public SK_RT_Eff_IncRateSpirits()
		: base()
	{
	}

	public override void ExecuteEffect(Card EffectCard, float effectValue)
	{
		if (SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene != eSCENE.BATTLE)
			return;

		User _TargetUser;
		// Cards that are not user-player cards go to the rival.
		if (EffectCard.IsUserPlayerCard())
			_TargetUser = Singleton<BattleInfo>.Instance.UserPlayer;
		else
			_TargetUser = Singleton<BattleInfo>.Instance.RivalPlayer;

		// Scaled by 100 and truncated, so 0.25 adds 25.
		_TargetUser.BattleSpirits += (int)(effectValue * 100f);
	}

}
