/*
 * Shows a profile popup for one account. SetProfileInfo sets the title, header item and section
 * components, slides the popup in, and lays out the sections based on whether the profile belongs
 * to the local player. Closing, by button or back button, plays the slide in reverse and unloads
 * the profile subscene once it ends. The memo editor opens only when m_OrderSid equals the local
 * user handle.
 */
using UnityEngine;

public class ProfileInfoPopup : MonoBehaviour
{
	/// <summary>
	/// Upward shift given to the memo, history and play sections when the rank-up panel is hidden.
	/// </summary>
	private const float c_fRevisionPosY = 40f;

	private Transform m_transform;

	/// <summary>
	/// Base positions are captured only on the first call, so repeated calls shift from the
	/// originals and never stack: a memo at y=-100 always lands at -60.
	/// </summary>
	private bool m_bBasePosSaved;

	private Vector3 m_vMemoBasePos;

	private Vector3 m_vHistoryBasePos;

	private Vector3 m_vPlayBasePos;

	private long m_OrderSid;

	public GameObject m_ParentPopup;

	public UILabel LabelTitle;

	public MenuFriendListItem ProfileItemInfo;

	public ProfileNextRankup m_CNextRankup;

	public ProfileMemo m_CMemo;

	public ProfileHistory m_CHistory;

	public ProfilePlay m_CPlay;

	public BasicProfile m_ProfileInfo;

	public UIDraggablePanel m_DragPanel;

	public string m_TempMemo = string.Empty;

	/// <summary>
	/// Registration is paired with the removal in OnDisable.
	/// </summary>
	private void OnEnable()
	{
		AppBackButtonManager.Instance.AddObject(this);
		ProfileItemInfo.ShowProfile = true;
	}

	private void OnDisable()
	{
		AppBackButtonManager.Instance.RemoveObject(this);
		ProfileItemInfo.ShowProfile = false;
	}

	public void SetProfileInfo(BasicProfile ProfileInfo, long OrderSid)
	{
		// CloseBtnClick uses this cached transform, so it needs SetProfileInfo to have run first.
		m_transform = base.transform;
		m_OrderSid = OrderSid;
		m_transform.Find("Popup").Find("LabelTitle").GetComponent<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_main");
		// Clearing onFinished drops the unload callback an earlier close attached, so the slide-in
		// cannot unload the popup.
		m_transform.Find("Popup").GetComponent<TweenPosition>().Play(true);
		m_transform.Find("Popup").GetComponent<TweenPosition>().Reset();
		m_transform.Find("Popup").GetComponent<TweenPosition>().onFinished = null;
		m_ProfileInfo = ProfileInfo;
		ProfileItemInfo.InitTransferUserProfile(m_ProfileInfo.accountinfo);
		// True when the profile shown is the local player's own.
		bool flag = m_ProfileInfo.accountinfo.sid == SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.UserHandle;
		if (!m_bBasePosSaved)
		{
			m_bBasePosSaved = true;
			m_vMemoBasePos = m_CMemo.transform.localPosition;
			m_vHistoryBasePos = m_CHistory.transform.localPosition;
			m_vPlayBasePos = m_CPlay.transform.localPosition;
		}
		if (flag)
		{
			m_CNextRankup.gameObject.SetActive(true);
			m_CNextRankup.SetAccountInfo(m_ProfileInfo.accountinfo);
			m_CMemo.transform.localPosition = m_vMemoBasePos;
			m_CHistory.transform.localPosition = m_vHistoryBasePos;
			m_CPlay.transform.localPosition = m_vPlayBasePos;
		}
		else
		{
			m_CNextRankup.gameObject.SetActive(false);
			// Raise the remaining sections by c_fRevisionPosY to fill the space of the hidden rank
			// panel. The shift is applied from their original positions.
			m_CMemo.transform.localPosition = m_vMemoBasePos + Vector3.up * c_fRevisionPosY;
			m_CHistory.transform.localPosition = m_vHistoryBasePos + Vector3.up * c_fRevisionPosY;
			m_CPlay.transform.localPosition = m_vPlayBasePos + Vector3.up * c_fRevisionPosY;
			m_DragPanel.ResetPosition();
		}
		m_CMemo.SetMemo(m_ProfileInfo.memo);
		// Edit permission comes from m_OrderSid, not from the displayed account's sid.
		m_CMemo.EnableEditMemoBtnObject(m_OrderSid == SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.UserHandle);
		m_CHistory.SetHistory(m_ProfileInfo.history);
		m_CPlay.SetPlayInfo(m_ProfileInfo.value, m_ProfileInfo.accountinfo.collection);
	}

	private void CloseBtnClick()
	{
		m_transform.Find("Popup").GetComponent<TweenPosition>().Play(false);
		m_transform.Find("Popup").GetComponent<TweenPosition>().Reset();
		// Hooking the callback on the reverse play defers the unload until the slide-out finishes.
		m_transform.Find("Popup").GetComponent<TweenPosition>().onFinished = EndMoveProfilePopup;
	}

	private void EditMemoBtnClick()
	{
		// The caller check is repeated here, so the memo box stays closed whenever the sids
		// differ.
		bool flag = m_OrderSid != SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.UserHandle;
		if (!flag)
		{
			MsgBoxManager.Instance.MsgBoxWriteMemo.Open();
		}
	}

	private void EndMoveProfilePopup(UITweener tween)
	{
		SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.PROFILE, false);
	}

	public void MemoUpdate()
	{
		m_CMemo.MemoUpdate(m_TempMemo);
	}

	public void AppBackButtonClick()
	{
		CloseBtnClick();
	}
}
