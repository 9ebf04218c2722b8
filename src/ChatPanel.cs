/*
 * Drives a chat window: it opens and closes with tweens, shows the channel, notices and messages
 * in a scrolling table, and sends chat, channel-join and chat-switch requests through
 * ChatNetworkManager. Incoming messages enter through PrintChatMessage into a wait queue, and a
 * coroutine moves them one per frame into list items. Each table reposition then decides whether
 * to spring the view to the newest line. On destroy the shown messages go back to
 * ChatNetworkManager, and the next Open pops them in again, scrolled to the start. The normal and
 * club checkboxes set a current mode that the switch button and write box reflect, and a slider
 * sets a saved background alpha.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//클럽채팅 버튼이 파괴되지 않도록 write상자 옆에 따로 생성안하였며, 클럽채팅 버튼 누를시 현재 준비 중이라는 서버 전송 메시지 처리를 임시로 클라에서 한다.

public class ChatPanel : MonoBehaviour
{
	public List< SimpleComeOutBehaviour > m_ComeOutObjList;
	public GameObject m_MiniChatPrefab;

	public UICheckbox m_ChatNormalChk;		// 채팅 설정 - 일반채팅
	public UICheckbox m_ChatClubChk;		// 채팅 설정 - 클럽채팅

	public UIDraggablePanel m_DragPanel;
	public UITable m_DragTable;
	public GameObject m_ListItemPrefab;

	public UIInput m_Write;
	public UILabel m_WriteInput;
	public UIInput m_ChNum;

	public UIButtonMessage m_ChangeChBtn;
	public UIButtonMessage m_SwitchBtn;

	public UISprite m_SwitchBtnBg;
	public UILabel m_SwitchBtnLabel;

	public UILabel m_EnableClub;
	public UILabel m_DisableClub;
	public UILabel m_EnableChNum;
	public UILabel m_DisableChNum;
	public UILabel m_TranLabel;

	public UISprite m_Bg;

	public ChatNoticePopup m_ChatNoticePopup;	// 채팅 공지 팝업
	public ChatUserInfoPopup m_ChatUserInfoPopup;	// 채팅 유저정보 팝업
	public ChatCardInfoPopup m_ChatCardInfoPopup;	//채팅 사용자 카드 정보(체팅 팝업)
	public ChatStoneInfoPopup m_ChatStoneInfoPopup;	//채팅 스톤 정보(체팅 팝업)
	
	public UISlider m_TransSlider;
	const float c_Disable_alpha = 0.6f;
	const float c_Enable_alpha = 1.0f;
	const float c_Max_alpha = 0.8f;
	const float c_Min_alpha = 0.2f;

	public List< UILabel > m_NoticeLabels = new List< UILabel >();
	public List< GameObject > m_NoticeBtns = new List< GameObject >();

	bool m_IsInit = false;
	
	Color m_SwitchBtnClubColor = new Color( 146.0f/255.0f, 177.0f/255.0f, 1.0f );
	Color m_SwitchBtnNormalColor = new Color( 1.0f, 148.0f/255.0f, 96.0f/255.0f );

	eChatType m_CurrentChatMode = eChatType.NORMAL;

	float m_befBarSize = 0;
	/// <summary>
	/// Queue filled by PrintChatMessage and drained in order, one message per frame, by
	/// AddItemCouroutine.
	/// </summary>
	List< ChatMessage > m_WaitMsg = new List< ChatMessage > ();
	/// <summary>
	/// Shown items, oldest first; AddItem trims the front, and OnDestroy saves their messages.
	/// </summary>
	List< ChatListItem > m_ContentItems = new List< ChatListItem >();

	bool m_ForwardScroll;
	bool m_OnPopMessage;

	/// <summary>
	/// Counter that names each new item, so creation order is kept in the item names.
	/// </summary>
	int m_ContentIndex;

	const string c_SaveTransparent = "SaveTransparent";
	float m_SavedTransparent = 1.0f;

	void OnEnable()
	{
		AppBackButtonManager.Instance.AddObject( this );
	}
	
	void OnDisable()
	{
		AppBackButtonManager.Instance.RemoveObject( this );
	}
	
	/// <summary>
	/// Wires callbacks once; m_IsInit makes repeat calls no-ops, and Open calls it before anything
	/// else.
	/// </summary>
	void Init()
	{
		if( false == m_IsInit )
		{
			// Once the first come-out object finishes closing, the whole panel is deactivated,
			// which also stops the running coroutine.
			m_ComeOutObjList[ 0 ].OnEndCloseFunc = () =>{ gameObject.SetActive( false ); };

			m_ChatNormalChk.onStateChange = OnActivateNormal;		// 일반채팅애 대해서 켰을 경우에 대해서만 나오는 채팅창 버튼
			m_ChatClubChk.onStateChange = OnActivateClub;			// 클럽채팅에 대해서 켰을 경우에 대해서만 나오는 채팅창 버튼

			m_DragTable.onReposition = OnRepositionTable;
			m_Write.validator = OnValidateChatContents;
			m_Write.onSubmit = OnSubmitChat;

			m_IsInit = true;
		}
	}

	//---------------------------------------------------------------------------------------------------
	// Function         : Open
	// Desc				: UI 활성화
	// Arg				: flag - UI 활성화 유무
	// Return			: null
	//---------------------------------------------------------------------------------------------------
	public void Open( bool flag )
	{
		Init();

		if( true == flag )
		{
			gameObject.SetActive( true );

			m_Write.text = string.Empty;
			m_Write.defaultText = SingletonBehaviour< DBManager >.Instance.GetText( "ch_chat_message_input" );
			
			m_ChatNormalChk.isChecked = SingletonBehaviour< ChatNetworkManager >.Instance.NormalChatF;
			m_ChatClubChk.isChecked = SingletonBehaviour< ChatNetworkManager >.Instance.ClubChatF;
			// Normal chat takes priority over club; with both off the mode is SYSTEM, which
			// SetSwitchBtnState treats as read-only.
			m_CurrentChatMode = m_ChatNormalChk.isChecked? eChatType.NORMAL : ( m_ChatClubChk.isChecked? eChatType.CLUB : eChatType.SYSTEM );

			SetTitle();

			foreach( SimpleComeOutBehaviour go in m_ComeOutObjList )
			{
				go.setOpen();
			}

			m_DragPanel.GetComponent< TweenAlpha >().Reset();
			m_DragPanel.GetComponent< TweenAlpha >().Play( true );

			m_DragPanel.transform.parent.gameObject.GetComponent< TweenAlpha >().Reset();
			m_DragPanel.transform.parent.gameObject.GetComponent< TweenAlpha >().Play( true );

			m_ForwardScroll = false;

			// Messages saved by an earlier OnDestroy come back here; m_OnPopMessage makes the next
			// reposition show them from the top.
			List< ChatMessage > cm = SingletonBehaviour< ChatNetworkManager >.Instance.PopMessage();
			foreach( ChatMessage m in cm )
			{
				m_OnPopMessage = true;
				AddItem( m );
				m_DragTable.Reposition();
			}

			// Deactivating the GameObject stops this coroutine, so each reopen after a close
			// starts a fresh one.
			StartCoroutine( AddItemCouroutine() );

			// The saved value defaults to 1.0 when nothing was stored under the option key.
			m_SavedTransparent = PlayerPrefs.GetFloat( Singleton<OptionManager>.Instance.GetPlayerPrefsKey( c_SaveTransparent ), 1.0f );
			m_TransSlider.sliderValue = m_SavedTransparent;
		}
		else
		{
			CloseAllSubPopup();

			m_DragPanel.GetComponent< TweenAlpha >().Play( false );
			m_DragPanel.transform.parent.gameObject.GetComponent< TweenAlpha >().Play( false );

			foreach( SimpleComeOutBehaviour go in m_ComeOutObjList )
			{
				go.setClose();
			}
		}
	}

	void OnDestroy()
	{
		// Hands the current messages back so a later panel can show them again through PopMessage.
		List< ChatMessage > cmSaveForLater = new List< ChatMessage >();
		
		foreach( ChatListItem li in m_ContentItems )
		{
			cmSaveForLater.Add( li.ChatMessage );
		}
		
		SingletonBehaviour< ChatNetworkManager >.Instance.PushMessage( cmSaveForLater );
	}

	//---------------------------------------------------------------------------------------------------
	// Function         : SetTitle
	// Desc				: Notice 를 Title 에 그려준다.
	// Arg				: null
	// Return			: null
	//---------------------------------------------------------------------------------------------------
	void SetTitle()
	{
		m_EnableChNum.text = SingletonBehaviour< ChatNetworkManager >.Instance.Channel.ToString();
		m_DisableChNum.text = SingletonBehaviour< ChatNetworkManager >.Instance.Channel.ToString();
		m_EnableClub.text = SingletonBehaviour< DBManager >.Instance.GetText( "ch_chat_club_title" );
		m_DisableClub.text = SingletonBehaviour< DBManager >.Instance.GetText( "ch_chat_club_title" );
		
		List< string > ni = SingletonBehaviour< ChatNetworkManager >.Instance.Notice;
		int ListIndex = 0;
		string text = null;
		// Label 0 always gets the fixed notice heading, and later labels take notices in order,
		// cut at the first newline. With 3 labels and one notice "A\nB", the labels read heading,
		// "A", "". m_NoticeBtns must be at least as long as m_NoticeLabels, and a button shows
		// only when its label is not blank.
		for( int i = 0; i < m_NoticeLabels.Count; ++i )
		{
			if( 0 == i ){
				text = SingletonBehaviour< DBManager >.Instance.GetText( "ch_chat_notice_1st" );
			}
			else if( ListIndex >= ni.Count )
			{
				text = string.Empty;
			}
			else
			{
				text = ni[ ListIndex++ ];
				if( text.IndexOf( '\n' ) >= 0 ){
					text = text.Substring( 0, text.IndexOf( '\n' ) );
				}
			}

			m_NoticeLabels[ i ].text = text;
			m_NoticeBtns[ i ].SetActive( !string.IsNullOrEmpty( text.Trim() ) );
		}
	}

	//---------------------------------------------------------------------------------------------------
	// Function         : OnValidateChatContents
	// Desc				: Write 에서 글을 쓸때 검사하여 필터링이 되도록 한다.
	// Arg				: currentText - 현재 text, c - 입력하려는 text
	// Return			: null
	//---------------------------------------------------------------------------------------------------
	char OnValidateChatContents( string currentText, char c )
	{
		byte[] b = Util.GetBytes( currentText );
		// A character is rejected (returns '\0') only when both tests reach maxChars. With
		// maxChars 20 and 10 characters encoding to 30 bytes: 30 >= 20, and (30-10)/2 + 10 = 20 >=
		// 20, so the character is refused.
		if( b.Length >= m_Write.maxChars && ((b.Length - currentText.Length) / 2) + currentText.Length >= m_Write.maxChars ){
			return '\0';
		}
		
		return c;
	}
	
	void OnClickChangeChBtn()
	{
		m_ChNum.selected = true;
	}
	
	public void PrintChatMessage( ChatMessage cm )
	{ m_WaitMsg.Add( cm ); }

	IEnumerator AddItemCouroutine()
	{
		while( true )
		{
			if( m_WaitMsg.Count == 0 ){
				yield return new WaitForSeconds( 0.1f );
				continue;
			}
			
			ChatMessage cm = m_WaitMsg[ 0 ];
			// Follows the newest line when the view is already near the bottom (above 0.95) or the
			// message is the player's own non-system chat.
			m_ForwardScroll = (m_DragPanel.verticalScrollBar.scrollValue > 0.95 || (cm.IsMine && (cm.ChatType != eChatType.SYSTEM)));
			AddItem( cm );
			
			m_WaitMsg.Remove( cm );
			m_DragTable.Reposition();
			
			yield return null;
		}
	}
	
	void AddItem( ChatMessage cm )
	{
		// A channel-enter message refreshes both channel labels and is still added as an item.
		if( eChatType.SYSTEM == cm.ChatType && eChatSystemType.CHANNEL_ENTER == cm.ChatSystemType )
		{
			m_EnableChNum.text = SingletonBehaviour< ChatNetworkManager >.Instance.Channel.ToString();
			m_DisableChNum.text = SingletonBehaviour< ChatNetworkManager >.Instance.Channel.ToString();
		}
		
		// A clear message removes every item and adds nothing itself.
		if ( eChatType.SYSTEM == cm.ChatType && eChatSystemType.CLEAR == cm.ChatSystemType )
		{
			foreach( ChatListItem li in m_ContentItems )
			{
				DestroyImmediate( li.gameObject );
			}
			m_ContentItems.Clear();
			return;
		}
		
		GameObject go = CreateNewItem();
		
		ChatListItem cli = go.GetComponent< ChatListItem >();
		cli.SetData( cm );
		
		// The check runs before the add, so the list settles at 101 items. At 101 the oldest is
		// removed (100), then the new one is added (101).
		if( m_ContentItems.Count > 100 )
		{
			ChatListItem old = m_ContentItems[ 0 ];
			m_ContentItems.RemoveAt(0);
			DestroyImmediate( old.gameObject );
		}
		
		m_ContentItems.Add( cli );
	}
	
	void OnRepositionTable()
	{
		// Rebuilds the table's collider to match the new content bounds.
		NGUITools.AddWidgetCollider( m_DragTable.gameObject );

		if( m_OnPopMessage )
		{	// 채팅내용을 팝업에서 갖고 왔을 때는 항상 처음 채팅내용에서 부터 보여지도록 master 수정 
			if( m_DragPanel.shouldMoveVertically ) m_DragPanel.SetDragAmount( 0, 1, false );
			
			m_OnPopMessage = false;
		}
		
		Bounds b = m_DragPanel.bounds;
		Vector4 clip = m_DragPanel.panel.clipRange;
		
		// Scrolls when asked to, or when the bar size has just dropped from 1 below 1, which
		// happens when the content first outgrows the view.
		if( m_ForwardScroll || (m_befBarSize == 1 && m_DragPanel.verticalScrollBar.barSize < 1) )
		{
			Vector3 pos = m_DragPanel.gameObject.transform.localPosition;
			
			// Zero-width or zero-height bounds mean there is nothing to align, so the method
			// leaves m_befBarSize unchanged.
			if( b.min.x == b.max.x || b.min.y == b.max.y ){
				return;
			}
			
			float halfHeight = clip.w * 0.5f;
			float bottom = b.min.y + halfHeight;
			
			// Moves the panel so the content bottom meets the clip bottom. For example, clip.y 0,
			// clip.w 400 and b.min.y -600 give bottom -400, so pos.y rises by 400.
			pos.y += clip.y - bottom;
			SpringPanel.Begin( m_DragPanel.gameObject, pos, 10.0f );
		}
		else
		{	// m_ForwardScroll 이 false일때 예외처리
			Vector3 pos = m_DragPanel.gameObject.transform.localPosition;
			// Content shorter than the clip height is pinned with scrollValue 1.
			if( b.max.y - b.min.y < clip.w ){
				m_DragPanel.verticalScrollBar.scrollValue = 1;
			}
		}
		
		// Stored for the 1-to-below-1 test on the next reposition.
		m_befBarSize = m_DragPanel.verticalScrollBar.barSize;
	}
	
	GameObject CreateNewItem()
	{
		GameObject go = Instantiate( m_ListItemPrefab ) as GameObject;

		go.transform.parent = m_DragTable.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		// Zero-padded to eight digits, so names compare as strings in creation order, e.g.
		// "00000012" before "00000100".
		go.name = string.Format( "{0:d8}", m_ContentIndex++ );

		return go;
	}

	void OnClickSwitchBtn()
	{
		// Switches only to a chat type whose checkbox is on; otherwise the mode stays and only the
		// visuals are refreshed.
		if( eChatType.NORMAL == m_CurrentChatMode )
		{
			if( m_ChatClubChk.isChecked ) m_CurrentChatMode = eChatType.CLUB;
		}
		else
		{	// 일반
			if( m_ChatNormalChk.isChecked ) m_CurrentChatMode = eChatType.NORMAL;
		}
		
		SetSwitchBtnState();
	}

	void SetSwitchBtnState()
	{
		// With both chat types off, the switch button and write box are disabled and dimmed to
		// 0.6.
		if( eChatType.SYSTEM == m_CurrentChatMode )
		{
			m_SwitchBtnBg.color = m_SwitchBtnNormalColor;
			m_SwitchBtnLabel.text = string.Format(SingletonBehaviour< DBManager >.Instance.GetText( "ch_chat_normal_channel_button" ), 
			                                      SingletonBehaviour< ChatNetworkManager >.Instance.Channel);
			m_SwitchBtn.enabled = false;
			m_Write.enabled = false;
		}
		else
		{
			m_SwitchBtn.enabled = true;
			m_Write.enabled = true;
			if( eChatType.NORMAL == m_CurrentChatMode )
			{	// 일반
				m_SwitchBtnBg.color = m_SwitchBtnNormalColor;
				m_SwitchBtnLabel.text = string.Format(SingletonBehaviour< DBManager >.Instance.GetText( "ch_chat_normal_channel_button" ), 
				                                      SingletonBehaviour< ChatNetworkManager >.Instance.Channel);
			}
			else
			{	// 클럽
				m_SwitchBtnBg.color = m_SwitchBtnClubColor;
				m_SwitchBtnLabel.text = SingletonBehaviour< DBManager >.Instance.GetText( "ch_chat_club_channel_button" );
			}
		}

		SetAlphaGroup( m_SwitchBtn.gameObject, m_SwitchBtn.enabled? c_Enable_alpha : c_Disable_alpha );
		SetAlphaGroup( m_Write.gameObject, m_Write.enabled? c_Enable_alpha : c_Disable_alpha );
	}

	void SetAlphaGroup( GameObject obj, float alp )
	{
		List< UIWidget > li = new List<UIWidget>( obj.GetComponentsInChildren<UIWidget>() );
		foreach( UIWidget item in li ){
			item.alpha = alp;
		}
	}
	
	void OnActivateNormal( bool state )
	{
		SingletonBehaviour< ChatNetworkManager >.Instance.NormalChatF = state;
		m_CurrentChatMode = m_ChatNormalChk.isChecked? eChatType.NORMAL : ( m_ChatClubChk.isChecked? eChatType.CLUB : eChatType.SYSTEM );
		SetSwitchBtnState();
		
		// Channel changing is allowed only while normal chat is on.
		m_ChangeChBtn.enabled = state;
		SetAlphaGroup( m_ChangeChBtn.gameObject, m_ChangeChBtn.enabled? c_Enable_alpha : c_Disable_alpha );
		
		CS_Talk_Switch switchTalk = new CS_Talk_Switch();
		switchTalk.type = 0; // 일반 0, 클럽 1
		switchTalk.on = (byte)( state ? 1 : 0 );
		SingletonBehaviour< ChatNetworkManager >.Instance.ReqSendMsg( switchTalk );
	}

	void OnActivateClub( bool state )
	{
		// Turning club chat on is undone at once and a notice is shown; turning it off does
		// nothing here.
		if( state )
		{	//클럽 체팅 기능 막기
			m_ChatClubChk.isChecked = false;
			
			if( null != MsgBoxManager.Instance ) MsgBoxManager.Instance.MsgBoxNotice.Open( null, "ui_club_main", "ui_club_main_dev", null, null, false );
			else if( null != PopupPanelManager.Instance ) PopupPanelManager.Instance.MsgBoxNotice.Open( null, "ui_club_main", "ui_club_main_dev", null, null, false );
			
			return;
		}
	}
	
	void OnSubmitChNum( string channelNum )
	{
		m_ChNum.text = string.Empty;
		m_ChNum.defaultText = string.Empty;
		
		// An empty entry, or the channel already joined, sends no request; the input is cleared
		// either way.
		if( string.IsNullOrEmpty( channelNum ) ||
		    SingletonBehaviour< ChatNetworkManager >.Instance.Channel.ToString().Equals( channelNum ) ){
			return;
		}
		
		CS_Channel_Join cj = new CS_Channel_Join();
		cj.channel = long.Parse( channelNum );
		SingletonBehaviour< ChatNetworkManager >.Instance.ReqSendMsg( cj );
	}

	void OnSubmitChat( string chatMsg )
	{
		chatMsg = NGUITools.StripSymbols( chatMsg );
		
		// Blank input after symbol stripping resets the box and sends nothing.
		if( string.IsNullOrEmpty( chatMsg.Trim() ) )
		{
			m_Write.text = string.Empty;
			m_Write.defaultText = SingletonBehaviour< DBManager >.Instance.GetText( "ch_chat_message_input" );
			return;
		}
		
		// A message with prohibited words is not sent; the cleaned text goes back into the box for
		// the player to edit.
		if( SingletonBehaviour< DBManager >.Instance.IsProhibited( chatMsg, false, true ) )
		{
			chatMsg = SingletonBehaviour< DBManager >.Instance.RemoveProhibited( chatMsg );
			m_Write.text = chatMsg;
			
			if( null != MsgBoxManager.Instance ) MsgBoxManager.Instance.MsgBoxNotice.Open( null, string.Empty, "ui_forum_popup_impossible", null, null, false );
			else if( null != PopupPanelManager.Instance ) PopupPanelManager.Instance.MsgBoxNotice.Open( null, string.Empty, "ui_forum_popup_impossible", null, null, false );

			return;
		}
		
		
		// Text made only of asterisks and spaces is treated as empty.
		if( string.IsNullOrEmpty( chatMsg.Replace("*", string.Empty).Trim() ) )
		{
			m_Write.text = string.Empty;
			m_Write.defaultText = SingletonBehaviour< DBManager >.Instance.GetText( "ch_chat_message_input" );
			return;
		}
		
		C2C_Talk cl = new C2C_Talk();
		{	// 닉네임도 인코딩해서 치환해야 랙걸렸을 때 제대로 된다.
			byte[] nickname = Util.GetBytes( SingletonBehaviour< PlayerAssetManager >.Instance.NickName );
			// Nickname and message are encoded with Util.GetBytes and copied into the packet's
			// fixed byte fields.
			CNetConverter.ByteCopy( nickname, cl.nickname, nickname.Length );
		}
		
		byte[] b = Util.GetBytes( chatMsg );
		CNetConverter.ByteCopy( b, cl.chat, b.Length );

		SingletonBehaviour< ChatNetworkManager >.Instance.ReqSendMsg( cl );
		
		m_Write.text = string.Empty;
		m_Write.defaultText = SingletonBehaviour< DBManager >.Instance.GetText( "ch_chat_message_input" );
	}
	
	public float Transparent
	{
		get{ return m_SavedTransparent; }
		set
		{	PlayerPrefs.SetFloat( Singleton<OptionManager>.Instance.GetPlayerPrefsKey( c_SaveTransparent ), value );
			m_SavedTransparent = value;
		}
	}
	
	void OnSliderChange( float val )
	{
		// Maps slider 0..1 to background alpha 0.2..0.8. A value of 0.5 gives alpha 0.5 and label
		// "50", and 1 gives 0.8 and "80".
		float alpha = Mathf.Lerp( c_Min_alpha, c_Max_alpha, val );
		Transparent = val;
		SetAlphaGroup( m_Bg.gameObject, alpha );
		
		m_TranLabel.text = Mathf.FloorToInt( alpha*100 ).ToString();
	}
	
	// 채팅창 첫줄에 대한 정보가 팝업으로 나타난다.
	public void OpenLink( ChatMessage msg )
	{
		CloseAllSubPopup();
		
		if( eChatType.SYSTEM != msg.ChatType )
		{
			m_ChatUserInfoPopup.Open( true, msg ); //유저 정보 창 
		}
		else
		{
			// Only GET system messages open a popup: the stone popup when no card is attached,
			// otherwise the card popup; other system types open nothing.
			if( eChatSystemType.GET == msg.ChatSystemType )
			{
				if( null == msg.Card ){
					m_ChatStoneInfoPopup.Open( true, msg );	// 채팅 스톤 정보창
				}
				else{
					m_ChatCardInfoPopup.Open( true, msg ); // 카드 정보창
				}
			}
		}
	}

	void OnClickNoticeTitle()
	{
		CloseAllSubPopup();
		m_ChatNoticePopup.Open( true );
	}
	
	void CloseAllSubPopup()
	{
		m_ChatNoticePopup.Open( false );
		m_ChatUserInfoPopup.Open( false );
		m_ChatStoneInfoPopup.Open( false );
		m_ChatCardInfoPopup.Open( false );
	}

	/// <summary>
	/// OnEnable registers this panel with AppBackButtonManager, so the back button runs the normal
	/// close path.
	/// </summary>
	public void AppBackButtonClick()
	{
		Open( false );
	}
}
