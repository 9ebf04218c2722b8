/*
 * Settles a finished stage. Awake sets the stage result from the goals. It also picks which side
 * counts as the winner for point and MVP awards, and in PvP league or arena it turns a draw into a
 * win or loss by total match points. Start checks chain missions after a win, then builds the
 * completion message that fits the content and chapter type. It saves that message with
 * MatchManager, registers for the reply, sends it and opens the result popup. Each OnRecv handler
 * deregisters itself and, for the error values it checks, shows a notice whose OK callback returns
 * to the main scene.
 */
using UnityEngine;

public class BattleState_StageEnd : BattleState
{
    private const float c_fShowTime = 1f;

    void Awake()
    {
        CBattleGameContent gameContent = BattlePlayManager.Instance.GetGameContent(ePLAYER.PLAYER_USER);
        CBattleGameContent rivalContent = BattlePlayManager.Instance.GetGameContent(ePLAYER.PLAYER_RIVAL);
        
        // A result from goals alone; further down, league and arena draws are resolved again.
        if (gameContent.Score > rivalContent.Score)
			BattlePlayManager.Instance.StageResult = eSTAGERESULT.WIN;
        else if (gameContent.Score == rivalContent.Score)
            BattlePlayManager.Instance.StageResult = eSTAGERESULT.DRAW;
        else
            BattlePlayManager.Instance.StageResult = eSTAGERESULT.LOSE;

        // bTeam1Win only feeds the point and MVP calls. On equal goals the user wins it when their
        // highest-point card has at least the rival's points, e.g. 12 against 12 goes to the user.
        bool bTeam1Win = (gameContent.Score > rivalContent.Score) ? true : false;
        if (!bTeam1Win && gameContent.Score == rivalContent.Score)
        {
            Card userCard = Singleton<BattleInfo>.Instance.UserPlayer.GetHighPointCard();
            Card rivalCard = Singleton<BattleInfo>.Instance.RivalPlayer.GetHighPointCard();

            if (userCard.Point >= rivalCard.Point)
                bTeam1Win = true;
        }

        // Each side is scored with the opposite flag, so exactly one side gets the winner
        // treatment.
        BattlePlayManager.Instance.SetMatchPlayerPoint(gameContent, Singleton<BattleInfo>.Instance.UserPlayer, bTeam1Win);
        BattlePlayManager.Instance.SetTimePoint(gameContent);
        BattlePlayManager.Instance.SetMatchPlayerPoint(rivalContent, Singleton<BattleInfo>.Instance.RivalPlayer, !bTeam1Win);
        BattlePlayManager.Instance.SetTimePoint(rivalContent);

        BattlePlayManager.Instance.SetMVPCardAndPoint(bTeam1Win);



        // 임으로 무승부 판정이 날 경우 -> 포인트가 높은 사람 승리 처리
        if (Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.PVP && BattlePlayManager.Instance.StageResult == eSTAGERESULT.DRAW)
        {
            // Only league and arena break a draw; other PvP chapters keep DRAW. Because of >=,
            // equal total points give the user the win.
            if (Singleton<BattleInfo>.Instance.m_eChapterType == eCHAPTER.LEAGUE || Singleton<BattleInfo>.Instance.m_eChapterType == eCHAPTER.ARENA)
            {
                int iTeam1TotalScore = BattlePlayManager.Instance.GetMatchTotalPoint(gameContent);
                int iTeam2TotalScore = BattlePlayManager.Instance.GetMatchTotalPoint(rivalContent);

                if (iTeam1TotalScore >= iTeam2TotalScore)   BattlePlayManager.Instance.StageResult = eSTAGERESULT.WIN;
                else    BattlePlayManager.Instance.StageResult = eSTAGERESULT.LOSE;
            }
        }


        BackBarPanelManager.Instance.HideAuto();
        BackBarPanelManager.Instance.HideMenu();
    }

