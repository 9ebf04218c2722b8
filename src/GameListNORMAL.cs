using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 2015.04.11 2015-04-30 4월 30까지 구버전 유지
/// 2015.04.28
/// GameListNORMAL.cs
/// 일반 리그 컨텐츠 페이지 클래스를 구현한 파일.
/// </summary>
public class GameListNORMAL : GameList
{
	#region ▶Constructor Member Variables
	// 최대 Item 개수
	private const int c_nMaxListItemCount = 3;
	#endregion

	#region ▶Custom Member Variables
	// Match 평상시 주기.
	private const float c_fGridMoveTime = 0.25f;

	public Transform m_ParentGroupMatch;
	#endregion

	#region ▶Save Member Variables
	// 원래 장소
	private Vector3 m_GridOriginPos;
	#endregion

	#region ▶Properties
	/// <summary>
	/// 2014.11.19
	/// ContentType 을 설정한다.
	/// </summary>
	protected override eCONTENT ContentType { get { return eCONTENT.NORMAL; } }
	#endregion

	#region ▶Initial Method.
	private void Awake()
	{
		m_transform			= this.transform;
		m_PanelOriginPos	= PanelObject.transform.localPosition;
		m_PanelOriginClipRange	= PanelObject.GetComponent<UIPanel>().clipRange;

		this.SetStaticTextNormalMatchInfo();

		// Match details stay hidden until a chapter's matches are listed.
		m_ParentGroupMatch.gameObject.SetActive(false);

		// The grid's resting position, which the new league grid tween returns to.
		m_GridOriginPos		= DragPanel.ParentGrid.localPosition;
	}

	/// <summary>
	/// 2014.11.19
	/// 공통된 데이타를 설정한다.
	/// </summary>
	private void SetStaticTextNormalMatchInfo()
	{
		Transform tTransBtn = m_ParentGroupMatch.Find("NormalMatchInfo").Find("Free");

		tTransBtn.Find("LabelDesc").GetComponent<UILabel>().text	= SingletonBehaviour<DBManager>.Instance.GetText("ui_match_ui_free_description"); //"상대에게 Tap Fatigue를 적용하지 않습니다." //2015.09.06 2015-09-15 Version

		Transform tTransBtnNormal = m_ParentGroupMatch.Find("NormalMatchInfo").Find("Normal");
		tTransBtnNormal.Find("BtnRank").Find("LabelRank").GetComponent<UILabel>().text	= SingletonBehaviour<DBManager>.Instance.GetText("ui_match_ui_ranking_view");	//"대전 결과에 따른 보상과 랭킹을 확인할 수 있다."	//2015.09.06 2015-09-15 Version
	}
	#endregion

	#region ▶SetMethod
	/// <summary>
	/// 2014.11.10 2015-3-11
	/// 리스트 갱신 기능을 구현하였음.
	/// 2015-06-23
	/// 매개변수 뒤에 bool.
	/// </summary>
	/// <param name="ChapterData"></param>
	/// <param name="eChapterType"></param>
	public override void SetGameList(Chapter ChapterData, eCHAPTER eChapterType, bool bNewChapter = false)
	{
		ChapterInfo		= ChapterData;
		ChapterType		= eChapterType;
		NewChapter		= bNewChapter;

		DeleteItemList();
		this.SetGameListInfo();
		this.CreateItemList();

		// Registers this screen so the app back button reaches AppBackButtonClick;
		// ExcuteContentNothing removes it again.
		AppBackButtonManager.Instance.AddObject(this);
	}
	#endregion

	#region ▶GetMethod

	#endregion

