/*
 * Match info sub-scene whose lifecycle overrides only call the base class; each public method
 * forwards its arguments unchanged to m_MainMatchInfo.
 */
using UnityEngine;

public class SubScene_MatchInfo : SubScene
{
    public MainMatchInfo m_MainMatchInfo;

    public override eSUBSCENE eSubScne
    {
        get { return eSUBSCENE.MATCHINFO; }
    }

    public override void OnLoad(GameObject hideSceneObj = null)
    {
        base.OnLoad(hideSceneObj);

    }

    public override void OnUnload()
    {
        base.OnUnload();
    }

    /// <summary>
    /// endTime is optional and is passed on as null when omitted.
    /// </summary>
    public void SetMainMatchInfo(GameList gamelist, MenuMatchListItem ListItem, eCONTENT eContentType, eCHAPTER eChapterType, int nChapterId, int nMatchId, System.DateTime? endTime = null)
    {
        m_MainMatchInfo.SetMainMatchInfo(gamelist, ListItem, eContentType, eChapterType, nChapterId, nMatchId, endTime);
    }

    public void DisableBattleGoButton()
    {
        m_MainMatchInfo.DisableBattleGoButton();
    }

    public void DisableHomeButton()
    {
        m_MainMatchInfo.DisableHomeButton();
    }

    public void UpdateMission(int matchid)
    {
        m_MainMatchInfo.UpdateMission(matchid);
    }
}
