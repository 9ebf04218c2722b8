/*
 * Shows a popup announcing a finished mission, a character evolution or a fully completed
 * character chain. SetAchievementPopup picks the texts and sprites, hides the title sprites and
 * starts the flag group's slide-in tween. When that tween ends, EndMoveFlg plays a sound and the
 * title move and scale tweens, and EndScaleText then reveals the title sprite and fades it. After
 * three seconds in FixedUpdate, or on an earlier TouchScreenClick, the slide tween plays backward;
 * m_bEnableTouch lets only one of these start it. EndMoveOutFlag then destroys the popup's
 * GameObject and runs the caller's callback.
 */
using System;
using UnityEngine;


public class AchievementPopup : MonoBehaviour
{
    /// <summary>
    /// Prefixes of text keys; a mission type name is appended and the whole key lowercased, so the
    /// description prefix with a type Goal gives key mm_sc_goal.
    /// </summary>
    public const string c_strTypeTitle = "mm_na_";
    public const string c_strTypeDesc = "mm_sc_";
    /// <summary>
    /// Seconds, summed from fixed time steps in FixedUpdate, before the popup slides out on its
    /// own.
    /// </summary>
    public const float c_fTotalShowTime = 3.00f;
    public const float c_fShowRewardTime = 0.50f;

    protected Transform m_transform;

    public Transform m_ParentGroupFlag;
    public UILabel m_LabelDesc;

    public UISprite m_SprBack;
    public UILocalizeSprite m_SprText;

    public TweenPosition m_TwPosText;
    public TweenScale m_TwScaleText;
    public TweenAlpha m_TwAlphaText;

    private Boolean m_bShowReward;
    /// <summary>
    /// Set once the slide-out has started, by timeout or touch; both paths check it so the out
    /// tween and its destroy callback are set up only once.
    /// </summary>
    private Boolean m_bEnableTouch;
    /// <summary>
    /// Run after the popup destroys itself, so the caller can continue.
    /// </summary>
    private Action m_ActionUpdateShow;
    private float m_fShowTime;

    public void SetAchievementPopup(Int32 nMissionId, Int32 nMissionIndex, Byte Evolution, Boolean bCharChainFullCompleted, Action UpdateAndShow)
    {
        m_transform = transform;
        m_ActionUpdateShow = UpdateAndShow;

        m_bShowReward = false;
        m_bEnableTouch = false;
        // Chain completion takes precedence over evolution, which takes precedence over a mission
        // entry; each branch fills the labels and picks matching background and title sprites.
        if (bCharChainFullCompleted == true)
        {
            SetCharChainFullCompleted();
            m_SprBack.spriteName = "results_layerPopupBg_violet";
            m_SprText.spriteName = "results_title";
            m_TwPosText.GetComponent<UILocalizeSprite>().spriteName = "results_title_EF_01";
        }
        else if (Evolution == 1)
        {
            SetEvolution();
            m_SprBack.spriteName = "results_layerPopupBg_blue";
            m_SprText.spriteName = "results_title2";
            m_TwPosText.GetComponent<UILocalizeSprite>().spriteName = "results_title2_EF_01";
        }
        else
        {
            // An id found in neither mission table gives MISSION, and then no description text is
            // set here, only the sprites.
            eMission mission = GetMission(nMissionId);
            if (mission == eMission.CMISSION)
            {
                SetCMission(nMissionId, nMissionIndex);
            }
            else if (mission == eMission.SMISSION || mission == eMission.SMISSION_SEASON)
            {
                SetSMission(nMissionId, nMissionIndex);
            }
            m_SprBack.spriteName = "results_layerPopupBg";
            m_SprText.spriteName = "results_title";
            m_TwPosText.GetComponent<UILocalizeSprite>().spriteName = "results_title_EF_01";
        }

        // The title sprites stay hidden until the flag group has slid in; EndMoveFlg and
        // EndScaleText reveal them in turn.
        m_SprText.gameObject.SetActive(false);
        m_TwPosText.gameObject.SetActive(false);

        // Playing forward and then resetting restarts the slide-in from its start; EndMoveFlg runs
        // when it ends.
        m_ParentGroupFlag.GetComponent<TweenPosition>().Play(true);
        m_ParentGroupFlag.GetComponent<TweenPosition>().Reset();
        m_ParentGroupFlag.GetComponent<TweenPosition>().onFinished = EndMoveFlg;
    }

    void FixedUpdate()
    {
        m_fShowTime += Time.fixedDeltaTime;

        // With a 0.02 s fixed step this fires after about 150 steps; the flag check keeps the
        // slide-out from restarting on every later step.
        if (m_fShowTime > c_fTotalShowTime && m_bEnableTouch == false)
        {
            m_bEnableTouch = true;

            m_ParentGroupFlag.GetComponent<TweenPosition>().Play(false);
            m_ParentGroupFlag.GetComponent<TweenPosition>().Reset();
            m_ParentGroupFlag.GetComponent<TweenPosition>().onFinished = EndMoveOutFlag;
        }
    }

