/*
 * Changes the battle spirits of the player who owns a card, and only while the battle scene is
 * loaded.
 */
using UnityEngine;

public class SK_RT_Eff_DecRateSpirits : SK_RT_Eff_Base
{

	public SK_RT_Eff_DecRateSpirits()
		: base()
	{
	}

	public override void ExecuteEffect(Card EffectCard, float effectValue)
	{
		if (SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene != eSCENE.BATTLE)
			return;

		User _TargetUser;
		// The side comes from IsUserPlayerCard, and every other card counts as the rival's.
		if (EffectCard.IsUserPlayerCard())
			_TargetUser = Singleton<BattleInfo>.Instance.UserPlayer;
		else
			_TargetUser = Singleton<BattleInfo>.Instance.RivalPlayer;

		// Scaled by 100 and truncated, so an effectValue of -0.157 changes spirits by -15.
		_TargetUser.BattleSpirits += (int)(effectValue * 100f);
	}

}
