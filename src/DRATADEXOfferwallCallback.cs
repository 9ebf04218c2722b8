/// <summary>
/// Receives an integer result through onOfferwallCallback.
/// </summary>
public interface DRATADEXOfferwallCallback
{
    void onOfferwallCallback(int result);
}
