/*
 * Shows the PVP season reward popup, filled from the league manager once fresh server data
 * arrives. Start registers for the galaxy info reply and then sends the request. The reply is
 * stored through PVPLeagueManager.SetPVPLeagueInfo, and SetRewardInfo then fills the reward rows,
 * the reward card thumbnail, the season countdown and the claim button from that manager. Claiming
 * sends a season-reward request, and its reply marks the previous-season reward as taken and
 * refreshes the button. While enabled, the popup is registered with the back-button manager, so
 * the back button closes and destroys it.
 */
using UnityEngine;
using System;

/// <summary>
/// PVP 승급전 보상
/// </summary>
public class CPVPRewardInfoPopup : MonoBehaviour
{
	/// <summary>
	/// Length of one season in seconds: 42 × 86,400 = 3,628,800. The reset slider measures the
	/// remaining time against this full span.
	/// </summary>
	public const uint PVPSeasonTermSec = 42 * (60 * 60 * 24);

    private Transform m_transform;
    
    public UISlider m_ResetSliderTime;
    public UILabel m_ResetSliderTimeLabel;
    public GameObject m_ResetSliderParent;

    public UILabel m_RewardTitle;
    public TweenAlphaGroup BtnPrevSeasonRewardTw;

    public UISprite m_RewardCardImg;

    /// <summary>
    /// Registration and removal are paired with OnEnable and OnDisable, so the back button only
    /// reaches this popup while it is active.
    /// </summary>
    void OnEnable()
    {
        AppBackButtonManager.Instance.AddObject(this);
    }

    void OnDisable()
    {
        AppBackButtonManager.Instance.RemoveObject(this);
    }

    void Awake()
    {
        m_transform = transform;
    }

    void Start()
    {
        CS_GalaxyInfo InfoMsg = new CS_GalaxyInfo();
        // The receiver is registered before the request is sent so the handler is in place when
        // the reply comes back.
        SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_GALAXY_INFO, this);
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(InfoMsg);
    }

    private void SetRewardInfo()
    {
        // Rows are found by name as "Item0", "Item1", and so on up to the child count. Each row
        // needs a "PVPRewardInfoItem" child holding a CPVPRewardInfoItem, which receives its row
        // index as the reward index. If either is missing, Find returns null and the call throws.
        Transform Items = m_transform.Find("Items");
        for (int i = 0; i < Items.childCount; i++)
        {
            Transform Item = Items.Find(string.Format("Item{0}", i));
            CPVPRewardInfoItem script = Item.Find("PVPRewardInfoItem").GetComponent<CPVPRewardInfoItem>();
            script.SetRewardInfo(i);
        }

        Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(m_RewardCardImg, Singleton<PVPLeagueManager>.Instance.SeasonRewardCard);

        // In pre-season the countdown is hidden and the title is shown instead; during a season it
        // is the other way round.
        if (Singleton<PVPLeagueManager>.Instance.IsPreSeason == true)
        {
            m_ResetSliderParent.SetActive(false);
            m_RewardTitle.gameObject.SetActive(true);
        }
        else
        {
            m_ResetSliderParent.SetActive(true);
            
            m_RewardTitle.gameObject.SetActive(false);

            // SeasonResetTime holds the remaining seconds sent by the server, so adding it to the
            // current time gives the reset moment. For example, 86,400 remaining means the reset
            // falls at this time tomorrow.
            DateTime seasonStartTime	= DateTime.Now.AddSeconds(Singleton<PVPLeagueManager>.Instance.SeasonResetTime);

            // The slider and label are optional; without both, only the parent's visibility
            // changes.
            if (m_ResetSliderTime != null && m_ResetSliderTimeLabel != null)
			{
		        UIUtil.SetRemainTime(m_ResetSliderTime, seasonStartTime, CPVPRewardInfoPopup.PVPSeasonTermSec, false);
				m_ResetSliderTimeLabel.text = UIUtil.ConvertToRemainTimeForPVPReset(seasonStartTime);
			}
        }

        SetRewardStateType();
    }

    void OnRecv_SC_GalaxyInfo(SC_GalaxyInfo msg)
    {
        Debug.Log("CPVPRewardInfoPopup SC_GalaxyInfo");

        // Deregistering first means one request is handled once, even if the popup stays open.
        SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_GALAXY_INFO, this);
        Singleton<PVPLeagueManager>.Instance.SetPVPLeagueInfo(msg);

        SetRewardInfo();
    }

    void SetRewardStateType()
    {
        // The previous-season button animates only in pre-season while the reward is unclaimed; in
        // every other case its tween is disabled and it is drawn at half alpha.
        if (Singleton<PVPLeagueManager>.Instance.IsPreSeason == true &&
            Singleton<PVPLeagueManager>.Instance.IsPrevSeasonReward == false)
        {
            BtnPrevSeasonRewardTw.Play(true);
            BtnPrevSeasonRewardTw.Reset();
        }
        else
        {
            BtnPrevSeasonRewardTw.enabled = false;
            BtnPrevSeasonRewardTw.alpha = 0.5f;
        }
    }

    void ClickGetRewardBtn()
    {
        // The receiver is registered before sending, as in Start, so the reward reply is not
        // missed.
        SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_GALAXY_SEASON_REWARD, this);
        CS_GalaxySeasonReward msg = new CS_GalaxySeasonReward();
        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(msg);
    }

    void OnRecv_SC_GalaxySeasonReward(SC_GalaxySeasonReward msg)
    {
        SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_GALAXY_SEASON_REWARD, this);
        // On any error code the reward is not marked as claimed, so the button keeps its state.
        // The failure notice appears only when the main menu exists.
        if (msg.error_code != (ushort)eERROR_CODE.NONE)
        {
            if (MenuMain.instance != null)
            {
                MsgBoxManager.Instance.MsgBoxNotice.Open(null, string.Empty, "ui_arena_reward_fail", null, null, false);
            }
            return;
        }

        // The reward is marked as claimed before the reward box opens. The box is shown only when
        // reward_cnt or reward_chawonsuk is non-zero.
        Singleton<PVPLeagueManager>.Instance.IsPrevSeasonReward = true;
        if (msg.reward_cnt != 0 || msg.reward_chawonsuk != 0)
        {
            if (MenuMain.instance != null)
            {
                MsgBoxManager.Instance.MsgBoxReward.OpenPVPRewardCards(msg.reward_card_id, msg.reward_cnt, msg.reward_chawonsuk);
            }
        }

        SetRewardStateType();
    }	

    void ClickShowRewardBtn()
    {
        if (MenuMain.instance != null)
        {
            // Nothing opens unless the main menu exists and a season reward card was loaded. The
            // popup shows a temporary InvenCard built from the card's Ch_ID, with every other
            // constructor argument fixed.
            if (Singleton<PVPLeagueManager>.Instance.SeasonRewardCard != null)
            {
                MsgBoxManager.Instance.CardInfoPopup.Open(
                    new InvenCard(0, 
                        Singleton<PVPLeagueManager>.Instance.SeasonRewardCard.Ch_ID, 
                        1, 
                        0, 
                        0, 0, 0, 0, 0, 
                        0, 
                        null, null,
                        0, 0), false, true, null, true, true, false, false, true);
            }
        }
    }

    void CloseBtnClick()
    {
        // Deactivating runs OnDisable at once, removing the popup from the back-button manager,
        // while Destroy only takes effect at the end of the frame.
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    /// <summary>
    /// The back button takes the same path as the close button.
    /// </summary>
    public void AppBackButtonClick()
    {
        CloseBtnClick();
    }
}
