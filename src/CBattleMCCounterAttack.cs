/*
 * Plays the counter-attack clip: one card lunges back at the card that attacked it, and both
 * cards' HP counts down. SetImage has to run first. It puts the user player's card on the left and
 * the rival's on the right, stores their HP and damage, and loads their images. It also picks
 * which display object the black-shaded image of the target follows. After that, frame labels in
 * the root clip call back into this class. They fade the flash images, shake the camera, count the
 * HP down, write battle logs, play voices with speech bubbles and reveal the black target.
 * FixedUpdate keeps the Unity objects on the x positions of the SWF display objects, and
 * EndMovieClip clears the images and hides the labels and target.
 */
using UnityEngine;
using pumpkin;
using pumpkin.swf;
using pumpkin.display;
using pumpkin.events;

public class CBattleMCCounterAttack : BasePumpkinBehaviour
{
	/// <summary>
	/// Turns SWF x units into local position; for example x = 112 plus fRevisionX (-12) gives 100 *
	/// 0.01 = 1.0.
	/// </summary>
	const float c_fMinScale = 0.01f;
	const float c_fMaxScale = 0.4f;
	const float c_fMidScale = 0.35f;
	const float c_fMoveStartPosY = -0.5f;
	const float c_fMovePosY = 1.0f;
	
	public GameObject m_TurnWinImgLeftFlash;
	public GameObject m_TurnWinImgRightFlash;
	public GameObject m_TurnGrayTarget;
	
	/// <summary>
	/// The MovieClip and DisplayObject fields below look up the same child names: the clip is used
	/// to draw the card image and the display object to read its x.
	/// </summary>
	private MovieClip m_MC_TurnWin_Left;
	private MovieClip m_MC_TurnWin_Right;
	private DisplayObject m_DObject_Left;
	private DisplayObject m_DObject_Right;
	private DisplayObject m_DObject_Gray;
    
	/// <summary>
	/// Stays null until FlashEffect assigns it, so FixedUpdate does not move the flash images
	/// before the "white_P" frame.
	/// </summary>
	private GameObject m_LeftFlash;
	private GameObject m_RightFlash;

	public UILabel m_LabelLeftHP;
	public UILabel m_LabelRightHP;
	/// <summary>
	/// HP values are rounded up from the card's HP in SetImage, and CameraShakeEffect subtracts the
	/// damage from them.
	/// </summary>
	int m_LeftHP;
	int m_LeftDamage;
	int m_RightHP;
	int m_RightDamage;	
	
	public bool bElementCritical;
	
	/// <summary>
	/// Set in SetImage and read by the sound and speech-bubble callbacks, so those frames must not
	/// play before SetImage.
	/// </summary>
	BattleCard m_CounterAttackCard;
	BattleCard m_CounterTargetCard;

	public Card m_LeftCard;
	public Card m_RightCard;
	public CSwitchOnOff2 m_SwitchOnOff;
	
	/// <summary>
	/// Binds each frame label in the root timeline to a handler, then hides the black target and HP
	/// labels until SetImage and BlackImg show them.
	/// </summary>
	public override void OnStart()
	{
		base.OnStart();
		
        m_MC_TurnWin_Left   = root.getChildByName<MovieClip>("mc_art_1");
        m_MC_TurnWin_Right  = root.getChildByName<MovieClip>("mc_art_2");
		m_DObject_Left      = root.getChildByName<DisplayObject>("mc_art_1");
		m_DObject_Right     = root.getChildByName<DisplayObject>("mc_art_2");
		
		root.addFrameScript("white_P",FlashEffect);
		root.addFrameScript("hit_P",CameraShakeEffect);
		root.addFrameScript("out_P",TurnWinOut);

		root.addFrameScript("OP_P", OPFrameFunc);
		root.addFrameScript("snd_match_battle0",PlaySound0);
		root.addFrameScript("snd_match_battle1",PlaySound1);
		root.addFrameScript("snd_match_battle2",PlaySound2);
		root.addFrameScript("snd_match_battle3",PlaySound3);
		root.addFrameScript("snd_match_battle4",PlaySound4);
		root.addFrameScript("black_P",BlackImg);
		
		root.addFrameScript("snd_lose",SoundTurnLoser);
		root.addFrameScript("snd_win",SoundTurnWinner);
		
		m_TurnGrayTarget.gameObject.SetActive(false);
		m_LabelLeftHP.gameObject.SetActive(false);
		m_LabelRightHP.gameObject.SetActive(false);		
	}
	
