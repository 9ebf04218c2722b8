/*
 * Flickers a UISlider between its current value and a target, swapping every TickTime seconds.
 * SetFlick must run first, because it looks up the slider and records the value that EndFlick
 * restores before removing the component.
 */
using UnityEngine;

public class CFlickProgressBar : MonoBehaviour
{

    private float m_fStartValue;
    private float m_fEndValue;
    private float m_fTickTime;

    private float m_fLocalTime;

    private bool m_bFlag;

    private UISlider m_ProgressBar;

    public void SetFlick(float EndValue, float TickTime)
    {
        // 프로그래스바 세팅할때 값 세팅해줌.
        m_ProgressBar = transform.GetComponent<UISlider>();
        m_fStartValue = m_ProgressBar.sliderValue;
        m_fEndValue = EndValue;
        m_fTickTime = TickTime;

        m_fLocalTime = 0.0f;
        m_bFlag = false;
    }

    void FixedUpdate()
    {
        m_fLocalTime += Time.fixedDeltaTime;

        if (m_fLocalTime >= m_fTickTime) // Flickr 활성화 상태 시간
        {
            m_fLocalTime = 0.0f;

            // The flag starts false, so the first swap shows the end value.
            m_ProgressBar.sliderValue = m_bFlag == true ? m_fStartValue : m_fEndValue;
            m_bFlag = !m_bFlag;
        }
    }

    // Public Function
    // 당분간은 아예 강제로 없애줌.
    public void EndFlick()
    {
        // Leaves the bar at its pre-flicker value before the component is removed.
        m_ProgressBar.sliderValue = m_fStartValue;

        Destroy(this);
    }

}
