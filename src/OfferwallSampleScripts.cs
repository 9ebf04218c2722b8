/*
 * A test screen of IMGUI buttons that drive the offerwall plugin. Start creates the plugin and its
 * two logging callbacks, each button calls one plugin method, and the app's pause and resume
 * events are forwarded to the plugin. The callbacks only write results to the log; they grant
 * nothing.
 */
using UnityEngine;

public class OfferwallSampleScripts : MonoBehaviour 
{
	#region *** interface ***
	/// <summary>
	/// Logs each offerwall state by name. Any other value is logged as an error together with its
	/// number.
	/// </summary>
	private class OfferwallCallback : DRATADEXOfferwallCallback
	{
		public void onOfferwallCallback(int result) 
		{			
			switch (result) {
				case DRATADEXOfferwallPlugin.OFFERWALL_OPEN:
					Debug.Log("onOfferwallCallback result : OFFERWALL_OPEN " + result);
					break;
					case DRATADEXOfferwallPlugin.OFFERWALL_CLOSE:
					Debug.Log("onOfferwallCallback result : OFFERWALL_CLOSE " + result);
					break;
				case DRATADEXOfferwallPlugin.OFFERWALL_ACTIVATION:
					Debug.Log("onOfferwallCallback result : OFFERWALL_ACTIVATION" + result);
					break;
				case DRATADEXOfferwallPlugin.OFFERWALL_DEACTIVATION:
					Debug.Log("onOfferwallCallback result : OFFERWALL_DEACTIVATION" + result);
					break;
				default:
					Debug.Log("onOfferwallCallback result : error " + result);
					break;
			}
			/*
			[result definition]
			OFFERWALL_OPEN : -11,
			OFFERWALL_CLOSE : -12,
			OFFERWALL_ACTIVATION : -14,
			OFFERWALL_DEACTIVATION : -15,
			*/
		}
	}
	
	/// <summary>
	/// Logs the reward state by name, then logs every received field whatever the state was.
	/// </summary>
	private class OfferwallRewardCallback : DRATADEXOfferwallRewardCallback
	{
		public void onOfferwallRewardCallback(
			int error, 
			string errorMessage, 
			int result, 
			string eventID, 
			string assetCode, 
			int assetAmount 
		)
		{
			// Only the result selects the message. The error code is logged afterwards and never
			// changes the branch taken.
			switch (result) {
				case DRATADEXOfferwallPlugin.OFFERWALL_REWARD_SUCCESS:
					Debug.Log("onOfferwallRewardCallback result : OFFERWALL_REWARD_SUCCESS");
					break;
					
				case DRATADEXOfferwallPlugin.OFFERWALL_REWARD_FINISH:
					Debug.Log("onOfferwallRewardCallback result : OFFERWALL_REWARD_FINISH");
					break;
					
				case DRATADEXOfferwallPlugin.OFFERWALL_REWARD_IN_PROGRESS:
					Debug.Log("onOfferwallRewardCallback result : OFFERWALL_REWARD_IN_PROGRESS");
					break;
						
				case DRATADEXOfferwallPlugin.OFFERWALL_REWARD_CANCEL:
					Debug.Log("onOfferwallRewardCallback result : OFFERWALL_REWARD_CANCEL");
					break;
						
				default:
                    Debug.Log("onOfferwallRewardCallback result : Not defined state");
					break;
			}

            Debug.Log("\n error: " + error +
                "\n errorMessage: " + errorMessage +
                "\n result: " + result +
                "\n eventID: " + eventID + 
                "\n assetCode: " + assetCode + 
                "\n assetAmount: " + assetAmount);

			/*
			[appResponse definition]
			OFFERWALL_REWARD_CANCEL : 1,
			OFFERWALL_REWARD_FINISH : 2,
			OFFERWALL_REWARD_IN_PROGRESS : 3,
			OFFERWALL_REWARD_SUCCESS : 4,

			*/
		}
	}
	#endregion

	#region *** data members ***
	private const int btnNum = 5;
	private DRATADEXOfferwallPlugin offerwallPlugin;	
	private OfferwallCallback offerwallCallback;
	private OfferwallRewardCallback offerwallRewardCallback;
		
	/// <summary>
	/// Both screenW and screenH evaluate to the larger screen dimension. On a 1280x720 screen both
	/// are 1280, which makes btnX = 640 - 250 = 390 and btnY = 256 - 100 = 156.
	/// </summary>
	private static int screenW = Screen.width > Screen.height  ? Screen.width : Screen.height;
	private static int screenH = Screen.height > Screen.width  ? Screen.height : Screen.width;
	private static int btnWidth = 250;
	private static int btnHeight = 100;
	private int btnX = (screenW / 2) - btnWidth;
	private int btnY = (screenH / 5) - btnHeight;
	#endregion

	
	
