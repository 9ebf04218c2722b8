/// <summary>
/// Receives an offerwall reward outcome with error details, eventID, assetCode and assetAmount.
/// </summary>
public interface DRATADEXOfferwallRewardCallback
{
    void onOfferwallRewardCallback(int error, string errorMessage, int result, string eventID, string assetCode, int assetAmount);
}
