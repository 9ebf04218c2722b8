/*
 * Edit box for the player's profile greeting. The input is capped at 98 characters with a live
 * counter. Confirming runs a prohibited-word check, then sends the text under the player's own
 * handle.
 */
using UnityEngine;


public class MsgBoxWriteMemo : MsgBox2BtnBehaviour
{
    private const int MaxMemoCharCnt = 98;
	
    public UILabel m_CharCntLabel;
    public UIInput m_Input;

    public void Open()
    {
		m_Input.maxChars = MaxMemoCharCnt;

        if (m_Input.onUpdateLabel == null)
        {
            m_Input.onUpdateLabel = OnUpdateInput;
        }

        Open(DBManager.Instance.GetText("ui_profile_greeting_modify"), string.Empty, DBManager.Instance.GetText("ui_ch_array_confirm"), DBManager.Instance.GetText("ui_ch_button_cancel"), OnClickSendBtn, null);

        // Shows 0/98 when the box opens.
        OnUpdateInput(string.Empty);
    }

    public void AppBackButtonClick()
    {
        OnClickCloseBtn();
    }

    void OnUpdateInput(string text)
    {
        m_CharCntLabel.text = string.Format("[FFFFFF]{0}[-]/{1}", text.Length, MaxMemoCharCnt);
    }

    void OnClickSendBtn()
    {
        if (DBManager.Instance.IsProhibited(m_Input.text))
        {
            // On a prohibited word only a notice opens and nothing is sent.
            MsgBoxManager.Instance.MsgBoxNotice.Open(null, string.Empty, "ui_mail_send_fail_filtering");
            return;
        }

        CS_MemoUpdate msg = new CS_MemoUpdate();
        msg.order_sid = PlayerAssetManager.Instance.AssetInfo.UserHandle;
        byte[] bytes = Util.GetBytes(m_Input.text);
        CNetConverter.ByteCopy(bytes, msg.memo, bytes.Length);

        if (MenuMain.instance.ProfileInfoPopup != null)
        {
            // The profile popup, if it exists, gets a copy of the text before the request goes
            // out.
            MenuMain.instance.ProfileInfoPopup.m_TempMemo = m_Input.text;
        }

        NetworkManager.Instance.ReqSendMsg(msg);
    }
}
