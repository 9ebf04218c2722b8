/*
 * Drives the post-battle result popup: after a fixed delay it animates account experience, gold,
 * rank and mission stars, lays out reward boxes, and then leads the player through a chain of
 * follow-up screens before the main scene loads. Awake copies reward data for the current content
 * type, and Start schedules one of four show methods (regular, colosseum, PVP league, PVP arena)
 * 2.45 seconds later. Taps and the app back button both go through AlphaClearPopupBtnClick, whose
 * result depends on ShowPopupInfoInvoke, m_bWillShowRankup, m_bShowStarEffect, m_bShowedItem and
 * m_bEndShowedItem. HomeBtnClick is re-entered from popup callbacks until each pending screen has
 * been shown once.
 */
using UnityEngine;
using System.Collections;

public class BattleClearPopup : MonoBehaviour 
{
    /// <summary>
    /// Root of the result popup. Every child below it (GroupExp, GroupGold, Box0 to Box4,
    /// LabelRank, ProgressBarExp, GroupColosseum and others) is looked up by name with Find, so
    /// renaming a child in the prefab makes Find return null and the following access throw.
    /// </summary>
    public Transform ParentClearPopup;
	public BattleClearCardContentsPanel CardContentsPanel;
	public Transform ParentStars;

	/// <summary>
	/// Star i stands for the (i+1)-th completed mission. The first StartMissionCompleteCount stars
	/// are shown at once, and those from there up to EndMissionCompleteCount animate in one after
	/// another.
	/// </summary>
	public CStar[] arMissionStars = new CStar[3];
	public CCameraShakeLocal StarCameraShake;

	public RankUpEffect RankUpEff;

	/// <summary>
	/// Start delay, in seconds, passed to nearly every counter and progress bar animation, so the
	/// numbers begin moving 0.3 s after the popup content is set.
	/// </summary>
	private const float c_fDelayTime = 0.3f;
	private const float c_fTotalTime = 1.0f;

	/// <summary>
	/// Each slot moves right by BoxSize + BoxSpace = 106 + 14 = 120 units.
	/// </summary>
	private float BoxSize = 106;		//box 프리팹 이미지 크기
	private float BoxSpace = 14;		//박스간 여백
	
	/// <summary>
	/// Number of Box{n} children under ParentClearPopup and the length of every reward array, so
	/// slots run from Box0 to Box4.
	/// </summary>
	private const int c_nMaxBox = 5;

	private Transform m_transform;
	/// <summary>
	/// Count of filled reward slots. It comes from BattleInfo on the regular path and is set to 1
	/// for a colosseum champion win. On the PVP paths it stays 0, so the box reveal loop and
	/// CheckNewCard skip every slot there.
	/// </summary>
	private int nBoxCount;

	/// <summary>
	/// Foreground x scale read before any animation changes it; it serves as the full-bar width for
	/// every GetSlicedProgressBarValue call.
	/// </summary>
	private float m_fProgressBarFullSize;

	// 박스를 한번봤냐
	private bool m_bShowedItem = false;
	// 보상박스 다 보여졌냐
	private bool m_bEndShowedItem = false;
	/// <summary>
	/// Set once the all-star warning has played, so the HomeBtnClick that runs after the warning
	/// does not play it again.
	/// </summary>
	private bool m_bPlayedAllStarWarnig = false;
	/// <summary>
	/// Slot index where CheckNewCard resumes its search, so each new card gets its reveal animation
	/// only once across repeated HomeBtnClick calls.
	/// </summary>
	private int m_NextCheckNewCardIdx = 0;
	// 친구 윈도우
	private bool m_bShowedFriendWnd = false;
	// 미션 별 보여주었는지 검사하기 위한 변수
	private bool m_bShowStarEffect = false;
	// 랭크업을 보여주려고 할때 true
	private bool m_bWillShowRankup = false;

	/// <summary>
	/// These six arrays are parallel: index i describes the reward in Box{i}. Type 0 is a character
	/// card and type 1 is a spirit stone. RewardIsNew is 1 for a first-time card, and RewardGetType
	/// 1 or 2 picks the Manager or Clover source icon.
	/// </summary>
	private byte[]   RewardType = new byte[c_nMaxBox];
	private int[] RewardID = new int[c_nMaxBox];
	private byte[]   RewardClover = new byte[c_nMaxBox];
	private byte[]   RewardPlusType = new byte[c_nMaxBox];
	private byte[]   RewardIsNew = new byte[c_nMaxBox];
	private byte[]   RewardGetType = new byte[c_nMaxBox];

	/// <summary>
	/// Stays true until the experience animation is set up (non-rank-up) or the rank-up bar has
	/// filled. While it is true, taps and HomeBtnClick return without doing anything.
	/// </summary>
	private bool ShowPopupInfoInvoke = true;

	private float m_fExceptionShow = 0.0f;

	/// <summary>
	/// Registers with AppBackButtonManager while enabled; OnDisable removes the registration, so
	/// the two must stay paired.
	/// </summary>
	private void OnEnable()
	{
        // 앱의 백버튼 활성화
        AppBackButtonManager.Instance.AddObject( this );
		m_fExceptionShow = 0.0f;
	}

	private void OnDisable()
	{
		// 앱의 백버튼 비활성화
		AppBackButtonManager.Instance.RemoveObject( this );
		m_fExceptionShow = 0.0f;
	}

	/// <summary>
	/// Runs before Start, so the reward arrays and the hidden groups are ready before any show
	/// method is invoked.
	/// </summary>
	private void Awake()
	{
		m_transform = transform;
		// The foreground scale is taken here, before SetStaticText or any slider behaviour touches
		// the bar, so it records the untouched full size.
		m_fProgressBarFullSize = m_transform.Find("ClearPopup").Find("ProgressBarExp").Find("Foreground").localScale.x;
		SetStaticText();

		// 박스 보상 셋팅
		if( Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.COLOSSEUM )
			SetColosseumReward();
		else if( Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.PVP && Singleton<BattleInfo>.Instance.m_eChapterType == eCHAPTER.LEAGUE )
			SetPVPLeagueReward();
		else if( Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.PVP && Singleton<BattleInfo>.Instance.m_eChapterType == eCHAPTER.ARENA )
			SetPVPArenaReward();
		else
		{
			// Only the regular-battle path hides GroupColosseum here. The colosseum show method
			// turns it back on, and the PVP show methods hide it again themselves.
			SetRewardBoxID();

			// 콜로세움 컨텐츠 비활성화
			Transform PanelColosseum = ParentClearPopup.Find("GroupColosseum");
			PanelColosseum.gameObject.SetActive( false );
		}	
		
		ShowPopupInfoInvoke = true;
	}

	private void FixUpdate()
	{
		m_fExceptionShow += Time.fixedDeltaTime;

		if (m_fExceptionShow > 5.0f && ShowPopupInfoInvoke)
		{
			ShowPopupInfoInvoke = false;
		}
	}

	/// <summary>
	/// Starts the card panel with the experience gained, then schedules the content-specific show
	/// method and the collider lock-out for the same moment, 2.45 s later.
	/// </summary>
	private void Start()
	{
		CardContentsPanel.gameObject.SetActive( true );

		// Rank-up is decided now, while EffectHomeLv still holds the pre-battle level. After any
		// SetRealData call, IsRankup returns false, so this flag keeps the answer for
		// AlphaClearPopupBtnClick.
		if( IsRankup() )
		{
			m_bWillShowRankup = true;
		}	

		if( Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.COLOSSEUM )
		{
			// Colosseum experience for the cards comes from CompleteMsg.get_exp, and no per-card
			// list is passed. The regular path below passes BattleInfo's list instead.
			CardContentsPanel.SetData( Singleton<BattleInfo>.Instance.SelectedTeamIdx, Singleton<ColosseumManager>.Instance.CompleteMsg.get_exp , null );

			Invoke( "ColosseumSetShowPopupInfo" , 2.0f + 0.45f );
		}
		else if( Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.PVP && Singleton<BattleInfo>.Instance.m_eChapterType == eCHAPTER.LEAGUE )
		{
			CardContentsPanel.SetData( Singleton<BattleInfo>.Instance.SelectedTeamIdx, Singleton<PVPLeagueManager>.Instance.MatchCompleteMsg.earn_exp, null );

			Invoke( "PVPLeagueSetShowPopupInfo" , 2.0f + 0.45f );
		}
		else if( Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.PVP && Singleton<BattleInfo>.Instance.m_eChapterType == eCHAPTER.ARENA )
		{
			CardContentsPanel.SetData( Singleton<BattleInfo>.Instance.SelectedTeamIdx, Singleton<PVPArenaManager>.Instance.ArenaMatchCompleteMsg.earn_exp, null );

			Invoke( "PVPArenaSetShowPopupInfo" , 2.0f + 0.45f );
		}
		else
		{
			// NOTE : 카드에 바로 넣어 주어야 게임 내부에서 카드 경험치 계산이 가능하다
			CardContentsPanel.SetData( Singleton<BattleInfo>.Instance.SelectedTeamIdx, Singleton<BattleInfo>.Instance.ExpAccountGained, Singleton<BattleInfo>.Instance.ExpCardGainedList );

			Invoke ("SetShowPopupInfo" , 2.0f + 0.45f);
		}

		// The box colliders stay off from this point until the first reveal tap calls
		// SetEnableClearBox, so boxes cannot be opened before the reward reveal starts.
		Invoke("SetDisableClearBox", 2.0f + 0.45f);
	}

	private void SetStaticText()
	{
		Transform ExpTF = ParentClearPopup.Find ("GroupExp");
		UILabel ExpLabel = ExpTF.Find("LabelNextExpText").GetComponent<UILabel> ();
		ExpLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_result_exp_next");

		Transform GoldTF = ParentClearPopup.Find ("GroupGold");
		UILabel GoldLabel = GoldTF.Find ("LabelHaveGoldText").GetComponent<UILabel> ();
		GoldLabel.text = SingletonBehaviour<DBManager>.Instance.GetText("ui_result_gold");
	}

