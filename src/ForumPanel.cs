/*
 * A per-character forum panel: Open(true) resolves the character id, registers network receivers
 * and checks the newest-sort button, whose onStateChange callback from Init clears the list and
 * sends both the best and the normal list requests. The receive handlers fill m_BestContents and
 * m_Contents and raise the loaded flags. Update waits for both flags while m_Waiting is set, then
 * ReloadList deduplicates, sorts and trims the posts and binds them to reused row objects, ending
 * with a "more" row. Successful add, delete and recommend responses clear and reload everything,
 * and OnDisable deregisters the receivers and destroys the rows.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class ForumPanel : MonoBehaviour
{
	/// <summary>
	/// Init sets element 0's close-end callback to deactivate the panel, so the list must not be
	/// empty, and every entry is opened or closed together.
	/// </summary>
	public List<SimpleComeOutBehaviour> m_ComeOutObjList;

	public UICheckbox m_SortNewRadioBtn;
	public UICheckbox m_SortRecommendRadioBtn;

	public UITable m_DragTable;
	public GameObject m_ListItemPrefab;

	public UILabel m_CharNameLabel;
	public UISprite m_CharIcon;

	public UIInput m_Write;
	public UILabel m_WriteInput;

	/// <summary>
	/// Guards Init so the callbacks are assigned only once, however often Open is called.
	/// </summary>
	private bool m_IsInit = false;

	// 내 캐릭터 id
	private int m_CharID;

	/// <summary>
	/// Replaced as a whole by each best-list response.
	/// </summary>
	private List<BBSData> m_BestContents = new List<BBSData>();

	/// <summary>
	/// Accumulates pages across "more" requests; ArrangeContentList removes duplicate sids and
	/// trims it after each response.
	/// </summary>
	private List<BBSData> m_Contents = new List<BBSData>();
	/// <summary>
	/// One sentinel row reused at the end of the list; ReloadList switches its DataType between
	/// MORE and NOMORE.
	/// </summary>
	private BBSData m_more = new BBSData(new BBS(), eBBSDataType.MORE);

	/// <summary>
	/// Update reloads only when m_Waiting, m_LoadedBestList and m_LoadedList are all true.
	/// </summary>
	private bool m_Waiting = false;
	private bool m_LoadedBestList = false;
	private bool m_LoadedList = false;

	/// <summary>
	/// Snapshot of m_Contents.Count taken before a request; it sets the page limit and shows
	/// whether a response added anything.
	/// </summary>
	private int m_ContentCnt = 0;

	/// <summary>
	/// Maps a 1-based row position to its row object, so reloads reuse rows instead of
	/// instantiating new ones.
	/// </summary>
	private Dictionary<int, GameObject> m_ContectItems = new Dictionary<int, GameObject>();

	void OnEnable()
	{
		AppBackButtonManager.Instance.AddObject(this);
	}

	void OnDisable()
	{
		AppBackButtonManager.Instance.RemoveObject(this);

		m_ContectItems.Clear();

		// Passing true also finds inactive rows, so every row is destroyed along with the
		// dictionary entries cleared above.
		ForumListItem[] items = m_DragTable.GetComponentsInChildren<ForumListItem>(true);
		foreach (var item in items)
			DestroyImmediate(item.gameObject);

		NetworkManager.Instance.DeregMsgReceiver(MSG_COMMAND.SC_BBS_LIST_BEST, this);
		NetworkManager.Instance.DeregMsgReceiver(MSG_COMMAND.SC_BBS_LIST, this);
		NetworkManager.Instance.DeregMsgReceiver(MSG_COMMAND.SC_BBS_ADD, this);
		NetworkManager.Instance.DeregMsgReceiver(MSG_COMMAND.SC_BBS_DEL, this);
		NetworkManager.Instance.DeregMsgReceiver(MSG_COMMAND.SC_BBS_RECOMMEND, this);
	}

	void Init()
	{
		if (m_IsInit == false)
		{
			m_ComeOutObjList[0].OnEndCloseFunc = () => {
				gameObject.SetActive(false);
			};

			m_SortRecommendRadioBtn.onStateChange = (state) => {
				OnStateChange(state);
			};

			m_SortNewRadioBtn.onStateChange = (state) => {
				OnStateChange(state);
			};

			m_IsInit = true;
		}
	}

	void OnStateChange(bool state)
	{
		// Both radio buttons share this handler; the button being unchecked reports false and is
		// ignored, so a sort switch reloads only once.
		if (state == false) return;

		ClearList();
		ReqBoardItem();
	}

	public void Open(bool flag, int charId = 0)
	{
		Init();

		if (flag)
		{
			Debug.Log(charId);
			// 캐릭터 id
			SetCharId(charId);

			// 데이터 초기화
			m_LoadedBestList = false;
			m_LoadedList = false;
			// Resetting the flags stops Update from reloading with data left over from an earlier
			// opening.
			m_Waiting = false;

			// panel open
			gameObject.SetActive(true);

			// 창 위젯 초기화
			m_Write.text = string.Empty;
			m_Write.defaultText = DBManager.Instance.GetText("ui_forum_input_opinion");
			m_Write.validator = OnValidateForumContents;

			// 타이틀 설정
			SetTitle();

			// ui를 연다
			foreach (var com in m_ComeOutObjList)
				com.setOpen();

			// 전투력 순, 최신 순 별 서버 통신
			NetworkManager.Instance.RegMsgReceiver(MSG_COMMAND.SC_BBS_LIST_BEST, this);
			NetworkManager.Instance.RegMsgReceiver(MSG_COMMAND.SC_BBS_LIST, this);
			NetworkManager.Instance.RegMsgReceiver(MSG_COMMAND.SC_BBS_ADD, this);
			NetworkManager.Instance.RegMsgReceiver(MSG_COMMAND.SC_BBS_DEL, this);
			NetworkManager.Instance.RegMsgReceiver(MSG_COMMAND.SC_BBS_RECOMMEND, this);

			// scroll 위치 초기화
			var panel = m_DragTable.transform.parent.GetComponent<UIPanel>();
			var clipRange = panel.clipRange;
			// Moves the clip area and the panel back to the top of the scroll view.
			clipRange.y = 0;
			panel.clipRange = clipRange;
			panel.transform.localPosition = new Vector3(0f, 0f, -1f);

			// Body : Sort Radio
			m_SortNewRadioBtn.isChecked = true;
		}
		else
		{
			// None-selection is briefly allowed so both buttons can be unchecked, then disallowed
			// again; the next Open's isChecked = true is then a real state change that fires a
			// request.
			m_SortRecommendRadioBtn.optionCanBeNone = true;
			m_SortNewRadioBtn.optionCanBeNone = true;

			m_SortRecommendRadioBtn.isChecked = false;
			m_SortNewRadioBtn.isChecked = false;

			m_SortRecommendRadioBtn.optionCanBeNone = false;
			m_SortNewRadioBtn.optionCanBeNone = false;

			// ui를 닫는다
			foreach (var com in m_ComeOutObjList)
				com.setClose();
		}
	}

	/// <summary>
	/// Looks up charId's last evolution and the last evolution of its Ch_Number character; when
	/// they match, the base character's Ch_ID is used, so every form in that line shares one board,
	/// otherwise charId is kept.
	/// </summary>
	void SetCharId(int charId)
	{
		// 진화 캐릭터의 경우 id -> 진화 되기전의 캐릭터의 id로 변경한다
		var baseId = DBManager.Instance.GetCharacter(charId).Ch_Number;

		var condCharId = DBManager.Instance.GetCharacter(charId).GetLastEvolCharId();
		var correctId = DBManager.Instance.GetCharacter(baseId).GetLastEvolCharId();

		if (condCharId != correctId)
			m_CharID = charId;
		else
			m_CharID = DBManager.Instance.GetCharacter(baseId).Ch_ID;
	}

	void Update()
	{
		// 데이터 검사 : 최선 순 + 최신 순 데이터를 가져 올 때 까지
		if (m_Waiting && m_LoadedBestList && m_LoadedList)
		{
			ReloadList();
			m_Waiting = false;
		}
	}

	// 타이틀 설정
	void SetTitle()
	{
		// The title always shows the last evolution's thumbnail and name, whichever form m_CharID
		// holds.
		var chLastId = DBManager.Instance.GetCharacter(m_CharID).GetLastEvolCharId();
		InvenCard icc = new InvenCard(0, chLastId, 1);
		Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(m_CharIcon, icc, false);
		m_CharNameLabel.text = DBManager.Instance.GetText(icc.CharInfo.Ch_Name_ID);
	}

	// 게시물 통신
	void ReqBoardItem()
	{
		m_Waiting = true;
		m_LoadedBestList = false;
		m_LoadedList = false;

		// Taken after the caller's ClearList, so it is normally 0 here.
		m_ContentCnt = m_Contents.Count;

		ReqBest();
		ReqList();
	}

	// 전투력 순 통신
	void ReqBest()
	{
		CS_BBS_List_Best bestMsg = new CS_BBS_List_Best();
		bestMsg.player_id = m_CharID;

		NetworkManager.Instance.ReqSendMsg(bestMsg);
	}

	// 최신 순 통신
	void ReqList()
	{
		CS_BBS_List listMsg = new CS_BBS_List();
		listMsg.player_id = m_CharID;

		if (m_SortRecommendRadioBtn.isChecked)
		{
			// 추천 순
			listMsg.sort = 0;
			// Recommend sort pages by offset, backing off 5 entries: with 12 posts loaded it asks
			// from 7, and the repeated entries are merged by ArrangeContentList.
			listMsg.sort_value = Mathf.Max(m_Contents.Count - 5, 0);
		}
		else
		{
			// 최신 순
			listMsg.sort = 1;
			// Newest sort pages by the sid of the last loaded post, or 0 for the first page.
			listMsg.sort_value = (m_Contents.Count == 0) ? 0 : m_Contents[m_Contents.Count - 1].BBS_sid;
		}

		NetworkManager.Instance.ReqSendMsg(listMsg);
	}

	// 리스트 초기화
	void ClearList()
	{
		m_BestContents.Clear();
		m_Contents.Clear();

		m_ContectItems.Clear();
		m_DragTable.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();

		ForumListItem[] items = m_DragTable.GetComponentsInChildren<ForumListItem>(true);
		foreach (var item in items)
			DestroyImmediate(item.gameObject);
	}

	// 전투력 순 리스트
	void OnRecv_SC_BBS_List_Best(SC_BBS_List_Best msg, int attachedInfoStartOffset)
	{
		var typeSize = CNetConverter.GetSize<BBS>();

		m_BestContents.Clear();

		for (int i=0; i<msg.count; ++i)
		{
			// Record i is read from RecvBuf at the attached offset plus i record sizes, so
			// msg.count records follow the header back to back.
			var bbs = CNetConverter.ByteArrayToObject<BBS>(NetworkManager.Instance.RecvBuf, attachedInfoStartOffset + i*typeSize);
			m_BestContents.Add(new BBSData(bbs, eBBSDataType.BEST));
		}

		m_LoadedBestList = true;
	}

	// 최신 순 리스트
	void OnRecv_SC_BBS_List(SC_BBS_List msg, int attachedInfoStartOffset)
	{
		var typeSize = CNetConverter.GetSize<BBS>();

		// Appends rather than clearing, so a "more" page adds to the posts already loaded.
		for(int i=0; i<msg.count; ++i)
		{
			var bbs = CNetConverter.ByteArrayToObject<BBS>(NetworkManager.Instance.RecvBuf, attachedInfoStartOffset + i*typeSize);
			m_Contents.Add(new BBSData(bbs, eBBSDataType.NORM));
		}

		m_LoadedList = true;
	}

	// 리스트 아이템 생성
	GameObject CreateNewItem(int index)
	{
		GameObject go = Instantiate(m_ListItemPrefab) as GameObject;
		go.transform.parent = m_DragTable.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		go.GetComponent<UIButtonMessage>().target = this.gameObject;
		// Two-digit names, such as 3 giving "03", keep names in row order for positions below 100.
		go.name = string.Format("{0:d2}", index);

		return go;
	}

	// 리스트 세팅
	void ReloadList()
	{
		ArrangeContentList();
		ApplyBestWithContents();

		var contecCnt = 0;

		for (int i = 0; i < m_BestContents.Count; ++i)
		{
			// The counter is tested before it is incremented, so the first row is ODD with key 1,
			// and best rows, normal rows and the more row alternate as one sequence.
			m_BestContents[i].ListType = (contecCnt++ % 2 == 0) ? eBBSListType.ODD : eBBSListType.EVEN;

			if (m_ContectItems.ContainsKey(contecCnt) == false)
				m_ContectItems[contecCnt] = CreateNewItem(contecCnt);

			GameObject items = m_ContectItems[contecCnt];
			items.GetComponent<ForumListItem>().BBSData = m_BestContents[i];
		}

		for (int i = 0; i < m_Contents.Count; ++i)
		{
			m_Contents[i].ListType = (contecCnt++ % 2 == 0) ? eBBSListType.ODD : eBBSListType.EVEN;

			if (m_ContectItems.ContainsKey(contecCnt) == false)
				m_ContectItems[contecCnt] = CreateNewItem(contecCnt);

			GameObject items = m_ContectItems[contecCnt];
			items.GetComponent<ForumListItem>().BBSData = m_Contents[i];
		}
		
		m_more.ListType = (contecCnt++ % 2 == 0) ? eBBSListType.ODD : eBBSListType.EVEN;

		// If the page added nothing after deduplication and trimming, the sentinel becomes NOMORE
		// and clicking it does nothing.
		if (m_Contents.Count == m_ContentCnt)
		{
			m_more.DataType = eBBSDataType.NOMORE;
			m_more.Message = DBManager.Instance.GetText("ui_forum_list_none");
		}
		else
		{
			m_more.DataType = eBBSDataType.MORE;
			m_more.Message = DBManager.Instance.GetText("ui_forum_list_see");
		}

		if (m_ContectItems.ContainsKey(contecCnt) == false)
			m_ContectItems[contecCnt] = CreateNewItem(contecCnt);

		GameObject moreItem = m_ContectItems[contecCnt];
		moreItem.GetComponent<ForumListItem>().BBSData = m_more;

		m_DragTable.Reposition();
	}

	// 컨텐츠 정렬
	void ArrangeContentList()
	{
		bool isRecomend = m_SortRecommendRadioBtn.isChecked;

		var arrangeContents = new List<BBSData>();
		// When a sid repeats, the first entry is kept and its ReccomendCnt is raised to the
		// highest count seen for that sid.
		var contentsDic = new Dictionary<long, BBSData>();

		foreach (var content in m_Contents)
		{
			if (contentsDic.ContainsKey(content.BBS_sid))
			{
				// dictionary에 이미 존재한다면 추천 수 더 높은 값
				contentsDic[content.BBS_sid].ReccomendCnt = System.Math.Max(contentsDic[content.BBS_sid].ReccomendCnt, content.ReccomendCnt);
			}
			else
			{
				contentsDic[content.BBS_sid] = content;
			}
		}

		foreach (var content in contentsDic.Values)
			arrangeContents.Add(content);

		if (isRecomend)
			arrangeContents.Sort(SortByRec);
		else
			arrangeContents.Sort(SortByNew);

		const int maxContents = 10;
		// Caps the list at the snapshot plus one page of 10: with m_ContentCnt 10, at most 20
		// posts are kept after sorting.
		int contentCnt = m_ContentCnt + maxContents;
		if (arrangeContents.Count > contentCnt)
			arrangeContents.RemoveRange(contentCnt, arrangeContents.Count-contentCnt);

		m_Contents.Clear();
		m_Contents.AddRange(arrangeContents);
	}

	// 컨텐츠와 Best컨텐츠 정보 적용
	void ApplyBestWithContents()
	{
		Dictionary<long, BBSData> bestContentsDic = new Dictionary<long, BBSData>();

		foreach (var bestContent in m_BestContents)
			bestContentsDic[bestContent.BBS_sid] = bestContent;

		// Best entries take the recommend count of the matching normal post, so a post shown in
		// both places displays one figure.
		foreach (var content in m_Contents)
		{
			// best에 콘텐츠가 존재한다면
			if (bestContentsDic.ContainsKey(content.BBS_sid))
			{
				// best의 값을 최신의 추천수로 바꾼다
				bestContentsDic[content.BBS_sid].ReccomendCnt = content.ReccomendCnt;
			}
		}
	}

	/// <summary>
	/// Orders by recommend count, highest first, and breaks ties with SortByNew.
	/// </summary>
	public static int SortByRec(BBSData a, BBSData b) 
	{
		if (a.ReccomendCnt == b.ReccomendCnt)
			return SortByNew(a, b);

		return (a.ReccomendCnt > b.ReccomendCnt) ? -1 : 1;
	}

	public static int SortByNew(BBSData a, BBSData b)
	{
		// Negated so a greater RegistDate string comes first, which is the newest only when date
		// strings compare in time order.
		return string.Compare(a.RegistDate, b.RegistDate) * -1;
	}

	// 리스트 아이템 프리팹 클릭 콜백 함수
	void OnClickBody(GameObject obj)
	{
		// 더보기
		if (obj.GetComponent<ForumListItem>().BBSData.DataType == eBBSDataType.MORE)
		{
			m_Waiting = true;
			m_LoadedList = false;

			m_ContentCnt = m_Contents.Count;

			ReqList();
		}
	}

	// 삭제 버튼 클릭
	public void OnClickDelBtn(BBSData bbs)
	{
		// The delete is sent only after the user confirms the yes/no box.
		MsgBoxManager.Instance.MsgBoxYN.Open(	
				() => {
							SendBBSDel(bbs);
					},
				"ui_forum_button_characterforum",
				"ui_forum_popup_delete"
			);
	}

	// 게시물 요청
	void SendBBSDel(BBSData bbs)
	{
		CS_BBS_Del msg = new CS_BBS_Del();
		msg.bbs_sid = bbs.BBS_sid;

		NetworkManager.Instance.ReqSendMsg(msg);
	}

	// 게시물 요청에 대한 응답
	void OnRecv_SC_BBS_Del(SC_BBS_Del msg)
	{
		// Result 0 rebuilds the list from the first page; results 1 and 2 only show a notice.
		if (msg.result == 0)
		{
			ClearList();
			ReqBoardItem();
		}

		if (msg.result == 1)
		{
			MsgBoxManager.Instance.MsgBoxNotice.Open(
					null,
					"ui_forum_button_characterforum",
					"err3"
				);
		}
		else if (msg.result == 2)
		{
			MsgBoxManager.Instance.MsgBoxNotice.Open(
					null,
					"ui_forum_button_characterforum",
					"err5"
				);
		}
	}

	// 추천 버튼 클릭
	public void OnClickReccomendBtn(BBSData bbs)
	{
		CS_BBS_Recommend msg = new CS_BBS_Recommend();
		msg.bbs_sid = bbs.BBS_sid;

		NetworkManager.Instance.ReqSendMsg(msg);
	}

	// 추천 버튼 클릭에 대한 응답
	void OnRecv_SC_BBS_Recommend(SC_BBS_Recommend msg)
	{
		// A successful recommend both shows a notice and reloads from the first page so the counts
		// refresh.
		if (msg.result == 0)
		{
			MsgBoxManager.Instance.MsgBoxNotice.Open(
					null,
					"ui_forum_button_characterforum",
					"ui_forum_popup_recommend"
				);

			ClearList();
			ReqBoardItem();
		}

		// error
		if (msg.result == 1)
		{
			MsgBoxManager.Instance.MsgBoxNotice.Open(
					null,
					"ui_forum_button_characterforum",
					"err"
				);
		}
		// 이미 추천 한 건
		else if (msg.result == 2)
		{
			MsgBoxManager.Instance.MsgBoxNotice.Open(
					null,
					"ui_forum_button_characterforum",
					"ui_forum_popup_overlap"
				);
		}
	}

	// 게시물 작성 도중 유효값 체크
	char OnValidateForumContents(string currentText, char c ) 
	{
		// Rejects the character by returning '\0' once the byte length reaches maxChars and a
		// weighted length, characters plus half the extra bytes, does too: 10 characters taking 16
		// bytes weigh (16-10)/2+10 = 13.
		byte[] currentByteArray = Util.GetBytes(currentText);

		if (currentByteArray.Length >= m_Write.maxChars && 
						(currentByteArray.Length - currentText.Length) / 2 + currentText.Length >= m_Write.maxChars)
		{
			return '\0';
		}

		return c;
	}

	// 게시물 작성 버튼 클릭
	void OnClickWriteBtn()
	{
		// Later checks and the sent text use the stripped string, not the raw input.
		string strippedOutput = NGUITools.StripSymbols(m_Write.text);

		// 예외 체크 : null || Empty
		if (string.IsNullOrEmpty(strippedOutput.Trim()))
		{
			m_Write.text = string.Empty;
			m_Write.defaultText = DBManager.Instance.GetText("ui_forum_input_opinion");
			return;
		}

		// 예외 체크 : * || 금칙어
		if (DBManager.Instance.IsProhibited(strippedOutput, false, true))
		{
			m_Write.text = DBManager.Instance.RemoveProhibited(strippedOutput);
			MsgBoxManager.Instance.MsgBoxNotice.Open(
					null,
					"ui_forum_button_characterforum", 
					"ui_forum_popup_impossible"
				);
			return;
		}

		// Text made only of '*' and whitespace is dropped like empty input.
		if (string.IsNullOrEmpty(strippedOutput.Replace("*", string.Empty).Trim())) 
		{
			m_Write.text = string.Empty;
			m_Write.defaultText = DBManager.Instance.GetText("ui_forum_input_opinion");
			return;
		}
		// 게시물 작성
		CS_BBS_Add msg = new CS_BBS_Add();
		byte[] messageAryByte = Util.GetBytes(strippedOutput);
		
		// msg.message is a fixed buffer; text whose encoded bytes exceed it is refused rather than
		// cut off.
		if (msg.message.Length < messageAryByte.Length)
		{
			MsgBoxManager.Instance.MsgBoxNotice.Open(
					null,
					"ui_forum_button_characterforum",
					"ui_forum_input_opinion"
				);
			return;
		}

		CNetConverter.ByteCopy(messageAryByte, msg.message, messageAryByte.Length);
		msg.player_id = m_CharID;

		NetworkManager.Instance.ReqSendMsg(msg);
	}

	// 게시물 작성 버튼 클릭에 대한 응답
	void OnRecv_SC_BBS_Add(SC_BBS_Add msg)
	{
		// The input is cleared whatever the result, including errors.
		m_Write.text = string.Empty;
		m_Write.defaultText = DBManager.Instance.GetText("ui_forum_input_opinion");

		if (msg.result == 0)
		{
			// 작성 성공
			MsgBoxManager.Instance.MsgBoxNotice.Open(
					null,
					"ui_forum_button_characterforum",
					"ui_forum_popup_complete"
				);

			ClearList();
			ReqBoardItem();
		}
		// Error
		else if (msg.result == 1)
		{
			MsgBoxManager.Instance.MsgBoxNotice.Open(
					null,
					"ui_forum_button_characterforum",
					"err3"
				);
		}
		// 중복 작성 방지
		else if (msg.result == 2)
		{
			MsgBoxManager.Instance.MsgBoxNotice.Open(
					null,
					"ui_forum_button_characterforum",
					"ui_forum_popup_repeat_error"
				);
		}
		// 악성 유저 작성 금지
		else if (msg.result == 3)
		{
			MsgBoxManager.Instance.MsgBoxNotice.Open(
					null,
					"ui_forum_popup_sanctions_title",
					"ui_forum_popup_sanctions"
				);
		}
		// 직전 작성한 내용과 동일
		else if (msg.result == 4)
		{
			MsgBoxManager.Instance.MsgBoxNotice.Open(
					null,
					"ui_forum_button_characterforum",
					"ui_forum_error_equal"
				);
		}
	}

	public void AppBackButtonClick()
	{
		// Closing through Open(false) runs the close animation; the end callback from Init then
		// deactivates the panel, which triggers OnDisable's cleanup.
		Open(false);
	}
}
