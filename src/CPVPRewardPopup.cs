/*
 * Shows the result of a finished league run, read from the LeagueCompleteMsg stored in the league
 * manager. It displays the league and icon for the score before this run, the stage name, earned
 * points, gold, a spirit-stone reward, and a win effect on stage 1. Both buttons send a
 * league-reward request. Its reply clears LeagueComplete, shows a notice for one error code, then
 * hides and destroys the popup. Whether the popup is held by CPVPPopListManager decides whether it
 * handles back-button registration itself.
 */
using UnityEngine;

/// <summary>
/// PVP 승급전 보상
/// </summary>
public class CPVPRewardPopup : MonoBehaviour
{
    public Transform		ParentGetPoint;
    public Transform		ParentTotalPoint;
    public Transform		ParentRewardGold;
    public Transform		ParentRewardSpiritStone;
    public Transform		ParentWinEffect;

	public UISprite			SprIcon;
	public UILabel			LabelLeague;
	public UILabel			LabelStage;

    void OnEnable()
    {
        // The popup joins the back-button manager only when it is not held by the pop-list
        // manager.
        if (!Singleton<CPVPPopListManager>.Instance.IsHaveObject(this))
            AppBackButtonManager.Instance.AddObject(this);
    }

    void OnDisable()
    {
        // On disable, the popup is taken out of the pop-list manager if it is held there; it is
        // not removed from the back-button manager here.
        if (Singleton<CPVPPopListManager>.Instance.IsHaveObject(this))
            Singleton<CPVPPopListManager>.Instance.Remove(this);
    }

    public void PVPPopListCall()
    {
        gameObject.SetActive(true);

        // The score before this run is the current score minus what it earned. For example, a
        // PVPScore of 1,250 with earn_score 50 gives 1,200, which picks the league name and icon.
        int BefScore = Singleton<PVPManager>.Instance.PVPScore - Singleton<PVPLeagueManager>.Instance.LeagueCompleteMsg.earn_score;
        LabelLeague.text = Singleton<PVPManager>.Instance.GetLeagueName(BefScore);
        LabelStage.text = Singleton<PVPManager>.Instance.GetStageName(Singleton<PVPLeagueManager>.Instance.NowStage);
        SprIcon.spriteName = Singleton<PVPManager>.Instance.GetLeagueSpriteName(Singleton<PVPManager>.Instance.GetLeague(BefScore));
        ParentTotalPoint.Find("LabelPoint").GetComponent<UILabel>().text = Singleton<PVPLeagueManager>.Instance.LeagueCompleteMsg.earn_match_score.ToString();
        ParentGetPoint.Find("LabelPoint").GetComponent<UILabel>().text = Singleton<PVPLeagueManager>.Instance.LeagueCompleteMsg.earn_score.ToString();
        ParentRewardGold.Find("LabelGold").GetComponent<UILabel>().text = Singleton<PVPLeagueManager>.Instance.LeagueCompleteMsg.earn_gold.ToString();

        // The stone shown is built from the league reward item id, with the other constructor
        // arguments fixed, and is handed to the SpiritStoneBehaviour to display.
        SpiritStone StoneInfo = new SpiritStone(0,
            Singleton<PVPLeagueManager>.Instance.LeagueCompleteMsg.league_reward_item_id, 
            1, 
            false);

        ParentRewardSpiritStone.Find("SpiritStone").GetComponent<SpiritStoneBehaviour>().StoneInfo = StoneInfo;

        ShowWinEffect();
    }

    void ShowWinEffect()
    {
        // The win effect is shown only when NowStage is 1, the stage LeagueEnd treats as a final
        // win when the result is WIN.
        bool isAct = (Singleton<PVPLeagueManager>.Instance.NowStage == 1) ? true : false;
        ParentWinEffect.gameObject.SetActive(isAct);
    }

    void SendRewardMsg()
    {
        CS_GalaxyLeagueReward msg = new CS_GalaxyLeagueReward();
        SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_GALAXY_LEAGUE_REWARD, this);
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(msg);
    }

    void RewardBtnClick()
    {
        SendRewardMsg();

        // When the popup is not held by the pop-list manager, it unregisters from the back-button
        // manager itself and clears the manager's Waiting flag.
        if (!Singleton<CPVPPopListManager>.Instance.IsHaveObject(this))
        {
            AppBackButtonManager.Instance.RemoveObject(this);
            AppBackButtonManager.Instance.Waiting = false;
        }
    }

    void ResetBtnClick()
    {
        SendRewardMsg();

        if (!Singleton<CPVPPopListManager>.Instance.IsHaveObject(this))
        {
            AppBackButtonManager.Instance.RemoveObject(this);
            AppBackButtonManager.Instance.Waiting = false;
        }

        // The reset button also starts the PVP subscene's battle reset, but only when that
        // subscene is loaded. The subscene must carry a GameListLEAGUEInfo component, or the call
        // throws.
        SubScene Scene = SubSceneManager.Instance.GetLoadedSubScene(eSUBSCENE.PVP);
        if (Scene != null)
        {
            GameListLEAGUEInfo LeagueScript = Scene.GetComponent<GameListLEAGUEInfo>();
            LeagueScript.BattleResetBtnClick();
        }
    }

    void OnRecv_SC_GalaxyLeagueReward(SC_GalaxyLeagueReward msg)
    {
        // LeagueComplete is cleared before the error code is checked, so the finished-league state
        // is dropped whatever the result.
        Singleton<PVPLeagueManager>.Instance.LeagueComplete = false;

        SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_GALAXY_LEAGUE_REWARD, this);

        gameObject.SetActive(false);
        AppBackButtonManager.Instance.RemoveObject(this);

        // Only the PVP_LEAGUE_REWARD code shows a notice; every other code, including NONE, goes
        // straight on to destruction.
        if (msg.error_code == (ushort)eERROR_CODE.PVP_LEAGUE_REWARD)
        {
            MsgBoxManager.Instance.MsgBoxNotice.Open(
                null,
                "ui_pvp_result_reward_get",
                "ui_friend_server_error",
                null,
                null);
        }
        else
        {
            Singleton<PVPLeagueManager>.Instance.LeagueComplete = false;
        }

        // The popup is destroyed after every reply, so each instance handles one reward request.
        Destroy(gameObject);
    }

    /// <summary>
    /// 뒤로가기 버튼이 입력 되었을 때 처리 함수
    /// </summary>
    public void AppBackButtonClick()
    {
    }
}
