/*
 * Draws one row of a league ranking: a name coloured for the player or an NPC, points, a
 * win/draw/loss record, and either a live rank or a final result. Awake caches child groups and
 * sets fixed texts, so it must run before SetRank. SetRecord derives the play state that
 * SetIngAndResult then uses.
 */
using UnityEngine;

public class MatchRankListItem : MonoBehaviour
{
	/// <summary>
	/// ING means fewer than three games have been played in this league entry, and END means three
	/// or more.
	/// </summary>
	enum eType
	{
		ING,
		END,
	}

	Transform m_transform;
	Transform m_ParentIng;
	Transform m_ParentEnd;
	Transform m_ParentRecord;

	CMatchRank m_MatchRank;
	eType m_Type;

	/// <summary>
	/// Colour components are given on a 0 to 255 scale and divided by 255 into Unity's 0 to 1
	/// range.
	/// </summary>
	static Color m_PlayerNameLabelColor = new Color( 254 / 255f, 226 / 255f, 95 / 255f );
	static Color m_NpcNameLabelColor = Color.white;

	/// <summary>
	/// SetRank reads m_transform and the cached groups, so it relies on Awake having already run.
	/// </summary>
	void Awake()
	{
		m_transform = transform;
		m_ParentIng = m_transform.Find( "GroupIng" );
		m_ParentEnd = m_transform.Find( "GroupEnd" );
		m_ParentRecord = m_transform.Find( "Record" );

		SetStaticText();
	}

	void SetStaticText()
	{
		m_ParentEnd.Find( "Fail" ).Find( "LabelResult" ).GetComponent<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText( "ui_match_ui_promotion_fail" );
		m_ParentEnd.Find( "Success" ).Find( "LabelResult" ).GetComponent<UILabel>().text = SingletonBehaviour<DBManager>.Instance.GetText( "ui_match_ui_promotion_success" );
	}

	public void SetRank( CMatchRank MatchRankInfo, Match MatchData, int nRank )
	{
		m_MatchRank = MatchRankInfo;

		UILabel LabelName = m_transform.Find( "LabelName" ).GetComponent<UILabel>();

		// A null MatchData also falls back to the player's nickname, so a missing match record
		// never reaches match_na_id_Symbol.
		if ( MatchRankInfo.m_bIsPlayer || MatchData == null )
		{
			LabelName.text = SingletonBehaviour<PlayerAssetManager>.Instance.NickName;
			LabelName.color = m_PlayerNameLabelColor;
		}
		else
		{
			LabelName.text = SingletonBehaviour<DBManager>.Instance.GetText( MatchData.match_na_id_Symbol );
			LabelName.color = m_NpcNameLabelColor;
		}
		UILabel LabelPoint = m_transform.Find( "LabelPoint" ).GetComponent<UILabel>();

		// Points are the digits above the thousands place; for example 5210 shows 5 points.
		LabelPoint.text = string.Format( SingletonBehaviour<DBManager>.Instance.GetText( "ui_match_ui_point" ), MatchRankInfo.m_nResult / 1000 );

		SetRecord( MatchRankInfo );
		SetIngAndResult( MatchRankInfo, nRank );
	}

	void SetRecord( CMatchRank MatchRankInfo )
	{
		int WinCount = GetRecordValue( MatchRankInfo.m_nResult, 100 );
		UILabel LabelWin = m_ParentRecord.Find( "LabelWin" ).GetComponent<UILabel>();
		LabelWin.text = string.Format( SingletonBehaviour<DBManager>.Instance.GetText( "ui_match_ui_win" ), WinCount );
		int DrawCount = GetRecordValue( MatchRankInfo.m_nResult, 10 );
		UILabel LabelDraw = m_ParentRecord.Find( "LabelDraw" ).GetComponent<UILabel>();
		LabelDraw.text = string.Format( SingletonBehaviour<DBManager>.Instance.GetText( "ui_match_ui_draw" ), DrawCount );
		int LoseCount = GetRecordValue( MatchRankInfo.m_nResult, 1 );
		UILabel LabelLose = m_ParentRecord.Find( "LabelLose" ).GetComponent<UILabel>();
		LabelLose.text = string.Format( SingletonBehaviour<DBManager>.Instance.GetText( "ui_match_ui_lose" ), LoseCount );

		// The type is set here from the sum of the three digits, so SetIngAndResult must run after
		// SetRecord; for example 2 wins and 1 loss make 3, which gives END.
		m_Type = GetType( WinCount + DrawCount + LoseCount );
	}

