/// <summary>
/// Owns one C2SMercuryPlugin component on the singleton's GameObject and opens its notice or event
/// screens. Init builds and configures the plugin once, with logging off, staging off and the hub
/// UID. Init must run before ShowNotice or ShowEvent, because they use MercuryPlugin without a null
/// check. Each Show call sets IsMercuryOpened and raises the wait UI. The nested callback clears
/// that flag and lowers the wait UI when the plugin reports -10, -9 or -7. Pause and resume are
/// forwarded to the plugin once it exists.
/// </summary>
public class C2SMercuryManager : SingletonBehaviour<C2SMercuryManager>
{
    C2SMercuryManager()
    {
    }

    C2SMercuryPlugin MercuryPlugin { get; set; }
    MercuryCallback MercuryCb { get; set; }
    
	/// <summary>
	/// Blocks a second Show call while a screen is up. Only the callback resets it, so a result
	/// other than -10, -9 or -7 leaves later Show calls ignored.
	/// </summary>
	bool IsMercuryOpened { get; set; }
    void OnApplicationPause(bool isPause)
    {
        if (MercuryPlugin == null) 
            return;

        if (isPause)
        {
            MercuryPlugin.setPaused();
        }
        else
        {
            MercuryPlugin.setResumed();
        }
    }


    public override void Init()
    {
        // Repeat calls return here, which keeps one plugin component and one callback.
        if (MercuryPlugin != null)
            return;

        MercuryCb = new MercuryCallback();

        MercuryPlugin = gameObject.AddComponent<C2SMercuryPlugin>() as C2SMercuryPlugin;
        MercuryPlugin.createPlugin();
        MercuryPlugin.setLog(false);
        MercuryPlugin.setCallback(MercuryCb);
        MercuryPlugin.setIsUsingStaging(false);
        MercuryPlugin.setUid(C2SHubManager.Instance.UID);

    }

    public void ShowNotice(bool bForced = false)
    {
		if (IsMercuryOpened)
			return;

		IsMercuryOpened = true;

		if (LoginManager.Instance != null)
			NetworkManager.Instance.TurnOnWaitUI(true, eWaitID.C2S_MERCURY);

    	// The payload is {"server":2} when OptionManager reports the global server and
    	// {"server":1} otherwise.
    	JSONObject jsonobj = new JSONObject(JSONObject.Type.OBJECT);
    	jsonobj.AddField("server", OptionManager.Instance.IsGlobalServer ? 2 : 1);

        if (bForced)
        {
            MercuryPlugin.mercuryShowEx(C2SHubManager.Instance.UID, -12, jsonobj.ToString());
        }
        else
        {
			if (LoginManager.Instance != null)
			{
				LoginManager.Instance.IsMercuryOpened = true;
				NetworkManager.Instance.TurnOnWaitUI(true, eWaitID.NONE);
			}

            MercuryPlugin.mercuryShowEx(C2SHubManager.Instance.UID, -11, jsonobj.ToString());
        }
    }

    public void ShowEvent(bool bForced = false)
    {
		if (IsMercuryOpened)
			return;

		IsMercuryOpened = true;

		if (LoginManager.Instance != null)
			NetworkManager.Instance.TurnOnWaitUI(true, eWaitID.C2S_MERCURY);

		JSONObject jsonobj = new JSONObject(JSONObject.Type.OBJECT);
		jsonobj.AddField("server", OptionManager.Instance.IsGlobalServer ? 2 : 1);

        if (bForced)
        {
            MercuryPlugin.mercuryShowEx(C2SHubManager.Instance.UID, -14, jsonobj.ToString());
        }
        else
        {
			if (LoginManager.Instance != null)
			{
				LoginManager.Instance.IsMercuryOpened = true;
				NetworkManager.Instance.TurnOnWaitUI(true, eWaitID.NONE);
			}

            MercuryPlugin.mercuryShowEx(C2SHubManager.Instance.UID, -13, jsonobj.ToString());
        }
    }

	class MercuryCallback : IMercuryCallback
	{
		public void onMercuryResult(int result)
		{
			LogMsgBoxManager.Instance.AddLog("MercuryCallback Result : " + result, false);
			switch (result)
			{
			case -10:
			case -9:
			case -7:
				if (LoginManager.Instance != null)
				{
					LoginManager.Instance.IsMercuryClosed = true;
					NetworkManager.Instance.TurnOnWaitUI(false, eWaitID.C2S_MERCURY);
					LoginManager.Instance.OnClickScreen();
				}

				// The nested class holds no reference to the manager, so it reaches the flag
				// through the singleton instance.
				SingletonBehaviour<C2SMercuryManager>.Instance.IsMercuryOpened = false;

				break;

			default:
				break;
			}
		}
	}
}
