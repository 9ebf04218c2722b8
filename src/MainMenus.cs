/*
 * Slides the main menu in and out with a TweenPosition and shows a new mission reward marker while
 * any mission has a NOT_FIN status. The marker is rechecked on Start and on every OnEnable, so it
 * refreshes whenever the menu is reactivated.
 */
using UnityEngine;

public class MainMenus : MonoBehaviour
{
	public Transform m_ParentNewMissionReward;

	// Use this for initialization
	void Start()
	{
		SetEnableNewMissionReward();
	}

	void OnEnable()
	{
		SetEnableNewMissionReward();
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void setUp()
	{
		gameObject.SetActive(true);
		Move(true);
	}

	public void setDown()
	{
		Move(false);

	}

	void Move(bool bUp)
	{
		TweenPosition tw = GetComponent<TweenPosition>();

		if (bUp == true)
		{
			tw.onFinished = null;
		}
		else
		{
			// Once the downward tween ends, the object deactivates. setUp reactivates it, which
			// fires OnEnable and rechecks the marker.
			tw.onFinished = delegate (UITweener tween) { gameObject.SetActive(false); };
		}

		tw.Play(bUp);
		tw.Reset();
	}

	public void SetEnableNewMissionReward()
	{
		if (m_ParentNewMissionReward == null)
		{
			return;
		}

		bool bHasReward = false;
		// Chain missions are checked by their single status, and sponsor missions by each entry of
		// their status array.
		for (int i = 0; i < Singleton<SponsorManager>.Instance.CMissionList.Count; ++i)
		{
			BasicChainMission ChainMission = Singleton<SponsorManager>.Instance.CMissionList[i];
			if (ChainMission.status == (int)eMISSION_STATUS.NOT_FIN)
			{
				bHasReward = true;
			}
		}

		for (int i = 0; i < Singleton<SponsorManager>.Instance.SMissionList.Count; ++i)
		{
			BasicSponsorMission SponsorMission = Singleton<SponsorManager>.Instance.SMissionList[i];
			for (int j = 0; j < SponsorMission.status.Length; ++j)
			{
				if (SponsorMission.status[j] == (int)eMISSION_STATUS.NOT_FIN)
				{
					bHasReward = true;
				}
			}
		}

		m_ParentNewMissionReward.gameObject.SetActive(bHasReward);
	}
}
