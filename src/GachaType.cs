/// <summary>
/// SC_Box.gacha_type: 0 the lucky (random) gacha, 1 the boss (summon) gacha.
/// </summary>
public enum GachaType
{
    Random = 0,
    Summon = 1,
}
