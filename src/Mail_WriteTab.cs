/*
 * Shows the friend list panel in mail-writing mode once a fresh friend list request completes, and
 * hides it when this tab is disabled.
 */
using UnityEngine;

public class Mail_WriteTab : MonoBehaviour {

	void OnEnable()
    {
        Singleton<FriendListManager>.Instance.ReqFriendList(false, () =>
        {
                FriendListPanelExt.OpenSafe(MenuMain.instance.FriendListPanel, true,
                        FriendListPanel.FriendListState.WRITE_MAIL, FriendListPanel.FriendListSubState.NONE);
        });
    }

    void OnDisable()
    {
        FriendListPanelExt.OpenSafe(MenuMain.instance.FriendListPanel, false,
             FriendListPanel.FriendListState.WRITE_MAIL, FriendListPanel.FriendListSubState.NONE);
    }
}
