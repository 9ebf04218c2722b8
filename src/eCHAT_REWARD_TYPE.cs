/// <summary>
/// SC_System_Message.get: the kind of thing another player got; COST is an item (spirit stone),
/// the others a card.
/// </summary>
public enum eCHAT_REWARD_TYPE
{
    CARD = 0,
    COST,
}
