/*
 * Base battle-info panel: it stores the chapter and match, copies IsHell only when a chapter is
 * given (otherwise keeping the prior value), can hide the go button, and allows starting by
 * default.
 */
using UnityEngine;

public class MatchInfoBattle : MonoBehaviour
{
    public GameObject   BattleGoBtnObject;

    protected Chapter   m_ChapterData;
    protected Match     m_MatchData;
    protected bool      m_IsHell;

    public virtual void SetMatchInfoBattle(Chapter ChapterData, Match MatchData)
    {
        m_ChapterData = ChapterData;
        m_MatchData = MatchData;
        if (ChapterData != null)
        {
            m_IsHell = ChapterData.IsHell;
        }
    }

    public void DisableBattleGoButton()
    {
        if (BattleGoBtnObject != null)
        {
            BattleGoBtnObject.SetActive(false);
        }
    }

    public virtual bool IsValidBattleGO()
    {
        return true;
    }
}
