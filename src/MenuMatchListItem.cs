/*
 * Drives one row of a match list and starts the match when it is clicked. InitMatchListItem stores
 * the match and chapter data, fills the name, stamina cost and character image, and for FREE
 * chapters lights up to three stars from the mission statuses. It then shows the status groups for
 * the chapter type and match type and the story icon. FixedUpdate blinks between the stars and a
 * reward marker while any mission status equals 1. ItemClick checks whether the row is disabled,
 * finished, out of plays or short of stamina, then records the start chapter in MatchManager,
 * hands the row to a GameList and may advance the tutorial.
 */
using System;
using UnityEngine;

public class MenuMatchListItem : MonoBehaviour
{
    /// <summary>
    /// Length in seconds of one blink cycle in FixedUpdate: the reward marker shows in the first
    /// half and the stars in the second.
    /// </summary>
    public const float c_fOnOffTime = 1.00f;

    private Transform m_transform;

    public Transform m_ParentStatus;
    public Transform m_ParentNormal;
    private Transform m_ParentStar;
    private Transform m_ParentValidReward;
    public eCONTENT m_ContentTypeInfo { get; set; }
    public eCHAPTER m_ChapterTypeInfo { get; set; }
    public eNORMALMATCH m_MatchTypeInfo { get; set; }
    public Chapter m_ChapterInfo { get; set; }
    public Match m_MatchInfo { get; set; }
    /// <summary>
    /// Result code; SetShowChildByMatchResult shows WIN for 4, DRAW for 5 and LOSE for 6, and no
    /// result child for any other value.
    /// </summary>
    public int m_Status { get; set; }

    private UILabel m_LabelName;
    private UILabel m_LabelST;
    private UITexture m_TexChar;

    private float m_fLocalTime;
    /// <summary>
    /// Remaining plays for special matches, or -1 when no count is known; ItemClick blocks a
    /// special row only at exactly 0.
    /// </summary>
    private int m_RemainCnt;

    void Awake()
    {
        m_transform = transform;
        // The star and reward marker groups sit under GroupStatus/FREE; InitMatchListItem and
        // FixedUpdate use them, so Awake must run first.
        m_ParentStar = m_transform.Find("GroupStatus").Find("FREE").Find("StarGroup");
        m_ParentValidReward = m_transform.Find("GroupStatus").Find("FREE").Find("ValidReward");

        m_fLocalTime = 0.0f;
        m_RemainCnt = -1;
    }

    public void InitMatchListItem(eCONTENT gameType, Chapter chapter, Match match, eCHAPTER ChapterType, eNORMALMATCH MatchType, Int32 nStatus)
    {
        // Restarting the blink timer makes a reused row begin its cycle with the reward marker.
        m_fLocalTime = 0.0f;

        // With a null match nothing is stored or shown.
        if (match != null)
        {
            m_ContentTypeInfo = gameType;
            m_ChapterInfo = chapter;
            m_MatchInfo = match;
            m_ChapterTypeInfo = ChapterType;
            m_MatchTypeInfo = MatchType;
            m_Status = nStatus;

            m_LabelName = m_transform.Find("LabelName").GetComponent<UILabel>();
            m_LabelName.text = SingletonBehaviour<DBManager>.Instance.GetText(m_MatchInfo.match_na_id_Symbol);

            m_LabelST = m_transform.Find("LabelST").GetComponent<UILabel>();
            m_LabelST.text = m_MatchInfo.match_req_st.ToString();

            m_TexChar = m_transform.Find("CharImage").GetComponent<UITexture>();
            // The texture stays disabled here while the character image is requested from the
            // asset bundle manager by bundle name.
            m_TexChar.enabled = false;
            Character CharInfo = SingletonBehaviour<DBManager>.Instance.GetCharacter(m_MatchInfo.match_player_ace);
            string CharBundleName = Singleton<ResourceManager>.Instance.GetCardImageCOName(CharInfo);
            SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(m_TexChar.gameObject, CharBundleName, typeof(UITexture));

            // Only FREE chapters recompute stars: each status of 1 or more counts, and Star0 up to
            // that count are lit, so two counted missions light Star0 and Star1 and hide Star2.
            if (ChapterType == eCHAPTER.FREE)
            {
                int nMissionCnt = 0;
                BasicMatch? basicMatch = Singleton<MatchManager>.Instance.GetMatchInfo(m_MatchInfo.match_id);
                if (basicMatch != null)
                {
                    BasicMatch matchData = (BasicMatch)basicMatch;
                    for (int i = 0; i < matchData.sMission.MissionStatus.Length; i++)
                    {
                        if (matchData.sMission.MissionStatus[i] >= 1)
                        {
                            ++nMissionCnt;
                        }
                    }
                }

                for (int i = 1; i <= 3; ++i)
                {
                    if (i <= nMissionCnt && nMissionCnt > 0)
                    {
                        m_ParentStar.Find(string.Format("Star{0}", i - 1)).gameObject.SetActive(true);
                    }
                    else
                    {
                        m_ParentStar.Find(string.Format("Star{0}", i - 1)).gameObject.SetActive(false);
                    }
                }
            }

            // Stars start visible and the reward marker hidden; FixedUpdate then blinks them if a
            // reward is ready.
            m_ParentStar.gameObject.SetActive(true);
            m_ParentValidReward.gameObject.SetActive(false);

            SetShowGroupByChapterType();
            SetShowGroupByMatchType();

            SetShowStoryIcon();
        }
    }

