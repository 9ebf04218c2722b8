/// <summary>
/// One product of the store's item list, as DRATADEXInAppPlugin parses it from GET_ITEM_LIST.
/// </summary>
public class ItemList
{
    public string productID;
    public string formattedString;
    public string localizedTitle;
    public string localizedDescription;
    public string currencyCode;
    public long amountMicros;
}
