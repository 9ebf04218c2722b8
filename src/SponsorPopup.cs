/*
 * Base for sponsor popups, holding the shown flag, a cached transform and an overridable
 * logo-selection hook.
 */
using UnityEngine;

public class SponsorPopup : MonoBehaviour {
	// strip_mission은 0번에.
	protected const int c_nCMissionIdx			= 0;
	protected const int c_nMaxSponsorLogo		= 2;

	protected Transform					m_trasform;
	public bool 						IsShow;

	// Sponsor Select Btn 갱신.
	public virtual void UpdateSponsorLogoBtn(int SelectId) {}
    
	protected void ClearGridItemListDirect(Transform ParentGrid)
	{}
}
