/*
 * Drives the special-content list screen through its steps: a chapter list, the matches of one
 * chapter, and friend lists for battle. CreateItemList picks the step from the shared FriendInfo,
 * ChapterInfo, MatchInfo and LoadedMainMatchInfo state, clears the current items, then fills the
 * list in a callback. Chapters are sorted by type_order and then by descending key, and chapters
 * with no known match are skipped. When a new quest can be played, the grid is shifted up one cell
 * and its first row hidden. MoveGridByMCNewLeague and ShowNewChapterByMCNewLeague later undo this
 * from outside.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class GameListSPECIAL : GameList
{
	/// <summary>
	/// Duration in seconds of the tween in MoveGridByMCNewLeague that slides DragPanel.ParentGrid
	/// back to m_GridOriginPos.
	/// </summary>
	private	const float			c_fGridMoveTime               = 0.25f;				// 파라메타들 움직여주는 속도

	/// <summary>
	/// Hidden in Awake and at the start of CreateItemList; only ListInsertSpecialMatchItem shows
	/// it, so the info block appears only on the match list.
	/// </summary>
	public Transform			m_ParentGroupSpecial;								// 파라메타 들어갈 포지션.
	/// <summary>
	/// Parent of the match items built in ListInsertSpecialMatchItem; ClearGroupGridItems destroys
	/// its children before each rebuild.
	/// </summary>
	public Transform			m_ParentGroupGrid;									// 그리드 넣어줄 곳


	/// <summary>
	/// Read once in Awake from the panel's child named Grid, before any one-cell shift is applied,
	/// so MoveGridByMCNewLeague has an unshifted target.
	/// </summary>
	private	Vector3				m_GridOriginPos;									// 그리드 초기 시작 포지션

	/// <summary>
	/// A type's index in this list is its sort rank; types not listed get rank Count, so they sort
	/// after every listed type.
	/// </summary>
	private static List<eSPECIALCHAPTER> type_order = new List<eSPECIALCHAPTER>	// 스페셜 챕터 정렬 순서
	{
		eSPECIALCHAPTER.QUEST,
		eSPECIALCHAPTER.BOSS,
		eSPECIALCHAPTER.SPECIAL,
		eSPECIALCHAPTER.LIMIT,
		eSPECIALCHAPTER.EXP,
		eSPECIALCHAPTER.RIVAL,
		eSPECIALCHAPTER.DAILY,
	};

	/// <summary>
	/// Caches the panel's starting position and clip range so each chapter rebuild can scroll back
	/// to the top.
	/// </summary>
	void Awake()
	{
		m_transform                  = transform;
		m_PanelOriginPos             = PanelObject.transform.localPosition;
		m_PanelOriginClipRange       = PanelObject.GetComponent<UIPanel>().clipRange;
		m_ParentGroupSpecial.gameObject.SetActive(false);
		m_GridOriginPos              = PanelObject.transform.Find("Grid").localPosition;
	}

	/// <summary> 챕터리스트(아이템리스트)를 설정한다.  </summary>
	public override void SetGameList(Chapter ChapterData, eCHAPTER eChapterType, bool bNewChapter)			// 눌러진 챕터리스트 들어온다.
	{
		base.SetGameList(ChapterData, eChapterType, bNewChapter);
		// Registers this list with the back-button manager; ExcuteContentNothing removes it again.
		AppBackButtonManager.Instance.AddObject(this);
	}

	/// <summary> 컨텐츠 타입을 반환한다. </summary>
	protected override eCONTENT ContentType
	{
		get { return eCONTENT.SPECIAL; }
	}

	/// <summary> 인자로 넣은 챕터 아이디에 해당하는 종료시간을 반환한다.  </summary>
	protected override DateTime? GetEndTime(int chpaterID)
	{
		DateTime matchEndTime;
		// Chapters without an entry in the match manager's end-time table give null instead of a
		// default date.
		if (Singleton<MatchManager>.Instance.dicChapterEndTimes.TryGetValue(chpaterID, out matchEndTime)) return matchEndTime;
		return null;
	}

	/// <summary>
	/// Returns the screen to the chapter list. FriendInfo, MatchInfo and ChapterInfo are cleared
	/// before CreateItemList, so CreateItemList takes its chapter-list branch.
	/// </summary>
	public void OnRefreshChapter()
	{
		if (FriendInfo != null)
		{
			DeleteItemList();
			gameObject.SetActive(true);
			FriendInfo = null;
			MenuMain.instance.teamformationView.setCloseSafe();
		}
		SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.MATCHINFO, true);
		MatchInfo            = null;
		ChapterInfo          = null;
		LoadedMainMatchInfo  = false;
		CreateItemList();
		MenuMain.instance.SetShowParentBackGround(true);
		MenuMain.instance.subContentsMenuBg.SetActive(true);
	}

	// ----------------------------------------------------- //
	// ----------------------------------------------------- //

	/// <summary> ClearItemList 를 한 뒤에 리스트들을 새로 생성해준다. (챕터또는 친구메치리스트를 생성해준다.) </summary>
	public override void CreateItemList()
	{
		// The info group is hidden on every rebuild, and grid children are destroyed, whichever
		// branch runs next.
		m_ParentGroupSpecial.gameObject.SetActive(false);
		ClearGroupGridItems();

		// The checks run in order, so a set FriendInfo wins over any chapter or match state.
		if (FriendInfo != null) // 2) Friend list in Battle
		{
			ShowFriendList(false);
			ShowBattleMatch(null, Background);
		}
		else if (ChapterInfo == null) // 1) Chpater list
		{
			ClearItemList(ListInsertChapterItem);
		}
		else if (MatchInfo == null) // Middle Step)
		{
			// The rebuild is delayed by 0.2 seconds only when the item list is already empty;
			// otherwise it is invoked with zero delay.
			if (m_ItemList.Count == 0) Invoke("InvokeClearAndCreate", 0.2f);
			else Invoke("InvokeClearAndCreate", 0f);
		}
		else if (!LoadedMainMatchInfo) // 3) Main match list
		{
			ClearItemList(LoadMainMatchInfo);
		}
		else // 4) Friend list in Main match
		{
			ClearItemList(tween => { ShowFriendList(true); });
		}
	}

	/// <summary>
	/// Called through Invoke by its string name, so renaming it silently stops the match list from
	/// being built.
	/// </summary>
	private void InvokeClearAndCreate()
	{
		ClearItemList(ListInsertSpecialMatchItem);
		if (DragPanel.verticalScrollBar != null)
			DragPanel.verticalScrollBar.gameObject.SetActive(false);
	}

	/// <summary> 그리드에 쌓여있는 모든 컨트롤러들을 없에준다. </summary>
	private void ClearGroupGridItems()
	{
		// Destroy is deferred to the end of the frame, so removing children while iterating the
		// transform does not disturb the loop.
		foreach (Transform itemObj in m_ParentGroupGrid) Destroy(itemObj.gameObject);
	}

	/// <summary> 챕터아이템을 리스트에 넣어준다. </summary>
	private void ListInsertChapterItem(UITweener tween)
	{
		AppBackButtonManager.Instance.Waiting     = false;
		// The result chooses the branch: false builds the normal chapter list, true builds the
		// new-quest reveal list.
		NewChapter = Singleton<MatchManager>.Instance.IsValidPlayNewQuest();
		if ( NewChapter == false )
		{
			DeleteItemList();

			float ypos				              = PanelObject.GetComponent<UIPanel>().clipRange.w;
			int cnt                               = ((int)ypos / 100) + 1;

			List<Chapter> l                       = SingletonBehaviour<DBManager>.Instance.GetChapterDic(ContentType).Values.ToList<Chapter>();
			// For example, a BOSS chapter (rank 1) comes before a DAILY chapter (rank 6), and two
			// QUEST chapters with keys 30 and 12 come out 30 first.
			l.Sort(DescendingSpecialChapter);

			int nPanel							  = 0;


			foreach (Chapter chapterData in l)
			{
				// TUTORIAL 챕터는 보이지 않도록 한다.
				if (chapterData.chapter_id == TutorialManager.st_nEventChapterId) continue;
				// Chapters matching either last-chapter id from DBManager are left out of the
				// list.
				if (chapterData.chapter_id == SingletonBehaviour<DBManager>.Instance.LastChapterId || chapterData.chapter_id == SingletonBehaviour<DBManager>.Instance.LastHChapterId) continue;


				Boolean bHaveMatch              = false;
				// 챕터의 타입을 알아오기 위한 매치 정보 받아오기. ( 스토리, 익스트림, 레이드 )
				int[] matchKeyArray = chapterData.matchs;
				// Entries for matches without runtime info stay 0, and they are still passed to
				// GetChapterType.
				int[] matchStatusArray = new int[matchKeyArray.Length];
				for (int i = 0; i < matchKeyArray.Length; i++)
				{
					BasicMatch? matchInfo       = Singleton<MatchManager>.Instance.GetMatchInfo(matchKeyArray[i]);
					if (matchInfo != null)
					{
						matchStatusArray[i]		= matchInfo.Value.MatchStatus;
						bHaveMatch				= true;
					}
				}
				eCHAPTER churpTyper = Singleton<MatchManager>.Instance.GetChapterType(matchStatusArray, ContentType);
				// Only chapters with at least one known match are added, and nPanel counts only
				// added rows, so the indices stay contiguous.
				if ( bHaveMatch == true ) 
				{
					GameListSPECIALData itemData    = new GameListSPECIALData(nPanel, DragPanel.ParentGrid, ContentType, churpTyper, chapterData, GetEndTime(chapterData.Key), null);
					DragPanel.AddDataObject(itemData);
					nPanel++;
				}
			}
			// 스크롤바를 최상단으로 올린다.
			PanelObject.transform.localPosition           = m_PanelOriginPos;
			// Restoring the cached position and clip range scrolls the list to its top before
			// Init.
			PanelObject.GetComponent<UIPanel>().clipRange = m_PanelOriginClipRange;

		
			DragPanel.Init();

			// Must follow Init and the AddDataObject calls, because it scans
			// DragPanel.DataObjectList for the last-played chapter.
			SetLastPlayFindIndex();

			// LastPlay중인 스페셜 챕터를 찾아서 위치를 잡아준다.
			if (Singleton<MatchManager>.Instance.SpecialPlayChapterId != 0) { UpdatePanelLastPlayPosition(); DragPanel.UpdateCurrentPosition(); }

	
			//	이벤트 아이템인 경우 스크롤 이동
			SetChapterItemSlideMove();
		}
		else
		{
			Singleton<MatchManager>.Instance.SetShowNewQuest(0);
			DeleteItemList();

			List<Chapter> l                       = SingletonBehaviour<DBManager>.Instance.GetChapterDic(ContentType).Values.ToList<Chapter>();
			l.Sort(DescendingSpecialChapter);

			// Ends up as the key of the first NORMAL-typed chapter in sorted order, or 0 if there
			// is none.
			int nNewLeagueID					  = 0;
			int nPanel							  = 0;

			foreach (Chapter chapterData in l)
			{
				// TUTORIAL 챕터는 보이지 않도록 한다.
				if (chapterData.chapter_id == TutorialManager.st_nEventChapterId) continue;
				if (chapterData.chapter_id == SingletonBehaviour<DBManager>.Instance.LastChapterId || chapterData.chapter_id == SingletonBehaviour<DBManager>.Instance.LastHChapterId) continue;

				Boolean bHaveMatch              = false;

				int[] matchKeyArray = chapterData.matchs;
				int[] matchStatusArray = new int[matchKeyArray.Length];
				for (int i = 0; i < matchKeyArray.Length; i++)
				{
					BasicMatch? matchInfo       = Singleton<MatchManager>.Instance.GetMatchInfo(matchKeyArray[i]);
					if (matchInfo != null)
					{
						matchStatusArray[i]		= matchInfo.Value.MatchStatus;
						bHaveMatch				= true;
					}
				}
				eCHAPTER churpTyper = Singleton<MatchManager>.Instance.GetChapterType(matchStatusArray, ContentType);
				if (bHaveMatch == true)
				{
					GameListSPECIALData itemData    = new GameListSPECIALData(nPanel, DragPanel.ParentGrid, ContentType, churpTyper, chapterData, GetEndTime(chapterData.Key), null);
					DragPanel.AddDataObject(itemData);
					nPanel++;
					
					if (churpTyper == eCHAPTER.NORMAL)
					{
						if( nNewLeagueID == 0 )
							nNewLeagueID	              = chapterData.Key;
					}
				}
			}

			// 스크롤바를 최상단으로 올린다.
			PanelObject.transform.localPosition			  = m_PanelOriginPos;
			PanelObject.GetComponent<UIPanel>().clipRange = m_PanelOriginClipRange;
			float cell_height							  = DragPanel.CellHeight;
			// Raises the grid by one cell, for example 100 units when CellHeight is 100.
			// MoveGridByMCNewLeague tweens it back to m_GridOriginPos.
			DragPanel.ParentGrid.localPosition			  += Vector3.up * cell_height;
			MenuMain.instance.StartQuestOpenEffect( this );

			// Set to true only in this reveal branch; the chapter-list and match-list paths set it
			// back to false.
			AppBackButtonManager.Instance.Waiting         = true;
			// Nothing is saved when no NORMAL chapter was found; otherwise challenge mode picks
			// which save call receives the key.
			if ( nNewLeagueID != 0 && !Singleton<MatchManager>.Instance.IsChallengeMode )
			{
				Singleton<MatchManager>.Instance.SetSaveShowNewLeagueMC(nNewLeagueID);
			}
			else if ( nNewLeagueID != 0 && Singleton<MatchManager>.Instance.IsChallengeMode )
			{
				Singleton<MatchManager>.Instance.SetSaveShowNewLeagueMCChallenge(nNewLeagueID);
			}
			Singleton<MatchManager>.Instance.m_PlayStartContent     = eCONTENT.NOTHING;
			Singleton<MatchManager>.Instance.m_PlayStartChapterType = eCHAPTER.NOTHING;
      
			MenuMain.instance.SetScreenCover(true);
			NewChapter = false;
			DragPanel.Init();
			// Hides the first row after Init has built the rows; ShowNewChapterByMCNewLeague
			// reactivates it.
			DragPanel.mList[0].gameObject.SetActive(false);
		}

		// Both chapter branches show the scrollbar, while InvokeClearAndCreate hides it for the
		// match list.
		if (DragPanel.verticalScrollBar != null)
			DragPanel.verticalScrollBar.gameObject.SetActive(true);
	}
	//  type_order 순서로 정렬하고, 같은 타입은 ID 역순으로 정렬 (목록에 없는 타입은 맨 뒤)
	protected int DescendingSpecialChapter(Chapter a, Chapter b)
	{
		SChapter chapA = a as SChapter;
		SChapter chapB = b as SChapter;

		// For example, BOSS maps to 1, and a type missing from type_order maps to 7, which is
		// type_order.Count.
		int aM = type_order.Contains(chapA.chapter_type) ? type_order.IndexOf(chapA.chapter_type) : type_order.Count;
		int bM = type_order.Contains(chapB.chapter_type) ? type_order.IndexOf(chapB.chapter_type) : type_order.Count;

		// Within one rank, the higher Key sorts first.
		if (aM == bM) return a.Key > b.Key ? -1 : 1;
		return aM < bM ? -1 : 1;

	}
	protected override void SetLastPlayFindIndex()
	{
		// Defaults to 0; if several rows match, the last one wins.
		LastPlayFindIndex = 0;

		for (int i = 0; i < DragPanel.DataObjectList.Count; i++)
		{
			GameListSPECIALData Data = DragPanel.DataObjectList[i] as GameListSPECIALData;
			if (Singleton<MatchManager>.Instance.SpecialPlayChapterId == Data.ChapterData.Key ) LastPlayFindIndex = i;
		}
	}
	protected override void UpdatePanelLastPlayPosition()
	{
		// Uses the cached clip height, so the result does not depend on the panel's current scroll
		// offset.
		float yy                     = m_PanelOriginClipRange.w;
		// Fraction of the scrollable rows. For example, index 5 with 20 rows and 4 visible (clip
		// height 400, cell 100) gives 5/(20-4)=0.3125. If every row fits on screen the divisor is
		// zero or negative and the amount is 0.
		float rows                   = DragPanel.DataObjectList.Count - yy / DragPanel.CellHeight;
		float amount                 = rows > 0f ? Mathf.Max(0f, LastPlayFindIndex / rows) : 0f;
		DragPanel.SetDragAmount(0, amount, false);
		DragPanel.SetDragAmount(0, amount, true);
	}

	/// <summary> 스페셜 매치아이템을 리스트에 넣어준다. </summary>
	private void ListInsertSpecialMatchItem(UITweener tween)
	{
		// The info group and its description are set before the match rows are built.
		m_ParentGroupSpecial.gameObject.SetActive(true);
		ShowSpecialInfo(ChapterInfo);
		AppBackButtonManager.Instance.Waiting = false;
		
		DeleteItemList();

		float ypos                            = PanelObject.GetComponent<UIPanel>().clipRange.w;
		int cnt                               = ((int)ypos / 100) + 1;

		Chapter chapterInfo                   = ChapterInfo as Chapter;
		int[] matchKeys                       = chapterInfo.matchs;
		for (int nIndex = 0; nIndex < matchKeys.Length; nIndex++)
		{
			Match match                       = SingletonBehaviour<DBManager>.Instance.GetGameMatch(matchKeys[nIndex]);
			// Matches missing from DBManager, the tutorial match and matches without runtime info
			// are skipped. nIndex still advances for them, so the indices passed on can have gaps.
			if (match == null) continue;
			// TUTORIAL 매치는 보이지 않도록 한다.
			if (match.match_id == TutorialManager.st_nEventMatchId) continue;
			BasicMatch? matchInfo             = Singleton<MatchManager>.Instance.GetMatchInfo(match.match_id);
			if (matchInfo == null) continue;

			BasicMatch match_info             = (BasicMatch)matchInfo;
			eCHAPTER eChapterType             = Singleton<MatchManager>.Instance.GetChapterType(match_info, ContentType);
			eNORMALMATCH eNormalType          = Singleton<MatchManager>.Instance.GetNorMatchType(match_info);

			GameObject o = CreateMatchItemObject(nIndex, 
											 m_ParentGroupGrid,
											 ContentType,
											 chapterInfo,
											 match,
											 eChapterType,
											 eNormalType,
											 cnt,
											 match_info.MatchStatus
											);



		}
		// Asks the NGUI grid to lay out the newly created children on its next update.
		m_ParentGroupGrid.GetComponent<UIGrid>().repositionNow = true;

	}

	/// <summary>
	/// Hides every child of SpecialMatchInfo, then shows the one named after the chapter type's
	/// enum name, such as the child "BOSS" for a BOSS chapter.
	/// </summary>
	private void ShowSpecialInfo(Chapter ChapterData)
	{
		SChapter chapterinfo = ChapterData as SChapter;
		Transform trans = m_ParentGroupSpecial.Find("SpecialMatchInfo");

		foreach (Transform child in trans)
		{
			child.gameObject.SetActive(false);
		}

		Transform contrans = trans.Find(string.Format("{0}",chapterinfo.chapter_type.ToString()));
		contrans.gameObject.SetActive(true);
		// The description label is filled from the text table through the chapter's
		// chapter_explanation key.
		contrans.Find("LabelDesc").GetComponent<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText(chapterinfo.chapter_explanation);
	}


	//한칸(고정)을 밑으로 밀며 그리고 MC 신규 리그 프로그램 실행(외부 호출함수)
	public void MoveGridByMCNewLeague()
	{
		// Undoes the one-cell upward shift applied in the new-quest branch of
		// ListInsertChapterItem.
		TweenPosition posTween		  = TweenPosition.Begin(DragPanel.ParentGrid.gameObject, c_fGridMoveTime, m_GridOriginPos);
		posTween.onFinished			  = EndGridMove;
	}

	public void ShowNewChapterByMCNewLeague()
	{
		DragPanel.mList[0].gameObject.SetActive(true);
	}

	private void EndGridMove(UITweener tween)
	{
		// Removes the finished TweenPosition component from the grid object.
		Destroy(tween);
	}

	//뒤로가기 처리
	protected override void ExcuteContentNothing()
	{
		// Called when the content is cleared; it removes the back-button registration made in
		// SetGameList.
		AppBackButtonManager.Instance.RemoveObject(this);
	}
	
	public void AppBackButtonClick()
	{
		// Back-button handling goes through the shared MainBackBtnClick path.
		MainBackBtnClick();
	}
}
