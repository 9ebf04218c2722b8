/*
 * Shows a paged friend list whose contents depend on a state (management, selection or mail
 * writing) and, in management, on a tab sub-state picked by four radio buttons. Open is the entry
 * point: it wires callbacks once, sets widgets for the state, then shows the find box, the invite
 * page, or a filtered copy of FriendListManager's list built in OnResponseFriendList. Setting
 * CurPage clamps the page and redraws the fixed item slots through RenderList, and both the
 * prev/next handlers and horizontal drags go through OnChangePage. A nickname search sends a
 * network request and feeds the single result back through the same list path. OpenSafe loads the
 * friend subscene first when no panel exists yet.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendListPanel : MonoBehaviour
{
	public List<SimpleComeOutBehaviour> m_ComeOutObjList;
	
	public UIGrid m_Grid;
	public UIPanel m_ListPanel; // 스크롤 패널
	UIDraggablePanel m_ScrollPanel;
	
	public GameObject m_TitleBarObj; // Yellow 타이틀바
	public GameObject m_SelectionTitleObj; // Red 타이틀바
	
	public UICheckbox m_FriendListRadioBtn;
	public UICheckbox m_FriendReqRadioBtn;
	public UICheckbox m_FriendFindRadioBtn;
	public UICheckbox m_FriendInviteRadioBtn;
	public GameObject m_ReqCounterObj; //요청 카운터
	public GameObject m_FriendCounterObj; //친구 카운터
	
	public GameObject m_BgObj;
	
	public GameObject m_FindBoxObj;
	public UIInput m_FindInput;
	
	public UILabel m_MyNameLabel;
	public GameObject m_InviteObj;
	
	public GameObject m_NoFriendObject; // 친구가 한명도 없을때
	
	public UIButton m_PrevBtn;
	public UIButton m_NextBtn;
	
	public MenuFriendListItem[] m_FriendListItems;
	
	FriendListState m_State;
	public enum FriendListState
	{
		NONE = 0,
		MANAGEMENT,
		SELECTION,
		WRITE_MAIL,
	}
	
	FriendListSubState m_SubState;
	public enum FriendListSubState
	{
		NONE = 0,
		LIST,
		REQ,
		FIND,
		INVITE,
	}
	
	bool m_IsInit = false;
	bool m_IsOpened = false;
	
	// 친구창 ListPanel의 원래위치, ClipRange. 드래그 페이지 넘김 이펙트 자연스럽게 하기 위해 페이지 넘기는 도중 잠시 위치를 바꿨다가 도로 원래대로 되돌리기 위함. pivot은 해당 오브젝트 그대로임.
	Vector3 m_ListPanelOriginPos;
	Vector4 m_ListPanelOriginClipRange;
	
	List<FriendInfo> m_FriendInfoList = new List<FriendInfo>();
	
	int m_CurPage = 1;
	/// <summary>
	/// The setter clamps to the range 1 to MaxPage, enables the prev/next buttons and redraws. With
	/// an empty list MaxPage is 0, so Min gives 0, Max lifts it to 1, and both buttons are disabled
	/// because 1 &gt; 1 and 1 &lt; 0 are both false.
	/// </summary>
	public int CurPage { 
		get {
			return m_CurPage;
		} 
		private set {
			int maxPage = this.MaxPage;
			m_CurPage = Mathf.Min(maxPage, value);
			m_CurPage = Mathf.Max(1, m_CurPage);
			
			m_PrevBtn.SetEnableWithOtherWidgets(m_CurPage > 1, true);
			m_NextBtn.SetEnableWithOtherWidgets(m_CurPage < maxPage, true);
			
			RenderList();
		}
	}
	
	public int MaxPage { 
		get {
			// This is ceiling division. For example, 11 friends with 5 slots gives 11/5 = 2, plus
			// 1 for the remainder, which is 3 pages. An empty list gives 0.
			return m_FriendInfoList.Count / this.FriendCntPerPage + (m_FriendInfoList.Count % this.FriendCntPerPage > 0 ? 1 : 0);
		} 
	}
	
	private int StartIdx { 
		get {
			// For example, page 3 with 5 slots starts at index 10.
			return (CurPage - 1) * this.FriendCntPerPage;
		} 
	}
	
	public int FriendCntPerPage {
		get {
			// Page size is the number of item slots assigned, not a separate setting.
			return m_FriendListItems.Length;
		}
	}
	
	public FriendListState CurState {
		get { return m_State; }
		private set { m_State = value; }
	}
	
	public FriendListSubState CurSubState {
		get { return m_SubState; }
		private set { m_SubState = value; }
	}
	
	/// <summary>
	/// Guarded by m_IsInit, so callbacks are assigned only on the first Open. When the first
	/// come-out object finishes closing, the friend subscene is unloaded.
	/// </summary>
	private void Init()
	{
		if (!m_IsInit)
		{
			m_FriendListRadioBtn.onStateChange = OnStateChangeFriendList;
			m_FriendReqRadioBtn.onStateChange = OnStateChangeFriendReq;
			m_FriendFindRadioBtn.onStateChange = OnStateChangeFriendFind;
			m_FriendInviteRadioBtn.onStateChange = OnStateChnageFriendInvite;
			
			m_ComeOutObjList[0].OnEndCloseFunc = () => { SubSceneManager.Instance.UnloadSubScene(eSUBSCENE.FRIEND, false); };
					
			m_IsInit = true;
			
			m_ScrollPanel = m_ListPanel.GetComponent<UIDraggablePanel>();
			m_ScrollPanel.onDragFinished = OnDragFinished;
		}
	}
	
	/// <summary>
	/// Each tab handler acts only on a check and ignores the uncheck event from the tab being left.
	/// It reopens in the current state with its own sub-state.
	/// </summary>
	void OnStateChangeFriendList(bool state)
	{
		if (state)
		{
			Open(true, CurState, FriendListSubState.LIST);
		}
	}
	
	void OnStateChangeFriendReq(bool state)
	{
		if (state)
		{
			Open(true, CurState, FriendListSubState.REQ);
		}
	}
	
	void OnStateChangeFriendFind(bool state)
	{
		if (state)
		{
			Open(true, CurState, FriendListSubState.FIND);
		}
	}
	
	void OnStateChnageFriendInvite(bool state)
	{
		if (state)
		{
			Open(true, CurState, FriendListSubState.INVITE);
		}
	}
	
	// Widget들의 enable 및 초기 값 설정
	public void Open(bool flag, FriendListState state, FriendListSubState subState = FriendListSubState.NONE)
	{
		Init();
		
		CurState = state;
		m_NoFriendObject.SetActive(false);
			
		if (flag)
		{
			gameObject.SetActive(true);
		
			m_TitleBarObj.SetActive(CurState != FriendListState.WRITE_MAIL);
			m_FriendListRadioBtn.gameObject.SetActive(CurState == FriendListState.MANAGEMENT);
			m_FriendReqRadioBtn.gameObject.SetActive(CurState == FriendListState.MANAGEMENT);
			m_FriendFindRadioBtn.gameObject.SetActive(CurState == FriendListState.MANAGEMENT);
			m_FriendInviteRadioBtn.gameObject.SetActive(CurState == FriendListState.MANAGEMENT);
			m_BgObj.SetActive(state == FriendListState.MANAGEMENT);
			
			// If the list tab is not already checked and started, the method checks it and
			// returns, so opening with LIST is left to that tab's state-change callback.
			if (CurState == FriendListState.MANAGEMENT && subState == FriendListSubState.NONE)	// MANAGEMENT가 아닌 다른 state에서는 subState가 NONE인경우를 검사하지 않아도 됨. 해당 상태로 열릴때 설정되기 때문
			{
				if (m_FriendListRadioBtn.isChecked && m_FriendListRadioBtn.isStarted)
				{
					// 체크가 되어있는데 변화가 없으면 상태변화가 없음
					subState = FriendListSubState.LIST;
				}
				else
				{
					m_FriendListRadioBtn.isChecked = true;
					return;
				}
			}
			
			// The sub-state is stored before ClearListContents because clearing resets the page,
			// and the CurPage setter redraws right away.
			CurSubState = subState;
			
			// Clearing empties the list and resets to page 1, which hides every item slot before
			// the chosen view is filled.
			ClearListContents();
			
			if (subState == FriendListSubState.FIND)
			{
				m_InviteObj.SetActive(false);
				m_FindBoxObj.SetActive(true);
				m_FindInput.text = string.Empty;
				m_MyNameLabel.text = string.Format(DBManager.Instance.GetText("ui_friend_searchnotice2"), PlayerAssetManager.Instance.NickName);
				return;
			}
			else if (subState == FriendListSubState.INVITE)
			{
				m_FindBoxObj.SetActive(false);
				m_InviteObj.GetComponent<InvitePageBehaviour>().Open();
				return;
			}
			else
			{
				OnResponseFriendList();
			}
		}
		else
		{
			// Closing plays the close animation on every come-out object. The first object's
			// close-end callback then unloads the subscene.
			foreach (var comeOut in m_ComeOutObjList)
			{
				comeOut.setClose();
			}
			
			m_IsOpened = false;
		}
		
		
		// The back-button registration happens only in the management state. The IsHaveObject
		// check stops a second registration when tabs reopen the panel.
		if (state == FriendListState.MANAGEMENT && flag)
		{
			if (! AppBackButtonManager.Instance.IsHaveObject(this))
			{
				AppBackButtonManager.Instance.AddObject(this);
			}
		}
		else if (state == FriendListState.MANAGEMENT && ! flag)
		{
			AppBackButtonManager.Instance.RemoveObject(this);
		}
	}
	
	void ResetPage()
	{	
		CurPage = 1;
	}
	
	// 친구리스트 요청에 대한 응답을 받았을때 받은 결과로 리스트를 표시하는 함수
	void OnResponseFriendList(List<FriendInfo> friendList = null)
	{
		m_FindBoxObj.SetActive(false);
		m_InviteObj.SetActive(false);
		m_SelectionTitleObj.SetActive(this.CurState == FriendListState.SELECTION);
		
		if (friendList == null)
		{
			friendList = FriendListManager.Instance.FriendList;
		}
		
		int cnt = 0;
		
		m_FriendInfoList.Clear();
		
		foreach (var info in friendList)
		{
			if (CurState == FriendListState.SELECTION)
			{
				if (info.State != FriendInfo.FriendState.ADVENTURER && info.State != FriendInfo.FriendState.ALREADY_FRIEND)
				{
					continue;
				}
			}
			else if (CurState == FriendListState.WRITE_MAIL || this.CurSubState == FriendListSubState.LIST)
			{
				if (info.State != FriendInfo.FriendState.ALREADY_FRIEND)
				{
					continue;
				}
			}
			else if (CurSubState == FriendListSubState.REQ && info.State != FriendInfo.FriendState.REQUEST)
			{
				continue;
			}	
			
			m_FriendInfoList.Add(info);
			cnt++;
		}     
		
		m_PrevBtn.gameObject.SetActive(true);
		m_NextBtn.gameObject.SetActive(true);
		
		// The page is reset after filling, so MaxPage and the button enables are worked out from
		// the new count.
		ResetPage();
		
		foreach (var comeOut in m_ComeOutObjList)
		{
			// When the panel is already open, the title bar object is skipped, so a tab switch
			// replays only the other objects' open animation.
			if (! m_IsOpened || comeOut.gameObject != m_TitleBarObj)
			{
				comeOut.setOpen();
			}
		}
		
		if (this.CurSubState == FriendListSubState.LIST || this.CurSubState == FriendListSubState.REQ)
		{
			// 요청 카운터
			int friendReqCnt = FriendListManager.Instance.FriendReqCnt;
			m_ReqCounterObj.SetActive(friendReqCnt > 0);
			if (m_ReqCounterObj.activeSelf)
			{
				m_ReqCounterObj.GetComponentInChildren<UILabel>().text = friendReqCnt.ToString();
			}
		}
		
		if (this.CurSubState == FriendListSubState.LIST || this.CurSubState == FriendListSubState.REQ)
		{
			// 친구 카운터
			int friendCnt = FriendListManager.Instance.GetFriendCnt();
			// The friend count is wrapped in NGUI color markup; for example, 12 friends with a cap
			// of 50 renders as "[9CD800]12[-] / 50".
			m_FriendCounterObj.GetComponentInChildren<UILabel>().text = string.Format("[9CD800]{0}[-] / {1}",
				friendCnt, PlayerAssetManager.Instance.AssetInfo.MaxFriend);
		}
		
		m_IsOpened = true;
		m_NoFriendObject.SetActive(false);
		
		// With nothing to show, the page buttons are hidden and the empty notice appears. Its text
		// is picked by state and tab.
		if (cnt == 0)
		{
			m_PrevBtn.gameObject.SetActive(false);
			m_NextBtn.gameObject.SetActive(false);
			m_NoFriendObject.SetActive(true);
			
			if (CurState != FriendListState.MANAGEMENT || this.CurSubState == FriendListSubState.LIST)
			{
				m_NoFriendObject.transform.Find("Label").GetComponent<UILabel>().text = DBManager.Instance.GetText("ui_friend_none");
			}
			else if (this.CurSubState == FriendListSubState.REQ)
			{
				m_NoFriendObject.transform.Find("Label").GetComponent<UILabel>().text = DBManager.Instance.GetText("ui_friend_apply_none");
			}
			
		}
	}
	
	// 리스트에 표시될 정보를 그리는 함수
	void RenderList()
	{
		// 원래 여기에 있던 BundleRelease 실행 부분이 이름은 에셋번들 릴리즈인데 실제로 캐릭터 이미지 사용 후 릴리즈하는 작업이라 CommonRenderer.cs로 옮김.
		// 모두 다 릴리즈 시키는 것이 아니라 사진만 릴리즈 시키도록 변경함.
		SingletonBehaviour<AssetBundleManager>.Instance.DestroyAllBundles();
		
		int start = this.StartIdx;
		int index = 0;
		
		for (int i  = 0; i < FriendCntPerPage; ++i)
		{
			index = start + i;
			
			FriendInfo data = index < m_FriendInfoList.Count ? m_FriendInfoList[index] : null;
			MenuFriendListItem item = m_FriendListItems[i];
			
			item.gameObject.SetActive(data != null);
			item.init(data);
		}
	}
	
	// << 버튼 클릭 함수
	void OnClickPrevBtn()
	{
		OnChangePage(-1);
	}
	
	// >> 버튼 클릭 함수
	void OnClickNextBtn()
	{
		OnChangePage(+1);
	}
	
	// 페이지 넘기는 함수
	void OnChangePage(int diff)
	{
		int oldPage = this.CurPage;
		// Because the setter clamps, stepping past either end leaves the page unchanged, and the
		// slide animation is skipped.
		this.CurPage += diff; // 여기서 내부적으로 페이지 넘김 처리됨.
		
		if (oldPage != this.CurPage)
		{				
			TweenPosition tp = m_ScrollPanel.GetComponent<TweenPosition>();
			TweenAlphaGroup ta = m_ScrollPanel.GetComponent<TweenAlphaGroup>();
			
			// The tween's start offset keeps its size but takes the sign of diff, so the slide
			// direction follows the page direction. For example, a from.x of -200 with diff +1
			// becomes 200.
			float posX = Mathf.Abs(tp.from.x);

			tp.from.x = posX * diff;
			
			tp.Play(true);
			tp.Reset();
			ta.Play(true);
			ta.Reset();
			
			m_ScrollPanel.ResetClipRangeOrigin();
		}
	}
	
	// 찾기 버튼 클릭
	void OnClickFindBtn()
	{
		// 자신의 닉네임인지 검사
		// 이 부분은 서버에서도 체크하지만 확실하지 않고 시간을 절약하기 위해 클라에서도 체크
		string nickName = Util.GetStringTrimNull(PlayerAssetManager.Instance.AssetInfo.NickName);
		// If the entered text matches the player's own nickname, an error notice is shown and no
		// request is sent.
		if (m_FindInput.text == nickName)
		{
			MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_friend_search", "ui_friend_add_error");
			return;
		}
		
		// 닉네임을 입력한 경우 이를 서버에 보냄
		SingletonBehaviour<NetworkManager>.Instance.RegMsgReceiver(MSG_COMMAND.SC_FRIEND_FIND, this);
		
		CS_FriendFind msg = new CS_FriendFind();
		
		// The entered text is converted to bytes and copied into the message's nickname buffer
		// using the text's byte length.
		byte[] bytes = Util.GetBytes(m_FindInput.text);
		CNetConverter.ByteCopy(bytes, msg.nickname, bytes.Length);
		
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(msg);
	}
	
	/// <summary>
	/// The receiver is deregistered first, so each search handles one reply. A nonzero result shows
	/// a not-found notice and clears the input. Otherwise one BasicFriendFindInfo is read from the
	/// receive buffer at the given offset and shown as a one-entry list.
	/// </summary>
	void OnRecv_SC_FriendFind(SC_FriendFind msg, int attachedInfoStartOffset)
	{
		SingletonBehaviour<NetworkManager>.Instance.DeregMsgReceiver(MSG_COMMAND.SC_FRIEND_FIND, this);
		
		if (msg.result != 0)
		{
			MsgBoxManager.Instance.MsgBoxNotice.Open(null, "ui_friend_searchnotice4", "ui_friend_searchnotice5");
			m_FindInput.text = string.Empty;
			return;
		}
		
		ClearListContents();
		
		int basicInfoSize = CNetConverter.GetSize<BasicFriendFindInfo>();
		
		// 찾은 사람의 정보를 받아옴
		BasicFriendFindInfo basicInfo = CNetConverter.ByteArrayToObject<BasicFriendFindInfo>(SingletonBehaviour<NetworkManager>.Instance.RecvBuf, attachedInfoStartOffset);
		
		List<FriendInfo> list = new List<FriendInfo>();
		list.Add(new FriendInfo(basicInfo));
		
		OnResponseFriendList(list);
	}
	
	// Drag가 끝났을 때 호출되는 함수
	void OnDragFinished()
	{
		// A horizontal drag of more than 50 units from the origin turns the page. A leftward drag
		// (negative x) goes forward unless on the last page, and a rightward drag goes back unless
		// on page 1. Every other drag snaps the panel back to its origin position.
		Vector3 diff = m_ScrollPanel.transform.localPosition - m_ScrollPanel.OriginPos;
		
		float MaxXOffset = 50f;
		
		if (Mathf.Abs(diff.x) > MaxXOffset)
		{
			if (diff.x < 0)	// >>
			{
				if (CurPage < MaxPage)
				{
					OnClickNextBtn();
					return;
				}
			}
			else	// <<
			{
				if (CurPage > 1)
				{
					OnClickPrevBtn();
					return;
				}
			}
		}
		
		m_ScrollPanel.ResetPositionOrigin();
	}
	
	/// <summary>
	/// The list is emptied before ResetPage, so MaxPage is 0, the page becomes 1, and RenderList
	/// hides every slot.
	/// </summary>
	void ClearListContents()
	{
		m_FriendInfoList.Clear();
		ResetPage();
		m_PrevBtn.gameObject.SetActive(false);
		m_NextBtn.gameObject.SetActive(false);
	}

	public void AppBackButtonClick()
	{
		MenuMain.instance.onGotoBack();
	}
}

public static class FriendListPanelExt
{
	/// <summary>
	/// With a live panel, this opens it directly. Otherwise the call and its arguments are stored
	/// in SubScene_Friend.OpenFunc, taking the panel as its argument, and the friend subscene is
	/// loaded under the main scene root.
	/// </summary>
	public static void OpenSafe(this FriendListPanel panel, bool flag, FriendListPanel.FriendListState state, FriendListPanel.FriendListSubState subState = FriendListPanel.FriendListSubState.NONE)
	{
		if (panel != null)
		{
			panel.Open(flag, state, subState);	
		}
		else
		{
			SubScene_Friend.OpenFunc = (FriendListPanel p) => { p.Open(flag, state, subState); };
			SubSceneManager.Instance.LoadSubScene(eSUBSCENE.FRIEND, MenuMain.instance.MainSceneRootTrans);
		}
	}
}
