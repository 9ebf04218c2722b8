/*
 * Steps the transform's scale between EndScale and StartScale without tweening, swapping once per
 * DelayTime interval up to TotalCount swaps. It then holds PauseScale and fires PumpingEndAction
 * once. When LocalTotalTime reaches TotalTime, it fires PumpingTotalEndAction and destroys the
 * component. OnEnable resets the scale and counters.
 */
using UnityEngine;

public class CScalePumping2 : MonoBehaviour
{
    private Transform m_transform;

    public Vector3 StartScale = Vector3.one; 
    public Vector3 EndScale = Vector3.one;
    public Vector3 PauseScale = Vector3.one;

    public int TotalCount;
    public float TotalTime;
    public float DelayTime;

    float LocalTime;
    float LocalTotalTime;

    int nPumpingCount;
    bool bScale;

    float DebugTime;

    System.Action PumpingEndAction;
    System.Action PumpingTotalEndAction;

    void Awake()
    {
        m_transform = transform;
    }

    void OnEnable()
    {
        // bScale is not reset, so the first swap of a later run depends on how many swaps the
        // previous run made.
        m_transform.localScale = StartScale;

        LocalTime = 0.0f;
        LocalTotalTime = 0.0f;
        nPumpingCount = 0;
    }

    public void SetScalePumpingParam(Vector3 startScale, Vector3 endScale, Vector3 pauseScale)
    {
        StartScale = startScale;
        EndScale = endScale;
        PauseScale = pauseScale;
    }

    public void SetPumpingOption(int totalCount, float delayTime, float totalTime, 
                                System.Action EndAction = null, System.Action TotalEndAction = null)
    {
        TotalCount = totalCount;
        DelayTime = delayTime;
        TotalTime = totalTime;
        PumpingEndAction = EndAction;
        PumpingTotalEndAction = TotalEndAction;
    }

    void FixedUpdate()
    {
        LocalTime += Time.fixedDeltaTime;
        LocalTotalTime += Time.fixedDeltaTime;

        if (LocalTime >= DelayTime && nPumpingCount < TotalCount)
        {
            // With bScale false at first and TotalCount 3, the swaps apply End, Start, End.
            Vector3 vecTargetScale = bScale == true ? StartScale : EndScale;

            m_transform.localScale = vecTargetScale;
            DebugTime += LocalTime;
            LocalTime = 0.0f;

            bScale = !bScale;
            nPumpingCount++;
        }

        // A TotalCount of 0 goes straight to the pause scale on the first step.
        if (nPumpingCount >= TotalCount)
        {
            m_transform.localScale = PauseScale;

            if (null != PumpingEndAction)
            {
                PumpingEndAction();
                // Cleared after one call, because this block runs on every step after pumping
                // ends.
                PumpingEndAction = null;
            }

            // TotalTime is measured from enable, not from the end of pumping.
            if (LocalTotalTime >= TotalTime)
            {
                if (null != PumpingTotalEndAction)
                {
                    PumpingTotalEndAction();
                }

                Destroy(this);
            }
        }
    }
}
