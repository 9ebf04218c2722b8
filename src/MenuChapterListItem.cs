/*
 * A scroll-list row for one chapter on the match selection screen. UpdateScrollItem reads the
 * GameListData bound to the row and passes it to InitChapterListItem. That method finds the child
 * labels, decides whether the chapter is a quest, then sets up the status group, story icon and
 * event badges. FixedUpdate refreshes the remaining-time label while an end time is stored.
 * SetSlideMovePos prepares a slide-in from 660 units to the right, staggered per row, and stages
 * it only on an item's first call.
 */
using UnityEngine;
using System;

/// <summary>
/// 매치 선택 챕터 ScrollListItem.
/// </summary>
public class MenuChapterListItem : UIScrollListItemBase
{
    /// <summary>
    /// Rows further than this past the start index all share the largest slide delay.
    /// </summary>
    public const int c_nMaxItemCountClippingRect = 5;
    public const float c_fMovePosX = 660.0f;

    public Transform m_ParentStatus;

    private static Color c_HellNameLabelColor  = new Color(252.0f / 255.0f, 92.0f / 255.0f, 254.0f / 255.0f);
    public static Color c_QuestNameLabelColor = new Color(255.0f / 255.0f, 82.0f / 255.0f, 173.0f / 255.0f);

    private UILabel m_LabelName;
    private UILabel m_LabelRemainTime;

    /// <summary>
    /// Flips on each ping-pong to alternate the mission label text; it is set back to false
    /// whenever the completed-mission tween restarts.
    /// </summary>
    private bool m_PingPongFlag;

    private string m_MissionCntText = string.Empty;
    private string m_MissionClearText = "CLEAR";

    private bool IsQuest = false;
    /// <summary>
    /// Set by the first SetSlideMovePos call and never cleared here, so the staggered slide is
    /// staged at most once per item.
    /// </summary>
    private bool MovePos = false;

    public eCONTENT m_ContentTypeInfo   { get; set; }
    public eCHAPTER m_ChapterTypeInfo   { get; set; }
    public Chapter m_ChapterInfo        { get; set; }
    private DateTime? m_EndTime         { get; set; }

    void Awake()
    {
        // Every Find in this class goes through m_transform, so it must be cached before
        // InitChapterListItem runs.
        m_transform = transform;
    }

    void FixedUpdate()
    {
        UpdateEndTime();
    }

    /// <summary>
    /// 리스트 아이템 초기화 함수.
    /// </summary>
    /// <param name="eContentType">전체 컨텐츠 타입</param>
    /// <param name="ChapterType">챕터 타입</param>
    /// <param name="chapter">챕터 정보</param>
    /// <param name="endTime">종료 시간</param>
    public void InitChapterListItem(eCONTENT eContentType, eCHAPTER ChapterType, Chapter chapter, DateTime? endTime = null)
    {
        m_ContentTypeInfo = eContentType;
        m_ChapterTypeInfo = ChapterType;
        m_ChapterInfo   = chapter;
        m_EndTime       = endTime;

        m_LabelName     = m_transform.Find("LabelName").GetComponent<UILabel>();
        m_LabelName.text = DBManager.Instance.GetText(m_ChapterInfo.chapter_na_id_Symbol);

        m_LabelRemainTime          = m_transform.Find("LabelRemainTime").GetComponent<UILabel>();
        // The time label is shown only when an end time was given; quests override this below.
        m_LabelRemainTime.gameObject.SetActive(endTime.HasValue);



        IsQuest = false;
        if (m_ChapterTypeInfo == eCHAPTER.SPECIAL)
        {
            SChapter schapter = chapter as SChapter;
            IsQuest = schapter.chapter_type == eSPECIALCHAPTER.QUEST;
        }

        if (IsQuest) // 의뢰보상
        {
            // Clearing the end time keeps UpdateEndTime from overwriting the completion text set
            // just below.
            m_EndTime = null;

            m_LabelRemainTime.gameObject.SetActive(true);
            m_LabelRemainTime.text = DBManager.Instance.GetText("ui_event_premium_complete_title");
        }
        else
        {
            (m_LabelRemainTime.GetComponent<CSwitchOnOff2>()).enabled = true;
            // Fills the label at once instead of waiting for the next FixedUpdate.
            UpdateEndTime();
        }

        SetShowGroupByChapterType();
        SetShowStoryIcon();
        
    }
	
