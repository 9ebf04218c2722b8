/// <summary>
/// Creates and initializes one offerwall plugin component with logging off, the hub UID and a
/// callback, then forwards pause and resume to it. The callback only logs: -11, -12, -14 and -15
/// get their own labels, and any other result is logged as an error.
/// </summary>
public class C2SOfferwallManager : SingletonBehaviour<C2SOfferwallManager>
{
    public C2SOfferwallManager()
    {
    }

    OfferwallCallback OfferwallCb { get; set; }
    /// <summary>
    /// Other code can read this, but only Init assigns it, and a non-null value makes later Init
    /// calls return at once.
    /// </summary>
    public C2SOfferwallPlugin OfferwallPlugin { get; private set; }

    public override void Init()
    {
        if (OfferwallPlugin != null)
            return;

        OfferwallCb = new OfferwallCallback();

        OfferwallPlugin = gameObject.AddComponent<C2SOfferwallPlugin>() as C2SOfferwallPlugin;
        OfferwallPlugin.createPlugin();
        OfferwallPlugin.setLogged(false);
        OfferwallPlugin.initialize(C2SHubManager.Instance.UID, false, OfferwallCb);
    }

    void OnApplicationPause(bool isPause)
    {
		// Pauses that arrive before Init are ignored.
		if (OfferwallPlugin == null)
			return;

        if (isPause)
        {
            OfferwallPlugin.onActivityPaused();
        }
        else
        {
            OfferwallPlugin.onActivityResumed();
        }
    }

    class OfferwallCallback : C2SOfferwallCallback
    {
        public void onOfferwallCallback(int result)
        {
			switch(result)
			{
    		case -11:
            	UnityEngine.Debug.Log("onOfferwallCallback result : OFFERWALL_OPEN " + result);
				break;
			case -12:
				UnityEngine.Debug.Log("onOfferwallCallback result : OFFERWALL_CLOSE " + result);
				break;
			case -14:
				UnityEngine.Debug.Log("onOfferwallCallback result : OFFERWALL_ACTIVATION" + result);
				break;
			case -15:
				UnityEngine.Debug.Log("onOfferwallCallback result : OFFERWALL_DEACTIVATION" + result);
				break;
			default:
				UnityEngine.Debug.Log("onOfferwallCallback result : error " + result);
				break;
			}

        }

    }
}
