/*
 * Slides a UIPanel's clip range linearly from its current value to a target over TotalMoveTime. It
 * runs in Update, then snaps to the target and disables itself.
 */
using UnityEngine;

public class CPanelClippingMove : MonoBehaviour
{

    public UIPanel m_ClipPanel;
    Vector4 m_vecFrom;
    Vector4 m_vecTo;

    float m_fLocalTime;

    public float TotalMoveTime;

    void OnEnable()
    {
        m_fLocalTime = 0.0f;
        m_vecFrom = m_ClipPanel.clipRange;
    }

    public void SetPosition(Vector4 ToClipRange)
    {
        // Reads the start again, since the range may have changed after OnEnable captured it.
        m_vecFrom = m_ClipPanel.clipRange;
        m_vecTo = ToClipRange;
    }

    void Update()
    {
        m_fLocalTime += Time.deltaTime;

        if (m_fLocalTime >= TotalMoveTime)
        {
            m_ClipPanel.clipRange = m_vecTo;
            enabled = false;
            return;
        }

        // Moving x from 0 to 100 over 2s gives 100 * 0.5 * 0.5 = 25 at 0.5s.
        Vector4 MovePosition = m_vecFrom + (m_vecTo - m_vecFrom) * m_fLocalTime * (1.0f / TotalMoveTime);
        m_ClipPanel.clipRange = MovePosition;
    }
}
