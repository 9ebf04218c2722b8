/*
 * Opens a yes/no popup whose title and message come from text keys. It shows the base card in the
 * first slot, then one new card per limit break, each built from the base card's character number.
 * Finally it shifts the grid so the visible cards sit centred.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardDisassemblePopupBehaviour : MsgBoxYNBehaviour
{
    public List<CardListUIContentCopy> m_CardContentList;

    public void Open(InvenCard baseCard, int limitBreakCnt)
    {
        Open(null,
             "ui_guide_limit_break_down_title",
             "ui_guide_limit_break_down");
        m_CardContentList[0].CardInfo = baseCard;
        m_CardContentList[0].PrintCategory(CardListUI.eSortCategory.LV);

        // Slot i is shown only when i <= limitBreakCnt. With limitBreakCnt 2, slots 1 and 2 get
        // new cards and every later slot is hidden.
        for(int i = 1; i < m_CardContentList.Count; ++i)
        {
            CardListUIContentCopy content = m_CardContentList[i];
            content.gameObject.SetActive((i <= limitBreakCnt));
            if(content.gameObject.activeSelf == true){
                content.CardInfo = new InvenCard(0,
                                                 baseCard.CharInfo.Ch_Number,
                                                 1, 0,
                                                 0, 0,
                                                 0, 0, 0,
                                                 (byte)eFavoriteCard.NORMAL,
                                                 null,
                                                 null, (byte)0,
                                                 (byte)0, 0, false);
                content.PrintCategory(CardListUI.eSortCategory.LV);
            }
        }

        Transform tr = m_CardContentList[0].transform.parent;
        Vector3 pos = tr.localPosition;
        // Moves the grid left by half a cell for each extra card. For example, cellWidth 100 with
        // limitBreakCnt 2 gives x = -100, which centres three cells.
        pos.x = tr.GetComponent<UIGrid>().cellWidth * -0.5f * limitBreakCnt;
        tr.localPosition = pos;
    }
}
