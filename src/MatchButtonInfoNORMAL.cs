/*
 * Normal-match button with a normal/challenge mode pair. Outside the game list, Reset shows
 * mission progress, best score and a subtitle with the normal chapter index, adding the challenge
 * index when that mode is open. In the game list, checking either box sets
 * MatchManager.IsChallengeMode and repaints title, colours and icon through RefreshGameListInfo.
 * After the first activation it also reloads the normal game list.
 */
using UnityEngine;

public class MatchButtonInfoNORMAL : MatchButtonInfo
{
    public UILocalizeSprite    m_Title;
    public UILabel             m_SubTitleLabel;
    public UISprite            m_BackColorLeft;
    public UISprite            m_BackColorRight;
    public UISprite            m_MainIcon;
    public UITweener           m_MainIconSpinEff;    

    public UILabel             m_BestScoreValLabel;
    public UILabel             m_MissionClearValLabel;

    public UICheckbox          m_NormalModeRadioBtn;
    public UICheckbox          m_ChallengeModeRadioBtn;
    public GameObject          m_ChallengeModeRadioBtnDisable;

    public GameObject          m_GameContentCtrlsObj;
    public GameObject          m_GameListInfoCtrlsObj;
    public bool                m_IsGameListInfo;

    /// <summary>
    /// Lets the first mode activation skip the game list reload; later activations reload it.
    /// </summary>
    private bool               m_IsInit = false;

    static Color NormalColor = new Color(0.42745098f, 0.654902f, 0.96862745f);
    static Color ChallengeColor = new Color(1f, 0.4f, 0f);

    /// <summary>
    /// Hooks both checkbox callbacks once, on Awake.
    /// </summary>
    void Awake()
    {
        m_NormalModeRadioBtn.onStateChange = OnActivateNormalMode;
        m_ChallengeModeRadioBtn.onStateChange = OnActivateChallengeMode;
    }

    /// <summary>
    /// Ignores deactivation and the variant outside the game list.
    /// </summary>
    void OnActivateNormalMode(bool isActive)
    {
        if (m_IsGameListInfo == true && isActive == true)
        {
            Singleton<MatchManager>.Instance.IsChallengeMode = false;
            RefreshGameListInfo();

            if (m_IsInit == true)
            {
                MenuMain.instance.SetGameList(eCONTENT.NORMAL, null, eCHAPTER.NOTHING, false);                
            }
            else
            {
                m_IsInit = true;
            }
        }
    }

    void OnActivateChallengeMode(bool isActive)
    {
        if (m_IsGameListInfo == true && isActive == true)
        {
            Singleton<MatchManager>.Instance.IsChallengeMode = true;
            RefreshGameListInfo();

            if (m_IsInit == true)
            {
                MenuMain.instance.SetGameList(eCONTENT.NORMAL, null, eCHAPTER.NOTHING, false);                
            }
            else
            {
                m_IsInit = true;
            }            
        }
    }

    /// <summary>
    /// Opens a notice with the challenge title and shortage text keys.
    /// </summary>
    void InvaildChallengeBtnClick()
    {
        MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_profile_challenge_title", "ui_match_ui_challenge_shortage", null, null, false);
    }

    public override void Reset()
    {
        int chapterClearCnt = 0;
        int chapterTotalCnt = 0;

        // Counts come back through out parameters; 4 and 10 show as 4/10.
        Singleton<MatchManager>.Instance.GetNormalMatchMissionCnt(out chapterClearCnt, out chapterTotalCnt);

        m_MissionClearValLabel.text = string.Format("{0}/{1}", chapterClearCnt, chapterTotalCnt);
        m_BestScoreValLabel.text = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.BestScore.ToString();

        m_GameContentCtrlsObj.SetActive(m_IsGameListInfo == false);
        m_GameListInfoCtrlsObj.SetActive(m_IsGameListInfo);

        if (m_IsGameListInfo == true)
        {
            bool isOpenChallengeMode = Singleton<MatchManager>.Instance.IsOpenChallengeMode;

            // While challenge mode is closed its checkbox is disabled and the disabled overlay
            // shows instead.
            m_ChallengeModeRadioBtn.enabled = isOpenChallengeMode;

            m_ChallengeModeRadioBtnDisable.SetActive(isOpenChallengeMode == false);

            // Equal states mean no single mode is selected, so the checkbox for the stored mode is
            // checked; otherwise the current mode is repainted directly.
            if (m_NormalModeRadioBtn.isChecked == m_ChallengeModeRadioBtn.isChecked)
            {
                if (Singleton<MatchManager>.Instance.IsChallengeMode == true)
                {
                    m_ChallengeModeRadioBtn.isChecked = true;
                }
                else
                {
                    m_NormalModeRadioBtn.isChecked = true;
                }
            }
            else
            {
                RefreshGameListInfo();
            }
        }
        else
        {
            if (Singleton<MatchManager>.Instance.IsOpenChallengeMode == true)
            {
                // Square-bracket hex codes are NGUI colour tags, and [-] ends the current one.
                m_SubTitleLabel.text = string.Format("[FEF0AC]{0}{1} /[-] [D98747]{2}{3}[-]",
                    SingletonBehaviour<DBManager>.Instance.GetText("ui_match_ui_normal"),
                    Singleton<MatchManager>.Instance.GetLeagueChapterIndex(false),
                    SingletonBehaviour<DBManager>.Instance.GetText("ui_match_ui_challenge"),
                    Singleton<MatchManager>.Instance.GetLeagueChapterIndex(true));
            }
            else
            {
                m_SubTitleLabel.text = string.Format("[FEF0AC]{0}{1}",
                    SingletonBehaviour<DBManager>.Instance.GetText("ui_match_ui_normal"),
                    Singleton<MatchManager>.Instance.GetLeagueChapterIndex(false));
            }
        }
    }

    void RefreshGameListInfo()
    {
        bool isChallengeMode = Singleton<MatchManager>.Instance.IsChallengeMode;
        Color modeColor = (isChallengeMode == true) ? ChallengeColor : NormalColor;

        m_Title.spriteName = (isChallengeMode == true) ? "Main3_title1_hard" : "Main3_title1";
        // Shows the current chapter index over the chapter count minus one; index 3 with 11
        // chapters shows 3/10.
        m_SubTitleLabel.text = string.Format("{0}[C2BEAC]/{1}[-]",
            Singleton<MatchManager>.Instance.GetLeagueChapterIndex(isChallengeMode),
            SingletonBehaviour<DBManager>.Instance.GetGameChapterCount(eCONTENT.NORMAL, isChallengeMode) - 1);
        m_SubTitleLabel.color = modeColor;

        m_BackColorLeft.color = modeColor;
        m_BackColorRight.color = modeColor;

        m_MainIcon.spriteName = (isChallengeMode == true) ? "Main_Match_hardBtn" : "Main_Match_nomalBtn";
        m_MainIconSpinEff.gameObject.SetActive(isChallengeMode);

        // The challenge checkbox's button message is active only in normal mode.
        m_ChallengeModeRadioBtn.GetComponent<UIButtonMessage>().enabled = !isChallengeMode;
    }
}
