/*
 * Drives the PVP game list through four steps held in eLeagueStep. Galaxy or arena info replies
 * show the PVP list and load the PVP subscene. Target replies swap that subscene for the match
 * info subscene. An item click opens team formation. MainBackBtnClick and AppBackButtonClick walk
 * back one step at a time. The object registers with AppBackButtonManager once and is removed when
 * ExcuteContentNothing runs.
 */
using System;

using UnityEngine;

public class GameListLEAGUE : GameList
{
	/// <summary>
	/// SetLeagueStep casts an int to this enum, so order matters: 3 means TEAMFORMATION, and
	/// reordering changes what callers select.
	/// </summary>
	public enum eSTEP
    {
        ARENAINFO,
        LEAGUEINFO,
        MATCHINFO,
        TEAMFORMATION,
    }

	// 리그 리스트
	public GameObject GameListObject;

	// 현재 스텝
	private eSTEP eLeagueStep;

	protected override eCONTENT ContentType
	{ 
		get
		{ 
			return eCONTENT.PVP; 
		}
	}

#region Network

    /// <summary>
    /// Deregisters first so only one SC_GALAXY_INFO reply reaches this handler. It stores league
    /// data before showing the list, then loads the PVP subscene under the child named "PVP", which
    /// is eCONTENT.PVP.ToString().
    /// </summary>
    public void OnRecv_SC_GalaxyInfo(SC_GalaxyInfo msg)
    {
        SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_GALAXY_INFO, this);

		Singleton<PVPLeagueManager>.Instance.SetPVPLeagueInfo(msg);

		MenuMain.instance.SetGameList(eCONTENT.PVP);
		MenuMain.instance.subContentsMenuBg.GetComponent<SubContentsMenuBackground>().ParentBG.gameObject.SetActive(false);

        SubSceneManager.Instance.LoadSubScene(eSUBSCENE.PVP, MenuMain.instance.gameList.transform.Find(eCONTENT.PVP.ToString()), LoadCompletePVPScene);
		eLeagueStep = eSTEP.LEAGUEINFO;

		// The guard keeps repeated replies from registering this object twice.
		if(AppBackButtonManager.Instance.IsHaveObject(this) == false)
		{
			AppBackButtonManager.Instance.AddObject(this);
		}
    }

    /// <summary>
    /// This is the arena counterpart of the galaxy handler; attachedInfoStartOffset is passed
    /// unchanged to PVPArenaManager.
    /// </summary>
    public void OnRecv_SC_ArenaInfo(SC_ArenaInfo msg, int attachedInfoStartOffset)
    {
        SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_ARENA_INFO, this);

        Singleton<PVPArenaManager>.Instance.SetPVPArenaInfo(msg, attachedInfoStartOffset);

		MenuMain.instance.SetGameList(eCONTENT.PVP);
		MenuMain.instance.subContentsMenuBg.GetComponent<SubContentsMenuBackground>().ParentBG.gameObject.SetActive(false);

        SubSceneManager.Instance.LoadSubScene(eSUBSCENE.PVP, MenuMain.instance.gameList.transform.Find(eCONTENT.PVP.ToString()), LoadCompletePVPScene);
		eLeagueStep = eSTEP.ARENAINFO;

		if( AppBackButtonManager.Instance.IsHaveObject(this) == false )
		{
			AppBackButtonManager.Instance.AddObject(this);
		}
    }

    /// <summary>
    /// Records on MatchManager that play starts from PVP arena, then replaces the PVP subscene with
    /// match info.
    /// </summary>
    private void OnRecv_SC_ArenaTargetInfo(SC_ArenaTargetInfo msg)
    {
        SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_ARENA_TARGET_INFO, this);

        Singleton<MatchManager>.Instance.m_PlayStartContent = eCONTENT.PVP;
        Singleton<MatchManager>.Instance.m_PlayStartChapterType = eCHAPTER.ARENA;

        Singleton<PVPArenaManager>.Instance.SetPVPArenaTargetInfo(msg);

        SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.PVP, false);

        // Set before loading, because MainMatchInfoLoadComplete branches on ChapterType when the
        // subscene callback arrives.
        ChapterType = eCHAPTER.ARENA;
        LoadMainMatchInfo();

        eLeagueStep = eSTEP.MATCHINFO;
    }

    private void OnRecv_SC_GalaxyMatchTarget(SC_GalaxyMatchTarget msg)
    {
        SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_GALAXY_MATCH_TARGET, this);

        Singleton<PVPLeagueManager>.Instance.SetPVPLeagueTargetInfo(msg);

        SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.PVP, false);
        
        ChapterType = eCHAPTER.LEAGUE;
        LoadMainMatchInfo();

        eLeagueStep = eSTEP.MATCHINFO;
    }