	int GetRecordValue( int Result, int Divide )
	{
		return (Result / Divide) % 10;
	}

	/// <summary>
	/// Rank is zero-based. While a row is in play it shows Rank + 1, using the first-place visuals
	/// only for rank 0. Once finished, the player row shows success or fail, and NPC rows show
	/// their position.
	/// </summary>
	void SetIngAndResult( CMatchRank MatchRankInfo, int Rank )
	{
		if ( m_Type == eType.ING )	// 진행중.
		{
			m_ParentIng.gameObject.SetActive( true );
			m_ParentEnd.gameObject.SetActive( false );
			UILabel LabelIng1st = m_ParentIng.Find( "LabelIng1st" ).GetComponent<UILabel>();
			UILabel LabelIngEtc = m_ParentIng.Find( "LabelIngEtc" ).GetComponent<UILabel>();
			UISprite SprRank1BG = m_ParentIng.Find( "SprRank1BG" ).GetComponent<UISprite>();
			UISprite SprRankEtcBG = m_ParentIng.Find( "SprRankEtcBG" ).GetComponent<UISprite>();

			LabelIng1st.gameObject.SetActive( false );
			LabelIngEtc.gameObject.SetActive( false );
			SprRank1BG.gameObject.SetActive( false );
			SprRankEtcBG.gameObject.SetActive( false );

			// Rank 0 is displayed as "1" with the first-place background; any other rank uses the
			// shared style.
			if ( Rank == 0 )
			{
				LabelIng1st.gameObject.SetActive( true );
				SprRank1BG.gameObject.SetActive( true );
				LabelIng1st.text = (Rank + 1).ToString();
			}
			else
			{
				LabelIngEtc.gameObject.SetActive( true );
				SprRankEtcBG.gameObject.SetActive( true );
				LabelIngEtc.text = (Rank + 1).ToString();
			}
		}
		else
		{
			m_ParentIng.gameObject.SetActive( false );
			m_ParentEnd.gameObject.SetActive( true );
			Transform TransNothing = m_ParentEnd.Find( "Nothing" );
			Transform TransSuccess = m_ParentEnd.Find( "Success" );
			Transform TransFail = m_ParentEnd.Find( "Fail" );

			TransNothing.gameObject.SetActive( false );
			TransSuccess.gameObject.SetActive( false );
			TransFail.gameObject.SetActive( false );

			if ( MatchRankInfo.m_bIsPlayer )
			{
				// Only first place (zero-based rank 0) counts as promotion; every other rank shows
				// the fail group.
				bool bIsSuccess = Rank <= 0;
				if ( bIsSuccess )
					TransSuccess.gameObject.SetActive( true );
				else
					TransFail.gameObject.SetActive( true );
			}
			else
			{
				TransNothing.gameObject.SetActive( true );
				TransNothing.Find( "LabelResult" ).GetComponent<UILabel>().text = (Rank + 1).ToString();
			}

		}
	}

	/// <summary>
	/// This GetType(int) overload takes the play count and hides object.GetType() only for int
	/// arguments; with PlayCount 2 it returns ING and with 3 it returns END.
	/// </summary>
	eType GetType( int PlayCount )
	{
		if ( PlayCount < 3 )
			return eType.ING;
		else
			return eType.END;
	}
}