	/// <summary>
	/// Offset added to the SWF x before scaling, shared by the flash images and the HP labels.
	/// </summary>
	float fRevisionX = -12.0f;
	float fLabelPosX = 3.0f;
	void FixedUpdate()
	{
		if( m_LeftFlash != null )
			m_LeftFlash.transform.localPosition = Vector3.right * ( m_DObject_Left.x + fRevisionX) * c_fMinScale;
		
		if( m_RightFlash != null )
			m_RightFlash.transform.localPosition = Vector3.right * ( m_DObject_Right.x + fRevisionX) * c_fMinScale;

		// Each HP label follows its card's x and sits 0.65 below it, offset by -1 on z.
		if( m_LabelLeftHP != null )
			m_LabelLeftHP.transform.localPosition = Vector3.right * ( m_DObject_Left.x + fRevisionX) * c_fMinScale + Vector3.down * 0.65f + Vector3.back;
		
		if( m_LabelRightHP != null )
			m_LabelRightHP.transform.localPosition = Vector3.right * ( m_DObject_Right.x + fRevisionX) * c_fMinScale + Vector3.down * 0.65f + Vector3.back;
				
		// m_DO_Gray is set only in SetImage; until that has run, this line is skipped.
		if( m_TurnGrayTarget != null && m_DObject_Gray != null )
			m_TurnGrayTarget.transform.localPosition = Vector3.right * m_DObject_Gray.x * c_fMinScale;

	}
	
	/// <summary>
	/// Runs on the "hit_P" frame. Each HP label gets a new CGraduallyDecreaseNum that counts from
	/// HP to max(0, HP - damage) with 0.5 as its third argument; for example HP 30 with damage 45
	/// counts down to 0, not -15.
	/// </summary>
	void CameraShakeEffect(CEvent e)
	{
		BackBarPanelManager.Instance.GetComponent<CCameraShake>().enabled = true;
		BackBarPanelManager.Instance.GetComponent<CCameraShake>().Shake( bElementCritical );
		 
		CGraduallyDecreaseNum script = (CGraduallyDecreaseNum)m_LabelLeftHP.gameObject.AddComponent("CGraduallyDecreaseNum");
		script.SetDecreaseNumber( m_LeftHP, Mathf.Max( 0, m_LeftHP - m_LeftDamage), 0.5f );
		CGraduallyDecreaseNum script2 = (CGraduallyDecreaseNum)m_LabelRightHP.gameObject.AddComponent("CGraduallyDecreaseNum");
		script2.SetDecreaseNumber( m_RightHP, Mathf.Max( 0, m_RightHP - m_RightDamage), 0.5f );

		CardPanelManager.Instance.UpdateTargetListByDamage(  Singleton<BattleInfo>.Instance.UserPlayer );
		CardPanelManager.Instance.UpdateTargetListByDamage(  Singleton<BattleInfo>.Instance.RivalPlayer );
		
		BattlePlayManager.Instance.BallOwnCard.EnableBallOwnAnim( true );

		BattleLogManager.Instance.CreateLog( null, BattlePlayManager.Instance.AttackCard.m_Owner , eBATTLELOG.LOG_Counter );
		
		// The attacker is the owner of the card panel's action card, and the defender is that
		// user's enemy.
		User Attacker = CardPanelManager.Instance.m_BattleActionCard.m_Owner;
		User Defender = BattlePlayManager.Instance.GetEnemyUser( Attacker );
		
		// When the action card made or took a critical, the Critical log goes to the defender.
		if( CardPanelManager.Instance.m_BattleActionCard.IsHaveCriticaled() || 
		    CardPanelManager.Instance.m_BattleActionCard.m_CardInfo.AttackedCritical )
		{
			BattleLogManager.Instance.CreateLog( null, Defender, eBATTLELOG.LOG_Critical );
		}
		// The flag limits the attacker's Critical log to one entry, however many targets were
		// critical.
		bool bTarget_IsCritical = false;
		for( int i=0; i<CardPanelManager.Instance.m_TargetObjectList.Count; ++i )
		{
			BattleCard Target = CardPanelManager.Instance.m_TargetObjectList[i].GetComponent<BattleCard>();
			if( Target.IsHaveCriticaled() || Target.m_CardInfo.AttackedCritical )
			{
				if( ! bTarget_IsCritical )
				{
					bTarget_IsCritical = true;
					BattleLogManager.Instance.CreateLog( null, Attacker, eBATTLELOG.LOG_Critical );
				}
			}
		}
		
		// Hides again the switch sprite that FlashEffect turned on.
		m_SwitchOnOff.GetComponent<UISprite>().enabled = false;
		m_SwitchOnOff.enabled = false;
	}