    void Start()
    {
        // 매치 최종 오류 메시지 플레그 초기화
        Singleton<MatchManager>.Instance.InitSendFailCompleteMsg();

        // 미션 달성
        CBattleGameContent gameContent = BattlePlayManager.Instance.GetGameContent(ePLAYER.PLAYER_USER);
        CBattleGameContent rivalContent = BattlePlayManager.Instance.GetGameContent(ePLAYER.PLAYER_RIVAL);

        // Covers a PvP draw that Awake turned into a win. The friend card is passed as null when
        // there is no friend.
        if (BattlePlayManager.Instance.StageResult == eSTAGERESULT.WIN)
        {
            InvenCard invenCard = Singleton<BattleInfo>.Instance.Friend != null ? Singleton<BattleInfo>.Instance.Friend.CardInfo : null;
            Singleton<CharChainManager>.Instance.CheckChainMission(
                Singleton<BattleInfo>.Instance.UserPlayer.m_CardList,
                invenCard,
                Singleton<BattleInfo>.Instance.RivalPlayer.m_CardList);
        }

        // 서버에 알림
        if (Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.COLOSSEUM)
        {
            // team_id is SelectedTeamIdx minus one, and score is the total match points, not the
            // goals.
            CS_ColosseumComplete sendMsg = new CS_ColosseumComplete();
            sendMsg.match_id = Singleton<ColosseumManager>.Instance.BattleMatchId;
            sendMsg.point = gameContent.Score;
            sendMsg.lose_point = rivalContent.Score;
            sendMsg.score = BattlePlayManager.Instance.GetMatchTotalPoint(gameContent);
            sendMsg.first_score = (uint)Singleton<BattleInfo>.Instance.UserPlayer.GetHighPointCard().Point;
            sendMsg.team_id = (byte)(Singleton<BattleInfo>.Instance.SelectedTeamIdx - 1);

            // Every branch saves its message under its own type before sending it.
            Singleton<MatchManager>.Instance.SaveFailMatchComplete(eFAILMATCH.COLOSSEUM, sendMsg);

            // Registered before the request goes out so this object receives the reply; the
            // matching OnRecv handler below deregisters it.
            SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_COLOSSEUM_COMPLETE, this);
            SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(sendMsg);
        }
        else if (Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.PVP && Singleton<BattleInfo>.Instance.m_eChapterType == eCHAPTER.LEAGUE)
        {
            // 갤럭시리그 결과 보고
            CS_GalaxyMatchComplete sendMsg = new CS_GalaxyMatchComplete();
            // 1 for a win, 2 otherwise. A league draw never arrives here as DRAW, because Awake
            // already turned it into WIN or LOSE.
            sendMsg.result = (byte)((BattlePlayManager.Instance.StageResult == eSTAGERESULT.WIN)? 1 : 2);
            sendMsg.target_sid = Singleton<PVPLeagueManager>.Instance.GetMatchTargetSlotInfo().sid;
            sendMsg.match_score = BattlePlayManager.Instance.GetMatchTotalPoint(gameContent);
            sendMsg.first_score = (uint)Singleton<BattleInfo>.Instance.UserPlayer.GetHighPointCard().Point;

            Singleton<MatchManager>.Instance.SaveFailMatchComplete(eFAILMATCH.PVPLEAGUE, sendMsg);

            SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_GALAXY_MATCH_COMPLETE, this);
            SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(sendMsg);


            // LastPlayedPartner is cleared only in the league and arena branches.
            Singleton<FriendListManager>.Instance.LastPlayedPartner = null;
        }
        else if (Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.PVP && Singleton<BattleInfo>.Instance.m_eChapterType == eCHAPTER.ARENA)
        {
            //아레나 결과 보고
            CS_ArenaMatchComplete sendMsg = new CS_ArenaMatchComplete();
            sendMsg.target_sid = Singleton<PVPArenaManager>.Instance.ArenaMatchTargetSID;
            sendMsg.match_score = BattlePlayManager.Instance.GetMatchTotalPoint(gameContent);
            sendMsg.first_score = (uint)Singleton<BattleInfo>.Instance.UserPlayer.GetHighPointCard().Point;
            sendMsg.result = (byte)((BattlePlayManager.Instance.StageResult == eSTAGERESULT.WIN) ? 1 : 2);
            Singleton<MatchManager>.Instance.SaveFailMatchComplete(eFAILMATCH.PVPARENA, sendMsg);

            SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_ARENA_MATCH_COMPLETE, this);
            SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(sendMsg);

            Singleton<FriendListManager>.Instance.LastPlayedPartner = null;
        }
        else
        {
            CS_MatchComplete sendMsg = new CS_MatchComplete();
            sendMsg.match_id = Singleton<BattleInfo>.Instance.BattleMatch.match_id;
            // The byte casts keep only the low 8 bits, so a score of 256 would be sent as 0.
            sendMsg.point = (byte)gameContent.Score;
            sendMsg.lose_point = (byte)rivalContent.Score;
            // 1 when the MVP user is a Player instance.
            sendMsg.ismvp = (byte)(BattlePlayManager.Instance.MVPUser is Player ? 1 : 0);
            sendMsg.score = (uint)BattlePlayManager.Instance.GetMatchTotalPoint(gameContent);
            sendMsg.first_score = (uint)Singleton<BattleInfo>.Instance.UserPlayer.GetHighPointCard().Point;
            sendMsg.isletha_finish = (byte)(BattlePlayManager.Instance.UseSkill ? 1 : 0);
            // 1 when the match ended before round 12, e.g. round 11 gives 1 and round 12 gives 0.
            sendMsg.isspeedgame = (byte)(BattlePlayManager.Instance.Round < 12 ? 1 : 0);
            sendMsg.team_id = (byte)(Singleton<BattleInfo>.Instance.SelectedTeamIdx - 1);

            Singleton<MatchManager>.Instance.SaveFailMatchComplete(eFAILMATCH.MATCH, sendMsg);

            SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_MATCH_COMPLETE, this);
            SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(sendMsg);
        }

        // An open menu popup is hidden and its object destroyed before the result popup appears.
        if (PopupPanelManager.Instance.CreatedObjectMenu == true && PopupPanelManager.Instance.IsShowMenuPopup() == true)
        {
            PopupPanelManager.Instance.ShowMenuPopup(false);
            GameObject.Destroy(PopupPanelManager.Instance.TransformMenu.gameObject);
        }


        // Normal content with normal chapter, and PvP league, skip the save; every other pair
        // saves the auto AI settings.
        if (Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.NORMAL && Singleton<BattleInfo>.Instance.m_eChapterType == eCHAPTER.NORMAL)
        {
        }
        else if(
            (Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.PVP && Singleton<BattleInfo>.Instance.m_eChapterType == eCHAPTER.LEAGUE) 
        )
        {
            // 기획서에서 허용x
        }

