/// <summary>
/// SC_System_Channel_Message.get: what follows the message, a card or an item (spirit stone).
/// </summary>
public enum E_SYSTEM_CHANNEL_MESSAGE_TYPE
{
    CARD = 0,
    ITEM,
}
