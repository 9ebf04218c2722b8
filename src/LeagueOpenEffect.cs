/*
 * Plays a three-stage animated "open" sequence for either a normal or a special game list, driven
 * entirely by a chain of tween, shake and particle callbacks. A Play method stores the list, the
 * mode and the end callback, then resets all three stage roots. The end of the hill tween starts
 * stage 1, and the chapter bar scale, the shakes and the icon scale and flip steps hand over to
 * stage 2's fragments. When the fragment scale tween finishes, the stages are hidden, the caller's
 * callback runs, the object destroys itself and one-time popups may open.
 */
using UnityEngine;

public class LeagueOpenEffect : MonoBehaviour {

	public Transform m_ParentStage0;
	public Transform m_ParentStage1;
	public Transform m_ParentStage2;
	
	// Stage0;
	public CListTween m_ListTweenEffectHill;
	public UISprite m_SprText0;
	
	// Stage1;
	public CListTween m_ListTWeenScaleChapter;
	public UISprite m_SprChapterItem;
	public UISprite m_SprChapterItemIcon;
	public UISprite m_SprChapterFlash;
	
	// Stage2;
	public UISprite m_SprChapterItemIcon2;
	public UISprite m_SprChapterFlash2;
	public UISprite m_SprFlash2;
	public GameObject m_StarSpread;
	public GameObject m_GroupFragments;
	public TweenScale m_TwScaleFragment;
	private TweenRotation m_TwRotationIcon;
	
	private System.Action m_ActionEndLeagueOpenEffect;
	
	private GameListNORMAL m_LeagueOpenGameList;
	private GameListSPECIAL m_QuestOpenGameList;


	private eOpenType m_Type = eOpenType.LEAGUE;
	private const string c_strSaveReview = "ReviewReward";
	enum eOpenType
	{
		LEAGUE = 0,
		QUEST,
	};

	public bool IsShowing { get; set; }
	
	/// <summary>
	/// Runs every frame for as long as this object exists, so the menu's screen cover and the
	/// back-button wait flag are reasserted continually; nothing in this class ever clears them.
	/// </summary>
	void Update()
	{
		if(MenuMain.instance != null)
		{
			MenuMain.instance.SetScreenCover(true);
		}
		AppBackButtonManager.Instance.Waiting = true;
	}
	
	/// <summary>
	/// Stores the list and the mode before the Init calls because InitStage0 and InitStage1 pick
	/// sprites by m_Type, and the later callbacks call into the stored list.
	/// </summary>
	public void PlayLeagueOpenEffect(GameListNORMAL LeagueOpenGameList, System.Action EndLeagueOpenEffect)
	{
		IsShowing = true;
		m_Type = eOpenType.LEAGUE;
		m_LeagueOpenGameList = LeagueOpenGameList;
		m_ActionEndLeagueOpenEffect = EndLeagueOpenEffect;
		
		InitStage0();
		InitStage1();
		InitStage2();
		
		CSoundManager.Instance.PlaySound( "snd_match_Chapter_1", true );
	}

	/// <summary>
	/// Same flow as PlayLeagueOpenEffect, but for a special list; both modes share the single
	/// end-callback field.
	/// </summary>
	public void PlayQuestOpenEffect(GameListSPECIAL OpenGameList, System.Action EndOpenEffect)
	{
		IsShowing = true;
		m_Type = eOpenType.QUEST;
		m_QuestOpenGameList = OpenGameList;
		m_ActionEndLeagueOpenEffect = EndOpenEffect;

		InitStage0();
		InitStage1();
		InitStage2();
		CSoundManager.Instance.PlaySound( "snd_match_Chapter_1", true );
	}
	
	/// <summary>
	/// Only the hill tween's end callback set here links stage 0 into stage 1.
	/// </summary>
	private void InitStage0()
	{
		m_ParentStage0.gameObject.SetActive(true);
		switch(m_Type)
		{
		case eOpenType.LEAGUE:	m_SprText0.spriteName = "leagueOpen_txt_league";	break;
		case eOpenType.QUEST:	m_SprText0.spriteName = "questOpen_txt_quest";		break;
		}
		// Resizes the sprite to the native size of the sprite name chosen just above.
		m_SprText0.MakePixelPerfect();
		
		m_ListTweenEffectHill.EndListTween = EndEffectHillListTween;
	}
	
