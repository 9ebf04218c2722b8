/*
 * Runs the kickoff. Awake brings both teams on, rolls which side kicks off, makes that side's
 * kicker the ball holder, shows the ace skill bars and sets the match length. The kickoff
 * animation's pause frame and the user's card entry each report completion through a flag; when a
 * report finds both flags set it calls ExeuteKickOffCard. Once the command background has moved
 * in, EndMoveCommandBGByKickOff hands the kickoff to the player or to the AI.
 */
using UnityEngine;
using System.Collections;

public class BattleState_Intro : BattleState
{
    /// <summary>
    /// Delay before an AI-driven kickoff pass, for either team.
    /// </summary>
    const float c_fAIKickOffDelay = 0.6f;

    /// <summary>
    /// Set when the kickoff animation reaches its pause frame; checked together with
    /// m_CompleteCardMove so the kickoff card shows only after both events.
    /// </summary>
    bool m_CompleteMC;
    bool m_CompleteCardMove;

    void Awake()
    {   
        // 서로 몇명 들어오는지 알수 없다.
        CardPanelManager.Instance.AllCardsEnterScene(Singleton<BattleInfo>.Instance.UserPlayer, EndMoveAllCardEnter);
        CardPanelManager.Instance.AllCardsEnterScene(Singleton<BattleInfo>.Instance.RivalPlayer, null);

        // The first argument is 100 and the second is 50 plus the manager's kickoff rate, e.g. a
        // rate of 10 passes 60.
        bool bIsKickOff = Util.IsSuccessProbability(100, 50 + Singleton<ManagementManager>.Instance.GetRateKickOff());

        // A tutorial can force the result once; its flag is cleared as soon as it is read.
        if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.SetKickOffWin == true)
        {
            SingletonBehaviour<TutorialManager>.Instance.SetKickOffWin = false;
            bIsKickOff = SingletonBehaviour<TutorialManager>.Instance.KickOffWin;
        }

        CardPanelManager.Instance.CreateKickOffBattleCard(bIsKickOff);

        SWFPanelManager.Instance.PlayBattleKickoff( bIsKickOff, LastFrameKickOff, PauseFrameKickOff );
        
        BattleCard Kicker = null;

        // The kicker is the forward in formation slot 2 of the winning side, and it becomes the
        // ball owner.
        if (bIsKickOff)
        {
            Kicker = CardPanelManager.Instance.SetKickOffCard(Singleton<BattleInfo>.Instance.UserPlayer.GetFormationCard(eBATTLEPLAY_POSITION.POS_FW, 2), Singleton<BattleInfo>.Instance.UserPlayer);
        }
        else
        {
            Kicker = CardPanelManager.Instance.SetKickOffCard(Singleton<BattleInfo>.Instance.RivalPlayer.GetFormationCard(eBATTLEPLAY_POSITION.POS_FW, 2), Singleton<BattleInfo>.Instance.RivalPlayer);
        }

        BattlePlayManager.Instance.SetBallOwner(Kicker);

        if(Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.PVP)
        {
            BackBarPanelManager.Instance.ShowAceSkillInfoBar(Singleton<BattleInfo>.Instance.UserPlayer, Singleton<BattleInfo>.Instance.UserPlayer.GetAceCard(), null, null);
            BackBarPanelManager.Instance.ShowAceSkillInfoBar(Singleton<BattleInfo>.Instance.RivalPlayer, Singleton<BattleInfo>.Instance.RivalPlayer.GetAceCard(), null, null);
            // Both branches use 45 plus the manager bonus; the fight state's FixedUpdate ends the
            // match once Round reaches it.
            BattlePlayManager.Instance.BattleEndTime = 45 + Singleton<ManagementManager>.Instance.GetAddBattleTimeByManager();
        }
        else
        {
            BackBarPanelManager.Instance.ShowAceSkillInfoBar(Singleton<BattleInfo>.Instance.UserPlayer, Singleton<BattleInfo>.Instance.UserPlayer.GetAceCard(), Singleton<BattleInfo>.Instance.Friend, Singleton<BattleInfo>.Instance.m_eHelpCard);
            BackBarPanelManager.Instance.ShowAceSkillInfoBar(Singleton<BattleInfo>.Instance.RivalPlayer, Singleton<BattleInfo>.Instance.BattleMatch.match_player_ace_skill);

            BattlePlayManager.Instance.BattleEndTime = 45 + Singleton<ManagementManager>.Instance.GetAddBattleTimeByManager();
        }

        // Command time stays off until EndMoveCommandBGByKickOff turns it back on.
        CommandPanelManager.Instance.SetEnableTime(false);
        Debug.Log("BattleState_Intro");
    }

    void PauseFrameKickOff()
    {
        m_CompleteMC = true;
        if( m_CompleteMC && m_CompleteCardMove )
        {
            m_CompleteMC = false;
            ExeuteKickOffCard();
        }
    }

    public void PlayPauseKickOff()
    {
        SWFPanelManager.Instance.PlayPauseKickOff();
    }

    void LastFrameKickOff()
    {
        SWFPanelManager.Instance.StopKickOff();
    }

    void EndMoveAllCardEnter( UITweener tween)
    {
        m_CompleteCardMove = true;
        if( m_CompleteMC && m_CompleteCardMove )
        {
            m_CompleteCardMove = false;
            ExeuteKickOffCard();
        }

        BackBarPanelManager.Instance.UnShowAceSkillInfo();
    }

    void ExeuteKickOffCard()
    {   
        CardPanelManager.Instance.ShowKickOffCard();

        BackBarPanelManager.Instance.EnableCommandBG(BattlePlayManager.Instance.BallOwnCard.m_Owner, true, BattlePlayManager.Instance.BallOwnCard.m_CardInfo.data.CharInfo.Ch_ID, EndMoveCommandBGByKickOff);
    }

    /// <summary>
    /// AutoAIPlaying is reset just before the check, so on the user's side only m_EnableAuto
    /// decides between the AI kickoff and the manual kickoff command; the rival always kicks off
    /// through the AI.
    /// </summary>
    void EndMoveCommandBGByKickOff(UITweener tween)
    {
        BattleAutoAIManager.Instance.SetEnableAutoAI();
        BattleAutoAIManager.Instance.AutoAIPlaying = false;
        CommandPanelManager.Instance.SetEnableTime(true);

        if (BattlePlayManager.Instance.BallOwnCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer)
        {
            if (BattleAutoAIManager.Instance.m_EnableAuto == true && BattleAutoAIManager.Instance.AutoAIPlaying == false)
            {
                StartCoroutine(AIKickOffCoroutine());
            }
            else
            {
                CommandPanelManager.Instance.SetKickOffCommand(BattlePlayManager.Instance.BallOwnCard);
            }
        }
        else
        {
            StartCoroutine(AIKickOffCoroutine());
        }

        // The per-team card parents used during the entry are destroyed once the kickoff is handed
        // over.
        Destroy(CardPanelManager.Instance.GetPlayerAllCardsParent(Singleton<BattleInfo>.Instance.UserPlayer).gameObject);
        Destroy(CardPanelManager.Instance.GetPlayerAllCardsParent(Singleton<BattleInfo>.Instance.RivalPlayer).gameObject);
    }

    IEnumerator AIKickOffCoroutine()
    {
        yield return new WaitForSeconds(c_fAIKickOffDelay);
        
        // Calls the ball holder's kickoff pass handler, KickOffPassBtnClick.
        BattlePlayManager.Instance.BallOwnCard.KickOffPassBtnClick();
    }
}
