/// <summary>
/// Bits of EffectDB.Effect_Condition that say where a chain mission's characters are looked for:
/// in the player's own team (self) or in the rival's cards (target). Both may be set.
/// </summary>
public enum eCHAIN_ON_CONDITION
{
	CN_CON_SELF = 1,
	CN_CON_TARGET = 2,
}
