/*
 * Builds the end-of-battle result screen. Awake caches the MVP card, MVP user and MVP point, plus
 * each side's high-point card, then fills static labels, win/draw/lose symbols and per-side stats.
 * It also shows a draw popup for tied PVP league or arena matches. Start launches a coroutine that
 * times the MVP effect stages from the tweens listed in CListTweenPosition. SetPopupMove slides
 * the panel, and when that tween ends EndMovePopup counts up each side's total point. Closing, by
 * button or by the app back button while enabled, unloads assets, shows the clear popup, destroys
 * this object and deactivates the battle panels.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class BattleResultPopup : MonoBehaviour 
{
	/// <summary>
	/// Seconds to wait after the win and MVP effects appear, before the tween-timed stages begin.
	/// </summary>
	private const float c_fDelayTime = 0.2f;
	
	Transform m_transform;
	
	/// <summary>
	/// Activated only when a PVP league or arena match ends with equal scores.
	/// </summary>
	public Transform ParentPVPDrawPopup;
 
	/// <summary>
	/// The fields below are set once in Awake. The MVP effect and ShowMVPRingUI read them later.
	/// </summary>
	Card m_MVPCard;
	int m_nMVPPoint;
	Card m_UserHighPointCard;
	Card m_RivalHighPointCard;
	/// <summary>
	/// Compared by reference with the user player to decide which side shows the MVP marker.
	/// </summary>
	User m_MVPUser;
	

	void OnEnable()
	{
		// Registered only while enabled; AppBackButtonClick below routes to CloseBtnClick.
		AppBackButtonManager.Instance.AddObject(this);
	}
		
	void OnDisable()
	{
		AppBackButtonManager.Instance.RemoveObject(this);
	}

	void Awake()
	{
		m_transform = transform;

		User UserPlayer = Singleton<BattleInfo>.Instance.UserPlayer;
		User RivalPlayer = Singleton<BattleInfo>.Instance.RivalPlayer;
			
		// Cached before the Show calls below, because SetLabelData and the MVP effect read these
		// fields.
		m_MVPCard = BattlePlayManager.Instance.MVPCard;
		
		m_MVPUser = BattlePlayManager.Instance.MVPUser;
		CBattleGameContent Content = BattlePlayManager.Instance.GetGameContent(m_MVPUser);

		m_nMVPPoint = Content.MVPPoint;

		m_UserHighPointCard = UserPlayer.GetHighPointCard();
		m_RivalHighPointCard = RivalPlayer.GetHighPointCard();

		SetStaticText();

		ShowSymbolResult();
		ShowResult();

		ShowPVPDrawPopup();
	}
	
	public void SetPopupMove(bool bMove)
	{
		// Popup
		TweenPosition MoveTweenTime = m_transform.Find("MovePopup").GetComponent<TweenPosition>();
		// Both tweens play forward or in reverse together. EndMovePopup runs when the popup tween
		// finishes in either direction.
		MoveTweenTime.Play( bMove );
		MoveTweenTime.onFinished = EndMovePopup;
		// Btn
		TweenPosition MoveTweenPositionBtn = m_transform.Find("MoveBtn").GetComponent<TweenPosition>();
		MoveTweenPositionBtn.Play( bMove );
	}

	void SetStaticText()
	{
		Transform ParentCategory = m_transform.Find("MovePopup").Find("LabelCategory");

		// TimeBonus 
		UILabel TimeBonusLabel = ParentCategory.Find("TimeBonus").GetComponent<UILabel>();
		TimeBonusLabel.text = SingletonBehaviour<DBManager>.Instance.GetText( "ui_result_time" );

		// MVPBonus 
		UILabel MVPBonusLabel = ParentCategory.Find("MVPBonus").GetComponent<UILabel>();
		MVPBonusLabel.text = SingletonBehaviour<DBManager>.Instance.GetText( "ui_result_mvp" );

		UILabel StageLabel = ParentCategory.Find("Stage").GetComponent<UILabel>();
		// The stage label is cleared rather than given text.
		StageLabel.text = string.Empty;

		// TotalPoint
		UILabel TotalPointLabel = ParentCategory.Find("TotalPoint").GetComponent<UILabel>();
		TotalPointLabel.text = SingletonBehaviour<DBManager>.Instance.GetText( "ui_result_point" );
	}
	
	// Use this for initialization
	void Start () 
	{
		StartCoroutine( ProcEffectReslut() );
	}
	
	void ShowSymbolResult()
	{
		Transform ParentSymbolResult = m_transform.Find("MovePopup").Find("SymbolResult");
		Transform ParentSymbol = m_transform.Find("MovePopup").Find("SymbolBG");

		// Draw and lose both show the Lose background. A sound plays only on win or lose, never on
		// a draw.
		if( BattlePlayManager.Instance.StageResult == eSTAGERESULT.WIN )
		{
			ParentSymbolResult.Find("Win").gameObject.SetActive(true);
			ParentSymbolResult.Find("Draw").gameObject.SetActive(false);
			ParentSymbolResult.Find("Lose").gameObject.SetActive(false);

			ParentSymbol.Find("Win").gameObject.SetActive(true);
			ParentSymbol.Find("Lose").gameObject.SetActive(false);
			
			CSoundManager.Instance.PlaySound("snd_match_win", true);
		}
		else if( BattlePlayManager.Instance.StageResult == eSTAGERESULT.DRAW )
		{
			ParentSymbolResult.Find("Win").gameObject.SetActive(false);
			ParentSymbolResult.Find("Draw").gameObject.SetActive(true);
			ParentSymbolResult.Find("Lose").gameObject.SetActive(false);

			ParentSymbol.Find("Win").gameObject.SetActive(false);
			ParentSymbol.Find("Lose").gameObject.SetActive(true);
		}
		else
		{
			ParentSymbolResult.Find("Win").gameObject.SetActive(false);
			ParentSymbolResult.Find("Draw").gameObject.SetActive(false);
			ParentSymbolResult.Find("Lose").gameObject.SetActive(true);

			ParentSymbol.Find("Win").gameObject.SetActive(false);
			ParentSymbol.Find("Lose").gameObject.SetActive(true);
			
			CSoundManager.Instance.PlaySound("snd_match_lose", true);
		}
	}
	
	void ShowResult()
	{
		User UserPlayer = Singleton<BattleInfo>.Instance.UserPlayer;
		User RivalPlayer = Singleton<BattleInfo>.Instance.RivalPlayer;		
		Transform ParentData = m_transform.Find("MovePopup").Find("LabelData");
		
		SetLabelData( ParentData.Find("Player"), UserPlayer, m_UserHighPointCard );
		SetLabelData( ParentData.Find("Rival"), RivalPlayer, m_RivalHighPointCard );
	}
	
	void ShowPVPDrawPopup()
	{
		// The draw popup needs all three conditions: PVP content, a league or arena chapter, and
		// equal scores.
		if( Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.PVP )
		{
			if( Singleton<BattleInfo>.Instance.m_eChapterType == eCHAPTER.LEAGUE ||
				Singleton<BattleInfo>.Instance.m_eChapterType == eCHAPTER.ARENA )
			{
				CBattleGameContent UserGameContent = BattlePlayManager.Instance.GetGameContent(ePLAYER.PLAYER_USER);
				CBattleGameContent RivalGameContent = BattlePlayManager.Instance.GetGameContent(ePLAYER.PLAYER_RIVAL);
				
				if (UserGameContent.Score == RivalGameContent.Score)
				{
					ParentPVPDrawPopup.gameObject.SetActive(true);
				}
			}
		}
	}

	void SetLabelData( Transform Parent, User player, Card TeamMVPCard )
	{
		CBattleGameContent Content = BattlePlayManager.Instance.GetGameContent(player);
		
		UISprite TeamMVPCardThumbnailSprite = Parent.Find("AceCard").GetComponent<UISprite>();
		// TeamMVPCard supplies both the thumbnail and the name, so it must be non-null for each
		// side.
		Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(TeamMVPCardThumbnailSprite, TeamMVPCard.data, true);

		// CTxTTimeBonus
		UILabel TimeBonusLabel = Parent.Find("TimeBonus").GetComponent<UILabel>();
		TimeBonusLabel.text = Content.TimePoint.ToString();

	
		// TeamMVPCard Name
		UILabel TeamMVPCardNameLabel = Parent.Find("Name").GetComponent<UILabel>();
		TeamMVPCardNameLabel.text = SingletonBehaviour<DBManager>.Instance.GetText(TeamMVPCard.data.CharInfo.Ch_Name_ID_Symbol);

		// Score
		UILabel ScoreLabel = Parent.Find( "Score" ).GetComponent<UILabel>();
		ScoreLabel.text = Content.Score.ToString();
		
		// TotalPoint
		UILabel TotalPointLabel = Parent.Find( "TotalPoint" ).GetComponent<UILabel>();
		// Starts at "0"; EndMovePopup later attaches a counter that counts this label up to the
		// match total.
		TotalPointLabel.text = "0";

		// TxtMVPBonus

		UILabel MVPPointLabel = Parent.Find( "MVPBonus" ).GetComponent<UILabel>();
		MVPPointLabel.text = Content.MVPPoint.ToString();
	}

	/// <summary>
	/// Timeline: the win and MVP effects start with the flash hidden. After 0.2s, the next wait is
	/// the first tween's delay plus duration, then the flash shows. The second tween's delay plus
	/// duration follows, then the flash hides. Last comes only the third tween's duration, then the
	/// MVP marker shows. Example: if each tween has delay 0.5 and duration 1.0, the flash shows at
	/// 1.7s, hides at 3.2s and the marker appears at 4.2s.
	/// </summary>
	IEnumerator ProcEffectReslut()
	{
		ShowWinEffect();
		ShowMVPEffect();

		yield return new WaitForSeconds( c_fDelayTime );

		Transform ParentData = m_transform.Find("MovePopup").Find("LabelData");
		
		CBattleGameContent UserBattleContent = BattlePlayManager.Instance.GetGameContent(ePLAYER.PLAYER_USER);
		CBattleGameContent RivalBattleContent = BattlePlayManager.Instance.GetGameContent(ePLAYER.PLAYER_RIVAL);

		Transform ParentEffect = m_transform.Find("Effect").Find("MVPEffect").Find("MoveObject").Find("MVP");

		TweenPosition FirstTwPos = ParentEffect.GetComponent<CListTweenPosition>().TwPosList[0].GetComponent<TweenPosition>();
		// Waits for the first tween's delay plus duration; later stages are timed only from here.
		float fShowTime = FirstTwPos.delay + FirstTwPos.duration;

		yield return new WaitForSeconds( fShowTime );
		
		ShowMVPRingEffect();

		TweenPosition SecondTwPos = ParentEffect.GetComponent<CListTweenPosition>().TwPosList[1].GetComponent<TweenPosition>();
		float fHideTime = SecondTwPos.delay + SecondTwPos.duration;
		
		yield return new WaitForSeconds( fHideTime );

		HideMVPRingEffect();

		TweenPosition ThirdTwPos = ParentEffect.GetComponent<CListTweenPosition>().TwPosList[2].GetComponent<TweenPosition>();
		// Only the third tween's duration is waited; its delay is not added.
		float fShowMVPRingTime = ThirdTwPos.duration;
		
		yield return new WaitForSeconds( fShowMVPRingTime );

		ShowMVPRingUI();
	}

	void ShowWinEffect()
	{
		Transform ParentEffect = m_transform.Find("Effect");

		Transform ParentWinEffect = ParentEffect.Find( "WinEffect" );

		// The win effect is shown only on WIN and hidden for draw or lose.
		if( BattlePlayManager.Instance.StageResult == eSTAGERESULT.WIN )
		{
			ParentWinEffect.gameObject.SetActive( true );
		}
		else
		{
			ParentWinEffect.gameObject.SetActive( false );
		}
	}


	void ShowMVPEffect()
	{
		Transform ParentMVP = m_transform.Find("Effect").Find("MVPEffect");
		
		ParentMVP.gameObject.SetActive(true);

		ParentMVP.Find("MoveObject").gameObject.SetActive(true);

		ParentMVP.Find("MoveObject").Find("Point").GetComponent<UILabel>().text = m_nMVPPoint.ToString();

		// The flash starts hidden so it appears only when ShowMVPRingEffect runs on the
		// coroutine's schedule.
		ParentMVP.Find("Flash").gameObject.SetActive( false );

		UISprite MVPImageSprite = ParentMVP.Find("Flash").Find("CardTexture").GetComponent<UISprite>();
		Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(MVPImageSprite, m_MVPCard.data, true);
	}
	
	void ShowMVPRingEffect()
	{
		Transform ParentMVP = m_transform.Find("Effect").Find("MVPEffect");
		
		ParentMVP.Find("Flash").gameObject.SetActive( true );

	}

	void HideMVPRingEffect()
	{
		Transform ParentMVP = m_transform.Find("Effect").Find("MVPEffect");
		
		ParentMVP.Find("Flash").gameObject.SetActive( false );
	}

	// UI signal 
 	void ShowMVPRingUI()
	{
		// Exactly one side's MVP marker ends up active. Any MVP user other than the user player
		// object counts as the rival.
		Transform ParentUserData = m_transform.Find("MovePopup").Find("LabelData").Find("Player");
		Transform ParentRivalData = m_transform.Find("MovePopup").Find("LabelData").Find("Rival");

		Transform MVPTransform;

		if (m_MVPUser == Singleton<BattleInfo>.Instance.UserPlayer)
		{
			CBattleGameContent UserGameContent = BattlePlayManager.Instance.GetGameContent(ePLAYER.PLAYER_USER);

			MVPTransform = ParentUserData.Find("MVP");
			MVPTransform.gameObject.SetActive(true);

			UILabel MVPPointLabel = MVPTransform.Find("MVPPoint").GetComponent<UILabel>();
			MVPPointLabel.text = UserGameContent.MVPPoint.ToString();

			MVPTransform = ParentRivalData.Find("MVP");
			MVPTransform.gameObject.SetActive(false);
		}
		else
		{
			CBattleGameContent RivalGameContent = BattlePlayManager.Instance.GetGameContent(ePLAYER.PLAYER_RIVAL);

			MVPTransform = ParentRivalData.Find("MVP");
			MVPTransform.gameObject.SetActive(true);
			
			UILabel MVPPointLabel = MVPTransform.Find("MVPPoint").GetComponent<UILabel>();
			MVPPointLabel.text = RivalGameContent.MVPPoint.ToString();


			MVPTransform = ParentUserData.Find("MVP");
			MVPTransform.gameObject.SetActive(false);
		}
		
	}

	void EndMovePopup( UITweener Tween  )
	{
		CBattleGameContent UserBattleContent = BattlePlayManager.Instance.GetGameContent(ePLAYER.PLAYER_USER);
		CBattleGameContent RivalBattleContent = BattlePlayManager.Instance.GetGameContent(ePLAYER.PLAYER_RIVAL);
		
		Transform ParentData = m_transform.Find("MovePopup").Find("LabelData");
		
		UILabel UserNumberLabel = ParentData.Find("Player").Find("TotalPoint").GetComponent<UILabel>();
		// A counter component is added each time this runs, counting the label up from 0 to
		// GetMatchTotalPoint.
		CGraduallyIncreaseNum NumberHelper = UserNumberLabel.gameObject.AddComponent<CGraduallyIncreaseNum>();
		NumberHelper.SetIncreaseNumber(0, BattlePlayManager.Instance.GetMatchTotalPoint(UserBattleContent), 0.8f, 0.3f);
		
		UILabel RivalNumberLabel = ParentData.Find("Rival").Find("TotalPoint").GetComponent<UILabel>();
		NumberHelper = RivalNumberLabel.gameObject.AddComponent<CGraduallyIncreaseNum>();
		NumberHelper.SetIncreaseNumber(0, BattlePlayManager.Instance.GetMatchTotalPoint(RivalBattleContent), 0.8f, 0.3f);	

	}

	void CloseBtnClick()
	{
		// Unloading and bundle cleanup happen before teardown. The BGM and the two result sounds
		// are kept loaded.
		Resources.UnloadUnusedAssets();
		
		List<string> bundleList = new List<string>();
        bundleList.Add(CSoundManager.Instance.GetBGMName());
        bundleList.Add("snd_match_lose");
        bundleList.Add("snd_match_win");
        SingletonBehaviour<AssetBundleManager>.Instance.DestroyBundlesExceptSome(bundleList);
	
		gameObject.SetActive( false );

		// The clear popup is requested before this object is destroyed. Unity defers Destroy to
		// the end of the frame, so the lines after it still run.
		PopupPanelManager.Instance.ShowClearPopup(true);

		Destroy( gameObject );

		// Clears the popup manager's reference to this result object.
		PopupPanelManager.Instance.TransformResult = null;
		

		//placed at the last, otherwise reload scene will get error due to un-follow script execution 

		BackBarPanelManager.Instance.gameObject.SetActive( false );
		
		BackGroundPanelManager.Instance.gameObject.SetActive( false );	

		BattlePanelManager.Instance.gameObject.SetActive( false );	


		CardPanelManager.Instance.gameObject.SetActive( false );

		CommandPanelManager.Instance.gameObject.SetActive( false );
	}

	public void AppBackButtonClick()
	{
		CloseBtnClick();
	}
}