	#region *** etc methods ***	
	/// <summary>
	/// Stacks buttons one button height apart. With btnY 156, button 2 is at 156 + 200 = 356.
	/// </summary>
	private int computePosY(int i)
	{
		return btnY + (btnHeight * i);
	}
	#endregion
	
	#region *** runtime methods ***	
	void Start() 
	{
		offerwallCallback = new OfferwallCallback();
		offerwallRewardCallback = new OfferwallRewardCallback();

		// Please insert code below to your const class
		offerwallPlugin = gameObject.AddComponent<DRATADEXOfferwallPlugin>();
		
		offerwallPlugin.createPlugin();
		offerwallPlugin.setLogged(true);
		Debug.Log(offerwallPlugin.getVersion());
	}
	
	/// <summary>
	/// The pause state is passed on to the plugin as activity paused or resumed events.
	/// </summary>
	void OnApplicationPause(bool isPause)
	{
		if (isPause)
		{
			offerwallPlugin.onActivityPaused();
		}
		else
		{
			offerwallPlugin.onActivityResumed();
		}
	}
		
	/// <summary>
	/// OnGUI runs every frame and redraws all buttons. GUI.Button returns true only on the frame of
	/// a click, and i++ gives each button the next row.
	/// </summary>
	void OnGUI() 
	{
		//버튼 index
		int i = 0;

		/*initialize 함수*/		
		if (GUI.Button(new Rect(btnX, computePosY(i++), btnWidth, btnHeight), "initialize_Live_Server"))
		{
			Debug.Log("initialize_Live_Server");

            //initialize 함수를 호출한다 기존에 쓰던 버전이라 rewardcallback이 없다.
			offerwallPlugin.initialize("1234214", false, offerwallCallback);
		}
		
		if (GUI.Button(new Rect(btnX, computePosY(i++), btnWidth, btnHeight), "initialize_Test_Server"))
		{
			Debug.Log("initialize_Test_Server");

            //initializeTest 실서버 테스트 용.
			offerwallPlugin.initialize("21342135", true, offerwallCallback);
		}
		/*initializeEx 함수*/
		if (GUI.Button(new Rect(btnX, computePosY(i++), btnWidth, btnHeight), "initializeEx_Live_Server"))
		{
			Debug.Log("initializeEx_Live_Server");

            //initializeEx 함수를 호출한다.
            offerwallPlugin.initializeEx("12352135", false, offerwallCallback, offerwallRewardCallback);
		}

		if (GUI.Button(new Rect(btnX, computePosY(i++), btnWidth, btnHeight), "initializeEx_Test_Server"))
		{
			Debug.Log("initializeEx_Test_Server");

            //initializeEx 함수를 호출한다.
            offerwallPlugin.initializeEx("12352135", true, offerwallCallback, offerwallRewardCallback);
		}

        if (GUI.Button(new Rect(btnX, computePosY(i++), btnWidth, btnHeight), "rewardFinish"))
        {
            Debug.Log("rewardFinish");
            
            //rewardFinish데이터 정상지급 확인 시 설정 합니다.
            offerwallPlugin.rewardFinish();
        }

		if (GUI.Button(new Rect(btnX, computePosY(i++), btnWidth, btnHeight), "show"))
		{
			Debug.Log("show");

			offerwallPlugin.show();
		}

        if (GUI.Button(new Rect(btnX, computePosY(i++), btnWidth, btnHeight), "showEx"))
        {
            Debug.Log("showEx");

            // showEx takes an extra option string that show does not.
            offerwallPlugin.showEx("server:kr");
        }

        if (GUI.Button(new Rect(btnX, computePosY(i++), btnWidth, btnHeight), "getOfferwallState"))
        {
            Debug.Log("getOfferwallState, result : " + offerwallPlugin.getOfferwallState());
        }
		
		if (GUI.Button(new Rect(btnX, computePosY(i++), btnWidth, btnHeight), "destroy"))
		{
			Debug.Log("destroy");
			
			offerwallPlugin.destroy();
		}
		
		// app exit.
		if (GUI.Button(new Rect(btnX, computePosY(i++), btnWidth, btnHeight), "Exit"))
		{
			Debug.Log("Exit");
			// The plugin is destroyed before quitting so the native object is released first.
			offerwallPlugin.destroy();
			Application.Quit();
		}
	}	
	#endregion
}
