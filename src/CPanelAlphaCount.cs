/*
 * Blinks a UIPanel between OffAlpha and OnAlpha every SwitchTime seconds. It stops when TotalTime
 * has elapsed or TotalCount switches have occurred, then leaves the panel at OnAlpha and destroys
 * itself. SetParam can replace the inspector values.
 */
using UnityEngine;

public class CPanelAlphaCount : MonoBehaviour
{
    private UIPanel     mPanel;

    //Public Value
    public int          TotalCount;
    public float        TotalTime;
    public float        SwitchTime;
    public float        OnAlpha;
    public float        OffAlpha;

    //Local Value
    private float       m_fStackTime;
    private float       m_fLocalTime;
    private float       m_nLocalCount;
    private bool        m_bOn;

    void Awake()
    {
        mPanel = transform.GetComponent<UIPanel>();
    }

    public void SetParam(int _TotalCount,float _TotalTime,float _SwitchTime,float _OnAlpha,float _OffAlpha)
    {
        TotalCount = _TotalCount;
        TotalTime = _TotalTime;
        SwitchTime = _SwitchTime;
        OnAlpha = _OnAlpha;
        OffAlpha = _OffAlpha;
    }

    void FixedUpdate()
    {
        m_fStackTime += Time.fixedDeltaTime;
        m_fLocalTime += Time.fixedDeltaTime;
        
        // Checked before switching, so a TotalCount of 4 allows exactly four switches if time
        // permits.
        if (m_fStackTime >= TotalTime || m_nLocalCount >= TotalCount)
        {
            mPanel.alpha = OnAlpha;
            Destroy(this);
            return;
        }

        if (m_fLocalTime >= SwitchTime)
        {
            m_fLocalTime = 0.0f;

            // m_bOn starts false, so the switches go off, on, off, on.
            mPanel.alpha = (m_bOn == true) ? OnAlpha : OffAlpha;
            m_bOn = !m_bOn;

            m_nLocalCount++;
        }
    }
}