	#region ▶ActionMethod.
	/// <summary>
	/// 2014.11.19
	/// Chapter 인지 Match 인지에 따라 그리는 방식이 달라지게 처리하였다.
	/// ▶CHAPTER ITEMLIST 를 세팅하는 경우
	///	1. MenuMain 에서 넘어왔다.
	///	2. MatchListItem 에서 BackButton 에 의해 넘어왔다.
	/// 
	/// ▶MATCH ITEMLIST 를 세팅하는 경우
	///	1. ChapterListItem 에서 세팅
	/// 
	/// MenuMain 에서 넘어온 경우.
	/// 1. 모든 메치가 잠금상태인 경우.
	/// 2. 해당 Chapter 를 플레이 하기 전.
	/// 3. 보스 메치 개방 전 상태.
	/// 4. Chapter 가 새롭게 개방된 상태. ▶ 이경우 Chapter 가 열리는 Effect 가 포함되어야 한다.
	/// 
	/// ChapterListItem 에서 세팅한 경우
	/// 1. 위 4번같은 경우는 포함하지 않는다.
	/// </summary>
	public override void CreateItemList()
	{
		m_ParentGroupMatch.gameObject.SetActive(false);

		if(this.FriendInfo != null)
		{
			this.ShowFriendList(false);
			this.ShowBattleMatch(null, this.Background);
		}
		else if(ChapterInfo == null)
		{
			// MenuMain 에서 넘어왔다. 4번 경우에 해당된다.
			this.ClearItemList(this.ListInsertChapterItem, 100f);
		}
		else if(MatchInfo == null)
		{
			// An empty list has no exit tween to wait for, so the rebuild is delayed by 0.2
			// seconds instead.
			if(DragPanel.mList.Count == 0)
			{
				this.Invoke("InvokeClearAndCreate", 0.2f);
			}
			else
			{
				// Invoke를 해야만 이동이 되는곳과 안되는곳이 구분된다?!.
				this.Invoke("InvokeClearAndCreate", 0.0f);
			}
		}
		else
		{
			// Loads the main match info once; after that only the friend list is shown again when
			// the clear tween ends.
			if(LoadedMainMatchInfo == false)
			{
				this.ClearItemList(this.LoadMainMatchInfo , 100f);
			}
			else
			{
				this.ClearItemList(delegate(UITweener Tween){
					this.ShowFriendList(true);
				} , 100f);
			}
		}
	}