    /// <summary>
    /// The CMission table is checked first, so an id present in both tables counts as CMISSION; an
    /// SMission with a nonzero start day is a season mission.
    /// </summary>
    public eMission GetMission(Int32 nMissionId)
    {
        if (SingletonBehaviour<DBManager>.Instance.GetCMission(nMissionId) != null)
        {
            return eMission.CMISSION;
        }

        SMission mission = SingletonBehaviour<DBManager>.Instance.GetSMission(nMissionId);
        if (mission != null)
        {
            if (mission.mission_start_day != 0)
            {
                return eMission.SMISSION_SEASON;
            }
            else
            {
                return eMission.SMISSION;
            }
        }

        return eMission.MISSION;
    }

    void SetEvolution()
    {
        UILabel LabelInfo = m_ParentGroupFlag.Find("LabelInfo").GetComponent<UILabel>();
        LabelInfo.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_evol_awakening_information");

        // The title sits inside an NGUI color tag closed by [-], followed directly by the
        // description text.
        string title = string.Format("[A7F703]{0} [-]", SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_evol_awakening_title"));
        string info = SingletonBehaviour<DBManager>.Instance.GetText("ui_ch_evol_awakening");
        m_LabelDesc.text = title + info;
    }

    void SetCharChainFullCompleted()
    {
        UILabel LabelInfo = m_ParentGroupFlag.Find("LabelInfo").GetComponent<UILabel>();
        LabelInfo.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_chain_allclear_information");

        string title = string.Format("[A7F703]{0} [-]", SingletonBehaviour<DBManager>.Instance.GetText("ui_chain_allclear_title"));
        string info = SingletonBehaviour<DBManager>.Instance.GetText("ui_chain_allclear_awakening");
        m_LabelDesc.text = title + info;
    }

    void SetCMission(Int32 missionid, Int32 missionindex)
    {
        UILabel LabelInfo = m_ParentGroupFlag.Find("LabelInfo").GetComponent<UILabel>();
        LabelInfo.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_sp_match_information");

        CMission Mission = SingletonBehaviour<DBManager>.Instance.GetCMission(missionid);

        string type1 = Mission.cmission_type1.ToString();
        // Only the first name, type and target columns of the record feed the text.
        string na1 = string.Format("[ACFA00]{0} [-]", SingletonBehaviour<DBManager>.Instance.GetText(Mission.cmission_na_id1_Symbol));
        string desc1 = GetDesc(type1, Mission.cmission_target1);
        m_LabelDesc.text = na1 + desc1;
    }

    void SetSMission(Int32 missionid, Int32 missionindex)
    {
        UILabel LabelInfo = m_ParentGroupFlag.Find("LabelInfo").GetComponent<UILabel>();
        LabelInfo.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_sp_match_information");

        SMission Mission = SingletonBehaviour<DBManager>.Instance.GetSMission(missionid);

        // missionindex is zero-based into the type and target arrays, but the title key uses it
        // one-based: mission 12 at index 0 reads key ma_tt_1201.
        string type = Mission.arMissionType[missionindex].ToString();
        Int32 target = Mission.arMissionTarget[missionindex];

        string title = string.Format("[ACFA00]{0} [-]", SingletonBehaviour<DBManager>.Instance.GetText(string.Format("ma_tt_{0}", missionid * 100 + (missionindex + 1))));
        string desc = GetDesc(type, target);
        m_LabelDesc.text = title + desc;
    }

    private string GetSTitle(string addType)
    {
        string strName = c_strTypeTitle + addType;
        return SingletonBehaviour<DBManager>.Instance.GetText(strName.ToLower());
    }

    private string GetDesc(string addType, Int32 target)
    {
        string strName = c_strTypeDesc + addType;
        // The looked-up text's {0} placeholder receives target, so a target of 5 appears as 5 in
        // the description.
        return string.Format(SingletonBehaviour<DBManager>.Instance.GetText(strName.ToLower()), target);
    }

    void EndMoveFlg(UITweener tween)
    {
        // Cleared so this handler runs only once for the slide-in.
        tween.onFinished = null;

        // 사운드
        SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlaySoundAssetLoad(CSoundManager.Instance.GetDefaultSource(), "snd_achievement", typeof(AudioClip));

        m_TwPosText.gameObject.SetActive(true);

        m_TwPosText.Play(true);
        m_TwPosText.Reset();

        m_TwScaleText.Play(true);
        m_TwScaleText.Reset();
        m_TwScaleText.onFinished = EndScaleText;
    }

    void EndScaleText(UITweener tween)
    {
        m_SprText.gameObject.SetActive(true);

        m_TwAlphaText.Play(true);
        m_TwAlphaText.Reset();
    }

    void EndMoveOutFlag(UITweener tween)
    {
        // Destroy takes effect at the end of the frame, so the callback below still runs.
        Destroy(this.gameObject);

        if (m_ActionUpdateShow != null)
        {
            m_ActionUpdateShow();
        }
    }

    void TouchScreenClick()
    {
        // Ignored once the slide-out has begun, whether from an earlier touch or the timeout.
        if (m_bEnableTouch == true)
        {
            return;
        }

        m_bEnableTouch = true;

        m_ParentGroupFlag.GetComponent<TweenPosition>().Play(false);
        m_ParentGroupFlag.GetComponent<TweenPosition>().Reset();
        m_ParentGroupFlag.GetComponent<TweenPosition>().onFinished = EndMoveOutFlag;
    }
}