    private void SetShowStoryIcon()
    {
		var nStoryIconObject = m_transform.Find("SprStory").gameObject;
		bool bShow  = false;
		// The icon is shown if any match in the chapter has a scenario entry; the loop does not
		// stop early.
		for(int i = 0; i < m_ChapterInfo.matchs.Length; i++)
		{
			if (DBManager.Instance.GetScenarioMatch(m_ChapterInfo.matchs[i]) != null)
				bShow = true;
		}
		
		nStoryIconObject.SetActive(bShow);
    }

    void UpdateEndTime()
    {
        // Does nothing while there is no end time, which is the case for quests and for rows
        // created without one.
        if (m_EndTime != null)
        {
            m_LabelRemainTime.text = UIUtil.ConvertToRemainTimeForMatch(m_EndTime.Value);
        }

    }

    public void StartSlideMovePos(GameListData ItemData, int nStartIndex, int nMaxItemCountClippingRect, float PosX)
    {
        Vector3 changePos = new Vector3();
        changePos = m_transform.localPosition;

        TweenPosition tween = base.gameObject.GetComponent<TweenPosition>();

        // Each row is delayed 0.05 s per step past the start index. With start 10, row 13 waits
        // 0.15 s. Rows beyond start + max are capped at max × 0.05, which is 0.25 s for 5.
        int Sub = ItemData.nIndex - nStartIndex;
        if (ItemData.nIndex <= nStartIndex + nMaxItemCountClippingRect)
        {
            tween.delay = Sub * 0.05f;
        }
        else
        {
            tween.delay = nMaxItemCountClippingRect * 0.05f;
        }

        Vector3 movPos = changePos + (Vector3.right * PosX);
        
        tween.from = movPos;
        tween.to = changePos;
        tween.enabled = true;

        // The row is placed at the offset start point at once, so it is not seen at its final
        // position during the delay before the enabled tween moves it back.
        m_transform.localPosition = movPos;
    }

    /// <summary>
    /// Only sets the tween's endpoints. The tween is not enabled and the row is not moved, so it
    /// stays in place.
    /// </summary>
    public void StartNoSlideMovePos(GameListData ItemData, float PosX)
    {
        Vector3 changePos = new Vector3();
        changePos = m_transform.localPosition;

        TweenPosition tween = base.gameObject.GetComponent<TweenPosition>();

        Vector3 movPos = changePos + (Vector3.right * PosX);

        tween.from = movPos;
        tween.to = changePos;
    }

    void SetShowGroupByChapterType()
    {
        foreach (Transform tr in m_ParentStatus)
        {
            tr.gameObject.SetActive(false);
        }

        var bHell      = m_ChapterInfo.IsHell;
        // The status child is chosen by name: HELL for hell chapters, otherwise the chapter type's
        // enum name, such as FREE or NORMAL.
        var groupName   = bHell ? "HELL" : m_ChapterTypeInfo.ToString();
        m_LabelName.color = bHell ? c_HellNameLabelColor : (this.IsQuest ? c_QuestNameLabelColor : Color.white);

        Transform group = m_ParentStatus.Find(groupName);
        group.gameObject.SetActive(true);

        if (m_ChapterTypeInfo == eCHAPTER.FREE)
        {
            if (bHell)
            {
                group.Find("SprNew").gameObject.SetActive(false);

                UIPauseSpriteAnimation anim = group.Find("SprEFFEyeParent").Find("SprEFFEye").GetComponent<UIPauseSpriteAnimation>();
                anim.enabled = false;
                anim.gameObject.SetActive(false);

                group.Find("MissionCntBgParent").gameObject.SetActive(true);
            }
            else
            {
                group.Find("LabelName").GetComponent<UILabel>().text = DBManager.Instance.GetText("ui_match_ui_free");
            }

            int MissionCnt = 0;
            int MissionTotalCnt = 0;
            MatchManager.Instance.GetChapterMissionCnt(m_ChapterInfo.Key, out MissionCnt, out MissionTotalCnt);

            // The cleared count is shown in the default colour and the total inside a colour tag;
            // for example, 3 of 5 becomes 3[C2BEAC]/5[-].
            m_MissionCntText = string.Format("{0}[C2BEAC]/{1}[-]", MissionCnt, MissionTotalCnt);

            UILabel missionLabel = group.Find("MissionCntLabel").GetComponent<UILabel>();
            missionLabel.text = m_MissionCntText;

            TweenAlpha missionTween = missionLabel.GetComponent<TweenAlpha>();

            // When the count reaches the total, which also holds when both are 0, the label pulses
            // and swaps its text on each ping-pong. Otherwise the callback is removed and the
            // tween is stopped at full alpha, so a reused row stops alternating.
            bool bTweenMission = (MissionCnt >= MissionTotalCnt);

            if (bTweenMission)
            {
                m_PingPongFlag = false;
                missionTween.onPingPonged = OnPingPongedMissionCnt;
                missionTween.Play(true);
                missionTween.Reset();
            }
            else
            {
                missionTween.onPingPonged = null;
                missionTween.alpha = 1;
                missionTween.enabled = false;
            }
        }
        else if (m_ChapterTypeInfo == eCHAPTER.NORMAL)
        {
            if (bHell)
            {
                group.Find("SprNew").gameObject.SetActive(true);

                UIPauseSpriteAnimation anim = group.Find("SprEFFEyeParent").Find("SprEFFEye").GetComponent<UIPauseSpriteAnimation>();
                anim.gameObject.SetActive(true);
                anim.enabled = true;
                anim.Reset();

                group.Find("MissionCntBgParent").gameObject.SetActive(false);
                group.Find("MissionCntLabel").GetComponent<UILabel>().text = string.Empty;
            }
            else
            {
                group.Find("LabelName").GetComponent<UILabel>().text = DBManager.Instance.GetText("ui_match_ui_league");
            }
        }
        else if (m_ChapterTypeInfo == eCHAPTER.SPECIAL)
        {
            SChapter schapter = m_ChapterInfo as SChapter;

            // Every variant in the special group is hidden, and only the child named after the
            // SChapter's chapter_type is shown.
            foreach (Transform tr in group)
            {
                tr.gameObject.SetActive(false);
            }

            Transform specialObj = group.Find(string.Format("{0}", schapter.chapter_type));
            specialObj.gameObject.SetActive(true);

            var match = MatchManager.Instance.GetSpecialMatchInfo(schapter.chapter_1);

            if (match.HasValue)
            {
                m_transform.Find("DoubleDrop").gameObject.SetActive(match.Value.isDoubleEvent);
            }
        }

        // The exp and gold double badges are set for every chapter type from the match info of
        // chapter_1. When no info exists, the badges keep whatever state they already had.
        var sub_match = MatchManager.Instance.GetMatchInfo(m_ChapterInfo.chapter_1);

        if (sub_match.HasValue)
        {
            var value = sub_match.Value;
            m_transform.Find("DoubleExp").gameObject.SetActive(value.isExpDoubleEvent);
            m_transform.Find("DoubleGold").gameObject.SetActive(value.isGoldDoubleEvent);
        }
    }

