/*
 * Shows a gacha event's drop list as three stacked sections for 5-, 4- and 3-star cards, each with
 * a title, a coloured multi-line card list and a background sized to that list. Open first
 * destroys the legend markers left from the previous opening and resets the scroll. It then fills
 * each section through Print and lays the sections out top to bottom through Sort, leaving
 * GapContents between them. Legend cards get an extra marker object placed at the end of their
 * line. Markers are kept in m_LegendTxtList so the next Open can remove them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class MsgBoxCardList : MonoBehaviour
{
    /// <summary>
    /// GapContents is the vertical gap between stacked blocks. GapTopSpace is the padding passed
    /// when a background is resized to its list.
    /// </summary>
    private const float GapContents = 27f;
    private const float GapTopSpace = 21f;

    public UILabel m_NoticeLabel;
    public GameObject m_Content5StarObj;
    public GameObject m_Content4StarObj;
    public GameObject m_Content3StarObj;

    public UIDraggablePanel m_ScrollPanel;
    public UIDragPanelContents m_Contents;

    public GameObject m_LegendTxtPrefab;

    /// <summary>
    /// Holds every legend marker created by Print. Open destroys and clears them all, so markers
    /// never pile up across openings.
    /// </summary>
    private List<GameObject> m_LegendTxtList = new List<GameObject>();

    public void Open(GachaEvent gachaInfo)
    {
        gameObject.SetActive(true);
        foreach (GameObject legendObj in m_LegendTxtList)
        {
            if (legendObj != null)
            {
                Destroy(legendObj);
            }
        }
        m_LegendTxtList.Clear();
        m_ScrollPanel.ResetPositionOrigin();

        m_NoticeLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("GachaEventSummary");

        // Only the 5-star query passes true as the third argument.
        Print(m_Content5StarObj, gachaInfo.Gacha_table_5_Symbol, SingletonBehaviour<DBManager>.Instance.GetGachaTable(gachaInfo.Gacha_table, 5, true));
        Print(m_Content4StarObj, gachaInfo.Gacha_table_4_Symbol, SingletonBehaviour<DBManager>.Instance.GetGachaTable(gachaInfo.Gacha_table, 4, false));
        Print(m_Content3StarObj, gachaInfo.Gacha_table_3_Symbol, SingletonBehaviour<DBManager>.Instance.GetGachaTable(gachaInfo.Gacha_table, 3, false));

        // The notice is positioned first. The Sort calls must come after every Print, because Sort
        // reads each background's height once it has been resized.
        UIUtil.RepositionObj(m_NoticeLabel.transform, m_Content5StarObj.transform, GapContents);
        
        Sort(m_Content5StarObj, m_Content4StarObj);
        Sort(m_Content4StarObj, m_Content3StarObj);

        // The collider is added last so it is sized to the finished contents.
        NGUITools.AddWidgetCollider(m_Contents.gameObject);
    }

    private void Print(GameObject contentObj, Symbol titleTxtId, List<Character> dropCardList)
    {
        Transform transform = contentObj.transform;

        //Title
        UILabel titleLabel = transform.Find("TitleLabel").GetComponent<UILabel>();
        titleLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(titleTxtId);
        // Card list
        UILabel listLabel = transform.Find("ListLabel").GetComponent<UILabel>();
        int curTKListCnt = 0;
        List<int> setSpaceLineList = new List<int>();
        // Takes 8 characters starting at the first '[' in the title, which is the title's colour
        // tag. The title text must contain a '[' with at least 8 characters from it, or Substring
        // throws.
        string normalTxtColorStr = titleLabel.text.Substring(titleLabel.text.IndexOf('['), 8);
        string legendTxtColorStr = "[FF834D]";
        StringBuilder listStrBuilder = new StringBuilder();
        for (int i = 0; i < dropCardList.Count; ++i)
        {
            Character card = dropCardList[i];

            // Entries are separated by a newline. An extra blank line is added when Ch_Value
            // changes, so values 5, 5, 4 produce "A\nB\n\nC".
            if (listStrBuilder.Length > 0)
            {
                listStrBuilder.Append('\n');

                // Tori-Kara를 구분하기 위해 공백줄 추가
                if (curTKListCnt != card.Ch_Value)
                {   
                    listStrBuilder.Append('\n');    
                }
            }
            curTKListCnt = card.Ch_Value;

            // Each line is made of a colour tag, the grade text, a colour reset, the card name,
            // and, for 7-star evolvable cards, a green suffix.
            listStrBuilder.AppendFormat("{0}{1}[-] {2}[CBFE00]{3}[-]", (card.IsLegend) ? legendTxtColorStr : normalTxtColorStr,
                                                                       string.Format(SingletonBehaviour<DBManager>.Instance.GetText("Gacha_info_grade"), card.Ch_Value),
                                                                        SingletonBehaviour<DBManager>.Instance.GetText(card.Ch_Name_ID_Symbol),
                                                                        (card.IsEvolutionable7Star) ? SingletonBehaviour<DBManager>.Instance.GetText("Gacha_info_Evol") : string.Empty);

            if (card.IsLegend)
            {
                // i + 1 is stored as the line number later passed to CalculateLineEndPos.
                setSpaceLineList.Add(i + 1);
            }
        }
        listLabel.text = listStrBuilder.ToString();

        // Bg
        UISprite bgSpr = transform.Find("Bg").GetComponent<UISprite>();
        UIUtil.ResizeTextBoxBg(bgSpr, listLabel, GapTopSpace);

        // 레전드 등급 적용 안되는 문제
        foreach (int line in setSpaceLineList)
        {
            // The marker is parented to the section so it moves with it. It sits at the line's end
            // position, at z -0.2.
            Vector2 pos = listLabel.CalculateLineEndPos(line, true);
            GameObject legendText = Instantiate(m_LegendTxtPrefab) as GameObject;
            legendText.transform.parent = transform;
            legendText.transform.localPosition = new Vector3(pos.x, pos.y, -0.2f);
            legendText.transform.localScale = Vector3.one;
            m_LegendTxtList.Add(legendText);
        }
    }

    private void Sort(GameObject topObj, GameObject bottomObj)
    {
        Transform topTransform = topObj.transform;
        Transform bottomTransform = bottomObj.transform;
        
        // The background's local y scale is used as the section's height.
        float topHgtSize = topTransform.Find("Bg").localScale.y;

        Vector3 tempPos = bottomTransform.localPosition;
        // Example: the top section is at y -100 with a height of 300, so the bottom section goes
        // to -100 - 300 - 27 = -427.
        tempPos.y = topTransform.localPosition.y - topHgtSize - GapContents;
        bottomTransform.localPosition = tempPos;
    }

    void OnClickCloseBtn()
    {
        gameObject.SetActive(false);
    }
}
