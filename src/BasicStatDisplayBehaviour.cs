/*
 * Shows one basic stat as a number plus horizontal gauges whose widths are proportional to
 * NumValCalculator.MaxBasicStatValue. Display sets the text and sizes the main gauge for the
 * current value. It also sizes an optional guide gauge for the value at absolute max level plus
 * bonus, and a bonus gauge placed right after the main one. When there is no separate bonus label,
 * the value label itself alternates between the current value and the +bonus text on each
 * ping-pong of its alpha tween.
 */
using UnityEngine;

public class BasicStatDisplayBehaviour : MonoBehaviour {
    
    /// <summary>
    /// Computes a stat for a given level, character and upgrade count; Display calls it only for
    /// the guide gauge.
    /// </summary>
    public delegate int StatCalculator(int curLv, Character charInfo, byte upgCnt);

    private static Color StatValColor = new Color(252.0f / 255.0f, 195.0f / 255.0f, 0, 255.0f / 255.0f);
    private static Color PlusValColor = new Color(188.0f / 255.0f, 254.0f / 255.0f, 0, 255.0f / 255.0f);
    
	public UILabel m_ValLabel;
	public UILabel m_PlusValLabel;

	public UISprite m_MainGauge;
	public System.Collections.Generic.List<UISprite> m_GuideGauges;
	public UISprite m_PlusGauge;

    #region Private Data

    /// <summary>
    /// Full gauge width, read lazily from the main gauge's x scale on first use and then reused.
    /// The main gauge must therefore be at full length before the first call.
    /// </summary>
    private float? m_MaxGaugeLen = null;
    private bool m_PingPongFlag;
    private string m_CurValStr;
    private string m_PlusValStr;

    #endregion

    #region Private Methods

    private void SetGaugeValue( UISprite gauge, int val, bool isPlusGauge=false )
    {
        if ( null == gauge ) { return;}

        if ( null == m_MaxGaugeLen )
        {
            m_MaxGaugeLen = m_MainGauge.transform.localScale.x;
        }

        // Example: with a full width of 200 and val at half the maximum, the x scale becomes 100.
        // Values above the maximum clamp to full width and negatives to zero.
        float rateVal = (float)val / NumValCalculator.MaxBasicStatValue;
        rateVal = Mathf.Clamp01(rateVal);
        
        Vector3 scale = gauge.transform.localScale;
        scale.x = m_MaxGaugeLen.Value * rateVal;
        gauge.transform.localScale = scale;

        if ( isPlusGauge )
        {
            Vector3 pos = gauge.transform.localPosition;
            // Starts the bonus gauge at the main gauge's right edge, which is why Display sizes
            // the main gauge before the bonus gauge.
            pos.x = m_MainGauge.transform.localPosition.x + m_MainGauge.transform.localScale.x;
            gauge.transform.localPosition = pos;
        }
    }

    private void OnPingPonged( UITweener tween )
    {
        if ( m_PingPongFlag )
        {
            m_ValLabel.text = m_CurValStr;
            m_ValLabel.color = StatValColor;
        }
        else
        {
            m_ValLabel.text = m_PlusValStr;
            m_ValLabel.color = PlusValColor;
        }
        // Toggled on each ping-pong. Display sets it false, so the first swap shows the bonus
        // text.
        m_PingPongFlag = !m_PingPongFlag;
    }
    
    #endregion

    #region Public Methods

    public void Display( int curValue, int plusValue, InvenCard cardInfo, StatCalculator calculator, int incByManager )
    {
        // Manager-granted bonus is folded into plusValue, so it affects the text, the guide gauge
        // and the bonus gauge alike.
        if (0 < incByManager)
        {
            plusValue +=incByManager;
        }

        m_CurValStr = curValue.ToString();
        m_PlusValStr = (0 < plusValue)
            ? string.Format( "+{0}", plusValue )
            : string.Empty;

        m_ValLabel.text = m_CurValStr;
        m_ValLabel.color = StatValColor;
        TweenAlpha currentTween = null;
        if ( null == m_PlusValLabel )
        {
            currentTween = m_ValLabel.GetComponent<TweenAlpha>();
            // The handler is attached only once and kept across later Display calls.
            if ( null == currentTween.onPingPonged )
            {
                currentTween.onPingPonged = new UITweener.OnFinished( OnPingPonged );
            }
        }
        else
        {
            currentTween = m_PlusValLabel.GetComponent<TweenAlpha>();
            m_PlusValLabel.text = m_PlusValStr;
        }
        
        TweenAlpha plusGauageTween = null;
        if ( null != m_PlusGauge )
        {
            plusGauageTween = m_PlusGauge.GetComponent<TweenAlpha>();
        }
        
        if ( 0 < plusValue )
        {
            m_PingPongFlag = false;
            // The alpha tweens play forward and are reset, so the blink restarts for each new
            // value with a bonus.
            currentTween.Play( true );
            currentTween.Reset();
            if ( null != plusGauageTween )
            {
                plusGauageTween.Play( true );
                plusGauageTween.Reset();
            }
        }
        else
        {
            // With no bonus, the tweens are disabled and the label keeps the current value set
            // above.
            currentTween.enabled = false;
            if ( null != plusGauageTween )
            {
                plusGauageTween.enabled = false;
            }
        }

        //현재 값에 따른 게이지
        SetGaugeValue( m_MainGauge, curValue );

        //한계강화 가리킬 게이지
        if ( 0< m_GuideGauges.Count )
        {
            // The guide sits at the stat computed for the card's absolute max level and upgrade
            // count, plus the bonus.
            int limitIntensify = calculator(
                NumValCalculator.CalcAbsoluteMaxLv(cardInfo.CharInfo),
                cardInfo.CharInfo,
                cardInfo.UpgradedValueCnt)
                + plusValue;

            SetGaugeValue(m_GuideGauges[0], limitIntensify);
        }

        //종합 강화 게이지
        SetGaugeValue( m_PlusGauge, plusValue, true );
    }

    #endregion
}
