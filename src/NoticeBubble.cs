/*
 * A rotating notice ticker. RefreshNoticeList stops the current fade and requests display text for
 * the current language. OnRecvDisplay rebuilds the list from the server notices plus local mail
 * and friend-request notices, passes the chat entries on, and starts cycling. StartFadeIn and
 * StartFadeOut hand off to each other through the tween's onFinished, so each notice fades in,
 * waits 5 s, fades out, and the next one follows. Stop breaks this chain by clearing the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NoticeBubble : MonoBehaviour
{
	public TweenAlphaGroup	m_TwAlphaSelf		= null;
	public UILabel m_Label=null;
	class Notice
	{
		public Notice(string _str, Color _color, eNOTICE eType)	{ str = _str;  color = _color; eNotice = eType;}
		
		public string str = string.Empty;
		public Color color;
		public eNOTICE eNotice;		
	}
	/// <summary>
	/// Main notices use the first color, mail and friend notices the second.
	/// </summary>
	static Color MainNoticeColor = new Color(0.9215686f, 0.2588235f, 0);
	static Color SubNoticeColor = new Color(0.3058824f, 0.4823529f, 0.8862745f);
	static Color ChatColor		= new Color(0.4705882f, 0.3764706f, 0.3411765f);
	public void Stop()
	{
		// A null callback ends the fade-in/fade-out loop, and alpha 0 hides the text at once.
		UITweener.OnFinished CBNull = null;
		m_TwAlphaSelf.onFinished = CBNull;
		m_TwAlphaSelf.alpha		 = 0.0f;
		m_TwAlphaSelf.enabled	 = false;
	}
	public void RefreshNoticeList()
	{
		this.Stop();
		
		CS_Display packet = new CS_Display();
		packet.locale_code = (byte)OptionManager.Instance.Language;		
		NetworkManager.Instance.ReqSendMsg(packet);
	}
	enum eNOTICE
	{
		MAIN=0,
		MAIL,
		FRIEND,
		CHAT,
		
		MAX,
	}
	List<Notice> m_NoticeList = new List<Notice>();
	public void OnRecvDisplay( string strNotice, string strChat)
	{
		m_NoticeList.Clear();
		// The index restarts so the rebuilt list is shown from its first entry.
		m_CurNoticeIdx = 0;
		PlayerAssetManager.Instance.EventBannerNoticeList.Clear();

		
		// The C# literal "\\." is a backslash followed by a dot. Notices drop empty pieces, so
		// "A\.B\.\." gives A and B, while chat keeps empty pieces.
		string[] sepRow =  {"\\."};
		string[] strNoticeList = strNotice.Split(sepRow , StringSplitOptions.RemoveEmptyEntries);
		string[] strChatList = strChat.Split(sepRow, StringSplitOptions.None);		
		
		int MainNoticeCount = 0;
		foreach(string str in strNoticeList)		
		{
			m_NoticeList.Add( new Notice(str, MainNoticeColor, eNOTICE.MAIN) );
			MainNoticeCount++;
		}		
		
		if( Singleton<MailManager>.Instance.NewMailCount > 0)
		{			
			string mailstr	= DBManager.Instance.GetText(Singleton<ManagementManager>.Instance.IsHeroineEve() ? "ui_notice_mail_eve" : "ui_notice_mail");
			m_NoticeList.Add( new Notice(mailstr, SubNoticeColor, eNOTICE.MAIL) );
		}
		if(Singleton<FriendListManager>.Instance.FriendReqCnt > 0)
		{
			string freqstr	= DBManager.Instance.GetText(Singleton<ManagementManager>.Instance.IsHeroineEve() ? "ui_notice_friend_eve" : "ui_notice_friend");
			m_NoticeList.Add( new Notice(freqstr, SubNoticeColor, eNOTICE.FRIEND) );			
		}
		{
			ChatNetworkManager.Instance.AddNotice(strChatList);
		}
		
		if(m_NoticeList.Count > 0)
		{
			StartFadeIn();		
			if(MenuMain.instance != null && MenuMain.instance.eventBanner != null)
			{
				MenuMain.instance.eventBanner.GetComponent<EventBanner>().ClearList();
				// With no server notices, the banner gets the mail and friend notices instead.
				// Otherwise it gets only the main ones, with newlines removed in both cases.
				if(MainNoticeCount == 0)
				{
					foreach(Notice n in m_NoticeList)
					{
						PlayerAssetManager.Instance.EventBannerNoticeList.Add(n.str.Replace("\n",string.Empty));
					}				
				}else
				{
					foreach(Notice n in m_NoticeList)
					{
						if(n.eNotice == eNOTICE.MAIN)
						{
							PlayerAssetManager.Instance.EventBannerNoticeList.Add(n.str.Replace("\n",string.Empty));
						}			
					}
				}
				MenuMain.instance.eventBanner.GetComponent<EventBanner>().StartFadeIn();
			}
		}
	}
	
	int	m_CurNoticeIdx		= 0;
	void ChangeNotice()
	{
		// An empty list blanks the label and leaves the index unchanged.
		if(m_NoticeList.Count < 1)
		{
			m_Label.text	= null;
			return;
		}
		
		Notice notice	= m_NoticeList[m_CurNoticeIdx];
		m_Label.text	= notice.str;
		m_Label.color	= notice.color;
		// Alpha starts at 0, so the new text appears only as the fade-in runs.
		m_Label.alpha	= 0;
		
		// The index wraps at the end, so with three notices the order is 0, 1, 2, 0.
		m_CurNoticeIdx++;
		if(m_CurNoticeIdx >= m_NoticeList.Count)
		{
			m_CurNoticeIdx = 0;
		}
	}
	void StartFadeIn(UITweener tween = null)
	{
		ChangeNotice();				
		m_TwAlphaSelf.onFinished	= StartFadeOut;
		m_TwAlphaSelf.delay		= 0;
		m_TwAlphaSelf.Play(true);
		m_TwAlphaSelf.Reset();
	}
	void StartFadeOut(UITweener tween = null)
	{
		m_TwAlphaSelf.onFinished	= StartFadeIn;
		// This delay holds each notice on screen for 5 s before it fades out.
		m_TwAlphaSelf.delay		= 5.0f;
		m_TwAlphaSelf.Play(false);
		m_TwAlphaSelf.Reset();
	}
}
