/// <summary>
/// The favourite (lock) flag of a card, sent and kept as a byte (InvenCard's favorite).
/// </summary>
public enum eFavoriteCard : byte
{
	NORMAL = 0,
	FAVORITE = 1,
}
