/*
 * Shows a maintenance notice with a countdown to OptionManager.MaintenanceEndTime and community
 * buttons chosen by language. Korean shows krBtns; every other language shows globalBtns. Each
 * community button opens a page in the browser and then quits the application.
 */
using UnityEngine;
using System.Collections;
using System;

public class MaintenanceNotice : MonoBehaviour
{
	private const string c_CommunityURL1 = "http://community1.example/board";
	private const string c_CommunityURL2 = "http://community2.example/board/list";

	public GameObject	krBtns;
	public GameObject	globalBtns;

	public UILabel		remainTime;
	public GameObject	remainTimeObj;

	public void OpenMaintenanceNotice()
	{
		UIUtil.AttachNGUIAnchor(transform, 150.0f);
		gameObject.SetActive(true);

		krBtns.SetActive(Singleton<OptionManager>.Instance.KnownLanguage == eLanguage.ko);
		globalBtns.SetActive(Singleton<OptionManager>.Instance.KnownLanguage != eLanguage.ko);

		// If the end time has already passed, the countdown is hidden instead of started.
		if(Singleton<OptionManager>.Instance.MaintenanceEndTime > DateTime.Now)
		{
			StartCoroutine( UpdateMaintenanceEndTime() );
		}
		else
		{
			remainTimeObj.SetActive(false);
		}
	}

	private IEnumerator UpdateMaintenanceEndTime()
	{
		while(true)
		{
			// Recomputed against the clock every fixed update until the end time passes. Then the
			// countdown is hidden and the coroutine ends.
			TimeSpan rt = Singleton<OptionManager>.Instance.MaintenanceEndTime - DateTime.Now;

			if(rt.TotalSeconds < 0)
			{
				remainTimeObj.SetActive(false);
				yield break;
			}

			// Days are not shown: 1 day, 2 hours and 5 minutes remaining displays as 02:05:00.
			remainTime.text = string.Format("{0:d2}:{1:d2}:{2:d2}", rt.Hours, rt.Minutes, rt.Seconds);
			yield return new WaitForFixedUpdate();
		}
	}
	
	private void OnClickCommunity1()
	{
        Application.OpenURL(c_CommunityURL1);
        Application.Quit();
	}
	
	private void OnClickCommunity2()
	{
        Application.OpenURL(c_CommunityURL2);
        Application.Quit();
	}

    private void OnClickCommunity3()
    {
        string facebook = "http://cafe.example/community";

        // Korean keeps the default link; zh_TW and all other languages each get their own page.
        if (Singleton<OptionManager>.Instance.KnownLanguage != eLanguage.ko)
        {
            if (Singleton<OptionManager>.Instance.KnownLanguage == eLanguage.zh_TW)
            {
                facebook = "https://social.example/page-a";
            }
            else
            {
                facebook = "https://social.example/page-b";
            }
        }
        
        Application.OpenURL(facebook);
        Application.Quit();
    }
}
