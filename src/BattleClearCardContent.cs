/*
 * Animates one card's experience gain on the battle clear screen. SetData rolls the card info held
 * by m_CardContent back by the gained experience and notes whether the gain crosses a level. When
 * the +exp label's alpha tween finishes, the handler set in Awake starts the gauge routine. That
 * routine fills the bar over GaugeIncTime and shows the level-up objects if a level was crossed.
 */
using UnityEngine;
using System.Collections;

public class BattleClearCardContent : MonoBehaviour
{
    private const float GaugeIncTime = 0.75f;

    public CardListUIContent m_CardContent;

    public UILabel m_ExpLabel;
    public UISlider m_ExpProgressBar;
    
    public GameObject m_LvUpObj;
    public GameObject m_LightSpr;

    private float m_StartTime;
    private int m_prevExp;
    private int m_targetExp;

    private bool m_IsLvUp;

    void Awake()
    {
        TweenAlpha expLabelTween = m_ExpLabel.GetComponent<TweenAlpha>();
        expLabelTween.onFinished = (tween)=>
        {
            StartGaugeInc();
        };
    }

    public void SetData( InvenCard card, int exp, eChPosition pos )
    {
        m_CardContent.CardInfo = new InvenCard( card, true);

        ushort prevLv = m_CardContent.CardInfo.Lv;
        bool isMaxLv = m_CardContent.CardInfo.IsMaxLv;
        bool isExtraCard = InvenCard.IsExtraCardID(m_CardContent.CardInfo.CharInfo.Ch_ID, pos, card.CharInfo.Ch_Elements[0]);

        // Max-level and extra cards are not rolled back. Max-level cards also get a target equal
        // to the start, so their bar does not move.
        if (!isMaxLv && !isExtraCard)
        {
            m_CardContent.CardInfo.Exp -= exp;
            m_CardContent.CardInfo.RecalcLv();
        }

        // A lower level after the rollback means the gain crosses a level; for example, a Lv 5
        // card that recalculates to Lv 4 sets this flag.
        m_IsLvUp = m_CardContent.CardInfo.Lv < prevLv;

        m_CardContent.PrintCategory( CardListUI.eSortCategory.LV );

        m_ExpProgressBar.sliderValue = m_CardContent.CardInfo.ExpRate;
        m_prevExp = m_CardContent.CardInfo.Exp;
        m_targetExp = isMaxLv ? m_prevExp : m_prevExp + exp;

        m_ExpLabel.text = string.Format( "+{0}", exp );
    }

    public void StartPerform()
    {
        // The label is shown only for cards whose ID differs from the default ID for their
        // position and first element.
        if (m_CardContent.CardInfo != null && InvenCard.GetIDByPosition(m_CardContent.CardInfo.CharInfo.Ch_Position, 
            m_CardContent.CardInfo.CharInfo.Ch_Elements[0]) != m_CardContent.CardInfo.ID)
        {
            m_ExpLabel.gameObject.SetActive(true);
        }
    }

    void StartGaugeInc()
    {
        StartCoroutine( GaugeIncRoutine() );
    }

    IEnumerator GaugeIncRoutine()
    {
        yield return new WaitForSeconds( 0.1f );
        m_StartTime = Time.time;

        float rate = 0;
        ushort prev_lv = 0;

        while( rate < 1.0f )
        {
            yield return null;

            // Example: 0.375 seconds in gives a rate of 0.5 and experience halfway between the
            // start and the target; rate stops at 1.
            rate = Mathf.Min( (Time.time - m_StartTime)/ GaugeIncTime, 1.0f);

            prev_lv = m_CardContent.CardInfo.Lv;
            m_CardContent.CardInfo.Exp = (int)Mathf.Lerp( m_prevExp, m_targetExp, rate );
            // The level text is reprinted only when Lv reads higher after setting Exp this frame.
            if( prev_lv < m_CardContent.CardInfo.Lv )
            {
                m_CardContent.PrintCategory(CardListUI.eSortCategory.LV);
            }
            m_ExpProgressBar.sliderValue = m_CardContent.CardInfo.ExpRate;
        }
        yield return null;

        if (m_IsLvUp)
        {
            StartLvUpPerform();
        }
    }

    void StartLvUpPerform()
    {
        m_LvUpObj.SetActive( true );
        m_LightSpr.SetActive(true);
    }
}