	/// <summary>
	/// Runs on "white_P". Assigning m_LeftFlash and m_RightFlash here is what starts FixedUpdate
	/// tracking them. Each fade-in, when it ends, calls EndFadeIn to fade out.
	/// </summary>
	void FlashEffect(CEvent e)
	{
		m_TurnWinImgLeftFlash.SetActive( true );
		m_TurnWinImgRightFlash.SetActive( true );
		m_LeftFlash = m_TurnWinImgLeftFlash;
		m_RightFlash = m_TurnWinImgRightFlash;
		
		m_LeftFlash.GetComponent<CFadeInOut>().PlayFadeIn();
		m_LeftFlash.GetComponent<CFadeInOut>().FadeIn.onFinished = this.EndFadeIn;

		m_RightFlash.GetComponent<CFadeInOut>().PlayFadeIn();
		m_RightFlash.GetComponent<CFadeInOut>().FadeIn.onFinished = this.EndFadeIn;
		
		m_SwitchOnOff.GetComponent<UISprite>().enabled = true;
		m_SwitchOnOff.enabled = true;
	}
	
	/// <summary>
	/// The finished tween's transform tells which flash image should fade out.
	/// </summary>
	void EndFadeIn( UITweener Tween )
	{
		Tween.transform.GetComponent<CFadeInOut>().PlayFadeOut();
	}
	
	void TurnWinOut(CEvent e)
	{
	}
	
	/// <summary>
	/// The user's card always goes on the left. If the user owns the counter-attacker, the attacker
	/// is on the left and the black target follows the right display object; otherwise the target
	/// is on the left and the black image follows the left. Either way it tracks the target card's
	/// side. HP is rounded up, so 12.3 shows as 13.
	/// </summary>
	public void SetImage( BattleCard CounterAttackCard, BattleCard CounterTargetCard )
	{
		if( CounterAttackCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer )
		{
			m_LeftCard = CounterAttackCard.m_CardInfo;
			m_RightCard = CounterTargetCard.m_CardInfo;
			
			m_LeftHP = (int)Mathf.Ceil( CounterAttackCard.m_CardInfo.HP );
			m_LeftDamage = CounterAttackCard.Damage;
			m_RightHP = (int)Mathf.Ceil( CounterTargetCard.m_CardInfo.HP );
			m_RightDamage = CounterTargetCard.Damage;

			m_DObject_Gray = m_DObject_Right;
		}
		else
		{
			m_LeftCard = CounterTargetCard.m_CardInfo;
			m_RightCard = CounterAttackCard.m_CardInfo;
			
			m_LeftHP = (int)Mathf.Ceil( CounterTargetCard.m_CardInfo.HP );
			m_LeftDamage = CounterTargetCard.Damage;
			m_RightHP = (int)Mathf.Ceil( CounterAttackCard.m_CardInfo.HP );
			m_RightDamage = CounterAttackCard.Damage;

			m_DObject_Gray = m_DObject_Left;
		}

		m_LabelLeftHP.text = m_LeftHP.ToString();
		m_LabelRightHP.text = m_RightHP.ToString();

		// カードイメージ
		m_MC_TurnWin_Left.graphics.clear();
		m_MC_TurnWin_Right.graphics.clear();
		
		// Each side's image name is loaded both into its movie clip and into the matching flash
		// object's UITexture.
		string ImageName_Left = Singleton<ResourceManager>.Instance.GetCardImageCOName( m_LeftCard.data.CharInfo );
		SingletonBehaviour<AssetBundleManager>.Instance.SetMovieClipAsset( gameObject, m_MC_TurnWin_Left, ImageName_Left );
		SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad( m_TurnWinImgLeftFlash.gameObject, ImageName_Left, typeof( UITexture ) );

		string ImageName_Right = Singleton<ResourceManager>.Instance.GetCardImageCOName( m_RightCard.data.CharInfo );
		SingletonBehaviour<AssetBundleManager>.Instance.SetMovieClipAsset( gameObject, m_MC_TurnWin_Right, ImageName_Right );
		SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad( m_TurnWinImgRightFlash.gameObject, ImageName_Right, typeof( UITexture ) );
			
		// The black-shaded image is always the counter target's card, whichever side it is on.
		string ImageName_Gray = Singleton<ResourceManager>.Instance.GetCardImageCOName(  CounterTargetCard.m_CardInfo.data.CharInfo  );
		SingletonBehaviour<AssetBundleManager>.Instance.ExecutePlayTextureAssetLoad( m_TurnGrayTarget.gameObject, ImageName_Gray, typeof( UITexture ), eASSETSHADER.BLACK );
		
		m_CounterAttackCard = CounterAttackCard;
		m_CounterTargetCard = CounterTargetCard;
		
		// Shown here after OnStart hid them, so the HP labels appear only once their text is set.
		m_LabelLeftHP.gameObject.SetActive(true);
		m_LabelRightHP.gameObject.SetActive(true);
	}
	
