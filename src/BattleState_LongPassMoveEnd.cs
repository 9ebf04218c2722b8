/*
 * Finishes a long pass. Awake resolves the receiver's BattleCard from the card chosen in
 * BattleState_LongPassMove, plays the ball landing at it and hides the minimap. When the landing
 * ends, EndLongPassPutGround gives the receiver ATB and a pass attack bonus, makes it the ball
 * owner, clears the long-pass fields, zooms out and enters the fight state.
 */
using UnityEngine;

public class BattleState_LongPassMoveEnd : BattleState
{
    void Awake()
    {
        BattlePlayManager.Instance.PassReceiveCard = CardPanelManager.Instance.GetBattleCard(BattlePlayManager.Instance.BallOwnCard.m_Owner, BattlePlayManager.Instance.LongPassReceiveCard);
        BattlePlayManager.Instance.PassReceiveCard.m_CardInfo.IncATKBySkillPass = true;
        CardPanelManager.Instance.SetPlayLongPassPutGround(BattlePlayManager.Instance.PassReceiveCard.transform.localPosition, EndLongPassPutGround);
        BattlePlayManager.Instance.PassReceiveCard.SetLongPassReceiveBall();

        CSoundManager.Instance.PlaySound("snd_match_pass_part2");

        BattlePanelManager.Instance.ShowMiniMap(false, Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition, Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition);
    }

    void EndLongPassPutGround()
    {
        BattleCard PassReceiveCard = BattlePlayManager.Instance.PassReceiveCard;

        int IncPoint = BattlePlayManager.Instance.LongPassCard.PASS;
        int WeightAG = BattlePlayManager.Instance.GetIncAGByPass(BattlePlayManager.Instance.LongPassCard);
        // The bonus is the passer's PASS plus rate-scaled PASS, TEC and pass-effect shares, each
        // truncated by the int cast; e.g. PASS 50, TEC 40 and rates 0.2, 0.5, 0.1 give 50 + 10 +
        // 20 + 5 = 85.
        int IncPassRatio = (int)(BattlePlayManager.Instance.LongPassCard.PASS * PassReceiveCard.m_CardInfo.IncATKByRateATKByPass);
        int IncTecRatio = (int)(BattlePlayManager.Instance.LongPassCard.TEC * PassReceiveCard.m_CardInfo.IncATKByRateTECByPass);
        int IncPassEffectRatio = (int)(IncPoint * PassReceiveCard.m_CardInfo.RateByPassEffect);

        IncPoint += IncPassRatio;
        IncPoint += IncTecRatio;
        IncPoint += IncPassEffectRatio;

        PassReceiveCard.m_CardInfo.ATB += WeightAG;
        PassReceiveCard.m_CardInfo.IncATKByPass = IncPoint;
        PassReceiveCard.ShowPassEffect(WeightAG, IncPoint);
        PassReceiveCard.UpdateATB();

        BattlePlayManager.Instance.SetBallOwner(BattlePlayManager.Instance.PassReceiveCard);
        // Cleared only after SetBallOwner has taken the card, so no long pass stays pending for
        // later states.
        BattlePlayManager.Instance.PassReceiveCard = null;
        BattlePlayManager.Instance.LongPassCard = null;
        BattlePlayManager.Instance.LongPassReceiveCard = null;

        BattleSceneManager.Instance.NormalZoomOut(new UITweener.OnFinished(BattleSceneManager.Instance.ReStartATB));

        // The ball owner's priority is one higher only while the action order list is rebuilt,
        // then set back.
        BattlePlayManager.Instance.BallOwnCard.m_CardInfo.Priority += 1;
        CardPanelManager.Instance.SetActionOrderList();
        BattlePlayManager.Instance.BallOwnCard.m_CardInfo.Priority -= 1;
        
        BattleSceneManager.Instance.ChangeBattleState(eSTATE_BATTLESCENE.STATE_FIGHT);
    }
}