#endregion

    protected override void LoadMainMatchInfo(UITweener tween = null)
    {        
        // The tween argument is ignored; the match info subscene is parented to this object's
        // transform.
        SubSceneManager.Instance.LoadSubScene(eSUBSCENE.MATCHINFO, transform, MainMatchInfoLoadComplete);
    }

    protected override void MainMatchInfoLoadComplete(SubScene SubSceneData)
    {
        SubScene_MatchInfo ExtendData = (SubScene_MatchInfo)SubSceneData;

        // An explicit cast throws on a subscene of another type, so this check only skips a null
        // subscene.
        if(ExtendData != null)
        {        
            if(ChapterType == eCHAPTER.LEAGUE)
            {
                // SeasonResetTime is added as seconds to local now; for example, 3600 gives an end
                // time one hour from now.
                System.DateTime SeasonEndTime = System.DateTime.Now.AddSeconds(Singleton<PVPLeagueManager>.Instance.SeasonResetTime);

                ExtendData.SetMainMatchInfo(this, null, ContentType, ChapterType, 0, 0, SeasonEndTime);
            }
            else
                ExtendData.SetMainMatchInfo(this, null, ContentType, ChapterType, 0, 0);
        }
    }

    private void LoadCompletePVPScene(SubScene SubSceneMono)
    {
        // Not null-checked, unlike MainMatchInfoLoadComplete.
        SubScene_PVP ExtendData = (SubScene_PVP)SubSceneMono;

        ExtendData.SetPVPLeagueInfoScene(this);
    }

    // 다른 Class 들과 호환성을 위해 인터페이스만 구현.
    public override void SetGameList(Chapter ChapterData, eCHAPTER eChapterType, bool bNewChapter = false)
    {
        // Only back-button registration happens here; the arguments are unused.
        if(AppBackButtonManager.Instance.IsHaveObject(this) == false)
            AppBackButtonManager.Instance.AddObject(this);
    }

	// 컨텐츠 리스트에서 아이템 클릭 초기화
    public override void ItemClick(MenuMatchListItem ListItem, string _Background = "")
    {      
        Background = _Background;
        ShowBattleMatch(null, Background);
    }

    protected override void ShowBattleMatch(UITweener tween, string _Background)
    {        
        MainBattleTeamFormationViewExt.SetPVPViewSafe(MenuMain.instance.teamformationView, _Background);
        SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.MATCHINFO, true);
		// Looks up the GameListLEAGUE on the "PVP" child and sets it to step 3, TEAMFORMATION.
		MenuMain.instance.gameList.transform.Find(eCONTENT.PVP.ToString()).GetComponent<GameListLEAGUE>().SetLeagueStep(3);
    }
    
    // back 버튼 클릭
	public override void MainBackBtnClick()
	{
		// From team formation, back closes the view and reloads match info.
		if(eLeagueStep == eSTEP.TEAMFORMATION)
		{
			MainBattleTeamFormationViewExt.setCloseSafe(MenuMain.instance.teamformationView);
			LoadMainMatchInfo();
			eLeagueStep = eSTEP.MATCHINFO;
		}
		else if(eLeagueStep == eSTEP.MATCHINFO)
		{
			// From match info, back restores the PVP list and backgrounds and reloads the PVP
			// subscene. If PVPType is neither LEAGUE nor ARENA, the step stays MATCHINFO.
			MenuMain.instance.SetGameList(eCONTENT.PVP);

			MenuMain.instance.SetShowParentBackGround(true);
		    MenuMain.instance.subContentsMenuBg.SetActive(true);
			MenuMain.instance.subContentsMenuBg.GetComponent<SubContentsMenuBackground>().ParentBG.gameObject.SetActive(false);

			SubSceneManager.Instance.LoadSubScene(eSUBSCENE.PVP, MenuMain.instance.gameList.transform.Find(eCONTENT.PVP.ToString()), LoadCompletePVPScene);

			if(Singleton<PVPManager>.Instance.PVPType == ePVPTYPE.LEAGUE)
				eLeagueStep = eSTEP.LEAGUEINFO;
			else if(Singleton<PVPManager>.Instance.PVPType == ePVPTYPE.ARENA)
				eLeagueStep = eSTEP.ARENAINFO;

			SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.MATCHINFO, true);
		}
		else
		{
			// Reached on ARENAINFO or LEAGUEINFO. It closes team formation and reloads the PVP
			// subscene but does not unload match info.
			MainBattleTeamFormationViewExt.setCloseSafe(MenuMain.instance.teamformationView);
			MenuMain.instance.SetGameList(eCONTENT.PVP);

			MenuMain.instance.SetShowParentBackGround(true);
		    MenuMain.instance.subContentsMenuBg.SetActive(true);
			MenuMain.instance.subContentsMenuBg.GetComponent<SubContentsMenuBackground>().ParentBG.gameObject.SetActive(false);

			SubSceneManager.Instance.LoadSubScene(eSUBSCENE.PVP, MenuMain.instance.gameList.transform.Find(eCONTENT.PVP.ToString()), LoadCompletePVPScene);
    
			if(Singleton<PVPManager>.Instance.PVPType == ePVPTYPE.LEAGUE)
				eLeagueStep = eSTEP.LEAGUEINFO;
			else if(Singleton<PVPManager>.Instance.PVPType == ePVPTYPE.ARENA)
				eLeagueStep = eSTEP.ARENAINFO;
		}
	}

	// 리그 쿵콘텐츠 단계
	public void SetLeagueStep(int nStep)
	{
        // There is no range check, so any int becomes an eSTEP value.
        eLeagueStep = (eSTEP)nStep;
	}

	protected override void ExcuteContentNothing()
	{
		AppBackButtonManager.Instance.RemoveObject(this);
	}

	public void AppBackButtonClick()
	{
		// On the info steps, back is handed to GameListLEAGUEInfo on the loaded PVP subscene. On
		// MATCHINFO nothing happens here.
		if(eLeagueStep == eSTEP.ARENAINFO || eLeagueStep == eSTEP.LEAGUEINFO)
		{
			SubScene_PVP Scene = (SubScene_PVP)SubSceneManager.Instance.GetLoadedSubScene(eSUBSCENE.PVP);

			if(Scene != null)
			{
				Scene.GetComponent<GameListLEAGUEInfo>().BackBtnClick();
			}
		}
		else if(eLeagueStep == eSTEP.TEAMFORMATION)
		{
			MainBackBtnClick();
		}

		// Waiting is cleared on every path, including when no step matched.
		AppBackButtonManager.Instance.Waiting = false;
	}
}
