/*
 * A drill-down menu list in Unity that goes from chapters to a chapter's matches, then a
 * match-info sub-scene, then a friend list, and finally the battle team formation view. Where the
 * user is in that chain is held in the fields ChapterInfo, MatchInfo, LoadedMainMatchInfo and
 * FriendInfo. Clicks and the back button change those fields and then call CreateItemList, which
 * picks the next screen from the fields that are set. Most transitions first slide the current
 * rows out with ClearItemList and run the next builder as the last row's tween-finished callback.
 * GameListALLSTAR reuses this machinery for a room list, a room-join panel and a server round-trip
 * that enters an existing room.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

public class GameList : MonoBehaviour
{
	/// <summary>
	/// Horizontal offset that rows slide in from: a row tweens from x = 660 to x = 0 at its own
	/// height.
	/// </summary>
	public const float c_fStartPosX = 660f;
	/// <summary>
	/// Row pitch used both to lay rows out vertically and to estimate how many rows fit in the clip
	/// rect.
	/// </summary>
	public const float c_fGameItemSizeY = 100f;
	public const float c_fFriendItemSizeY = 110f;

	public const float c_fMoveDefaultDelay = 0.1f;
	/// <summary>
	/// Per-row stagger between consecutive row tweens, in seconds.
	/// </summary>
	public const float c_fMoveDelay = 0.05f;

	/// <summary>
	/// Parent transform for the match-info sub-scene; GameListALLSTAR assigns it in Awake.
	/// </summary>
	protected Transform m_transform = null;
	public GameObject PanelObject = null;
	public GameObject GameListInfoObject = null;
	public EndlessScrollerManager ScrollManager = null;
	public UIDraggablePanel2 DragPanel = null;
	protected Chapter ChapterInfo = null;
	protected Match MatchInfo = null;
	/// <summary>
	/// While false, CreateItemList loads the match-info sub-scene for the chosen match; once true
	/// it shows the friend list instead.
	/// </summary>
	public bool LoadedMainMatchInfo = false;
	protected FriendInfo FriendInfo = null;
	/// <summary>
	/// Rows currently on screen, in display order; ClearItemList's stagger and
	/// SetLastPlayFindIndex's index both depend on this order.
	/// </summary>
	protected List<GameObject> m_ItemList = new List<GameObject>();
	protected eCHAPTER ChapterType = eCHAPTER.NORMAL;
	protected eNORMALMATCH MatchType = eNORMALMATCH.NOTHING;
	protected bool NewChapter = false;

	public bool BackBtnClick = false;

	protected MenuMatchListItem MatchListItem = null;
	protected string Background;

	/// <summary>
	/// Position in m_ItemList of the last-played chapter row, 0 when none matches.
	/// </summary>
	protected int LastPlayFindIndex = 0;

	/// <summary>
	/// Panel position and clip rect captured in Awake; each list builder restores them so a new
	/// list starts unscrolled.
	/// </summary>
	protected Vector3 m_PanelOriginPos = Vector3.zero;
	protected Vector4 m_PanelOriginClipRange = new Vector4(0f, 0f, 0f, 0f);

	/// <summary>
	/// Selects which DB chapter dictionary and match classification the list uses; subclasses
	/// override it.
	/// </summary>
	protected virtual eCONTENT ContentType
	{
		get
		{
			return eCONTENT.NORMAL;
		}
	}

	/// <summary>
	/// Unity defers Destroy to the end of the frame, so the row objects outlive the Clear briefly;
	/// builders rely on the list being empty right away.
	/// </summary>
	public virtual void DeleteItemList()
	{
		for(int i = 0; i < m_ItemList.Count; ++i)
		{
			Destroy(m_ItemList[i].gameObject);
		}

		m_ItemList.Clear();
		if(DragPanel != null)
		{
			DragPanel.OnDestroy();
		}
	}

	/// <summary>
	/// Resets navigation to the top level without touching rows, so the next CreateItemList shows
	/// chapters.
	/// </summary>
	public virtual void InitGameList()
	{
		ChapterInfo = null;
		MatchInfo = null;
		FriendInfo = null;
		LoadedMainMatchInfo = false;
	}

	/// <summary>
	/// State is stored before SetGameListInfo and CreateItemList read it. Deleting the rows first
	/// leaves ClearItemList with zero rows, so it invokes the builder at once instead of waiting
	/// for a slide-out.
	/// </summary>
	public virtual void SetGameList(Chapter ChapterData, eCHAPTER eChapterType, bool bNewChapter = false)
	{
		ChapterInfo = ChapterData;
		ChapterType = eChapterType;
		NewChapter = bNewChapter;
		DeleteItemList();
		SetGameListInfo();
		CreateItemList();
	}

	/// <summary>
	/// Checks run deepest-first, and FriendInfo wins over everything. Example: ChapterInfo set and
	/// MatchInfo null slides the rows out and then builds that chapter's match rows. The friend
	/// branch skips the slide-out, deleting rows directly before opening the team view.
	/// </summary>
	public virtual void CreateItemList()
	{
		if(FriendInfo != null)
		{
			ShowFriendList(false);
			ShowBattleMatch(null, Background);
		}
		else if(ChapterInfo == null)
		{
			ClearItemList(ListInsertChapterItem, c_fGameItemSizeY);
		}
		else if(MatchInfo == null)
		{
			ClearItemList(ListInsertMatchItem, c_fGameItemSizeY);
		}
		else if(LoadedMainMatchInfo == false)
		{
			ClearItemList(LoadMainMatchInfo, c_fGameItemSizeY);
		}
		else
		{
			// Adapts ShowFriendList to the tween-finished signature; it runs after the last row
			// has slid out.
			ClearItemList((tween) => {
					ShowFriendList(true);
				}, c_fGameItemSizeY);
		}
	}

	/// <summary>
	/// The clicked row is kept for the match-info sub-scene. With LoadedMainMatchInfo still false,
	/// CreateItemList then loads that sub-scene.
	/// </summary>
	public virtual void ItemClick(MenuMatchListItem ListItem, string _Background = "")
	{
		ChapterInfo = ListItem.m_ChapterInfo;
		MatchInfo = ListItem.m_MatchInfo;
		MatchListItem = ListItem;
		Background = _Background;
		CreateItemList();
	}

	/// <summary>
	/// MatchInfo is cleared so the next step lists this chapter's matches, and the chapter type is
	/// recomputed for this content.
	/// </summary>
	public virtual void ItemClick(MenuChapterListItem ListItem, string _Background = "")
	{
		ChapterInfo = ListItem.m_ChapterInfo;
		MatchInfo = null;
		ChapterType = Singleton<MatchManager>.Instance.GetChapterType(ChapterInfo, ContentType);
		Background = _Background;
		CreateItemList();
	}

	/// <summary>
	/// CreateItemList opens the team formation view first. The tutorial is advanced only
	/// afterwards, and the else-if chain allows at most one step per click.
	/// </summary>
	public virtual void FriendClick(MenuFriendListItem FriendItem)
	{
		FriendInfo = FriendItem.FriendInfo;
		CreateItemList();

		if(TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH7))
		{
			SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
		}
		else if(TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH_3_6))
		{
			SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
		}
		else if(TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH_4_3))
		{
			SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
		}
	}

	/// <summary>
	/// No deadline in the base list; chapter rows and the match-info sub-scene receive null.
	/// </summary>
	protected virtual DateTime? GetEndTime(int chpaterID)
	{
		return null;
	}

	/// <summary>
	/// Reset after Play rewinds the header tween, so it replays its slide-in from the start even if
	/// it was already shown.
	/// </summary>
	protected virtual void SetGameListInfo()
	{
		GameListInfoObject.GetComponent<GameListInfo>().SetGameListInfo(ContentType);
		TweenPosition tweenPosition = GameListInfoObject.GetComponent<TweenPosition>();
		tweenPosition.Play(true);
		tweenPosition.Reset();
	}

	/// <summary>
	/// Unwinds one level per press, deepest first: team view, friend list, match info, match list,
	/// chapter list, then leaving the content.
	/// </summary>
	public virtual void MainBackBtnClick()
	{
		BackBtnClick = true;
		if(FriendInfo != null)
		{
			DeleteItemList();
			// ShowBattleMatch deactivated this object, so it must be active again before rows are
			// rebuilt.
			gameObject.SetActive(true);
			FriendInfo = null;
			MainBattleTeamFormationViewExt.setCloseSafe(MenuMain.instance.teamformationView);
			// LoadedMainMatchInfo is still true here, so CreateItemList returns to the friend
			// list.
			CreateItemList();

			MenuMain.instance.SetShowParentBackGround(true);
			MenuMain.instance.subContentsMenuBg.SetActive(true);
		}
		else if(LoadedMainMatchInfo == true)
		{
			DeleteItemList();
			// Hides the friend list and brings back this list and its header. Clearing the flag
			// makes CreateItemList reload the match-info sub-scene.
			ShowFriendList(false);
			LoadedMainMatchInfo = false;
			CreateItemList();
		}
		else if(MatchInfo != null)
		{
			DeleteItemList();
			SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.MATCHINFO, true);
			MatchInfo = null;
			// With ChapterInfo still set, this rebuilds the chapter's match rows.
			CreateItemList();
		}
		else if(ChapterInfo != null)
		{
			ChapterInfo = null;
			// Rows are not deleted here, so the match rows slide out before the chapter list is
			// built.
			CreateItemList();
		}
		else
		{
			// No callback is passed: leaving the content builds nothing afterwards.
			ClearItemList(null, c_fGameItemSizeY);

			TweenPosition GameListInfoTweenPosition = GameListInfoObject.GetComponent<TweenPosition>();
			GameListInfoTweenPosition.Play(false);
			DeleteItemList();
			gameObject.SetActive(false);

			MenuMain.instance.eGameContent = eCONTENT.NOTHING;

			MenuMain.instance.subContentsMenuBg.GetComponent<SubContentsMenuBackground>().setClose();
			MenuMain.instance.eventBanner.GetComponent<EventBanner>().setClose();
			MenuMain.instance.gameContents.GetComponent<MenuContents>().init();
			MenuMain.instance.background.GetComponent<MainBackground>().isLock = false;
			MenuMain.instance.leftMenus.GetComponent<MainMenus>().setUp();

			// Subclass hook for leaving the content; it runs before this list is removed from the
			// back-button stack.
			ExcuteContentNothing();

			AppBackButtonManager.Instance.RemoveObject(this);
		}
	}

	/// <summary>
	/// Runs as the slide-out callback, or at once when no rows exist.
	/// </summary>
	protected virtual void ListInsertChapterItem(UITweener Tween)
	{
		AppBackButtonManager.Instance.Waiting = false;

		DeleteItemList();

		float fClippingRectSizeY = PanelObject.GetComponent<UIPanel>().clipRange.w;
		// Rows that fit in the clip rect plus one. Example: clip height 550 gives 550 / 100 = 5,
		// plus 1 = 6, so rows 0–5 get delays 0 to 0.25 and the rest get 0.3.
		int nMaxItemCountClippingRect = (int)(fClippingRectSizeY / c_fGameItemSizeY) + 1;

		List<int> lstChapterID = SingletonBehaviour<DBManager>.Instance.GetChapterDic(ContentType).Keys.ToList();
		// Highest chapter id first.
		lstChapterID.Sort(DescendingChapter);

		int nItemCount = 0;

		foreach(int nChapterID in lstChapterID)
		{
			Chapter createChapter = SingletonBehaviour<DBManager>.Instance.GetGameChapter(nChapterID, ContentType);
			// The tutorial event chapter and the two last-chapter ids never get a row.
			if(createChapter.chapter_id == TutorialManager.st_nEventChapterId)
			{
				continue;
			}

			if(createChapter.chapter_id == SingletonBehaviour<DBManager>.Instance.LastChapterId
				|| createChapter.chapter_id == SingletonBehaviour<DBManager>.Instance.LastHChapterId)
			{
				continue;
			}

			// A chapter is shown only if MatchManager has info for at least one of its matches.
			// Matches without info keep status 0 in the array.
			bool bIsThisMatch = false;

			int[] nArrMatchID = createChapter.matchs;
			int[] nArrMatchStatus = new int[nArrMatchID.Length];

			for(int i = 0; i < nArrMatchID.Length; ++i)
			{
				BasicMatch? matchInfo = Singleton<MatchManager>.Instance.GetMatchInfo(nArrMatchID[i]);

				if(matchInfo != null)
				{
					BasicMatch match = (BasicMatch)matchInfo;
					nArrMatchStatus[i] = match.MatchStatus;

					bIsThisMatch = true;
				}
			}

			eCHAPTER eType = Singleton<MatchManager>.Instance.GetChapterType(nArrMatchStatus, ContentType);

			if(bIsThisMatch)
			{
				GameObject pObj = null;
				// The position comes from nItemCount, so skipped chapters leave no gap.
				pObj = CreateChapterItemObject(nItemCount, PanelObject.transform.Find("Grid"), ContentType, eType, createChapter, nMaxItemCountClippingRect, GetEndTime(nChapterID));
				m_ItemList.Add(pObj);
				++nItemCount;
			}
		}

		PanelObject.transform.localPosition = m_PanelOriginPos;
		PanelObject.GetComponent<UIPanel>().clipRange = m_PanelOriginClipRange;

		SetLastPlayFindIndex();

		// Scrolls to the last-played chapter only when MatchManager reports a non-zero play
		// chapter.
		if(Singleton<MatchManager>.Instance.NormalPlayChapterId != 0)
		{
			UpdatePanelLastPlayPosition();
		}
	}

	/// <summary>
	/// Moves every visible chapter row to a window that starts at the last-played index, pulled
	/// back so the window ends at the last data object. Example: 20 objects, 6 visible, index 17
	/// gives 17 + 6 &gt;= 20, so the window starts at 14. Every entry of DragPanel.mList must be a
	/// MenuChapterListItem.
	/// </summary>
	protected void SetChapterItemSlideMove()
	{
		float fClippingRectSizeY = PanelObject.GetComponent<UIPanel>().clipRange.w;
		int nMaxItemCountClippingRect = (int)(fClippingRectSizeY / c_fGameItemSizeY) + 1;
		int nStartIdx = LastPlayFindIndex + nMaxItemCountClippingRect >= DragPanel.DataObjectList.Count ? DragPanel.DataObjectList.Count - nMaxItemCountClippingRect: LastPlayFindIndex;
		for(int i = 0; i < DragPanel.mList.Count; ++i)
		{
			MenuChapterListItem pChapterListItem = (MenuChapterListItem)DragPanel.mList[i];
			pChapterListItem.SetSlideMovePos(nStartIdx);
		}
	}

	/// <summary>
	/// Linear scan in which the last matching row wins; the index stays 0 when no row matches.
	/// Every row must carry a MenuChapterListItem, so this only fits the chapter list.
	/// </summary>
	protected virtual void SetLastPlayFindIndex()
	{
		// FindIndex
		{
			LastPlayFindIndex = 0;

			int nNextPlayChapterId = Singleton<MatchManager>.Instance.GetLoadLastNormalPlayChapterId();

			for(int i = 0; i < m_ItemList.Count; ++i)
			{
				MenuChapterListItem pChapterListItem = m_ItemList[i].GetComponent<MenuChapterListItem>();
				if(pChapterListItem.m_ChapterInfo.chapter_id == nNextPlayChapterId)
				{
					LastPlayFindIndex = i;
				}
			}
		}
	}


	/// <summary>
	/// Slides every row out in reverse, staggered from the first visible row, and hands
	/// DelegateEndMove to the last row's tween. When there are no rows, the callback runs
	/// immediately with a null tween.
	/// </summary>
	protected virtual void ClearItemList(UITweener.OnFinished DelegateEndMove, float DelelteItemSizeY = c_fGameItemSizeY)
	{
		Bounds DragPanelBounds = PanelObject.GetComponent<UIDraggablePanel>().bounds;
		// Ratio of the clip rect's y to the bounds' vertical centre, passed to
		// UIUtil.GetDragPanelIndex to find the top visible row.
		float fDragPanelScale = Mathf.Abs(PanelObject.GetComponent<UIPanel>().clipRange.y) / Mathf.Abs(DragPanelBounds.min.y + DragPanelBounds.max.y);
		float fClippingRectSizeY = PanelObject.GetComponent<UIPanel>().clipRange.w;
		int nMaxItemCountClippingRect = (int)(fClippingRectSizeY / DelelteItemSizeY) + 1;
		int nIndex = UIUtil.GetDragPanelIndex(DragPanelBounds, fDragPanelScale, DelelteItemSizeY);
		nIndex = Math.Max(0, nIndex);
		// Last index that gets a growing delay; later rows share the maximum.
		int DelayIndex = Mathf.Min(m_ItemList.Count, nIndex + nMaxItemCountClippingRect);

		for(int i = 0; i < m_ItemList.Count; ++i)
		{
			GameObject ListItemObject = m_ItemList[i];

			TweenPosition ItemTweenPosition = ListItemObject.GetComponent<TweenPosition>();

			// Example with top row 3, 6 visible rows and 20 rows (DelayIndex 9): rows 0–3 get
			// delay 0, row 5 gets 0.1, row 9 and beyond get 0.3. Delays never decrease down the
			// list, so the last row starts last.
			if(i <= nIndex)
			{
				ItemTweenPosition.delay = 0.0f;
			}
			else if(i > DelayIndex)
			{
				ItemTweenPosition.delay = nMaxItemCountClippingRect * c_fMoveDelay;
			}
			else
			{
				ItemTweenPosition.delay = ((i - nIndex) * c_fMoveDelay);
			}
			ItemTweenPosition.Play(false);
			ItemTweenPosition.Reset();

			if(i == m_ItemList.Count - 1)
			{
				// Assigning null here also replaces any callback left on that row's tween.
				ItemTweenPosition.onFinished = DelegateEndMove;
			}
		}
		if(m_ItemList.Count == 0)
		{
			if(DelegateEndMove != null)
			{
				DelegateEndMove(null);
			}
		}
	}

	/// <summary>
	/// Requires ChapterInfo, which CreateItemList guarantees by checking it first. A match is
	/// skipped when it is missing from the DB, is the tutorial event match, or has no server info.
	/// </summary>
	protected void ListInsertMatchItem(UITweener Tween)
	{
		AppBackButtonManager.Instance.Waiting = false;
		DeleteItemList();

		float fClippingRectSizeY = PanelObject.GetComponent<UIPanel>().clipRange.w;
		int nMaxItemCountClippingRect = (int)(fClippingRectSizeY / c_fGameItemSizeY) + 1;

		Chapter ItemChapterInfo = ChapterInfo;
		int[] match_ids = ItemChapterInfo.matchs;
		for(int i = 0; i < match_ids.Length; ++i)
		{
			Match ItemMatchInfo = SingletonBehaviour<DBManager>.Instance.GetGameMatch(match_ids[i]);
			if(ItemMatchInfo == null)
			{
				continue;
			}

			if(ItemMatchInfo.match_id == TutorialManager.st_nEventMatchId)
			{
				continue;
			}

			BasicMatch? matchInfo = Singleton<MatchManager>.Instance.GetMatchInfo(ItemMatchInfo.match_id);

			if(matchInfo == null)
			{
				continue;
			}

			BasicMatch match = (BasicMatch)matchInfo;

			eCHAPTER eType = Singleton<MatchManager>.Instance.GetChapterType(match, ContentType);
			eNORMALMATCH eMatchType = Singleton<MatchManager>.Instance.GetNorMatchType(match);
			// The index is i, the match's position in the chapter's array, so a skipped match
			// leaves its slot empty.
			GameObject NewItemObject = CreateMatchItemObject(i, PanelObject.transform.Find("Grid"), ContentType, ItemChapterInfo, ItemMatchInfo, eType, eMatchType, nMaxItemCountClippingRect, match.MatchStatus);
			m_ItemList.Add(NewItemObject);
		}

		PanelObject.transform.localPosition = m_PanelOriginPos;
		PanelObject.GetComponent<UIPanel>().clipRange = m_PanelOriginClipRange;
	}

	protected virtual void LoadMainMatchInfo(UITweener tween)
	{
		// The sub-scene is parented under m_transform and filled in by MainMatchInfoLoadComplete.
		SubSceneManager.Instance.LoadSubScene(eSUBSCENE.MATCHINFO, m_transform, MainMatchInfoLoadComplete);
	}

	protected virtual void MainMatchInfoLoadComplete(SubScene SubSceneData)
	{
		SubScene_MatchInfo MatchInfoSubScene = (SubScene_MatchInfo)SubSceneData;
		if (MatchInfoSubScene != null)
		{
		    // The chapter and match ids are read at load completion, not at the time of the
		    // request.
		    MatchInfoSubScene.SetMainMatchInfo(this, MatchListItem, ContentType, ChapterType, ChapterInfo.chapter_id, MatchInfo.match_id, GetEndTime(ChapterInfo.chapter_id));
		}
	}

	/// <summary>
	/// Opens the team formation view with the chosen friend, then hides this list.
	/// </summary>
	protected virtual void ShowBattleMatch(UITweener Tween, string _Background)
	{
		var bg = _Background;
		MainBattleTeamFormationViewExt.SetViewSafe(MenuMain.instance.teamformationView, ContentType, ChapterType, ChapterInfo, MatchInfo, FriendInfo, null, false, bg);

		gameObject.SetActive(false);
	}

	/// <summary>
	/// true hides this list, its header, the top user info and the event banner, then opens the
	/// friend list once ReqFriendList's callback fires. false reverses each of these.
	/// </summary>
	protected void ShowFriendList(bool flag)
	{
		AppBackButtonManager.Instance.Waiting = false;

		DeleteItemList();
		GameListInfoObject.GetComponent<TweenPosition>().Play(!flag);

		EventBanner eventBanner = MenuMain.instance.eventBanner.GetComponent<EventBanner>();
		if(flag == true)
		{
			eventBanner.setClose();
			Singleton<FriendListManager>.Instance.ReqFriendList(true, () => {
					MenuMain.instance.FriendListPanel.OpenSafe(true, FriendListPanel.FriendListState.SELECTION, FriendListPanel.FriendListSubState.NONE);
				});

		}
		else
		{
			eventBanner.setOpen();
			MenuMain.instance.FriendListPanel.OpenSafe(false, FriendListPanel.FriendListState.SELECTION, FriendListPanel.FriendListSubState.NONE);
		}
		MenuMain.instance.MainTopUserInfo.GetComponent<TweenPosition>().Play(!flag);
		gameObject.SetActive(!flag);
	}

	/// <summary>
	/// Builds a chapter row at y = -idx * 100, sliding from x = 660 to 0. Example: idx 2 tweens
	/// from (660, -200, 0) to (0, -200, 0). The parameters ContentType and ChapterType shadow the
	/// fields of the same name.
	/// </summary>
	protected GameObject CreateChapterItemObject(int idx, Transform parent, eCONTENT ContentType, eCHAPTER ChapterType, Chapter chapter, int nMaxItemCountClippingRect, DateTime? endTime = null)
	{
		GameObject NewItemObject = Instantiate(MenuMain.instance.GameChapterListItem) as GameObject;
		NewItemObject.transform.parent = parent;
		NewItemObject.name = "ChapterItem_" + idx;
		Vector3 StartPosition = Vector3.right * c_fStartPosX + Vector3.down * idx * c_fGameItemSizeY;
		NewItemObject.transform.localScale = Vector3.one;
		var menuChapterListItem = NewItemObject.GetComponent<MenuChapterListItem>();
		menuChapterListItem.InitChapterListItem(ContentType, ChapterType, chapter, endTime);

		TweenPosition ItemTweenPosition = NewItemObject.GetComponent<TweenPosition>();
		if(idx < nMaxItemCountClippingRect)
		{
			ItemTweenPosition.delay = idx * c_fMoveDelay;
		}
		else
		{
			ItemTweenPosition.delay = (nMaxItemCountClippingRect) * c_fMoveDelay;
		}
		ItemTweenPosition.from = StartPosition;
		ItemTweenPosition.to = StartPosition + Vector3.left * c_fStartPosX;
		ItemTweenPosition.enabled = true;
		return NewItemObject;
	}

	/// <summary>
	/// Same layout as CreateChapterItemObject, but the row is placed directly at its final
	/// position. It gets no stagger delay and its tween is not enabled.
	/// </summary>
	protected GameObject CreateNewChapterItemObject(int idx, Transform Parent, eCONTENT ContentType, eCHAPTER ChapterType, Chapter chapter, DateTime? endTime = null)
	{
		GameObject NewItemObject = Instantiate(MenuMain.instance.GameChapterListItem) as GameObject;
		NewItemObject.transform.parent = Parent;
		NewItemObject.name = "ChapterItem_" + idx;
		Vector3 StartPosition = Vector3.right * c_fStartPosX + Vector3.down * idx * c_fGameItemSizeY;
		NewItemObject.transform.localScale = Vector3.one;
		var menuChapterListItem = NewItemObject.GetComponent<MenuChapterListItem>();
		menuChapterListItem.InitChapterListItem(ContentType, ChapterType, chapter, endTime);

		TweenPosition ItemTweenPosition = NewItemObject.GetComponent<TweenPosition>();

		ItemTweenPosition.from = StartPosition;
		ItemTweenPosition.to = StartPosition + Vector3.left * c_fStartPosX;

		NewItemObject.transform.localPosition = ItemTweenPosition.to;

		return NewItemObject;
	}

	/// <summary>
	/// Match-row counterpart of CreateChapterItemObject, with the same position and stagger rules.
	/// </summary>
	public GameObject CreateMatchItemObject(int idx, Transform parent, eCONTENT ContentType, Chapter chapter, Match match, eCHAPTER ChapterType, eNORMALMATCH MatchType, int nMaxItemCountClippingRect, int nStatus)
	{
		GameObject NewItemObject = Instantiate(MenuMain.instance.GameMatchListItem) as GameObject;
		NewItemObject.transform.parent = parent;
		NewItemObject.name = "MatchItem_" + idx;
		Vector3 StartPosition = Vector3.right * c_fStartPosX + Vector3.down * idx * c_fGameItemSizeY;
		NewItemObject.transform.localScale = Vector3.one;
		NewItemObject.GetComponent<MenuMatchListItem>().InitMatchListItem(ContentType, chapter, match, ChapterType, MatchType, nStatus);
		TweenPosition ItemTweenPosition = NewItemObject.GetComponent<TweenPosition>();
		if(idx < nMaxItemCountClippingRect)
		{
			ItemTweenPosition.delay = idx * c_fMoveDelay;
		}
		else
		{
			ItemTweenPosition.delay = (nMaxItemCountClippingRect) * c_fMoveDelay;
		}
		ItemTweenPosition.from = StartPosition;
		ItemTweenPosition.to = StartPosition + Vector3.left * c_fStartPosX;
		ItemTweenPosition.enabled = true;
		return NewItemObject;
	}

	/// <summary>
	/// Never returns 0; ordering is only defined for distinct ids, which the dictionary keys are.
	/// </summary>
	protected int DescendingChapter(int a, int b)
	{
		return a > b ? -1 : 1;
	}

	/// <summary>
	/// Requires ChapterInfo to be set.
	/// </summary>
	public int GetChapterId()
	{
		return ChapterInfo.Key;
	}

	/// <summary>
	/// Does nothing in the base list; GameListALLSTAR uses it to leave the back-button stack.
	/// </summary>
	protected virtual void ExcuteContentNothing()
	{

	}

	/// <summary>
	/// Scrolls so the last-played row sits at the top, clamped so the final page stays full.
	/// Example: cell 100, clip height 550 gives 5 rows; with 12 rows and index 9, the clamp gives
	/// 7, so the panel moves to 700 + origin y and the clip centre to -700. The two moves cancel on
	/// screen, so only the contents scroll.
	/// </summary>
	protected virtual void UpdatePanelLastPlayPosition()
	{

		SetLastPlayFindIndex();

		float fCell = PanelObject.transform.Find("Grid").GetComponent<UIGrid>().cellHeight;

		float fClippingRectHeight = m_PanelOriginClipRange.w;
		int nMaxCount = (int)(fClippingRectHeight / fCell);
		int nFindIndex = LastPlayFindIndex;
		int nClipIndex = Mathf.Clamp(nFindIndex, 0, Mathf.Max(0, (m_ItemList.Count - nMaxCount)));
		float fPos = nClipIndex * fCell + m_PanelOriginPos.y;
		float fClipPos = -fPos + m_PanelOriginPos.y;

		Debug.Log(fPos);
		Debug.Log(fClipPos);

		PanelObject.transform.localPosition = new Vector3(PanelObject.transform.localPosition.x, fPos, PanelObject.transform.localPosition.z);

		Vector4 vecNewClipRange = new Vector4(m_PanelOriginClipRange.x, fClipPos, m_PanelOriginClipRange.z, m_PanelOriginClipRange.w);
		PanelObject.GetComponent<UIPanel>().clipRange = vecNewClipRange;
	}
}

/// <summary>
/// Allstar variant with three states: the room list, the join panel when RoomInfo is set, and the
/// team view when MatchInfo is set.
/// </summary>
public class GameListALLSTAR : GameList
{
	/// <summary>
	/// Room picked from the list; while it is set and MatchInfo is not, CreateItemList shows the
	/// join panel.
	/// </summary>
	public BasicAllStarRoomInfo? RoomInfo
	{
		get;
		private set;
	}

	/// <summary>
	/// Team built from the slots in an SC_EnterRoom reply and passed to the team formation view.
	/// </summary>
	private TeamFormation TeamInfo;

	/// <summary>
	/// Must run before the first list build, which restores the panel to these captured values.
	/// </summary>
	private void Awake()
	{
		m_transform = transform;
		m_PanelOriginPos = PanelObject.transform.localPosition;
		m_PanelOriginClipRange = PanelObject.GetComponent<UIPanel>().clipRange;
	}

	protected override eCONTENT ContentType
	{
		get
		{
			return eCONTENT.ALLSTAR;
		}
	}

	/// <summary>
	/// The parameters are ignored; this always restarts at the room list. AddObject is paired with
	/// RemoveObject in ExcuteContentNothing.
	/// </summary>
	public override void SetGameList(Chapter ChapterData, eCHAPTER eChapterType, bool bNewChapter = false)
	{
		RoomInfo = null;
		MatchInfo = null;
		FriendInfo = null;
		DeleteItemList();
		SetGameListInfo();
		CreateItemList();

		AppBackButtonManager.Instance.AddObject(this);
	}

	/// <summary>
	/// MatchInfo is checked first, so after entering a room the team view takes precedence over a
	/// selected room.
	/// </summary>
	public override void CreateItemList()
	{
		if(MatchInfo != null)
		{
			// 방 리스트 클릭하여 배틀팀정비 창으로 넘어감
			ClearItemList((tween) => {
				ShowBattleMatch(tween, Background);
			}, GameList.c_fGameItemSizeY);
		}
		else if(RoomInfo != null)
		{
			// 방 입장 패널
			ClearItemList((tw) => {
				ShowRoom(true);
			}, GameList.c_fGameItemSizeY);
		}
		else
		{
			// 방만들기, 방 리스트
			ClearItemList(ListInsertRoomItem, GameList.c_fGameItemSizeY);
		}
	}

	public void RefreshGameListInfo()
	{
		GameListInfoObject.GetComponent<GameListInfo>().SetGameListInfo(ContentType);
		AppBackButtonManager.Instance.Waiting = false;
	}

	/// <summary>
	/// Mirror of ShowFriendList for the room panel. RoomInfo.Value requires a selected room, which
	/// CreateItemList ensures.
	/// </summary>
	private void ShowRoom(bool flag)
	{
		AppBackButtonManager.Instance.Waiting = false;

		DeleteItemList();
		GameListInfoObject.GetComponent<TweenPosition>().Play(!flag);

		EventBanner eventBanner = MenuMain.instance.eventBanner.GetComponent<EventBanner>();
		if(flag == true)
		{
			eventBanner.setClose();
			// The room panel is the allstar sub-scene's: loaded first when it is not yet.
			MenuMain.instance.AllStarRoomPanel.OpenForJoinRoomSafe(RoomInfo.Value);
		}
		else
		{
			eventBanner.setOpen();
			MenuMain.instance.AllStarRoomPanel.Close();
		}

		MenuMain.instance.MainTopUserInfo.GetComponent<TweenPosition>().Play(!flag);
		gameObject.SetActive(!flag);
	}

	/// <summary>
	/// Unlike the base version, rows are deleted here, no chapter is passed, and the background
	/// comes from the match itself.
	/// </summary>
	protected override void ShowBattleMatch(UITweener Tween, string _Background)
	{
		AppBackButtonManager.Instance.Waiting = false;

		DeleteItemList();
		MainBattleTeamFormationViewExt.SetViewSafe(MenuMain.instance.teamformationView, ContentType, eCHAPTER.ALLSTAR, null, MatchInfo, FriendInfo, TeamInfo, false, MatchInfo.match_background);

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Room-row counterpart of CreateChapterItemObject, with the same layout and stagger.
	/// </summary>
	public GameObject CreateRoomItemObject(int idx, Transform parent, BasicAllStarRoomInfo roomInfo, int nMaxItemCountClippingRect)
	{
		GameObject NewItemObject = Instantiate(MenuMain.instance.AllStarRoomListItem) as GameObject;
		NewItemObject.transform.parent = parent;
		NewItemObject.name = "RoomItem_" + idx;
		Vector3 StartPosition = Vector3.right * c_fStartPosX + Vector3.down * idx * c_fGameItemSizeY;
		NewItemObject.transform.localScale = Vector3.one;
		NewItemObject.GetComponent<MenuAllStarRoomListItem>().Init(roomInfo);
		TweenPosition ItemTweenPosition = NewItemObject.GetComponent<TweenPosition>();
		if(idx < nMaxItemCountClippingRect)
		{
			ItemTweenPosition.delay = idx * c_fMoveDelay;
		}
		else
		{
			ItemTweenPosition.delay = (nMaxItemCountClippingRect) * c_fMoveDelay;
		}
		ItemTweenPosition.from = StartPosition;
		ItemTweenPosition.to = StartPosition + Vector3.left * c_fStartPosX;
		ItemTweenPosition.enabled = true;
		return NewItemObject;
	}

	/// <summary>
	/// Rows follow the enumeration order of dicAllStarRoomInfo.Values.
	/// </summary>
	private void ListInsertRoomItem(UITweener Tween)
	{
		AppBackButtonManager.Instance.Waiting = false;
		DeleteItemList();

		float fClippingRectSizeY = PanelObject.GetComponent<UIPanel>().clipRange.w;
		int nMaxItemCountClippingRect = (int)(fClippingRectSizeY / c_fGameItemSizeY) + 1;

		int itemCount = 0;
		foreach(var roomInfo in Singleton<MatchManager>.Instance.dicAllStarRoomInfo.Values)
		{
			GameObject NewItemObject = CreateRoomItemObject(itemCount++, PanelObject.transform.Find("Grid"), roomInfo, nMaxItemCountClippingRect);
			m_ItemList.Add(NewItemObject);
		}

		PanelObject.transform.localPosition = m_PanelOriginPos;
		PanelObject.GetComponent<UIPanel>().clipRange = m_PanelOriginClipRange;
	}

	/// <summary>
	/// Only NONE_JOIN rooms open the join panel; every other state leaves the list unchanged.
	/// </summary>
	public void ItemClick(MenuAllStarRoomListItem listItem)
	{
		switch(listItem.CurState)
		{
			case MenuAllStarRoomListItem.RoomState.JOIN_COMPLETE:
				return;
			case MenuAllStarRoomListItem.RoomState.WIN:
			case MenuAllStarRoomListItem.RoomState.LOSE:
			case MenuAllStarRoomListItem.RoomState.CANCEL:
				return;

			case MenuAllStarRoomListItem.RoomState.NONE_JOIN:
				RoomInfo = listItem.RoomInfo;
				CreateItemList();
				break;
		}
	}

	/// <summary>
	/// The receiver is registered before the request is sent, so the reply is handled here. If the
	/// player is in no room and no powerful enemy has appeared, nothing happens.
	/// </summary>
	public void OnClickMatchBtn()
	{
		if(  Singleton<MatchManager>.Instance.MyAllStarRoomInfo.IsExist ) // 이미 참여중인 방에 들어가려 하는 경우
		{
			SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_ENTER_ROOM, this);
			CS_EnterRoom msg = new CS_EnterRoom();
			msg.room_sid = Singleton<MatchManager>.Instance.MyAllStarRoomInfo.SID;
			msg.flag = 1;
			SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(msg);
		}
		else if(Singleton<FlagManager>.Instance.IsAppearPowerfulEnemy)
		{
			MenuMain.instance.AllStarRoomPanel.OpenForCreateRoomSafe(Singleton<FlagManager>.Instance.PowerfulEnemyMatchID, Singleton<FlagManager>.Instance.RaidLevel, Singleton<FlagManager>.Instance.IsEntryHero);
		}
	}

	/// <summary>
	/// Replies whose flag is not 1 are ignored, and the receiver stays registered.
	/// </summary>
	private void OnRecv_SC_EnterRoom(SC_EnterRoom msg, int attachedInfoStartOffset)
	{
		if(msg.flag != 1)
		{
			return;
		}

		TeamInfo = new TeamFormation();
		int sizeBasicAllStarSlotInfo = CNetConverter.GetSize<BasicAllStarSlotInfo>();
		for(int i = 0; i < msg.count; ++i)
		{
			// Slots lie back to back after the message. Example: with 3 slots of size S, they
			// start at offsets start, start + S and start + 2S.
			var slot = CNetConverter.ByteArrayToObject<BasicAllStarSlotInfo>(SingletonBehaviour<NetworkManager>.Instance.RecvBuf, attachedInfoStartOffset + (i * sizeBasicAllStarSlotInfo));
			TeamInfo.SetCardFromBasicAllStarSlotInfo(slot);
		}

		SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_ENTER_ROOM, this);
		ushort raidLevel = msg.raid_level;
		bool isEntryHero = msg.hero_open == 1;

		MatchInfo = SingletonBehaviour<DBManager>.Instance.GetGameMatch(msg.match_id);
		var rMatch = MatchInfo as RMatch;
		// Only raid matches are accepted; any other match clears MatchInfo and stops.
		if(rMatch == null)
		{
			MatchInfo = null;
			return;
		}

		rMatch.SetRaidLv(msg.raid_level);

		InvenCard card = new InvenCard(0, isEntryHero ? rMatch.match_hero : rMatch.match_supporter, raidLevel, 0, 0, 0, 0, 0, 0, 0, null, null, 0, 0, 0, false);
		// A virtual friend card is built from the match's hero or supporter at the raid level.
		// Then, with MatchInfo set, CreateItemList opens the team view.
		FriendInfo = new FriendInfo(card, isEntryHero ? global::FriendInfo.FriendState.VIRTUAL_HERO : global::FriendInfo.FriendState.VIRTUAL_NORMAL);

		CreateItemList();

		AppBackButtonManager.Instance.Waiting = false;
	}

	/// <summary>
	/// Drops the selected room and rebuilds the room list and header.
	/// </summary>
	public void OnRefreshRoom()
	{
		RoomInfo = null;
		CreateItemList();
		RefreshGameListInfo();
	}

	/// <summary>
	/// From the team view, clearing MatchInfo returns to the join panel if RoomInfo is still set,
	/// otherwise to the room list. From the join panel, the panel closes and a fresh list is
	/// requested from the server, with no rows rebuilt here.
	/// </summary>
	public override void MainBackBtnClick()
	{
		if(MatchInfo != null)
		{
			gameObject.SetActive(true);
			MatchInfo = null;
			FriendInfo = null;
			MainBattleTeamFormationViewExt.setCloseSafe(MenuMain.instance.teamformationView);
			CreateItemList();
		}
		else if(RoomInfo != null)
		{
			ShowRoom(false);
			RoomInfo = null;
			SingletonBehaviour<NetworkManager>.Instance.ReqAllStarList();
		}
		else
		{
			ClearItemList(null, c_fGameItemSizeY);

			TweenPosition GameListInfoTweenPosition = GameListInfoObject.GetComponent<TweenPosition>();
			GameListInfoTweenPosition.Play(false);
			DeleteItemList();
			gameObject.SetActive(false);

			MenuMain.instance.eGameContent = eCONTENT.NOTHING;

			MenuMain.instance.subContentsMenuBg.GetComponent<SubContentsMenuBackground>().setClose();
			MenuMain.instance.eventBanner.GetComponent<EventBanner>().setClose();
			MenuMain.instance.gameContents.GetComponent<MenuContents>().init();
			MenuMain.instance.background.GetComponent<MainBackground>().isLock = false;
			MenuMain.instance.leftMenus.GetComponent<MainMenus>().setUp();

			ExcuteContentNothing();
		}
	}

	protected override void ExcuteContentNothing()
	{
		AppBackButtonManager.Instance.RemoveObject(this);
	}

	/// <summary>
	/// Same effect as the on-screen back button.
	/// </summary>
	public void AppBackButtonClick()
	{
		MainBackBtnClick();
	}
}
