/*
 * Shows a chat user's level, nickname and thumbnail, and lets the player block them, view their
 * profile or send a friend request. Open(true) shows only the back cover and sends a friend-find
 * request by nickname. The popup itself appears only when a successful reply arrives, and that
 * reply also stores the friend sid used by the profile and friend requests. Each request registers
 * this object for its reply, and the handler deregisters it.
 */
using UnityEngine;
using System.Collections.Generic;

//--------------------------------------------------------------------------------
// 채팅 유저 정보 팝업 (Popup)
//--------------------------------------------------------------------------------
public class ChatUserInfoPopup : MonoBehaviour
{
	public GameObject m_BackCover;

	public UILabel m_ChatUserLabel;
	public UISprite m_ChatUserIcon;
	
	public UIButtonMessage m_ChatUserBlock;
	public GameObject m_ChatUserBlockOn;
	
	const float c_Disable_alpha = 0.6f;
	const float c_Enable_alpha = 1.0f;
	
	int m_Friendsid;
	string m_Nickname;


	// 부모 쪽의 메세지 박스를 쓸지 서브의 메세지 박스를 쓸지 결정하는 함수
	MsgBoxYNBehaviour GetMsgBox( bool notice )
	{
		// In the battle scene, the boxes of PopupPanelManager are used when all of them exist;
		// otherwise those of MsgBoxManager, and null when neither set is complete.
		if( eSCENE.BATTLE == SingletonBehaviour< LoadSceneManager >.Instance.eLoadScene &&
		    null != PopupPanelManager.Instance && null != PopupPanelManager.Instance.MsgBoxYN &&
		    null != PopupPanelManager.Instance.MsgBoxNotice ){
			return notice? PopupPanelManager.Instance.MsgBoxNotice : PopupPanelManager.Instance.MsgBoxYN;
		}
		else if( null != MsgBoxManager.Instance && null != MsgBoxManager.Instance.MsgBoxYN &&
		        null != MsgBoxManager.Instance.MsgBoxNotice ){
			return notice? MsgBoxManager.Instance.MsgBoxNotice : MsgBoxManager.Instance.MsgBoxYN;
		}

		return null;
	}

	public void Open( bool flag, ChatMessage msg = null )
	{
		if( true == flag )
		{
			m_BackCover.SetActive( true );
	

			// The nickname is kept for blocking and for the label set when the find reply arrives.
			m_Nickname = msg.Nickname;
			SetBlockState();
			ReqFriendInfo( msg );
		}
		else
		{
			m_BackCover.SetActive( false );
			gameObject.SetActive( false );
		}
	}
	
	void SetBlockState()
	{
		bool isBlockUser = SingletonBehaviour< ChatNetworkManager >.Instance.IsBlockUser( m_Nickname );
		// Once a user is blocked, the block button is disabled and dimmed to 0.6 and the on marker
		// is shown.
		m_ChatUserBlock.enabled = !isBlockUser;
		m_ChatUserBlockOn.SetActive( isBlockUser );
		SetAlphaGroup( m_ChatUserBlock.gameObject, m_ChatUserBlock.enabled? c_Enable_alpha : c_Disable_alpha );
	}

	void SetAlphaGroup( GameObject obj, float alp )
	{
		List< UIWidget > li = new List<UIWidget>( obj.GetComponentsInChildren<UIWidget>() );
		foreach( UIWidget item in li ){
			item.alpha = alp;
		}
	}
	

	void OnClickCloseBtn()
	{ Open( false ); }

	void OnClickUserBlockBtn()
	{	// 양자택의 메세지박스
		// Blocking happens only through the Yes callback, BlockUser.
		GetMsgBox( false ).Open( BlockUser, "ch_chat_block_button", "ch_chat_block_question" );
	}

	void BlockUser()
	{
		SingletonBehaviour< ChatNetworkManager >.Instance.AddBlockUser( m_Nickname );
		SetBlockState();
		
		GetMsgBox( true ).Open( null, "ch_chat_block_complete", "ch_chat_block_content" );
	}

	void OnClickUserViewBtn()
	{	// 유저 정보 : 배틀 분위기를 위해서 어두우면 보여주지 않는다.
		// In battle, a notice is shown instead of sending the profile request.
		if( eSCENE.BATTLE == SingletonBehaviour< LoadSceneManager >.Instance.eLoadScene )
		{
			// "구체적으로 메세지 내용이 없어서 추가함"/v2/2-UI_Etc.xls/----------------------------------------
			GetMsgBox( true ).Open( null, null, "ch_chat_user_info_prohibit" );
			// ----------------------------------------------------------------------------------------------
		}
		else
		{
			CS_Profile cp = new CS_Profile();
			cp.target_sid = m_Friendsid;
			SingletonBehaviour< NetworkManager >.Instance.ReqSendMsg( cp );
		}
	}
	