    /// <summary>
    /// TweenAlpha의 PingPong에 대한 대응 함수.(미션 클리어)
    /// </summary>
    void OnPingPongedMissionCnt(UITweener tween)
    {
        // With the flag false the label shows CLEAR; with it true the count text comes back.
        tween.GetComponent<UILabel>().text = m_PingPongFlag ? m_MissionCntText : m_MissionClearText;
        m_PingPongFlag = !m_PingPongFlag;
    }

    private void ItemClick()
    {
        // The click goes to the GameList child whose name equals the content type's enum name.
        MenuMain.instance.gameList.transform.Find(m_ContentTypeInfo.ToString()).GetComponent<GameList>().ItemClick(this);

        // A click also moves the tutorial forward when it is at any of the three listed match or
        // mission steps.
        if (TutorialManager.CreateInstance)
        {
            if (TutorialManager.Instance.IsState(eTutorialStep.STEP_MATCH5))
            {
                TutorialManager.Instance.SetNextStep();
            }
            else if (TutorialManager.Instance.IsState(eTutorialStep.STEP_MATCH_3_4))
            {
                TutorialManager.Instance.SetNextStep();
            }
            else if (TutorialManager.Instance.IsState(eTutorialStep.STEP_MISSION7))
            {
                TutorialManager.Instance.SetNextStep();
            }
        }
    }

    /// <summary>
    /// 스크롤 리스트 아이템 갱신 함수.
    /// </summary>
    public override void UpdateScrollItem()
    {
        GameListData _item = dataObject as GameListData;
        InitChapterListItem(_item.eContent, _item.eChapter, _item.ChapterData, _item.EndTime);
    }

    public void SetSlideMovePos(int nFindIndex)
    {
        GameListData _item = dataObject as GameListData;
        // On the first call, rows from the found index through found + 5 get a staggered slide-in.
        // Other rows, and any later call, only have their tween endpoints set.
        if ((_item.nIndex >= nFindIndex) && (_item.nIndex <= nFindIndex + c_nMaxItemCountClippingRect) && !MovePos)
        {
            StartSlideMovePos(_item, nFindIndex, c_nMaxItemCountClippingRect, c_fMovePosX);
        }
        else
        {
            StartNoSlideMovePos(_item, c_fMovePosX);
        }
        MovePos = true;
    }
}
