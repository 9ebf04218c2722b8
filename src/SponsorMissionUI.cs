/*
 * Sponsor mission screen that hides itself in Awake and registers with the back-button manager
 * while enabled. It forwards show and update requests to its SponsorMissionPopup child. Hiding it
 * unloads the sponsor sub-scene instead of deactivating the object.
 */
using UnityEngine;

public class SponsorMissionUI : MonoBehaviour{
	Transform m_transform;
	public Transform	m_MissionPopup;

	void OnEnable() { AppBackButtonManager.Instance.AddObject(this); }
	void OnDisable()	{ AppBackButtonManager.Instance.RemoveObject(this); }

	void Awake () {
		m_transform = transform;
		gameObject.SetActive(false);
		
	}

	public void Show(bool bShow){
		if(!bShow)
		{
			SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.SPONSOR, false);
			return;
		}
		gameObject.SetActive(bShow);
		m_MissionPopup.gameObject.SetActive(bShow);
	}

	void BackBtnClick(){
		// The close button and the app back button both close the screen through MenuMain.
		MenuMain.instance.ShowSponsorMissionPopup(false);
	}

	public void MissionPopupShow(bool bShow){
		m_MissionPopup.GetComponent<SponsorMissionPopup>().Show(bShow);
	}

	public void ChangePopupShow(bool bShow){
	}

	public void UpdateMissionPopup(){
		// Refreshes the popup only while it reports that it is showing.
		if(m_MissionPopup.GetComponent<SponsorMissionPopup>().IsShow){
			m_MissionPopup.GetComponent<SponsorMissionPopup>().UpdateMissionPopup();
		}
	}

	public void UpdateChangeSponsor(){
	}

	public void SponsorItemClick(int MissionId){
	}

	public void SelectSponsorChange(){
	}

	public void AppBackButtonClick() {
		BackBtnClick();
	}
}