	/// <summary>
	/// The stage 1 root is active, but its parts stay hidden until the hill tween ends; the bar
	/// sprite is chosen now so it is already correct when shown.
	/// </summary>
	private void InitStage1()
	{
		m_ParentStage1.gameObject.SetActive(true);
		m_ListTWeenScaleChapter.gameObject.SetActive(false);
		m_SprChapterItem.gameObject.SetActive(false);
		switch(m_Type)
		{
		case eOpenType.LEAGUE:	m_SprChapterItem.spriteName = "leagueOpen_listBar";	break;
		case eOpenType.QUEST:	m_SprChapterItem.spriteName = "questOpen_listBar";	break;
		}
		m_SprChapterItemIcon.gameObject.SetActive(false);
		m_SprChapterFlash.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Puts stage 2 back in its starting state, so a replay begins from the tweens' start values;
	/// the fragment scale tween's finish is what ends the whole effect.
	/// </summary>
	private void InitStage2()
	{
		m_ParentStage2.gameObject.SetActive(true);
		m_TwScaleFragment.onFinished = EndTwScaleFragment;
		
		
		m_SprChapterFlash2.gameObject.SetActive(false);
		m_SprChapterFlash2.GetComponent<TweenAlpha>().Reset();
		m_StarSpread.SetActive(false);
		m_StarSpread.GetComponent<ParticleSystem>().Stop();
		m_SprChapterItemIcon2.gameObject.SetActive(false);
		m_SprChapterItemIcon2.GetComponent<TweenAlpha>().Reset();
		// Every tweener on every fragment sprite is reset before the group is hidden, so the
		// fragments animate from their first frame when EndChapterItemIconScale2 reactivates the
		// group.
		UISprite[] FragmentSprites = m_GroupFragments.GetComponentsInChildren<UISprite>();
		foreach( UISprite Sprite in FragmentSprites)
		{
			UITweener[] Tweeners = Sprite.GetComponents<UITweener>();
			foreach(UITweener Tweener in Tweeners)
			{
				Tweener.Reset();
			}
		}
		m_GroupFragments.SetActive(false);
	}
	
	/// <summary>
	/// Called when the stage 0 hill tween list ends: moves the stored list's grid, reveals the
	/// stage 1 parts and chains their scale tween to EndScaleChapterListTween.
	/// </summary>
	private void EndEffectHillListTween(CListTween listtween)
	{
		switch(m_Type)
		{
		case eOpenType.LEAGUE:	m_LeagueOpenGameList.MoveGridByMCNewLeague();	break;	
		case eOpenType.QUEST:	m_QuestOpenGameList.MoveGridByMCNewLeague();	break;
		}
		m_ListTWeenScaleChapter.gameObject.SetActive(true);
		m_SprChapterItem.gameObject.SetActive(true);
		m_SprChapterItemIcon.gameObject.SetActive(true);
		m_SprChapterFlash.gameObject.SetActive(true);
		
		m_ListTWeenScaleChapter.EndListTween = EndScaleChapterListTween;
		
		CSoundManager.Instance.PlaySound( "snd_match_Chapter_2", true );
	}
	
	/// <summary>
	/// Both the bar and the icon shake, but only the bar's shake has an end action, so it alone
	/// continues the chain to EndChapterRotate.
	/// </summary>
	private void EndScaleChapterListTween(CListTween listtween)
	{
		m_ListTWeenScaleChapter.GetComponent<CCameraShake2>().SetEndCameraShakeAction(EndChapterRotate);
		m_ListTWeenScaleChapter.GetComponent<CCameraShake2>().StartShake(8.0f, 3.0f, 0.6f, 0.06f, false);
		m_SprChapterItemIcon.GetComponent<CCameraShake2>().StartShake(5.0f, 2.0f, 0.5f, 0.05f, false);
	}
	
	/// <summary>
	/// Restarts the icon's scale tween forward from its start; its finish leads to the flip.
	/// </summary>
	private void EndChapterRotate()
	{
		m_SprChapterItemIcon.GetComponent<TweenScale>().Reset();
		m_SprChapterItemIcon.GetComponent<TweenScale>().enabled = true;
		m_SprChapterItemIcon.GetComponent<TweenScale>().Play(true);
		m_SprChapterItemIcon.GetComponent<TweenScale>().onFinished = EndChapterItemIconScale1;
	}
	
	/// <summary>
	/// Turns the icon edge-on, to 90 degrees around Y over 0.15 seconds, so the sprite swap in the
	/// next step cannot be seen.
	/// </summary>
	private void EndChapterItemIconScale1(UITweener tween)
	{
		m_TwRotationIcon = TweenRotation.Begin(m_SprChapterItemIcon.gameObject, 0.15f, Quaternion.Euler(Vector3.up * 90.0f));
		m_TwRotationIcon.onFinished = EndChapterItemIconRotation1;
	}

	/// <summary>
	/// While the icon is edge-on, the sprite is swapped and the same rotation tween plays in
	/// reverse back to its start, with its finish handler replaced for the next step.
	/// </summary>
	private void EndChapterItemIconRotation1(UITweener tween)
	{
		m_SprChapterItemIcon.spriteName = "leagueOpen_listBtn_blue";	//Change it to blue...
		m_TwRotationIcon.Play(false);
		m_TwRotationIcon.onFinished = EndChapterItemIconRotation2;
	}
	
	/// <summary>
	/// Scales the tween's from value by 0.8 and then plays the tween in reverse with ease-in; e.g.
	/// a from of (1,1,1) becomes (0.8,0.8,0.8), so the icon ends at 80% of its former start size.
	/// </summary>
	private void EndChapterItemIconRotation2(UITweener tween)
	{
		TweenScale TweenIconScale = m_SprChapterItemIcon.GetComponent<TweenScale>();
		TweenIconScale.from *= 0.8f;
		TweenIconScale.Play(false);
		TweenIconScale.method = UITweener.Method.EaseIn;
		TweenIconScale.onFinished = EndChapterItemIconScale2;
	}
	
	/// <summary>
	/// Hands stage 1 over to stage 2: hides the bar and the first icon, then shows the second icon,
	/// the flashes, the particles and the fragment group, whose scale tween ends the effect.
	/// </summary>
	private void EndChapterItemIconScale2(UITweener tween)
	{
		m_SprChapterItem.gameObject.SetActive(false);
		m_SprChapterItemIcon.gameObject.SetActive(false);
		
		m_SprChapterItemIcon2.gameObject.SetActive(true);
		m_SprChapterItemIcon2.GetComponent<TweenAlpha>().onFinished = EndChapterItemIcon2Alpha;
		
		m_SprChapterFlash2.gameObject.SetActive(true);
		m_SprFlash2.gameObject.SetActive(true);
		m_StarSpread.SetActive(true);
		m_StarSpread.GetComponent<ParticleSystem>().Play();
		m_GroupFragments.SetActive(true);

		switch(m_Type)
		{
		case eOpenType.LEAGUE:	m_LeagueOpenGameList.ShowNewChapterByMCNewLeague();	break;
		case eOpenType.QUEST:	m_QuestOpenGameList.ShowNewChapterByMCNewLeague();	break;
		}
	}
	
	private void EndChapterItemIcon2Alpha(UITweener tween)
	{
	}


	
	
	/// <summary>
	/// Final step, triggered by the fragment scale tween. Unity's Destroy takes effect at the end
	/// of the frame, so the popup checks after it still run.
	/// </summary>
	private void EndTwScaleFragment(UITweener tween)
	{
		IsShowing = false;
		m_ParentStage0.gameObject.SetActive(false);
		m_ParentStage1.gameObject.SetActive(false);
		m_ParentStage2.gameObject.SetActive(false);
		
		if(m_ActionEndLeagueOpenEffect != null)
			m_ActionEndLeagueOpenEffect();

		Destroy(this.gameObject);

		// The review prompt opens only while a menu exists, the play start chapter id is 1003, and
		// the saved review flag is still 0 (PlayerPrefs.GetInt returns 0 for a missing key).
		if (MenuMain.instance != null && Singleton<MatchManager>.Instance.m_PlayStartChapterId == 1003) {
			int iReviewReward = PlayerPrefs.GetInt(c_strSaveReview);
			if(iReviewReward == 0) {
				MsgBoxManager.Instance.MsgBoxYN.Open( OkMsgBoxYN, string.Empty, "ui_review_contents", "ui_ch_array_confirm", "ui_ch_button_cancel", false );
			}
		}

		// Once the league chapter index is 30, the per-player key is set to 1, so the challenge
		// notice and its tracking event happen only the first time.
		if( Singleton< MatchManager >.Instance.GetLeagueChapterIndex( false ) == 30 )
		{
			if( PlayerPrefs.GetInt( Singleton<OptionManager>.Instance.GetPlayerPrefsKey( "ShowHLeaguePopup" ) ) == 0 )
			{
				MsgBoxManager.Instance.MsgBoxNotice.Open( null, "ui_match_ui_challenge_open_title", "ui_match_ui_challenge_open" );
				Singleton<PartytrackManager>.Instance.SendEventOpenChallengeMode();
			}

			PlayerPrefs.SetInt( Singleton<OptionManager>.Instance.GetPlayerPrefsKey( "ShowHLeaguePopup" ), 1 );
		}

	}
	
	/// <summary>
	/// Yes-handler of the review prompt: it saves the flag first so the prompt is not offered
	/// again, then sends the review request and opens the review page.
	/// </summary>
	void OkMsgBoxYN()
	{
		PlayerPrefs.SetInt( c_strSaveReview, 1 );
		CS_Review req = new CS_Review();
		SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg( req ); 
		Application.OpenURL("http://m.gamestudio.example/b?i=7361&g=7325&gc=8473");

	}
	
} // end of LeagueOpenEffct
