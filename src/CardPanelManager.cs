/*
 * Drives the battle board for two sides, the user and the rival. It fills named slot objects with
 * card data, tweens them on and off the screen, builds the turn order and the target lists, and
 * answers lookups over the visible cards. Each side's cards sit in fixed child containers found by
 * name under this object. Most two-element tables hold the user value at index 0 and the rival
 * value at index 1. Initialize must run first to create the card visuals, and SetActionOrderList
 * fills the list that GetNowActionOrder reads. A target setter must fill m_TargetObjectList and
 * m_BattleActionCard before the move, depth, collaboration and result methods use them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Every slot is looked up by name. The scene must hold containers named by the constants below,
/// and each field container must hold holders named BattleCard0 to BattleCard4 that carry a
/// BattleCard component.
/// </summary>
public class CardPanelManager : MonoBehaviour {

#region Field
	/// <summary>
	/// Child names of the containers under this object. Every lookup goes through Find with these
	/// names, so renaming a scene object breaks the lookups that use it.
	/// </summary>
	private const string c_strUserCardParent		= "PlayerCards";
	private const string c_strRivalCardParent		= "RivalCards";
	private const string c_strUserAllCardsParent	= "PlayerAllCards";
	private const string c_strRivalAllCardsParent	= "RivalAllCards";
	private const string c_strUserLinePushParent	= "PlayerLinePushCard";
	private const string c_strRivalLinePushParent	= "RivalLinePushCard";
	private const string c_strUserKickOffParent		= "PlayerKickOffCard";
	private const string c_strRivalKickOffParent	= "RivalKickOffCard";
	private const string c_strUserTempGKParent		= "PlayerTempGK";
	private const string c_strRivalTempGKParent		= "RivalTempGK";

	/// <summary>
	/// Slot count per side. SetCardObject and SetCardObjectDFLine visit BattleCard0 to BattleCard4
	/// and give null card info to every slot past the card count.
	/// </summary>
	public const int c_nMaxCount				= 5;
	
	/// <summary>
	/// Off-screen Y where a side's cards start their entry and where they return when they leave.
	/// Index 0 is the user and 1 the rival.
	/// </summary>
	private float[] ar_fCardStartPosY			= new float[] {
														-600f, 
														600f
													};

	/// <summary>
	/// Resting Y of a card. Rows are picked by the cast of the owner's line position and columns by
	/// side, and every row holds the same pair.
	/// </summary>
	private float[,] ar_fCardPosY				= new float[,] {
														{-170f, 200f}, 
														{-170f, 200f}, 
														{-170f, 200f}, 
													};

	/// <summary>
	/// Extra Y step EndCardEnterScene1 applies to a landed card; it is negative for the user side.
	/// </summary>
	private float[] ar_fBounceDistanceY			= new float[] {
														-30f, 
														30f
													};

	/// <summary>
	/// Y where target cards gather in MoveEnemyTargetCard and MoveEnemyLeaderCard; GetTargetPosY
	/// also returns it.
	/// </summary>
	private float[] ar_TargetPosY				= new float[] {
														-170f, 
														200f
													};

	/// <summary>
	/// Horizontal spacing of the cards in a row, per side. It is also the step used to line up
	/// targets in front of an action card.
	/// </summary>
	private float[] ar_fCardWidth				= new float[] {
														170f, 
														140f
													};

	/// <summary>
	/// Extra X shift of the LEFT or RIGHT card at the start of an entry. The row is the active card
	/// count minus one, and the rows for one or two cards are zero. Example: three user cards use
	/// row 2, so the left card starts 350 further left.
	/// </summary>
	private float[,] ar_DetalPosRevision		= new float[,] {
														{0f, 0f}, 
														{0f, 0f}, 
														{350f, 270f}, 
														{230f, 180f}, 
														{110f, 90f}, 
													};
	/// <summary>
	/// Same shift for the resting position, read by GetCardEnterMovePos. These values are smaller
	/// than the start ones, so an edge card drifts inward as it enters: with three user cards, the
	/// left card moves from a -350 shift to a -300 shift.
	/// </summary>
	private float[,] ar_DetalPosRevisionEnd		= new float[,] {
														{0f, 0f}, 
														{0f, 0f}, 
														{300f, 220f}, 
														{200f, 140f},
														{100f, 70f}, 
													};

	/// <summary>
	/// Fight tables, user value first: the strike Y offset, the per-card spacing of a group strike,
	/// and the short wind-up step.
	/// </summary>
	private float[] ar_CardFightPosY			= new float[] {
														-15f, 
														15f
													};
	private float[] ar_CardFightWidth			= new float[] {
														80f, 
														60f
													};

	private float[] ar_CardFightPrepareY		= new float[] {
														-20f, 
														12f
													};

	/// <summary>
	/// Y offset applied to a side's cards in CardLeaveInSceneByMiddleShoot, chosen by the shooter's
	/// side.
	/// </summary>
	private float[] ar_fMiddleShootMoveOutPosY	= new float[] {
														-300f, 
														300f
													};


	
	private float[] ar_ZoomDistance				= new float[] {
														360f,
														-360f
													};

	/// <summary>
	/// Y added to the attacker's position to give the line push card its origin in SetLinePushCard.
	/// </summary>
	private float[] ar_LinePushStartPosY		= new float[] {
														-600f,
														600f
													};

	/// <summary>
	/// Tween durations in seconds: the main entry, the short bounce step, and leaving.
	/// </summary>
	private const float m_fCardEnterMoveTime	= 0.5f;
	private const float m_fCardEnterMoveTime2	= 0.01f;
	private const float m_fCardLeaveMoveTime	= 0.1f;

	/// <summary>
	/// Durations and delays in seconds for the long pass moves, the leader and target moves, and
	/// the pause before the shoot or long pass direction starts.
	/// </summary>
	private const float c_fLongPassMoveOutTime	= 0.4f;
	private const float c_fLongPassMoveInTime	= 0.6f;
	private const float c_fLeaderMoveTime		= 0.45f;
	private const float c_fTargetMoveTime		= 0.2f;
	private const float c_fShootDirectionDelay	= 0.3f;
	private const float c_fLongPassDirectionDelay	= 0.3f;

	/// <summary>
	/// Extra Y applied to a goalkeeper in EndCardEnterScene1, in the same direction as that side's
	/// bounce.
	/// </summary>
	private const float c_fGKRevisionY			= 16f;

	/// <summary>
	/// Durations of the fight wind-up, the strike, and the slower return to the wind-up position.
	/// </summary>
	private const float c_fPrepareFightMoveTime	= 0.2f;
	private const float c_fFightMoveTime		= 0.1f;
	private const float c_fFightBackMoveTime	= 1.0f;

	/// <summary>
	/// Duration of the goalkeeper drop-in and of the move-out during a middle shoot.
	/// </summary>
	private const float m_fGKCardMiddleShootEnterMoveTime	= 0.1f;

	/// <summary>
	/// Y offset for long pass moves. MoveOutByLongPass uses it as is when the ball owner is a
	/// Player and negated otherwise.
	/// </summary>
	private const float c_fLongPassOutPosY				= -700;

	/// <summary>
	/// Z given to cards brought to the foreground during targeting, and the z offset between the
	/// line push card and its attacker.
	/// </summary>
	public const float c_fActionCardDepthZ				= -20f;

	private Transform m_transform;

	/// <summary>
	/// Cards in turn order, rebuilt by SetActionOrderList and read by GetNowActionOrder. A side's
	/// line push card can be listed next to the field cards.
	/// </summary>
	public List<Card> m_ActionOrderList			= new List<Card>();
	/// <summary>
	/// Enemy card objects chosen as targets for the current action. The move, depth, collaboration
	/// and leader methods all read this list, so a target setter must fill it first.
	/// </summary>
	public List<GameObject> m_TargetObjectList	= new List<GameObject>();

	/// <summary>
	/// Card whose action is being resolved. The target setters set it, and MoveOutNonTargetCard,
	/// SetOriginDepthZ, ShowCollaborationDefense, InitAttackCardCriticalATK and
	/// SetNormalAttackResult read it.
	/// </summary>
	public BattleCard m_BattleActionCard;

	/// <summary>
	/// Line push holder most recently prepared by SetLinePushCard.
	/// </summary>
	public BattleCard m_LinePushCard;

	/// <summary>
	/// Side whose cards MoveOutNonTargetCard moved. MoveOutCardsBackToOrigin reads it, so that call
	/// must come after a move-out.
	/// </summary>
	public User m_MoveOutUser;

	/// <summary>
	/// While true, GetNowActionOrder returns null. SetStopAllCardATB sets it and SetStartAllCardATB
	/// clears it.
	/// </summary>
	private bool m_bStopATB = false;

	public CBallMove m_BallMove;

	public TweenAlpha m_MessengerAlpha;
	#endregion Field

#region Property
	/// <summary>
	/// Scene-wide instance, assigned in Awake and cleared in OnDestroy. It is null until this
	/// component wakes.
	/// </summary>
	public static CardPanelManager Instance
	{
		get { return s_Instance; }
	}
	static CardPanelManager s_Instance = null;

	public bool StopATB
	{
		get { return m_bStopATB; }
	}

	public bool SelectSkillTarget
	{
		get; set;
	}

	public BattleCard SkillTargetCard
	{
		get; set;
	}
#endregion Property

#region Unity Function
	/// <summary>
	/// Caches the transform that all the Find lookups below start from.
	/// </summary>
	void Awake()
	{
		s_Instance = this;

		m_transform = transform;
	}

	void OnDestroy()
	{
		s_Instance = null;
	}

#endregion Unity Function

	/// <summary>
	/// Creates the slot visuals, activates the ball object, parks every field slot at its
	/// off-screen Y, and initializes both temporary goalkeeper cards.
	/// </summary>
	public void Initialize()
	{
		CreateBattleCardPrefabs();

		m_BallMove.gameObject.SetActive(true);

		/// Init Position
		InitCardListPosition();

		InitTempGKCards();
	}

	/// <summary>
	/// Gives every slot holder of both sides a fresh visual child from the BattleCard prefab, then
	/// initializes the holder's own BattleCard once the child is attached.
	/// </summary>
	void CreateBattleCardPrefabs()
	{
		GameObject CreateBattleCard	= null;
		Transform ParentTransform	= null;
		/// User
		Object ObjBattleCard		= Resources.Load("Prefab/Battle_New/BattleCard");
		ParentTransform				= m_transform.Find(c_strUserCardParent);
		foreach( Transform childCard in ParentTransform ) 
		{
			// The child is reset to the holder's origin and unit scale and named BattleCard.
			// PauseSkillEffect relies on that name to reach the skill effect inside it.
			CreateBattleCard = Instantiate(ObjBattleCard) as GameObject;
			CreateBattleCard.transform.parent = childCard;
			CreateBattleCard.transform.localPosition = Vector3.zero;
			CreateBattleCard.transform.localScale = Vector3.one;
			CreateBattleCard.name = "BattleCard";
			childCard.GetComponent<BattleCard>().Initialize();
		}

		ParentTransform	= m_transform.Find(c_strRivalCardParent);
		foreach( Transform childCard in ParentTransform ) 
		{
			CreateBattleCard = Instantiate(ObjBattleCard) as GameObject;
			CreateBattleCard.transform.parent = childCard;
			CreateBattleCard.transform.localPosition = Vector3.zero;
			CreateBattleCard.transform.localScale = Vector3.one;
			CreateBattleCard.name = "BattleCard";
			childCard.GetComponent<BattleCard>().Initialize();
		}
	}

	/// <summary>
	/// Parks every slot of both sides, active or not, at its side's off-screen Y with z -1, keeping
	/// its current X.
	/// </summary>
	public void InitCardListPosition()
	{
		Transform cardsParent = m_transform.Find(c_strUserCardParent);
		foreach( Transform childCard in cardsParent ) 
		{
			childCard.localPosition = new Vector3(childCard.localPosition.x, ar_fCardStartPosY[0], -1.0f);
		}

		cardsParent = m_transform.Find(c_strRivalCardParent);
		foreach( Transform childCard in cardsParent ) 
		{
			childCard.localPosition = new Vector3(childCard.localPosition.x, ar_fCardStartPosY[1], -1.0f);
		}
	}

	/// <summary>
	/// Initializes the BattleCard inside each side's temporary goalkeeper container; a missing
	/// container makes the lookup fail.
	/// </summary>
	void InitTempGKCards()
	{
		BattleCard battleCard = null;
		battleCard = GetPlayerTempGKBattleCard(Singleton<BattleInfo>.Instance.UserPlayer);
		battleCard.Initialize();
		battleCard = GetPlayerTempGKBattleCard(Singleton<BattleInfo>.Instance.RivalPlayer);
		battleCard.Initialize();
	}
	
	/// <summary>
	/// Lays out every child of the all-cards container in one row with 156-wide cards and 5-unit
	/// gaps. Each card sits 161 to the right of the one before it, starting at the X returned by
	/// UIUtil. Child i shows player.GetCard(i), so the player needs a card for every child.
	/// </summary>
	public void InitAllCardsPosition(User player)
	{
		Transform allCardsParent = GetPlayerAllCardsParent(player);

		float cardWidth = 156f;
		float nMargin = 5f;

		float firstPosX = UIUtil.GetFirstPositionByCenterAlign(0f, cardWidth, allCardsParent.childCount, nMargin);

		// Children are taken in the order Util.GetAlphaOrderChilds returns, so card i goes to that
		// list's i-th object.
		List<Transform> childs = Util.GetAlphaOrderChilds(allCardsParent);

		for( int i = 0; i < allCardsParent.childCount; i++ )
		{
			GameObject childCard = childs[i].gameObject;
			BattleEnterCard enterCard = childCard.GetComponent<BattleEnterCard>();
			enterCard.SetCardInfo(player.GetCard(i), player);
			childCard.transform.localPosition = (Vector3.right * firstPosX) + (Vector3.right * i * (cardWidth + nMargin));
		}
	}
	
	/// <summary>
	/// Fills the side's five slots for the line the user is currently on. Each helper uses its
	/// third argument as the first card index and its fourth as the number of filled slots.
	/// </summary>
	public void SetPlayerCardObject(User _User)
	{
		string strCardParent = _User is Player ? c_strUserCardParent : c_strRivalCardParent;

		Transform _Parent = m_transform.Find(strCardParent);

		switch(_User.m_CurrentPosition)
		{
		case eBATTLEPLAY_POSITION.POS_DF:
			/// DF + GK 카드 갯수
			int nStartIndex = _User.GetFormationCardCont(eBATTLEPLAY_POSITION.POS_DF);
			nStartIndex		+= _User.GetFormationCardCont(eBATTLEPLAY_POSITION.POS_GK);
			/// FW + MF 카드 갯수
			int nTotalCount = _User.GetFormationTotalCount(eBATTLEPLAY_POSITION.POS_MF);
			// For the DF line, the MF total becomes the starting card index and the DF plus GK
			// count becomes the number of filled slots.
			SetCardObjectDFLine(_Parent, _User, nTotalCount, nStartIndex);
			break;
		case eBATTLEPLAY_POSITION.POS_MF:
			/// MF 카드 갯수
			int nStartIndex1		= _User.GetFormationCardCont(eBATTLEPLAY_POSITION.POS_MF);
			/// FW 카드 갯수
			int nTotalCount1		= _User.GetFormationTotalCount(eBATTLEPLAY_POSITION.POS_FW);
			// For the MF line, the FW total is the starting index and the MF count is the slot
			// count. For the FW line below, cards start at index 0.
			SetCardObject(_Parent, _User, nTotalCount1, nStartIndex1);
			break;
		case eBATTLEPLAY_POSITION.POS_FW:
			/// FW 카드 갯수
			int nStartIndex2		= _User.GetFormationCardCont(eBATTLEPLAY_POSITION.POS_FW);
			int nTotalCount2		= 0;
			SetCardObject(_Parent, _User, nTotalCount2, nStartIndex2);
			break;
		}
	}

	/// <summary>
	/// Slot i below nCount shows card nStartIndex + i and gets its detail position from i and
	/// nCount; every later slot gets null card info. Example: nStartIndex 3 and nCount 2 give slots
	/// 0 and 1 cards 3 and 4, and slots 2 to 4 get null.
	/// </summary>
	void SetCardObject(Transform Parent, User Player, int nStartIndex, int nCount)
	{
		for( int i = 0; i < c_nMaxCount; i++ )
		{
			string strBattleCardName				= string.Format("BattleCard{0}", i);
			BattleCard battleCard		= Parent.Find(strBattleCardName).GetComponent<BattleCard>();
			if(i < nCount)
			{
				Card CardInfo			= Player.GetCard(nStartIndex + i);
				battleCard.SetCardInfo(CardInfo, Player, false);
				battleCard.SetDetailPos(i, nCount);
			}
			else
			{
				battleCard.SetCardInfo(null, Player, false);
			}
		}
	}

	/// <summary>
	/// Like SetCardObject, except that slot 2 holds the line's goalkeeper at CENTER and the card
	/// index of later slots drops by one so no card is skipped. Example: nCount 5 from start T
	/// gives slots 0, 1, 3 and 4 the cards T, T+1, T+2 and T+3. With nCount of 2 or less, the
	/// goalkeeper slot is never reached.
	/// </summary>
	void SetCardObjectDFLine(Transform Parent, User Player, int nStartIndex, int nCount)
	{
		Card CardInfo			= null;
		int nGkIndex			= 2;
		int nAddIndex			= 0;
		for( int i = 0; i < c_nMaxCount; i++ )
		{
			string strBattleCardName				= string.Format("BattleCard{0}", i);
			BattleCard battleCard		= Parent.Find(strBattleCardName).GetComponent<BattleCard>();

			if(i < nCount)
			{
				if(i == nGkIndex)
				{
					CardInfo		= Player.GetFormationCard(eBATTLEPLAY_POSITION.POS_GK, 0);
					battleCard.SetCardInfo(CardInfo, Player, true);
					battleCard.SetDetailPos(eDETAILPOS.CENTER);
					nAddIndex = -1;
				}
				else
				{
					CardInfo		= Player.GetCard(nStartIndex + i + nAddIndex);
					battleCard.SetCardInfo(CardInfo, Player, false);
					battleCard.SetDetailPos(i, nCount);
				}
			}
			else
			{
				battleCard.SetCardInfo(null, Player, false);
			}
		}
	}
	
	/// <summary>
	/// Slides the first N slots, N being the active child count, from off-screen to their resting
	/// spots. It relies on the active slots being BattleCard0 to BattleCard{N-1}.
	/// </summary>
	public void CardEnterScene(eCARDPLAYERINDEX eINDEX)
	{
		string cardParentName		= (int)eINDEX == (int)eCARDPLAYERINDEX.IDX_USER ? c_strUserCardParent : c_strRivalCardParent;

		Transform cardParent		= m_transform.Find(cardParentName);
		int nActiveChildCount		= Util.GetActiveChildCount(cardParent);
		float fStartFirstPosX		= GetFirstPosX(eINDEX, nActiveChildCount);

		for( int i = 0; i < nActiveChildCount; i++ )
		{
			string strBattleCardName		= string.Format("BattleCard{0}", i);
			GameObject CardObject			= cardParent.Find(strBattleCardName).gameObject;
			BattleCard battleCard			= CardObject.GetComponent<BattleCard>();

			// Start X uses the same row spacing as the end, so the cards move mostly vertically;
			// only edge cards get the larger start shift below.
			Vector3 start					= new Vector3(fStartFirstPosX + (ar_fCardWidth[(int)eINDEX] * i), ar_fCardStartPosY[(int)eINDEX], -1f);
			Vector3 end						= GetCardEnterMovePos(eINDEX, i, nActiveChildCount, fStartFirstPosX, battleCard.m_Owner.m_CurrentPosition, battleCard.m_eDetailPos);

			if(battleCard.m_eDetailPos == eDETAILPOS.LEFT)
			{
				float fXRevision				= ar_DetalPosRevision[nActiveChildCount - 1, (int)eINDEX];
				start							= start + Vector3.right * -fXRevision;
			}
			else if(battleCard.m_eDetailPos == eDETAILPOS.RIGHT)
			{
				float fXRevision				= ar_DetalPosRevision[nActiveChildCount - 1, (int)eINDEX];
				start							= start + Vector3.right * fXRevision;
			}

			// Begin aims the tween at end. Setting from and calling Reset makes it play from the
			// off-screen start, and when it finishes the landed position is stored as the card's
			// origin.
			TweenPosition tweenPosition		= TweenPosition.Begin(CardObject, m_fCardEnterMoveTime, end);
			tweenPosition.method			= UITweener.Method.EaseInOut;
			tweenPosition.from				= start;
			tweenPosition.Reset();
			tweenPosition.onFinished		= EndCardEnterScene2;
		}
	}

	/// <summary>
	/// Drops only goalkeeper slots in from off-screen at the X of the middle shoot card. They land
	/// on their line's resting Y after 0.1 seconds, and the caller's callback runs as each one
	/// finishes.
	/// </summary>
	public void GKCardEnterSceneByMiddleShoot(eCARDPLAYERINDEX eINDEX, BattleCard ShootCard, UITweener.OnFinished EndEnterScene)
	{
		string cardParentName		= (int)eINDEX == (int)eCARDPLAYERINDEX.IDX_USER ? c_strUserCardParent : c_strRivalCardParent;

		Transform cardParent		= m_transform.Find(cardParentName);
		int nActiveChildCount		= Util.GetActiveChildCount(cardParent);
		float fStartFirstPosX		= GetFirstPosX(eINDEX, nActiveChildCount);

		for( int i = 0; i < nActiveChildCount; i++ )
		{
			string strBattleCardName		= string.Format("BattleCard{0}", i);
			GameObject CardObject			= cardParent.Find(strBattleCardName).gameObject;
			BattleCard battleCard			= CardObject.GetComponent<BattleCard>();

			if(battleCard.IsGK() == false)
				continue;
			
			float fPosX						= BattleSceneManager.Instance.MiddleShootCardPos.x;

			Vector3 start					= new Vector3(fPosX, ar_fCardStartPosY[(int)eINDEX], -1f);

			Vector3 end						= new Vector3(fPosX, ar_fCardPosY[(int)battleCard.m_Owner.m_CurrentPosition, (int)eINDEX], -1f);

			TweenPosition tweenPosition		= TweenPosition.Begin(CardObject, m_fGKCardMiddleShootEnterMoveTime, end);
			tweenPosition.method			= UITweener.Method.EaseInOut;
			tweenPosition.from				= start;
			tweenPosition.Reset();
			tweenPosition.onFinished		= EndEnterScene;
		}
	}

	/// <summary>
	/// Same entry as CardEnterScene, except that goalkeeper slots are skipped;
	/// GKCardEnterSceneByMiddleShoot places those separately.
	/// </summary>
	public void CardEnterSceneDFByMiddleShoot(eCARDPLAYERINDEX eINDEX)
	{
		string cardParentName		= (int)eINDEX == (int)eCARDPLAYERINDEX.IDX_USER ? c_strUserCardParent : c_strRivalCardParent;

		Transform cardParent		= m_transform.Find(cardParentName);
		int nActiveChildCount		= Util.GetActiveChildCount(cardParent);
		float fStartFirstPosX		= GetFirstPosX(eINDEX, nActiveChildCount);

		for( int i = 0; i < nActiveChildCount; i++ )
		{
			string strBattleCardName		= string.Format("BattleCard{0}", i);
			GameObject CardObject			= cardParent.Find(strBattleCardName).gameObject;
			BattleCard battleCard			= CardObject.GetComponent<BattleCard>();

			if(battleCard.IsGK() ==  true)
				continue;
			
			Vector3 start					= new Vector3(fStartFirstPosX + (ar_fCardWidth[(int)eINDEX] * i), ar_fCardStartPosY[(int)eINDEX], -1f);
			Vector3 end						= GetCardEnterMovePos(eINDEX, i, nActiveChildCount, fStartFirstPosX, battleCard.m_Owner.m_CurrentPosition, battleCard.m_eDetailPos);

			if(battleCard.m_eDetailPos == eDETAILPOS.LEFT)
			{
				float fXRevision				= ar_DetalPosRevision[nActiveChildCount - 1, (int)eINDEX];
				start							= start + Vector3.right * -fXRevision;
			}
			else if(battleCard.m_eDetailPos == eDETAILPOS.RIGHT)
			{
				float fXRevision				= ar_DetalPosRevision[nActiveChildCount - 1, (int)eINDEX];
				start							= start + Vector3.right * fXRevision;
			}

			TweenPosition tweenPosition		= TweenPosition.Begin(CardObject, m_fCardEnterMoveTime, end);
			tweenPosition.method			= UITweener.Method.EaseInOut;
			tweenPosition.from				= start;
			tweenPosition.Reset();
			tweenPosition.onFinished		= EndCardEnterScene2;
		}
	}

	/// <summary>
	/// Moves goalkeeper slots from wherever they stand to their normal row spot, the same end
	/// position an ordinary entry would give, and records it as their origin.
	/// </summary>
	public void InitMoveGKCardByMiddleShoot(eCARDPLAYERINDEX eINDEX)
	{
		string cardParentName		= (int)eINDEX == (int)eCARDPLAYERINDEX.IDX_USER ? c_strUserCardParent : c_strRivalCardParent;

		Transform cardParent		= m_transform.Find(cardParentName);
		int nActiveChildCount		= Util.GetActiveChildCount(cardParent);
		float fStartFirstPosX		= GetFirstPosX(eINDEX, nActiveChildCount);

		for( int i = 0; i < nActiveChildCount; i++ )
		{
			string strBattleCardName		= string.Format("BattleCard{0}", i);
			GameObject CardObject			= cardParent.Find(strBattleCardName).gameObject;
			BattleCard battleCard			= CardObject.GetComponent<BattleCard>();

			if(battleCard.IsGK() == false)
				continue;

			Vector3 start					= CardObject.transform.localPosition;

			Vector3 end						= GetCardEnterMovePos(eINDEX, i, nActiveChildCount, fStartFirstPosX, battleCard.m_Owner.m_CurrentPosition, battleCard.m_eDetailPos);

			TweenPosition tweenPosition		= TweenPosition.Begin(CardObject, m_fCardEnterMoveTime, end);
			tweenPosition.method			= UITweener.Method.EaseInOut;
			tweenPosition.from				= start;
			tweenPosition.Reset();
			tweenPosition.onFinished		= EndCardEnterScene2;
		}
	}

	/// <summary>
	/// X of the first card in a row centered on 0, using the side's card width and no margin.
	/// Callers add width times index for the other cards.
	/// </summary>
	public float GetFirstPosX(eCARDPLAYERINDEX eINDEX, int ActiveChildCount)
	{
		return UIUtil.GetFirstPositionByCenterAlign(0f, ar_fCardWidth[(int)eINDEX], ActiveChildCount, 0f);
	}

	/// <summary>
	/// Resting position of slot nIndex: the row X, the Y from ar_fCardPosY for the line and side,
	/// and z -1. LEFT and RIGHT cards are pushed outward by the end shift for the active count.
	/// Example: with three user cards, the LEFT slot ends 300 left of its plain row X.
	/// </summary>
	public Vector3 GetCardEnterMovePos(eCARDPLAYERINDEX eINDEX, int nIndex, int ActiveChildCount, float fStartPosX, eBATTLEPLAY_POSITION eLinePos, eDETAILPOS detailPos)
	{
		Vector3 end						= new Vector3(fStartPosX + (ar_fCardWidth[(int)eINDEX] * nIndex), ar_fCardPosY[(int)eLinePos, (int)eINDEX], -1f);

		if(detailPos == eDETAILPOS.LEFT)
		{
			float fXRevision				= ar_DetalPosRevisionEnd[ActiveChildCount - 1, (int)eINDEX];
			end								= end + Vector3.right * -fXRevision;
		}
		else if(detailPos == eDETAILPOS.RIGHT)
		{
			float fXRevision				= ar_DetalPosRevisionEnd[ActiveChildCount - 1, (int)eINDEX];
			end								= end + Vector3.right * fXRevision;
		}

		return end;
	}

	/// <summary>
	/// Bounce step after landing. The card moves by its side's bounce distance, plus 16 more for a
	/// goalkeeper or 8 more for a CENTER card in the same direction, then the chain continues in
	/// EndCardEnterScene2. Example: a user goalkeeper moves -30 - 16 = -46 in Y.
	/// </summary>
	void EndCardEnterScene1(UITweener tween)
	{
		GameObject CardObject			= tween.gameObject;
		BattleCard battleCard			= CardObject.GetComponent<BattleCard>();

		int index						= (battleCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer ? (int)eCARDPLAYERINDEX.IDX_USER : (int)eCARDPLAYERINDEX.IDX_RIVAL);

		bool bGK						= battleCard.IsGK();

		Vector3 nextPos					= CardObject.transform.localPosition + (Vector3.up * ar_fBounceDistanceY[index]);

		if(bGK == true)
		{
			nextPos.y					+= (battleCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer ?
													-c_fGKRevisionY : c_fGKRevisionY);
		}
		else if(battleCard.m_eDetailPos == eDETAILPOS.CENTER)
		{
			nextPos.y					+= (battleCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer ?
													-8f : 8f);
		}

		TweenPosition tweenPosition		= TweenPosition.Begin(CardObject, m_fCardEnterMoveTime2, nextPos);
		tweenPosition.from				= CardObject.transform.localPosition;
		tweenPosition.onFinished		= EndCardEnterScene2;
	}

	/// <summary>
	/// Unity runs Destroy at the end of the frame, so the tween's transform can still be read on
	/// the next lines. The landed local position and scale become the card's origin.
	/// </summary>
	void EndCardEnterScene2(UITweener tween)
	{
		Destroy(tween);

		BattleCard battleCard = tween.GetComponent<BattleCard>();
		battleCard.SetOriginPos(tween.transform.localPosition, tween.transform.localScale);
	}

	/// <summary>
	/// Slides the first N active slots straight to their side's off-screen Y in 0.1 seconds,
	/// keeping X. The finish callback is optional.
	/// </summary>
	public void CardLeaveInScene(User player, UITweener.OnFinished EndCardLeave = null)
	{
		Transform playerCards		= GetPlayerCardsParent(player);

		int index					= (player == Singleton<BattleInfo>.Instance.UserPlayer ? (int)eCARDPLAYERINDEX.IDX_USER : (int)eCARDPLAYERINDEX.IDX_RIVAL);

		int ActiveChildCount		= Util.GetActiveChildCount(playerCards);

		for( int i = 0; i < ActiveChildCount; i++ )
		{
			GameObject CardObject		= playerCards.Find(string.Format("BattleCard{0}", i)).gameObject;

			Vector3 newPos				= new Vector3(CardObject.transform.localPosition.x, 
														ar_fCardStartPosY[index], -1f);

			TweenPosition tweenPosition	= TweenPosition.Begin(CardObject, m_fCardLeaveMoveTime, newPos);

			tweenPosition.onFinished = EndCardLeave;
		}
	}

	/// <summary>
	/// Removes the finished tween component; pass this to CardLeaveInScene to clean up after
	/// leaving.
	/// </summary>
	public void EndCardLeave(UITweener tween)
	{
		Destroy(tween);
	}
	
	/// <summary>
	/// Shifts the side's first N active slots by 300 in Y over 0.1 seconds, with no callback. They
	/// move down when the user is the shooter and up otherwise.
	/// </summary>
	public void CardLeaveInSceneByMiddleShoot(User player, User ShootUser)
	{
		Transform playerCards		= GetPlayerCardsParent(player);

		int index					= (player == Singleton<BattleInfo>.Instance.UserPlayer ? (int)eCARDPLAYERINDEX.IDX_USER : (int)eCARDPLAYERINDEX.IDX_RIVAL);
		int nShootUser				= (ShootUser == Singleton<BattleInfo>.Instance.UserPlayer ? (int)eCARDPLAYERINDEX.IDX_USER : (int)eCARDPLAYERINDEX.IDX_RIVAL);

		int ActiveChildCount		= Util.GetActiveChildCount(playerCards);

		for( int i = 0; i < ActiveChildCount; i++ )
		{
			GameObject CardObject		= playerCards.Find(string.Format("BattleCard{0}", i)).gameObject;

			float fMoveByShoot			= ar_fMiddleShootMoveOutPosY[nShootUser];
			Vector3 newPos				= new Vector3(CardObject.transform.localPosition.x, 
														CardObject.transform.localPosition.y + fMoveByShoot, -1f);
			TweenPosition tweenPosition	= TweenPosition.Begin(CardObject, m_fGKCardMiddleShootEnterMoveTime, newPos);
		}
	}

	/// <summary>
	/// Replays the TweenPosition already on the all-cards container from its start and replaces its
	/// finish callback with EndAction, which may be null.
	/// </summary>
	public void AllCardsEnterScene(User player, UITweener.OnFinished EndAction = null)
	{
		Transform parentTransform		= GetPlayerAllCardsParent(player);
		TweenPosition tweenPosition      = parentTransform.GetComponent<TweenPosition>();
		tweenPosition.enabled            = true;
		tweenPosition.Reset();
		tweenPosition.onFinished		 = EndAction;
	}



	/// <summary>
	/// The side is chosen by runtime type: a Player maps to the user containers, and any other User
	/// maps to the rival ones.
	/// </summary>
	public Transform GetPlayerCardsParent(User player)
	{
		if(player is Player == true)
		{
			return m_transform.Find(c_strUserCardParent);
		}
		else
		{
			return m_transform.Find(c_strRivalCardParent);
		}
	}

	/// <summary>
	/// Mirror of GetPlayerCardsParent; it returns the other side's field container.
	/// </summary>
	public Transform GetEnemyCardsParent(User player)
	{
		if(player is Player == true)
		{
			return m_transform.Find(c_strRivalCardParent);
		}
		else
		{
			return m_transform.Find(c_strUserCardParent);
		}
	}
	
	/// <summary>
	/// Same type test, used to pick the container of entry cards.
	/// </summary>
	public Transform GetPlayerAllCardsParent(User player)
	{
		if(player is Player == true)
		{
			return m_transform.Find(c_strUserAllCardsParent);
		}
		else
		{
			return m_transform.Find(c_strRivalAllCardsParent);
		}
	}

	/// <summary>
	/// Returns the BattleCard on the child named BattleCard inside the side's temporary goalkeeper
	/// container.
	/// </summary>
	public BattleCard GetPlayerTempGKBattleCard(User player)
	{
		if(player is Player == true)
		{
			return m_transform.Find(c_strUserTempGKParent).Find("BattleCard").GetComponent<BattleCard>();
		}
		else
		{
			return m_transform.Find(c_strRivalTempGKParent).Find("BattleCard").GetComponent<BattleCard>();
		}
	}

	#region Check Status Set
	/// <summary>
	/// Asks every active slot of the side to show its received-skill effect.
	/// </summary>
	public void ShowSkillEffect(User player)
	{
		Transform playerCards		= GetPlayerCardsParent(player);

		for( int i = 0; i < playerCards.GetChildCount(); i++ )
		{
			GameObject battleCardObj	= playerCards.GetChild(i).gameObject;

			if(battleCardObj.activeSelf == true)
			{
				BattleCard battleCard		= battleCardObj.GetComponent<BattleCard>();
				battleCard.ShowReceiveSkillEffectAtCreate();
			}
		}
	}

	/// <summary>
	/// Hides the effect by deactivating SkillReceiveEffect under each active slot's visual child.
	/// This depends on the child being named BattleCard, as it is when the visuals are created.
	/// </summary>
	public void PauseSkillEffect(User player)
	{
		Transform playerCards		= GetPlayerCardsParent(player);

		for( int i = 0; i < playerCards.GetChildCount(); i++ )
		{
			GameObject battleCardObj	= playerCards.GetChild(i).gameObject;

			if(battleCardObj.activeSelf == true)
			{
				GameObject skillEffect	= battleCardObj.transform.Find("BattleCard").Find("SkillReceiveEffect").gameObject;
				skillEffect.SetActive(false);
			}
		}
	}

	/*------Normal Attack--------------*/
	public eRESULT_ELEMENT GetElementResult(User Sourcer, User Targeter)
	{
		BattleCard SourcerBattleCard	= null;
		BattleCard TargeterBattleCard	= null;

		eChElement SourcerElement		= SourcerBattleCard.m_CardInfo.data.CharInfo.Ch_Element;
		eChElement TargeterElement		= TargeterBattleCard.m_CardInfo.data.CharInfo.Ch_Element;

		return BattlePlayManager.Instance.GetResultElement(SourcerElement, TargeterElement);
	}
	#endregion Check Status Set

	#region ETC
	/// <summary>
	/// Rebuilds the turn order from both sides, user first, then sorts it with SortActionOrderList.
	/// </summary>
	public void SetActionOrderList()
	{
		ClearActionOrderList();

		InsertActionOrderList(Singleton<BattleInfo>.Instance.UserPlayer);
		InsertActionOrderList(Singleton<BattleInfo>.Instance.RivalPlayer);

		m_ActionOrderList.Sort(SortActionOrderList);
	}

	/// <summary>
	/// Re-sorts the existing list so goalkeepers come first. List.Sort is not stable, so the order
	/// among the other cards may change.
	/// </summary>
	public void SetActionOrderListForGK()
	{
		m_ActionOrderList.Sort(SortActionOrderListForGK);
	}
	
	/// <summary>
	/// Adds the side's line push card first, when its holder is active and flagged, then each
	/// active field slot in GetAlphaOrderChilds order.
	/// </summary>
	void InsertActionOrderList(User player)
	{
		BattleCard linePushBattleCard	= GetLinePushCard(player);
		if(linePushBattleCard.gameObject.activeSelf == true)
		{
			if(linePushBattleCard.LinePush == true)
			{
				m_ActionOrderList.Add(linePushBattleCard.m_CardInfo);
			}
		}

		Transform playerCards			= GetPlayerCardsParent(player);
		List<Transform> childs			= Util.GetAlphaOrderChilds(playerCards);
		for( int i = 0; i < playerCards.GetChildCount(); i++ )
		{
			GameObject battleCardObj	= childs[i].gameObject;
			if(battleCardObj.activeSelf == true)
			{
				BattleCard battleCard		= battleCardObj.GetComponent<BattleCard>();
				m_ActionOrderList.Add(battleCard.m_CardInfo);
			}
		}
	}

	/// <summary>
	/// Comparison for List.Sort. A line push card comes first, then the higher Priority. When the
	/// priorities are equal and not both positive, goalkeepers come next, then the lower
	/// ActionSpeed. Two equal positive priorities count as a tie before the goalkeeper rule is
	/// reached. Example: with no priority and no goalkeeper, speed 3 sorts before speed 7.
	/// </summary>
	public int SortActionOrderList(Card A, Card B)	
	{	
		int AAge			= A.ActionSpeed;
		int BAge			= B.ActionSpeed;

		if(A.IsLinePushCard() == true)
		{
			return -1;
		}
		else if(B.IsLinePushCard() == true)
		{
			return 1;
		}
		else if(A.IsLinePushCard() == true && B.IsLinePushCard() == true)
		{
			return 0;
		}

		if(A.Priority > B.Priority)
		{
			return -1;
		}
		if(B.Priority > A.Priority)
		{
			return 1;
		}

		if(A.Priority > 0 && B.Priority > 0)
		{
			return 0;
		}

		if(A.IsGK == true && B.IsGK == true)
		{
			return 0;
		}
		else if(A.IsGK == true)
		{
			return -1;
		}
		else if(B.IsGK == true)
		{
			return 1;
		}

		if (AAge < BAge)
		{
			return -1;
		}
		else if ( AAge > BAge)
		{
			return 1;
		}
		
		return 0;
	}	

	/// <summary>
	/// Puts goalkeepers before other cards and treats every other pair as equal.
	/// </summary>
	int SortActionOrderListForGK(Card A, Card B)	
	{	
		if(A.IsGK == true && B.IsGK == true)
		{
			return 0;
		}
		else if(A.IsGK == true)
		{
			return -1;
		}
		else if(B.IsGK == true)
		{
			return 1;
		}

		return 0;
	}	

	public void ClearActionOrderList()
	{
		m_ActionOrderList.Clear();
	}

	/// <summary>
	/// Walks the sorted cards whose IsValidAction is true. The first becomes the result, but any
	/// card with OneMoreAction takes over and has InitOneMoreActionCard called on it, so the last
	/// such card wins. Returns null while the ATB is stopped or when no card is valid.
	/// </summary>
	public Card GetNowActionOrder()
	{
		if(m_bStopATB == true )
			return null;

		Card NowTurnActionCard = null;

		foreach( Card prop in m_ActionOrderList.Where(prop => prop.IsValidAction()) ) 
		{
			if(NowTurnActionCard == null)
			{
				NowTurnActionCard = prop;
			}

			if(prop.OneMoreAction == true)
			{
				NowTurnActionCard = prop;
				NowTurnActionCard.InitOneMoreActionCard();
			}
		}

		return NowTurnActionCard;
	}

	/// <summary>
	/// First card in the turn order that reports itself as line push, or null.
	/// </summary>
	public Card GetLinePushCard()
	{
		foreach( Card prop in m_ActionOrderList.Where(prop => prop.IsLinePushCard()) ) 
		{
			return prop;
		}

		return null;
	}
	#endregion ETC

	#region NormalAttack TargetCard Set
	/// <summary>
	/// True when any active enemy card passes IsFindSamePosTarget for the action card and is alive
	/// and not blacked out.
	/// </summary>
	public bool FindSameDetailPosTarget(BattleCard ActionCard)
	{
		Transform enemyCardsParent		= GetEnemyCardsParent(ActionCard.m_Owner);

		List<Transform> childs				= Util.GetAlphaOrderChilds(enemyCardsParent);

		for( int i = 0; i < enemyCardsParent.GetChildCount(); i++ )
		{		
			GameObject battleCardObj		= childs[i].gameObject;
			if(battleCardObj.activeSelf == true)
			{
				BattleCard battleCard		= battleCardObj.GetComponent<BattleCard>();

				if(battleCard.IsFindSamePosTarget(ActionCard) == true && 
					battleCard.m_CardInfo.IsAlive() == true &&
					battleCard.m_CardInfo.IsBlackOut() == false)
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Clears the target state of each active slot of the side.
	/// </summary>
	public void InitTargetStatus(User player)
	{
		Transform playerCards		= GetPlayerCardsParent(player);

		for( int i = 0; i < playerCards.GetChildCount(); i++ )
		{
			GameObject battleCardObj	= playerCards.GetChild(i).gameObject;

			if(battleCardObj.activeSelf == true)
			{
				BattleCard battleCard		= battleCardObj.GetComponent<BattleCard>();
				battleCard.SetDisableTarget();
			}
		}
	}

	/// <summary>
	/// Builds the target list when the acting side owns the ball. The first pass takes same-column
	/// enemies that are alive, not blacked out and in a valid target state. The second pass looks
	/// at other columns until the list holds three, taking a goalkeeper in a valid state, or a card
	/// that passes IsValidTarget with 20 and then wins a collaboration roll.
	/// </summary>
	public void SetTargetEnemyCardsBallOwner(BattleCard ActionCard)
	{
		m_BattleActionCard = ActionCard;

		m_TargetObjectList.Clear();

		Transform enemyCardsParent		= GetEnemyCardsParent(ActionCard.m_Owner);

		// just active same col
		for( int i = 0; i < enemyCardsParent.GetChildCount(); i++ )
		{		
			// Slots are found by the name BattleCard{i} for i below the child count, so the
			// children must follow that naming.
			GameObject battleCardObj		= enemyCardsParent.Find(string.Format("BattleCard{0}", i)).gameObject;
			if(battleCardObj.activeSelf == true)
			{
				BattleCard battleCard		= battleCardObj.GetComponent<BattleCard>();

				if(battleCard.m_eDetailPos != ActionCard.m_eDetailPos)
				{
					continue;
				}

				// Dead or blacked-out cards are skipped here, and their target state is left
				// unchanged.
				if(battleCard.m_CardInfo.IsDie() == true ||	battleCard.m_CardInfo.IsBlackOut() == true)
				{
					continue;
				}

				if(battleCard.m_CardInfo.IsValidTargetStatus() == true)
				{
					battleCard.SetEnableTarget();

					m_TargetObjectList.Add(battleCardObj);
				}
				else
				{
					battleCard.SetDisableTarget();
				}
			}
		}

		for( int i = 0; i < enemyCardsParent.GetChildCount(); i++ )
		{		
			GameObject battleCardObj		= enemyCardsParent.Find(string.Format("BattleCard{0}", i)).gameObject;
			if(battleCardObj.activeSelf == true)
			{
				BattleCard battleCard		= battleCardObj.GetComponent<BattleCard>();

				if(battleCard.m_eDetailPos == ActionCard.m_eDetailPos)
				{
					continue;
				}

				// Once three targets are listed, the remaining slots are left as they are rather
				// than disabled.
				if(m_TargetObjectList.Count >= 3)
				{
					continue;
				}

				// In the tutorial, the first goalkeeper found in another column becomes the target
				// and the method returns at once, skipping the final sort.
				if(TutorialManager.CreateInstance == true)
				{
					if(battleCard.IsGK() == true)
					{
						battleCard.SetEnableTarget();
						
						m_TargetObjectList.Add(battleCardObj);

						return;
					}
				}
				else
				{
					if(battleCard.IsGK() == true && battleCard.m_CardInfo.IsValidTargetStatus() == true)
					{
						battleCard.SetEnableTarget();

						m_TargetObjectList.Add(battleCardObj);
					}
					else if(battleCard.IsValidTarget(ActionCard, 20) == true)
					{
						if(battleCard.m_CardInfo.IsValidTargetStatus() == true)
						{
							// The rate is converted to a percentage for the roll. A rate of 0.35
							// passes 35 out of 100, and the int cast drops any fraction.
							float fCollaboRate = BattlePlayManager.Instance.GetCollaboDefenseRate(battleCard.m_CardInfo);
							if(Util.IsSuccessProbability(100, (int)(fCollaboRate * 100)) == true)
							{
								battleCard.SetEnableTarget();

								m_TargetObjectList.Add(battleCardObj);
							}
							else
							{
								battleCard.SetDisableTarget();
							}
						}
						else
						{
							battleCard.SetDisableTarget();
						}
					}
					else
					{
						battleCard.SetDisableTarget();
					}
				}
			}
		}

		// Orders targets by slot number, so index 0 is the lowest-numbered slot;
		// MoveEnemyLeaderCard moves that one.
		m_TargetObjectList.Sort(SortBattleCardNum);
	}

	/// <summary>
	/// Compares the number after the ten-character prefix BattleCard, so BattleCard3 gives 3. A
	/// name without a numeric suffix makes int.Parse throw.
	/// </summary>
	int SortBattleCardNum(GameObject A, GameObject B)
	{
		int AAge			= int.Parse(A.name.Substring(10));
		int BAge			= int.Parse(B.name.Substring(10));
		
		if (AAge < BAge)
		{
			return -1;
		}
		else if ( AAge > BAge)
		{
			return 1;
		}
		
		return 0;
	}

	/// <summary>
	/// Target setter for the side without the ball. Among enemies that are alive, not blacked out,
	/// and whose detail position value differs from the action card's by at most one, only the
	/// current ball owner card is enabled. This list is not sorted.
	/// </summary>
	public void SetTargetEnemyCardsNotBallOwner(BattleCard ActionCard)
	{
		m_BattleActionCard = ActionCard;
		
		m_TargetObjectList.Clear();
		
		Transform enemyCardsParent		= GetEnemyCardsParent(ActionCard.m_Owner);
		
		for( int i = 0; i < enemyCardsParent.GetChildCount(); i++ )
		{		
			GameObject battleCardObj		= enemyCardsParent.Find(string.Format("BattleCard{0}", i)).gameObject;
			if(battleCardObj.activeSelf == true)
			{
				BattleCard battleCard		= battleCardObj.GetComponent<BattleCard>();

				int nDetailPosDiff			= Mathf.Abs((int)battleCard.m_eDetailPos - (int)ActionCard.m_eDetailPos);

				if(nDetailPosDiff > 1)
				{
					continue;
				}

				if(battleCard.m_CardInfo.IsDie() == true ||	battleCard.m_CardInfo.IsBlackOut() == true)
				{
					continue;
				}

				if(BattlePlayManager.Instance.BallOwnCard == battleCard)
				{
					battleCard.SetEnableTarget();

					m_TargetObjectList.Add(battleCardObj);
				}
				else
				{
					battleCard.SetDisableTarget();
				}
			}
		}
	}

	/// <summary>
	/// Shows or hides each active slot's target effect according to its card's IsValidTarget, then
	/// closes the battle card info popup if it is open.
	/// </summary>
	public void SetEnableTargetEffect(User player)
	{
		Transform playerCards		= GetPlayerCardsParent(player);

		for( int i = 0; i < playerCards.GetChildCount(); i++ )
		{
			GameObject battleCardObj	= playerCards.GetChild(i).gameObject;

			if(battleCardObj.activeSelf == true)
			{
				BattleCard battleCard		= battleCardObj.GetComponent<BattleCard>();
				if(battleCard.m_CardInfo.IsValidTarget() == true)
				{
					battleCard.SetEnableTargetEffect();
				}
				else
				{
					battleCard.SetDisableTargetEffect();
				}
			}
		}

		if(PopupPanelManager.Instance.IsShowBattleCardInfo() == true)
		{
			PopupPanelManager.Instance.TransformBattleCardInfo.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Hides the target effect on every active slot of the side.
	/// </summary>
	public void SetDisableTargetEffect(User player)
	{
		Transform playerCards		= GetPlayerCardsParent(player);

		for( int i = 0; i < playerCards.GetChildCount(); i++ )
		{
			GameObject battleCardObj	= playerCards.GetChild(i).gameObject;

			if(battleCardObj.activeSelf == true)
			{
				BattleCard battleCard		= battleCardObj.GetComponent<BattleCard>();
				battleCard.SetDisableTargetEffect();
			}
		}
	}

	/// <summary>
	/// Marks every active slot of the side as a target, with no status check.
	/// </summary>
	public void SetEnableTargetStatusAllCard(User player)
	{
		Transform playerCards		= GetPlayerCardsParent(player);

		for( int i = 0; i < playerCards.GetChildCount(); i++ )
		{
			GameObject battleCardObj	= playerCards.GetChild(i).gameObject;

			if(battleCardObj.activeSelf == true)
			{
				BattleCard battleCard		= battleCardObj.GetComponent<BattleCard>();
				battleCard.SetEnableTarget();
			}
		}
	}

	/// <summary>
	/// Returns the first active enemy slot in GetAlphaOrderChilds order that passes IsValidTarget,
	/// or null.
	/// </summary>
	public BattleCard GetValidEnemyTargetCard(User player, BattleCard ActionCard)
	{
		Transform enemyCardsParent		= GetEnemyCardsParent(ActionCard.m_Owner);

		List<Transform> childs				= Util.GetAlphaOrderChilds(enemyCardsParent);

		for( int i = 0; i < enemyCardsParent.GetChildCount(); i++ )
		{		
			GameObject battleCardObj		= childs[i].gameObject;
			if(battleCardObj.activeSelf == true)
			{
				BattleCard battleCard		= battleCardObj.GetComponent<BattleCard>();

				if(battleCard.IsValidTarget() == true)
				{
					return battleCard;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Target with the lowest HP. Ties keep the earlier list entry, and an empty list gives null.
	/// </summary>
	public BattleCard GetTargetListLeaderCard()
	{
		BattleCard targetLeaderCard		= null;
		float fMinimumHP				= 10000000f;
		for( int i = 0; i < m_TargetObjectList.Count; i++ )
		{
			BattleCard battleCard	= m_TargetObjectList[i].GetComponent<BattleCard>();
			if(battleCard.m_CardInfo.HP < fMinimumHP)
			{
				fMinimumHP			= battleCard.m_CardInfo.HP;
				targetLeaderCard	= battleCard;
			}
		}

		return targetLeaderCard;
	}

	public void TargetAttack(GameObject TargetObject)
	{
	}

	/// <summary>
	/// Applies the stored damage, returns the card to its origin and refreshes its status display,
	/// in that order.
	/// </summary>
	public void UpdateTargetByNormalAttack(GameObject TargetObject)
	{
		BattleCard battleCard = TargetObject.GetComponent<BattleCard>();
		
		battleCard.DecreaseHPByDamage();
		battleCard.BackToOrigin();
		battleCard.UpdateStatus();
	}

	/// <summary>
	/// When the current action came from the line push card, that card leaves the turn order, loses
	/// the LINEPUSH status bit, and its holder flag is cleared. Remove takes out only the first
	/// matching entry.
	/// </summary>
	public void SetNormalAttackResult(GameObject AttackObject, GameObject TargetObject, int TargetCount)
	{
		User UserPlayer = Singleton<BattleInfo>.Instance.UserPlayer;
		Enemy EnemyPlayer = Singleton<BattleInfo>.Instance.RivalPlayer;
		BattleCard UserBattleCard = AttackObject.GetComponent<BattleCard>();
		BattleCard EnemyBattleCard = TargetObject.GetComponent<BattleCard>();

		if(m_BattleActionCard.LinePush == true)
		{
			m_ActionOrderList.Remove(UserBattleCard.m_CardInfo);
			m_BattleActionCard.m_CardInfo.m_Status &=(~CARDSTATUS.LINEPUSH);
			m_BattleActionCard.LinePush = false;
		}
	}
	#endregion NormalAttack TargetCard Set

	#region SpecialAttack TargetCard Set
	/// <summary>
	/// Clears the panel's attack and target references and resets the action card's critical
	/// attack, so m_BattleActionCard must already be set.
	/// </summary>
	public void UpdateTargetBySpecialAttack(GameObject TargetObject, GameObject AttackObject)
	{
		BattlePanelManager.Instance.m_AttackCard = null;
		BattlePanelManager.Instance.m_TargetCard = null;

		InitAttackCardCriticalATK();
	}

	/// <summary>
	/// Applies pending damage to every active slot whose Damage is nonzero, and to the side's line
	/// push card when it is active, holds card info and has damage.
	/// </summary>
	public void UpdateTargetListByDamage(User player)
	{
		Transform playerCards		= GetPlayerCardsParent(player);

		for( int i = 0; i < playerCards.GetChildCount(); i++ )
		{
			GameObject battleCardObj	= playerCards.GetChild(i).gameObject;

			if(battleCardObj.activeSelf == true)
			{
				BattleCard battleCard		= battleCardObj.GetComponent<BattleCard>();
				if(battleCard.Damage != 0)
				{
					battleCard.DecreaseHPByDamage();
				}
			}
		}

		BattleCard LinePushBattleCard	= GetLinePushCard(player);
		if(LinePushBattleCard.gameObject.activeSelf == true &&
			LinePushBattleCard.m_CardInfo != null &&
			LinePushBattleCard.Damage != 0)
		{
			LinePushBattleCard.DecreaseHPByDamage();
		}
	}

	public void InitAttackCardCriticalATK()
	{
		m_BattleActionCard.m_CardInfo.CriticalAtk		= 0;
	}

	/// <summary>
	/// Adds 200 ATB to every alive, not blacked-out card in the attacker's current formation line.
	/// </summary>
	void SetCounterIncATB(GameObject AttackCardObject)
	{
		BattleCard attackBattleCard			= AttackCardObject.GetComponent<BattleCard>();
		for( int j = 0; j < attackBattleCard.m_Owner.GetFormationCardCont(attackBattleCard.m_Owner.m_CurrentPosition); j++ )
		{
			Card card			= attackBattleCard.m_Owner.GetFormationCard(attackBattleCard.m_Owner.m_CurrentPosition, j);
			if(card.IsAlive() == true && card.IsBlackOut() == false)
			{
				card.AddATB(200);
			}
		}
	}

	/// <summary>
	/// Picks a partner for a pass skill from the side's active slots, excluding the skill card. It
	/// first takes the alive, not blacked-out SPD-type card with the highest ATK minus
	/// IncATKByPass. If no card qualifies, it applies the same rule over all types. Ties keep the
	/// earlier child. Example: SPD cards at 120 and 150 effective ATK give the 150 one, even when a
	/// non-SPD card has 200.
	/// </summary>
	public BattleCard GetValidActivePassSkillTargetCard(User player, BattleCard SkillBattleCard)
	{
		Transform playerCards		= GetPlayerCardsParent(player);

		int nSPDBaseATK				= -1;
		BattleCard CertainValidSPDCard		= null;
		for( int i = 0; i < playerCards.GetChildCount(); i++ )
		{
			GameObject battleCardObj	= playerCards.GetChild(i).gameObject;

			if(battleCardObj.activeSelf == false)
			{
				continue;
			}
			
			BattleCard battleCard		= battleCardObj.GetComponent<BattleCard>();
			if(battleCard == SkillBattleCard)
			{
				continue;
			}

			if(battleCard.m_CardInfo.data.CharInfo.Ch_Type != eChType.SPD)
			{
				continue;
			}

			int attack				= battleCard.m_CardInfo.ATK - battleCard.m_CardInfo.IncATKByPass;
			if(battleCard.m_CardInfo.IsDie() == false && battleCard.m_CardInfo.IsBlackOut() == false &&
				attack > nSPDBaseATK)
			{
				nSPDBaseATK			= attack;
				CertainValidSPDCard		= battleCard;
			}
		}

		if(CertainValidSPDCard != null)
		{
			return CertainValidSPDCard;
		}

		int nCertainValidATK		= -1;
		BattleCard ResultBattleCard		= null;
		for( int i = 0; i < playerCards.GetChildCount(); i++ )
		{
			GameObject battleCardObj	= playerCards.GetChild(i).gameObject;

			if(battleCardObj.activeSelf == false)
			{
				continue;
			}
			
			BattleCard battleCard		= battleCardObj.GetComponent<BattleCard>();
			if(battleCard == SkillBattleCard)
			{
				continue;
			}

			int attack				= battleCard.m_CardInfo.ATK - battleCard.m_CardInfo.IncATKByPass;

			if(battleCard.m_CardInfo.IsDie() == false && battleCard.m_CardInfo.IsBlackOut() == false &&
				attack > nCertainValidATK)
			{
				nCertainValidATK		= attack;
				ResultBattleCard		= battleCard;
			}
		}
		
		return ResultBattleCard;
	}

	/// <summary>
	/// Scans the given side's active slots, excluding the skill card. The first goalkeeper found is
	/// returned at once; otherwise the card with the largest POW + TEC + PHY + SPD wins, ties
	/// keeping the earlier one. Life and blackout are not checked.
	/// </summary>
	public BattleCard GetValidActiveSkillEnemyTargetCard(User player, BattleCard SkillBattleCard)
	{
		Transform playerCards		= GetPlayerCardsParent(player);
		BattleCard ReturnBattleCard	= null;
		int nMaxPower				= -1;
		for( int i = 0; i < playerCards.GetChildCount(); i++ )
		{
			GameObject battleCardObj	= playerCards.GetChild(i).gameObject;

			if(battleCardObj.activeSelf == false)
			{
				continue;
			}
			
			BattleCard battleCard		= battleCardObj.GetComponent<BattleCard>();
			if(battleCard == SkillBattleCard)
			{
				continue;
			}

			if(battleCard.m_CardInfo.IsGK == true)
			{
				return battleCard;
			}

			InvenCard PlayerCard	= battleCard.m_CardInfo.data;

			int nPowerSum			= PlayerCard.POW + PlayerCard.TEC + PlayerCard.PHY + PlayerCard.SPD;
			if(nPowerSum > nMaxPower)
			{
				nMaxPower			= nPowerSum;
				ReturnBattleCard	= battleCard;
			}
		}

		return ReturnBattleCard;
	}

	/// <summary>
	/// Calls InitActionStatus on the card of each active slot.
	/// </summary>
	public void CardsInitActionStatus(User player)
	{
		Transform playerCards		= GetPlayerCardsParent(player);
		
		for( int i = 0; i < playerCards.childCount; i++ )
		{
			GameObject battleCardObj	= playerCards.GetChild(i).gameObject;
			if(battleCardObj.activeSelf == true)
			{
				BattleCard battleCard		= battleCardObj.GetComponent<BattleCard>();
				battleCard.m_CardInfo.InitActionStatus();
			}
		}
	}

	/// <summary>
	/// Searches every container under this object, and every child in it, in GetAlphaOrderChilds
	/// order. It returns the first active BattleCard holding this exact card and passes over
	/// children without a BattleCard. Field, line push and kick-off holders are all searched, so a
	/// card shown in two places returns whichever is found first.
	/// </summary>
	public BattleCard FindBattleCard(Card CardInfo)
	{
		List<Transform> childs1			= Util.GetAlphaOrderChilds(transform);

		for( int i = 0; i < transform.childCount; i++ )
		{
			Transform parentTransform	= childs1[i];

			List<Transform> childs		= Util.GetAlphaOrderChilds(parentTransform);

			for( int j = 0; j < parentTransform.childCount; j++ )
			{
				GameObject battleCardObj	= childs[j].gameObject;
				BattleCard battleCard		= battleCardObj.GetComponent<BattleCard>();
				if(battleCardObj.activeSelf == true && battleCard != null && battleCard.m_CardInfo == CardInfo)
				{
					return battleCard;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Each side's line push and kick-off containers hold a single holder named BattleCard0.
	/// </summary>
	public BattleCard GetLinePushCard(User player)
	{
		if(player is Player == true)
		{
			return m_transform.Find(c_strUserLinePushParent).Find("BattleCard0").GetComponent<BattleCard>();
		}
		else
		{
			return m_transform.Find(c_strRivalLinePushParent).Find("BattleCard0").GetComponent<BattleCard>();
		}
	}

	public BattleCard GetEnemyLinePushCard(User player)
	{
		if(player is Player == true)
		{
			return m_transform.Find(c_strRivalLinePushParent).Find("BattleCard0").GetComponent<BattleCard>();
		}
		else
		{
			return m_transform.Find(c_strUserLinePushParent).Find("BattleCard0").GetComponent<BattleCard>();
		}
	}

	private BattleCard GetKickOffCard(User player)
	{
		if(player is Player == true)
		{
			return m_transform.Find(c_strUserKickOffParent).Find("BattleCard0").GetComponent<BattleCard>();
		}
		else
		{
			return m_transform.Find(c_strRivalKickOffParent).Find("BattleCard0").GetComponent<BattleCard>();
		}
	}

	/// <summary>
	/// Activates the side's kick-off holder, loads the card into it, and returns it for the caller
	/// to animate.
	/// </summary>
	public BattleCard SetKickOffCard(Card CardInfo, User player)
	{
		BattleCard kickOffCard		= GetKickOffCard(player);
		kickOffCard.gameObject.SetActive(true);
		kickOffCard.SetCardInfo(CardInfo, player, false);

		return kickOffCard;
	}
	
	/// <summary>
	/// Plays the holder's tween backwards over 0.3 seconds and deactivates the holder when it ends.
	/// </summary>
	public void HideKickOffCard(BattleCard CardInfo)
	{
		TweenPosition tweenPosition		= CardInfo.GetComponent<TweenPosition>();
		tweenPosition.duration			= 0.3f;
		tweenPosition.Play(false);
		tweenPosition.Reset();
		tweenPosition.onFinished		= EndHideKickOff;
	}

	void EndHideKickOff(UITweener tween)
	{
		tween.gameObject.SetActive(false);
	}

	/// <summary>
	/// Prepares the attacker's line push holder as a copy of the attacker. It is hidden until
	/// ShowLinePushCard, and its origin is set 600 off-screen toward the attacker's side. It is
	/// flagged and given the LINEPUSH status, while the other side's holder loses its flag.
	/// </summary>
	public void SetLinePushCard(BattleCard AttackCard)
	{
		BattleCard LinePushCard			= GetLinePushCard(AttackCard.m_Owner);// 플레이어의 라인
		LinePushCard.transform.localPosition	= AttackCard.transform.localPosition + (Vector3.forward * c_fActionCardDepthZ);// 공격카드와 같은 포즈션
		LinePushCard.gameObject.SetActive(false);// 비활성화
		float fStartPosY				= AttackCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer ? 
	                 											ar_LinePushStartPosY[0] : ar_LinePushStartPosY[1];// 라인의 시작위치 잡고
		LinePushCard.SetOriginPos(AttackCard.transform.localPosition + (Vector3.up * fStartPosY), AttackCard.transform.localScale);
		LinePushCard.SetCardInfo(AttackCard.m_CardInfo, AttackCard.m_Owner, false);
		LinePushCard.LinePush			= true;
		LinePushCard.SetDetailPos(AttackCard.m_eDetailPos);
		LinePushCard.m_CardInfo.m_Status |= CARDSTATUS.LINEPUSH;
		m_LinePushCard					= LinePushCard;

		BattleCard EnemyLineCard		= GetEnemyLinePushCard(AttackCard.m_Owner);
		EnemyLineCard.LinePush			= false;

		// Its TweenPosition, if there is one, is switched off so the holder stays where it was
		// placed until something restarts the tween.
		TweenPosition tweenPosition		= LinePushCard.GetComponent<TweenPosition>();
		if(tweenPosition != null)
		{
			tweenPosition.enabled			= false;
		}

		// A dead card is brought back to 1 HP before the HP display is initialized.
		if(LinePushCard.m_CardInfo.IsDie() == true)
		{
			LinePushCard.m_CardInfo.HP	= 1;
		}

		LinePushCard.InitUpdateHP();
	}
#endregion SpecialAttack TargetCard Set
	
#region ATB Function
	/// <summary>
	/// Clears the stop flag, then starts the ATB component on each active slot of both sides.
	/// </summary>
	public void SetStartAllCardATB()
	{
		m_bStopATB						= false;

		SetStartCardATB(Singleton<BattleInfo>.Instance.UserPlayer);
		SetStartCardATB(Singleton<BattleInfo>.Instance.RivalPlayer);		
	}

	public void SetStartCardATB(User player)
	{
		Transform playerCards		= GetPlayerCardsParent(player);

		for( int i = 0; i < playerCards.childCount; i++ )
		{
			GameObject battleCardObj	= playerCards.GetChild(i).gameObject;
			if(battleCardObj.activeSelf == true)
			{
				BattleCard battleCard		= battleCardObj.GetComponent<BattleCard>();
				battleCard.GetComponent<CIncATBCompo>().Play();
			}
		}
	}

	/// <summary>
	/// Sets the stop flag first, so GetNowActionOrder returns null, then stops each active slot's
	/// ATB component.
	/// </summary>
	public void SetStopAllCardATB()
	{
		m_bStopATB						= true;

		SetStopCardATB(Singleton<BattleInfo>.Instance.UserPlayer);
		SetStopCardATB(Singleton<BattleInfo>.Instance.RivalPlayer);
	}

	public void SetStopCardATB(User player)
	{
		Transform playerCards		= GetPlayerCardsParent(player);
		
		for( int i = 0; i < playerCards.childCount; i++ )
		{
			GameObject battleCardObj	= playerCards.GetChild(i).gameObject;
			if(battleCardObj.activeSelf == true)
			{
				BattleCard battleCard		= battleCardObj.GetComponent<BattleCard>();
				battleCard.GetComponent<CIncATBCompo>().Stop();
			}
		}
	}	

	/// <summary>
	/// With a null owner, the side is taken from the turn order's line push card, found through
	/// FindBattleCard. If that card is absent or its holder is not flagged, nothing changes.
	/// Otherwise each active field slot of the side shows or hides gray.
	/// </summary>
	public void SetGrayExceptLinePushCard(User Owner, bool bShowGray)
	{
		User user = Owner;
		if(user == null)
		{
			Card linePush			= Instance.GetLinePushCard();
			BattleCard battleCard	= Instance.FindBattleCard(linePush);
			
			if(battleCard != null && battleCard.LinePush == true)
			{
				user				= battleCard.m_Owner;
			}
			else
				return;
		}

		Transform playerCards		= GetPlayerCardsParent(user);
		
		for( int i = 0; i < playerCards.childCount; i++ )
		{
			GameObject battleCardObj	= playerCards.GetChild(i).gameObject;
			if(battleCardObj.activeSelf == true)
			{
				BattleCard battleCard		= battleCardObj.GetComponent<BattleCard>();
				battleCard.SetShowGray(bShowGray);
			}
		}
	}
#endregion ATB Function

#region Move Target & Card
	/// <summary>
	/// If the acting side owns the ball, the enabled enemy slots are set to z -20 and gather in a
	/// row centered on the action card's X, at the enemy side's target Y. Otherwise only the action
	/// card moves, to the ball owner's X. The target list only gates the call. Example: a user
	/// actor lines targets up at the rival width 140 and Y 200.
	/// </summary>
	public void MoveEnemyTargetCard(BattleCard ActionCard, UITweener.OnFinished EndMoveTargetCard = null)
	{
		if(m_TargetObjectList.Count == 0)
			return;
		
		if(ActionCard.m_Owner == BattlePlayManager.Instance.BallOwnCard.m_Owner)
		{
			List<int> TargetIndexList			= new List<int>();

			Transform enemyCardsParent			= GetEnemyCardsParent(ActionCard.m_Owner);

			for( int i = 0; i < enemyCardsParent.GetChildCount(); i++ )
			{
				GameObject TargetBattleCardObj	= enemyCardsParent.Find(string.Format("BattleCard{0}", i)).gameObject;
				if(TargetBattleCardObj.activeSelf == true)
				{
					BattleCard targetBattleCard	= TargetBattleCardObj.GetComponent<BattleCard>();
					if(targetBattleCard.IsEnableTarget() == true)
					{
						TargetIndexList.Add(i);
					}
				}
			}

			float fCardWidth					= ActionCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer ?
																	ar_fCardWidth[1] : ar_fCardWidth[0];
			float fTargetPosY					= ActionCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer ?
																	ar_TargetPosY[1] : ar_TargetPosY[0];

			float fFirstPosX					= UIUtil.GetFirstPositionByCenterAlign( ActionCard.transform.localPosition.x,
																					fCardWidth,
																					TargetIndexList.Count, 
																					0f);

			for( int i = 0; i < TargetIndexList.Count; i++ )
			{
				GameObject TargetBattleCardObj	= enemyCardsParent.Find(string.Format("BattleCard{0}", TargetIndexList[i])).gameObject;
				TargetBattleCardObj.transform.localPosition = new Vector3(TargetBattleCardObj.transform.localPosition.x,
				                                                          TargetBattleCardObj.transform.localPosition.y, 
				                                                          c_fActionCardDepthZ);
				Vector3 TargetPos					= (Vector3.right * fFirstPosX) +
													  (Vector3.right * fCardWidth * i) +
													  (Vector3.up * fTargetPosY) + 
													  (Vector3.forward * c_fActionCardDepthZ);

				TweenPosition tweenPosition			= TweenPosition.Begin(TargetBattleCardObj, c_fTargetMoveTime, TargetPos);
				tweenPosition.onFinished			= EndMoveTargetCard;
			} 
		}
		else
		{
			float fTargetPosY					= ActionCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer ?
																ar_TargetPosY[0] : ar_TargetPosY[1];
			
			Vector3 TargetPos					= (Vector3.right * BattlePlayManager.Instance.BallOwnCard.transform.localPosition.x) + 
												  (Vector3.up * fTargetPosY) + 
												  (Vector3.forward * c_fActionCardDepthZ);
			
			TweenPosition tweenPosition			= TweenPosition.Begin(ActionCard.gameObject, c_fTargetMoveTime, TargetPos);
			tweenPosition.onFinished			= EndMoveTargetCard;
		}
	}

	/// <summary>
	/// Moves one card. With the ball, the first listed target goes to the action card's X; without
	/// it, the action card goes to the ball owner's X at its own side's target Y. In the first case
	/// the leader, and in the second the ball owner, is set to z -20 beforehand.
	/// </summary>
	public void MoveEnemyLeaderCard(BattleCard ActionCard, UITweener.OnFinished EndMoveTargetLeaderCard)
	{
		if(Instance.m_TargetObjectList.Count == 0)
			return;

		if(ActionCard.m_Owner == BattlePlayManager.Instance.BallOwnCard.m_Owner)
		{
			float fTargetPosY					= ActionCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer ?
																	ar_TargetPosY[1] : ar_TargetPosY[0];
			GameObject LeaderCard				= Instance.m_TargetObjectList[0];
			LeaderCard.transform.localPosition = new Vector3(LeaderCard.transform.localPosition.x, 
			                                                 LeaderCard.transform.localPosition.y, 
			                                                 c_fActionCardDepthZ);
			Vector3 TargetPos					= (Vector3.right * ActionCard.transform.localPosition.x) + 
													  (Vector3.up * fTargetPosY) + 
													  (Vector3.forward * c_fActionCardDepthZ);

			TweenPosition tweenPosition			= TweenPosition.Begin(LeaderCard, c_fLeaderMoveTime, TargetPos);
			tweenPosition.onFinished			= EndMoveTargetLeaderCard;
		}
		else
		{
			float fTargetPosY					= ActionCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer ?
																ar_TargetPosY[0] : ar_TargetPosY[1];
			GameObject ballOwnCard				= BattlePlayManager.Instance.BallOwnCard.gameObject;
			ballOwnCard.transform.localPosition = new Vector3(ballOwnCard.transform.localPosition.x, 
			                                                  ballOwnCard.transform.localPosition.y, 
			                                                  c_fActionCardDepthZ);
			Vector3 TargetPos					= (Vector3.right * ballOwnCard.transform.localPosition.x) + 
												  (Vector3.up * fTargetPosY) + 
												  (Vector3.forward * c_fActionCardDepthZ);
			
			TweenPosition tweenPosition			= TweenPosition.Begin(ActionCard.gameObject, c_fLeaderMoveTime, TargetPos);
			tweenPosition.onFinished			= EndMoveTargetLeaderCard;
		}
	}

	/// <summary>
	/// Records the side opposing the ball owner for MoveOutCardsBackToOrigin, then moves each of
	/// its active cards that is not a valid target out of the way, except the action card.
	/// </summary>
	public void MoveOutNonTargetCard()
	{
		m_MoveOutUser					= BattlePlayManager.Instance.GetEnemyUser(BattlePlayManager.Instance.BallOwnCard.m_Owner);

		Transform enemyCardsParent		= GetPlayerCardsParent(m_MoveOutUser);

		for( int i = 0; i < enemyCardsParent.childCount; i++ )
		{
			GameObject BattleCardObj	= enemyCardsParent.GetChild(i).gameObject;
			
			if(BattleCardObj.activeSelf == true)
			{
				BattleCard battleCard		= BattleCardObj.GetComponent<BattleCard>();

				if(battleCard == m_BattleActionCard)
					continue;

				if(battleCard.IsValidTarget() == false)
				{
					battleCard.MoveOutTarget();
				}
			}
		}
	}

	/// <summary>
	/// Returns every active card of the side stored by MoveOutNonTargetCard to its origin.
	/// </summary>
	public void MoveOutCardsBackToOrigin()
	{
		Transform enemyCardsParent		= GetPlayerCardsParent(m_MoveOutUser);
		
		for( int i = 0; i < enemyCardsParent.childCount; i++ )
		{
			GameObject BattleCardObj	= enemyCardsParent.GetChild(i).gameObject;
			
			if(BattleCardObj.activeSelf == true)
			{
				BattleCard battleCard		= BattleCardObj.GetComponent<BattleCard>();
				battleCard.BackToOrigin();
			}
		}
	}

	/// <summary>
	/// Returns every listed target to its origin; the list itself is kept.
	/// </summary>
	public void TargetListBackToOrigin()
	{
		for( int i = 0; i < m_TargetObjectList.Count; i++ )
		{
			GameObject BattleCardObj	= m_TargetObjectList[i];
			BattleCard battleCard		= BattleCardObj.GetComponent<BattleCard>();
			battleCard.BackToOrigin();
		}
	}

	/// <summary>
	/// Returns every active field slot of the given side to its origin.
	/// </summary>
	public void AllCardsBackToOrigin(User player)
	{
		Transform enemyCardsParent		= GetPlayerCardsParent(player);
		
		for( int i = 0; i < enemyCardsParent.childCount; i++ )
		{
			GameObject BattleCardObj	= enemyCardsParent.GetChild(i).gameObject;
			
			if(BattleCardObj.activeSelf == true)
			{
				BattleCard battleCard		= BattleCardObj.GetComponent<BattleCard>();
				battleCard.BackToOrigin();
			}
		}
	}
#endregion Move Target & Card

	#region ElementSprite
	/// <summary>
	/// Sprite name lookups by enum value. A value outside the listed cases gives an empty string.
	/// </summary>
	public string GetPositionSpriteName(eBATTLEPLAY_POSITION Pos)
	{
		switch(Pos)
		{
		case eBATTLEPLAY_POSITION.POS_FW:		return "position_FW";
		case eBATTLEPLAY_POSITION.POS_MF:		return "position_MF";
		case eBATTLEPLAY_POSITION.POS_DF:		return "position_DF";
		case eBATTLEPLAY_POSITION.POS_GK:		return "position_GK";
		}

		return string.Empty;
	}

	public string GetElementSpriteName(eChElement ChElement)
	{
		switch(ChElement)
		{
		case eChElement.fire:		return "icon_property_red";
		case eChElement.electric:	return "icon_property_blue";
		case eChElement.wind:		return "icon_property_green";
		case eChElement.light:		return "icon_property_yellow";
		case eChElement.darkness:	return "icon_property_violet";
		}
		return string.Empty;
	}
	
	public string GetCardFrameSprName(eChElement element)
	{
		switch(element)
		{
		case eChElement.fire:		return "cardFrame_red1";
		case eChElement.electric:	return "cardFrame_blue1";
		case eChElement.wind:		return "cardFrame_green1";
		case eChElement.light:		return "cardFrame_yellow1";
		case eChElement.darkness:	return "cardFrame_violet1";
		}
		return string.Empty;
	}

	public string GetCardFrameLevel60PrefixName(eChElement element)
	{
		switch(element)
		{
		case eChElement.fire:		return "frameLv60_red0";
		case eChElement.electric:	return "frameLv60_blue0";
		case eChElement.wind:		return "frameLv60_green0";
		case eChElement.light:		return "frameLv60_yellow0";
		case eChElement.darkness:	return "frameLv60_violet0";
		}
		return string.Empty;
	}

	public string GetCardBackSprName(eChElement element)
	{
		switch(element)
		{
		case eChElement.fire:		return "cardBack_red";
		case eChElement.electric:	return "cardBack_blue";
		case eChElement.wind:		return "cardBack_green";
		case eChElement.light:		return "cardBack_yellow";
		case eChElement.darkness:	return "cardBack_violet";
		}
		return string.Empty;
	}

	public string GetBattleElement(eChElement element)
	{
		switch(element)
		{
		case eChElement.fire:		return "element_red";
		case eChElement.electric:	return "element_blue";
		case eChElement.wind:		return "element_green";
		case eChElement.light:		return "element_yellow";
		case eChElement.darkness:	return "element_violet";
		}
		return string.Empty;
	}

	public string GetEnableBattleElement(eChElement element)
	{
		switch(element)
		{
		case eChElement.fire:		return "elementBtn_red";
		case eChElement.electric:	return "elementBtn_blue";
		case eChElement.wind:		return "elementBtn_green";
		case eChElement.light:		return "elementBtn_yellow";
		case eChElement.darkness:	return "elementBtn_violet";
		}
		return string.Empty;
	}

	public string GetBattleElementIcon(eChElement element)
	{
		switch(element)
		{
		case eChElement.fire:		return "elementCap_red_s";
		case eChElement.electric:	return "elementCap_blue_s";
		case eChElement.wind:		return "elementCap_green_s";
		case eChElement.light:		return "elementCap_yellow_s";
		case eChElement.darkness:	return "elementCap_violet_s";
		}
		return string.Empty;
	}
	#endregion ElementSprite

	/// <summary>
	/// Searches the active field slots first, then falls back to the side's line push holder even
	/// when it is inactive. Returns null if neither holds the card.
	/// </summary>
	public BattleCard GetBattleCard(User player, Card CardInfo)
	{
		Transform playerCards		= GetPlayerCardsParent(player);
		
		for( int i = 0; i < playerCards.childCount; i++ )
		{
			GameObject BattleCardObj	= playerCards.GetChild(i).gameObject;
			
			if(BattleCardObj.activeSelf == true)
			{
				BattleCard battleCard		= BattleCardObj.GetComponent<BattleCard>();
				if(battleCard.m_CardInfo == CardInfo)
				{
					return battleCard;
				}
			}
		}

		BattleCard linePushCard				= GetLinePushCard(player);
		if(linePushCard.m_CardInfo == CardInfo)
		{
			return linePushCard;
		}

		return null;
	}

	/// <summary>
	/// First active slot with the given detail position. When several slots share it, the earliest
	/// in hierarchy order wins.
	/// </summary>
	public BattleCard GetBattleCard(User player, eDETAILPOS DetailPos)
	{
		Transform playerCards		= GetPlayerCardsParent(player);
		
		for( int i = 0; i < playerCards.childCount; i++ )
		{
			GameObject BattleCardObj	= playerCards.GetChild(i).gameObject;
			
			if(BattleCardObj.activeSelf == true)
			{
				BattleCard battleCard		= BattleCardObj.GetComponent<BattleCard>();
				if(battleCard.m_eDetailPos == DetailPos)
				{
					return battleCard;
				}
			}
		}
		
		return null;
	}

	/// <summary>
	/// Index 0 is LEFT, the last index is RIGHT, and any other index is CENTER; with a single card,
	/// index 0 is LEFT. Example: with three cards, 0 is LEFT, 1 CENTER and 2 RIGHT.
	/// </summary>
	public eDETAILPOS GetDetailPos(int nIndex, int nCount)
	{
		if(nIndex == 0)
		{
			return eDETAILPOS.LEFT;
		}
		else if(nIndex == (nCount - 1))
		{
			return eDETAILPOS.RIGHT;
		}

		return eDETAILPOS.CENTER;
	}

	/// <summary>
	/// Raises the ATB of every active slot of the side except the passer by an amount computed from
	/// the passer's card, then refreshes each card's ATB display.
	/// </summary>
	public void SetIncCardATBByPass(User player, BattleCard PassUseCard)
	{
		Transform playerCards		= GetPlayerCardsParent(player);
		
		for( int i = 0; i < playerCards.childCount; i++ )
		{
			GameObject BattleCardObj	= playerCards.GetChild(i).gameObject;
			
			if(BattleCardObj.activeSelf == true)
			{
				BattleCard battleCard		= BattleCardObj.GetComponent<BattleCard>();

				if(battleCard == PassUseCard)
				{
					continue;
				}

				battleCard.m_CardInfo.IncATBByPass(BattlePlayManager.Instance.GetIncAGByPass(PassUseCard.m_CardInfo));

				battleCard.UpdateATB();
			}
		}
	}

	/// <summary>
	/// Lowers the ball owner's ATB by the amount computed from the blocker and shows it as a
	/// negative number.
	/// </summary>
	public void SetDecBallOwnCardATBByBlock(BattleCard BlockCard)
	{
		int nResult						= BattlePlayManager.Instance.GetDecAGByBlock(BlockCard.m_CardInfo);

		BattlePlayManager.Instance.BallOwnCard.m_CardInfo.DecATBByBlock(nResult);

		BattlePlayManager.Instance.BallOwnCard.UpdateATB();

		BattlePlayManager.Instance.BallOwnCard.ShowBlockEffect(-nResult);
	}

	/// <summary>
	/// Applies the wait rule to the card's ATB, then refreshes its display.
	/// </summary>
	public void SetHalfATBByWait(BattleCard WaitCard)
	{
		WaitCard.m_CardInfo.HalfATBByWait();

		WaitCard.UpdateATB();
	}

	/// <summary>
	/// Sums over active field slots only; the line push holder is not counted.
	/// </summary>
	public float GetCardsTotalHP(User player)
	{
		float fHP							= 0;
		Transform playerCards				= GetPlayerCardsParent(player);
		
		for( int i = 0; i < playerCards.childCount; i++ )
		{
			GameObject BattleCardObj		= playerCards.GetChild(i).gameObject;
			
			if(BattleCardObj.activeSelf == true)
			{
				BattleCard battleCard		= BattleCardObj.GetComponent<BattleCard>();
				fHP							+= battleCard.m_CardInfo.HP;
			}
		}

		return fHP;
	}

	public float GetCardsTotalMaxHP(User player)
	{
		float fHP							= 0;
		Transform playerCards				= GetPlayerCardsParent(player);
		
		for( int i = 0; i < playerCards.childCount; i++ )
		{
			GameObject BattleCardObj		= playerCards.GetChild(i).gameObject;
			
			if(BattleCardObj.activeSelf == true)
			{
				BattleCard battleCard		= BattleCardObj.GetComponent<BattleCard>();
				fHP							+= battleCard.m_CardInfo.MaxHP;
			}
		}
		
		return fHP;
	}

	/// <summary>
	/// True unless some active slot is alive and not blacked out, so a side with no active slots
	/// counts as all dead.
	/// </summary>
	public bool AllDie(User player)
	{
		bool bAllDie						= true;
		Transform playerCards				= GetPlayerCardsParent(player);
		
		for( int i = 0; i < playerCards.childCount; i++ )
		{
			GameObject BattleCardObj		= playerCards.GetChild(i).gameObject;
			
			if(BattleCardObj.activeSelf == true)
			{
				BattleCard battleCard		= BattleCardObj.GetComponent<BattleCard>();
				if(battleCard.m_CardInfo.IsDie() == false && battleCard.m_CardInfo.IsBlackOut() == false)
				{
					bAllDie					= false;
				}
			}
		}

		return bAllDie;
	}

	/// <summary>
	/// Counts active slots that are alive and not blacked out, using the same test as AllDie.
	/// </summary>
	public int LiveBattleCardCount(User player)
	{
		int nCount							= 0;
		Transform playerCards				= GetPlayerCardsParent(player);
		
		for( int i = 0; i < playerCards.childCount; i++ )
		{
			GameObject BattleCardObj		= playerCards.GetChild(i).gameObject;
			
			if(BattleCardObj.activeSelf == true)
			{
				BattleCard battleCard		= BattleCardObj.GetComponent<BattleCard>();
				if(battleCard.m_CardInfo.IsDie() == false && battleCard.m_CardInfo.IsBlackOut() == false)
				{
					nCount++;
				}
			}
		}
		
		return nCount;
	}

	/// <summary>
	/// Shows the ball owner side's kick-off holder and plays its tween forward from the start.
	/// </summary>
	public void ShowKickOffCard()
	{
		BattleCard kickOffCard		= GetKickOffCard(BattlePlayManager.Instance.BallOwnCard.m_Owner);
		kickOffCard.gameObject.SetActive(true);

		TweenPosition tweenPosition	= kickOffCard.GetComponent<TweenPosition>();
		tweenPosition.Play(true);
		tweenPosition.Reset();
	}

	/// <summary>
	/// Sets the action card's z to its origin z minus 2, clamped at -6. For example, origin -1
	/// gives -3 and origin -5 gives -6. Targets get their own origin z minus 2, with no clamp.
	/// </summary>
	public void SetOriginDepthZ()
	{
		float fDepth					= m_BattleActionCard.GetOriginPos().z - 2f;

		if(fDepth < -6f)		fDepth	= -6f;

		m_BattleActionCard.transform.localPosition = new Vector3(m_BattleActionCard.transform.localPosition.x, 
		                                                         m_BattleActionCard.transform.localPosition.y, 
		                                                         fDepth);

		for( int i = 0; i < m_TargetObjectList.Count; i++ )
		{
			BattleCard battleCard					= m_TargetObjectList[i].GetComponent<BattleCard>();
			battleCard.transform.localPosition = new Vector3(battleCard.transform.localPosition.x, 
			                                                 battleCard.transform.localPosition.y, 
			                                                 battleCard.GetOriginPos().z - 2f);
		}
	}

	/// <summary>
	/// Activates the line push holder of BattlePlayManager's LineWinner, which SetLinePushCard
	/// prepared hidden.
	/// </summary>
	public void ShowLinePushCard()
	{
		BattleCard linePushCard			= GetLinePushCard(BattlePlayManager.Instance.LineWinner);
		linePushCard.gameObject.SetActive(true);
	}

	/*--------1. Pass Function ------------*/
	public void BallPassLinePushCardAfterAction(BattleCard ActionCard)
	{
		// Hands the ball to the first alive, not blacked-out slot of the actor's side that shares
		// the actor's detail position; the actor itself qualifies if it is in this container. If
		// none shares it, the ball goes to the last such card seen.
		BattleCard LinePushCard		= null;
		Transform user				= GetPlayerCardsParent(ActionCard.m_Owner);
		List<Transform> childs		= Util.GetAlphaOrderChilds(user);

		for( int i = 0; i < user.childCount; i++ )
		{
			GameObject battleCardObj	= childs[i].gameObject;
			
			if(battleCardObj.activeSelf == true)
			{
				BattleCard battleCard		= battleCardObj.GetComponent<BattleCard>();

				if(battleCard.m_CardInfo.IsDie() == true || battleCard.m_CardInfo.IsBlackOut() == true)
				{
					continue;
				}

				if(ActionCard.m_eDetailPos == battleCard.m_eDetailPos)
				{
					BattlePlayManager.Instance.SetBallOwner(battleCard);
					return;
				}
				else
				{
					LinePushCard			= battleCard;
				}
			}
		}

		if(LinePushCard != null)
		{
			BattlePlayManager.Instance.SetBallOwner(LinePushCard);
		}
	}

	/// <summary>
	/// Same choice as BallPassLinePushCardAfterAction, returned instead of applied; null when no
	/// card qualifies.
	/// </summary>
	public BattleCard GetBallPassLinePushCardAfterActionCard(BattleCard ActionCard)
	{
		BattleCard LinePushCard			= null;
		Transform user					= GetPlayerCardsParent(ActionCard.m_Owner);
		List<Transform> childs			= Util.GetAlphaOrderChilds(user);

		for( int i = 0; i < user.childCount; i++ )
		{
			GameObject battleCardObj	= childs[i].gameObject;
			
			if(battleCardObj.activeSelf == true)
			{
				BattleCard battleCard		= battleCardObj.GetComponent<BattleCard>();

				if(battleCard.m_CardInfo.IsDie() == true || battleCard.m_CardInfo.IsBlackOut() == true)
				{
					continue;
				}
				
				if(ActionCard.m_eDetailPos == battleCard.m_eDetailPos)
				{
					return battleCard;
				}
				else
				{
					LinePushCard			= battleCard;
				}
			}
		}
		
		return LinePushCard;
	}

	/// <summary>
	/// Stops the current ball owner's animation and runs the passer's pass move. When the move
	/// ends, the passer returns to its origin and both cards and callbacks go to CBallMove.
	/// </summary>
	public void SetBallMove(BattleCard PassCard, BattleCard ReceiveCard, UITweener.OnFinished EndMoveCardToCard, System.Action ActionEndBallMove)
	{
		BattlePlayManager.Instance.BallOwnCard.EnableBallOwnAnim( false );

		PassCard.BallPassMove(
			(UITweener tween) =>
			{
				EndMoveBallPassCard(tween, PassCard, ReceiveCard, EndMoveCardToCard, ActionEndBallMove);
			}, ReceiveCard);

		CSoundManager.Instance.PlaySound("snd_match_pass_part1", true);
		Debug.Log("SetBallMove");
	}

	/// <summary>
	/// Runs after the passer's move; CBallMove then animates the ball and calls the given
	/// callbacks.
	/// </summary>
	void EndMoveBallPassCard(UITweener tween, BattleCard PassCard, BattleCard ReceiveCard, UITweener.OnFinished EndMoveCardToCard, System.Action ActionEndBallMove)
	{
		PassCard.BackToOrigin();

		m_BallMove.SetBallMove(PassCard, ReceiveCard, EndMoveCardToCard, ActionEndBallMove);
	}

	public void PlayBallMovePutGround()
	{
		m_BallMove.PlayPutGround();
	}
	
	public void SetPlayLongPassPutGround(Vector3 StartPos, System.Action EndLongPassMove)
	{
		m_BallMove.SetPlayLongPassPutGround(StartPos, EndLongPassMove);
	}

	/// <summary>
	/// Tween callback that starts the shoot direction coroutine for the card that just moved.
	/// </summary>
	public void EndShootMove(UITweener tween)
	{
		StartCoroutine(PlayShootDirection(tween.GetComponent<BattleCard>()));
	}

	/// <summary>
	/// Waits 0.3 seconds, takes the position returned by SetBackBeforeShoot, switches the SWF state
	/// to shoot, and passes the card and position to the shoot state component if there is one.
	/// </summary>
	IEnumerator PlayShootDirection(BattleCard ShootCard)
	{
		yield return new WaitForSeconds(c_fShootDirectionDelay);

		Vector3 ShootBeforePos					= ShootCard.SetBackBeforeShoot();

		SWFPanelManager.Instance.ChangeSWFState(eBATTLESWFSTATE.SWF_SHOOT);
		if(SWFPanelManager.Instance.GetComponent<BattleSWFState_Shoot>() != null)
		{
			SWFPanelManager.Instance.GetComponent<BattleSWFState_Shoot>().SetShootState(ShootCard, ShootBeforePos);
		}
	}

	public void EndMiddleShootMove(UITweener tween)
	{
		StartCoroutine(PlayMiddleShootDirection(tween.GetComponent<BattleCard>()));
	}

	/// <summary>
	/// Middle shoot counterpart of PlayShootDirection, with the same delay and hand-off.
	/// </summary>
	IEnumerator PlayMiddleShootDirection(BattleCard ShootCard)
	{
		yield return new WaitForSeconds(c_fShootDirectionDelay);

		Vector3 ShootBeforePos					= ShootCard.SetBackBeforeShoot();

		SWFPanelManager.Instance.ChangeSWFState(eBATTLESWFSTATE.SWF_MIDDLESHOOT);
		if(SWFPanelManager.Instance.GetComponent<BattleSWFState_MiddleShoot>() != null)
		{
			SWFPanelManager.Instance.GetComponent<BattleSWFState_MiddleShoot>().SetShootState(ShootCard, ShootBeforePos);
		}
	}

	public void EndLongPassMove(UITweener tween)
	{
		StartCoroutine(PlayLongPassDirection(tween.GetComponent<BattleCard>()));
	}

	/// <summary>
	/// Waits 0.3 seconds, then sets the card back, switches the scene to the long pass move state,
	/// and switches the SWF state to long pass.
	/// </summary>
	IEnumerator PlayLongPassDirection(BattleCard LongPassCard)
	{
		yield return new WaitForSeconds(c_fLongPassDirectionDelay);
		
		LongPassCard.SetBackBeforeLongPass();

		BattleSceneManager.Instance.ChangeBattleState(eSTATE_BATTLESCENE.STATE_LONGPASSMOVE);

		SWFPanelManager.Instance.ChangeSWFState(eBATTLESWFSTATE.SWF_LONGPASS);
	}
	
	/// <summary>
	/// Slides each active slot of the side over 0.4 seconds: 700 down when the ball owner is a
	/// Player, otherwise 700 up. ActiveChildCount holds that offset.
	/// </summary>
	public void MoveOutByLongPass(User player)
	{
		float ActiveChildCount			= BattlePlayManager.Instance.BallOwnCard.m_Owner is Player ? c_fLongPassOutPosY : -c_fLongPassOutPosY;

		Transform enemyCards			= GetPlayerCardsParent(player);
		
		List<Transform> childs			= Util.GetAlphaOrderChilds(enemyCards);

		for( int i = 0; i < enemyCards.childCount; i++ )
		{
			GameObject BattleCard		= childs[i].gameObject;
				
			if(BattleCard.activeSelf == true)
			{
				global::BattleCard battleCard			= BattleCard.GetComponent<global::BattleCard>();

				Vector3 end						= BattleCard.transform.localPosition + (Vector3.up * ActiveChildCount);
				
				TweenPosition tweenPosition		= TweenPosition.Begin(BattleCard, c_fLongPassMoveOutTime, end);
				tweenPosition.delay 			= 0.0f;
				tweenPosition.method			= UITweener.Method.EaseInOut;
				tweenPosition.Reset();
						
			}
		}
	}

	/// <summary>
	/// Single-card version of the long pass move-out, choosing the direction from the card's own
	/// owner instead of the ball owner.
	/// </summary>
	public void MoveOutByLongPass(BattleCard OutCard)
	{
		float ActiveChildCount			= OutCard.m_Owner is Player ? c_fLongPassOutPosY : -c_fLongPassOutPosY;
		
		GameObject BattleCard			= OutCard.gameObject;
		
		Vector3 end						= BattleCard.transform.localPosition + (Vector3.up * ActiveChildCount);
				
		TweenPosition tweenPosition		= TweenPosition.Begin(BattleCard, c_fLongPassMoveOutTime, end);
		tweenPosition.delay 			= 0.0f;
		tweenPosition.method			= UITweener.Method.EaseInOut;
		tweenPosition.Reset();
	}

	/// <summary>
	/// Brings the side's slots back to their resting spots over 0.6 seconds, from 700 above when
	/// the ball owner is a Player and 700 below otherwise, with the usual edge start shift.
	/// Example: a user slot resting at Y -170 starts at 530. The loop index also counts inactive
	/// children, so the layout assumes the active slots come first.
	/// </summary>
	public void MoveInByLongPass(User player)
	{
		eCARDPLAYERINDEX index			= player is Player ? eCARDPLAYERINDEX.IDX_USER : eCARDPLAYERINDEX.IDX_RIVAL;

		Transform enemyCards			= GetPlayerCardsParent(player);
		int ActiveChildCount			= Util.GetActiveChildCount(enemyCards);
		
		float fStartFirstPosX			= GetFirstPosX(index, ActiveChildCount);

		float ActiveChildYPos			= BattlePlayManager.Instance.BallOwnCard.m_Owner is Player ? 
											700 : c_fLongPassOutPosY;

		List<Transform> childs			= Util.GetAlphaOrderChilds(enemyCards);

		for( int i = 0; i < enemyCards.childCount; i++ )
		{
			GameObject BattleCard		= childs[i].gameObject;
			
			if(BattleCard.activeSelf == true)
			{
				global::BattleCard battleCard			= BattleCard.GetComponent<global::BattleCard>();

				Vector3 start					= new Vector3(fStartFirstPosX + (ar_fCardWidth[(int)index] * i), 0f, -1f);
				Vector3 end						= GetCardEnterMovePos(index, i, ActiveChildCount, fStartFirstPosX, battleCard.m_Owner.m_CurrentPosition, battleCard.m_eDetailPos);
				start.y							= end.y + ActiveChildYPos;

				if(battleCard.m_eDetailPos == eDETAILPOS.LEFT)
				{
					float fXRevision				= ar_DetalPosRevision[ActiveChildCount - 1, (int)index];
					start							= start + Vector3.right * -fXRevision;
				}
				else if(battleCard.m_eDetailPos == eDETAILPOS.RIGHT)
				{
					float fXRevision				= ar_DetalPosRevision[ActiveChildCount - 1, (int)index];
					start							= start + Vector3.right * fXRevision;
				}
				
				TweenPosition tweenPosition		= TweenPosition.Begin(BattleCard, c_fLongPassMoveInTime, end);
				tweenPosition.method			= UITweener.Method.EaseInOut;
				tweenPosition.from				= start;
				tweenPosition.Reset();
				tweenPosition.onFinished		= EndCardEnterScene2;
			}
		}
	}

	/// <summary>
	/// Runs only when the acting side owns the ball. Every listed target outside the action card's
	/// column is marked as collaborating and told whether any target shares that column.
	/// </summary>
	public void ShowCollaborationDefense()
	{
		if(BattlePlayManager.Instance.BallOwnCard.m_Owner != m_BattleActionCard.m_Owner)
		{
			return;
		}

		bool bSameCenter				= false;
		for( int i = 0; i < m_TargetObjectList.Count; i++ )
		{
			BattleCard tempBattleCard	= m_TargetObjectList[i].GetComponent<BattleCard>();
			if(tempBattleCard.m_eDetailPos == m_BattleActionCard.m_eDetailPos)
			{
				bSameCenter				= true;
			}
		}

		for( int i = 0; i < m_TargetObjectList.Count; i++ )
		{
			BattleCard battleCard		= m_TargetObjectList[i].GetComponent<BattleCard>();
			if(battleCard.m_eDetailPos == m_BattleActionCard.m_eDetailPos)
			{
				continue;
			}

			battleCard.SetCollabo(true, bSameCenter);
		}
	}

	/// <summary>
	/// Highest ATB among alive, not blacked-out active slots other than ExceptionCard. The &lt;=
	/// test lets later slots win ties, and the result is null when no slot qualifies.
	/// </summary>
	public BattleCard GetHighestATBCard(User player, BattleCard ExceptionCard)
	{		
		BattleCard BestBattleCard		= null;
		int maxATB						= -1;
		Transform playerCardParent		= GetPlayerCardsParent(player);
		for( int i = 0; i < playerCardParent.childCount; i++ )
		{		
			GameObject CardObject		= playerCardParent.GetChild(i).gameObject;
			if(CardObject.activeSelf == true)
			{
				BattleCard battleCard		= CardObject.GetComponent<BattleCard>();

				if(battleCard.m_CardInfo.IsDie() == true || battleCard.m_CardInfo.IsBlackOut() == true)
				{
					continue;
				}

				if(battleCard == ExceptionCard)
				{
					continue;
				}

				if(maxATB <= battleCard.m_CardInfo.ATB)
				{
					maxATB				= battleCard.m_CardInfo.ATB;
					BestBattleCard		= battleCard;
				}
			}
		}

		return BestBattleCard;
	}

	/// <summary>
	/// Same search by ATK, returning the winner's card info.
	/// </summary>
	public Card GetHighestATKCard(User player, BattleCard ExceptionCard)
	{		
		BattleCard BestBattleCard		= null;
		int maxATK						= -1;
		Transform playerCardParent		= GetPlayerCardsParent(player);
		for( int i = 0; i < playerCardParent.childCount; i++ )
		{		
			GameObject CardObject		= playerCardParent.GetChild(i).gameObject;
			if(CardObject.activeSelf == true)
			{
				BattleCard battleCard		= CardObject.GetComponent<BattleCard>();

				if(battleCard.m_CardInfo.IsDie() == true || battleCard.m_CardInfo.IsBlackOut() == true)
				{
					continue;
				}

				if(battleCard == ExceptionCard)
				{
					continue;
				}

				if(maxATK <= battleCard.m_CardInfo.ATK)
				{
					maxATK				= battleCard.m_CardInfo.ATK;
					BestBattleCard		= battleCard;
				}
			}
		}

		return BestBattleCard.m_CardInfo;
	}

	/// <summary>
	/// Lowest HPRate among living targets. Starting at 10 means only rates up to 10 qualify, and
	/// the &gt;= test lets later targets win ties. Returns null if none qualifies.
	/// </summary>
	public Card GetLowHPTargetCard()
	{
		Card LowestCard	= null;

		float fMinHP			= 10;
		
		for( int i = 0; i < m_TargetObjectList.Count; i++ )
		{
			BattleCard battleCard	= m_TargetObjectList[i].GetComponent<BattleCard>();
			
			if(battleCard.m_CardInfo.IsDie() == true)
			{
				continue;
			}

			if(fMinHP >= battleCard.m_CardInfo.HPRate)
			{
				fMinHP		= battleCard.m_CardInfo.HPRate;
				LowestCard	= battleCard.m_CardInfo;
			}
		}

		return LowestCard;
	}

	/// <summary>
	/// First active goalkeeper slot of the side, or null.
	/// </summary>
	public BattleCard GetGKBattleCard(User player)
	{
		Transform playerCardParent		= GetPlayerCardsParent(player);
		for( int i = 0; i < playerCardParent.childCount; i++ )
		{		
			GameObject CardObject		= playerCardParent.GetChild(i).gameObject;
			if(CardObject.activeSelf == true)
			{
				BattleCard battleCard		= CardObject.GetComponent<BattleCard>();
				if(battleCard.IsGK() == true)
				{
					return battleCard;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Refreshes the skill effect icon on each active slot of the side.
	/// </summary>
	public void CardsUpdateSkillEffectIcon(User player)
	{
		Transform playerCards		= GetPlayerCardsParent(player);
		
		for( int i = 0; i < playerCards.childCount; i++ )
		{
			GameObject CardObject		= playerCards.GetChild(i).gameObject;
			
			if(CardObject.activeSelf == true)
			{
				BattleCard battleCard		= CardObject.GetComponent<BattleCard>();
				battleCard.UpdateSkillEffectIcon();
			}
		}
	}

	/*---------Fight ----------------*/
	public void SetPrepareFightMoveCard(BattleCard ActionCard, UITweener.OnFinished EndPrepareMove)
	{
		// Stores the current position for SetBackMoveToPrepareFightPos, then steps the card 20
		// down for the user side or 12 up for the rival over 0.2 seconds.
		ActionCard.PrepareFightPos			= ActionCard.transform.localPosition;

		float fPosY							= ActionCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer ?
															ar_CardFightPrepareY[0] : ar_CardFightPrepareY[1];
		
		Vector3 MovePos						= ActionCard.transform.localPosition
											+ (Vector3.up * fPosY);
												   
		TweenPosition tweenPosition			= TweenPosition.Begin(ActionCard.gameObject, c_fPrepareFightMoveTime, MovePos);
		tweenPosition.method				= UITweener.Method.Linear;
		tweenPosition.onFinished			= EndPrepareMove;
	}

	/// <summary>
	/// Group version: each listed card stores its position and takes the same side step, and each
	/// one calls EndPrepareMove.
	/// </summary>
	public void SetPrepareFightMoveCard(User player, List<GameObject> MoveCardList, UITweener.OnFinished EndPrepareMove)
	{
		float fPosY							= player == Singleton<BattleInfo>.Instance.UserPlayer ?
															ar_CardFightPrepareY[0] : ar_CardFightPrepareY[1];

		for(int i = 0; i < MoveCardList.Count; i++)
		{
			GameObject CardObject				= MoveCardList[i];
			BattleCard ActionCard				= CardObject.GetComponent<BattleCard>();
			ActionCard.PrepareFightPos			= ActionCard.transform.localPosition;

			Vector3 MovePos						= ActionCard.transform.localPosition
												+ (Vector3.up * fPosY);
			
			TweenPosition tweenPosition			= TweenPosition.Begin(CardObject, c_fPrepareFightMoveTime, MovePos);
			tweenPosition.method				= UITweener.Method.Linear;
			tweenPosition.onFinished			= EndPrepareMove;
		}
	}

	/// <summary>
	/// Strikes toward CenterPosX at Y -15 for the user or 15 for the rival over 0.1 seconds. The
	/// curve starts flat and ends with a slope near 3.36, so the card speeds up into the hit.
	/// </summary>
	public void SetFightMoveCard(BattleCard ActionCard, float CenterPosX, UITweener.OnFinished EndFightMove)
	{
		float fPosY							= ActionCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer ?
															ar_CardFightPosY[0] : ar_CardFightPosY[1];

		float fCardWidth					= ActionCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer ?
															ar_CardFightWidth[0] : ar_CardFightWidth[1];

		Vector3 MovePos						= (Vector3.right * CenterPosX) + (Vector3.up * fPosY);

		TweenPosition tweenPosition			= TweenPosition.Begin(ActionCard.gameObject, c_fFightMoveTime, MovePos);
		tweenPosition.method				= UITweener.Method.Linear;
		tweenPosition.animationCurve		= new AnimationCurve(new Keyframe(0f, 0f, 0f, 0f),new Keyframe(1f, 1f, 3.35982f, 3.35982f));
		tweenPosition.onFinished			= EndFightMove;
	}

	/// <summary>
	/// Group strike: the cards line up centered on CenterPosX in list order, spaced 80 apart for
	/// the user or 60 for the rival.
	/// </summary>
	public void SetFightMoveCard(User player, List<GameObject> MoveCardList, float CenterPosX, UITweener.OnFinished EndFightMove)
	{
		float fPosY							= player == Singleton<BattleInfo>.Instance.UserPlayer ? 
														ar_CardFightPosY[0] : ar_CardFightPosY[1];

		float fCardWidth					= player == Singleton<BattleInfo>.Instance.UserPlayer ?
														ar_CardFightWidth[0] : ar_CardFightWidth[1];

		float fFirstPosX					= UIUtil.GetFirstPositionByCenterAlign(CenterPosX, 
		                                                                           fCardWidth, 
		                                                                           MoveCardList.Count, 
		                                                                           0f);

		for(int i = 0; i < MoveCardList.Count; i++)
		{
			GameObject CardObject			= MoveCardList[i];
			BattleCard ActionCard			= CardObject.GetComponent<BattleCard>();

			Vector3 MovePos					= (Vector3.right * fFirstPosX) + 
												(Vector3.right * i * fCardWidth) + 
												(Vector3.up * fPosY);
			
			TweenPosition tweenPosition		= TweenPosition.Begin(CardObject, c_fFightMoveTime, MovePos);
			tweenPosition.method			= UITweener.Method.Linear;
			tweenPosition.animationCurve	= new AnimationCurve(new Keyframe(0f, 0f, 0f, 0f),new Keyframe(1f, 1f, 3.35982f, 3.35982f));
			tweenPosition.onFinished		= EndFightMove;
		}
	}

	/// <summary>
	/// Returns the card to its stored wind-up position over 1 second. This curve starts steep and
	/// ends flat, so the card moves fast at first and then settles.
	/// </summary>
	public void SetBackMoveToPrepareFightPos(BattleCard BackMoveCard, UITweener.OnFinished EndBackMove)
	{
		TweenPosition tweenPosition			= TweenPosition.Begin(BackMoveCard.gameObject, c_fFightBackMoveTime, BackMoveCard.PrepareFightPos);
		tweenPosition.method				= UITweener.Method.Linear;
		tweenPosition.animationCurve		= new AnimationCurve(new Keyframe(0f, 0f, 3.23125f, 3.23125f),new Keyframe(1f, 1f, 0f, 0f));
		tweenPosition.onFinished			= EndBackMove;
	}

	/// <summary>
	/// X offset for a line push move. It is 0 for CENTER; otherwise it is the side's three-card end
	/// shift, 300 for the user or 220 for the rival, negative for LEFT.
	/// </summary>
	public float GetLinePushMovePosX(BattleCard LinePushBattleCard)
	{
		float fMovePosX						= 0f;

		switch(LinePushBattleCard.m_eDetailPos)
		{
		case eDETAILPOS.CENTER:
			fMovePosX						= 0f;
			break;
		case eDETAILPOS.LEFT:
			fMovePosX						= LinePushBattleCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer ?
														-ar_DetalPosRevisionEnd[2, 0] : -ar_DetalPosRevisionEnd[2, 1];
			break;
		case eDETAILPOS.RIGHT:
			fMovePosX						= LinePushBattleCard.m_Owner == Singleton<BattleInfo>.Instance.UserPlayer ?
														ar_DetalPosRevisionEnd[2, 0] : ar_DetalPosRevisionEnd[2, 1];
			break;
		}
		
		return fMovePosX;
	}

	/// <summary>
	/// The Player test gives -170 for the user side and 200 otherwise.
	/// </summary>
	public float GetTargetPosY(User player)
	{
		return player is Player ? 
					ar_TargetPosY[0] : ar_TargetPosY[1];
	}

	/// <summary>
	/// First active teammate of the given type in GetAlphaOrderChilds order. It skips slots holding
	/// the actor's card info and blacked-out cards; dead cards are not skipped.
	/// </summary>
	public Card GetFindTypeCard(BattleCard ActionCard, eChType type)
	{
		Transform user				= GetPlayerCardsParent(ActionCard.m_Owner);
		List<Transform> childs		= Util.GetAlphaOrderChilds(user);
		
		for( int i = 0; i < user.childCount; i++ )
		{	
			GameObject battleCardObj	= childs[i].gameObject;
			
			if(battleCardObj.activeSelf == true)
			{
				BattleCard battleCard		= battleCardObj.GetComponent<BattleCard>();

				if(battleCard.m_CardInfo == ActionCard.m_CardInfo)
				{
					continue;
				}

				if(battleCard.m_CardInfo.IsBlackOut() == true)
				{
					continue;
				}

				if(battleCard.m_CardInfo.data.CharInfo.Ch_Type == type)
				{
					return battleCard.m_CardInfo;
				}
			}
		}
		
		return null;
	}

	/// <summary>
	/// Gives the chosen side's kick-off holder a visual child from the BattleCard prefab, then
	/// initializes the holder.
	/// </summary>
	public void CreateKickOffBattleCard(bool bUserKickOff)
	{
		Transform ParentTransform	= null;
		GameObject CreateBattleCard	= null;
		Object ObjBattleCard		= Resources.Load("Prefab/Battle_New/BattleCard");
		if(bUserKickOff == true)
			ParentTransform			= m_transform.Find(c_strUserKickOffParent).Find("BattleCard0");
		else
			ParentTransform			= m_transform.Find(c_strRivalKickOffParent).Find("BattleCard0");

		CreateBattleCard = Instantiate(ObjBattleCard) as GameObject;
		CreateBattleCard.transform.parent = ParentTransform;
		CreateBattleCard.transform.localPosition = Vector3.zero;
		CreateBattleCard.transform.localScale = Vector3.one;
		CreateBattleCard.name = "BattleCard";
		ParentTransform.GetComponent<BattleCard>().Initialize();
	}

	/// <summary>
	/// Same setup for both line push holders, user first.
	/// </summary>
	public void CreateLinePushObject()
	{
		Transform ParentTransform	= null;
		GameObject CreateBattleCard	= null;
		Object ObjBattleCard		= Resources.Load("Prefab/Battle_New/BattleCard");
		ParentTransform							= m_transform.Find(c_strUserLinePushParent).Find("BattleCard0");
		CreateBattleCard = Instantiate(ObjBattleCard) as GameObject;
		CreateBattleCard.transform.parent = ParentTransform;
		CreateBattleCard.transform.localPosition = Vector3.zero;
		CreateBattleCard.transform.localScale = Vector3.one;
		CreateBattleCard.name = "BattleCard";
		ParentTransform.GetComponent<BattleCard>().Initialize();


		ParentTransform							= m_transform.Find(c_strRivalLinePushParent).Find("BattleCard0");
		CreateBattleCard = Instantiate(ObjBattleCard) as GameObject;
		CreateBattleCard.transform.parent = ParentTransform;
		CreateBattleCard.transform.localPosition = Vector3.zero;
		CreateBattleCard.transform.localScale = Vector3.one;
		CreateBattleCard.name = "BattleCard";
		ParentTransform.GetComponent<BattleCard>().Initialize();
	}

	/// <summary>
	/// Adds 11 entry card objects to the container, all named BattleEnterCard and placed at its
	/// origin; InitAllCardsPosition later lays them out and fills them.
	/// </summary>
	public void CreateAllEnterCard(User player)
	{
		GameObject CreateBattleCard	= null;
		Transform ParentTransform						= GetPlayerAllCardsParent(player);

		Object ObjBattleCard		= Resources.Load("Prefab/Battle_New/BattleEnterCard");

		for(int i = 0; i < 11; i++)
		{
			CreateBattleCard = Instantiate(ObjBattleCard) as GameObject;
			CreateBattleCard.transform.parent = ParentTransform;
			CreateBattleCard.transform.localPosition = Vector3.zero;
			CreateBattleCard.transform.localScale = Vector3.one;
			CreateBattleCard.name = "BattleEnterCard";
		}
	}

	/// <summary>
	/// Destroys every field slot of the side, plus its line push and kick-off holders. Unity
	/// destroys them at the end of the frame, so Find still reaches them until then.
	/// </summary>
	public void DestoryAllBattleCard(User player)
	{
		Transform ParentTransform	= null;
		ParentTransform				= GetPlayerCardsParent(player);
		foreach( Transform childCard in ParentTransform ) 
		{
			Destroy(childCard.gameObject);
		}
		
		BattleCard linePushCard		= GetLinePushCard(player);
		if(linePushCard != null)
		{
			Destroy(linePushCard.gameObject);
		}
		
		BattleCard kickOffCard		= GetKickOffCard(player);
		if(kickOffCard != null)
		{
			Destroy(kickOffCard.gameObject);
		}
	}
}
