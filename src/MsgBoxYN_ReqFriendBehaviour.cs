/*
 * Shows a friend request box with the target's nickname as the title, their card and stats, and
 * the friendship points gained and held. For someone who is already a friend, yes only runs the
 * close action; otherwise yes sends the request and then runs the close action.
 */
using UnityEngine;
using System;

public class MsgBoxYN_ReqFriendBehaviour : MsgBoxYNBehaviour
{
	public CardListUIContent m_CardContent;
	public CardStatCtrls m_CardStatCtrls;
	public UILabel m_GetFpLabel;
	public UILabel m_CurFpLabel;

	FriendInfo m_ReqTarget = null;
	bool m_IsAlreadyFriend = false;
	Action m_OnCloseWndFunc = null;

	public void Open(FriendInfo target, Action onCloseWndFunc = null)
	{
		// Skips the base Open and sets the fields directly before Render, so the popup menu is not
		// hidden and the no caption is replaced only in the request case.
		this.gameObject.SetActive(true);
		m_OnCloseWndFunc = onCloseWndFunc;
		m_ReqTarget = target;

		m_IsAlreadyFriend = (target.State == FriendInfo.FriendState.ALREADY_FRIEND); // 이미 친구일때
		if (m_IsAlreadyFriend)
		{
			m_OnClickYesBtnFunc = onCloseWndFunc;
			m_YesTextID = "ui_ch_button_confirm";
			m_DescID = string.Empty;
		}
		else
		{
			m_OnClickYesBtnFunc = OnReqFriend;
			// The combined delegate runs OnReqFriend first, then onCloseWndFunc.
			m_OnClickYesBtnFunc += onCloseWndFunc;
			m_YesTextID = "ui_friend_yes";
			m_NoTextID = "ui_friend_no";
			m_DescID = "ui_friend_apply";
		}

		Render();
	}

	protected override void OnClickCloseBtn()
	{
		// The close action runs before the base close hides the box.
		if (m_OnCloseWndFunc != null)
			m_OnCloseWndFunc();

		base.OnClickCloseBtn();
	}

	protected override void Render()
	{
		base.Render();

		m_TitleLabel.text = m_ReqTarget.NickName;

		m_CardContent.CardInfo = m_ReqTarget.CardInfo;
		m_CardContent.PrintCategory(CardListUI.eSortCategory.LV);

		m_CardStatCtrls.Print(m_ReqTarget.CardInfo);

		// m_IsAlreadyFriend 이미 친구일 경우
		// 친구 10 획득

		// m_IsAlreadyFriend 신청자일 경우
		// 친구 5 획득
		m_GetFpLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_friend_friendship_gain"), m_IsAlreadyFriend ? 10 : 5);
		m_CurFpLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_friend_friendship_now"), SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.FP, 10000);
	}

	void OnReqFriend()
	{
		CS_FriendRequest sender = new CS_FriendRequest(); // 메세지 보내는 부분임
		sender.target_account_sid = m_ReqTarget.SID;
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(sender); // ReqSendMsg 전송하기..

        if (TutorialManager.CreateInstance == true)
        {
            SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
        }
	}
}
