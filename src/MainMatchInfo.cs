/*
 * Fills a match-detail screen. SetMainMatchInfo stores the caller's ids, loads the chapter and
 * match records from DBManager and resolves the weather, then runs the title, weather, drop list,
 * card/background and battle-info setup in that order, each reading these shared fields. Several
 * UI groups hold one child per chapter name, and the code activates only the child whose name
 * equals the chapter enum's ToString (or HELL for the title). Button handlers later read the same
 * fields: starting a battle hands the stored list item and background to the content's GameList
 * and unloads the MATCHINFO sub-scene.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MainMatchInfo : MonoBehaviour
{
    public Transform ParentTitleMatchType;

    public Transform ParentDrop;

    public Transform ParentBattleInfo;

    public UIDraggablePanel2 PanelDrag;

    public UISprite    SprPrevBtnBg;
    public UISprite    SprPrevBtnArrow;
    public UISprite    SprNextBtnBg;
    public UISprite    SprNextBtnArrow;

    public GameObject StoryBtnObject;
    public GameObject HomeBtnObject;

    public UILabel LabelName;
    public UILabel LabelRemainTime;

    public TweenPosition TwPosWeatherDetail;
    public UILabel       LabelWeatherEffect;

    public UIPanel   PanelTexCard;
    public UITexture TexCard;

    public UITexture  TexMap;

    public MatchWeather MatchWeatherInfo;
    public MatchWeather MatchWeatherInfoDetail;

    public StoryEventPopup PopupStoryEvent;

    /// <summary>
    /// List that opened this screen; BattleGoButtonClick sets its LoadedMainMatchInfo flag, and
    /// AppBackButtonClick defers to it, unloading the sub-scene itself when this is null.
    /// </summary>
    GameList m_GameList;
    eCONTENT m_eContent;
    eCHAPTER m_eChapter;

    int     m_nChapterId;
    int     m_nMatchId;
    /// <summary>
    /// Optional deadline shown as remaining time; SetTitleMatchType clears it for QUEST special
    /// chapters so no countdown appears.
    /// </summary>
    DateTime? m_EndTime;

    Chapter m_ChapterData;
    Match m_MatchData;

    /// <summary>
    /// Taken from the match record, then replaced by PVPManager's weather for PVP; if the match
    /// record is missing and the content is not PVP it keeps its earlier value.
    /// </summary>
    eWEATHER m_eWeather;

    MenuMatchListItem  m_MatchListItem;
    /// <summary>
    /// Background asset name chosen in SetMapAndAce and passed to GameList.ItemClick when the
    /// battle starts.
    /// </summary>
    string             m_Background;

    /// <summary>
    /// Registers with AppBackButtonManager only while the screen is active; OnDisable undoes it.
    /// </summary>
    void OnEnable()
    {
        AppBackButtonManager.Instance.AddObject(this);
    }

    void OnDisable()
    {
        AppBackButtonManager.Instance.RemoveObject(this);
    }

    void FixedUpdate()
    {
        UpdateDropScrollBtnAlpha();
    }

    /// <summary>
    /// A scroll bar alpha of 0 dims both arrows to half. Otherwise both light up and the one at the
    /// end of travel dims: scrollValue 0 dims Prev, 1 dims Next, and 0.4 leaves both at full alpha.
    /// </summary>
    void UpdateDropScrollBtnAlpha()
    {
        if (PanelDrag.horizontalScrollBar.alpha == 0f)
        {
            SprPrevBtnBg.alpha = 0.5f;
            SprPrevBtnArrow.alpha = 0.5f;
            SprNextBtnBg.alpha = 0.5f;
            SprNextBtnArrow.alpha = 0.5f;
        }
        else
        {
            SprPrevBtnBg.alpha = 1f;
            SprPrevBtnArrow.alpha = 1f;
            SprNextBtnBg.alpha = 1f;
            SprNextBtnArrow.alpha = 1f;

            if (PanelDrag.horizontalScrollBar.scrollValue <= 0f)
            {
                SprPrevBtnBg.alpha = 0.5f;
                SprPrevBtnArrow.alpha = 0.5f;
            }
            else if (PanelDrag.horizontalScrollBar.scrollValue >= 1f)
            {
                SprNextBtnBg.alpha = 0.5f;
                SprNextBtnArrow.alpha = 0.5f;
            }
        }
    }

    /// <summary>
    /// Must run before any click handler, since they all read the fields set here. endTime defaults
    /// to null, which leaves special and league titles without a countdown.
    /// </summary>
    public void SetMainMatchInfo(GameList gamelist,
                                 MenuMatchListItem ListItem,
                                 eCONTENT eContentType,
                                 eCHAPTER eChapterType,
                                 int nChapterId,
                                 int nMatchId,
                                 DateTime? endTime = null)
    {
        m_GameList = gamelist;
        m_MatchListItem = ListItem;
        m_eContent = eContentType;
        m_eChapter = eChapterType;
        m_nChapterId = nChapterId;
        m_nMatchId = nMatchId;
        m_EndTime = endTime;

        // May return null; the title and battle-info steps check for that before reading IsHell.
        m_ChapterData = SingletonBehaviour<DBManager>.Instance.GetGameChapter(m_nChapterId, eContentType, null);
        m_MatchData = SingletonBehaviour<DBManager>.Instance.GetGameMatch(m_nMatchId);

        if (m_MatchData != null)
        {
            m_eWeather = (eWEATHER)m_MatchData.match_weather;
        }

        if ( eContentType == eCONTENT.PVP )
        {
            m_eWeather = Singleton<PVPManager>.Instance.PVPWeather;
        }


        // All setup steps below read the fields assigned above, so they must come after them.
        SetTitleMatchType();
        SetWeather();

        SetDropList();
        SetMapAndAce();

        SetMatchBattleInfo();
    }

    /// <summary>
    /// Hides every title variant, then shows the child named HELL for hell chapters or the chapter
    /// enum name otherwise, so the hierarchy needs a child with that exact name.
    /// </summary>
    void SetTitleMatchType()
    {
        foreach (Transform Child in ParentTitleMatchType)
            Child.gameObject.SetActive(false);

        bool isHell = false;
        if (m_ChapterData != null)
        {
            isHell = m_ChapterData.IsHell;
        }
        string eTemp = (isHell == true) ? "HELL" : m_eChapter.ToString();
        GameObject TitleObject = ParentTitleMatchType.Find(eTemp).gameObject;
        TitleObject.SetActive(true);

        if (m_MatchData != null)
        {
            LabelName.text = SingletonBehaviour<DBManager>.Instance.GetText(m_MatchData.match_na_id_Symbol);
        }

        // Cleared first so text from a previous match does not linger; only the special, colosseum
        // and league branches refill it.
        LabelRemainTime.text = string.Empty;

        ScenarioMatch scenarioMatch = SingletonBehaviour<DBManager>.Instance.GetScenarioMatch(m_nMatchId);
        // Visible only when the match has scenario data; the colosseum and PVP branches hide it
        // again.
        StoryBtnObject.SetActive(scenarioMatch != null);

        // Special chapters also pick a second-level child named after the special chapter type.
        if (m_eChapter == eCHAPTER.SPECIAL)
        {
            foreach (Transform Child in TitleObject.transform)
                Child.gameObject.SetActive(false);

            SChapter schapter = m_ChapterData as SChapter;
            Transform specialMatchType = TitleObject.transform.Find(schapter.chapter_type.ToString());
            specialMatchType.gameObject.SetActive(true);

            if (schapter.chapter_type == eSPECIALCHAPTER.LIMIT || schapter.chapter_type == eSPECIALCHAPTER.QUEST)
            {
                int nRemainCount = 0;
                BasicSpecialMatch? basicInfo = Singleton<MatchManager>.Instance.GetSpecialMatchInfo(m_MatchData.match_id);
                if (basicInfo != null)
                {
                    nRemainCount = basicInfo.Value.remain_count;
                }

                // QUEST chapters drop the end time, so the countdown below is skipped.
                if (schapter.chapter_type == eSPECIALCHAPTER.QUEST)
                {
                    m_EndTime = null;
                }
            }

            if (m_EndTime != null)
            {
                LabelRemainTime.text = UIUtil.ConvertToRemainTimeForMatch(m_EndTime.Value);
            }
        }
        else if (m_eContent == eCONTENT.COLOSSEUM)
        {
            string matchName = SingletonBehaviour<DBManager>.Instance.GetText(m_MatchData.match_na_id_Symbol);

            // Normal and champion colosseum runs get different prefixes and label colours; the
            // champion prefix formats the champion match level into a localized string.
            if (Singleton<ColosseumManager>.Instance.ChampType == eCOLOSSEUM.NORMAL)
            {
                string strTemp = "[" + SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_arena_title") + "]" + matchName;
                LabelName.text = strTemp;
                LabelName.color = new Color(0.47058824f, 0.627451f, 1f);
            }
            else if (Singleton<ColosseumManager>.Instance.ChampType == eCOLOSSEUM.CHAMPION)
            {
                string strTemp = "[" + string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_arena_next_challenge_champion_lv"), Singleton<ColosseumManager>.Instance.ChampMatchLv) + "]" + matchName;
                LabelName.text = strTemp;
                LabelName.color = new Color(1f, 0.44313726f, 0.2f);
            }

            LabelRemainTime.text = UIUtil.ConvertToRemainTime("ui_arena_season_end_time", Singleton<ColosseumManager>.Instance.RemainMinutes);

            StoryBtnObject.SetActive(false);
        }
        else if ( m_eContent == eCONTENT.PVP )
        {
            // League titles prefix the current stage name; the reset countdown shows only when an
            // end time was passed in.
            if (m_eChapter == eCHAPTER.LEAGUE)
            {
                string strTemp = "[" + Singleton<PVPManager>.Instance.GetStageName(Singleton<PVPLeagueManager>.Instance.NowStage) + "]" + SingletonBehaviour<DBManager>.Instance.GetText("ui_pvp_main_title");
                LabelName.text = strTemp;

                if ( m_EndTime != null )
                {
                    LabelRemainTime.text = UIUtil.ConvertToRemainTimeForPVPReset(m_EndTime.Value);
                }
            }
            else if (m_eChapter == eCHAPTER.ARENA)
            {
                LabelName.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_profile_pvp_arena_title");
            }

            LabelName.color = new Color(0.85490197f, 1f, 0.19607843f);
            StoryBtnObject.SetActive(false);
        }
    }

    /// <summary>
    /// Both weather widgets get the same weather with different display flags. The effect text
    /// comes from the skill mapped to this weather and stays empty when no skill is found.
    /// </summary>
    void SetWeather()
    {
        MatchWeatherInfo.SetWeather(m_eWeather, false, true, true);
        MatchWeatherInfoDetail.SetWeather(m_eWeather, true, false, false);

        LabelWeatherEffect.text = string.Empty;
        Skill skill = SingletonBehaviour<DBManager>.Instance.GetSkill(Singleton<MatchManager>.Instance.GetWeatherSkillId(m_eWeather));
        if (skill != null)
        {
            LabelWeatherEffect.text = skill.GetDescStr(1, 1);
        }
    }

    /// <summary>
    /// Colosseum and PVP have no drops, so the panel is hidden. Otherwise the match's goal-reward
    /// box is walked: each drop id is resolved to a drop record whose card ids become characters,
    /// and the list is sorted and loaded into the panel. A missing box returns before the panel is
    /// touched.
    /// </summary>
    void SetDropList()
    {
        if (m_eContent == eCONTENT.COLOSSEUM || m_eContent == eCONTENT.PVP)
        {
            ParentDrop.gameObject.SetActive(false);
            return;
        }

        List<Character> dropCharacterList = new List<Character>();
        
        Box boxData = SingletonBehaviour<DBManager>.Instance.GetBox(m_MatchData.match_goal_reward); 
        if (boxData ==  null)
        {
            return;
        }

        for (int i = 0; i < boxData.Box_Drops.Length; ++i)
        {
            int nDropInfo = boxData.Box_Drops[i];
            // Zero marks an empty drop slot.
            if (nDropInfo == 0)
            {
                continue;
            }

            Drop dropData = SingletonBehaviour<DBManager>.Instance.GetDrop(nDropInfo);

            foreach (int nCharId in dropData.Drop_Cards)
            {
                Character charData = SingletonBehaviour<DBManager>.Instance.GetCharacter(nCharId);
                // Unknown character ids are skipped rather than added as null.
                if (charData != null)
                {
                    dropCharacterList.Add(charData);
                }
            }
        }

        // Example: values 3, 7, 5 become 7, 5, 3; equal values have no guaranteed order because
        // List.Sort is unstable.
        dropCharacterList.Sort(SortByValue);

        for (int i = 0; i < dropCharacterList.Count; ++i)
        {
            PanelDrag.AddDataObject(dropCharacterList[i]);
        }

        // Resets the scroll position before Init so the new items start from the origin.
        PanelDrag.ResetPositionOrigin();
        PanelDrag.Init(null, null);
    }

    /// <summary>
    /// FREE chapters hide the ace card. PVP loads the opponent ace from PVPManager, other content
    /// the match's player ace. A PVP ace's team decides the background; every other case, including
    /// PVP with no ace, uses the match record's background.
    /// </summary>
    void SetMapAndAce()
    {
        bool isFree = m_eChapter == eCHAPTER.FREE;
        PanelTexCard.gameObject.SetActive(isFree != true);

        InvenCard invenCard = null;

        if (isFree != true)
        {
            if (m_eContent == eCONTENT.PVP)
            {
                invenCard = Singleton<PVPManager>.Instance.GetPVPTargetAceInfo();
                if (invenCard != null)
                {
                    string cardImagePath = Singleton<ResourceManager>.Instance.GetCardImageCSName(invenCard.CharInfo);
                    SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(TexCard.gameObject, cardImagePath, typeof(UITexture), eASSETSHADER.NONE);
                }
            }
            else
            {
                Character charData = SingletonBehaviour<DBManager>.Instance.GetCharacter(m_MatchData.match_player_ace);
                string cardImagePath = Singleton<ResourceManager>.Instance.GetCardImageCSName(charData);
                SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(TexCard.gameObject, cardImagePath, typeof(UITexture), eASSETSHADER.NONE);
            }
        }

        if (invenCard != null && m_eContent == eCONTENT.PVP)
        {
            m_Background = Singleton<ResourceManager>.Instance.GetBackgroundName(invenCard.CharInfo.Ch_Team_ID_Enum);
        }
        else
        {
            m_Background = m_MatchData.match_background;
        }

        SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad(TexMap.gameObject, m_Background, typeof(UITexture), eASSETSHADER.NONE);
    }

    /// <summary>
    /// Shows only the battle-info child named after the chapter and passes it the chapter and
    /// match; a hell chapter still uses its base chapter name here, unlike the title.
    /// </summary>
    void SetMatchBattleInfo()
    {
        foreach (Transform Child in ParentBattleInfo)
            Child.gameObject.SetActive(false);

        Transform battleInfo = ParentBattleInfo.Find(m_eChapter.ToString());
        battleInfo.gameObject.SetActive(true);
        battleInfo.GetComponent<MatchInfoBattle>().SetMatchInfoBattle(m_ChapterData, m_MatchData);
    }

    /// <summary>
    /// Refreshes the FREE battle panel with another match's record while keeping the current
    /// chapter; it always targets FREE whatever m_eChapter is.
    /// </summary>
    public void UpdateMission(int MatchId)
    {
        Match DataMatch = SingletonBehaviour<DBManager>.Instance.GetGameMatch(MatchId);

        ParentBattleInfo.Find("FREE").GetComponent<MatchInfoBattle>().SetMatchInfoBattle(m_ChapterData, DataMatch);
    }

    /// <summary>
    /// Reactivates the current chapter's panel before hiding its go button.
    /// </summary>
    public void DisableBattleGoButton()
    {
        Transform battleInfo = ParentBattleInfo.Find(m_eChapter.ToString());
        battleInfo.gameObject.SetActive(true);
        battleInfo.GetComponent<MatchInfoBattle>().DisableBattleGoButton();
    }

    public void DisableHomeButton()
    {
        HomeBtnObject.SetActive(false);
    }

    /// <summary>
    /// Comparison for List.Sort that puts higher Ch_Value first.
    /// </summary>
    int SortByValue(Character A, Character B)
    {
        if (A.Ch_Value > B.Ch_Value)
            return -1;
        else if (A.Ch_Value < B.Ch_Value)
            return 1;

        return 0;
    }

    /// <summary>
    /// Does nothing with six or fewer drop items. Each click moves a fifth of the scroll range,
    /// e.g. 0.5 becomes 0.3.
    /// </summary>
    void DropPrevBtnClick()
    {
        if (PanelDrag.DataObjectList.Count <= 6)
            return;

        if (PanelDrag.horizontalScrollBar != null)
        {
            PanelDrag.horizontalScrollBar.scrollValue += -0.2f;
        }
    }

    void DropNextBtnClick()
    {
        if (PanelDrag.DataObjectList.Count <= 6)
            return;

        if (PanelDrag.horizontalScrollBar != null)
        {
            PanelDrag.horizontalScrollBar.scrollValue += 0.2f;
        }
    }

    /// <summary>
    /// Toggles the detail only when the tween is at an end (factor 1 plays back, 0 plays forward),
    /// so clicks during motion are ignored.
    /// </summary>
    void WeatherDetailClick()
    {
        if (TwPosWeatherDetail.tweenFactor >= 1f)
        {
            TwPosWeatherDetail.Play(false);
        }
        else if (TwPosWeatherDetail.tweenFactor <= 0f)
        {
            TwPosWeatherDetail.Play(true);
        }
    }

    /// <summary>
    /// Opens the story popup with the two ids of the first scene that has a title.
    /// </summary>
    void StoryButtonClick()
    {
        ScenarioMatch scenarioMatch = SingletonBehaviour<DBManager>.Instance.GetScenarioMatch(m_nMatchId);
        if (scenarioMatch == null)
        {
            return;
        }

        Title scenarioTitle = null;
        for (int i = 0; i < scenarioMatch.Scene.Count; ++i)
        {
            Scene scenarioScene = scenarioMatch.Scene[i];
            if (scenarioScene.Title != null)
            {
                scenarioTitle = scenarioScene.Title;
                break;
            }
        }

        PopupStoryEvent.gameObject.SetActive(true);
        PopupStoryEvent.SetStoryEventPopup(scenarioTitle.ID1, scenarioTitle.ID2);
    }

    /// <summary>
    /// StoryEventManager is initialised before the story for this match starts.
    /// </summary>
    void StoryEventOkBtnClick()
    {
        PopupStoryEvent.gameObject.SetActive(false);

        SingletonBehaviour<StoryEventManager>.Instance.Initialize();
        SingletonBehaviour<StoryEventManager>.Instance.ExecuteProcStart(m_nMatchId);
    }

    void StoryEventCloseBtnClick()
    {
        PopupStoryEvent.gameObject.SetActive(false);
    }

    void HomeButtonClick()
    {
        MenuMain.instance.onGoToMain();

        // Hack. pvp main으로 가야한다.
        if (m_eContent == eCONTENT.PVP)
        {
            MenuMain.instance.MainTopUserInfo.GetComponent<TweenPosition>().Play(true);
            MenuMain.instance.pageObj.GetComponent<MainPage>().SetShow(true);
        }
    }

    /// <summary>
    /// Stops when the chapter's battle panel rejects the start. Otherwise it calls ItemClick on the
    /// GameList child named after the content type, passing the stored item and background, and
    /// unloads this sub-scene.
    /// </summary>
    void BattleGoButtonClick()
    {
        if (ParentBattleInfo.Find(m_eChapter.ToString()).GetComponent<MatchInfoBattle>().IsValidBattleGO() == false)
            return;

        m_GameList.LoadedMainMatchInfo = true;

        MenuMain.instance.gameList.transform.Find(m_eContent.ToString()).GetComponent<GameList>().ItemClick(m_MatchListItem, m_Background);
        SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.MATCHINFO, true);

        // Advances the tutorial only when its instance exists.
        if (TutorialManager.CreateInstance)
        {
            SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
        }
    }

    /// <summary>
    /// Advances the tutorial first, then hands back handling to the opening list.
    /// </summary>
    void AppBackButtonClick()
    {
        if (TutorialManager.CreateInstance)
        {
            SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
        }

        if (m_GameList != null)
        {
            m_GameList.MainBackBtnClick();
        }
        else
        {
            SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.MATCHINFO, true);
        }
    }
}
