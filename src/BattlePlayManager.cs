/*
 * Holds the shared state of a two-side card battle and the rules that turn card stats into damage,
 * points and line movement. Initialize must run first: it sets the match's max point and tick rate
 * and initializes every card. FixedUpdate then advances a tick clock while m_bEnableRoundTick is
 * on. Between turns, callers use SetLineWinner, UpdatePlayerPosition, UpdateInitPlayer and the
 * goal reset methods to pass Attacker, Defenser, LineWinner and LineLoser between the two users.
 * Index 0 of each per-side array is the user Player and index 1 is the rival.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattlePlayManager : MonoBehaviour
{
	/// <summary>
	/// Pairs one outcome (win or lose) with the opposing element it applies to; one entry in a
	/// source element's matchup list.
	/// </summary>
	public class CElementResult
	{
		public eRESULT_ELEMENT eResult;

		public eChElement eElement;

		public CElementResult()
		{
		}

		public CElementResult(eRESULT_ELEMENT result, eChElement element)
		{
			eResult = result;
			eElement = element;
		}
	}

	public const int c_nStartBallOwnRate = 50;

	/// <summary>
	/// FixedUpdate compares against a 0.025f literal equal to c_fATBTickTime rather than this
	/// constant.
	/// </summary>
	public const int c_nStartATB = 15;

	public const int c_nRare = 5;

	public const float c_OneGoalBonus = 0.2f;

	public const float c_MVPBonus = 0.3f;

	public const int c_nCountIncATB = 200;

	public const int c_nIncAGByPass = 200;

	public const float c_fIncAGRateByPass = 5f;

	public const int c_nIncATKByPass = 3;

	public const float c_fIncATKRateByPass = 0.8f;

	public const float c_fRateByBlock = 10f;

	public const float c_fRevisionDecRateDEFEnemy = 0.5f;

	public const float c_fRevisionPenetrationEnemy = 0.5f;

	public const int c_nMaxDecATBByBlock = 800;

	public const float c_fCriticalAtkMultiple = 0.5f;

	public const float c_fElementAtkMultiple = 0.25f;

	public const float c_fElementDecRateDamage = -0.25f;

	public const int c_nSameDetailPosProbability = 100;

	public const int c_nNearDetailPosProbability = 20;

	public const int c_nMaxTargetCount = 3;

	public const int c_nMaxCardLevel = 60;

	private const int c_nMaxCardCount = 11;

	/// <summary>
	/// IsDominate uses the literal 0.3f, which has the same value.
	/// </summary>
	private const float c_fDominate = 0.3f;

	public const float c_fAttackStealReceiveRate = 0.7f;

	public const float c_fDecATKGKbyAttackSteal = 0.3f;

	public const float c_fIncATKGKbyShoot = 0.5f;

	public const int c_nDeadTime = 2;

	public const int c_nMaxSpirits = 300;

	public const float c_fMaxRateSpirits = 3f;

	public const int c_nSpiritsStep = 100;

	public const int c_nIncSpiritsByPass = 20;

	public const int c_nIncSpiritsByAttacked = 20;

	public const int c_nStartSpirits = 100;

	public const int c_nSpeedGameRound = 12;

	public const float c_fAtkRatePoint = 10f;

	public const float c_fPassRatePoint = 13.6f;

	public const float c_fShootRatePoint = 10f;

	public const float c_fGoalRatePoint = 11.6f;

	public const float c_fRankPointRate1 = 1f;

	public const float c_fRankPointRate2 = 0.92f;

	public const float c_fRankPointRate3 = 0.84f;

	public const int c_nNormalEndTime = 45;

	public const int c_nPVPEndTime = 45;

	public const float c_fRevisionTime = 3f;

	public const float c_fATBTickTime = 0.025f;

	/// <summary>
	/// Base ticks per round. SetIncRoundTick scales this by a time boost to produce IncRoundTick.
	/// </summary>
	public const int c_nIncRoundTick = 15;

	/// <summary>
	/// Set in Initialize. A card whose RealPoint reaches this value has its rank rate applied in
	/// SetMatchPlayerPoint, and the value itself is added into every match total.
	/// </summary>
	public int m_nMatchMaxPoint;

	public bool m_bEnableRoundTick;

	/// <summary>
	/// Fixed-step time gathered since the last tick; FixedUpdate resets it to 0 when a tick fires,
	/// as does SetRoundTick.
	/// </summary>
	private float m_fATBTickTime;

	/// <summary>
	/// Count of ticks since the battle clock was enabled; Round and the clock label are both
	/// derived from it.
	/// </summary>
	public int m_nRoundTick;

	/// <summary>
	/// Indexed by the numeric value of the source eChElement, and each list holds at most one WIN
	/// and one LOSE entry.
	/// </summary>
	private List<CElementResult>[] m_ListElementResult;

	private CBattleGameContent[] m_PlayerGameContent;

	private CBattleLineContent[] m_PlayerLineContent;

	/// <summary>
	/// Ticks per round. Round divides m_nRoundTick by it and the clock and cooldown texts convert
	/// ticks to seconds with it, so it must be non-zero before those run.
	/// </summary>
	public int IncRoundTick;

	private static BattlePlayManager s_Instance;

	public static BattlePlayManager Instance => s_Instance;

	public User Attacker { get; set; }

	public User Defenser { get; set; }

	public User LineWinner { get; set; }

	public User LineLoser { get; set; }

	public BattleCard AttackCard { get; set; }

	public BattleCard TargetCard { get; set; }

	public User PrevBallOwnUser { get; set; }

	public BattleCard BallOwnCard { get; set; }

	public BattleCard PassReceiveCard { get; set; }

	public Card LongPassCard { get; set; }

	public Card LongPassReceiveCard { get; set; }

	public bool CounterAttack { get; set; }

	public bool AttackSuccess { get; set; }

	public bool DefenseSuccess { get; set; }

	public bool ShootSuccess { get; set; }

	public bool CounterByAttackSteal { get; set; }

	public bool CounterByStealForLineMove { get; set; }

	public User GoalInUser { get; set; }

	public User GoalKeepUser { get; set; }

	public Card GoalInCard { get; set; }

	public int TurnCount { get; set; }

	public int CurrentTime { get; set; }

	public User MVPUser { get; set; }

	public Card MVPCard { get; set; }

	public eSTAGERESULT StageResult { get; set; }

	public int IncTimebySkill { get; set; }

	public bool ShootChance { get; set; }

	public bool UseSkill { get; set; }

	/// <summary>
	/// Whole rounds elapsed, using integer division. For example, 12 ticks with IncRoundTick 5
	/// gives round 2.
	/// </summary>
	public int Round => m_nRoundTick / IncRoundTick;

	public int BattleEndTime { get; set; }

	public BattlePlayManager()
	{
		m_PlayerGameContent = new CBattleGameContent[2];
		m_PlayerGameContent[0] = new CBattleGameContent();
		m_PlayerGameContent[1] = new CBattleGameContent();
		m_PlayerLineContent = new CBattleLineContent[2];
		m_PlayerLineContent[0] = new CBattleLineContent();
		m_PlayerLineContent[1] = new CBattleLineContent();
		// Six slots are allocated but slot 0 is left null, so only element values 1 to 5 can be
		// looked up in GetResultElement.
		m_ListElementResult = new List<CElementResult>[6];
		m_ListElementResult[5] = new List<CElementResult>();
		m_ListElementResult[2] = new List<CElementResult>();
		m_ListElementResult[1] = new List<CElementResult>();
		m_ListElementResult[4] = new List<CElementResult>();
		m_ListElementResult[3] = new List<CElementResult>();
		InitElementResult();
	}

	private void Awake()
	{
		s_Instance = this;
	}

	private void OnDestroy()
	{
		s_Instance = null;
	}

	/// <summary>
	/// Resets the per-battle state. It must run after BattleInfo has both players and a match,
	/// because every card and the line contents are rebuilt from them.
	/// </summary>
	public void Initialize()
	{
		LineWinner = null;
		LineLoser = null;
		BallOwnCard = null;
		TurnCount = 1;
		CurrentTime = 0;
		CounterAttack = false;
		CounterByStealForLineMove = false;
		int num = 0;
		// A colosseum champion match scales the max point by level, so level 2 gives 1500 + 2 * 70
		// = 1640. PVP takes the league's base score from the DB, and every other mode uses the
		// match's own score. All three branches use a 3x time boost.
		if (Singleton<BattleInfo>.Instance.BattleMatch is RMatch && Singleton<ColosseumManager>.Instance.ChampMatchLv != 0)
		{
			num = 1500 + Singleton<ColosseumManager>.Instance.ChampMatchLv * 70;
			Instance.SetIncRoundTick(3f);
		}
		else if (Singleton<BattleInfo>.Instance.m_eContentType == eCONTENT.PVP)
		{
			num = SingletonBehaviour<DBManager>.Instance.GetPVPRewardItem((int)Singleton<PVPLeagueManager>.Instance.PVPLeague).Pr_Base_Score;
			Instance.SetIncRoundTick(3f);
		}
		else
		{
			num = Singleton<BattleInfo>.Instance.BattleMatch.match_score;
			Instance.SetIncRoundTick(3f);
		}
		Instance.SetMatchMaxPoint(num);
		Singleton<BattleInfo>.Instance.UserPlayer.SetMaxMatchPoint(num);
		Singleton<BattleInfo>.Instance.RivalPlayer.SetMaxMatchPoint(num);
		InitPlayersAllCardInfo();
		m_bEnableRoundTick = false;
		m_fATBTickTime = 0f;
		m_nRoundTick = 0;
		Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition = eBATTLEPLAY_POSITION.POS_MF;
		Singleton<BattleInfo>.Instance.RivalPlayer.m_CurrentPosition = eBATTLEPLAY_POSITION.POS_MF;
		// Seeds Unity's random generator from the elapsed time in milliseconds, so later
		// probability rolls differ between runs.
		UnityEngine.Random.seed = (int)(Time.time * 1000f);
	}

	/// <summary>
	/// Advances the battle clock by one tick once the gathered fixed time reaches 0.025 s. The
	/// update that fires a tick adds no time and any leftover is dropped, so with a 0.02 s fixed
	/// step a tick lands on every third call.
	/// </summary>
	private void FixedUpdate()
	{
		if (!m_bEnableRoundTick)
		{
			return;
		}
		if (m_fATBTickTime >= 0.025f)
		{
			m_fATBTickTime = 0f;
			m_nRoundTick++;
			// On each tick, both sides regenerate card HP, clear used and expired skill effects,
			// gain one spirit point and reset their pass bonuses. Passive and weather skills are
			// created only after that.
			Singleton<BattleInfo>.Instance.UserPlayer.IncCardsHPByATBTick();
			Singleton<BattleInfo>.Instance.RivalPlayer.IncCardsHPByATBTick();
			Singleton<BattleInfo>.Instance.UserPlayer.AllCardsUsedSKEffectClear();
			Singleton<BattleInfo>.Instance.RivalPlayer.AllCardsUsedSKEffectClear();
			Singleton<BattleInfo>.Instance.UserPlayer.AllCardsEndEffectCountSkillClear();
			Singleton<BattleInfo>.Instance.RivalPlayer.AllCardsEndEffectCountSkillClear();
			Singleton<BattleInfo>.Instance.UserPlayer.BattleSpirits++;
			Singleton<BattleInfo>.Instance.RivalPlayer.BattleSpirits++;
			Singleton<BattleInfo>.Instance.UserPlayer.MustInitIncByPass();
			Singleton<BattleInfo>.Instance.RivalPlayer.MustInitIncByPass();
			if (CommandPanelManager.Instance.LabelTime != null)
			{
				// Seconds within the round are ticks times 60 / IncRoundTick, mod 60. With
				// IncRoundTick 5 and tick 7: Round is 1, 7 * 12 = 84, 84 % 60 = 24, so the label
				// shows "01:24".
				int num = (int)((float)m_nRoundTick * (60f / (float)IncRoundTick)) % 60;
				CommandPanelManager.Instance.LabelTime.text = $"{Round:d2}:{num:d2}";
			}
			Singleton<BattleInfo>.Instance.UserPlayer.CreatePassiveSkillByTick();
			Singleton<BattleInfo>.Instance.RivalPlayer.CreatePassiveSkillByTick();
			BattleSkillManager.Instance.CreateTickWeatherSkill((int)Singleton<BattleInfo>.Instance.Weather);
		}
		else
		{
			m_fATBTickTime += Time.fixedDeltaTime;
		}
	}

	/// <summary>
	/// Initializes all 11 cards of each side before building the game and line contents. The line
	/// content reads the player it is given, so the cards are initialized first.
	/// </summary>
	public void InitPlayersAllCardInfo()
	{
		Player userPlayer = Singleton<BattleInfo>.Instance.UserPlayer;
		Enemy rivalPlayer = Singleton<BattleInfo>.Instance.RivalPlayer;
		for (int i = 0; i < 11; i++)
		{
			Card card = userPlayer.GetCard(i);
			card.Init(userPlayer.GetType());
			card = rivalPlayer.GetCard(i);
			card.Init(rivalPlayer.GetType());
		}
		m_PlayerGameContent[0].InitContent();
		m_PlayerGameContent[1].InitContent();
		m_PlayerLineContent[0].InitContent(userPlayer);
		m_PlayerLineContent[1].InitContent(rivalPlayer);
	}

	private void InitElementResult()
	{
		m_ListElementResult[5].Clear();
		m_ListElementResult[4].Clear();
		m_ListElementResult[2].Clear();
		m_ListElementResult[1].Clear();
		m_ListElementResult[3].Clear();
		m_ListElementResult[1].Add(new CElementResult(eRESULT_ELEMENT.WIN, eChElement.wind));
		m_ListElementResult[1].Add(new CElementResult(eRESULT_ELEMENT.LOSE, eChElement.darkness));
		m_ListElementResult[3].Add(new CElementResult(eRESULT_ELEMENT.WIN, eChElement.electric));
		m_ListElementResult[3].Add(new CElementResult(eRESULT_ELEMENT.LOSE, eChElement.fire));
		m_ListElementResult[2].Add(new CElementResult(eRESULT_ELEMENT.WIN, eChElement.light));
		m_ListElementResult[2].Add(new CElementResult(eRESULT_ELEMENT.LOSE, eChElement.wind));
		m_ListElementResult[4].Add(new CElementResult(eRESULT_ELEMENT.WIN, eChElement.darkness));
		m_ListElementResult[4].Add(new CElementResult(eRESULT_ELEMENT.LOSE, eChElement.electric));
		m_ListElementResult[5].Add(new CElementResult(eRESULT_ELEMENT.WIN, eChElement.fire));
		m_ListElementResult[5].Add(new CElementResult(eRESULT_ELEMENT.LOSE, eChElement.light));
	}

	public CBattleGameContent GetGameContent(ePLAYER player)
	{
		return m_PlayerGameContent[(int)player];
	}

	/// <summary>
	/// Any Player instance maps to slot 0 and any other User to slot 1, matching the order used in
	/// InitPlayersAllCardInfo.
	/// </summary>
	public CBattleGameContent GetGameContent(User player)
	{
		if (player is Player)
		{
			return m_PlayerGameContent[0];
		}
		return m_PlayerGameContent[1];
	}

	public CBattleLineContent GetLineContent(ePLAYER player)
	{
		return m_PlayerLineContent[(int)player];
	}

	public CBattleLineContent GetLineContent(User player)
	{
		if (player is Player)
		{
			return m_PlayerLineContent[0];
		}
		return m_PlayerLineContent[1];
	}

	public bool IsUserPlayerFirstAttacker()
	{
		if (Instance.Attacker == Singleton<BattleInfo>.Instance.UserPlayer)
		{
			return true;
		}
		return false;
	}

	public User GetEnemyUser(User player)
	{
		if (player is Player)
		{
			return Singleton<BattleInfo>.Instance.RivalPlayer;
		}
		return Singleton<BattleInfo>.Instance.UserPlayer;
	}

	/// <summary>
	/// Looks for an entry naming the target in the source's list. A WIN or LOSE entry decides the
	/// result, and any element not listed, including the source itself, gives DRAW. The source's
	/// value must be 1 to 5, because slot 0 holds no list.
	/// </summary>
	public eRESULT_ELEMENT GetResultElement(eChElement SourceElement, eChElement TargetElement)
	{
		for (int i = 0; i < m_ListElementResult[(uint)SourceElement].Count; i++)
		{
			CElementResult cElementResult = m_ListElementResult[(uint)SourceElement][i];
			if (cElementResult.eElement == TargetElement)
			{
				return cElementResult.eResult;
			}
		}
		return eRESULT_ELEMENT.DRAW;
	}

	public void SetElementWinner()
	{
		eRESULT_ELEMENT attackerResult = eRESULT_ELEMENT.DRAW;
		eRESULT_ELEMENT defenserResult = eRESULT_ELEMENT.DRAW;
		if (attackerResult == eRESULT_ELEMENT.WIN)
		{
			Attacker.RetElement = eRESULT_ELEMENT.WIN;
			Defenser.RetElement = eRESULT_ELEMENT.LOSE;
		}
		else if (defenserResult == eRESULT_ELEMENT.WIN)
		{
			Attacker.RetElement = eRESULT_ELEMENT.LOSE;
			Defenser.RetElement = eRESULT_ELEMENT.WIN;
		}
		else
		{
			Attacker.RetElement = eRESULT_ELEMENT.DRAW;
			Defenser.RetElement = eRESULT_ELEMENT.DRAW;
		}
	}

	/// <summary>
	/// Records the scoring side as the current line winner, the conceding side as the line loser,
	/// and the shooting card. SetInitAfterGoal reads these two users later.
	/// </summary>
	public bool SetGoalInUserGoalKeepUser(Card ShootCard)
	{
		GoalInUser = LineWinner;
		GoalKeepUser = LineLoser;
		GoalInCard = ShootCard;
		return false;
	}

	public void SetLineWinner(User Attacker, User Defenser)
	{
		LineWinner = Attacker;
		LineLoser = Defenser;
	}

	/// <summary>
	/// Moves the line winner one enum step by decrementing and the loser one step the other way by
	/// incrementing. Nothing moves once the winner already stands at POS_FW.
	/// </summary>
	public void UpdatePlayerPosition()
	{
		if (IsMovePosition())
		{
			User lineWinner = LineWinner;
			lineWinner.m_CurrentPosition--;
			User lineLoser = LineLoser;
			lineLoser.m_CurrentPosition++;
		}
	}

	public bool IsMovePosition()
	{
		if (LineWinner.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_FW)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Makes the line winner the next Attacker and clears the line result, so SetLineWinner must
	/// run again before LineWinner is read.
	/// </summary>
	public void UpdateInitPlayer()
	{
		Attacker = LineWinner;
		Defenser = LineLoser;
		LineWinner = null;
		LineLoser = null;
	}

	public bool IsDFPosition()
	{
		if (Attacker.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_DF || Defenser.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_DF)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// True when the gap between the two values exceeds 30% of the larger. For example, 1000 vs 650
	/// gives a gap of 350, which is over 300, so true; 1000 vs 750 gives 250, so false.
	/// </summary>
	public bool IsDominate(int AtkPoint, int DefPoint)
	{
		int val = Math.Max(AtkPoint, DefPoint);
		int num = val - Math.Min(AtkPoint, DefPoint);
		if ((float)num > (float)val * 0.3f)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only a line won by the user Player is graded by comparing the attack card's ATK with the
	/// target's DEF; a line won by the rival is always STRATEGY.
	/// </summary>
	public eFIGHTPOINT GetFightPointType(BattleCard AttackCard, BattleCard TargetCard)
	{
		if (LineWinner == Singleton<BattleInfo>.Instance.UserPlayer)
		{
			int atk = AttackCard.m_CardInfo.ATK;
			int num = TargetCard.m_CardInfo.DEF;
			if (IsDominate(atk, num))
			{
				return eFIGHTPOINT.DOMINATE;
			}
			return eFIGHTPOINT.EXCEED;
		}
		return eFIGHTPOINT.STRATEGY;
	}

	/// <summary>
	/// EXCEED pays half using integer division (101 gives 50), DOMINATE pays the full value, and
	/// any other type pays 0.
	/// </summary>
	public int GetFightWinPoint(eFIGHTPOINT type, int nPoint)
	{
		int result = 0;
		switch (type)
		{
		case eFIGHTPOINT.EXCEED:
			return nPoint / 2;
		case eFIGHTPOINT.DOMINATE:
			return nPoint;
		default:
			return result;
		}
	}

	/// <summary>
	/// The side that conceded becomes the attacker and line winner for the next turn. Both sides
	/// return to POS_MF and the turn count advances. GoalInUser and GoalKeepUser must have been set
	/// beforehand and are cleared here.
	/// </summary>
	public void SetInitAfterGoal()
	{
		User attacker = GoalInUser;
		User defenser = GoalKeepUser;
		Attacker = defenser;
		Defenser = attacker;
		LineWinner = Attacker;
		LineLoser = Defenser;
		GoalInUser = null;
		GoalKeepUser = null;
		LineWinner.m_CurrentPosition = eBATTLEPLAY_POSITION.POS_MF;
		LineLoser.m_CurrentPosition = eBATTLEPLAY_POSITION.POS_MF;
		TurnCount++;
	}

	/// <summary>
	/// After a failed goal attempt, Attacker and Defenser swap roles, both return to POS_MF, and
	/// the turn advances.
	/// </summary>
	public void SetInitAfterGoalFail()
	{
		User attacker = Attacker;
		Attacker = Defenser;
		Defenser = attacker;
		LineWinner = Attacker;
		LineLoser = Defenser;
		LineWinner.m_CurrentPosition = eBATTLEPLAY_POSITION.POS_MF;
		LineLoser.m_CurrentPosition = eBATTLEPLAY_POSITION.POS_MF;
		TurnCount++;
	}

	public void SetMVPCardAndPoint(bool bUserMVP)
	{
		User userPlayer = Singleton<BattleInfo>.Instance.UserPlayer;
		User rivalPlayer = Singleton<BattleInfo>.Instance.RivalPlayer;
		Card highPointCard = userPlayer.GetHighPointCard();
		Card highPointCard2 = rivalPlayer.GetHighPointCard();
		MVPCard = (bUserMVP ? highPointCard : highPointCard2);
		MVPUser = (bUserMVP ? userPlayer : rivalPlayer);
	}

	/// <summary>
	/// The point converters below scale a damage or stat value by a fixed rate and truncate the
	/// result. For example, a pass increase of 50 gives 50 * 13.6 = 680.
	/// </summary>
	public int GetAttackPoint(int nAtkTotalDamage)
	{
		return (int)((float)nAtkTotalDamage * 10f);
	}

	public int GetStealPoint(int nAtkTotalDamage)
	{
		return (int)((float)nAtkTotalDamage * 10f);
	}

	public int GetShootPoint(int ShootDamage)
	{
		return (int)((float)ShootDamage * 10f);
	}

	public int GetPassPoint(int nIncATK)
	{
		return (int)((float)nIncATK * 13.6f);
	}

	/// <summary>
	/// Rounds elapsed t give a decay d = t / (t + 40), and TimePoint is MatchPlayerPoint * (1 - d *
	/// 70 / 37), floored at 0. For example, at t = 20, d = 0.333 and the factor is about 0.369, so
	/// 1000 becomes 369. At t = 45 the factor drops just below 0, so the result is 0.
	/// </summary>
	public void SetTimePoint(CBattleGameContent PlayerGameContent)
	{
		float num = (float)m_nRoundTick / (float)IncRoundTick;
		float num2 = num / (num + 40f);
		PlayerGameContent.TimePoint = Mathf.Max(0, (int)((float)PlayerGameContent.MatchPlayerPoint * (1f - num2 * 70f / 37f)));
	}

	public int GetGoalPoint(int nShootTotalDamage)
	{
		return (int)((float)nShootTotalDamage * 11.6f);
	}

	public void SetMatchMaxPoint(int nMatchMaxPoint)
	{
		m_nMatchMaxPoint = nMatchMaxPoint;
	}

	/// <summary>
	/// Sums the RealPoint of the top three cards returned by GetHighPointCards; cards beyond the
	/// third add nothing. A card at or above the match max point is scaled by its rank rate: 1,
	/// 0.92 or 0.84. For example, a second card at 1000 with max 800 adds 920.
	/// </summary>
	public void SetMatchPlayerPoint(CBattleGameContent PlayerGameContent, User player, bool bMVP)
	{
		PlayerGameContent.MatchPlayerPoint = 0;
		ArrayList highPointCards = player.GetHighPointCards(false);
		for (int i = 0; i < highPointCards.Count; i++)
		{
			int realPoint = ((Card)highPointCards[i]).RealPoint;
			Debug.Log($" Card Point : {((Card)highPointCards[i]).Point}, Card RealPoint : {realPoint}");
			if (i == 0)
			{
				if (IsOverMaxMatchPoint(realPoint))
				{
					PlayerGameContent.MatchPlayerPoint += (int)((float)realPoint * 1f);
				}
				else
				{
					PlayerGameContent.MatchPlayerPoint += realPoint;
				}
				// MVPPoint is set only when bMVP is true and otherwise keeps its previous value.
				// Because MVPPoint equals the first card's contribution, that card counts twice in
				// GetMatchTotalPoint.
				if (bMVP)
				{
					PlayerGameContent.MVPPoint = PlayerGameContent.MatchPlayerPoint;
				}
			}
			else if (i == 1)
			{
				if (IsOverMaxMatchPoint(realPoint))
				{
					PlayerGameContent.MatchPlayerPoint += (int)((float)realPoint * c_fRankPointRate2);
				}
				else
				{
					PlayerGameContent.MatchPlayerPoint += realPoint;
				}
			}
			else
			{
				if (i != 2)
				{
					continue;
				}
				if (IsOverMaxMatchPoint(realPoint))
				{
					PlayerGameContent.MatchPlayerPoint += (int)((float)realPoint * c_fRankPointRate3);
				}
				else
				{
					PlayerGameContent.MatchPlayerPoint += realPoint;
				}
			}
		}
	}

	private bool IsOverMaxMatchPoint(int nRealPoint)
	{
		return nRealPoint >= m_nMatchMaxPoint;
	}

	/// <summary>
	/// Adds the card points, the match max point, the time bonus and the MVP bonus.
	/// SetMatchPlayerPoint and SetTimePoint must run first, because TimePoint is derived from
	/// MatchPlayerPoint.
	/// </summary>
	public int GetMatchTotalPoint(CBattleGameContent PlayerGameContent)
	{
		Debug.Log(string.Format(" Point0 : {0}, Point1 : {1}, Point2 : {2}, Point3 : {3}", PlayerGameContent.MatchPlayerPoint, m_nMatchMaxPoint, PlayerGameContent.TimePoint, PlayerGameContent.MVPPoint));
		return PlayerGameContent.MatchPlayerPoint + m_nMatchMaxPoint + PlayerGameContent.TimePoint + PlayerGameContent.MVPPoint;
	}

	/// <summary>
	/// A goal needs a successful shoot and the defending side's first GK card at 0 HP or below. It
	/// is then counted only when that side's line is POS_DF; every later check also requires
	/// POS_DF.
	/// </summary>
	public bool IsGoal(BattleCard TargetCard)
	{
		if (!Instance.ShootSuccess)
		{
			return false;
		}
		Card formationCard = TargetCard.m_Owner.GetFormationCard(eBATTLEPLAY_POSITION.POS_GK, 0);
		if (formationCard.HP > 0f)
		{
			return false;
		}
		if (formationCard.HP <= 0f && TargetCard.m_Owner.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_DF)
		{
			return true;
		}
		if (formationCard.IsDie() || formationCard.IsBlackOut())
		{
			if (TargetCard.m_Owner.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_DF)
			{
				return true;
			}
		}
		if (TargetCard.m_Owner.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_DF)
		{
			bool flag = true;
			Transform playerCardsParent = CardPanelManager.Instance.GetPlayerCardsParent(TargetCard.m_Owner);
			for (int i = 0; i < playerCardsParent.childCount; i++)
			{
				GameObject gameObject = playerCardsParent.GetChild(i).gameObject;
				if (gameObject.activeSelf)
				{
					BattleCard component = gameObject.GetComponent<BattleCard>();
					if (component.m_CardInfo.HP > 0f)
					{
						flag = false;
					}
				}
			}
			if (flag)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Checks, in this order, whether the defending line breaks. It never breaks while the target's
	/// owner is at POS_DF. It breaks on a counter from a steal for line move, on a counter or
	/// attack steal that defeated the target, or when any current target card is dead or blacked
	/// out.
	/// </summary>
	public bool IsLineMove(BattleCard TargetCard)
	{
		if (TargetCard.m_Owner.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_DF)
		{
			return false;
		}
		if (Instance.CounterAttack && Instance.CounterByStealForLineMove)
		{
			return true;
		}
		if (Instance.CounterByAttackSteal && (TargetCard.m_CardInfo.IsDie() || TargetCard.m_CardInfo.IsBlackOut()))
		{
			return true;
		}
		if (Instance.CounterAttack && (TargetCard.m_CardInfo.IsDie() || TargetCard.m_CardInfo.IsBlackOut()))
		{
			return true;
		}
		for (int i = 0; i < CardPanelManager.Instance.m_TargetObjectList.Count; i++)
		{
			BattleCard component = CardPanelManager.Instance.m_TargetObjectList[i].GetComponent<BattleCard>();
			if (component.m_CardInfo.IsDie() || component.m_CardInfo.IsBlackOut())
			{
				return true;
			}
		}
		// The line also breaks when no active card on the owner's panel has HP above 0. That
		// includes a panel with no active cards at all.
		bool flag = true;
		Transform playerCardsParent = CardPanelManager.Instance.GetPlayerCardsParent(TargetCard.m_Owner);
		for (int j = 0; j < playerCardsParent.childCount; j++)
		{
			GameObject gameObject = playerCardsParent.GetChild(j).gameObject;
			if (gameObject.activeSelf)
			{
				BattleCard component2 = gameObject.GetComponent<BattleCard>();
				if (component2.m_CardInfo.HP > 0f)
				{
					flag = false;
				}
			}
		}
		if (flag)
		{
			return true;
		}
		return false;
	}

	public User GetLongPassEnemy(User LongPassUser)
	{
		if (LongPassUser is Player)
		{
			return Singleton<BattleInfo>.Instance.RivalPlayer;
		}
		return Singleton<BattleInfo>.Instance.UserPlayer;
	}

	/// <summary>
	/// Cards of a line sit at consecutive card indices, starting after the total count of the line
	/// before it (LinePos - 1). The line counts as alive if any of them is alive and not blacked
	/// out.
	/// </summary>
	private bool IsAliveCardInLine(User player, eBATTLEPLAY_POSITION LinePos)
	{
		int formationCardCont = player.GetFormationCardCont(LinePos);
		int formationTotalCount = player.GetFormationTotalCount(LinePos - 1);
		bool result = false;
		for (int i = 0; i < formationCardCont; i++)
		{
			Card card = player.GetCard(formationTotalCount + i);
			if (card.IsAlive() && !card.IsBlackOut())
			{
				result = true;
			}
		}
		return result;
	}

	public bool IsValidLongPassCommand(User player, BattleCard ActionCard)
	{
		return false;
	}

	/// <summary>
	/// A card with an active skill passes to FW when its owner is at MF. Otherwise the skill's
	/// first condition value picks MF (1) or FW (2). Any other case falls back to FW from MF and MF
	/// from any other line.
	/// </summary>
	public eBATTLEPLAY_POSITION GetLongPassLine(BattleCard LongPassCard)
	{
		if (LongPassCard.m_CardInfo.data.ActiveSkill != null)
		{
			if (LongPassCard.m_Owner.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_MF)
			{
				return eBATTLEPLAY_POSITION.POS_FW;
			}
			if (LongPassCard.m_CardInfo.data.ActiveSkill.Sk_condition_value1 == 1)
			{
				return eBATTLEPLAY_POSITION.POS_MF;
			}
			if (LongPassCard.m_CardInfo.data.ActiveSkill.Sk_condition_value1 == 2)
			{
				return eBATTLEPLAY_POSITION.POS_FW;
			}
		}
		if (LongPassCard.m_Owner.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_MF)
		{
			return eBATTLEPLAY_POSITION.POS_FW;
		}
		return eBATTLEPLAY_POSITION.POS_MF;
	}

	public eBATTLEPLAY_POSITION GetLongPassLineEnemy(BattleCard LongPassCard)
	{
		if (LongPassCard.m_Owner.m_CurrentPosition == eBATTLEPLAY_POSITION.POS_MF)
		{
			return eBATTLEPLAY_POSITION.POS_DF;
		}
		return eBATTLEPLAY_POSITION.POS_MF;
	}

	public eBATTLEPLAY_POSITION GetLongPassLineEnemy(eBATTLEPLAY_POSITION LongPassCardLine)
	{
		if (LongPassCardLine == eBATTLEPLAY_POSITION.POS_FW)
		{
			return eBATTLEPLAY_POSITION.POS_DF;
		}
		return eBATTLEPLAY_POSITION.POS_MF;
	}

	/// <summary>
	/// A null target returns early and leaves both counter flags as they were. Otherwise both flags
	/// are reset and the counter is rolled.
	/// </summary>
	public void SetCounter(BattleCard _AttackCard, BattleCard _TargetCard, bool bShoot = false)
	{
		if (_TargetCard == null)
		{
			return;
		}
		CounterAttack = false;
		CounterByStealForLineMove = false;
		if (_TargetCard.m_CardInfo.CounterChance - _AttackCard.m_CardInfo.CounterChance > 0f)
		{
			// The chance is the target's counter chance minus the attacker's, reduced by the
			// attacker's resist and capped at 0.5. For example, 0.6 - 0.2 = 0.4, and a resist of
			// 0.25 gives 0.4 - 0.1 = 0.3, which is passed to the roll as 30 out of 100.
			float num = _TargetCard.m_CardInfo.CounterChance - _AttackCard.m_CardInfo.CounterChance;
			float num2 = _AttackCard.m_CardInfo.RateCounterResist;
			num += num * (0f - num2);
			if (num > 0.5f)
			{
				num = 0.5f;
			}
			if (Util.IsSuccessProbability(100, (int)(Mathf.Max(0f, num) * 100f)))
			{
				CounterAttack = true;
			}
		}
		else
		{
			CounterAttack = false;
		}
		// Tutorials and shoot actions never produce a counter, whatever the roll gave.
		if (TutorialManager.CreateInstance)
		{
			CounterAttack = false;
			CounterByStealForLineMove = false;
		}
		if (bShoot)
		{
			CounterAttack = false;
		}
	}

	/// <summary>
	/// Half of the attacker's penetration rate lowers the target's DEF by that fraction. The
	/// mitigation is then DEF / (DEF + 700) * 0.9, with at least 1 damage. For example, ATK 1000,
	/// DEF 700 and penetration 0.2 give DEF 630, mitigation of about 0.426, and 573 damage.
	/// </summary>
	public int GetCardAttackDamage(Card ATKCard, int nAttackCardATK, Card TargetCard)
	{
		int dEF = TargetCard.DEF;
		float num = ATKCard.RatePenetration - ATKCard.RatePenetration * 0.5f;
		dEF += (int)((float)dEF * (0f - num));
		float f = nAttackCardATK;
		float f2 = dEF;
		return (int)Mathf.Max(1f, f - f * (f2 / (f2 + 700f) * 90f / 100f));
	}

	public int GetCardStealDamage(Card STEALCard, int nAttackCardSTEAL, Card TargetCard)
	{
		int dEF = TargetCard.DEF;
		float num = STEALCard.RatePenetration - STEALCard.RatePenetration * 0.5f;
		dEF += (int)((float)dEF * (0f - num));
		float f = nAttackCardSTEAL;
		float f2 = dEF;
		return (int)Mathf.Max(1f, f - f * (f2 / (f2 + 700f) * 90f / 100f));
	}

	public int GetDamageByAttack(Card ATKCard, int nAttackCardATK, Card TargetCard)
	{
		// Scales the raw attack damage by 0.7 with truncation, so the 573 example becomes 401.
		return (int)((float)GetCardAttackDamage(ATKCard, nAttackCardATK, TargetCard) * 0.7f);
	}

	public int GetDamageBySteal(Card STEALCard, int nStealCardSTEAL, Card TargetCard)
	{
		return (int)((float)GetCardStealDamage(STEALCard, nStealCardSTEAL, TargetCard) * 0.7f);
	}

	/// <summary>
	/// A counter hits with the countering card's STEAL through the steal formula, not its ATK.
	/// </summary>
	public int GetCardCounterDamage(Card AttackCard, Card TargetCard)
	{
		return GetDamageBySteal(AttackCard, AttackCard.STEAL, TargetCard);
	}

	public float GetElementWinRateDamage(Card AttackCard)
	{
		return 0.25f;
	}

	public float GetElementWinDecRateDamage()
	{
		return -0.25f;
	}

	/// <summary>
	/// Also resets the gathered tick time, so the first tick after enabling always needs a full
	/// 0.025 s.
	/// </summary>
	public void SetRoundTick(bool bEnable)
	{
		m_bEnableRoundTick = bEnable;
		m_fATBTickTime = 0f;
	}

	/// <summary>
	/// Turns off the ball animation on the previous owner before moving it. The argument must not
	/// be null, because its animation is enabled right away.
	/// </summary>
	public void SetBallOwner(BattleCard BattleCardInfo)
	{
		if (BallOwnCard != null)
		{
			BallOwnCard.EnableBallOwnAnim(false);
		}
		BallOwnCard = BattleCardInfo;
		BallOwnCard.EnableBallOwnAnim(true);
	}

	/// <summary>
	/// Needs BallOwnCard already set. It moves the ball to the same side's CENTER card and leaves
	/// the owner as it was if no such card is found.
	/// </summary>
	public void SetBallOwnerByKickOffPass()
	{
		BattleCard battleCard = CardPanelManager.Instance.GetBattleCard(Instance.BallOwnCard.m_Owner, eDETAILPOS.CENTER);
		if (battleCard != null)
		{
			SetBallOwner(battleCard);
		}
	}

	public int GetIncAGByPass(Card PassCard)
	{
		return 300;
	}

	public int GetIncATKByPass(Card PassCard)
	{
		return PassCard.PASS;
	}

	/// <summary>
	/// TEC times 10, clamped to 0..800. For example, TEC 95.5 gives 955, which is clamped to 800.
	/// </summary>
	public int GetDecAGByBlock(Card BlockCard)
	{
		int num = (int)(BlockCard.TEC * 10f);
		return Mathf.Clamp(num, 0, 800);
	}

	/// <summary>
	/// Cost is 100 per max skill level, adjusted by the card's need-spirits rate and clamped to
	/// 0..300. For example, level 2 with a rate of -0.1 gives 200 - 20 = 180.
	/// GetRateNeedSkillSpirits gives the same value in units of 100, with a cap of 3.
	/// </summary>
	public int GetNeedSkillSpirits(Card SkillCard)
	{
		int num = (int)((float)SkillCard.data.ActiveSkill.Sk_Max_Level * 100f);
		num += (int)((float)num * SkillCard.RateNeedSpirits);
		return Mathf.Clamp(num, 0, 300);
	}

	public float GetRateNeedSkillSpirits(Card SkillCard)
	{
		float sk_Max_Level = SkillCard.data.ActiveSkill.Sk_Max_Level;
		sk_Max_Level += sk_Max_Level * SkillCard.RateNeedSpirits;
		return Mathf.Clamp(sk_Max_Level, 0f, 3f);
	}

	/// <summary>
	/// For example, DEF 600 at level 20 gives (5 + 50) / 50 * 0.01 = 0.011.
	/// </summary>
	public float GetCollaboDefenseRate(Card CardInfo)
	{
		return (5f + (float)CardInfo.DEF / 12f) / (float)(CardInfo.data.Lv + 30) * 0.01f;
	}

	/// <summary>
	/// Ticks per round are 15 divided by the boost, truncated, so a boost of 3 gives 5.
	/// </summary>
	public void SetIncRoundTick(float timeboost)
	{
		IncRoundTick = (int)(1f / timeboost * 15f);
	}

	public int GetRespawnHP(Card CardInfo)
	{
		return (int)(CardInfo.Mental * 100f);
	}

	/// <summary>
	/// Converts remaining ticks into whole rounds marked "M" once at least one round remains, or
	/// seconds marked "S" otherwise. With IncRoundTick 5, 12 ticks gives 2 "M" and 3 ticks gives 36
	/// "S".
	/// </summary>
	public int GetCoolTimeString(int nSkillATB, int nMaxSkillATB, ref string strTimeType)
	{
		int num = nMaxSkillATB - nSkillATB;
		if (num >= IncRoundTick)
		{
			strTimeType = "M";
			return num / IncRoundTick;
		}
		strTimeType = "S";
		return (int)((float)num * (60f / (float)IncRoundTick));
	}

	public int GetDeathTimeString(int nDeathTick, ref string strTimeType)
	{
		int num = nDeathTick;
		if (num >= IncRoundTick)
		{
			strTimeType = "M";
			return num / IncRoundTick;
		}
		strTimeType = "S";
		return (int)((float)num * (60f / (float)IncRoundTick));
	}

	/// <summary>
	/// For user cards, a Ch_Value of 1 never counts as max level; otherwise level 60 or more does.
	/// Rival cards follow the same rule, except that in tutorial, special and colosseum content
	/// they never count.
	/// </summary>
	public bool IsMaxLevelFrame60(Card CardInfo)
	{
		if (CardInfo.IsUserPlayerCard())
		{
			if (CardInfo.data.CharInfo.Ch_Value == 1)
			{
				return false;
			}
			return CardInfo.data.Lv >= 60;
		}
		switch (Singleton<BattleInfo>.Instance.m_eContentType)
		{
		case eCONTENT.TUTORIAL:
		case eCONTENT.SPECIAL:
		case eCONTENT.COLOSSEUM:
			return false;
		default:
			if (CardInfo.data.CharInfo.Ch_Value == 1)
			{
				return false;
			}
			return CardInfo.data.Lv >= 60;
		}
	}

	/// <summary>
	/// The reward type and ID are chosen from the scorer's current score. Only the user Player gets
	/// a rarity: from the character's Ch_Value for type 0 or the item's It_Value for type 1, and 0
	/// otherwise. All outputs are zeroed for the rival.
	/// </summary>
	public void SetGoalReward(User GoalUser, ref int retRarity, ref byte retRewardType, ref int retRewardId)
	{
		CBattleGameContent gameContent = Instance.GetGameContent(GoalUser);
		retRarity = 0;
		retRewardType = Singleton<BattleInfo>.Instance.GetRewardType(gameContent.Score);
		retRewardId = Singleton<BattleInfo>.Instance.GetRewardID(gameContent.Score);
		if (GoalUser == Singleton<BattleInfo>.Instance.UserPlayer)
		{
			if (retRewardType == 0)
			{
				Character character = SingletonBehaviour<DBManager>.Instance.GetCharacter(Singleton<BattleInfo>.Instance.GetRewardID(gameContent.Score));
				if (character != null)
				{
					retRarity = character.Ch_Value;
				}
				else
				{
					Debug.Log($"Error!! Reward Character id is {Singleton<BattleInfo>.Instance.GetRewardID(gameContent.Score)}");
				}
				return;
			}
			if (retRewardType == 1)
			{
				Item item = SingletonBehaviour<DBManager>.Instance.GetItem(Singleton<BattleInfo>.Instance.GetRewardID(gameContent.Score));
				if (item != null)
				{
					retRarity = item.It_Value;
				}
				else
				{
					Debug.Log($"Error!! Reward Item id is {Singleton<BattleInfo>.Instance.GetRewardID(gameContent.Score)}");
				}
			}
		}
		else
		{
			retRarity = 0;
			retRewardType = 0;
			retRewardId = 0;
		}
	}
}
