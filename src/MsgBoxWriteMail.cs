/*
 * Compose box for mail to a friend. Open shows the friend's nickname and today's date and hooks a
 * character counter to the input. Send rejects empty or prohibited text with a notice; otherwise
 * it encodes the text and sends it with the friend's SID.
 */
using System;
using UnityEngine;


public class MsgBoxWriteMail : MsgBox2BtnBehaviour
{
    private const int MaxMailCharCnt = 200;

    public UILabel m_DateLabel;
    public UILabel m_CharCntLabel;
    public UIInput m_Input;

    private FriendInfo m_FriendInfo;

    public void Open(FriendInfo friendInfo)
    {
        m_FriendInfo = friendInfo;

        // Assigned only when empty, so repeated opens keep the handler already on the input.
        if (m_Input.onUpdateLabel == null)
        {
            m_Input.onUpdateLabel = OnUpdateInput;
        }

        Open(friendInfo.NickName, string.Empty, DBManager.Instance.GetText("ui_mail_mail_send"), DBManager.Instance.GetText("ui_ch_button_cancel"), OnClickSendBtn, null);
        m_DateLabel.text = DateTime.Now.ToString("yyyy.MM.dd");

        // Resets the counter to 0/200 for the fresh box.
        OnUpdateInput(string.Empty);
    }

    void OnUpdateInput(string text)
    {
        m_CharCntLabel.text = string.Format("[FFFFFF]{0}[-]/{1}", text.Length, MaxMailCharCnt);
    }

    void OnClickSendBtn()
    {
        if (string.IsNullOrEmpty(m_Input.text))
        {
            OpenWarningPopup("ui_mail_mail_send_error_title", "ui_mail_send_fail");
            return;
        }

        if (DBManager.Instance.IsProhibited(m_Input.text))
        {
            OpenWarningPopup("ui_mail_mail_send_error_title", "ui_mail_send_fail_filtering");
            return;
        }

        CS_MailWrite msg = new CS_MailWrite();
        msg.friend_sid = m_FriendInfo.SID;
        byte[] bytes = Util.GetBytes(m_Input.text);
        CNetConverter.ByteCopy(bytes, msg.content, bytes.Length);
        msg.len = (ushort)bytes.Length;

        NetworkManager.Instance.ReqSendMsg(msg);
    }

    void OpenWarningPopup(string title_id, string desc_id)
    {
        MsgBoxManager.Instance.MsgBoxNotice.Open(
            delegate()
            {
                // When the warning closes, this box's object is set active again so the player can
                // edit the text.
                gameObject.SetActive(true);
            },
            title_id, desc_id);
    }
}