    private void SetShowGroupByChapterType()
    {
        // Every status group is hidden, then only the child named after the chapter type is shown,
        // so a child must exist for each chapter type used.
        foreach (Transform tr in m_ParentStatus)
        {
            tr.gameObject.SetActive(false);
        }

        Transform parentChapterType = m_ParentStatus.Find(string.Format(m_ChapterTypeInfo.ToString()));
        parentChapterType.gameObject.SetActive(true);

        String strCntLabel = null;
        // Reset on each call so a row reused for a non-special or unknown match does not keep an
        // old count.
        m_RemainCnt = -1;
        if (m_ChapterTypeInfo == eCHAPTER.SPECIAL)
        {
            // For SPECIAL chapters m_ChapterInfo must be an SChapter; within the chapter group
            // only the child named after its chapter_type stays visible.
            SChapter struct_Chapter = (SChapter)(m_ChapterInfo as SChapter);

            foreach (Transform tr in parentChapterType)
            {
                tr.gameObject.SetActive(false);
            }

            Transform parentSectionType = parentChapterType.Find(string.Format(struct_Chapter.chapter_type.ToString()));
            parentSectionType.gameObject.SetActive(true);
            // LIMIT rows show the remaining count and, at 0, the section's COMPLETE child; QUEST
            // rows show the count and recolor the name label, which InitMatchListItem sets before
            // calling this.
            if (struct_Chapter.chapter_type == eSPECIALCHAPTER.LIMIT)
            {
                BasicSpecialMatch? basicMatch = Singleton<MatchManager>.Instance.GetSpecialMatchInfo(m_MatchInfo.match_id);
                if (basicMatch != null)
                {
                    BasicSpecialMatch matchData = (BasicSpecialMatch)basicMatch;
                    m_RemainCnt = matchData.remain_count;
                    strCntLabel = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_pvp_arena_win"), matchData.remain_count);
                    if (matchData.remain_count == 0)
                    {
                        parentSectionType.Find(eNORMALMATCH.COMPLETE.ToString()).gameObject.SetActive(true);
                    }
                }
            }
            else if (struct_Chapter.chapter_type == eSPECIALCHAPTER.QUEST)
            {
                BasicSpecialMatch? basicMatch = Singleton<MatchManager>.Instance.GetSpecialMatchInfo(m_MatchInfo.match_id);
                if (basicMatch != null)
                {
                    BasicSpecialMatch matchData = (BasicSpecialMatch)basicMatch;
                    m_RemainCnt = matchData.remain_count;
                    strCntLabel = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_pvp_arena_win"), matchData.remain_count);
                }

                m_LabelName.color = MenuChapterListItem.c_QuestNameLabelColor;
            }
        }

        // Cleared when no count applies, so a reused row never shows stale text.
        m_transform.Find("CntLabel").GetComponent<UILabel>().text = (strCntLabel == null) ? string.Empty : strCntLabel;
    }

    private void SetShowGroupByMatchType()
    {
        // Same pattern for the match-type group: only the child named after m_MatchTypeInfo stays
        // active, and COMPLETE also picks a result child.
        foreach (Transform tr in m_ParentNormal)
        {
            tr.gameObject.SetActive(false);
        }

        Transform parentChapterType = m_ParentNormal.Find(string.Format(m_MatchTypeInfo.ToString()));
        parentChapterType.gameObject.SetActive(true);
        if (m_MatchTypeInfo == eNORMALMATCH.COMPLETE)
        {
            SetShowChildByMatchResult(parentChapterType);
        }
    }

    private void SetShowStoryIcon()
    {
        GameObject storyIcon = m_transform.Find("SprStory").gameObject;

        bool isActive = false;
        // The story icon shows only when the match id has a scenario entry.
        if (SingletonBehaviour<DBManager>.Instance.GetScenarioMatch(m_MatchInfo.match_id) != null)
        {
            isActive = true;
        }

        storyIcon.SetActive(isActive);
    }

    void SetShowChildByMatchResult(Transform Parent)
    {
        Transform parentWin = Parent.Find("WIN");
        Transform parentDraw = Parent.Find("DRAW");
        Transform parentLose = Parent.Find("LOSE");

        // All three are hidden first, so a status outside 4 to 6 shows none of them.
        parentWin.gameObject.SetActive(false);
        parentDraw.gameObject.SetActive(false);
        parentLose.gameObject.SetActive(false);

        if (m_Status == 4)
        {
            parentWin.gameObject.SetActive(true);
        }
        else if (m_Status == 5)
        {
            parentDraw.gameObject.SetActive(true);
        }
        else if (m_Status == 6)
        {
            parentLose.gameObject.SetActive(true);
        }
    }

