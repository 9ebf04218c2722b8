/*
 * Runs the battle scene. Awake registers this object as the static instance, builds the state
 * machine and the table mapping each battle state enum to a state name, and fills the per-position
 * zoom tables. Start then enters the init state, copies stored asset values into their effect
 * fields, switches to battle music and may start the tutorial. The zoom and line-move methods
 * retarget four shared tweens from their current transforms, and only the background position
 * tween gets the finish callback. ReStartATB has that callback's shape and resumes ATB after a
 * short delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleSceneManager : MonoBehaviour {
	
	private const float c_fCardZoomInScale = 1f;
	/// <summary>
	/// Card panel scale that NormalZoomOut targets. Every zoom-in and line move targets scale 1
	/// instead.
	/// </summary>
	private const float c_fCardZoomOutScale = 0.7f;
	/// <summary>
	/// Z of the card panel's target position in every zoom and line move. LineMove also reuses it
	/// as a Y offset of -10 for a card that is not the user's.
	/// </summary>
	private const float c_fCardPanelDepthZ = -10f;
	/// <summary>
	/// Seconds ReStartATBCoroutine waits before resuming card ATB.
	/// </summary>
	private const float c_fReStartATBDelay = 0.3f;
	private const float c_fCardZoomTime = 0.5f;
	/// <summary>
	/// Duration of all four tweens in LongPassReceiveCardPositionZoomIn.
	/// </summary>
	private const float c_fLongPassTime = 0.7f;
    /// <summary>
    /// Duration of all four tweens in LineMoveByMiddleShoot.
    /// </summary>
    private const float c_fMiddleShootTime = 0.25f;

	/// <summary>
	/// Enum-to-state-name table filled by SetStateMachine. ChangeBattleState throws
	/// KeyNotFoundException for any state missing from it.
	/// </summary>
	public Dictionary<eSTATE_BATTLESCENE, string>	m_dicFSM;
	
	/// <summary>
	/// Static, so every instance shares it, and each Awake replaces it with a machine bound to its
	/// own gameObject.
	/// </summary>
	public static CStateMachine<BattleState>	m_BattleStateMachine;
	
	/// <summary>
	/// Last state passed to ChangeBattleState. It is assigned only after the machine has switched.
	/// </summary>
	public eSTATE_BATTLESCENE	m_CurrentBattleState;
	
	/// <summary>
	/// These four tweens are shared by all zoom and line-move methods. Each call overwrites from,
	/// to and sometimes duration, so a new call retargets any tween still running.
	/// </summary>
	public TweenPosition	m_BackGroundTwPos;
	public TweenScale		m_BackGroundTwScale;
	public TweenPosition	m_CardPanelTwPos;
	public TweenScale		m_CardPanelTwScale;
	
	public bool		ShowGoalSWF;
	
	/// <summary>
	/// The four zoom tables are indexed by the user player's m_CurrentPosition cast to int, so that
	/// value must stay within 0 to 2.
	/// </summary>
	public float[]	arZoomInScale;
	public float[]	arZoomOutScale;
	public float[]	arZoomInPosY;
	public float[]	arZoomOutPosY;

    public GameObject   PrefabSpeechBubble;
    public GameObject   PrefabSpeechBubble2;

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so Instance is null before Awake and after
	/// destruction.
	/// </summary>
	private	static BattleSceneManager	s_Instance = null;	
	public	static BattleSceneManager	Instance
	{
		get { return s_Instance; }
	}
	
	/// <summary>
	/// Supplies the x that LineMoveByMiddleShoot centres on, so it must be set before that call.
	/// </summary>
	public Vector3 MiddleShootCardPos
	{
		get; set;
	}

	/// <summary>
	/// Awake runs before Start, so the machine and the state table exist before Start calls
	/// ChangeBattleState.
	/// </summary>
	private void Awake()
	{
		s_Instance = this;
		
		m_BattleStateMachine = new CStateMachine<BattleState>( gameObject );
		SetStateMachine();
		
		// For example, position index 2 zooms in to scale 0.85 at Y 250 and zooms out to scale 0.6
		// at Y 175.
		arZoomInScale = new[] { 1.8f, 1.6f, 0.85f };
		arZoomOutScale = new[] { 1.2f, 1.1f, 0.6f };
		
		arZoomInPosY = new[] { -215f, 0f, 250f };
		arZoomOutPosY = new[] { -140f, 0f, 175f };
		
		ShowGoalSWF = false;		
	}
	
	private void OnDestroy()
	{
		s_Instance = null;
	}

	private void Start()
	{
		ChangeBattleState( eSTATE_BATTLESCENE.STATE_INIT );
		
        // Seeds the effect values with the current stored level, experience and gold.
        SingletonBehaviour<PlayerAssetManager>.Instance.EffectHomeLv = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeLv;
        SingletonBehaviour<PlayerAssetManager>.Instance.EffectHomeExp = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.HomeExp;
        SingletonBehaviour<PlayerAssetManager>.Instance.EffectGold = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Gold;
        
        // The current BGM is stopped first, then the battle track is chosen by the battle
        // background.
        CSoundManager.Instance.StopBGM();
        CSoundManager.Instance.PlayBattleBGM( Singleton<BattleInfo>.Instance.Background );
        
        if (TutorialManager.CreateInstance)
        {
			// Initialize must run before SetNextStep advances the tutorial.
			SingletonBehaviour<TutorialManager>.Instance.Initialize();
			SingletonBehaviour<TutorialManager>.Instance.SetNextStep();
		}
	}

	private void SetStateMachine()
	{
		// Rebuilt on each call. Dictionary.Add throws on a duplicate key, so each enum value may
		// appear only once.
		m_dicFSM = new Dictionary<eSTATE_BATTLESCENE, string>();
		
		m_dicFSM.Add( eSTATE_BATTLESCENE.STATE_INIT, "BattleState_Init" );
		m_dicFSM.Add( eSTATE_BATTLESCENE.STATE_INTRO, "BattleState_Intro" );
		m_dicFSM.Add( eSTATE_BATTLESCENE.STATE_START, "BattleState_Start" );
		m_dicFSM.Add( eSTATE_BATTLESCENE.STATE_WAIT, "BattleState_Wait" );
		m_dicFSM.Add( eSTATE_BATTLESCENE.STATE_FIGHT, "BattleState_Fight" );
		m_dicFSM.Add( eSTATE_BATTLESCENE.STATE_TURNSTART, "BattleState_TurnStart" );
		m_dicFSM.Add( eSTATE_BATTLESCENE.STATE_TURNEND, "BattleState_TurnEnd" );
		m_dicFSM.Add( eSTATE_BATTLESCENE.STATE_LINEMOVE, "BattleState_LineMove" );
		m_dicFSM.Add( eSTATE_BATTLESCENE.STATE_LINEMOVEEND, "BattleState_LineMoveEnd" );
		m_dicFSM.Add( eSTATE_BATTLESCENE.STATE_SHOOT, "BattleState_Shoot" );
		m_dicFSM.Add( eSTATE_BATTLESCENE.STATE_GOAL, "BattleState_Goal" );
		m_dicFSM.Add( eSTATE_BATTLESCENE.STATE_GOALEND, "BattleState_GoalEnd" );
		m_dicFSM.Add( eSTATE_BATTLESCENE.STATE_GOALFAIL, "BattleState_GoalFail" );
		m_dicFSM.Add( eSTATE_BATTLESCENE.STATE_STAGEEND, "BattleState_StageEnd" );
		m_dicFSM.Add( eSTATE_BATTLESCENE.STATE_LONGPASSMOVE, "BattleState_LongPassMove" );
		m_dicFSM.Add( eSTATE_BATTLESCENE.STATE_LONGPASSMOVEEND, "BattleState_LongPassMoveEnd" );
        m_dicFSM.Add(eSTATE_BATTLESCENE.STATE_TIMEOVER, "BattleState_TimeOver");
	}

	public void ChangeBattleState( eSTATE_BATTLESCENE State )
	{
		m_BattleStateMachine.ChangeState( m_dicFSM[State] );
		m_CurrentBattleState = State;
	}

	public void SetZoomInBackGroundPosAndScale()
	{
	}
	
	/// <summary>
	/// Centres the ball owner's card by moving the background and the panel to the negative of the
	/// card's local x. For example, a card at x 120 moves both to x -120. Background Y and scale
	/// come from the zoom-in tables, and the panel scales to 1. All four tweens run for 0.5 s.
	/// </summary>
	public void BallOwnCardZoomIn( BattleCard BallOwnCard, UITweener.OnFinished EndZoomMove )
	{
		// Starting from the current transform makes the tween continue from wherever an earlier
		// tween left it.
		m_BackGroundTwPos.from = m_BackGroundTwPos.transform.localPosition;
		m_BackGroundTwPos.to = new Vector3(-BallOwnCard.transform.localPosition.x, arZoomInPosY[(int)Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition],0f);
		// Reset rewinds the tween so it plays again from 'from' once enabled.
		m_BackGroundTwPos.Reset();
		m_BackGroundTwPos.enabled = true;
		m_BackGroundTwPos.duration = 0.5f;
		// Only this tween reports completion. The other three share its duration, so they finish
		// together.
		m_BackGroundTwPos.onFinished = EndZoomMove;
		
		float fZoomInScale = arZoomInScale[(int)Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition];
		m_BackGroundTwScale.from = m_BackGroundTwScale.transform.localScale;
		m_BackGroundTwScale.to = new Vector3( fZoomInScale, fZoomInScale, 1f );
		m_BackGroundTwScale.Reset();
		m_BackGroundTwScale.enabled = true;
		m_BackGroundTwScale.duration = 0.5f;
		
		m_CardPanelTwPos.from = m_CardPanelTwPos.transform.localPosition;
		m_CardPanelTwPos.to = new Vector3(-BallOwnCard.transform.localPosition.x, 0f, c_fCardPanelDepthZ);
		m_CardPanelTwPos.Reset();
		m_CardPanelTwPos.enabled = true;
		m_CardPanelTwPos.duration = 0.5f;

		m_CardPanelTwScale.from = m_CardPanelTwScale.transform.localScale;
		m_CardPanelTwScale.to = new Vector3(1f, 1f, 1f);
		m_CardPanelTwScale.Reset();
		m_CardPanelTwScale.enabled = true;
		m_CardPanelTwScale.duration = 0.5f;

		
		// Zoom effect turns on here and off again in ReStartATB.
		BattlePanelManager.Instance.EnableZoomEffect(true);
	}

	/// <summary>
	/// Same targets as BallOwnCardZoomIn but takes a raw position, lasts c_fLongPassTime, and
	/// leaves the zoom effect unchanged.
	/// </summary>
	public void LongPassReceiveCardPositionZoomIn( Vector3 BallOwnCardPos, UITweener.OnFinished EndZoomMove )
	{
		m_BackGroundTwPos.from = m_BackGroundTwPos.transform.localPosition;
		m_BackGroundTwPos.to = new Vector3( -BallOwnCardPos.x, arZoomInPosY[(int)Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition], 0f );
		m_BackGroundTwPos.Reset();
		m_BackGroundTwPos.enabled = true;
		m_BackGroundTwPos.duration = c_fLongPassTime;
		m_BackGroundTwPos.onFinished = EndZoomMove;
		
		float fZoomInScale = arZoomInScale[(int)Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition];
		m_BackGroundTwScale.from = m_BackGroundTwScale.transform.localScale;
		m_BackGroundTwScale.to = new Vector3( fZoomInScale, fZoomInScale, 1f );
		m_BackGroundTwScale.Reset();
		m_BackGroundTwScale.enabled = true;
		m_BackGroundTwScale.duration = c_fLongPassTime;
		
		m_CardPanelTwPos.from = m_CardPanelTwPos.transform.localPosition;
		m_CardPanelTwPos.to = new Vector3( -BallOwnCardPos.x, 0f, c_fCardPanelDepthZ );
		m_CardPanelTwPos.Reset();
		m_CardPanelTwPos.enabled = true;
		m_CardPanelTwPos.duration = c_fLongPassTime;

		m_CardPanelTwScale.from = m_CardPanelTwScale.transform.localScale;
		m_CardPanelTwScale.to = new Vector3(1f, 1f, 1f);
		m_CardPanelTwScale.Reset();
		m_CardPanelTwScale.enabled = true;
		m_CardPanelTwScale.duration = c_fLongPassTime;
	}
	
	/// <summary>
	/// Background x returns to 0 with Y and scale from the zoom-out tables. For example, index 0
	/// gives (0, -140, 0) at scale 1.2. The panel returns to (0, 0, -10) at 0.7. No duration is
	/// set, so each tween keeps the one it last had, such as 0.7 s after a long pass.
	/// </summary>
	public void NormalZoomOut( UITweener.OnFinished EndZoomOut )
	{
		m_BackGroundTwPos.from = m_BackGroundTwPos.transform.localPosition;
		m_BackGroundTwPos.to = new Vector3(0f, arZoomOutPosY[(int)Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition], 0f );
		m_BackGroundTwPos.Reset();
		m_BackGroundTwPos.enabled = true;
		m_BackGroundTwPos.onFinished = EndZoomOut;
			
		float fZoomOutScale = arZoomOutScale[(int)Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition];
		m_BackGroundTwScale.from = m_BackGroundTwScale.transform.localScale;
		m_BackGroundTwScale.to = new Vector3( fZoomOutScale, fZoomOutScale, 1f );
		m_BackGroundTwScale.Reset();
		m_BackGroundTwScale.enabled = true;

		m_CardPanelTwPos.from = m_CardPanelTwPos.transform.localPosition;
		m_CardPanelTwPos.to = Vector3.zero + Vector3.forward * c_fCardPanelDepthZ;
		m_CardPanelTwPos.Reset();
		m_CardPanelTwPos.enabled = true;
		
		
		m_CardPanelTwScale.from = m_CardPanelTwScale.transform.localScale;
		m_CardPanelTwScale.to = new Vector3(c_fCardZoomOutScale, c_fCardZoomOutScale, 1f);
		m_CardPanelTwScale.Reset();
		m_CardPanelTwScale.enabled = true;
		
		BattlePanelManager.Instance.EnableZoomEffect(true);
	}

    /// <summary>
    /// Applies the POS_MF zoom-in scale and panel scale 1 instantly, without tweens, and leaves
    /// positions unchanged.
    /// </summary>
    public void CenterZoomIn()
    {
        float fZoomInScale = arZoomInScale[(int)eBATTLEPLAY_POSITION.POS_MF];
        m_BackGroundTwScale.transform.localScale = new Vector3(fZoomInScale, fZoomInScale, 1f);

        m_CardPanelTwScale.transform.localScale = new Vector3(1f, 1f, 1f);
    }
	
	public void LineMove( UITweener.OnFinished EndLineMove )
	{
		GameObject LinePushCard = CardPanelManager.Instance.m_LinePushCard.gameObject;

		float fMovePosX = LinePushCard.transform.localPosition.x;
        bool bDetailMove = false;
        BattleCard AttackCard = BattlePlayManager.Instance.AttackCard;
        BattleCard TargetCard = BattlePlayManager.Instance.TargetCard;
        // The detail move happens only when the attacking card is the line-push card and its
        // detail position differs from the target's.
        if (AttackCard != null && TargetCard != null &&
            AttackCard.m_CardInfo == CardPanelManager.Instance.m_LinePushCard.m_CardInfo &&
            AttackCard.m_eDetailPos != TargetCard.m_eDetailPos)
        {
			fMovePosX = CardPanelManager.Instance.GetLinePushMovePosX(CardPanelManager.Instance.m_LinePushCard);
            Vector3 moveScale = new Vector3(fMovePosX, LinePushCard.transform.localPosition.y, LinePushCard.transform.localPosition.z);
            // The card slides to its new x over 0.5 s after a 0.5 s delay.
            TweenPosition pTP = TweenPosition.Begin(LinePushCard, 0.5f, moveScale);
            pTP.delay = 0.5f;
            bDetailMove = true;

            Debug.Log("No Same Detail Pos Move~~~~~~~~~~~~~~~~~~~~");
        }

        if (!bDetailMove)
        {
			// Otherwise the card is nudged vertically over 0.1 s, by +10 for the user's card and
			// -10 for the opponent's.
			float fCardPanelDepthZ = CardPanelManager.Instance.m_LinePushCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer ? 10f : c_fCardPanelDepthZ;
            Vector3 newTransform = LinePushCard.transform.localPosition + (Vector3.up* fCardPanelDepthZ);
			TweenPosition pTP = TweenPosition.Begin(LinePushCard, 0.1f, newTransform );
			pTP.delay = 0f;
		}
		
		m_BackGroundTwPos.from = m_BackGroundTwPos.transform.localPosition;
		// The background and the panel centre on -fMovePosX, which is either the new x from the
		// detail move or the card's current x. No durations are set, so earlier values carry over.
		m_BackGroundTwPos.to = new Vector3( -fMovePosX, arZoomInPosY[(int)Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition], 0f );
		m_BackGroundTwPos.enabled = true;
		m_BackGroundTwPos.Reset();
		m_BackGroundTwPos.onFinished = EndLineMove;
		
		float fZoomInScale = arZoomInScale[(int)Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition];
		m_BackGroundTwScale.from = m_BackGroundTwScale.transform.localScale;
		m_BackGroundTwScale.to = new Vector3( fZoomInScale, fZoomInScale, 1f );			
		m_BackGroundTwScale.enabled = true;
		m_BackGroundTwScale.Reset();
		
		m_CardPanelTwPos.from = m_CardPanelTwPos.transform.localPosition;
		m_CardPanelTwPos.to = new Vector3(-fMovePosX, 0f, c_fCardPanelDepthZ);
		m_CardPanelTwPos.enabled = true;
		m_CardPanelTwPos.Reset();
		
		
		m_CardPanelTwScale.from = m_CardPanelTwScale.transform.localScale;
		m_CardPanelTwScale.to = new Vector3(1f, 1f, 1f);
		m_CardPanelTwScale.enabled = true;
		m_CardPanelTwScale.Reset();
	}

    /// <summary>
    /// Same targets as LineMove but centred on MiddleShootCardPos.x, with no card movement. Each
    /// duration is set to c_fMiddleShootTime after Reset.
    /// </summary>
    public void LineMoveByMiddleShoot( UITweener.OnFinished EndLineMove )
    {
        float fMovePosX = MiddleShootCardPos.x;
        
		m_BackGroundTwPos.from = m_BackGroundTwPos.transform.localPosition;
		m_BackGroundTwPos.to = new Vector3( -fMovePosX, arZoomInPosY[(int)Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition], 0f );
		m_BackGroundTwPos.enabled = true;
		m_BackGroundTwPos.Reset();
		m_BackGroundTwPos.onFinished = EndLineMove;
        m_BackGroundTwPos.duration = c_fMiddleShootTime;
		
		float fZoomInScale = arZoomInScale[(int)Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition];
		m_BackGroundTwScale.from = m_BackGroundTwScale.transform.localScale;
		m_BackGroundTwScale.to = new Vector3( fZoomInScale, fZoomInScale, 1f );			
		m_BackGroundTwScale.enabled = true;
		m_BackGroundTwScale.Reset();
        m_BackGroundTwScale.duration = c_fMiddleShootTime;
		
		m_CardPanelTwPos.from = m_CardPanelTwPos.transform.localPosition;
		m_CardPanelTwPos.to = new Vector3(-fMovePosX, 0f, c_fCardPanelDepthZ);
		m_CardPanelTwPos.enabled = true;
		m_CardPanelTwPos.Reset();
        m_CardPanelTwPos.duration = c_fMiddleShootTime;
		
		m_CardPanelTwScale.from = m_CardPanelTwScale.transform.localScale;
		m_CardPanelTwScale.to = new Vector3(1f, 1f, 1f);
		m_CardPanelTwScale.enabled = true;
		m_CardPanelTwScale.Reset();
        m_CardPanelTwScale.duration = c_fMiddleShootTime;
    }
	
	/// <summary>
	/// Matches the tween finish callback, and the tween argument is ignored. The zoom effect is
	/// switched off at once and ATB resumes after the delay.
	/// </summary>
	public void ReStartATB( UITweener tween )
	{
		BattlePanelManager.Instance.EnableZoomEffect(false);
		StartCoroutine( ReStartATBCoroutine() );
	}
	
	/// <summary>
	/// Runs on this MonoBehaviour, so destroying or deactivating the object before the wait ends
	/// stops ATB from resuming.
	/// </summary>
	private IEnumerator ReStartATBCoroutine()
	{
		yield return new WaitForSeconds( c_fReStartATBDelay );
		
		CardPanelManager.Instance.SetStartAllCardATB(); 
		BattlePlayManager.Instance.SetRoundTick( true );
		
        SWFPanelManager.Instance.ChangeSWFState(eBATTLESWFSTATE.SWF_NORMAL);
	}
	
	public void CreateSpeechBubble( Transform Parent, float fPosX, float fPosY, bool bUserPlayer, string strSpeech, float fDepthZ = -1f )
	{
        // No bubble is created when the speech bubble option is off.
        if (!Singleton<OptionManager>.Instance.SpeechBubble)
        {
            return;
        }

        // The key is prefixed, so "goal" is looked up as "subtitles_goal".
        strSpeech = "subtitles_" + strSpeech;

        // GetText returning the key unchanged is treated as missing text, and no bubble is made.
        if (SingletonBehaviour<DBManager>.Instance.GetText(strSpeech).Equals(strSpeech))
        {
            return;
        }

		GameObject go = Instantiate( PrefabSpeechBubble ) as GameObject;
		go.transform.parent = Parent;
		// The depth defaults to -1 and can be overridden per call.
		go.transform.localPosition = Vector3.forward * fDepthZ + Vector3.right * fPosX + Vector3.up * fPosY;
		go.transform.localScale = Vector3.one;
		
		go.GetComponent<CBattleSpeechBubble>().SetSpeechBubble( bUserPlayer, SingletonBehaviour<DBManager>.Instance.GetText(strSpeech) );
	}

    public void CreateSpeechBubble2(Transform Parent, float fPosX, float fPosY, bool bUserPlayer, string strSpeech)
    {
        if (!Singleton<OptionManager>.Instance.SpeechBubble)
        {
            return;
        }

        strSpeech = "subtitles_" + strSpeech;

        if (SingletonBehaviour<DBManager>.Instance.GetText(strSpeech).Equals(strSpeech))
        {
            return;
        }

        GameObject go = Instantiate(PrefabSpeechBubble2) as GameObject;
        go.transform.parent = Parent;
        // Unlike CreateSpeechBubble, depth here is fixed at -1 through Vector3.back and the second
        // prefab is used.
        go.transform.localPosition = Vector3.back + Vector3.right * fPosX + Vector3.up * fPosY;
        go.transform.localScale = Vector3.one;

        go.GetComponent<CBattleSpeechBubble>().SetSpeechBubble(bUserPlayer, SingletonBehaviour<DBManager>.Instance.GetText(strSpeech));
    }

}
