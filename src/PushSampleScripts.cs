/*
 * A test screen of IMGUI buttons for the push plugin. It registers and cancels one local push,
 * attaches or detaches a logging callback, toggles the run-time local push flag, and quits.
 */
using UnityEngine;

public class PushSampleScripts : MonoBehaviour 
{
	#region *** data members ***
	private const int btnNum = 6;
	private DRATADEXPushPlugin pushPlugin;
	
	private PushCallback pushCallback;
	
	private static int screenW = Screen.width > Screen.height  ? Screen.width : Screen.height;
	private static int screenH = Screen.height > Screen.width  ? Screen.height : Screen.width;
	private static int btnWidth = 150;
	private static int btnHeight = 50;
	/// <summary>
	/// Buttons are centred horizontally. On 1280x720 the larger dimension 1280 is used for both, so
	/// btnX = 640 - 75 = 565 and btnY = 213 - 50 = 163.
	/// </summary>
	private int btnX = (screenW / 2) - (btnWidth / 2);
	private int btnY = (screenH / 6) - btnHeight;
	
	/// <summary>
	/// The next value to send, flipped after each click.
	/// </summary>
	private bool testOperationOnRunningFlag = true;
	#endregion
	
	#region *** interface ***	
	/// <summary>
	/// Only logs the push id and the remaining count that the plugin parses from the native
	/// message.
	/// </summary>
	private class PushCallback : DRATADEXPushCallback
	{
		public void onReceivedGCMPush(int pushID, int remainPushCallback) 
		{
			Debug.Log("onReceivedGCMPush pushID : " + pushID + ", remainPushCallback : " + remainPushCallback);
		}
		
		public void onReceivedLocalPush(int pushID, int remainPushCallback)
		{
			Debug.Log("onReceivedLocalPush pushID : " + pushID + ", remainPushCallback : " + remainPushCallback);
		}
	}

	#endregion
	
	#region *** etc methods ***	
	private int computePosY(int i)
	{
		return btnY + (btnHeight * i);
	}
	#endregion
	
	#region *** runtime methods ***	
	void Start() 
	{
		// 푸시 콜백 객체 생성.
		pushCallback = new PushCallback();
		
		// Please insert code below to your const class
		pushPlugin = gameObject.AddComponent<DRATADEXPushPlugin>();
		
		pushPlugin.createPlugin();
		pushPlugin.setLogged(true);
		Debug.Log(pushPlugin.getVersion());
	}
	
	void OnGUI() 
	{
		//버튼 index
		int i = 0;
		
		/*로컬 푸시 등록*/
		if (GUI.Button(new Rect(btnX, computePosY(i++), btnWidth, btnHeight), "registerLocalpush"))
		{
			Debug.Log("registerLocalpush");

            // Uses the same id the manager defines for full stamina, with empty icon and sound
            // strings and "app" as the click action. The plugin's comments give after in seconds,
            // so this fires after 5.
            pushPlugin.registerLocalpush(DRATADEXPushManager.PUSH_ID_FULL_STAMINA, "I'mTitle", "thisis MSG", "that's Ticker", "bar,popup", string.Empty, string.Empty, "app", 5);
		}
		
		/*로컬 푸시 등록 해제*/
		if (GUI.Button(new Rect(btnX, computePosY(i++), btnWidth, btnHeight), "unRegisterLocalpush"))
		{
			Debug.Log("unRegisterLocalpush");

			// Cancels the push registered above, because it uses the same id.
			pushPlugin.unRegisterLocalpush(DRATADEXPushManager.PUSH_ID_FULL_STAMINA);
		}

		/*콜백 등록*/
		if (GUI.Button(new Rect(btnX, computePosY(i++), btnWidth, btnHeight), "registerUnityCallbackHandler"))
		{
			Debug.Log("registerUnityCallbackHandler");
			
			// This must happen before any push arrives, because the plugin's receive handlers call
			// into the stored callback.
			pushPlugin.registerUnityCallbackHandler(pushCallback);
		}
		
		/*콜백 처리 해제*/
		if (GUI.Button(new Rect(btnX, computePosY(i++), btnWidth, btnHeight), "unRegisterUnityCallbackHandler"))
		{
			Debug.Log("unRegisterUnityCallbackHandler");
			
			pushPlugin.unRegisterUnityCallbackHandler();
		}
		
		/*푸시 수신 시 푸시 플러그인에 대한 로컬 푸쉬 실행여부 설정*/
		if (GUI.Button(new Rect(btnX, computePosY(i++), btnWidth, btnHeight), "setOperationLocalPushOnRunning"))
		{
			Debug.Log("setOperationLocalPushOnRunning");
			
			Debug.Log("testOperationOnRunningFlag : " + testOperationOnRunningFlag);
			// The first click sends true and the next sends false; the getters then log what the
			// native side reports.
			pushPlugin.setOperationLocalPushOnRunning(testOperationOnRunningFlag);
			
			testOperationOnRunningFlag = !testOperationOnRunningFlag;
			
			Debug.Log("getOperationLocalPushOnRunning : " + pushPlugin.getOperationLocalPushOnRunning());
			
			Debug.Log("getOperationGCMPushOnRunning : " + pushPlugin.getOperationGCMPushOnRunning());
            
		}
		
		// app exit.
		if (GUI.Button(new Rect(btnX, computePosY(i++), btnWidth, btnHeight), "Exit"))
		{			
			Debug.Log("Exit");
			// The native plugin is destroyed before the app quits.
			pushPlugin.destroy();
			Application.Quit();
		}
	}
	#endregion
}