	void OPFrameFunc(CEvent e)
	{
		SWFPanelManager.Instance.ShowAttackStatus();
		SWFPanelManager.Instance.ShowAttackStatusEffect();
	}
	
	/// <summary>
	/// The five sound frame labels map to PlayMatchBattle indices 0 to 4.
	/// </summary>
	void PlaySound0(CEvent e)
	{
		CSoundManager.Instance.PlayMatchBattle(0);
	}
	
	void PlaySound1(CEvent e)
	{
		CSoundManager.Instance.PlayMatchBattle(1);
	}
	
	void PlaySound2(CEvent e)
	{
		CSoundManager.Instance.PlayMatchBattle(2);
	}
	
	void PlaySound3(CEvent e)
	{
		CSoundManager.Instance.PlayMatchBattle(3);
	}
	
	void PlaySound4(CEvent e)
	{
		CSoundManager.Instance.PlayMatchBattle(4);
	}

	void SoundTurnLoser(CEvent e)
	{
		// The target card's sound ID picks the losing voice; LoserSpeechBubble receives the sound
		// name to show.
		CSoundManager.Instance.PlayBattleLose( m_CounterTargetCard.m_CardInfo.data.CharInfo.Ch_Sound_ID, LoserSpeechBubble );
	}
	
	void SoundTurnWinner(CEvent e)
	{
		// The attacker's Ch_ID picks the winning voice, with 1 and 3 passed through as given.
		CSoundManager.Instance.PlayBattleWin( m_CounterAttackCard.m_CardInfo.data.CharInfo.Ch_ID, 1, 3, WinnerSpeechBubble );
	}
	
	/// <summary>
	/// Runs on "black_P" and reveals the black-shaded target image that OnStart hid.
	/// </summary>
	void BlackImg(CEvent e)
	{
		m_TurnGrayTarget.gameObject.SetActive(true);
		ShowLabelDamage();
	}

	/// <summary>
	/// Puts the bubble under the parent for the attacker's owner, passing whether that owner is a
	/// Player.
	/// </summary>
	void WinnerSpeechBubble( string SoundName )
	{
		Transform Parent = SWFPanelManager.Instance.GetBubbleParent( m_CounterAttackCard.m_Owner );
		BattleSceneManager.Instance.CreateSpeechBubble( Parent, 0, 0, m_CounterAttackCard.m_Owner is Player, SoundName ); 
	}

	void LoserSpeechBubble( string SoundName )
	{
		Transform Parent = SWFPanelManager.Instance.GetBubbleParent( m_CounterTargetCard.m_Owner );
		BattleSceneManager.Instance.CreateSpeechBubble( Parent, 0, 0, m_CounterTargetCard.m_Owner is Player, SoundName ); 
	}
	
	void ShowLabelDamage()
	{
	}

	void EndScaleMax(UITweener tween)
	{
	}

	void EndScaleMid(UITweener tween)
	{
	}

	void EndLabelMove(UITweener tween)
	{
	}

	/// <summary>
	/// Undoes what SetImage showed: clears both card images and hides the labels and black target.
	/// </summary>
	public void EndMovieClip()
	{
		m_MC_TurnWin_Left.graphics.clear();
		m_MC_TurnWin_Right.graphics.clear();
		
		m_LabelLeftHP.gameObject.SetActive(false);
		m_LabelRightHP.gameObject.SetActive(false);
		m_TurnGrayTarget.gameObject.SetActive(false);		
	}
}