#region STUDY Mode Auto AI 저장
        // STUDY Mode 일때 마지막 Auto AI 세팅내용 저장
        else
        {
            BattleAutoAIManager.Instance.SaveAutoAI();
        }
#endregion STUDY Mode Auto AI 저장



        BattlePanelManager.Instance.HideMinimap();

        // 결과판정 호출 지점
        PopupPanelManager.Instance.ShowResultPopup(true);

        // The card info popup is closed after the result popup opens.
        PopupPanelManager.Instance.ShowBattleCardInfoPopup(false);
    }

    // 수신 메시지 콜백
    void OnRecv_SC_MatchComplete(SC_MatchComplete msg)
    {
        // Deregistering first means each registration handles one reply.
        SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_MATCH_COMPLETE, this);
        if (msg.match_id == -1) // med_id가 -1이면 부정한방법(Auto Hacking)으로 매치한 것.
        {
            ShowPopupIllegalUser();
        }
    }
    void OnRecv_SC_ColosseumComplete(SC_ColosseumComplete msg)
    {
        SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_COLOSSEUM_COMPLETE, this);
        if (msg.match_id == -2) // -2: 부정한방법(Auto Hacking)으로 매치한 것.
        {
            ShowPopupIllegalUser();
        }
    }
    void OnRecv_SC_GalaxyMatchComplete(SC_GalaxyMatchComplete msg)
    {
        SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_GALAXY_MATCH_COMPLETE, this);

        // Only error code 3 shows the notice here; every other code is ignored.
        if (msg.error_code == 3)   // 에러코드 2 or 3: 매치결과#1(착오값) 매치결과#2(착오값)
        {
            ShowPopupIllegalUser();
        }
    }

    void OnRecv_SC_ArenaMatchComplete(SC_ArenaMatchComplete msg)
    {
        SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_ARENA_MATCH_COMPLETE, this);

        // Codes 1 and 2 open the arena notice with different message keys, code 3 uses the shared
        // unusual-score notice, and any other code does nothing. All three notices end in
        // IllegalUserOk.
        if (msg.error_code == 1) // 에러코드 1: 결과 값이 부정합니다. 
        {
            // 부정한방법(Auto Hacking)으로 매치한 것.
            PopupPanelManager.Instance.MsgBoxNotice.Open(IllegalUserOk, "ui_pvp_arena_title", "ui_pvp_arena_wrong_result", null, null, false);
            // When the notice has a close button it is hidden, leaving IllegalUserOk as the
            // notice's callback.
            if (PopupPanelManager.Instance.MsgBoxNotice.m_CloseBtn != null)
            {
                PopupPanelManager.Instance.MsgBoxNotice.m_CloseBtn.gameObject.SetActive(false);
            }
        }
        else if (msg.error_code == 2)    // 에러코드 2: 매치 정보가 서버와 다릅니다. 
        {
            // Lobby 이동... 재 진입 시 갱신.
            PopupPanelManager.Instance.MsgBoxNotice.Open(IllegalUserOk, "ui_pvp_arena_title", "ui_pvp_arena_wrong_match", null, null, false);
            if (PopupPanelManager.Instance.MsgBoxNotice.m_CloseBtn != null)
            {
                PopupPanelManager.Instance.MsgBoxNotice.m_CloseBtn.gameObject.SetActive(false);
            }
        }
        else if (msg.error_code == 3)    // 에러코드 3: Auto Hacking 했을 경우
        {
            ShowPopupIllegalUser();
        }
    }

    /// <summary>
    /// The shared unusual-score notice used by the match, colosseum, league and arena handlers.
    /// </summary>
    void ShowPopupIllegalUser()
    {
        PopupPanelManager.Instance.MsgBoxNotice.Open(IllegalUserOk, "ui_unusual_score_title", "ui_unusual_score_content", null, null, false);
        if (PopupPanelManager.Instance.MsgBoxNotice.m_CloseBtn != null)
        {
            PopupPanelManager.Instance.MsgBoxNotice.m_CloseBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// After requesting the main scene, resets every battle card and unloads unused assets.
    /// </summary>
    void IllegalUserOk()
    {
        // 메인으로 돌아가기
        SingletonBehaviour<LoadSceneManager>.Instance.LoadScene(eSCENE.MAIN);
        Singleton<BattleInfo>.Instance.InitAllCards();
        Resources.UnloadUnusedAssets();
    }
}
