/*
 * Plays a two-card attack and defense clash as a Flash-style movie clip and keeps Unity overlays
 * in step with it. SetImage must run before the timeline reaches its labels. It decides which card
 * goes on the left and which on the right, caches both cards' HP and damage, loads the card art,
 * and shows the HP labels. OnStart binds the root clip's frame labels to handlers, so the timeline
 * itself triggers the white flashes, camera shake and HP count-down, sounds, speech bubbles and
 * the black target reveal. FixedUpdate follows the clips' horizontal positions, and EndMovieClip
 * clears and hides everything.
 */
using UnityEngine;
using pumpkin.swf;
using pumpkin.display;
using pumpkin.events;

public class CBattleMCAttackDefense : BasePumpkinBehaviour 
{
	/// <summary>
	/// Converts movie-clip x units into local-position units in FixedUpdate. For example, an x of
	/// 112 plus the -12 revision gives 100, and 100 times 0.01 gives 1.0.
	/// </summary>
	const float c_fMinScale = 0.01f;
	const float c_fMaxScale = 0.4f;
	const float c_fMidScale = 0.35f;
	const float c_fMoveStartPosY = -0.5f;
	const float c_fMovePosY = 1.0f;
	
	public GameObject		m_TurnWinImgLeftFlash;
	public GameObject		m_TurnWinImgRightFlash;
	public GameObject		m_TurnGrayTarget;
	
	private MovieClip 		m_MC_TurnWin_Left;
	private MovieClip 		m_MC_TurnWin_Right;
	
	/// <summary>
	/// These are the same named children as the MovieClip fields, read as DisplayObject only so
	/// their x can be sampled each step.
	/// </summary>
	private DisplayObject 	m_DObject_Left;
	private DisplayObject 	m_DObject_Right;
	/// <summary>
	/// Stays null until SetImage points it at the target card's side, which is why FixedUpdate
	/// checks it.
	/// </summary>
	private DisplayObject 	m_DObject_Gray;
	
	
	/// <summary>
	/// These stay null until the white_P frame assigns them in FlashEffect, so the flash overlays
	/// are not moved before then.
	/// </summary>
	private GameObject 		m_LeftFlash;
	private GameObject 		m_RightFlash;
	public UILabel 			m_LabelLeftHP;
	public UILabel			m_LabelRightHP;
	
	/// <summary>
	/// SetImage fills these; the hit frame counts each label down from HP to HP minus damage.
	/// </summary>
	private int				m_LeftHP;
	private int				m_LeftDamage;
	private int				m_RightHP;
	private int				m_RightDamage;
	
	public bool 			bElementCritical;
	
	/// <summary>
	/// A movie-unit offset added to the left and right x before scaling; the gray target does not
	/// get it.
	/// </summary>
	private float fRevisionX = -12.0f;
	private float fLabelPosX = 3.0f;
	
	private BattleCard  	m_AttackCard;
	private BattleCard  	m_TargetCard;
	
	public CSwitchOnOff2 	m_SwitchOnOff;

	/// <summary>
	/// Runs every physics step, so the overlays follow the clips while they animate. The label
	/// lines assume OnStart has already fetched both display objects.
	/// </summary>
	void FixedUpdate()
	{
		if( null != m_LeftFlash )
			m_LeftFlash.transform.localPosition = Vector3.right * ( m_DObject_Left.x + fRevisionX )* c_fMinScale;
		
		if( null != m_RightFlash )
			m_RightFlash.transform.localPosition = Vector3.right * ( m_DObject_Right.x + fRevisionX )* c_fMinScale;
		
		if( null != m_LabelLeftHP )
			m_LabelLeftHP.transform.localPosition = Vector3.right * ( m_DObject_Left.x + fRevisionX )* c_fMinScale  + 
													new Vector3( 0.0f, -0.65f, -1.0f );
		
		if( null != m_LabelRightHP )
			m_LabelRightHP.transform.localPosition = Vector3.right * ( m_DObject_Right.x + fRevisionX )* c_fMinScale  + 
													new Vector3( 0.0f, -0.65f, -1.0f );
		
		if( null != m_TurnGrayTarget && null != m_DObject_Gray )
			m_TurnGrayTarget.transform.localPosition = Vector3.right * m_DObject_Gray.x * c_fMinScale;
	}
	
