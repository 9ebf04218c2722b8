/// <summary>
/// Two push notifications, GCM and local, each with pushID and remainPushCallback.
/// </summary>
public interface DRATADEXPushCallback {
    void onReceivedGCMPush(int pushID, int remainPushCallback);
    void onReceivedLocalPush(int pushID, int remainPushCallback);
}
