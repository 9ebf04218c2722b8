/// <summary>
/// The match battle sounds, by the number of their clip (snd_match_battle0 to 4), in the order the
/// compete effect plays them: the ball appears, the two collide, the flash, the result, the hit.
/// </summary>
public enum eMATCH_BATTLE_SOUND_TYPE
{
	BdeBall = 0,
	Collide,
	Flash,
	BattleResult,
	Hit,
}
