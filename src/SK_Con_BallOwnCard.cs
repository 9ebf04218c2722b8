/// <summary>
/// Passes only when a ball-owning card exists and its card info is the target.
/// </summary>
public class SK_Con_BallOwnCard : SK_Con_Base
{
    public override bool IsValidSkillEffect()
    {
        if (BattlePlayManager.Instance.BallOwnCard != null && BattlePlayManager.Instance.BallOwnCard.m_CardInfo == Target)
        {
            return true;
        }

        return false;
    }
}
