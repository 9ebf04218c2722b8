/*
 * Opens the profile popup for a given profile and order id, and loads the PROFILE sub-scene first
 * when no popup instance is at hand.
 */
using UnityEngine;

public static class ProfileInfoPopupExt
{
	public static void OpenSafe(this ProfileInfoPopup popup, BasicProfile ProfileInfo, long OrderSid)
	{
		if (popup != null)
		{
			popup.m_ParentPopup.SetActive(true);
			popup.SetProfileInfo(ProfileInfo, OrderSid);
		}
		else
		{
			// With no popup, the same two steps are kept as a delegate in
			// SubScene_Profile.OpenFunc. The delegate captures ProfileInfo and OrderSid, and then
			// the sub-scene loads under the main scene root.
			SubScene_Profile.OpenFunc = delegate(ProfileInfoPopup p)
			{
				p.m_ParentPopup.SetActive(true);
				p.SetProfileInfo(ProfileInfo, OrderSid);
			};
			SubSceneManager.Instance.LoadSubScene(eSUBSCENE.PROFILE, MenuMain.instance.MainSceneRootTrans, null, null);
		}
	}
}
