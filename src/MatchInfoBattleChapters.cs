/*
 * Populates the battle-info panel for each kind of content through one subclass of MatchInfoBattle
 * per content type, each overriding SetMatchInfoBattle to fill its own labels. FREE, NORMAL and
 * SPECIAL call the base setter first and then read m_MatchData. ARENA, COLOSSEUM, LEAGUE and PVP
 * set the inherited fields themselves instead of calling the base. COLOSSEUM, FREE, NORMAL and
 * SPECIAL also override IsValidBattleGO to compare a cost with the player's assets. When the
 * player cannot pay, they open a notice and pass a callback that opens the matching shop category.
 * FREE also shows three mission rows, a star count and a claim-all request.
 */
using UnityEngine;

public class MatchInfoBattleARENA : MatchInfoBattle
{
    public UILabel LabelArenaGlobe;
    public UILabel LabelArenaVictories;

    public override void SetMatchInfoBattle( Chapter ChapterData, Match MatchData )
    {
        // The arena view ignores both arguments and leaves no chapter or match in the inherited
        // fields.
        m_ChapterData = null;
        m_MatchData = null;
        m_IsHell = false;

        // The globe label always gets the fixed text "1"; only the victory count comes from
        // PVPArenaManager.
        LabelArenaGlobe.text = 1.ToString();
        LabelArenaVictories.text = Singleton<PVPArenaManager>.Instance.Victories.ToString();
    }
}
public class MatchInfoBattleCOLOSSEUM : MatchInfoBattle
{
    public Transform ParentRank;
    public UILabel LabelBP;
    public UILabel LabelRank;
    public UILabel LabelRankTitle;

    public override void SetMatchInfoBattle( Chapter ChapterData, Match MatchData )
    {
        m_ChapterData = null;
        // Both arguments are ignored here; the match is loaded by the id held in
        // ColosseumManager.Match.
        m_MatchData = SingletonBehaviour<DBManager>.Instance.GetGameMatch( Singleton<ColosseumManager>.Instance.Match );
        m_IsHell = false;

        LabelRank.text = string.Format( SingletonBehaviour<DBManager>.Instance.GetText( "ui_arena_ranking" ), Singleton<ColosseumManager>.Instance.Rank );

        // The rank title key depends on whether OptionManager reports a global server.
        string strTitle = Singleton<OptionManager>.Instance.IsGlobalServer ? "ui_global_pvp_ranking_world" : "ui_arena_ranking_high";
        LabelRankTitle.text = SingletonBehaviour<DBManager>.Instance.GetText( strTitle );

        // The as-cast yields null unless DBManager returned a CMatch, so the BP label assumes a
        // colosseum match record.
        CMatch cMatch = m_MatchData as CMatch;
        LabelBP.text = cMatch.match_req_bp.ToString();
    }

	public override bool IsValidBattleGO()
	{
		// The BP cost is checked against the Spirit asset, and an equal amount passes: with
		// match_req_bp 5, Spirit 5 returns true and Spirit 4 opens the notice and returns false.
		CMatch cMatch = m_MatchData as CMatch;

		if( cMatch.match_req_bp > SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Spirit )
		{
			//spirit 부족
			MsgBoxManager.Instance.MsgBoxNotice.Open( MsgBoxShopBP, "ui_arena_start_fail_title", "ui_arena_start_fail" );	//메시지박스를 생성하고 팝업을 오픈한다.
			return false;
		}

		return true;
	}

	void MsgBoxShopBP()
	{
		// BP부족상점으로 이동하면서 상점창을 띄운다.
		MsgBoxManager.Instance.MsgBoxYN_Shop.OpenBuyOther( eShopCategory.BP );
	}
}
public class MatchInfoBattleFREE : MatchInfoBattle
{
	public UILabel LabelST;
	public Transform ParentStars;
	/// <summary>
	/// There are exactly three slots, matching the numbered mission_type1..3 field sets and indices
	/// 0 to 2 of the progress arrays.
	/// </summary>
	public CMissionListItem[] arMission = new CMissionListItem[ 3 ];
	/// <summary>
	/// It is only assigned once SetMissionItemList has passed both lookups, and AllReceiveBtnClick
	/// reads it later.
	/// </summary>
	int m_nMatchId;	// 모두 받기용.

