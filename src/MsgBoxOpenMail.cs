/*
 * Shows a received mail's sender, text and date in a two-button box; the delete button asks for
 * yes/no confirmation before the mail's handle goes to the server.
 */
using UnityEngine;


public class MsgBoxOpenMail : MsgBox2BtnBehaviour
{
    public UILabel m_DateLabel;

    /// <summary>
    /// Set in Open and read by SendMailDeleteMsg once the player confirms the delete.
    /// </summary>
    private MailData m_Mail;

    public void Open(MailData mail, string desc)
    {
        m_Mail = mail;
        Open(mail.Nickname, desc, DBManager.Instance.GetText("ui_mail_mail_delete"), DBManager.Instance.GetText("ui_ch_array_confirm"), OnClickDeleteBtn, null);
        m_DateLabel.text = mail.Date.ToString("yyyy.MM.dd");
    }

    void OnClickDeleteBtn()
    {
        MsgBoxManager.Instance.MsgBoxYN.Open(SendMailDeleteMsg,
            "ui_mail_delete_check_title", "ui_mail_delete_check");
    }

    void SendMailDeleteMsg()
    {
        CS_MailDelete msg = new CS_MailDelete();
        msg.mail_sid = m_Mail.Handle;
        NetworkManager.Instance.ReqSendMsg(msg);
    }
}