	public override void OnStart()
	{
		base.OnStart();
		
		// The same two children are fetched twice: as MovieClip for graphics and asset loading,
		// and as DisplayObject for reading position.
		m_MC_TurnWin_Left		= root.getChildByName<MovieClip>("mc_art_1");
		m_MC_TurnWin_Right		= root.getChildByName<MovieClip>("mc_art_2");
		
		m_DObject_Left 			= root.getChildByName<DisplayObject>("mc_art_1");
		m_DObject_Right 		= root.getChildByName<DisplayObject>("mc_art_2");		
		
		// Each label string must exist in the loaded movie; its handler runs when the timeline
		// reaches that frame.
		root.addFrameScript( "white_P", FlashEffect);
		root.addFrameScript( "hit_P", CameraShakeEffect);
		root.addFrameScript( "out_P", TurnWinOut);
		root.addFrameScript( "OP_P", OPFrameFunc );
		
		root.addFrameScript( "snd_match_battle0", PlaySound0);
		root.addFrameScript( "snd_match_battle1", PlaySound1);
		root.addFrameScript( "snd_match_battle2", PlaySound2);
		root.addFrameScript( "snd_match_battle3", PlaySound3);
		root.addFrameScript( "snd_match_battle4", PlaySound4);
		
		root.addFrameScript( "black_P", BlackImg);
		root.addFrameScript( "snd_lose", SoundTurnLoser);
		root.addFrameScript( "snd_win", SoundTurnWinner);
		
		// The gray target stays hidden until the black_P frame, and both HP labels stay hidden
		// until SetImage.
		m_TurnGrayTarget.gameObject.SetActive ( false );
		
		m_LabelLeftHP.gameObject.SetActive ( false );
		m_LabelRightHP.gameObject.SetActive ( false );
	}
	
	/// <summary>
	/// Runs at hit_P: starts the camera shakes, animates both HP labels down, refreshes both
	/// players' target lists, and logs criticals.
	/// </summary>
	void CameraShakeEffect( CEvent e )
	{
		((CCameraShake)BackBarPanelManager.Instance.GetComponent<CCameraShake>()).enabled = true;
		BackBarPanelManager.Instance.GetComponent<CCameraShake>().Shake( bElementCritical );
		
		BackGroundPanelManager.Instance.EnableCameraShake();
		SWFPanelManager.Instance.EnableCameraShake();
		
		// A fresh counter component is added to the label each time this frame fires.
		CGraduallyDecreaseNum sNum = ( CGraduallyDecreaseNum )m_LabelLeftHP.gameObject.AddComponent( "CGraduallyDecreaseNum" );
		// The end value is clamped at zero, so HP 30 with damage 45 counts down from 30 to 0 over
		// 0.5.
		sNum.SetDecreaseNumber( m_LeftHP, Mathf.Max( 0, m_LeftHP - m_LeftDamage ), 0.5f );
		
		CGraduallyDecreaseNum sNum2 = ( CGraduallyDecreaseNum )m_LabelRightHP.gameObject.AddComponent( "CGraduallyDecreaseNum" );
		sNum2.SetDecreaseNumber( m_RightHP, Mathf.Max( 0, m_RightHP - m_RightDamage ), 0.5f );
		
		 // HP 갱신시키기 - 갱신시키기
    	CardPanelManager.Instance.UpdateTargetListByDamage( Singleton<BattleInfo>.Instance.UserPlayer );
    	CardPanelManager.Instance.UpdateTargetListByDamage( Singleton<BattleInfo>.Instance.RivalPlayer );
		
		BattlePlayManager.Instance.BallOwnCard.EnableBallOwnAnim( true );
		
		// Critical 처리
		User attackUser = CardPanelManager.Instance.m_BattleActionCard.m_Owner;
		User targetUser = BattlePlayManager.Instance.GetEnemyUser(attackUser);
		
		if( CardPanelManager.Instance.m_BattleActionCard.IsHaveCriticaled() 
			|| CardPanelManager.Instance.m_BattleActionCard.m_CardInfo.AttackedCritical )
		{
			BattleLogManager.Instance.CreateLog( null, targetUser, eBATTLELOG.LOG_Critical );
		}
		
		// Keeps the target loop to at most one critical log, however many targets were critical.
		bool bHasCritical = false;
		
		for ( int i = 0; i < CardPanelManager.Instance.m_TargetObjectList.Count; i++ )
        {
            BattleCard targetCard = CardPanelManager.Instance.m_TargetObjectList[i].GetComponent<BattleCard>();
			
			if( true == targetCard.IsHaveCriticaled() || true == targetCard.m_CardInfo.AttackedCritical )
			{
				if( false == bHasCritical )
				{
					bHasCritical = true;
					BattleLogManager.Instance.CreateLog( null, attackUser, eBATTLELOG.LOG_Critical );
				}
			}
		}
		
		// The switch sprite is off after the hit; FlashEffect turns it back on.
		m_SwitchOnOff.GetComponent<UISprite>().enabled = false;
		m_SwitchOnOff.enabled = false;
	}
	