	public override void SetMatchInfoBattle( Chapter ChapterData, Match MatchData )
	{
		// The base setter runs first, because the next lines read m_MatchData and not the
		// MatchData argument.
		base.SetMatchInfoBattle( ChapterData, MatchData );
		LabelST.text = "ST " + m_MatchData.match_req_st.ToString();

		// Mission 갱신
		SetMissionItemList();
	}

	/// <summary>
	/// Builds the three mission rows from two sources: the static Mission definition from DBManager
	/// and the live progress in MatchManager's BasicMatch. It then lights one star per completed
	/// mission.
	/// </summary>
	void SetMissionItemList()
	{
		//밑에 데이터 셋팅할 수 있게 매치 정보 존재 확인.
		System.Nullable<BasicMatch> npMatchNode = Singleton<MatchManager>.Instance.GetMatchInfo( m_MatchData.match_id );
		if( !npMatchNode.HasValue )
		{	//처리할 수 없으면 제거해 버림.
			// Without live match info the whole panel is hidden instead of being shown partly
			// filled.
			gameObject.SetActive( false );
			return;
		}
		BasicMatch sMatchNode = npMatchNode.Value;

		//미션 정보 얻어옴.
		Mission TargetMission = SingletonBehaviour<DBManager>.Instance.GetMission( m_MatchData.match_id );
		if( TargetMission == null ) {	//리스트 제거...
			gameObject.SetActive( false );
			return;
		}

		// The id is stored only after both lookups succeed, so a hidden panel keeps whatever id it
		// held before.
		m_nMatchId = m_MatchData.match_id;

		// mission_type 에 따라 타입 결정 -> 미션 타입에 맞게 text 표시
		arMission[ 0 ].SetMissonInfo( TargetMission.mission_type1, TargetMission.mission_target1, TargetMission.mission_reword1, TargetMission.mission_rewordrate1,
			sMatchNode.sMission.Value[ 0 ], sMatchNode.sMission.MissionStatus[ 0 ] );
		arMission[ 1 ].SetMissonInfo( TargetMission.mission_type2, TargetMission.mission_target2, TargetMission.mission_reword2, TargetMission.mission_rewordrate2,
			sMatchNode.sMission.Value[ 1 ], sMatchNode.sMission.MissionStatus[ 1 ] );
		arMission[ 2 ].SetMissonInfo( TargetMission.mission_type3, TargetMission.mission_target3, TargetMission.mission_reword3, TargetMission.mission_rewordrate3,
			sMatchNode.sMission.Value[ 2 ], sMatchNode.sMission.MissionStatus[ 2 ] );

		// Each row also gets the match id, the mission id and its own index, so it can address
		// that one mission later.
		arMission[ 0 ].SetMissionListStatus( sMatchNode.MatchId, sMatchNode.sMission.MissionId, sMatchNode.sMission.MissionStatus[ 0 ], 0 );
		arMission[ 1 ].SetMissionListStatus( sMatchNode.MatchId, sMatchNode.sMission.MissionId, sMatchNode.sMission.MissionStatus[ 1 ], 1 );
		arMission[ 2 ].SetMissionListStatus( sMatchNode.MatchId, sMatchNode.sMission.MissionId, sMatchNode.sMission.MissionStatus[ 2 ], 2 );

		// mission 에 해당하지 않는 reward guide 만 표기.
		arMission[ 0 ].transform.gameObject.AddComponent<MissionRewardMsgNormal>();
		arMission[ 1 ].transform.gameObject.AddComponent<MissionRewardMsgNormal>();
		arMission[ 2 ].transform.gameObject.AddComponent<MissionRewardMsgNormal>();

		// Statuses are counted across the whole status array; for example Complete, NonReward,
		// Complete gives 2.
		int MissionCompleteCount = 0;		// 달성한 목표의 갯수
		for( int i = 0; i < sMatchNode.sMission.MissionStatus.Length; ++i )
		{
			if( sMatchNode.sMission.MissionStatus[ i ] == (int) MissionState.Complete )
				++MissionCompleteCount;
		}
		SetStars( MissionCompleteCount );
	}