	/// <summary>
	/// 2014.11.19
	/// Chapter Item 을 생성 할때
	/// </summary>
	/// <param name="Tween"></param>
	protected override void ListInsertChapterItem(UITweener Tween)
	{
		AppBackButtonManager.Instance.Waiting 	= false;
		// Picks the branch for the whole method. When true, the list is built for the opening
		// effect, and the last played scroll position is not restored.
		NewChapter								= Singleton<MatchManager>.Instance.IsValidPlayMCNewLeague();

		if(NewChapter == false)
		{
			AppBackButtonManager.Instance.Waiting 	= false;
			DeleteItemList();
			float fClipRange 		= PanelObject.GetComponent<UIPanel>().clipRange.w;
			// Number of 100 unit rows that fit the clip height plus one; for example a height of
			// 450 gives 5.
			int nChapterMaxItemCount= (int) (fClipRange / 100f) + 1;
			List<int> lstKeys		= SingletonBehaviour<DBManager>.Instance.GetChapterDic(ContentType).Keys.ToList();
			lstKeys.Sort(DescendingChapter);

			int nIndex = 0;
			foreach(int nKey in lstKeys)
			{
				Chapter tChapter = SingletonBehaviour<DBManager>.Instance.GetGameChapter(nKey, ContentType);
				// The event chapter and the chapters at LastChapterId or LastHChapterId never
				// appear in this list.
				if(tChapter.chapter_id == TutorialManager.st_nEventChapterId)
					continue;
				if(tChapter.chapter_id == SingletonBehaviour<DBManager>.Instance.LastChapterId || tChapter.chapter_id == SingletonBehaviour<DBManager>.Instance.LastHChapterId)
				{
					continue;
				}

				bool bValidSRC_MatchCheck		= false;			// (MATCH_CHECK) BasicData 가 하나라도 있다면 true.
				int[] aryMatchId				= tChapter.matchs;
				int[] aryMatchStatus			= new int[aryMatchId.Length];
				for(int index = 0 ; index < aryMatchId.Length ; index++)
				{
					BasicMatch? tBasicMatchData 	= Singleton<MatchManager>.Instance.GetMatchInfo(aryMatchId[index]);
					if(tBasicMatchData.HasValue)
					{
						aryMatchStatus[index]		= tBasicMatchData.Value.MatchStatus;
						bValidSRC_MatchCheck		= true;
					}
				}

				eCHAPTER tChaperStatus	= Singleton<MatchManager>.Instance.GetChapterType(aryMatchStatus, ContentType);
				// Chapters with no match info at all are left out. nIndex only counts rows that
				// were added, so it stays contiguous from 0.
				if(bValidSRC_MatchCheck)
				{
					GameListNORMALData tGameListNormalData		= new GameListNORMALData(nIndex, 
																				DragPanel.ParentGrid, 
																				ContentType, 
																				tChaperStatus, 
																				tChapter,
																				GetEndTime(nKey));
					DragPanel.AddDataObject(tGameListNormalData);
					nIndex++;
				}
			}

			// 일단 과거 리스트로 돌린다.
			PanelObject.transform.localPosition			= m_PanelOriginPos;
			PanelObject.GetComponent<UIPanel>().clipRange= m_PanelOriginClipRange;

			DragPanel.Init();
			this.SetLastPlayFindIndex();
			// A zero id means no chapter was played, so the list stays at the top.
			if(Singleton<MatchManager>.Instance.NormalPlayChapterId != 0)
			{
				this.UpdatePanelLastPlayPosition();
				DragPanel.UpdateCurrentPosition();
			}
			this.SetChapterItemSlideMove();
		}
		else
		{
			DeleteItemList();
			int nOpenRoundChapterId				= 0;

			List<int> lstKeys					= SingletonBehaviour<DBManager>.Instance.GetChapterDic(ContentType).Keys.ToList();
			lstKeys.Sort(DescendingChapter);

			int nIndex 							= 0;
			foreach(int nKey in lstKeys)
			{
				Chapter tChapter = SingletonBehaviour<DBManager>.Instance.GetGameChapter(nKey, ContentType);
				if(tChapter.chapter_id == TutorialManager.st_nEventChapterId)
					continue;
				if(tChapter.chapter_id == SingletonBehaviour<DBManager>.Instance.LastChapterId || tChapter.chapter_id == SingletonBehaviour<DBManager>.Instance.LastHChapterId)
				{
					continue;
				}

				bool bValidSRC_MatchCheck		= false;			// (MATCH_CHECK) BasicData 가 하나라도 있다면 true.
				int[] aryMatchId				= tChapter.matchs;
				int[] aryMatchStatus			= new int[aryMatchId.Length];
				for(int index = 0 ; index < aryMatchId.Length ; index++)
				{
					BasicMatch? tBasicMatchData 	= Singleton<MatchManager>.Instance.GetMatchInfo(aryMatchId[index]);
					if(tBasicMatchData.HasValue)
					{
						aryMatchStatus[index]		= tBasicMatchData.Value.MatchStatus;
						bValidSRC_MatchCheck		= true;
					}
				}

				eCHAPTER tChaperStatus	= Singleton<MatchManager>.Instance.GetChapterType(aryMatchStatus, ContentType);

				if(bValidSRC_MatchCheck)
				{
					GameListNORMALData tGameListNormalData		= new GameListNORMALData(nIndex,
						DragPanel.ParentGrid, 
						ContentType, 
						tChaperStatus, 
						tChapter);
					DragPanel.AddDataObject(tGameListNormalData);
					nIndex++;
					if(tChaperStatus == eCHAPTER.NORMAL)
					{
						if(nOpenRoundChapterId == 0)
						{
							nOpenRoundChapterId			= tChapter.Key;
						}
					}
				}
			}

			PanelObject.transform.localPosition 		= m_PanelOriginPos;
			PanelObject.GetComponent<UIPanel>().clipRange=m_PanelOriginClipRange;

			// 화면 안에 넣고자 함.
			// 매치가 새롭게 들어오는것 마냥 보이게... 만든다.
			float tNewItemCellHeight					= DragPanel.CellHeight;
			// Lifts the grid by one cell height so the first row sits off screen;
			// MoveGridByMCNewLeague tweens the grid back to its saved origin, which makes it look
			// as if a new row slid in.
			DragPanel.ParentGrid.localPosition			+= Vector3.up * tNewItemCellHeight;

			// Effect 플레이는 MenuMain의 dataholder를 Stack에 쌓지 않는다.
			MenuMain.instance.StartLeagueOpenEffect(this);
			// Keeps the back button from acting while the league opening effect plays; the next
			// list insert sets Waiting back to false.
			AppBackButtonManager.Instance.Waiting		= true;

			if(nOpenRoundChapterId != 0 && (!Singleton<MatchManager>.Instance.IsChallengeMode))
			{
				// Records the first chapter, in descending key order, whose status is NORMAL, so
				// the opening effect is shown once; challenge mode and the regular league keep
				// separate records.
				Singleton<MatchManager>.Instance.SetSaveShowNewLeagueMC(nOpenRoundChapterId);
			}
			else if(nOpenRoundChapterId != 0 &&Singleton<MatchManager>.Instance.IsChallengeMode)
			{
				Singleton<MatchManager>.Instance.SetSaveShowNewLeagueMCChallenge(nOpenRoundChapterId);
			}



			// Clears the last played content and chapter type, so coming back to this screen does
			// not route into a match list again.
			Singleton<MatchManager>.Instance.m_PlayStartContent = eCONTENT.NOTHING;
			Singleton<MatchManager>.Instance.m_PlayStartChapterType = eCHAPTER.NOTHING;

			MenuMain.instance.SetScreenCover(true);


			// Cleared here so a later rebuild takes the plain list path. The new league flag is
			// read from MatchManager again on each chapter insert.
			this.NewChapter											= false;

			DragPanel.Init();


			// 높이를 조작해서 아이템 하나가 추가되는것 마냥 만든다.
			DragPanel.mList[0].gameObject.SetActive(false);
			for(int IndexList = 0 ; IndexList < DragPanel.mList.Count ; IndexList++)
			{
				MenuChapterListItem tItem 							= (MenuChapterListItem) DragPanel.mList[IndexList];
				GameListData tTempDataObject 						= tItem.dataObject as GameListData;
				tItem.StartNoSlideMovePos(tTempDataObject, c_fStartPosX);
			}
		}

		if(this.DragPanel.verticalScrollBar != null)
		{
			this.DragPanel.verticalScrollBar.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// 2014.12.05
	/// Invoke 로 부른 경유지.
	/// </summary>
	private void InvokeClearAndCreate()
	{
		if(ChapterType == eCHAPTER.NORMAL)
		{
			this.ClearItemList(this.ListInsertNormalMatchItem, 100f);
		}
		else
		{
			this.ClearItemList(this.ListInsertFreeMatchItem, 100f);
		}

		if(this.DragPanel.verticalScrollBar != null)
		{
			this.DragPanel.verticalScrollBar.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 2014.11.06
	/// 리스트 내부의 Item 들의 Status 를 갱신하여야하는 상황이 필요해 구현함.
	/// ※ 아이템이 너무 생성되어있으면 새로 만들어둔다.
	/// 2015-06-03
	/// Mission.RewardMessage 가 이 화면으로 넘어온 경우.
	/// 친선전인 경우 승리하면 포인트가 리포레시 되어야 하기 때문에.
	/// </summary>
	/// <param name="tween"></param>
	private void ListInsertNormalMatchItem(UITweener tween)
	{
		AppBackButtonManager.Instance.Waiting 	= false;
		// The ranking popup only shows after a result outside the tutorial, or at the tutorial's
		// direct battle step, and not when this screen was reached with the back button.
		if(TutorialManager.CreateInstance == false || (TutorialManager.CreateInstance && Singleton<MatchManager>.Instance.IsDirectBattlePageTutorialStep()))
		{
			if(MenuMain.instance != null && BackBtnClick == false)
			{
				if(ChapterType == eCHAPTER.NORMAL && Singleton<MatchManager>.Instance.IsChallengeMode == false && Singleton<MatchManager>.Instance.PlayerLeagueResult != 0)
				{
					MenuMain.instance.ShowMatchRankingPopup(ChapterInfo);
				}
				else if(ChapterType == eCHAPTER.NORMAL && Singleton<MatchManager>.Instance.IsChallengeMode && Singleton<MatchManager>.Instance.PlayerHLeagueResult != 0)
				{
					MenuMain.instance.ShowMatchRankingPopup(ChapterInfo);
				}
			}
		}

		DeleteItemList();

		m_ParentGroupMatch.gameObject.SetActive(true);
		m_ParentGroupMatch.Find("NormalMatchInfo").Find("Free").gameObject.SetActive(false);
		m_ParentGroupMatch.Find("NormalMatchInfo").Find("Normal").gameObject.SetActive(true);
		
		Transform tTransNormalInfo		= m_ParentGroupMatch.Find("NormalMatchInfo").Find("Normal");
		tTransNormalInfo.Find("LabelDesc").GetComponent<UILabel>().text = this.GetLeagueWinRewardString(ChapterInfo.chapter_reword, ChapterInfo.chapter_rewordrate);

		this.CreateNormalMatchItemList();

		#region ▶ WinRewardType (Type1부터 Type2까지 작업)
		Transform tTransWinRewardType	= tTransNormalInfo.Find("WinReward").Find("Type");
		// The reward enum's integer value picks the child named Type{n}, so the prefab needs a
		// child for every reward type a chapter can hold.
		int nWinBonusType				= (int) ChapterInfo.chapter_reword;
		foreach(Transform tTransWinBonus in tTransWinRewardType)
		{
			tTransWinBonus.gameObject.SetActive(false);
		}

		// 카드 리스트 그리기.
		tTransWinRewardType.Find(string.Format("Type{0}", nWinBonusType)).gameObject.SetActive(true);
		if(ChapterInfo.chapter_reword == eMissionRewardType.CARD)
		{
			UISprite tSprCard			= tTransWinRewardType.Find(string.Format("Type{0}", nWinBonusType)).Find("Card").GetComponent<UISprite>();
			// For card rewards, chapter_rewordrate holds the character id, not an amount.
			Character tCharacter		= SingletonBehaviour<DBManager>.Instance.GetCharacter(ChapterInfo.chapter_rewordrate);
			Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(tSprCard, tCharacter);
		}
		#endregion

		BackBtnClick = false;
	}

	/// <summary>
	/// 2014.12.05
	/// 기존 Tween 이 필요한경우 사용함.
	/// ※ 아이템이 너무 생성되어있으면 새로 만들어둔다.
	/// </summary>
	/// <param name="tween"></param>
	private void ListInsertFreeMatchItem(UITweener tween)
	{
		AppBackButtonManager.Instance.Waiting 	= false;
		DeleteItemList();
		
		m_ParentGroupMatch.gameObject.SetActive(true);
		m_ParentGroupMatch.Find("NormalMatchInfo").Find("Free").gameObject.SetActive(true);
		m_ParentGroupMatch.Find("NormalMatchInfo").Find("Normal").gameObject.SetActive(false);

		this.CreateNormalMatchItemList();
	}

	/// <summary>
	/// 2014.10.20
	/// NormalPlayChapterId 가 선언되어있고
	/// SetGameList 호출전 Clear 가 된 상황에서
	/// 해당 Index를 찾는 로직.
	/// </summary>
	protected override void SetLastPlayFindIndex()
	{
		LastPlayFindIndex = 0;
		for(int i=0; i<DragPanel.DataObjectList.Count; i++)
		{
			// When several entries match, the last one wins; with no match the index stays 0.
			GameListNORMALData tGameListNormalData = DragPanel.DataObjectList[i] as GameListNORMALData;
			if(Singleton<MatchManager>.Instance.NormalPlayChapterId == tGameListNormalData.ChapterData.Key)
			{
				LastPlayFindIndex = i;
			}
		}
	}

	/// <summary>
	/// 2014.10.20 2015-04-30 4월 30일까지 사용
	/// 항상 offsetTop 이 0 인상태 / 기준으로 최대 5이미지가 찍히는 rect 에서
	/// 중간이라도 실행 후 바로 보여진다.
	/// </summary>
	protected override void UpdatePanelLastPlayPosition()
	{
		float fClipRange 		= m_PanelOriginClipRange.w;
		// Maps the last played row to a drag amount between 0 and 1. For example, 10 rows, a clip
		// of 500 and cells of 100 give 10 - 5 = 5, so row 3 scrolls to 0.6. The first call moves
		// without spring and the second settles with it.
		float y = Mathf.Max(0f, LastPlayFindIndex / (DragPanel.DataObjectList.Count - fClipRange / DragPanel.CellHeight));

		DragPanel.SetDragAmount(0f , y , false);
		DragPanel.SetDragAmount(0f , y , true);
	}

	/// <summary>
	/// 2014.11.10
	/// ※ Index를 할당하면서 가는 대전 기능은 구현할때 작업한다.
	/// </summary>
	private void CreateNormalMatchItemList()
	{
		Transform tTransMatchItemList	= m_ParentGroupMatch.Find("ListPanel").Find("Grid");

		GameObject _tMatchListItem		= null;

		Chapter tTempChapter = ChapterInfo;

		// Shows the first three matches of the chapter, so a chapter's matchs array must hold at
		// least three entries. Rows that are skipped keep whatever they showed before.
		for(int i=0; i<c_nMaxListItemCount; i++)
		{
			Match tMatch				= SingletonBehaviour<DBManager>.Instance.GetGameMatch(tTempChapter.matchs[i]);
			if(tMatch == null)
				continue;
			if(tMatch.match_id == TutorialManager.st_nEventMatchId)
				continue; 

			BasicMatch? tBasicMatch		= Singleton<MatchManager>.Instance.GetMatchInfo(tMatch.match_id);
			// A match the player has no info for is shown disabled, with a status of 3.
			if(tBasicMatch == null)
			{
				_tMatchListItem 		= tTransMatchItemList.Find(string.Format("MatchListItem{0}", i)).gameObject;
				// BostScene 도 같은방식으로 통화한다.
				_tMatchListItem.GetComponent<MenuMatchListItem>().InitMatchListItem(ContentType, tTempChapter, tMatch,
					eCHAPTER.NORMAL, eNORMALMATCH.DISABLE, 3);
			}
			else
			{
				BasicMatch tBasicMatchData	= tBasicMatch.Value;
				eCHAPTER tStatus			= Singleton<MatchManager>.Instance.GetChapterType(tBasicMatchData, ContentType);
				eNORMALMATCH tMatchStatus	= Singleton<MatchManager>.Instance.GetNorMatchType(tBasicMatchData);
				_tMatchListItem 			= tTransMatchItemList.Find(string.Format("MatchListItem{0}", i)).gameObject;
				_tMatchListItem.GetComponent<MenuMatchListItem>().InitMatchListItem(ContentType, tTempChapter, tMatch, tStatus, tMatchStatus, tBasicMatchData.MatchStatus);
			}
		}
	}

	/// <summary>
	/// 2014.12.05
	/// NormalChapter 에서 Rank Button을 누를 시.
	/// </summary>
	private void RankBtnClick()
	{
		if(MenuMain.instance != null)
		{
			MenuMain.instance.ShowMatchRankingPopup(ChapterInfo);
		}
	}

	/// <summary>
	/// 2014.12.30
	/// Chapter List 초기화가 마무리 된경우 
	/// 새로운 MC 리그를 비춰주기 위해 화면 조정 작업.
	/// </summary>
	public void MoveGridByMCNewLeague()
	{
		// 아이템 위치를 정하는 주체는 Grid 니까 Grid를 등록하고.
		TweenPosition tTweenPos = TweenPosition.Begin(DragPanel.ParentGrid.gameObject, c_fGridMoveTime, m_GridOriginPos);
		tTweenPos.onFinished = EndGridMove;
	}

	/// <summary>
	/// 2015-06-23
	/// 종료 이벤트.
	/// Destory.
	/// </summary>
	/// <param name="tween"></param>
	private void EndGridMove(UITweener tween)
	{
		// Removes the tween component after the grid move, so a later TweenPosition.Begin starts
		// from a new tween.
		Destroy(tween);
	}

	/// <summary>
	/// 2014.12.30
	/// MoveGrid  -> ShowNewChapterByMCNewLeague  -> AddToNewChapterList(이경우 Chapter를 완전히 초기화하지 않고 리스트에 넣는다.) 순서로 작업.
	/// </summary>
	public void ShowNewChapterByMCNewLeague()
	{
		DragPanel.mList[0].gameObject.SetActive(true);
	}
	#endregion

	#region ▶System Method
	/// <summary>
	/// 2015_06_17
	/// 보상 타입에 따른 스트링이 출력된다.
	/// </summary>
	/// <param name="rewardType"> eMissionRewardType (CARD, CRY, EXP, FP, GOLD, BP)</param>
	/// <param name="rewardRate"> 보상 수량 or CARD의 Cid</param>
	/// <returns></returns>
	private string GetLeagueWinRewardString(eMissionRewardType rewardType, int rewardRate)
	{
		switch(rewardType)
		{
		case eMissionRewardType.CARD:
			{
				Character tCharacter  = SingletonBehaviour<DBManager>.Instance.GetCharacter(rewardRate);
				string tChName		  = SingletonBehaviour<DBManager>.Instance.GetText(tCharacter.Ch_Name_ID_Symbol);
				return string.Format(SingletonBehaviour<DBManager>.Instance.GetText("league_reward_card"), tChName);
			}
		case eMissionRewardType.CRY: 
			return string.Format(SingletonBehaviour<DBManager>.Instance.GetText("league_reward_stone"), rewardRate);

		case eMissionRewardType.EXP: 
			return SingletonBehaviour<DBManager>.Instance.GetText(string.Empty);

		case eMissionRewardType.FP:  
			return SingletonBehaviour<DBManager>.Instance.GetText(string.Empty);

		case eMissionRewardType.GOLD:
			return string.Format(SingletonBehaviour<DBManager>.Instance.GetText("league_reward_gold"), rewardRate);

		case eMissionRewardType.BP:  
			return SingletonBehaviour<DBManager>.Instance.GetText(string.Empty);
		}

		// Reward types not listed in the switch give a null label text.
		return null;
	}

	/// <summary>
	/// 2014.11.19
	/// Mission 의 경우에는 Slot Item 개수가 7개여서 다르게 작업해야한다.
	/// </summary>
	/// <param name="DelegateEndMove"></param>
	protected override void ClearItemList(UITweener.OnFinished DelegateEndMove, float DelelteItemSizeY)
	{
		// 2015.08.13 DragPanel Null시 예외처리 // 레이드 컨텐츠에서 SetGameList후 DragPanel == null이됨
		if(DragPanel == null)
			return;
		
		Bounds tBounds				= PanelObject.GetComponent<UIDraggablePanel>().bounds;
		// The clip offset against the bounds gives how far the list is scrolled, which sets the
		// first visible row.
		float PanelRatio 			= Mathf.Abs(PanelObject.GetComponent<UIPanel>().clipRange.y) / Mathf.Abs(tBounds.min.y + tBounds.max.y);
		float fClipRange 			= PanelObject.GetComponent<UIPanel>().clipRange.w;
		int nChapterMaxItemCount	= (int) (fClipRange / DelelteItemSizeY) + 1;
		int nStartIndex 			= UIUtil.GetDragPanelIndex(tBounds, PanelRatio, DelelteItemSizeY);
		nStartIndex					= System.Math.Max(0, nStartIndex);
		int nEndIndex				= Mathf.Min(DragPanel.mList.Count, (nStartIndex + nChapterMaxItemCount));


		for(int i=0; i<DragPanel.mList.Count; i++)
		{
			GameObject tDataHolder 		= DragPanel.mList[i].gameObject;

			TweenPosition tTweenPos		= tDataHolder.GetComponent<TweenPosition>();
			GameListNORMALData tData	= DragPanel.mList[i].dataObject as GameListNORMALData;
			// Rows above the view leave at once, rows below the view leave after the grid move
			// time, and visible rows leave in turn, each c_fMoveDelay after the one before.
			if(tData.nIndex <= nStartIndex)
			{
				tTweenPos.delay			= 0f;
			}
			else if(tData.nIndex > nEndIndex)
			{
				tTweenPos.delay			= c_fGridMoveTime; // BrandNew 이펙와 통일한다.
			}
			else
			{
				tTweenPos.delay			= (tData.nIndex - nStartIndex) * c_fMoveDelay;
			}
			tTweenPos.Play(false);
			tTweenPos.Reset();

			// Only the last row's tween calls the callback, so the callback runs once after the
			// whole list has left.
			if(i == (DragPanel.mList.Count - 1))
			{
				tTweenPos.onFinished	= DelegateEndMove;
			}
		}

		// With no rows there is no tween to wait for, so the callback is called at once with a
		// null tween.
		if(DragPanel.mList.Count == 0)
		{
			if(DelegateEndMove != null)	DelegateEndMove(null);
		}

	}
	#endregion

	#region ▶Call EventListner Methods
	protected override void ExcuteContentNothing()
	{
		AppBackButtonManager.Instance.RemoveObject(this);
	}
	#endregion

	#region ▶Interface Methods

	#endregion

	public void AppBackButtonClick()
	{
		MainBackBtnClick();
	}
}
