/*
 * Shows the transfer market menu with remaining-time bars for the normal and event scouts.
 * Open(true) registers for two server replies, hides both info boxes and sends both requests. It
 * then starts a coroutine that waits until each reply handler has turned its box on. Handlers
 * store end times as now plus the remaining seconds, and FixedUpdate redraws the bars and labels
 * from them every physics step. Open(false) deregisters the replies and hides the popup.
 */
using System;
using UnityEngine;
using System.Collections;

public class TransferMarketMenuPopup : MonoBehaviour
{
	public const uint          SeasonTermSec = 604800;				// 7일에 한번 리셋.

	public GameObject m_GPInfoBox;
	public GameObject m_EVInfoBox;

	public UISprite m_MainEventIcon;
	public UISprite m_SubEventIcon;
	public UIButton m_EVBtn;

	public UISlider m_GPSlider;
	public UISlider m_EVSlider;

	public UILabel m_RemainGPTime;
	public UILabel m_RemainEVTime;

	private DateTime? m_EndTime = null;
	private DateTime? m_EndTimeForManager = null;
	private DateTime? m_EndTimeForEvent = null;
	
	private bool m_IsWaiting = false;
	private bool m_IsEVInfoReceived = false;
	private bool m_IsGPInfoReceived = false;

	/// <summary>
	/// Replaced by the event reply's total_second, so the event bar scales to the server's term
	/// rather than this default.
	/// </summary>
	private uint SeasonTermSecForEvent = 604800;				// 7일에 한번 리셋.

	void OnEnable()
	{
		AppBackButtonManager.Instance.AddObject(this);
	}
	
	void OnDisable()
	{
		AppBackButtonManager.Instance.RemoveObject(this);
	}

	public void Open(bool flag)
	{
		if (flag == true)
		{
			SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_TRANSFER_UPDATE, this);
			SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_EVENT_SCOUT_INFO, this);

			m_IsWaiting = true;
			m_GPInfoBox.GetComponent<TweenPosition>().Reset();
			m_GPInfoBox.SetActive(false);

			m_EVInfoBox.GetComponent<TweenPosition>().Reset();
			m_EVInfoBox.SetActive(false);

			// Both boxes stay hidden until their reply arrives, which is what WaitReceiving
			// watches for.
			SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(new CS_EventScoutInfo());
			SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(new CS_TransferMarket());
			gameObject.SetActive(true);
			StartCoroutine(WaitReceiving());
		}
		else
		{
			SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_TRANSFER_UPDATE, this);
			SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_EVENT_SCOUT_INFO, this);
			gameObject.SetActive(false);
		}
	}

	// @brief 보스 일반뽑기 현황.
	void OnRecv_SC_EventScoutInfo(SC_EventScoutInfo msg)
	{
		// IsBossOpen stored here later decides whether the event bar and button are shown.
		SingletonBehaviour<PlayerAssetManager>.Instance.IsBossOpen = msg.isOpen;
		SingletonBehaviour<PlayerAssetManager>.Instance.BossPointIcon = msg.icon;
		SeasonTermSecForEvent = (uint)msg.total_second;

		// End time is local now plus remain_second; 3600 remaining at 12:00 gives 13:00.
		DateTime now = System.DateTime.Now;
		
		//리셋 남은 시간을 구한다.
		TimeSpan tmEnd	= new TimeSpan(0, 0, (int)msg.remain_second);
		
		//리셋 시간을 구한다.
		m_EndTimeForEvent = now + tmEnd;

		Singleton<ResourceManager>.Instance.SetBossPointIconSpr(m_MainEventIcon);
		Singleton<ResourceManager>.Instance.SetBossPointIconSpr(m_SubEventIcon);

		m_EVInfoBox.SetActive(true);
		TweenPosition tw = m_EVInfoBox.GetComponent<TweenPosition>();
		tw.Reset();
		tw.Play(true);

	}

	void OnRecv_SC_TransferUpdate(SC_TransferUpdate msg)
	{
		DateTime now = System.DateTime.Now;
		
		//리셋 남은 시간을 구한다.
		TimeSpan tmEnd	= new TimeSpan(0, 0, (int)msg.remain_second);
		
		//리셋 시간을 구한다.
		m_EndTime = now + tmEnd;

		m_GPInfoBox.SetActive(true);
		TweenPosition tw = m_GPInfoBox.GetComponent<TweenPosition>();
		tw.Reset();
		tw.Play(true);
	}

	IEnumerator WaitReceiving()
	{
		// Polls every 0.1 s and stops once both replies have activated their boxes, then draws the
		// times once.
		while (m_IsWaiting)
		{
			if (m_GPInfoBox.activeSelf && m_EVInfoBox.activeSelf)
				break;
			
			yield return new WaitForSeconds(0.1f);
		}

		UpdateEndTime();
		m_IsWaiting = false;
		m_IsEVInfoReceived = false;
		m_IsGPInfoReceived = false;
	}
	
	private void UpdateEndTime()
	{
		if (m_EndTime != null)
		{
			// The normal bar uses the constant SeasonTermSec rather than a server value.
			UIUtil.SetRemainTime (m_GPSlider, (DateTime)m_EndTime, SeasonTermSec, false);
			m_RemainGPTime.text = UIUtil.ConvertToRemainTimeForReset((DateTime)m_EndTime);
		}

		// The event bar and its button follow IsBossOpen; the event time is drawn only if its
		// reply arrived and the bar is visible.
		m_EVSlider.gameObject.SetActive(SingletonBehaviour<PlayerAssetManager>.Instance.IsBossOpen);
		m_EVBtn.enabled = SingletonBehaviour<PlayerAssetManager>.Instance.IsBossOpen;

		if (m_EndTimeForEvent != null && m_EVSlider.gameObject.activeSelf == true)
		{
			UIUtil.SetRemainTime (m_EVSlider, (DateTime)m_EndTimeForEvent, SeasonTermSecForEvent, false);
			m_RemainEVTime.text = UIUtil.ConvertToRemainTimeForReset((DateTime)m_EndTimeForEvent);
		}
	}

	
	void FixedUpdate()
	{
		// Refreshes the countdown every physics step while active.
		UpdateEndTime();
	}
	
	public void AppBackButtonClick()
	{
		Open (false);
	}

	void OnClickGoEventScout()
	{
		// Closes this popup first, then opens the event scout tab if MenuMain exists.
		Open(false);
		
		if(MenuMain.instance != null)
			MenuMain.instance.ShowTransferMarket(TransferMarketPanel.eTransferMarketType.EVENT);
	}

	void OnClickGoGpScout()
	{
		Open(false);

		if(MenuMain.instance != null)
			MenuMain.instance.ShowTransferMarket(TransferMarketPanel.eTransferMarketType.NORMAL);
	}
}
