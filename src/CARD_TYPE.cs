/// <summary>
/// What SC_Card.type does with the card it carries.
/// </summary>
public enum CARD_TYPE
{
    ADD = 0,
    DEL,
    RELOAD,
}
