/*
 * Holds one reward entry of the battle clear popup, either a card or a spirit stone, and on a
 * click opens the matching info popup through the popup panel manager. One of the two setters has
 * to run before a click, since both branches read the stored manager and popup.
 */
using UnityEngine;

public class BattleClearPopupBox : MonoBehaviour
{
    PopupPanelManager m_PopupPanelManager;
    BattleClearPopup m_ClearPopup;

    InvenCard m_InvenCard;
    bool m_IsNew;

    SpiritStone m_SpiritStone;

    public void SetClearPopupBoxCard(PopupPanelManager PopupPanel, BattleClearPopup ClearPopup, InvenCard InvenCardInfo, bool IsNew = false)
    {
        m_PopupPanelManager = PopupPanel;
        m_ClearPopup = ClearPopup;

        m_InvenCard = InvenCardInfo;
        m_IsNew = IsNew;
    }
    public void SetClearPopupBoxStone(PopupPanelManager PopupPanel, BattleClearPopup ClearPopup, SpiritStone SpiritStoneInfo)
    {
        m_PopupPanelManager = PopupPanel;
        m_ClearPopup = ClearPopup;

        m_SpiritStone = SpiritStoneInfo;
    }

    /// <summary>
    /// Returns at once while the clear popup refuses info popups. A card wins over a stone when
    /// both were set, and nothing opens when neither was.
    /// </summary>
    void BoxClick()
    {
        if (m_ClearPopup.IsValidInfoPopup() == false)
            return;

        if (m_InvenCard != null)
        {
            m_PopupPanelManager.CardInfoPopupObject.Open(m_InvenCard, m_IsNew);
        }
        else if (m_SpiritStone != null)
        {
            m_PopupPanelManager.StoneInfoPopup.OpenStoneInfo(m_SpiritStone);
        }
    }
}
