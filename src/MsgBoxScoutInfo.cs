/*
 * Shows two sections, each with a card built from a banner character ID, a list of database text
 * lines and a remaining-time slider and label. Open looks up the event for the season, stores both
 * end times and calls Render. With no event data the popup hides itself instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class MsgBoxScoutInfo : MsgBoxYNBehaviour
{
    public CardListUIContent m_CardContent1;
    public List<GameObject> m_TextObjs1;
    public UISlider m_SliderTime1;
    public UILabel m_SliderTimeLabel1;

    public CardListUIContent m_CardContent2;
    public List<GameObject> m_TextObjs2;
    public UISlider m_SliderTime2;
    public UILabel m_SliderTimeLabel2;

    public StEvent Info { get; private set; }
    DateTime m_EndTime;
	DateTime m_EndTimeForManager;

    public void Open(int season_id, DateTime endTime, DateTime endTimeForManager)
    {
        Info = DBManager.Instance.GetStEvent(season_id);
        m_EndTime = endTime;
		m_EndTimeForManager = endTimeForManager;

        gameObject.SetActive(true);

        Render();
    }

    protected override void Render()
    {
        m_TitleLabel.text = DBManager.Instance.GetText("ui_transfer_weekly_info");

        if (Info == null)
        {
            gameObject.SetActive(false);
            return;
        }

        RenderInfo(Info.ST_banner1, Info.ST_texts1, m_CardContent1, m_TextObjs1);
        RenderInfo(Info.ST_banner2, Info.ST_texts2, m_CardContent2, m_TextObjs2);
        // The second slider is given a period twice as long as the first (1209600 against 604800).
        UIUtil.SetRemainTime(m_SliderTime1, m_EndTime, 604800u);
		UIUtil.SetRemainTime(m_SliderTime2, m_EndTimeForManager, 1209600u);
        m_SliderTimeLabel1.text = UIUtil.ConvertToRemainTimeForReset(m_EndTime);
		m_SliderTimeLabel2.text = UIUtil.ConvertToRemainTimeForReset(m_EndTimeForManager);
    }

    void RenderInfo(int charID, List<Symbol> textIDs, CardListUIContent cardContent, List<GameObject> textObjs)
    {
        // A level-1 card with the banner ID as its character and every other field zero or null,
        // so the content shows that character.
        cardContent.CardInfo = new InvenCard(0, charID, 1, 0, 0, 0, 0, 0, 0, 0, null, null);

        for (int i = 0; i < textObjs.Count; ++i)
        {
            if (textIDs.Count > i)
            {
                string text = DBManager.Instance.GetText(textIDs[i]);

                // Index 0 is always hidden, as are entries with no text; e.g. with three IDs and
                // five objects, objects 1 and 2 show if their text exists, and 0, 3 and 4 are
                // hidden.
                if (!string.IsNullOrEmpty(text) && i > 0)
                {
                    GameObject textObj = textObjs[i];
                    textObj.SetActive(true);
                    textObj.GetComponentInChildren<UILabel>().text = text;
                    continue;
                }
            }

            textObjs[i].SetActive(false);
        }
    }
}