	void OnClickUserReqBtn()
	{	// 친구 신청
		GetMsgBox( false ).Open( SendReqFriend, "ch_chat_user_friend",
		                  "ch_chat_friend_apply_confirm", "ch_chat_apply" );
	}
	
	void SendReqFriend()
	{
		SingletonBehaviour< NetworkManager >.Instance.RegMsgReceiver( MSG_COMMAND.SC_FRIEND_REQUEST, this );
		
		CS_FriendRequest msg = new CS_FriendRequest();
		msg.target_account_sid = m_Friendsid;
		SingletonBehaviour< NetworkManager >.Instance.ReqSendMsg( msg );
	}
	
	void OnRecv_SC_FriendRequest( SC_FriendRequest msg )
	{
		SingletonBehaviour< NetworkManager >.Instance.DeregMsgReceiver( MSG_COMMAND.SC_FRIEND_REQUEST, this );
		
		string title = "ui_friend_friend";
		string context = "ui_friend_server_error";
		
		// Any result not listed keeps the default title and server-error text; result 0 replaces
		// both the title and the text.
		switch( msg.result )
		{
		case 0 : //	alert("친구신청을 받았습니다\n친구 신청에 성공 했습니다.");		// 신청 성공
			title = "ui_friend_requestnotice2";
			context = "ui_friend_requestnotice3";
			break;
			
		case 1 : //	alert("친구신청을 실패");									// 실패
			context = "Fail";
			break;
			
		case 2 : //	alert("잘못된 정보\n이미 친구신청 중인 사용자입니다.");		// 잘못된 정보로 인한 실패
			context = "ui_friend_overlap_error";
			break;
			
		case 3 : //	alert("친구를 더이상 추가 할 수 없습니다.");				// 친구 인원 초과
			context = "ui_friend_full_error";
			break;
			
		case 4 : //	alert("친구신청을 실패(FULL)");							// 리스트 가득 차서 실패
			context = "ui_friend_full_list_error";
			break;
			
		case 5 : //	alert("친구신청을 실패(FULL)");							// 리스트 가득 차서 실패		// 신청 리스트 FULL
			context = "ui_friend_full_apply_error";
			break;
			
		case 6 ://  alert("다른 사용자에게 친구신청을 중복되게 보낼 수는 없습니다."); // 이미 신청이 들어감			// 신청 중복	
			context = "ch_chat_friend_apply_overlap";
			break;
		}
		
		GetMsgBox( true ).Open( null, title, context );
	}

	void ReqFriendInfo( ChatMessage Chmsg )
	{
		SingletonBehaviour< NetworkManager >.Instance.RegMsgReceiver( MSG_COMMAND.SC_FRIEND_FIND, this );
		
		CS_FriendFind msg = new CS_FriendFind();
		byte[] b = Util.GetBytes( Chmsg.Nickname );
		CNetConverter.ByteCopy( b, msg.nickname, b.Length );
		SingletonBehaviour< NetworkManager >.Instance.ReqSendMsg( msg );
	}
	
	void OnRecv_SC_FriendFind( SC_FriendFind msg, int attachedInfoStartOffset )
	{
		SingletonBehaviour< NetworkManager >.Instance.DeregMsgReceiver( MSG_COMMAND.SC_FRIEND_FIND, this );
		
		// On a failed lookup the back cover is hidden and the popup stays inactive.
		if ( msg.result != 0 )
		{ // 0_제대로된 정보값 / 1_잘못된 정보값 / 2_서버오류
			GetMsgBox( true ).Open( null, "ui_friend_searchnotice4", "ui_friend_searchnotice5" );
			m_BackCover.SetActive( false );
			return;
		}

		gameObject.SetActive( true );

		int size = CNetConverter.GetSize< BasicFriendFindInfo >();
		// The friend record is read from the network receive buffer at the offset passed with the
		// reply.
		BasicFriendFindInfo info = CNetConverter.ByteArrayToObject< BasicFriendFindInfo >
			( SingletonBehaviour< NetworkManager >.Instance.RecvBuf, attachedInfoStartOffset );

		// A card built from only the friend's card_id supplies the thumbnail.
		Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr
			( m_ChatUserIcon, new InvenCard( 0, info.friend_info.card_id, 1, 0, 0, 0, 0, 0, 0, 0, null, null ) );
			
		// Shows, for example, "[12] nick", with the level in brackets.
		m_ChatUserLabel.text = string.Format("[{0}] {1}", info.friend_info.friend_lv, m_Nickname);
		m_Friendsid = info.friend_info.friend_sid;
	}
}
