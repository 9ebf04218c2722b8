/*
 * Shows a chapter's league standings. MatchManager sorts the entries, the player's position is
 * found in the sorted list, and the first rows are filled in through MatchRankListItem. OK, exit
 * and the app back button all close the popup. The popup first opens the league reward box when
 * MatchManager reports the league complete, and resets the league result when it reports a failed
 * completion. While enabled, the popup is registered with AppBackButtonManager.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One ranking entry: a match id for looking up the opponent, a packed result number, and whether
/// the entry is the player.
/// </summary>
public class CMatchRank
{
	public int m_nId;
	/// <summary>
	/// Digits above thousands are points; hundreds, tens and units are wins, draws and losses.
	/// </summary>
	public int m_nResult;
	public bool m_bIsPlayer;	// true 면 UserName 을 출력해 줌.

	public CMatchRank( int id, int result, bool IsPlayer = false )
	{
		m_nId = id;
		m_nResult = result;
		m_bIsPlayer = IsPlayer;
	}
}
public class MatchRankingPopup : MonoBehaviour
{
	Transform m_transform;

	List<CMatchRank> m_MatchRankList = new List<CMatchRank>();
	/// <summary>
	/// Row objects in display order; each needs a MatchRankListItem component.
	/// </summary>
	public GameObject[] m_arRankObjList;

	Chapter m_ChapterData;

	void OnEnable()
	{
		AppBackButtonManager.Instance.AddObject( this );
	}

	void OnDisable()
	{
		AppBackButtonManager.Instance.RemoveObject( this );
	}

	public void SetPopup( Chapter ChapterData )
	{
		m_transform = transform;
		m_ChapterData = ChapterData;

		UILabel LabelTitle = m_transform.Find( "LabelTitle" ).GetComponent<UILabel>();
		LabelTitle.text = SingletonBehaviour<DBManager>.Instance.GetText( ChapterData.chapter_na_id_Symbol );

		UILabel LabelOK = m_transform.Find( "BtnOk" ).Find( "Label" ).GetComponent<UILabel>();
		LabelOK.text = SingletonBehaviour<DBManager>.Instance.GetText( "ui_ch_array_confirm" );

		// 경쟁 상대들 목록들 구하기
		Singleton<MatchManager>.Instance.SortMatchRank( ref m_MatchRankList, m_ChapterData  );

		// :: 내 순위 셋팅하기
		int PlayerRank = 0;
		// The last entry flagged as the player wins; if none is flagged, PlayerRank stays 0 and
		// shows as 1.
		for ( int i = 0; i < m_MatchRankList.Count; ++i )
		{
			if( m_MatchRankList[i].m_bIsPlayer )
				PlayerRank = i;
		}
		SetRankList( PlayerRank );
		UILabel LabelRank = m_transform.Find( "LabelRank" ).GetComponent<UILabel>();
		LabelRank.text = (PlayerRank + 1).ToString();
	}

	void OkBtnClick()
	{
		// When the league is complete, the popup stays open until the reward box calls
		// ActionCloseReward.
		if( Singleton<MatchManager>.Instance.IsCompleteLeague( m_ChapterData ) )
			MsgBoxManager.Instance.MsgBoxReward.OpenLeagueMatchReward( m_ChapterData.Key, true, ActionCloseReward );
		else if( Singleton<MatchManager>.Instance.IsFailCompleteLeague( m_ChapterData ) )
		{
			Singleton<MatchManager>.Instance.InitLeagueResult();
			gameObject.SetActive( false );
		}
		else
			gameObject.SetActive( false );

		// TUTORIAL-MISSION
		if( TutorialManager.CreateInstance && SingletonBehaviour<TutorialManager>.Instance.IsState( eTutorialStep.STEP_MISSION5 ) )
			SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
	}

	void ExitBtnClick()
	{
		if( Singleton<MatchManager>.Instance.IsCompleteLeague( m_ChapterData ) )
			MsgBoxManager.Instance.MsgBoxReward.OpenLeagueMatchReward( m_ChapterData.Key, true, ActionCloseReward );
		else if( Singleton<MatchManager>.Instance.IsFailCompleteLeague( m_ChapterData ) )
		{
			Singleton<MatchManager>.Instance.InitLeagueResult();
			gameObject.SetActive( false );
		} else
			gameObject.SetActive( false );
	}

	/// <summary>
	/// Runs when the reward box closes. If the league is still reported complete, it resets the
	/// league result and sends the NORMAL game list back to its main view.
	/// </summary>
	void ActionCloseReward()
	{
		gameObject.SetActive( false );

		if( Singleton<MatchManager>.Instance.IsCompleteLeague( m_ChapterData ) )
		{
			Singleton<MatchManager>.Instance.InitLeagueResult();

			MenuMain.instance.gameList.transform.Find( eCONTENT.NORMAL.ToString() ).GetComponent<GameList>().MainBackBtnClick();
		}
	}

	private void SetRankList( int PlayerRank )
	{
		for ( int i = 0; i < m_arRankObjList.Length; ++i )
		{
			GameObject RankObj = m_arRankObjList[i];
			// Row i is filled from list entry i, so the sorted list must hold at least as many
			// entries as there are row objects.
			CMatchRank MatchRankInfo = m_MatchRankList[i];
			Match MatchData = SingletonBehaviour<DBManager>.Instance.GetGameMatch( MatchRankInfo.m_nId );
			RankObj.GetComponent<MatchRankListItem>().SetRank( MatchRankInfo, MatchData, i );
		}
	}

	// Util.
	public void AppBackButtonClick()
	{
		ExitBtnClick();
	}
}