	/// <summary>
	/// Runs at white_P: shows both flash overlays, hands them to FixedUpdate for tracking, and
	/// chains a fade-in into a fade-out.
	/// </summary>
	void FlashEffect( CEvent e )
	{
		m_TurnWinImgLeftFlash.SetActive( true );
		m_TurnWinImgRightFlash.SetActive( true );
		
		m_LeftFlash = m_TurnWinImgLeftFlash;
		m_RightFlash = m_TurnWinImgRightFlash;
		
		m_LeftFlash.GetComponent<CFadeInOut>().PlayFadeIn();
		// Both overlays share EndFadeIn, which uses the finished tweener's transform to pick the
		// overlay to fade out.
		m_LeftFlash.GetComponent<CFadeInOut>().FadeIn.onFinished = EndFadeIn;
		m_RightFlash.GetComponent<CFadeInOut>().PlayFadeIn();
		m_RightFlash.GetComponent<CFadeInOut>().FadeIn.onFinished = EndFadeIn;
		
		m_SwitchOnOff.GetComponent<UISprite>().enabled = true;
		m_SwitchOnOff.enabled = true;
	}
	
	void EndFadeIn( UITweener Tween )
	{
		Tween.transform.GetComponent<CFadeInOut>().PlayFadeOut();
	}
	
	void TurnWinOut( CEvent e )
	{
		m_LabelLeftHP.gameObject.SetActive ( false );
		m_LabelRightHP.gameObject.SetActive ( false );
	}
	
	
	/// <summary>
	/// If the attacker belongs to the user player, the attacker goes left; otherwise the target
	/// goes left. The gray object then follows the target's side.
	/// </summary>
	public void SetImage( BattleCard AttackCard, BattleCard TargetCard )
	{
		// battle left right
		Card LeftCard;
		Card RightCard;
		
		if( AttackCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer )
		{
			LeftCard = AttackCard.m_CardInfo;
			RightCard = TargetCard.m_CardInfo;
			
			// HP is rounded up for display, so 12.3 shows as 13.
			m_LeftHP = ( int )Mathf.Ceil( AttackCard.m_CardInfo.HP );
			m_LeftDamage = AttackCard.Damage;
			m_RightHP = ( int )Mathf.Ceil( TargetCard.m_CardInfo.HP );
			m_RightDamage = TargetCard.Damage;
			
			m_DObject_Gray = m_DObject_Right;
		}
		else
		{
			LeftCard = TargetCard.m_CardInfo;
			RightCard = AttackCard.m_CardInfo;
			
			m_LeftHP = ( int )Mathf.Ceil( TargetCard.m_CardInfo.HP );
			m_LeftDamage = TargetCard.Damage;
			m_RightHP = ( int )Mathf.Ceil( AttackCard.m_CardInfo.HP );
			m_RightDamage = AttackCard.Damage;
			
			m_DObject_Gray = m_DObject_Left;
		}
		
		// Player HP Setting
		m_LabelLeftHP.text = m_LeftHP.ToString();
		m_LabelRightHP.text = m_RightHP.ToString();
		
		// Old art is cleared before the new card asset is attached to the clip.
		m_MC_TurnWin_Left.graphics.clear();
		m_MC_TurnWin_Right.graphics.clear();
		
		// left
		string StrPath = Singleton<ResourceManager>.Instance.GetCardImageCOName( LeftCard.data.CharInfo );
		AssetBundleManager.Instance.SetMovieClipAsset( this.gameObject, m_MC_TurnWin_Left, StrPath, null );
		AssetBundleManager.Instance.ExecutePlayTextureAssetLoad
			( m_TurnWinImgLeftFlash.gameObject, StrPath, typeof( UITexture ), eASSETSHADER.WHITE );
		
		// right
		StrPath = Singleton<ResourceManager>.Instance.GetCardImageCOName( RightCard.data.CharInfo );
		AssetBundleManager.Instance.SetMovieClipAsset( this.gameObject, m_MC_TurnWin_Right, StrPath, null );
		AssetBundleManager.Instance.ExecutePlayTextureAssetLoad
			( m_TurnWinImgRightFlash.gameObject, StrPath, typeof( UITexture ), eASSETSHADER.WHITE );
		
		// gray target
		StrPath = Singleton<ResourceManager>.Instance.GetCardImageCOName( TargetCard.m_CardInfo.data.CharInfo );
		
		// The black-shaded image always shows the target card, whichever side it sits on.
		AssetBundleManager.Instance.ExecutePlayTextureAssetLoad
			( m_TurnGrayTarget, StrPath, typeof( UITexture ), eASSETSHADER.BLACK );
		
		
		// 사운드용 공격바룰
		m_AttackCard = AttackCard;
		// These are kept for the sound and speech-bubble handlers that fire later in the timeline.
		m_TargetCard = TargetCard;
		
		// The left label's tweens are switched off before the label is shown again.
		m_LabelLeftHP.GetComponent<TweenScale>().enabled = false;
		m_LabelLeftHP.GetComponent<TweenPosition>().enabled = false;
		m_LabelLeftHP.GetComponent<TweenAlpha>().enabled = false;
		
		m_LabelLeftHP.gameObject.SetActive ( true );
		m_LabelRightHP.gameObject.SetActive ( true );
	}
	
