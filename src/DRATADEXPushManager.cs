/*
 * Creates the push plugin on its own GameObject at Start, with native logging off and with local
 * and GCM push not shown while running. It also exposes a simple on/off switch for push.
 */
using UnityEngine;

public class DRATADEXPushManager : SingletonBehaviour<DRATADEXPushManager>
{
    public const int PUSH_ID_FULL_STAMINA = 1;

	#region *** publics ***		
	public DRATADEXPushPlugin PushPlugin
    {
        get;
        private set;
    }
	#endregion

	#region *** runtime methods ***	
	void Start() 
	{
		// Please insert code below to your const class
		PushPlugin = gameObject.AddComponent<DRATADEXPushPlugin>();
		
		// createPlugin must run first because it creates the native object that every later plugin
		// call uses.
		PushPlugin.createPlugin();
		PushPlugin.setLogged(false);
		PushPlugin.setOperationLocalPushOnRunning(false);
		PushPlugin.setOperationGCMPushOnRunning(false);
	}
	#endregion
	
	#region *** push control methods ***	
	public void OnOff(bool flag)
	{
		// The value is always stored as a user choice, USER_TRUE or USER_FALSE.
		PushPlugin.setPush(flag ? DRATADEXPushPlugin.USER_TRUE : DRATADEXPushPlugin.USER_FALSE);
	}
	
	public bool GetOnOffState()
	{
		int nState = PushPlugin.getPush();
		// Both DEFAULT_TRUE and USER_TRUE count as on; any other value counts as off.
		return nState == DRATADEXPushPlugin.DEFAULT_TRUE || nState == DRATADEXPushPlugin.USER_TRUE;
	}
	#endregion
}
