/*
 * Fills the league button from PVPManager's current score: the league name, the raw score, and the
 * sprite of the league that score falls in.
 */
using UnityEngine;

public class MatchButtonInfoLEAGUE : MatchButtonInfo
{
    public UILabel    LabelLeague;
    public UILabel    LabelScore;
    public UISprite   SprLeague;

    public override void Reset()
    {
        LabelLeague.text = Singleton<PVPManager>.Instance.GetLeagueName(Singleton<PVPManager>.Instance.PVPScore);
        LabelScore.text  = Singleton<PVPManager>.Instance.PVPScore.ToString();

        SprLeague.spriteName = Singleton<PVPManager>.Instance.GetLeagueSpriteName(Singleton<PVPManager>.Instance.GetLeague(Singleton<PVPManager>.Instance.PVPScore));
    }
}