	/// <summary>
	/// Frame labels snd_match_battle0 to snd_match_battle4 map one-to-one onto these indices 0 to
	/// 4.
	/// </summary>
	void PlaySound0( CEvent e )
	{
		CSoundManager.Instance.PlayMatchBattle( 0 );
	}
	
	void PlaySound1( CEvent e )
	{
		CSoundManager.Instance.PlayMatchBattle( 1 );
	}
	
	void PlaySound2( CEvent e )
	{
		CSoundManager.Instance.PlayMatchBattle( 2 );
	}
	
	void PlaySound3( CEvent e )
	{
		CSoundManager.Instance.PlayMatchBattle( 3 );
	}
	
	void PlaySound4( CEvent e )
	{
		CSoundManager.Instance.PlayMatchBattle( 4 );
	}
	
	void SoundTurnLoser( CEvent e )
	{
		// Plays the target card's lose sound by its sound ID; LoserSpeechBubble receives the
		// chosen sound name.
		CSoundManager.Instance.PlayBattleLose( m_TargetCard.m_CardInfo.data.CharInfo.Ch_Sound_ID, LoserSpeechBubble );
	}
	
	void SoundTurnWinner( CEvent e )
	{
		// The winner sound is keyed by the attacking card's character ID.
		CSoundManager.Instance.PlayBattleWin(	m_AttackCard.m_CardInfo.data.CharInfo.Ch_ID, 
												1, 3, WinnerSpeechBubble );
	}
	
	void BlackImg( CEvent e )
	{
		// Runs at black_P: reveals the target art that SetImage loaded with the black shader.
		m_TurnGrayTarget.gameObject.SetActive( true );
		
		ShowLabelDamage();
	}
	
	void OPFrameFunc( CEvent e )
    {
        SWFPanelManager.Instance.ShowAttackStatus();
        SWFPanelManager.Instance.ShowAttackStatusEffect();
    }
	
	void WinnerSpeechBubble( string SoundName )
	{
		// The bubble goes under the attacker's parent, and the flag tells CreateSpeechBubble
		// whether that owner is a Player.
		Transform Parent = SWFPanelManager.Instance.GetBubbleParent( m_AttackCard.m_Owner );
		
		BattleSceneManager.Instance.CreateSpeechBubble( 	Parent, 
															0.0f, 0.0f, 
															m_AttackCard.m_Owner is Player,
															SoundName );
	}
	
		
	void LoserSpeechBubble( string SoundName )
	{
		Transform Parent = SWFPanelManager.Instance.GetBubbleParent( m_TargetCard.m_Owner );
		
		BattleSceneManager.Instance.CreateSpeechBubble( 	Parent, 
															0.0f, 0.0f, 
															m_TargetCard.m_Owner is Player,
															SoundName );
	}
	
	//-------------------------------------------------------------------
	// Label HP
	//-------------------------------------------------------------------
	
	void ShowLabelDamage()
	{
	}
	
	void EndScaleMax( UITweener tween )
	{
	}
	
	void EndScaleMid( UITweener tween )
	{
	}
	
	void EndLabelMove( UITweener tween )
	{
	}
	
	//-------------------------------------------------------------------
	// end TurnWinEffect
	//-------------------------------------------------------------------
	public void EndMovieClip()
	{
		// Detaches the card art so the next SetImage starts from empty clips, then hides the
		// labels and gray target that SetImage and BlackImg showed.
		m_MC_TurnWin_Left.graphics.clear();
		m_MC_TurnWin_Right.graphics.clear();
		
		m_LabelLeftHP.gameObject.SetActive ( false );
		m_LabelRightHP.gameObject.SetActive ( false );
		
		m_TurnGrayTarget.gameObject.SetActive( false );
	}
}
