/*
 * A test screen for C2SMercuryPlugin. Start creates the plugin with logging on, staging on and the
 * fixed uid. OnGUI offers buttons for the plain and forced notice and event screens, a direct
 * mercuryShowEx call, and exit. Results reach only MercuryCB, which logs them, so nothing here
 * tracks whether a screen is open.
 */
using UnityEngine;

public class MercurySample : MonoBehaviour {

    private const int btnNum = 6;
    private static int screenW = (Screen.width > Screen.height) ? Screen.width : Screen.height;
    private static int screenH = (Screen.height > Screen.width) ? Screen.height : Screen.width;
    private static int btnWidth = 200;
    private static int btnHeight = 150;

    private int btnX = screenW / 2 - btnWidth / 2;
    /// <summary>
    /// With btnHeight at 150 and screenH at 1920, btnY = 320 - 150 = 170.
    /// </summary>
    private int btnY = screenH / 6 - btnHeight;
    /// <summary>
    /// The same uid is given to setUid in Start and to every show call.
    /// </summary>
    private static string uid = "1234343423";

    int computePosY(int i)
    {
        return btnY + btnHeight * i;
    }

    private static C2SMercuryPlugin mercuryPlugin;
    private static MercuryCB mercuryCB;

    // Use this for initialization
    void Start()
    {
        mercuryCB = new MercuryCB();

        mercuryPlugin = gameObject.AddComponent<C2SMercuryPlugin>() as C2SMercuryPlugin;
        mercuryPlugin.createPlugin();
        mercuryPlugin.setLog(true);
        mercuryPlugin.setCallback(mercuryCB);
        mercuryPlugin.setIsUsingStaging(true);
        mercuryPlugin.setUid(uid);
    }

    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            mercuryPlugin.setPaused();
        }
        else
        {
            mercuryPlugin.setResumed();
        }
    }

    void OnGUI()
    {
        int i = 0;

        // Drawn at the top-left corner outside the computePosY column, so it does not advance i,
        // and the next button takes row 0.
        if (GUI.Button(new Rect(0, 0, btnWidth, btnHeight), "Show Notice Button"))
        {
            Debug.Log("I'm your Show Notice Button click!");
            mercuryPlugin.showForNotice(uid);
        }
           
        if (GUI.Button(new Rect(btnX, computePosY(i++), btnWidth, btnHeight), "Forced Show Notice Button"))
        {
            Debug.Log("I'm your Forced Show Notice Button click!");
            mercuryPlugin.forcedShowForNotice(uid);
        }
        if (GUI.Button(new Rect(btnX, computePosY(i++), btnWidth, btnHeight), "Show Event Button"))
        {
            Debug.Log("I'm your Show Event Button click!");
            mercuryPlugin.showForEvent(uid);
        }
        if (GUI.Button(new Rect(btnX, computePosY(i++), btnWidth, btnHeight), "Forced Show Event Button"))
        {
            Debug.Log("I'm your Forced Show Event Button click!");
            mercuryPlugin.forcedShowForEvent(uid);
        }
		if (GUI.Button(new Rect(btnX, computePosY(i++), btnWidth, btnHeight), "Forced Show Event Button"))
		{
			Debug.Log("I'm your MercuryShowEx Button click!");
    		// Passes the code and the string straight to the plugin. This is the same code, -11,
    		// that C2SMercuryManager.ShowNotice sends with its JSON payload when not forced.
    		mercuryPlugin.mercuryShowEx(uid, -11, "{arm:korea-server}");
		}

        if (GUI.Button(new Rect(btnX, computePosY(i++), btnWidth, btnHeight), "Exit"))
        {
            Debug.Log("Exit");
            Application.Quit();
        }
    }

    class MercuryCB : IMercuryCallback
    {
        public void onMercuryResult(int result)
        {
            Debug.Log("Result : " + result);
        }
    }
}
