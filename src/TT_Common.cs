/*
 * Base class for the tutorial step components. SetTutorialData stores the step's Tutorial record
 * and converts its TT_Delay to seconds. StartComponent then runs the overridable StartScript
 * either at once or after that delay. NextStep moves the manager to the record's step number plus
 * one.
 */
using UnityEngine;

public class TT_Common : MonoBehaviour
{
    protected const float c_fCommandWidth = 120f;
    protected const float c_fCommandHeight = 120f;

    protected Tutorial m_TutorialData;
    protected float m_fDelayTime;
    protected string m_strObjName;

    public Tutorial TutorialData
    {
        get { return m_TutorialData; }
    }

    public void SetTutorialData(Tutorial TutorialData)
    {
        m_TutorialData = TutorialData;
        // TT_Delay is scaled from milliseconds to the seconds Invoke expects; for example, 1500
        // gives 1.5.
        m_fDelayTime = m_TutorialData.TT_Delay * 0.001f;
    }

    public void StartComponent()
    {
        if (m_fDelayTime <= 0f)
        {
            StartScript();
        }
        else
        {
            // Invoke looks the method up by name, so a subclass's override is the one that runs.
            Invoke("StartScript", m_fDelayTime);
        }
    }

    public virtual void StartScript()
    {
    }

    public virtual void EndTutorial()
    {
    }

    public virtual void NextStep()
    {
        SingletonBehaviour<TutorialManager>.Instance.SetTutorialStep(m_TutorialData.TT_Step + 1);
    }
}