	/// <summary>
	/// Reads every slot 0 to 4 from BattleInfo regardless of nBoxCount. Unused slots are filtered
	/// out later by the checks i &lt; nBoxCount and RewardID != 0 in SetShowPopupInfo.
	/// </summary>
	private void SetRewardBoxID()
	{
		CBattleGameContent GameContent = BattlePlayManager.Instance.GetGameContent( ePLAYER.PLAYER_USER );

		nBoxCount = Singleton<BattleInfo>.Instance.GetRewardCardCount();

		for( int i = 0; i < RewardType.Length; i++ )
		{
			RewardType[i] = Singleton<BattleInfo>.Instance.GetRewardType( i );
		}

		for( int i = 0; i < RewardID.Length; i++ )
		{
			RewardID[i] =  Singleton<BattleInfo>.Instance.GetRewardID( i );
		}	

		for( int i = 0; i < RewardPlusType.Length; i++ )
		{
			RewardPlusType[i] = Singleton<BattleInfo>.Instance.GetRewardPlusType( i );
		}	

		for( int i = 0; i < RewardIsNew.Length; i++ )
		{
			RewardIsNew[i] = Singleton<BattleInfo>.Instance.GetRewardIsNew( i );
		}	

		for( int i = 0; i < RewardGetType.Length; i++ )
		{
			RewardGetType[i] = Singleton<BattleInfo>.Instance.GetRewardGetType( i );
		}	

		for( int i = 0; i < RewardClover.Length; i++ )
		{
			RewardClover[i] = Singleton<BattleInfo>.Instance.GetRewardClover( i );
		}	
	}

	/// <summary>
	/// Colosseum rewards appear inside GroupColosseum instead, so all five regular boxes, the top
	/// clear banner and the gold group are hidden.
	/// </summary>
	private void SetColosseumReward()
	{
		for( int i = 0; i < c_nMaxBox; i++ )
		{
			Transform RewardBoxTrans = ParentClearPopup.Find( string.Format( "Box{0}" , i ) );
			RewardBoxTrans.gameObject.SetActive( false );
		}

		Transform BGTopClearTrans =  ParentClearPopup.Find( "BGTopClear" );
		BGTopClearTrans.gameObject.SetActive (false);
		
		Transform GoldTF = ParentClearPopup.Find ("GroupGold");
		GoldTF.gameObject.SetActive (false);
	}

	/// <summary>
	/// The league layout hides the same pieces as the colosseum one; league rewards appear in
	/// GroupPVPLeague.
	/// </summary>
	private void SetPVPLeagueReward()
	{
		for( int i = 0; i < c_nMaxBox; i++ )
		{
			Transform RewardBoxTrans = ParentClearPopup.Find( string.Format( "Box{0}" , i ) );
			RewardBoxTrans.gameObject.SetActive( false );
		}

		Transform BGTopClearTrans =  ParentClearPopup.Find( "BGTopClear" );
		BGTopClearTrans.gameObject.SetActive (false);
		
		Transform GoldTF = ParentClearPopup.Find ("GroupGold");
		GoldTF.gameObject.SetActive (false);
	}

	/// <summary>
	/// Unlike the league, the arena keeps GroupGold visible, because PVPArenaSetShowPopupInfo
	/// animates the gold earned in the match.
	/// </summary>
	private void SetPVPArenaReward()
	{
		for( int i = 0; i < c_nMaxBox; i++ )
		{
			Transform RewardBoxTrans = ParentClearPopup.Find( string.Format( "Box{0}" , i ) );
			RewardBoxTrans.gameObject.SetActive( false );
		}

		Transform BGTopClearTrans =  ParentClearPopup.Find( "BGTopClear" );
		BGTopClearTrans.gameObject.SetActive (false);
	}

	private void SetProgressBar(Transform ParentSlider , int Current , int Max)
	{
		UISlider Slider =  ParentSlider.GetComponent<UISlider>();
		Slider.sliderValue = (float)Current / Max;
	}

	/// <summary>
	/// Turns off the BoxCollider of every BattleClearPopupBox under this popup.
	/// GetComponentsInChildren without arguments returns only components on active objects, so
	/// boxes hidden at this moment are not touched.
	/// </summary>
	private void SetDisableClearBox()
	{
		// ClearPopup 하위의 모든 하위객체의 ClearPopupBox 스크립트의 colider를 꺼준다.
		BattleClearPopupBox[] ClearPopupBox = m_transform.GetComponentsInChildren<BattleClearPopupBox>();
		foreach( BattleClearPopupBox ClearBox in ClearPopupBox )
		{
			ClearBox.GetComponent<BoxCollider>().enabled = false;
		}
	}

	/// <summary>
	/// In a tutorial this returns early, so the box colliders stay disabled for the whole popup.
	/// </summary>
	private void SetEnableClearBox()
	{
		// 튜토리얼이면 보상창은 실행되지 않음
		if(TutorialManager.CreateInstance)
			return;

		// ClearPopup 하위의 모든 하위객체의 ClearPopupBox 스크립트의 colider를 켜준다.
		BattleClearPopupBox[] ClearPopupBox = m_transform.GetComponentsInChildren<BattleClearPopupBox>();
		foreach( BattleClearPopupBox ClearBox in ClearPopupBox )
		{
			ClearBox.GetComponent<BoxCollider>().enabled = true;
		}
	}