	/// <summary>
	/// First hides every child of ParentStars, then turns on children named Star0 up to
	/// Star(count-1); with 2 completes, Star0 and Star1 show. Counts above the child count are
	/// capped by the loop.
	/// </summary>
	void SetStars( int MissionCompleteCount )
	{
		foreach( Transform star in ParentStars )
			star.gameObject.SetActive( false );

		for( int i = 0; i < ParentStars.childCount; i++ )
		{
			if( MissionCompleteCount > i )
				ParentStars.Find( string.Format( "Star{0}", i ) ).gameObject.SetActive( true );
		}
	}

	/// <summary>
	/// Reads the live match info again with the stored id and sends one CS_MissionRewardAll
	/// request. It does this only when at least one mission is in the NonReward state, and does
	/// nothing otherwise.
	/// </summary>
	void AllReceiveBtnClick()
	{
		System.Nullable<BasicMatch> npMatchNode = Singleton<MatchManager>.Instance.GetMatchInfo( m_nMatchId );
		if( !npMatchNode.HasValue )
			return;

		BasicMatch sMatchNode = npMatchNode.Value;

		bool bCanReceiveReward = false;
		for( int i = 0; i < sMatchNode.sMission.MissionStatus.Length; ++i )
		{
			if( sMatchNode.sMission.MissionStatus[ i ] == (int) MissionState.NonReward )
				bCanReceiveReward = true;
		}

		// 받을 보상이 없는 경우.
		if( !bCanReceiveReward )
			return;


		// 보상 받으려는 시도.
		CS_MissionRewardAll kRewardAllMsg = new CS_MissionRewardAll();
		kRewardAllMsg.match_id = m_nMatchId;
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg( kRewardAllMsg );
	}


	public override bool IsValidBattleGO()
	{
		// Stamina must be at least match_req_st; on a shortfall MsgBoxShopST is passed as the
		// notice callback and the battle does not start.
		if( m_MatchData.match_req_st > SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Stamina )
		{
			//stamina 부족
			MsgBoxManager.Instance.MsgBoxNotice.Open( MsgBoxShopST, "ui_n_error_shortage_st_title", "ui_n_error_req_st" );    //메시지박스를 생성하고 팝업을 오픈한다.
			return false;
		}

		return true;
	}

	void MsgBoxShopST()
	{
		// ST부족상점으로 이동하면서 상점창을 띄운다.
		MsgBoxManager.Instance.MsgBoxYN_Shop.OpenBuyOther( eShopCategory.ST );
	}
}
public class MatchInfoBattleLEAGUE : MatchInfoBattle
{
	public UILabel LabelLeagueGlobe;
	public UILabel LabelLeaguePoint;
	public UILabel LabelLeague;
	public UISprite SprLeague;

	public override void SetMatchInfoBattle( Chapter ChapterData, Match MatchData )
	{
		// Like ARENA, this view ignores its arguments and reads everything from PVPManager.
		m_ChapterData = null;
		m_MatchData = null;
		m_IsHell = false;

		LabelLeagueGlobe.text = 1.ToString();
		LabelLeaguePoint.text = Singleton<PVPManager>.Instance.PVPScore.ToString();
		// The league name, league id and sprite are all derived from the same PVPScore value.
		LabelLeague.text = Singleton<PVPManager>.Instance.GetLeagueName( Singleton<PVPManager>.Instance.PVPScore );
		SprLeague.spriteName = Singleton<PVPManager>.Instance.GetLeagueSpriteName( Singleton<PVPManager>.Instance.GetLeague( Singleton<PVPManager>.Instance.PVPScore ) );
	}
}
public class MatchInfoBattleNORMAL : MatchInfoBattle
{
	public UILabel LabelST;
	public UILabel LabelWin;
	public UILabel LabelDraw;
	public UILabel LabelLose;

	public override void SetMatchInfoBattle( Chapter ChapterData, Match MatchData )
	{
		base.SetMatchInfoBattle( ChapterData, MatchData );
		// The record comes from MatchManager's stored league result, not from the match, wrapped
		// as a player entry with id 1.
		LabelST.text = "ST " + m_MatchData.match_req_st.ToString();
		CMatchRank MatchRankInfo = null;
		// HChapter chapters read PlayerHLeagueResult; every other chapter reads
		// PlayerLeagueResult.
		if( ChapterData is HChapter )
			MatchRankInfo = new CMatchRank( 1, Singleton<MatchManager>.Instance.PlayerHLeagueResult, true );
		else
			MatchRankInfo = new CMatchRank( 1, Singleton<MatchManager>.Instance.PlayerLeagueResult, true );
		SetRecord( MatchRankInfo );
	}

