using UnityEngine;

/// <summary>
/// The purchase bridge's calls, one a native module call; DRATADEXInAppPlugin carries them to the
/// Android module.
/// </summary>
public abstract class DRATADEXInAppPluginInterface : MonoBehaviour
{
    /// <summary>
    /// No member has a body here, so argument checks, call order and threading all rest with the
    /// implementing class.
    /// </summary>
    public abstract void createPlugin();
    public abstract void setCallback(IInAppCallback IinAppCallback);
    public abstract int iapInitialize(int billingTarget, string[] pids, string appid, bool autoVerify);
    public abstract void iapUninitialize();
    public abstract void iapStoreStart();
    public abstract void iapStoreEnd();
    public abstract void iapRestoreItem(string uid);
    public abstract void iapBuyItem(string pid, int quantity, string uid, string additionalInfo);
    public abstract void iapUseTestServer();
    public abstract void iapBuyFinish();
    public abstract int iapRequestBalance(string uid);
    public abstract void iapAuthorizeLicense(ILicenseCallback licenseCallback);
    public abstract void iapSelectTarget(ISelectTargetCallback selectTargetCallback);
    public abstract void setLogged(bool b);
    public abstract void onActivityResumed();
    public abstract void onActivityPaused();
    public abstract string getVersion();
}