	/// <summary>
	/// Regular-battle show step: it reveals the popup, animates experience, rank, gold and mission
	/// stars, and lays out the boss-point slot and reward boxes centered as one row.
	/// </summary>
	private void SetShowPopupInfo()
	{
		ParentClearPopup.gameObject.SetActive( true );
		// When the slide-in tween finishes, EndMoveClearPopup plays the newly earned mission
		// stars.
		ParentClearPopup.GetComponent<TweenPosition>().onFinished = EndMoveClearPopup;
		// The end mission count must be updated before the difference below is read, or no stars
		// would animate.
		PopupPanelManager.Instance.SetEndMissionCompleteCount();

		ParentStars.gameObject.SetActive( true );
		// True when this battle completed at least one new mission. It blocks the team affection
		// popup in AlphaClearPopupBtnClick until EndShowStarEffect clears it.
		m_bShowStarEffect = PopupPanelManager.Instance.EndMissionCompleteCount - PopupPanelManager.Instance.StartMissionCompleteCount > 0;

		Transform GroupExp = ParentClearPopup.Find( "GroupExp" );

		// GetTotalReqExp gives cumulative experience thresholds. ExpStart is the threshold of the
		// level shown before the battle and ExpEnd the threshold of the next level, so ExpEnd -
		// ExpStart is the width of one level on the bar.
		int ExpStart = SingletonBehaviour<DBManager>.Instance.GetTotalReqExp( SingletonBehaviour<PlayerAssetManager>.Instance.EffectHomeLv );
		int ExpEnd = SingletonBehaviour<DBManager>.Instance.GetTotalReqExp( SingletonBehaviour<PlayerAssetManager>.Instance.EffectHomeLv + 1 );

		UILabel ExpLabel = GroupExp.Find( "LabelExp" ).GetComponent< UILabel >();
		CGraduallyIncreaseNum IncBehave = ExpLabel.gameObject.AddComponent<CGraduallyIncreaseNum>();
		IncBehave.SetIncreaseNumber( 0 , (int) Singleton<BattleInfo>.Instance.ExpAccountGained, 1.0f , c_fDelayTime );

		UILabel LabelDistanceExp = GroupExp.Find( "LabelDistanceExp" ).GetComponent< UILabel >();
		// Rank-up example: ExpStart 1000, ExpEnd 1500, HomeExp 1600, gained 300. The pre-battle
		// experience is 1300, so the distance label runs from 200 down to 0 and then
		// EndDecreaseLabel continues on the new level.
		if( IsRankup() )
		{
			int CurrentExp = (int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp - (int)Singleton<BattleInfo>.Instance.ExpAccountGained;

			int NextTargetExp = (int) ExpEnd - CurrentExp;			
			CGraduallyDecreaseNum NumBehave = LabelDistanceExp.gameObject.AddComponent<CGraduallyDecreaseNum>();
			NumBehave.SetDecreaseNumber( NextTargetExp , 0, 1.0f, c_fDelayTime, EndDecreaseLabel );

			Transform labelRank = ParentClearPopup.Find( "LabelRank" );
			labelRank.GetComponent<UILabel>().text = SingletonBehaviour<PlayerAssetManager>.Instance.EffectHomeLv.ToString();
				
			// With the same numbers, the bar goes from 300/500 to 600/500, a target past one full
			// level. When the bar finishes, ExpProgressBarFull refills it for the new level.
			float fFrom = (int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp - (int)Singleton<BattleInfo>.Instance.ExpAccountGained - ExpStart;
			float fTo = (int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp - ExpStart;
			float fMax = ExpEnd - ExpStart ;
				
			float Fromprogress = UIUtil.GetSlicedProgressBarValue( ParentClearPopup.Find ("ProgressBarExp"), m_fProgressBarFullSize, fFrom , fMax);
			float Toprogress = UIUtil.GetSlicedProgressBarValue( ParentClearPopup.Find ("ProgressBarExp"), m_fProgressBarFullSize, fTo , fMax);

			CSmoothIncreaseUISlider Behave = ParentClearPopup.Find ("ProgressBarExp").gameObject.AddComponent<CSmoothIncreaseUISlider>();		
			Behave.SetParam( Fromprogress, Toprogress, 1.0f, 0.3f);
			// ExpProgressBarFull sets ShowPopupInfoInvoke to false, so on a rank-up taps are
			// ignored until the bar has filled.
			Behave.SetEndAction( ExpProgressBarFull );
		}
		else
		{
			// Non-rank-up example: ExpStart 1000, ExpEnd 1500, HomeExp 1300, gained 200. The
			// distance label runs from 400 down to 200, and the bar goes from 100/500 to 300/500.
			int CurrentExp =  ExpEnd - ((int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp - (int)Singleton<BattleInfo>.Instance.ExpAccountGained);
			int NextTargetExp =  ExpEnd - (int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp;
			CGraduallyDecreaseNum NumBehave = LabelDistanceExp.gameObject.AddComponent<CGraduallyDecreaseNum>();
			NumBehave.SetDecreaseNumber( CurrentExp , NextTargetExp, 1.0f, c_fDelayTime );

			Transform labelRank = ParentClearPopup.Find( "LabelRank" );
			labelRank.GetComponent<UILabel>().text = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeLv.ToString();
				
			float fFrom = (int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp - (int)Singleton<BattleInfo>.Instance.ExpAccountGained - ExpStart;
			float fTo = (int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp - ExpStart;
			float fMax = ExpEnd - ExpStart ;
				
			float Fromprogress = UIUtil.GetSlicedProgressBarValue( ParentClearPopup.Find ("ProgressBarExp"), m_fProgressBarFullSize, fFrom , fMax);
			float Toprogress = UIUtil.GetSlicedProgressBarValue( ParentClearPopup.Find ("ProgressBarExp"), m_fProgressBarFullSize, fTo , fMax);
				
			CSmoothIncreaseUISlider Behave = ParentClearPopup.Find ("ProgressBarExp").gameObject.AddComponent<CSmoothIncreaseUISlider>();		
			Behave.SetParam( Fromprogress, Toprogress, 1.0f, c_fDelayTime);
			Behave.SetEndAction( null , EndProgress );

			// Without a rank-up nothing more has to finish before input is accepted, so the popup
			// unlocks as soon as the animations are set up.
			ShowPopupInfoInvoke = false;
		}

		// This sound keeps playing until EndProgress or HomeBtnClick stops it.
		CSoundManager.Instance.PlayExpProgressSound();

		Transform GroupGold = ParentClearPopup.Find ("GroupGold");
		UILabel GoldLabel = GroupGold.Find( "LabelGold" ).GetComponent< UILabel >();
		CGraduallyIncreaseNum IncreBehave = GoldLabel.gameObject.AddComponent<CGraduallyIncreaseNum>();		
		IncreBehave.SetIncreaseNumber64( 0, (long)Singleton<BattleInfo>.Instance.GoldGained, 1.0f, c_fDelayTime);

		UILabel LabelHaveGold = GroupGold.Find("LabelHaveGold").GetComponent<UILabel> ();
		IncreBehave = LabelHaveGold.gameObject.AddComponent<CGraduallyIncreaseNum>();		
		// The held-gold label counts up from the pre-battle amount (current Gold minus GoldGained)
		// to the current Gold.
		IncreBehave.SetIncreaseNumber64( (long)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Gold - (long)Singleton<BattleInfo>.Instance.GoldGained, 
										SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Gold, 1.0f, c_fDelayTime);

		Transform BossPoint = ParentClearPopup.Find( "BossPoint" );
		// A boss-point reward takes slot 0 of the row, and every reward box moves one slot to the
		// right.
		bool bIsShowedBossPointGained = ( Singleton<BattleInfo>.Instance.BossPointGained > 0 );
		BossPoint.gameObject.SetActive( bIsShowedBossPointGained );

		// ★ 미션 보상 별....
		SetShowStartMissionCompleteStars();

		// 중앙에서 부터 박스 보상 보여지도록 OK
		float fBoxFirstPosX = UIUtil.GetFirstPositionByCenterAlign( -2f, BoxSize, bIsShowedBossPointGained ? nBoxCount +1 : nBoxCount, BoxSpace );
		if (bIsShowedBossPointGained)
		{
			Singleton<ResourceManager>.Instance.SetBossPointIconSpr( BossPoint.Find( "Icon" ).GetComponent<UISprite> () );
			BossPoint.Find( "LabelCnt" ).GetComponent<UILabel> ().text = Singleton<BattleInfo>.Instance.BossPointGained.ToString();
			BossPoint.Find("CurCnt").Find("LabelCurCnt").GetComponent<UILabel>().text = SingletonBehaviour<PlayerAssetManager>.Instance.BossPoint.ToString();

			Vector3 vecPos = BossPoint.transform.localPosition;
			vecPos.x = fBoxFirstPosX;
			BossPoint.transform.localPosition = vecPos;
		}
		
		for( int i = 0; i < c_nMaxBox; i++ )
		{
			GameObject RewardBox = ParentClearPopup.Find( string.Format( "Box{0}" , i ) ).gameObject;
            
			// A slot is shown only when it is inside the reward count and holds a non-zero ID.
			// Slots that fail either check are hidden.
			if (i < nBoxCount && RewardID[i] != 0)
			{
				RewardBox.SetActive(true);
				int nBoxIndex = (bIsShowedBossPointGained) ? i + 1 : i;
				// Position = first X + index × 120. With boss points shown, Box0 sits at first X +
				// 120 and Box1 at first X + 240.
				RewardBox.transform.localPosition = new Vector3( fBoxFirstPosX + ( nBoxIndex * BoxSize ) + ( nBoxIndex * BoxSpace ), 
				                                                RewardBox.transform.localPosition.y, RewardBox.transform.localPosition.z );

				if (RewardType [i] == 0) //캐릭터일때
				{
					Character Char = SingletonBehaviour<DBManager>.Instance.GetCharacter (RewardID [i]);

					UISprite BoxBackSprite = RewardBox.transform.Find("BoxBack").GetComponent<UISprite>();
					BoxBackSprite.spriteName = Singleton<ResourceManager>.Instance.GetBoxBackSprName(Char.Ch_Value);
					UISprite CharacterTF = RewardBox.transform.Find("Texture").Find("Character").GetComponent<UISprite>();
					CharacterTF.gameObject.SetActive(true);
					Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(CharacterTF, Char);
					RarityStarsHelper rsh = CharacterTF.transform.parent.GetComponent<RarityStarsHelper>();
					// The rarity stars stay hidden while the box is face down. ShowRewardBox
					// enables them again when the box flips.
					if(rsh != null) rsh.enabled = false;

					UILabel PlusCountLabel = RewardBox.transform.Find ("PlusCntLabel").GetComponent<UILabel> ();
					TweenAlpha PlusTween = PlusCountLabel.GetComponent<TweenAlpha> ();
					// Any non-zero plus type shows "+1" with a pulsing alpha tween. Zero clears
					// the label and stops its tween.
					if (RewardPlusType [i] > 0)
					{
						PlusCountLabel.text = "+1";
						PlusTween.Play (true);
						PlusTween.Reset ();
					}
					else
					{
						PlusCountLabel.text = string.Empty;
						PlusTween.enabled = false;
					}

					PlusTween = RewardBox.transform.Find ("IsNew").GetComponent<TweenAlpha> ();
					if( RewardIsNew[i] == 1 )
					{
						PlusTween.gameObject.SetActive( true );
						PlusTween.Play (true);
						PlusTween.Reset ();
					}
					else
					{
						PlusTween.gameObject.SetActive( false );
						PlusTween.enabled = false;
					}

					// The card shown in the box uses BattleInfo's RewardCardLv and the slot's
					// clover and plus type. The new flag tells the box whether this is a
					// first-time card.
					InvenCard NewInvenCard = GetNewInvenCard( RewardID[i] , (ushort)Singleton<BattleInfo>.Instance.RewardCardLv, RewardClover[i] , RewardPlusType[i] );
					RewardBox.GetComponent<BattleClearPopupBox>().SetClearPopupBoxCard( PopupPanelManager.Instance , this , NewInvenCard , ( RewardIsNew[i] == 1 ));
				}
				else if( RewardType[i] == 1 )//스피릿 스톤일때
				{
					Item DrawItem = SingletonBehaviour<DBManager>.Instance.GetItem( RewardID[i] );
					UISprite BoxBackSprite = RewardBox.transform.Find("BoxBack").GetComponent<UISprite>();
					BoxBackSprite.spriteName = Singleton<ResourceManager>.Instance.GetBoxBackSprName(DrawItem.It_Value);

					SpiritStoneBehaviour SpiritStone = RewardBox.transform.Find ("Texture").Find ("SpiritStone").GetComponent<SpiritStoneBehaviour>();
					SpiritStone.StoneInfo = new SpiritStone( 0 , DrawItem.Key, 1 , false );

					UILabel PlusCountLabel = RewardBox.transform.Find ("PlusCntLabel").GetComponent<UILabel> ();
					TweenAlpha PlusTween = PlusCountLabel.GetComponent<TweenAlpha> ();
					PlusCountLabel.text = string.Empty;
					PlusTween.enabled = false;

					PlusTween = RewardBox.transform.Find ("IsNew").GetComponent<TweenAlpha> ();
					PlusTween.gameObject.SetActive( false );
					PlusTween.enabled = false;

					// A stone box never shows the plus count or the new marker.
					RewardBox.GetComponent<BattleClearPopupBox>().SetClearPopupBoxStone( PopupPanelManager.Instance , this , SpiritStone.StoneInfo );	
				}

				// 새로온 것  OR  보스포인트때문에 얻은 것, 근데 보스포인트 이펙트를 새로온 것과 구분하기 위해 Manager아이콘으로 통일함
				if( RewardType[i] == 0 || RewardType[i] == 1 )
				{					
					GameObject GetTypeObject = null;
					// Get type 1 turns on the Manager icon and 2 the Clover icon. Any other value
					// leaves both icons off.
					if( RewardGetType[i] == 1 )
					{
						GetTypeObject = RewardBox.transform.Find("GetType").Find("Manager").gameObject;
					}
					else if (RewardGetType [i] == 2) 
					{
						GetTypeObject = RewardBox.transform.Find("GetType").Find("Clover").gameObject;
					}

					if( GetTypeObject != null )
						GetTypeObject.SetActive(true);
				}

				// In a tutorial the magnifier icon under Texture is hidden when it exists.
				if (TutorialManager.CreateInstance) 
				{
					//튜토리얼에서 보여줄때는 SprMagnifier도 보여줄 필요가 없음
					Transform SprMagnifier = RewardBox.transform.Find("Texture").Find("SprMagnifier");
					if(SprMagnifier != null)
						SprMagnifier.gameObject.SetActive (false);
				}
			}
			else
			{
				RewardBox.SetActive(false);
			}
		}//for end.

		if (TutorialManager.CreateInstance) 
		{
			// The tutorial state receives the stage result as an integer.
			SingletonBehaviour<TutorialManager>.Instance.GetCurState().m_Value = (int)BattlePlayManager.Instance.StageResult;
		}
	}	
	
	/// <summary>
	/// Builds a display-only card for the reward popup. Plus type 1 sets the first count, 2 the
	/// second, 3 the third and 4 the fourth. Zero or any other value leaves them all at 0. For
	/// example, plustype 2 gives nSkillNCount 1 and the rest 0.
	/// </summary>
	private InvenCard GetNewInvenCard(int nID, ushort nLevel, byte clover, byte plustype = 0)
	{
		ushort nBossCount = 0;
		ushort nTrainingAttackCount = 0;
		ushort nTrainingDefenceCount = 0;
		ushort nTrainingBossCount = 0;
		
		switch(plustype)
		{
		case 1:	nBossCount = 1;				break;
		case 2:	nTrainingAttackCount = 1;	break;
		case 3:	nTrainingDefenceCount = 1;	break;
		case 4:	nTrainingBossCount = 1;		break;
		}

		// The boss count is passed in the skill D position, and the training attack count in the
		// skill N position of the InvenCard constructor.
		ushort nSkillDCount = nBossCount;
		ushort nSkillNCount = nTrainingAttackCount;

		return new InvenCard(0, nID, nLevel, 0, 0, nSkillDCount, nSkillNCount, nTrainingDefenceCount, nTrainingBossCount, 0, null, null, 0, 0, clover ,false);
	}

	/// <summary>
	/// Colosseum show step: it uses the same experience and rank animation as the regular path with
	/// CompleteMsg.get_player_exp, then fills GroupColosseum with the match number, scores and, on
	/// a win, the reward.
	/// </summary>
	private void ColosseumSetShowPopupInfo()
	{
		ParentClearPopup.gameObject.SetActive( true );

		// Colosseum results never show mission stars.
		ParentStars.gameObject.SetActive( false );
		
		Transform GroupExp = ParentClearPopup.Find( "GroupExp" );
		int TotalReqExpStart = SingletonBehaviour<DBManager>.Instance.GetTotalReqExp( SingletonBehaviour<PlayerAssetManager>.Instance.EffectHomeLv );
		int TotalReqExpEnd = SingletonBehaviour<DBManager>.Instance.GetTotalReqExp( SingletonBehaviour<PlayerAssetManager>.Instance.EffectHomeLv + 1 );
		UILabel ExpLabel = GroupExp.Find( "LabelExp" ).GetComponent< UILabel >();
		CGraduallyIncreaseNum IncBehave = ExpLabel.gameObject.AddComponent<CGraduallyIncreaseNum>();
		IncBehave.SetIncreaseNumber( 0 , Singleton<ColosseumManager>.Instance.CompleteMsg.get_player_exp , 1.0f , c_fDelayTime );

		UILabel LabelDistanceExp = GroupExp.Find( "LabelDistanceExp" ).GetComponent< UILabel >();

		Debug.Log( Singleton<ColosseumManager>.Instance.CompleteMsg.get_player_exp );
		// The rank-up and non-rank-up arithmetic matches SetShowPopupInfo, with get_player_exp in
		// place of ExpAccountGained. See the worked numbers there.
		if( IsRankup() )
		{
			int CurrentExp = (int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp - Singleton<ColosseumManager>.Instance.CompleteMsg.get_player_exp;
			
			int NextTargetExp = (int) TotalReqExpEnd - CurrentExp;			
			CGraduallyDecreaseNum NumBehave = LabelDistanceExp.gameObject.AddComponent<CGraduallyDecreaseNum>();
			NumBehave.SetDecreaseNumber( NextTargetExp , 0, 1.0f, c_fDelayTime, EndDecreaseLabel);
						
			Transform labelRank = ParentClearPopup.Find( "LabelRank" );
			labelRank.GetComponent<UILabel>().text = SingletonBehaviour<PlayerAssetManager>.Instance.EffectHomeLv.ToString();
				
			float fFrom = (int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp - Singleton<ColosseumManager>.Instance.CompleteMsg.get_player_exp - TotalReqExpStart;
			float fTo = (int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp - TotalReqExpStart;
			float fMax = TotalReqExpEnd - TotalReqExpStart ;
				
			float Fromprogress = UIUtil.GetSlicedProgressBarValue( ParentClearPopup.Find ("ProgressBarExp"), m_fProgressBarFullSize, fFrom , fMax);
			float Toprogress = UIUtil.GetSlicedProgressBarValue( ParentClearPopup.Find ("ProgressBarExp"), m_fProgressBarFullSize, fTo , fMax);
			
			CSmoothIncreaseUISlider Behave = ParentClearPopup.Find ("ProgressBarExp").gameObject.AddComponent<CSmoothIncreaseUISlider>();		
			Behave.SetParam( Fromprogress, Toprogress, 1.0f, c_fDelayTime);
			Behave.SetEndAction( ExpProgressBarFull );			
		}
		else
		{
			int CurrentExp =  TotalReqExpEnd - ((int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp - Singleton<ColosseumManager>.Instance.CompleteMsg.get_player_exp);
			int NextTargetExp =  TotalReqExpEnd - (int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp;
			CGraduallyDecreaseNum NumBehave = LabelDistanceExp.gameObject.AddComponent<CGraduallyDecreaseNum>();
			NumBehave.SetDecreaseNumber( CurrentExp , NextTargetExp, 1.0f, c_fDelayTime );
			
			Transform labelRank = ParentClearPopup.Find( "LabelRank" );
			labelRank.GetComponent<UILabel>().text = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeLv.ToString();
				
			float fFrom = (int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp - Singleton<ColosseumManager>.Instance.CompleteMsg.get_player_exp - TotalReqExpStart;
			float fTo = (int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp - TotalReqExpStart;
			float fMax = TotalReqExpEnd - TotalReqExpStart ;
				
			float Fromprogress = UIUtil.GetSlicedProgressBarValue( ParentClearPopup.Find ("ProgressBarExp"), m_fProgressBarFullSize, fFrom , fMax);
			float Toprogress = UIUtil.GetSlicedProgressBarValue( ParentClearPopup.Find ("ProgressBarExp"), m_fProgressBarFullSize, fTo , fMax);
				
			CSmoothIncreaseUISlider Behave = ParentClearPopup.Find ("ProgressBarExp").gameObject.AddComponent<CSmoothIncreaseUISlider>();		
			Behave.SetParam( Fromprogress, Toprogress, 1.0f, c_fDelayTime);
			Behave.SetEndAction( null , EndProgress );

			ShowPopupInfoInvoke =  false;
		}
		
		Transform GroupColosseum = ParentClearPopup.Find("GroupColosseum");
		GroupColosseum.gameObject.SetActive (true);
		
		CMatch MatchInfo = SingletonBehaviour<DBManager>.Instance.GetGameMatch(Singleton<ColosseumManager>.Instance.BattleMatchId) as CMatch;
		UILabel MatchLabel = GroupColosseum.Find("LabelBattle").GetComponent<UILabel>();
		// The localized format receives the match_number of the match record.
		MatchLabel.text = string.Format(SingletonBehaviour<DBManager>.Instance.GetText("ui_arena_order_game"), MatchInfo.match_number);
		
		Transform GroupScore = GroupColosseum.Find("GroupScore");
		UILabel BestScoreLabel = GroupScore.Find("LabelBestScore").GetComponent<UILabel>();
		BestScoreLabel.text = Singleton<ColosseumManager>.Instance.HighScore.ToString();

		UILabel ScoreLabel = GroupScore.Find("LabelScore").GetComponent<UILabel>();
		ScoreLabel.text = Singleton<ColosseumManager>.Instance.Score.ToString();
		
		Transform GroupReward = GroupColosseum.Find("Reward");
		GroupReward.gameObject.SetActive (true);
		
		// Exactly one of the CHAMPION and NORMAL reward groups is active, chosen by BattleChamp.
		GroupReward.Find("CHAMPION").gameObject.SetActive(Singleton<ColosseumManager>.Instance.BattleChamp);
		GroupReward.Find("NORMAL").gameObject.SetActive(!Singleton<ColosseumManager>.Instance.BattleChamp);
		
		//스테이지 리절트가 승리일때 보여준다.
		if( BattlePlayManager.Instance.StageResult == eSTAGERESULT.WIN )
		{	
			int reward = 0;
			if(Singleton<ColosseumManager>.Instance.BattleChamp)
			{
				Transform ChampionTF = GroupReward.Find("CHAMPION").Find("Box0");

				// The champion reward is written into slot 0 of the shared arrays, and nBoxCount
				// becomes 1. ShowRewardBoxColosseum, IsHaveNewRewardBox and CheckNewCard read this
				// slot later.
				RewardType[0] =  (byte) Singleton<ColosseumManager>.Instance.CompleteMsg.get_type;

				byte RewardKindType = RewardType[0];
				RewardID[0] = Singleton<ColosseumManager>.Instance.CompleteMsg.get_card_id;
				RewardClover[0] = Singleton<ColosseumManager>.Instance.CompleteMsg.get_card_clover;

				nBoxCount = 1;

				if (RewardKindType == 0) //캐릭터일때
				{
					Character Char = SingletonBehaviour<DBManager>.Instance.GetCharacter (Singleton<ColosseumManager>.Instance.CompleteMsg.get_card_id);

					UISprite BoxBackSprite = ChampionTF.transform.Find("BoxBack").GetComponent<UISprite>();
					BoxBackSprite.spriteName = Singleton<ResourceManager>.Instance.GetBoxBackSprName(Char.Ch_Value);
					UISprite CharacterTF = ChampionTF.transform.Find("Texture").Find("Character").GetComponent<UISprite>();
					CharacterTF.gameObject.SetActive(true);
					Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(CharacterTF, Char);
					RarityStarsHelper rsh = CharacterTF.transform.parent.GetComponent<RarityStarsHelper>();
					if(rsh != null) rsh.enabled = false;

					TweenAlpha PlusTween = ChampionTF.transform.Find ("IsNew").GetComponent<TweenAlpha> ();
					if (Singleton<ColosseumManager>.Instance.CompleteMsg.isnewcard == 1)
					{
						PlusTween.gameObject.SetActive( true );
						PlusTween.Play (true);
						PlusTween.Reset ();

						RewardIsNew[0] = 1;
					}
					else
					{
						RewardIsNew[0] = 0;

						PlusTween.gameObject.SetActive( false );
						PlusTween.enabled = false;
					}

					// Colosseum reward cards are built at level 1 with no plus type.
					InvenCard NewInvenCard = GetNewInvenCard(RewardID [0],1 ,RewardClover[0]);
					ChampionTF.GetComponent<BattleClearPopupBox>().SetClearPopupBoxCard( PopupPanelManager.Instance , this , NewInvenCard , ( RewardIsNew[0] == 1 ));
				}
				else if( RewardKindType == 1 )//스피릿 스톤일때
				{
					Item DrawItem = SingletonBehaviour<DBManager>.Instance.GetItem( Singleton<ColosseumManager>.Instance.CompleteMsg.get_card_id );
					UISprite BoxBackSprite = ChampionTF.transform.Find("BoxBack").GetComponent<UISprite>();
					BoxBackSprite.spriteName = Singleton<ResourceManager>.Instance.GetBoxBackSprName(DrawItem.It_Value);

					SpiritStoneBehaviour SpiritStone = ChampionTF.transform.Find ("Texture").Find ("SpiritStone").GetComponent<SpiritStoneBehaviour>();
					SpiritStone.StoneInfo =new SpiritStone( 0 , DrawItem.Key, 1 , false );

					TweenAlpha PlusTween = ChampionTF.transform.Find ("IsNew").GetComponent<TweenAlpha> ();
					PlusTween.gameObject.SetActive( false );
					PlusTween.enabled = false;

					ChampionTF.GetComponent<BattleClearPopupBox>().SetClearPopupBoxStone( PopupPanelManager.Instance , this , SpiritStone.StoneInfo );	
				}

				// A champion's GP comes from the champion match record, and a normal win's GP from
				// the played match's record.
				RMatch Match =  SingletonBehaviour<DBManager>.Instance.GetGameMatch( Singleton<ColosseumManager>.Instance.BattleChampMatchId ) as RMatch;
				reward = Match.match_reward;
			
				UILabel gpLabel = GroupReward.Find("CHAMPION").Find("LabelGP3Text").GetComponent<UILabel>();
				
				gpLabel.text = string.Format( SingletonBehaviour<DBManager>.Instance.GetText( "ui_arena_reward_gp" ) , reward);
			}
			else
			{
				reward = MatchInfo.match_reward;
			
				UILabel gpLabel = GroupReward.Find("NORMAL").Find("LabelGP1Text").GetComponent<UILabel>();
				
				gpLabel.text = string.Format( SingletonBehaviour<DBManager>.Instance.GetText( "ui_arena_reward_gp" ) , reward);
			}
		}
		else
		{
			GroupReward.gameObject.SetActive(false);
		}
		
		if (TutorialManager.CreateInstance) 
		{
			SingletonBehaviour<TutorialManager>.Instance.GetCurState().m_Value = (int)BattlePlayManager.Instance.StageResult;
		}
		
	}	

	/// <summary>
	/// PVP league show step: the same experience and rank animation, fed by
	/// MatchCompleteMsg.earn_exp, plus the GroupPVPLeague stage name, score and rewards. Only the
	/// league group stays active.
	/// </summary>
	private void PVPLeagueSetShowPopupInfo()
	{
		ParentClearPopup.gameObject.SetActive( true );
		
		ParentStars.gameObject.SetActive( false );
		
		Transform GroupExp = ParentClearPopup.Find( "GroupExp" );
		int TotalReqExpStart = SingletonBehaviour<DBManager>.Instance.GetTotalReqExp( SingletonBehaviour<PlayerAssetManager>.Instance.EffectHomeLv );
		int TotalReqExpEnd = SingletonBehaviour<DBManager>.Instance.GetTotalReqExp( SingletonBehaviour<PlayerAssetManager>.Instance.EffectHomeLv + 1 );
		UILabel ExpLabel = GroupExp.Find( "LabelExp" ).GetComponent< UILabel >();
		CGraduallyIncreaseNum IncBehave = ExpLabel.gameObject.AddComponent<CGraduallyIncreaseNum>();
		IncBehave.SetIncreaseNumber( 0 , Singleton<PVPLeagueManager>.Instance.MatchCompleteMsg.earn_exp , 1.0f , c_fDelayTime );
			
		Debug.Log( Singleton<PVPLeagueManager>.Instance.MatchCompleteMsg.earn_exp );
		UILabel LabelDistanceExp = GroupExp.Find( "LabelDistanceExp" ).GetComponent< UILabel >();
		
		// Same rank-up split as SetShowPopupInfo, with earn_exp in place of ExpAccountGained.
		if( IsRankup() )
		{
			int CurrentExp = (int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp - Singleton<PVPLeagueManager>.Instance.MatchCompleteMsg.earn_exp;
			
			int NextTargetExp = (int) TotalReqExpEnd - CurrentExp;			
			CGraduallyDecreaseNum NumBehave = LabelDistanceExp.gameObject.AddComponent<CGraduallyDecreaseNum>();
			NumBehave.SetDecreaseNumber( NextTargetExp , 0, 1.0f, c_fDelayTime, EndDecreaseLabel );
						
			Transform labelRank = ParentClearPopup.Find( "LabelRank" );
			labelRank.GetComponent<UILabel>().text = SingletonBehaviour<PlayerAssetManager>.Instance.EffectHomeLv.ToString();
				
			float fFrom = (int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp - Singleton<PVPLeagueManager>.Instance.MatchCompleteMsg.earn_exp - TotalReqExpStart;
			float fTo = (int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp - TotalReqExpStart;
			float fMax = TotalReqExpEnd - TotalReqExpStart ;
				
			float Fromprogress = UIUtil.GetSlicedProgressBarValue( ParentClearPopup.Find ("ProgressBarExp"), m_fProgressBarFullSize, fFrom , fMax);
			float Toprogress = UIUtil.GetSlicedProgressBarValue( ParentClearPopup.Find ("ProgressBarExp"), m_fProgressBarFullSize, fTo , fMax);
			
			CSmoothIncreaseUISlider Behave = ParentClearPopup.Find ("ProgressBarExp").gameObject.AddComponent<CSmoothIncreaseUISlider>();		
			Behave.SetParam( Fromprogress, Toprogress, 1.0f, c_fDelayTime);
			Behave.SetEndAction( ExpProgressBarFull );			
		}
		else
		{
			int CurrentExp =  TotalReqExpEnd - ((int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp - Singleton<PVPLeagueManager>.Instance.MatchCompleteMsg.earn_exp);
			int NextTargetExp =  TotalReqExpEnd - (int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp;
			CGraduallyDecreaseNum NumBehave = LabelDistanceExp.gameObject.AddComponent<CGraduallyDecreaseNum>();
			NumBehave.SetDecreaseNumber( CurrentExp , NextTargetExp, 1.0f, c_fDelayTime );
			
			Transform labelRank = ParentClearPopup.Find( "LabelRank" );
			labelRank.GetComponent<UILabel>().text = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeLv.ToString();
				
			float fFrom = (int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp - Singleton<PVPLeagueManager>.Instance.MatchCompleteMsg.earn_exp - TotalReqExpStart;
			float fTo = (int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp - TotalReqExpStart;
			float fMax = TotalReqExpEnd - TotalReqExpStart ;
				
			float Fromprogress = UIUtil.GetSlicedProgressBarValue( ParentClearPopup.Find ("ProgressBarExp"), m_fProgressBarFullSize, fFrom , fMax);
			float Toprogress = UIUtil.GetSlicedProgressBarValue( ParentClearPopup.Find ("ProgressBarExp"), m_fProgressBarFullSize, fTo , fMax);
				
			CSmoothIncreaseUISlider Behave = ParentClearPopup.Find ("ProgressBarExp").gameObject.AddComponent<CSmoothIncreaseUISlider>();		
			Behave.SetParam( Fromprogress, Toprogress, 1.0f, c_fDelayTime);
			Behave.SetEndAction( null , EndProgress );

			ShowPopupInfoInvoke =  false;
		}
		
		Transform GroupColosseum = ParentClearPopup.Find("GroupColosseum");
		GroupColosseum.gameObject.SetActive (false);

		Transform GroupPVPArena = ParentClearPopup.Find("GroupPVPArena");
		GroupPVPArena.gameObject.SetActive (false);

		Transform GroupPVPLeague = ParentClearPopup.Find("GroupPVPLeague");
		GroupPVPLeague.gameObject.SetActive (true);
		
		UILabel MatchLabel = GroupPVPLeague.Find("LabelBattle").GetComponent<UILabel>();
		MatchLabel.text = Singleton<PVPManager>.Instance.GetStageName(Singleton<PVPLeagueManager>.Instance.PrevEnterStage);
		
		Transform GroupScore = GroupPVPLeague.Find("GroupScore");

		UILabel ScoreLabel = GroupScore.Find("LabelScore").GetComponent<UILabel>();
		ScoreLabel.text = Singleton<PVPManager>.Instance.PVPScore.ToString();
		
		Transform GroupReward = GroupPVPLeague.Find("Reward");
		GroupReward.gameObject.SetActive (true);

		// 리워드가 전부 0인 경우 리워드 그룹 꺼가지고 다른 컨텐츠랑 연결 시켜 주지 말자
		if( Singleton<PVPLeagueManager>.Instance.MatchCompleteMsg.match_reward_item_id == 0 && Singleton<PVPLeagueManager>.Instance.MatchCompleteMsg.earn_gp == 0 )
		{
			GroupReward.gameObject.SetActive(false);
		}
		
		// A non-zero item ID is shown as a spirit stone in Stone0, and the box receives the same
		// stone data for its popup.
		if( Singleton<PVPLeagueManager>.Instance.MatchCompleteMsg.match_reward_item_id != 0 )
		{
			SpiritStone StoneData = new SpiritStone( 0 , Singleton<PVPLeagueManager>.Instance.MatchCompleteMsg.match_reward_item_id , 1 , false );

			SpiritStoneBehaviour SpiritStone = GroupReward.Find("Stone0").Find ("SpiritStone").GetComponent<SpiritStoneBehaviour>();
			SpiritStone.StoneInfo = StoneData;

			GroupReward.Find("Stone0").GetComponent< BattleClearPopupBox >().SetClearPopupBoxStone( PopupPanelManager.Instance , this , StoneData );	
		}

		// GP 리워드는 무조건 상승!
		if( Singleton<PVPLeagueManager>.Instance.MatchCompleteMsg.earn_gp != 0 )
		{
			UILabel gpLabel = GroupReward.Find("LabelGPText").GetComponent<UILabel>();
			gpLabel.text = string.Format( SingletonBehaviour<DBManager>.Instance.GetText( "ui_arena_reward_gp" ) , Singleton<PVPLeagueManager>.Instance.MatchCompleteMsg.earn_gp );	
		}
		else
		{
			// With zero GP, both the GP text and its icon are hidden, and only the stone remains.
			GroupReward.Find("LabelGPText").gameObject.SetActive( false );
			GroupReward.Find("SprIcon").gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// PVP arena show step: the league flow, plus a gold count-up from
	/// ArenaMatchCompleteMsg.earn_gold. Only GroupPVPArena stays active, and its reward shows GP
	/// only.
	/// </summary>
	private void PVPArenaSetShowPopupInfo()
	{
		ParentClearPopup.gameObject.SetActive( true );
		
		ParentStars.gameObject.SetActive( false );
		
		Transform GroupExp = ParentClearPopup.Find( "GroupExp" );
		int TotalReqExpStart = SingletonBehaviour<DBManager>.Instance.GetTotalReqExp( SingletonBehaviour<PlayerAssetManager>.Instance.EffectHomeLv );
		int TotalReqExpEnd = SingletonBehaviour<DBManager>.Instance.GetTotalReqExp( SingletonBehaviour<PlayerAssetManager>.Instance.EffectHomeLv + 1 );
		UILabel ExpLabel = GroupExp.Find( "LabelExp" ).GetComponent< UILabel >();
		CGraduallyIncreaseNum IncBehave = ExpLabel.gameObject.AddComponent<CGraduallyIncreaseNum>();
		IncBehave.SetIncreaseNumber( 0 , Singleton<PVPArenaManager>.Instance.ArenaMatchCompleteMsg.earn_exp , 1.0f , c_fDelayTime );

		Debug.Log( Singleton<PVPArenaManager>.Instance.ArenaMatchCompleteMsg.earn_exp );

		// 골드 팡팡
		Transform GroupGold = ParentClearPopup.Find ("GroupGold");
		UILabel GoldLabel = GroupGold.Find( "LabelGold" ).GetComponent< UILabel >();
		CGraduallyIncreaseNum IncBehaveGold = GoldLabel.gameObject.AddComponent<CGraduallyIncreaseNum>();
		IncBehaveGold.SetIncreaseNumber64( 0, (long) Singleton<PVPArenaManager>.Instance.ArenaMatchCompleteMsg.earn_gold, 1.0f, c_fDelayTime );		
		UILabel LabelHaveGold = GroupGold.Find("LabelHaveGold").GetComponent<UILabel> ();
		IncBehaveGold = LabelHaveGold.gameObject.AddComponent<CGraduallyIncreaseNum>();		
		// Held gold counts up from current Gold minus earn_gold to current Gold, the same way as
		// on the regular path.
		IncBehaveGold.SetIncreaseNumber64( (long)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Gold - Singleton<PVPArenaManager>.Instance.ArenaMatchCompleteMsg.earn_gold, 
		                                  SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Gold, 1.0f, c_fDelayTime);

		UILabel LabelDistanceExp = GroupExp.Find( "LabelDistanceExp" ).GetComponent< UILabel >();
		
		// Same rank-up split as SetShowPopupInfo, with earn_exp in place of ExpAccountGained.
		if( IsRankup() )
		{
			int CurrentExp = (int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp - Singleton<PVPArenaManager>.Instance.ArenaMatchCompleteMsg.earn_exp;
			
			int NextTargetExp = (int) TotalReqExpEnd - CurrentExp;			
			CGraduallyDecreaseNum NumBehave = LabelDistanceExp.gameObject.AddComponent<CGraduallyDecreaseNum>();
			NumBehave.SetDecreaseNumber( NextTargetExp , 0, 1.0f, c_fDelayTime, EndDecreaseLabel );
						
			Transform labelRank = ParentClearPopup.Find( "LabelRank" );
			labelRank.GetComponent<UILabel>().text = SingletonBehaviour<PlayerAssetManager>.Instance.EffectHomeLv.ToString();
				
			float fFrom = (int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp - Singleton<PVPArenaManager>.Instance.ArenaMatchCompleteMsg.earn_exp - TotalReqExpStart;
			float fTo = (int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp - TotalReqExpStart;
			float fMax = TotalReqExpEnd - TotalReqExpStart ;
				
			float Fromprogress = UIUtil.GetSlicedProgressBarValue( ParentClearPopup.Find ("ProgressBarExp"), m_fProgressBarFullSize, fFrom , fMax);
			float Toprogress = UIUtil.GetSlicedProgressBarValue( ParentClearPopup.Find ("ProgressBarExp"), m_fProgressBarFullSize, fTo , fMax);
			
			CSmoothIncreaseUISlider Behave = ParentClearPopup.Find ("ProgressBarExp").gameObject.AddComponent<CSmoothIncreaseUISlider>();		
			Behave.SetParam( Fromprogress, Toprogress, 1.0f, c_fDelayTime);
			Behave.SetEndAction( ExpProgressBarFull );			
		}
		else
		{
			int CurrentExp =  TotalReqExpEnd - ((int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp - Singleton<PVPArenaManager>.Instance.ArenaMatchCompleteMsg.earn_exp);
			int NextTargetExp =  TotalReqExpEnd - (int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp;
			CGraduallyDecreaseNum NumBehave = LabelDistanceExp.gameObject.AddComponent<CGraduallyDecreaseNum>();
			NumBehave.SetDecreaseNumber( CurrentExp , NextTargetExp, 1.0f, c_fDelayTime );
			
			Transform labelRank = ParentClearPopup.Find( "LabelRank" );
			labelRank.GetComponent<UILabel>().text = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeLv.ToString();
				
			float fFrom = (int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp - Singleton<PVPArenaManager>.Instance.ArenaMatchCompleteMsg.earn_exp - TotalReqExpStart;
			float fTo = (int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp - TotalReqExpStart;
			float fMax = TotalReqExpEnd - TotalReqExpStart ;
				
			float Fromprogress = UIUtil.GetSlicedProgressBarValue( ParentClearPopup.Find ("ProgressBarExp"), m_fProgressBarFullSize, fFrom , fMax);
			float Toprogress = UIUtil.GetSlicedProgressBarValue( ParentClearPopup.Find ("ProgressBarExp"), m_fProgressBarFullSize, fTo , fMax);
				
			CSmoothIncreaseUISlider Behave = ParentClearPopup.Find ("ProgressBarExp").gameObject.AddComponent<CSmoothIncreaseUISlider>();		
			Behave.SetParam( Fromprogress, Toprogress, 1.0f, c_fDelayTime);
			Behave.SetEndAction( null , EndProgress );

			ShowPopupInfoInvoke =  false;
		}

		// PVP 클리어 결과창에 체력바가 출력되면 안됨
		Transform GroupColosseum = ParentClearPopup.Find("GroupColosseum");
		GroupColosseum.gameObject.SetActive (false);

		Transform GroupPVPLeague = ParentClearPopup.Find("GroupPVPLeague");
		GroupPVPLeague.gameObject.SetActive (false);

		Transform GroupPVPArena = ParentClearPopup.Find("GroupPVPArena");
		GroupPVPArena.gameObject.SetActive (true);
		
		Transform GroupReward = GroupPVPArena.Find("Reward");
		GroupReward.gameObject.SetActive (true);

		// GP 리워드는 무조건 상승!
		if( Singleton<PVPArenaManager>.Instance.ArenaMatchCompleteMsg.earn_gp != 0 )
		{
			UILabel gpLabel = GroupReward.Find("LabelGPText").GetComponent<UILabel>();
			gpLabel.text = string.Format( SingletonBehaviour<DBManager>.Instance.GetText( "ui_arena_reward_gp" ) , Singleton<PVPArenaManager>.Instance.ArenaMatchCompleteMsg.earn_gp );	
		}
		else
		{
			GroupReward.Find("LabelGPText").gameObject.SetActive( false );
			GroupReward.Find("SprIcon").gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// Runs when the rank-up bar finishes. It commits the real level, plays the rank-up effect, and
	/// refills the bar from empty within the new level.
	/// </summary>
	private void ExpProgressBarFull()
	{
		// 실제 합산 레벨과 경험치는 여기서 처리
		SetRealData();

		// Waiting stays true while the rank-up effect plays. OnEndRankUpEff clears it again.
		AppBackButtonManager.Instance.Waiting = true;

		RankUpEff.StartEffect( SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeLv, OnEndRankUpEff );

		Transform labelRank = ParentClearPopup.Find( "LabelRank" );
		labelRank.GetComponent<UILabel>().text = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeLv.ToString();

		// SetRealData has already copied the new level into EffectHomeLv, so these thresholds
		// belong to the new level. For example, a start of 1500, an end of 2100 and HomeExp 1600
		// fill the bar from 0 to 100/600.
		int ExpStart = SingletonBehaviour<DBManager>.Instance.GetTotalReqExp( SingletonBehaviour<PlayerAssetManager>.Instance.EffectHomeLv );
		int ExpEnd = SingletonBehaviour<DBManager>.Instance.GetTotalReqExp( SingletonBehaviour<PlayerAssetManager>.Instance.EffectHomeLv + 1 );

		float fFrom = 0f;
		float fTo = (int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp - ExpStart;
		float fMax = ExpEnd - ExpStart ;
			
		float Fromprogress = UIUtil.GetSlicedProgressBarValue( ParentClearPopup.Find ("ProgressBarExp"), m_fProgressBarFullSize, fFrom , fMax);
		float Toprogress = UIUtil.GetSlicedProgressBarValue( ParentClearPopup.Find ("ProgressBarExp"), m_fProgressBarFullSize, fTo , fMax);
			
		CSmoothIncreaseUISlider Behave = ParentClearPopup.Find ("ProgressBarExp").gameObject.AddComponent<CSmoothIncreaseUISlider>();		
		// The refill has no start delay and takes c_fDelayTime (0.3 s).
		Behave.SetParam( Fromprogress, Toprogress, c_fDelayTime, 0f);
		Behave.SetEndAction( null , EndProgress );

		ShowPopupInfoInvoke = false;
	}

	/// <summary>
	/// Stops the experience sound started in SetShowPopupInfo. HomeBtnClick also stops it.
	/// </summary>
	private void EndProgress()
	{
		CSoundManager.Instance.StopExpProgressSound();
	}

	/// <summary>
	/// Runs when the rank-up distance label reaches 0. It commits the real values and counts the
	/// distance down again within the new level.
	/// </summary>
	private void EndDecreaseLabel()
	{
		// 실제 합산 레벨과 경험치는 여기서 처리
		SetRealData();

		// 다음 레벨에 도달하기 까지 필요한 총 경험치
		int ExpMin = SingletonBehaviour<DBManager>.Instance.GetTotalReqExp( SingletonBehaviour<PlayerAssetManager>.Instance.EffectHomeLv );
		int ExpMax = SingletonBehaviour<DBManager>.Instance.GetTotalReqExp( SingletonBehaviour<PlayerAssetManager>.Instance.EffectHomeLv + 1 );

		// For example, a new level spanning 1500 to 2100 with HomeExp 1600 counts the label from
		// 600 down to 500 in 0.3 s.
		int CurrentExp =  ExpMax - ExpMin;

		int NextTargetExp = ExpMax - (int)SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp;

		Transform GroupExp = ParentClearPopup.Find( "GroupExp" );
		UILabel LabelDistanceExp = GroupExp.Find( "LabelDistanceExp" ).GetComponent< UILabel >();
		CGraduallyDecreaseNum NumBehave = LabelDistanceExp.gameObject.AddComponent<CGraduallyDecreaseNum>();
		NumBehave.SetDecreaseNumber( CurrentExp, NextTargetExp, c_fDelayTime, 0, null, null);
	}

	/// <summary>
	/// Handles taps on the result popup. The checks run in a fixed order: popup visible, experience
	/// animation done, rank-up finished, then the team affection popup. The first tap that passes
	/// all of them starts the reward reveal. Later taps close the popup only after the reveal has
	/// finished.
	/// </summary>
	private void AlphaClearPopupBtnClick()
	{
		// 클리어 팝업이 아직 열리지 않았다면...
		if ( ParentClearPopup.gameObject.activeSelf == false )
			return;

		if( ShowPopupInfoInvoke )
			return;

		// 랭크업을 보여주려 할 때
		if( m_bWillShowRankup )
		{
			return;
		}

		// 팀 어피니티 카드 보상화면 출력 후  팔렛트 보상화면 출력하도록
		if( SingletonBehaviour<PlayerAssetManager>.Instance.TeamAffectionCard != 0 && SingletonBehaviour<PlayerAssetManager>.Instance.TeamAffectionId != 0 )
		{
			if( m_bShowStarEffect )
				return;

			PopupPanelManager.Instance.ShowTeamAffectionPopup( true );
			return;
		}

		// The reveal starts only once. BattleChamp is checked before the content type, so a set
		// champion flag selects the colosseum reveal.
		if ( m_bShowedItem == false )
		{
			// 콜로세움은 다르게
			if( Singleton<ColosseumManager>.Instance.BattleChamp )
				StartCoroutine( ShowRewardBoxColosseum() );
			else if( Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.PVP )
				StartCoroutine( ShowRewardSpiritStone() );
			else
				StartCoroutine( ShowRewardBox( EndRewardBox ) );
			
			// ClearPopupBox 보드판의 Colider 컴포넌트를 켜준다
			SetEnableClearBox();
			
			AppBackButtonManager.Instance.Waiting = false;
		}
		else
		{
			// 클리어 팝업이 닫혀야할 때는
			// 보상박스가 모두 보여진 상태일 때(m_bEndShowedItem가 true)
			if ( m_bEndShowedItem == true )
			{
				HomeBtnClick();
			}
		}
	}

	/// <summary>
	/// Called at the start of ShowRewardBox when any slot holds a new card, so the new-card
	/// animation in HomeBtnClick starts without a further tap.
	/// </summary>
	private void EndRewardBox()
	{
		// 새로운 카드라면 결과화면이 닫혀지지 않았어도 진행시켜준다
		HomeBtnClick();
	}

	/// <summary>
	/// PVP has no boxes to flip. The reveal counts as finished after one frame, and the mission
	/// reward popup follows.
	/// </summary>
	private IEnumerator ShowRewardSpiritStone()
	{
		m_bShowedItem = true;
		m_bEndShowedItem = false;

		yield return null;

		m_bEndShowedItem = true;

		Singleton<MissionRewardManager>.Instance.ShowMissionRewardPopup();
	}


	/// <summary>
	/// Flips each filled box in turn, 0.2 s apart, then marks the reveal finished and one frame
	/// later opens the mission reward popup. With 3 boxes, the flips start at 0, 0.2 and 0.4 s, and
	/// m_bEndShowedItem becomes true at about 0.6 s.
	/// </summary>
	IEnumerator ShowRewardBox(System.Action ActionRewardBox)
	{
		m_bShowedItem = true;
		m_bEndShowedItem = false;

		// When a new card is present, HomeBtnClick runs before the boxes flip. CheckNewCard then
		// starts the card reveal animation while the boxes flip behind it.
		if( IsHaveNewRewardBox() && ActionRewardBox != null )
		{
			ActionRewardBox();
		}

		float fTick = 0.2f;

		for( int i = 0; i < c_nMaxBox; i++ )
		{
			if( i < nBoxCount )
			{
				GameObject BoxObject = ParentClearPopup.Find( string.Format( "Box{0}" , i ) ).gameObject;
				GameObject TextureObject = BoxObject.transform.Find("Texture").gameObject;
				TextureObject.SetActive(true);
				BoxObject.transform.Find("PlusCntLabel").gameObject.SetActive(true);
				RarityStarsHelper rsh = TextureObject.GetComponent<RarityStarsHelper>();
				if(rsh != null) rsh.enabled = true;
				BoxObject.transform.Find("BoxBack").gameObject.SetActive(false);
				BoxObject.transform.Find("BoxFlash").gameObject.SetActive(true);
				BoxObject.transform.Find("BoxFlash").GetComponent<CFadeInOut>().PlayFadeIn();
				// The flash fades in, and EndFadeIn fades it out again when the fade-in tween
				// finishes.
				BoxObject.transform.Find("BoxFlash").GetComponent<CFadeInOut>().FadeIn.onFinished = EndFadeIn;
				SingletonBehaviour<AssetBundleManager>.Instance.
					  ExecutePlaySoundAssetLoad(CSoundManager.Instance.GetDefaultSource(), "snd_reardcard", typeof(AudioClip), true);

				yield return new WaitForSeconds( fTick );
			}
		}//for end.

		m_bEndShowedItem = true;

		yield return null;

		Singleton<MissionRewardManager>.Instance.ShowMissionRewardPopup();
	}

	/// <summary>
	/// Scans all five slots, not just the first nBoxCount, for a value of 1.
	/// </summary>
	private bool IsHaveNewRewardBox()
	{
		foreach( byte IsNew in RewardIsNew )
		{
			if( IsNew == 1 )
				return true;
		}
		return false;
	}

	/// <summary>
	/// Colosseum version of the reveal, for boxes under GroupColosseum/Reward/CHAMPION. It hides
	/// the plus label, plays a different sound, and skips the new-card shortcut.
	/// </summary>
	IEnumerator ShowRewardBoxColosseum()
	{
		m_bShowedItem = true;
		m_bEndShowedItem = false;

		float fTick = 0.2f;

		for( int i = 0; i < c_nMaxBox; i++ )
		{
			if( i < nBoxCount )
			{
				GameObject BoxObject = ParentClearPopup.Find("GroupColosseum").Find("Reward").Find("CHAMPION").Find( string.Format( "Box{0}" , i ) ).gameObject;
				GameObject TextureObject = BoxObject.transform.Find("Texture").gameObject;
				TextureObject.SetActive(true);
				BoxObject.transform.Find("PlusCntLabel").gameObject.SetActive(false);
				RarityStarsHelper rsh = TextureObject.GetComponent<RarityStarsHelper>();
				if(rsh != null) rsh.enabled = true;
				BoxObject.transform.Find("BoxBack").gameObject.SetActive(false);
				BoxObject.transform.Find("BoxFlash").gameObject.SetActive(true);
				BoxObject.transform.Find("BoxFlash").GetComponent<CFadeInOut>().PlayFadeIn();
				BoxObject.transform.Find("BoxFlash").GetComponent<CFadeInOut>().FadeIn.onFinished = EndFadeIn;
				CSoundManager.Instance.PlaySound( "snd_match_reward" , true);

				yield return new WaitForSeconds( fTick );
			}
		}//for end.

		m_bEndShowedItem = true;

		yield return null;

		Singleton<MissionRewardManager>.Instance.ShowMissionRewardPopup();
	}

	/// <summary>
	/// Shared fade-in callback for every box flash. It fades out the CFadeInOut on the tween's own
	/// object.
	/// </summary>
	private void EndFadeIn(UITweener Tween)
	{
		Tween.transform.GetComponent<CFadeInOut>().PlayFadeOut();
	}

	private void BackBtnClick()
	{
		HomeBtnClick();
	}

	/// <summary>
	/// Closes the result flow one step at a time. Each check that opens a popup returns true, and
	/// that popup's callback or the next tap calls this method again. Only when every check passes
	/// are the real values committed and the main scene loaded, either directly or after the lose
	/// popup.
	/// </summary>
	public void HomeBtnClick()
	{
		if (TutorialManager.CreateInstance) 
		{
			// 콜로세움 튜토리얼에서 보상획득 이을때는 콜로세움 메인으로 씬넘김 안해야함
			// 이 페이지 넘어가면 바로 콜로세움 튜토리얼 체크해사 카드 1장 증정함
			if (SingletonBehaviour<TutorialManager>.Instance.IsState(eTutorialStep.STEP_MATCH13))
			{
				SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
				return;
			}
		}

		if( ShowPopupInfoInvoke )
			return;

		// New cards, the friend popup and the all-star warning each stop this call once. Their
		// flags or cleared state make later calls go past them.
		if( CheckNewCard() )
			return;

		// 콜로세움인 경우
		if( Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.COLOSSEUM )
		{
		}
		else
		{
			if( CheckFriend() )
				return;
			
			if( CheckPowerfulEnemy() )
				return;
		}

		// Commits the real level, gold and experience to the Effect fields before leaving, in case
		// no rank-up callback did so.
		SetRealData();
		
		CSoundManager.Instance.StopExpProgressSound();

		// An inventory check is queued for the next scene when the battle chapter exists and its
		// league is neither complete nor fail-complete, or when play started from a FREE chapter.
		if( Singleton<BattleInfo>.Instance.BattleChapter != null && !Singleton<MatchManager>.Instance.IsCompleteLeague(Singleton<BattleInfo>.Instance.BattleChapter) && !Singleton<MatchManager>.Instance.IsFailCompleteLeague(Singleton<BattleInfo>.Instance.BattleChapter) )
		{
			Singleton<MsgOverScenesManager>.Instance.PutMsg( "CheckInventory" , null );
		}
		else if( Singleton<MatchManager>.Instance.m_PlayStartChapterType == eCHAPTER.FREE )
		{
			Singleton<MsgOverScenesManager>.Instance.PutMsg( "CheckInventory" , null );
		}

		// 확률적으로 노출되는 이벤트를 체크하기 해서 로드 필요시
		SingletonBehaviour<StoryEventManager>.Instance.Initialize();
		// eSE_TIME.END라는 것은 매치 이벤트중 종료가 지정된 PROGRESS의 체크 타입
		if( Singleton<BattleInfo>.Instance.BattleMatch != null && SingletonBehaviour< StoryEventManager >.Instance.ExecuteProcStart( Singleton<BattleInfo>.Instance.BattleMatch.match_id , eSE_TIME.END ) )
		{
			// 그렇다면 연출을 실행시켜준다
			SingletonBehaviour<StoryEventManager>.Instance.SetProcEndAction( HomeBtnClick );
			return;
		}

		// 일반 매치가 아닌 경우 : PVP라던가, 비 승격 챕터들, 콜로세움,...
		if( Singleton<BattleInfo>.Instance.m_eChapterType != eCHAPTER.NORMAL )
		{
			// The lose popup appears only for a loss when IsDontShowLosePopup returns 0. The main
			// scene then loads from the popup's callback. In every other case it loads at once.
			if( PopupPanelManager.Instance.IsDontShowLosePopup() == 0 && BattlePlayManager.Instance.StageResult == eSTAGERESULT.LOSE )
			{
				PopupPanelManager.Instance.ShowBattleLosePopup( LoadMainScene );
			}
			else
			{
				LoadMainScene();
			}
		}
		// 일반인 경우
		else
		{
			int MyRank = Singleton<MatchManager>.Instance.GetLeagueMyRank(Singleton<BattleInfo>.Instance.BattleChapter);
			bool bComplete = Singleton<MatchManager>.Instance.IsCompleteLeague(Singleton<BattleInfo>.Instance.BattleChapter);
			bool bIsWinResult = (BattlePlayManager.Instance.StageResult == eSTAGERESULT.WIN) ? true : false;

			if( PopupPanelManager.Instance.IsDontShowLosePopup() == 0 && BattlePlayManager.Instance.StageResult == eSTAGERESULT.LOSE )
			{
				PopupPanelManager.Instance.ShowBattleLosePopup( LoadMainScene );
			}
			else
			{
				LoadMainScene();
			}
		}			
	}

	/// <summary>
	/// Clears BattleInfo's card state, releases unused assets, then loads the main scene.
	/// </summary>
	private void LoadMainScene()
	{
		Singleton<BattleInfo>.Instance.InitAllCards();

		Resources.UnloadUnusedAssets();

		SingletonBehaviour<LoadSceneManager>.Instance.LoadScene(eSCENE.MAIN);
	}

	/// <summary>
	/// After this copy, the Effect fields equal AssetInfo, and IsRankup returns false. Calling it
	/// again from several places only repeats the same copy.
	/// </summary>
	private void SetRealData()
	{
		// 이펙트용 실제 합산 레벨과 경험치는 여기서 처리
		SingletonBehaviour<PlayerAssetManager>.Instance.EffectHomeLv = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeLv;
		SingletonBehaviour<PlayerAssetManager>.Instance.EffectGold = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Gold;
		SingletonBehaviour<PlayerAssetManager>.Instance.EffectHomeExp = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp;
	}

	/// <summary>
	/// Shows the friend request or already-friend popup once after a win with a last played
	/// partner. Both popup branches clear LastPlayedPartner, so the next call reaches the null
	/// branch and sets m_bShowedFriendWnd.
	/// </summary>
	private bool CheckFriend()
	{
		if ( m_bShowedFriendWnd )
		{
			return false;
		}

		FriendInfo LastPlayerdFriend = Singleton<FriendListManager>.Instance.LastPlayedPartner;
		if ( LastPlayerdFriend == null
			|| BattlePlayManager.Instance.StageResult != eSTAGERESULT.WIN )
		{
			m_bShowedFriendWnd = true;
			return false;
		}

		// 모험에서 승리했을 경우 팝업이 출력된다
		if ( LastPlayerdFriend.State == FriendInfo.FriendState.ADVENTURER )
		{
			PopupPanelManager.Instance.MsgBoxReqFriend.Open( LastPlayerdFriend );
			Singleton<FriendListManager>.Instance.LastPlayedPartner = null;
			AppBackButtonManager.Instance.Waiting = false;

			// At these two tutorial steps, the tutorial advances and shows its next state over the
			// friend popup.
			if (TutorialManager.CreateInstance) 
			{
				eTutorialStep nCurStep = (eTutorialStep)SingletonBehaviour<TutorialManager>.Instance.m_CurrentStep;

				//모험 > 랭크업 컷씬 > 카드 획득 > 새로운 카드 증명 > 친구 튜토리얼 > 친구 신청 풀방콜 > 홈 버튼 활성화
				if (nCurStep == eTutorialStep.STEP_MATCH12)
				{
					SingletonBehaviour<TutorialManager>.Instance.SetNextStep ();
					SingletonBehaviour<TutorialManager>.Instance.GetCurState().ShowState(true);

					return true;
				}
				//infinity 첫스테이지 클리어 한 후
				else if(nCurStep == eTutorialStep.STEP_MATCH_4_18_1)
				{
					SingletonBehaviour<TutorialManager>.Instance.SetNextStep ();
					SingletonBehaviour<TutorialManager>.Instance.GetCurState().ShowState(true);
					return true;
				}
			}

			return true;
		}
		else if (LastPlayerdFriend.State == FriendInfo.FriendState.ALREADY_FRIEND)
		{
			PopupPanelManager.Instance.MsgBoxAlreadyFriend.Open(LastPlayerdFriend); 
			Singleton<FriendListManager>.Instance.LastPlayedPartner = null;
			AppBackButtonManager.Instance.Waiting = false;

			return true;
		}

		return false;
	}

	/// <summary>
	/// Starts the reveal animation for the next new card at or after m_NextCheckNewCardIdx. For
	/// example, with RewardIsNew {0,1,0,1,0} and nBoxCount 5, the first call shows slot 1, the
	/// second slot 3, and the third returns false.
	/// </summary>
	private bool CheckNewCard()
	{
		for(int i = m_NextCheckNewCardIdx; i < nBoxCount; ++i)
		{
			if(RewardIsNew[i] == 1)
			{
				m_NextCheckNewCardIdx = i + 1;

				InvenCard NewInvenCard = GetNewInvenCard( RewardID[i] , (ushort)Singleton<BattleInfo>.Instance.RewardCardLv, RewardClover[i], RewardPlusType[i] );

				// When the animation ends, EndEffectAction opens the card info popup for the same
				// card and plays its appear sound using RewardID[i].
				PopupPanelManager.Instance.m_ShowEffect.StartCardAni( NewInvenCard, () => EndEffectAction( NewInvenCard , RewardID[i] ) );

				return true;
			}
		}
		return false;
	}

	private void EndEffectAction( InvenCard NewInvenCard , int nRewardId )
	{
		PopupPanelManager.Instance.CardInfoPopupObject.Open(NewInvenCard, true , true);
		AppBackButtonManager.Instance.Waiting = false;

		CSoundManager.Instance.PlayAppearSound( nRewardId , true , PopupPanelManager.Instance.CardInfoPopupObject.CreateCardInfoSpeechBubble );
	}

	/// <summary>
	/// Plays the all-star warning once if FlagManager names a powerful-enemy match that exists as
	/// an RMatch. HomeBtnClick runs again when the warning ends.
	/// </summary>
	private bool CheckPowerfulEnemy()
	{
		if ( m_bPlayedAllStarWarnig )
		{
			return false;
		}

		RMatch rMatch = SingletonBehaviour<DBManager>.Instance.GetGameMatch( Singleton<FlagManager>.Instance.PowerfulEnemyMatchID ) as RMatch;
		if (rMatch != null)
		{

			Singleton<MsgOverScenesManager>.Instance.PutMsg( "StartAllStarMatchCreate" , null );

			SWFPanelManager.Instance.PlayMCAllStarWarning( rMatch, Singleton<FlagManager>.Instance.IsEntryHero, HomeBtnClick );
			m_bPlayedAllStarWarnig = true;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Clearing m_bWillShowRankup here is the only way taps get past the rank-up gate in
	/// AlphaClearPopupBtnClick.
	/// </summary>
	private void OnEndRankUpEff()
	{
		AppBackButtonManager.Instance.Waiting = false;

		PopupPanelManager.Instance.ShowRankupRewardPopup(true);

		m_bWillShowRankup = false;
	}

	/// <summary>
	/// Clears Waiting, then runs the same gated logic as a tap on the popup.
	/// </summary>
	public void AppBackButtonClick()
	{
		AppBackButtonManager.Instance.Waiting = false;
		// 클리어 팝업 출력 중 랭크업 > 보상 팝업 캔들이 출력 중이라던 가 하는 상황에서
		// 뒤로가기 버튼을 눌러 클리어 팝업이 갑자기 닫힘과 그 밑에 이펙트가 나타나는 황당한 상황 방지
		AlphaClearPopupBtnClick();
	}

	/// <summary>
	/// Shows only the stars already earned before this battle. The new ones appear later in
	/// EndMoveClearPopup.
	/// </summary>
	private void SetShowStartMissionCompleteStars()
	{
		for( int i = 0; i < arMissionStars.Length; ++i )
		{
			if( i >= PopupPanelManager.Instance.StartMissionCompleteCount )
			{
				arMissionStars[i].gameObject.SetActive( false );
				continue;
			}
			arMissionStars[i].gameObject.SetActive( true );
		}
	}

	/// <summary>
	/// Plays the stars earned in this battle in order. For example, with a start count of 1, an end
	/// count of 3 and a 0.5 s star effect, star 1 starts at 0 s, star 2 at 0.7 s, and
	/// m_bShowStarEffect clears at 1.4 s.
	/// </summary>
	private void EndMoveClearPopup( UITweener tween )
	{
		int ClearCount = PopupPanelManager.Instance.EndMissionCompleteCount - PopupPanelManager.Instance.StartMissionCompleteCount;
		if( ClearCount <= 0 )
		{
			m_bShowStarEffect = false;
			return;
		}

		CStar star = arMissionStars[0];
		// The first star's effect length is used as the spacing for every star.
		float fCheckTime = star.GetEffectDuration();

		int nCount = 0;
		for( int i = PopupPanelManager.Instance.StartMissionCompleteCount; i < arMissionStars.Length; ++i )
		{
			if( i >= PopupPanelManager.Instance.EndMissionCompleteCount )
				continue;

			CStar tStar = arMissionStars[i];
			tStar.gameObject.SetActive( true );
			tStar.SetEnableEffect( nCount * (fCheckTime + 0.2f), StarShake );
			nCount++;
		}

		Invoke( "EndShowStarEffect", (float)nCount * ( fCheckTime + 0.2f ) );
	}

	/// <summary>
	/// Runs as each star's effect callback: it shakes the camera and plays the star-fall sound.
	/// </summary>
	private void StarShake()
	{
		StarCameraShake.enabled = true;
		StarCameraShake.StraightShake( 24f );

		CSoundManager.Instance.PlaySound( "snd_show_effect_normal_starfall" , true);
	}

	private void EndShowStarEffect()
	{
		m_bShowStarEffect = false;
	}

	// 원래 레벨과 현재 레벨로 랭크업을 처리해야 되는 상황인지
	private bool IsRankup()
	{
		// True while the level shown on the popup (EffectHomeLv) still differs from the account's
		// real level.
		return SingletonBehaviour<PlayerAssetManager>.Instance.EffectHomeLv != SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeLv;
	}

	// 결과창 버튼 클릭이 가능한 상태인가 판단하기 위해 구함
	public bool IsValidInfoPopup()
	{
		if( TutorialManager.CreateInstance )
			return false;

		// 승점 검증 중이면 결과창 출력 하면 안됨
		if( SingletonBehaviour<PlayerAssetManager>.Instance.TeamAffectionCard != 0 )
			return false;

		return m_bShowedItem;
	}
}