	/// <summary>
	/// The result packs one decimal digit per count: hundreds are wins, tens are draws and units
	/// are losses. For example 210 shows 2 wins, 1 draw and 0 losses.
	/// </summary>
	void SetRecord( CMatchRank MatchRankInfo )
	{
		int WinCount = GetRecordValue( MatchRankInfo.m_nResult, 100 );
		LabelWin.text = string.Format( SingletonBehaviour<DBManager>.Instance.GetText( "ui_match_ui_win" ), WinCount );
		int DrawCount = GetRecordValue( MatchRankInfo.m_nResult, 10 );
		LabelDraw.text = string.Format( SingletonBehaviour<DBManager>.Instance.GetText( "ui_match_ui_draw" ), DrawCount );
		int LoseCount = GetRecordValue( MatchRankInfo.m_nResult, 1 );
		LabelLose.text = string.Format( SingletonBehaviour<DBManager>.Instance.GetText( "ui_match_ui_lose" ), LoseCount );
	}

	int GetRecordValue( int Result, int Divide )
	{
		// Picks one decimal digit, so each count can only be 0 to 9; for example (5210 / 100) % 10
		// = 2.
		return (Result / Divide) % 10;
	}

	public override bool IsValidBattleGO()
	{
		// The same stamina rule as FREE: an equal amount passes, and a shortfall opens the notice
		// with the ST shop callback.
		if( m_MatchData.match_req_st > SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Stamina )
		{
			//stamina 부족
			MsgBoxManager.Instance.MsgBoxNotice.Open( MsgBoxShopST, "ui_n_error_shortage_st_title", "ui_n_error_req_st" );	//메시지박스를 생성하고 팝업을 오픈한다.
			return false;
		}

		return true;
	}

	void MsgBoxShopST()
	{
		// ST부족상점으로 이동하면서 상점창을 띄운다.
		MsgBoxManager.Instance.MsgBoxYN_Shop.OpenBuyOther( eShopCategory.ST );
	}
}
public class MatchInfoBattlePVP : MatchInfoBattle
{
	public Transform ParentLeague;
	public Transform ParentArena;

	public UILabel LabelLeagueGlobe;
	public UILabel LabelLeaguePoint;
	public UILabel LabelLeague;
	public UISprite SprLeague;

	public UILabel LabelArenaGlobe;
	public UILabel LabelArenaVictories;
	public UISprite SprArenaRank;

	public override void SetMatchInfoBattle( Chapter ChapterData, Match MatchData )
	{
		// Only the inherited fields are cleared; none of this subclass's labels or sprites are set
		// here.
		m_ChapterData = null;
		m_MatchData = null;
		m_IsHell = false;
	}
}
public class MatchInfoBattleSPECIAL : MatchInfoBattle
{
	public UILabel LabelST;
	public UILabel LabelInfo;

	public override void SetMatchInfoBattle( Chapter ChapterData, Match MatchData )
	{
		base.SetMatchInfoBattle( ChapterData, MatchData );

		// The as-cast assumes a special match; a non-SMatch record would leave sMatch null when
		// match_notice is read.
		SMatch sMatch = m_MatchData as SMatch;
		LabelST.text = "ST " + m_MatchData.match_req_st.ToString();
		// match_notice is used as a text key, and the localized result is shown.
		LabelInfo.text = SingletonBehaviour<DBManager>.Instance.GetText( sMatch.match_notice );
	}

	public override bool IsValidBattleGO()
	{
		// Same stamina check as the other stamina-based views.
		if( m_MatchData.match_req_st > SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Stamina )
		{
			//stamina 부족
			MsgBoxManager.Instance.MsgBoxNotice.Open( MsgBoxShopST, "ui_n_error_shortage_st_title", "ui_n_error_req_st" );    //메시지박스를 생성하고 팝업을 오픈한다.
			return false;
		}

		return true;
	}

	void MsgBoxShopST()
	{
		// ST부족상점으로 이동하면서 상점창을 띄운다.
		MsgBoxManager.Instance.MsgBoxYN_Shop.OpenBuyOther( eShopCategory.ST );
	}
}
