/*
 * Shows the sponsor mission popup and rebuilds its mission list for the selected sponsor logo.
 * Each activation runs Show(true). That fills the three logo slots, with slot 0 for sponsor 101
 * and slots 1 and 2 from SponsorManager's SMissionList, then selects 101. Selecting clears the
 * grid and builds the list, the card image and the voice. SelectSponsorId is the shared state:
 * logo clicks, reward-all and the refresh methods all act on it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SponsorMissionPopup : SponsorPopup
{
    public UITexture              m_TexCard;
    /// <summary>
    /// Card id shown for sponsor 101 in place of a DB mission manager.
    /// </summary>
    public const int              c_nBigballCardId = 40182;

	public Transform			  m_ScrollParent;

	public TweenPosition		  PopupTwPos;
	public TweenPosition		  TitleTwPos;
	public TweenPosition		  CardTwPos;

	public int					  SelectSponsorId;
	public UISlider				  m_SliderTime;
	public UILabel				  m_SliderTimeLabel;

	public GameObject			  m_BtnFreeCry;

	/// <summary>
	/// Needs at least three entries: index 0 is sponsor 101, indices 1 and 2 take SMissionList
	/// sponsors.
	/// </summary>
	public List<SponsorLogo> m_LogoList = new List<SponsorLogo>();

    void Awake()
    {
        m_trasform = transform;
        // Starts hidden; each later activation fires OnEnable, which plays the show tweens.
        gameObject.SetActive(false);
    }

	public void OnEnable()
	{
	    Show(true);
	}

	void OnDisable()
	{
		// Resets the scroll to drag amount 0,0 so the next open starts from there.
		m_ScrollParent.GetComponent<UIDraggablePanel>().SetDragAmount(0.0f, 0.0f, false);
	}

	public void Show(bool bShow)
	{
		IsShow = bShow;

		// TweenPosition
		PopupTwPos.enabled	= bShow;
		// The finish callback is cleared here and reassigned below: EndShow after a show,
		// EndUnshow after a hide.
		PopupTwPos.onFinished = null;
		PopupTwPos.Play(bShow);
		PopupTwPos.Reset();

		TitleTwPos.enabled	= bShow;
		TitleTwPos.Play (bShow);
		TitleTwPos.Reset ();

		CardTwPos.enabled	= bShow;
		CardTwPos.Play (bShow);
		CardTwPos.Reset ();

		if (bShow)
		{
			// Cleared first so UpdateSponsorLogoBtn(101) below is not skipped by its same-id check
			// when the popup reopens with 101 still selected.
			SelectSponsorId = 0;

			SetSponsorLogo();
			UpdateEndTime();

			// strip_mission 로고 선택.
			UpdateSponsorLogoBtn(101);
			PopupTwPos.onFinished = new UITweener.OnFinished (EndShow);
            
			if (m_BtnFreeCry != null)
			{
				m_BtnFreeCry.SetActive(true);
			}
		}
		else
		{
			PopupTwPos.onFinished = new UITweener.OnFinished (EndUnshow);
		}
	}

	private void UpdateEndTime()
	{
		if (m_SliderTime != null && m_SliderTimeLabel != null)
		{
			UIUtil.SetRemainTime (m_SliderTime, Singleton<SponsorManager>.Instance.SeasonEndTime, Singleton<SponsorManager>.Instance.SeasonTermSec, false);
			m_SliderTimeLabel.text = UIUtil.ConvertToRemainTimeForReset (Singleton<SponsorManager>.Instance.SeasonEndTime);
		}
	}

	private void EndShow(UITweener tween)
	{
		AppBackButtonManager.Instance.Waiting = false;
	}

	private void EndUnshow(UITweener tween)
	{
		MenuMain.instance.SponsorMissionObjectUI.ChangePopupShow(true);
	}

	// Sponsor Select Btn 갱신.
	private void SetSponsorLogo()
	{
		// strip_mission Select Btn은 1번에).
		SponsorLogo logo = m_LogoList[0];
		logo.gameObject.SetActive(true);
		logo.SetCMissionSponsor(this, 101,
		                        string.Format("ma_na_{0}", 101));
	    
		// 로컬이 가지고 있는 SMissionList로 스폰서 리스트 갱신.
		int nSelectIdx = 0;
	    
		// Fills at most two slots, 1 and 2, in SMissionList order; with five missions only the
		// first two appear.
		for (int i = 0; i < Singleton<SponsorManager>.Instance.SMissionList.Count; i++)
		{
			BasicSponsorMission SMission = Singleton<SponsorManager>.Instance.SMissionList[i];
	        
			if (nSelectIdx >= 2) break;
            
			{
				SponsorLogo tmpLogo = m_LogoList[nSelectIdx + 1];
				tmpLogo.SetSMissionSponsor(this, SMission, nSelectIdx + 1);
				nSelectIdx ++;
			}
		}

		// 남은 Select Btn 처리.
		for (int i = nSelectIdx; i < 2; i ++)
		{
			// Slots left unfilled get a null mission; with one SMissionList entry, slot 2 is
			// passed null.
			SponsorLogo tmpLogo = m_LogoList[i + 1];
			tmpLogo.SetSMissionSponsor(this, null, i + 1);
		}
	}

	public override void UpdateSponsorLogoBtn(int SelectId)
	{
		// An id of 0 is ignored, leaving selection and list unchanged.
		if (SelectId == 0)
			return;
        
		// 갱신하려는 아이디가 같으면 패스.
		if (SelectSponsorId == SelectId)
			return;

		// Highlights only the slot whose sponsor id matches; if none matches, SelectSponsorId
		// keeps its old value but the list is still rebuilt for it.
		for(int i = 0; i < 3; i ++)
		{
			SponsorLogo Logo = m_LogoList[i];
			int nId = Logo.GetSponsorId();
            
			// 클릭한 아이디이면.
			if(SelectId == nId)
			{
				SelectSponsorId = nId;
				Logo.EnableSponsorLogo(true);
			}
			else
			{
				Logo.EnableSponsorLogo(false);
			}
		}

		ClearGridItemListDirect(m_ScrollParent.Find("Grid"));
		SetSponsorMission();
	}

	private void SetSponsorMission()
	{
		// Sponsor 101 builds its list with CMissionItemList and shows the fixed card; other ids
		// use SMissionItemList and the card of their DB mission manager.
		if (IsCMissionSponsor(SelectSponsorId) == true)
		{
			int nSoundType = -1;

			// The list builder returns a voice choice: 0 plays the idle sound, 1 the ready sound,
			// anything else none.
			nSoundType = m_ScrollParent.GetComponent<CMissionItemList>().CreateMissionList(SelectSponsorId);

			int nCardId = c_nBigballCardId;

			Character ch = SingletonBehaviour<DBManager>.Instance.GetCharacter(nCardId);
			string joker_card_image = Singleton<ResourceManager>.Instance.GetCardImageCSName(ch);
			m_TexCard.enabled = false;
			SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(m_TexCard.gameObject, joker_card_image, typeof(UITexture));

			if (nSoundType == 0)
				CSoundManager.Instance.PlayCharIdleSound(ch.Ch_ID);
			else if (nSoundType == 1)
				CSoundManager.Instance.PlayCharReadySound(ch.Ch_ID);
		}
		else
		{
			int nSoundType = -1;
			
			nSoundType = m_ScrollParent.GetComponent<SMissionItemList>().CreateMissionList(SelectSponsorId);

			SMission mSpMission = SingletonBehaviour<DBManager>.Instance.GetSMission(SelectSponsorId);
			// With no DB entry the list is still built, but the card texture and voice are left as
			// they were.
			if (mSpMission != null)
			{
				Character ch = SingletonBehaviour<DBManager>.Instance.GetCharacter(mSpMission.mission_manager);
				string joker_card_image = Singleton<ResourceManager>.Instance.GetCardImageCSName(ch);
				m_TexCard.enabled = false;
				SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(m_TexCard.gameObject, joker_card_image, typeof(UITexture));
				
				if (nSoundType == 0)
					CSoundManager.Instance.PlayCharIdleSound(ch.Ch_ID);
				else if (nSoundType == 1)
					CSoundManager.Instance.PlayCharReadySound(ch.Ch_ID);
			}
		}
	}

	private bool IsCMissionSponsor(int SponsorId)
	{
		return (SponsorId == 101);
	}

	private void AllReceiveBtnClick()
	{
		// Reward-all is not sent for sponsor 101.
		if (IsCMissionSponsor(SelectSponsorId) == true)
			return;
		
		BasicSponsorMission? sMission = Singleton<SponsorManager>.Instance.GetSMission(SelectSponsorId);
		if (sMission.HasValue == false) return;
		
		BasicSponsorMission basicSponsor = sMission.Value;
		
		bool IsCanReceive = false;
		// The request goes out if any status byte equals 1; for example {2, 1, 0} sends it and {2,
		// 0, 0} returns.
		for (int i = 0; i < basicSponsor.status.Length; i ++)
		{
			byte Status = basicSponsor.status[i];
			
			if (Status == 1)
			{
				IsCanReceive = true;
				continue;
			}
		}
		if(IsCanReceive == false)
			return;
		
		CS_SponsorMissionRewardAll rewardMission = new CS_SponsorMissionRewardAll();
		rewardMission.sponsor_id = SelectSponsorId;
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(rewardMission);
	}

	private void BackBtnClick()
	{
		gameObject.SetActive(false);
	}
    
	private void CloseBtnClick()
	{
		MenuMain.instance.ShowSponsorMissionPopup(false);
	}

    private void FreeCrystalBtnClick()
    {
        JSONObject jsonObject = new JSONObject(JSONObject.Type.OBJECT);
        // Sends a server field of 2 when IsGlobalServer is true and 1 otherwise.
        jsonObject.AddField("server", Singleton<OptionManager>.Instance.IsGlobalServer ? 2 : 1);
        SingletonBehaviour<C2SOfferwallManager>.Instance.OfferwallPlugin.showEx(jsonObject.ToString());
    }

	public void UpdateMissionPopup()
	{
		ClearGridItemListDirect(m_ScrollParent.Find("Grid"));
		SetSponsorMission();
	}

	/// <summary>
	/// Edits the matching row data in place (same mission_id and index) without redrawing; call
	/// UpdateScrollMissionItem afterwards to show the change.
	/// </summary>
	public void UpdateMissionItemData(int mission_id, byte mission_status, int mission_value, int mission_index = 0)
	{
		UIDraggablePanel2 uiDrag = m_ScrollParent.GetComponent<UIDraggablePanel2>();
		if (uiDrag != null)
		{
			List<System.Object> data = uiDrag.DataObjectList;
			for (int i = 0; i < data.Count; i++)
			{
				SMissionItemListData missionData = data[i] as SMissionItemListData;
				if (missionData.mission_id == mission_id && missionData.index == mission_index)
				{
					missionData.status = mission_status;
					missionData.value = mission_value;
				}
			}
		}
	}
	
	public void UpdateScrollMissionItem()
	{
		UIDraggablePanel2 uiDrag = m_ScrollParent.GetComponent<UIDraggablePanel2>();
		if (uiDrag != null)
		{
			uiDrag.AllUpdateScrollItem();
		}
	}
}