    void ItemClick()
    {
        // The checks run in order: disabled rows and finished NORMAL rows ignore the click, a
        // SPECIAL row with 0 plays left shows a limit notice, and a non-FREE row short of stamina
        // offers the ST shop; FREE rows skip the stamina check.
        if (m_MatchTypeInfo == eNORMALMATCH.DISABLE)
        {
            return;
        }
        else if (m_ChapterTypeInfo == eCHAPTER.NORMAL && m_MatchTypeInfo == eNORMALMATCH.COMPLETE)
        {
            return;
        }
        else if (m_ChapterTypeInfo == eCHAPTER.SPECIAL && m_RemainCnt == 0)
        {
            MsgBoxManager.Instance.MsgBoxNotice.Open(
                () => { },
                "ui_match_space_limit_title",
                "ui_match_space_limit");
        }
        else if (m_ChapterTypeInfo != eCHAPTER.FREE && m_MatchInfo.match_req_st > SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Stamina)
        {
            MsgBoxManager.Instance.MsgBoxNotice.Open(
                MsgBoxShopST,
                "ui_n_error_shortage_st_title",
                "ui_n_error_req_st");
        }
        else
        {
            // Each branch records chapter type, content and chapter key in MatchManager before
            // handing this row to a GameList; SPECIAL always uses the SPECIAL list, while NORMAL
            // and FREE use the list named after m_ContentTypeInfo, and FREE records NORMAL
            // content.
            if (m_ChapterTypeInfo == eCHAPTER.NORMAL)
            {
                Singleton<MatchManager>.Instance.m_PlayStartChapterType = eCHAPTER.NORMAL;
                Singleton<MatchManager>.Instance.m_PlayStartContent = eCONTENT.NORMAL;
                Singleton<MatchManager>.Instance.m_PlayStartChapterId = m_ChapterInfo.Key;
                MenuMain.instance.gameList.transform.Find(m_ContentTypeInfo.ToString()).GetComponent<GameList>().ItemClick(this, string.Empty);
            }
            else if (m_ChapterTypeInfo == eCHAPTER.SPECIAL)
            {
                Singleton<MatchManager>.Instance.m_PlayStartChapterType = eCHAPTER.SPECIAL;
                Singleton<MatchManager>.Instance.m_PlayStartContent = eCONTENT.SPECIAL;
                Singleton<MatchManager>.Instance.m_PlayStartChapterId = m_ChapterInfo.Key;
                MenuMain.instance.gameList.transform.Find(eCONTENT.SPECIAL.ToString()).GetComponent<GameList>().ItemClick(this, string.Empty);
            }
            else
            {
                Singleton<MatchManager>.Instance.m_PlayStartChapterType = eCHAPTER.FREE;
                Singleton<MatchManager>.Instance.m_PlayStartContent = eCONTENT.NORMAL;
                Singleton<MatchManager>.Instance.m_PlayStartChapterId = m_ChapterInfo.Key;
                MenuMain.instance.gameList.transform.Find(m_ContentTypeInfo.ToString()).GetComponent<GameList>().ItemClick(this, string.Empty);
            }

            // The else-if chain advances the tutorial at most once per click, and only from one of
            // these four steps.
            if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH6))
            {
                SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
            }
            else if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH_3_5))
            {
                SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
            }
            else if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH_4_2))
            {
                SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
            }
            else if (TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MISSION8))
            {
                SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
            }
        }
    }

    void ShowMissionListUI()
    {
    }

    private void FixedUpdate()
    {
        // Reset on every step to stars on and marker off; the branch below overrides this only
        // while a reward is ready.
        m_ParentStar.gameObject.SetActive(true);
        m_ParentValidReward.gameObject.SetActive(false);
        if (IsValidReceiveReward() == true)
        {
            // With c_fOnOffTime 1: at 0.3 s the marker shows, at 0.7 s the stars show, and at 1.0
            // s the timer returns to 0 with the stars kept from the lines above.
            m_fLocalTime += Time.fixedDeltaTime;
            if (m_fLocalTime >= c_fOnOffTime)
            {
                m_fLocalTime = 0.0f;
            }
            else if (m_fLocalTime >= c_fOnOffTime / 2)
            {
                m_ParentStar.gameObject.SetActive(true);
                m_ParentValidReward.gameObject.SetActive(false);
            }
            else
            {
                m_ParentStar.gameObject.SetActive(false);
                m_ParentValidReward.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// True when the match has any mission status equal to 1, false for an unknown match; it runs
    /// on every fixed step and reads m_MatchInfo, so InitMatchListItem must have set it.
    /// </summary>
    private Boolean IsValidReceiveReward()
    {
        BasicMatch? basicMatch = Singleton<MatchManager>.Instance.GetMatchInfo(m_MatchInfo.match_id);
        if (basicMatch == null)
        {
            return false;
        }

        BasicMatch matchData = (BasicMatch)basicMatch;
        foreach (Byte ms in matchData.sMission.MissionStatus)
        {
            if (ms == 1)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Callback for the stamina notice; opens the purchase box for the ST shop category.
    /// </summary>
    private void MsgBoxShopST()
    {
        MsgBoxManager.Instance.MsgBoxYN_Shop.OpenBuyOther(eShopCategory.ST);
    }
}
