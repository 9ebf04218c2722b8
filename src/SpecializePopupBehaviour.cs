/*
 * Edits a card's specialization levels. Open fills each slot from the card and enables its plus
 * button. Each plus click that raises a level spends one remaining point and enables confirm.
 * Confirm sends type 0 with every slot's level, while reset asks for confirmation and sends type
 * 1; both close the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecializePopupBehaviour : MonoBehaviour
{
    public List<SpecializeSlotBehaviour> m_Slots;
    public List<UIButton> m_PlusBtns;
    public List<UILabel> m_DescNameLabels;
    public UILabel m_CharNameLabel;
    public UILabel m_PointLabel;
    public UIButton m_ResetBtn;
    public UIButton m_ConfirmBtn;
    public MsgBoxYNBehaviour m_MsgBoxYN;
    public MsgBoxYNBehaviour m_MsgBoxNotice;
    public InvenCard CardInfo { get; private set; }
    int m_RemainPoint;
    public int RemainPoint
    {
        get { return m_RemainPoint; }
        set
        {
            // Clamped at 0. Each write refreshes the label, which disables every plus button once
            // points run out.
            m_RemainPoint = Mathf.Max(value, 0);
            RefreshPoint();
        }
    }

    public void Open(InvenCard card)
    {
        gameObject.SetActive(true);

        CardInfo = card;
        m_CharNameLabel.text = DBManager.Instance.GetText(card.CharInfo.Ch_Name_ID_Symbol);

        // m_PlusBtns and m_DescNameLabels are read at the same index, so each needs at least
        // m_Slots.Count entries.
        for (int i = 0; i < m_Slots.Count; ++i)
        {
            SpecializeSlotBehaviour slot = m_Slots[i];
            slot.SetData(card.GetSpecializedSkill(i), card.GetSpecializeLv(i), card.Lv);

            m_PlusBtns[i].isEnabled = slot.SkillInfo == null ? false : !slot.IsMaxLv;
            m_DescNameLabels[i].text = slot.SkillInfo == null ? string.Empty : DBManager.Instance.GetText(slot.SkillInfo.Sk_na_id_Symbol);
        }

        // Set after the buttons above, so zero points overrides the enabling just done.
        RemainPoint = CardInfo.CurRemainSpecializePoint;

        m_ResetBtn.SetEnableWithOtherWidgets(!card.IsDidNotSpecialize, true);
        // Confirm stays disabled until a point is spent.
        m_ConfirmBtn.SetEnableWithLabel(false, true);

    }

    void RefreshPoint()
    {
        m_PointLabel.text = RemainPoint.ToString();

        if (RemainPoint <= 0)
        {
            foreach (UIButton btn in m_PlusBtns)
            {
                btn.isEnabled = false;
            }
        }
    }

    void OnClickPlusBtn(GameObject btnObj)
    {
        // The slot is the button's grandparent.
        var slot = btnObj.transform.parent.parent.gameObject.GetComponent<SpecializeSlotBehaviour>();
        bool bLvUp = slot.LvUp();
        if (bLvUp)
        {
            RemainPoint--;
            m_ConfirmBtn.SetEnableWithLabel(true, false);
        }

        if (slot.IsMaxLv)
        {
            btnObj.GetComponent<UIButton>().isEnabled = false;
        }
    }

    void OnClickResetBtn()
    {
        // The message key is the base key with the card's TotalValue appended, so 3 gives
        // ui_ch_specialization_reset3. The current gold fills the template.
        string answerMsg = string.Format(DBManager.Instance.GetText("ui_ch_specialization_reset" + CardInfo.TotalValue), SingletonBehaviour<PlayerAssetManager>.Instance.Gold);
        m_MsgBoxYN.Open(OnConfirmReset, "ui_ch_specialization_reset", answerMsg, null, null, false);
    }

    void OnConfirmReset()
    {
        CS_UpdatePassive cs = new CS_UpdatePassive();
        cs.type = 1;
        cs.card_sid = CardInfo.Handle;
        // Type 1 carries 1 in the first entry only.
        cs.passive_lv[0] = 1;

        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(cs);
        gameObject.SetActive(false);
    }

    public void OpenMsgBoxNoticeShortageGold()
    {
        m_MsgBoxNotice.OpenShortageGoldNotice(m_MsgBoxYN, "ui_ch_specialization_reset_fail_title", "ui_ch_specialization_reset_fail");
    }

    void OnClickCacelBtn()
    {
        gameObject.SetActive(false);
    }

    void OnClickConfirmBtn()
    {
        CS_UpdatePassive cs = new CS_UpdatePassive();
        cs.type = 0;
        cs.card_sid = CardInfo.Handle;

        for (int i = 0; i < m_Slots.Count; ++i)
        {
            // Levels go by slot index, matching the order Open filled the slots in.
            cs.passive_lv[i] = m_Slots[i].SkLv;
        }

        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(cs);
        gameObject.SetActive(false);

    }

    public void OnAppBackButtonClick()
    {
        OnClickCacelBtn();
    }
}
