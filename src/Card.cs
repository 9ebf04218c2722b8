/*
 * Tracks one card's battle state: stored values such as HP, ATB, points and status flags, plus
 * derived stats (ATK, STEAL, DEF, PASS, ActionSpeed, MaxHP and many rates). The derived stats are
 * recomputed on every read from the base values in data and from the live, condition-valid entries
 * of ListSKEffect. Init must run after data is assigned, because it allocates the effect lists
 * that nearly every member iterates. In battle, IncATB fills the action bar and triggers
 * RoundTickEvent every IncRoundTick ticks. SetDead and ProcRebirth run the death countdown and
 * revival, and GetDamageBySkill scales incoming damage using both this card's and the attacker's
 * effects.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Several methods reach the singleton managers BattlePlayManager, BattleSkillManager, DBManager
/// and BattleInfo, so they assume a battle context. Where BattlePlayManager.Instance may be null,
/// Init, RoundTickEvent and SetDead fall back to a round of 15 ticks.
/// </summary>
public class Card 
{
    /// <summary>
    /// Upper bound of the action time bar. The ATB setter clamps into 0..3000, IsMaxATB asks for
    /// ATB &gt;= 3000, and InitATB turns the MinRateATB fraction into ticks against it, e.g. 0.25
    /// gives 750.
    /// </summary>
    public const int c_nMaxATB = 3000;
    /// <summary>
    /// Fraction of MaxHP that InitBeforBattleStart stores in GKRedFlashHP, e.g. MaxHP 2000 gives
    /// 600.
    /// </summary>
    private const float c_fHPRedFlashRate = 0.3f;

	/// <summary>
	/// Ceiling for RatePenetration. A summed penetration above 1 is cut to 1, while negative sums
	/// are returned unchanged.
	/// </summary>
	private const float c_fMaxIncRatePenetration = 1f;
	
//*******************************************************************************************
// 멤버 변수 리스트.
//*******************************************************************************************
public InvenCard	data = null;					// 소유한 카드 정보
	public CardPosition	position = CardPosition.grid;	// 해당 카드의 위치
	public bool			isAce = false;					// player의 필살카드
	public bool			IsGK { get; set; }					// 골기퍼
	public bool			IsSkillCreate { get; set; }			// 스킬을 만드는 카드
	public bool			IsSkillShow { get; set; }		// 스킬을 보여주는 카드
	/// <summary>
	/// -1 means no revival countdown is running. SetDead only starts a countdown while this is
	/// negative, and ProcRebirth counts it down and writes -1 back after reviving.
	/// </summary>
	private int m_nDeadTick = -1;		        // 부활까지 남은 틱.
	public int			DeadTick												// 부활까지 남은 틱.
	{
		get { return m_nDeadTick; }
		set { m_nDeadTick = value;}
	}
	public bool			LinePush { get; set; }
	public int Damage { get; set; }											// Only Use GK
    public eHELPCARD    eHelpCard = eHELPCARD.NOTHING; // 전달패스를 받을 수있는 타입
    public eSKILL_EFF_POS eSkillEffPos = eSKILL_EFF_POS.MAX;			// 스킬 이펙트 시작 위치
    public List<SKCardEffect> ListSKEffect; // 스킬효과 리스트
    public List<SKCardRoundTickEffect> ListRoundTickEffect; // 라운드틱 스킬효과 리스트
    public List<int> ListJobSkillList = null;  // 직업 스킬 리스트.
    public List<ActiveCountExeSkill> ListActCountExeSkill = null; // 정해진 횟수만큼 사용되는 액티브 스킬
    public bool Critical;

//Point---------------------------------------------------------------------------

	private int			m_nPoint = 0;			// 실제 점수를 늦게 변경 하기 위한 변수
	/// <summary>
	/// Writing Point also writes RealPoint, which is capped at MaxMatchPoint while Point keeps the
	/// raw value. For example, MaxMatchPoint 100 and Point = 130 leave Point at 130 and RealPoint
	/// at 100. MaxMatchPoint starts at 0, so a positive Point set before it is assigned yields
	/// RealPoint 0.
	/// </summary>
	public  int			Point													// 점수.
	{
		get { return m_nPoint; }
		set { m_nPoint = value; 
			RealPoint = m_nPoint;
		}
	}
	private int			m_nRealPoint = 0;			// 실제 점수
	public 	int			RealPoint												// 실제 점수
	{
		get { return m_nRealPoint; }
		set {		m_nRealPoint = value; 
					if( m_nRealPoint > MaxMatchPoint) {	m_nRealPoint = MaxMatchPoint; }
			}
	}
	public int 		MaxMatchPoint { get; set; }									// 매치 최대 점수
//HP---------------------------------------------------------------------------
	private float 		m_fHP;						// hit point for current status
	/// <summary>
	/// Stored HP is clamped to 0..MaxHP only when written. MaxHP is derived from live effects, so
	/// if an effect later lowers MaxHP, the stored value is not re-clamped until the next write,
	/// and HPRate can read above 1.
	/// </summary>
	public float 		HP																// hit point for current status
	{
		get { return m_fHP; }
		set { 
					m_fHP = value;
					if( m_fHP < 0.0f) { m_fHP = 0.0f; }
					else if( m_fHP > MaxHP) { m_fHP = MaxHP;}
				}
	}

	public float RateHPBySkill { get {	var fTotalSKEffectValue = 0.0f; return fTotalSKEffectValue; } }
	private float 		m_nMaxHP;				// 최대 HP
	public float 		MaxHP													// hit point for max status
	{
		// Base HitPoint, plus the flat skill sum truncated to int, plus HitPoint times the rate
		// sum, floored at 1 so that HPRate and the HP-percentage stats never divide by zero.
		// Example: HitPoint 1000, flat +30 and rate 0.1 give 1000 + 30 + 100 = 1130.
		get {  return Mathf.Max(1, data.HitPoint + (int)MaxHPBySkill + ((float)data.HitPoint * RateMaxHPBySkill)); }
	}
	/// <summary>
	/// Inc and Dec effects are simply added, so the sign of each effect's own EffectValue decides
	/// whether it raises or lowers the stat. The same pattern holds for every Inc/Dec pair in this
	/// class.
	/// </summary>
	public float MaxHPBySkill
	{
        get
        {
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue(eSKEFFECT.SK_Eff_IncMaxHP);
			fTotalSKEffectValue += GetTotalSKEffectValue(eSKEFFECT.SK_Eff_DecMaxHP);
            return fTotalSKEffectValue;
        }
	}
	/// <summary>
	/// Fraction of base HitPoint added by skills; 0.1 adds 10% of HitPoint to MaxHP.
	/// </summary>
	public float RateMaxHPBySkill
	{
        get
        {
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue(eSKEFFECT.SK_Eff_IncRateMaxHP);
			fTotalSKEffectValue += GetTotalSKEffectValue(eSKEFFECT.SK_Eff_DecRateMaxHP);
            return fTotalSKEffectValue;
        }
	}

	public float RateReceiveHP
	{
		get 
		{
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue(eSKEFFECT.SK_Eff_IncRateReceiveHP);
			fTotalSKEffectValue += GetTotalSKEffectValue(eSKEFFECT.SK_Eff_DecRateReceiveHP);
			return fTotalSKEffectValue;
		}
	}

	/// <summary>
	/// Same sum as RateReceiveHP, but it leaves out effects whose DB skill has type weather. An
	/// effect whose skill is not found in DBManager still counts.
	/// </summary>
	public float RateReceiveHPExceptWeatherInfluence
	{ get {
		var fTotalSKEffectValue = 0.0f;
		fTotalSKEffectValue += GetTotalSKEffectValue(eSKEFFECT.SK_Eff_IncRateReceiveHP, eSkType.weather);
		fTotalSKEffectValue += GetTotalSKEffectValue(eSKEFFECT.SK_Eff_DecRateReceiveHP, eSkType.weather);
		return fTotalSKEffectValue;
	} }

	public float RateNeedSpirits { get {  var fTotalSKEffectValue = 0.0f; fTotalSKEffectValue += GetTotalSKEffectValue(eSKEFFECT.SK_Eff_IncRateNeedSpirits); return fTotalSKEffectValue; } }
//HP---------------------------------------------------------------------------
	private int 		m_nMaxOrganic;					// Ball owner value for max status
	public  int 		MaxOrganic													// Ball owner value for max status
	{
		// Cap used by the Organic setter and the starting value Init assigns. It is the base
		// data.Organic with no skill scaling.
		get { return data.Organic; }
	}
	private float 		m_fCriticalAtk = 0;					// 크리티컬 특정값( 각 카드 별 가지고 있다.)
	public  float 		CriticalAtk													// 크리티컬 특정값( 각 카드 별 가지고 있다.)
	{
		get { return m_fCriticalAtk; }
		set { m_fCriticalAtk = value; }
	}

	public int 			Priority = 0;             // 공수 순서에 따른 우선 순위.

//Attack Power--------------------------------------------------------------------
	private System.Type	m_TypeOwner;										// 카드의 소유

	private int 		m_nATK;						// Attack Power for current status
	public  int			ATK															// Attack Power for current status
	{
		// Sum of base Attack, the truncated flat skill bonus, the truncated base-times-rate bonus,
		// IncATKByPass and PlusATK, floored at 0. Example: Attack 200, AtkBySkill 30.7,
		// RateAtkBySkill 0.15, IncATKByPass 10 and PlusATK 0 give 200 + 30 + 30 + 10 = 270.
		get { return Mathf.Max( 0 ,data.Attack + (int)AtkBySkill + (int)((float)data.Attack * RateAtkBySkill) + IncATKByPass + PlusATK); } 
	}
	private int 		m_nPlusATK;
	/// <summary>
	/// Extra attack that grows with TargetCount. Attack 200, Over2IncRateATK 0.1 and TargetCount 3
	/// give (int)(200 * 0.3) = 60; it reads 0 while TargetCount is 0.
	/// </summary>
	public int PlusATK { get {  return (int)((float)data.Attack * (Over2IncRateATK * TargetCount)); } }
	private int 		m_nSTEAL;						// Attack Power for current status
	public  int			STEAL															// Attack Power for current status
	{
		// Built like ATK but from base Steal. It also adds IncATKByPass, so a pass bonus raises
		// both stats at once.
		get { return Mathf.Max( 0 ,data.Steal + (int)StealBySkill + (int)((float)data.Steal * RateStealBySkill) + IncATKByPass + PlusSTEAL); } 
	}
	private int 		m_nPlusSTEAL;
	public int PlusSTEAL { get {  return (int)((float)data.Steal * (Over2IncRateATK * TargetCount)); } }

	/// <summary>
	/// The combined AtkSteal effects and the three per-stat scaling terms are counted both here and
	/// in AtkBySkill, so one such effect moves ATK and STEAL together.
	/// </summary>
	public float StealBySkill
	{
        get
        {
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_IncSteal);
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_DecSteal);
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_IncAtkSteal);
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_DecAtkSteal);
			fTotalSKEffectValue += IncAtkStealEverySpd;
  			fTotalSKEffectValue += IncAtkStealEveryDef;
   			fTotalSKEffectValue += IncAtkStealEveryMaxHP;
  			
            return fTotalSKEffectValue;
        }
	}
	public float RateStealBySkill
	{
        get
        {
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_IncRateSteal);
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_DecRateSteal);
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_IncRateAtkSteal);
			// Only the single most negative DecRateAtkSteal value applies, so several such debuffs
			// do not stack. With none live, or none below 0, this adds 0; RateAtkBySkill uses the
			// same rule.
			fTotalSKEffectValue += GetLowestSKEffectValue( eSKEFFECT.SK_Eff_DecRateAtkSteal);
            fTotalSKEffectValue += IncRateAtkStealEveryHPDec;
            fTotalSKEffectValue += IncRateAtkStealEveryHP;

            return fTotalSKEffectValue;
        }
	}

	public float AtkBySkill
	{
        get
        {
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_IncAtk);
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_DecAtk);
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_IncAtkSteal);
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_DecAtkSteal);
			fTotalSKEffectValue += IncAtkStealEverySpd;
			fTotalSKEffectValue += IncAtkStealEveryDef;
			fTotalSKEffectValue += IncAtkStealEveryMaxHP;

            return fTotalSKEffectValue;
        }
	}

	/// <summary>
	/// A positive effect total is multiplied by ActionSpeed / 3 in integer division, e.g. 2 per
	/// step at speed 100 gives 2 * 33 = 66. Zero or negative totals come back unscaled.
	/// </summary>
	public float IncAtkStealEverySpd
	{
		get
		{
            var fTotalSKEffectValue = 0.0f;
            fTotalSKEffectValue += GetTotalSKEffectValue(eSKEFFECT.SK_Eff_IncAtkStealEverySpd);
			if( fTotalSKEffectValue > 0.0f)
			{
				fTotalSKEffectValue *= ( ActionSpeed / 3);
			}				
            return fTotalSKEffectValue;
		}
	}
	/// <summary>
	/// Same scaling with a step of 20 DEF, e.g. DEF 250 gives a factor of 12. DEF reads none of
	/// these ATK terms, so there is no recursion.
	/// </summary>
	public float IncAtkStealEveryDef
	{
		get
		{
            var fTotalSKEffectValue = 0.0f;
            fTotalSKEffectValue += GetTotalSKEffectValue(eSKEFFECT.SK_Eff_IncAtkStealEveryDef);
			if( fTotalSKEffectValue > 0.0f)
			{
				fTotalSKEffectValue *= ( DEF / 20);
			}			
            return fTotalSKEffectValue;
		}
	}
	/// <summary>
	/// (int)MaxHP / 20 truncates twice: MaxHP 1139.5 becomes 1139, and then 56.
	/// </summary>
	public float IncAtkStealEveryMaxHP
	{
		get 
		{
            var fTotalSKEffectValue = 0.0f;
            fTotalSKEffectValue += GetTotalSKEffectValue(eSKEFFECT.SK_Eff_IncAtkStealEveryMaxHP);
			if( fTotalSKEffectValue > 0.0f)
			{ 
				fTotalSKEffectValue *= ( (int)MaxHP / 20);			
			}
            return fTotalSKEffectValue;
		}
	}
	
	public float RateAtkBySkill
	{
        get
        {
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_IncRateAtk);
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_DecRateAtk);
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_IncRateAtkSteal);
			fTotalSKEffectValue += GetLowestSKEffectValue( eSKEFFECT.SK_Eff_DecRateAtkSteal);
            fTotalSKEffectValue += IncRateAtkStealEveryHPDec;
            fTotalSKEffectValue += IncRateAtkStealEveryHP; 
			
            return fTotalSKEffectValue;
        }
	}
	/// <summary>
	/// Scales with missing HP in 5% steps. HP 620 of 1000 gives (int)62, then 100 - 62 = 38, then
	/// 38 / 5 = 7, so a per-step value of 0.02 yields 0.14. At full HP the factor is 0.
	/// </summary>
	public float IncRateAtkStealEveryHPDec
	{
		get 
		{ 
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_IncRateAtkStealEveryHPDec);
			if( fTotalSKEffectValue > 0.0f )
			{
				fTotalSKEffectValue *= ( (int)(100 - (int)(HP / MaxHP * 100)) / 5);
            }
			return fTotalSKEffectValue;
		}
	}
	
	/// <summary>
	/// Mirror of the missing-HP version, counting current HP in 5% steps. 620 of 1000 gives 62 / 5
	/// = 12 steps, and full HP gives 20.
	/// </summary>
	public float IncRateAtkStealEveryHP
	{
		get
		{
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_IncRateAtkStealEveryHP);
			if( fTotalSKEffectValue > 0.0f )
			{
				fTotalSKEffectValue *= ( (int)(HP / MaxHP * 100) / 5);
            }
			return fTotalSKEffectValue;
		}
	}
	public bool MustInitIncATKByPass { get; set; }
	/// <summary>
	/// Flat bonus added to both ATK and STEAL. Nothing in this class writes it or the two flags
	/// beside it.
	/// </summary>
	public int IncATKByPass { get; set; }
	public bool IncATKBySkillPass { get; set; }

//Def--------------------------------------------------------------------

	private int 		m_nDEF;						// defence valu for current status
	public  int 		DEF															// defence valu for current status
	{
		// Same shape as ATK without the pass or target terms: base Defence plus truncated flat and
		// rate bonuses, floored at 0.
		get { return Mathf.Max( 0 ,data.Defence + (int)DefBySkill + (int)((float)data.Defence * RateDefBySkill)); }
	}
	public float 		DefBySkill
	{
        get
        {
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_IncDef);
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_DecDef);
			return fTotalSKEffectValue;
        }
	}
	public float 		RateDefBySkill
	{
        get
        {
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_IncRateDef);
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_DecRateDef);
			return fTotalSKEffectValue;
        }
	}
	
//Mental--------------------------------------------------------------------

	private float 		m_nMental;					// Mental for current status
	public  float 		Mental														// Mental for current status
	{
		// Base Mental scaled by the rate sum only. Unlike the other stats there is no flat term
		// and no floor, so a rate below -1 gives a negative value.
		get { return data.Mental + ((float)data.Mental * RateMentalBySkill); }
	}

	public float 		RateMentalBySkill
	{
        get
        {
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_IncRateMental);
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_DecRateMental);
			return fTotalSKEffectValue;
        }
	}

//Organic--------------------------------------------------------------------
	
	private int 		m_nOrganic = 0;					// 공을 오래 갖고 있는 척도. 매 턴마다 올라간다. 최대로 올라간 놈에게 공을 준다(최대 50)
	public  int 		Organic														// 공을 오래 갖고 있는 척도. 매 턴마다 올라간다. 최대로 올라간 놈에게 공을 준다(최대 50)
	{
		// Zero or negative raw values pass through unscaled, while a positive value is raised by
		// the rate, e.g. 40 with rate 0.25 reads 50. The scaling happens after the setter's cap,
		// so the value read can exceed MaxOrganic.
		get { return ( m_nOrganic <= 0 ? m_nOrganic : m_nOrganic + (int)((float)m_nOrganic * RateOrganicBySkill)); }
		set
		{
			m_nOrganic = value;
			// Only the upper bound is enforced; negative values are stored as given.
			if( m_nOrganic > MaxOrganic) { m_nOrganic = MaxOrganic; }
		}
	}
	public float		RateOrganicBySkill
	{
        get
		{
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_IncRateBallOwn);
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_DecRateBallOwn);
			return fTotalSKEffectValue;
        }
	}
//Action Speed---------------------------------------------------------------------

	private int 		m_nActionSpeed;				// speed for current status
	public  int 		ActionSpeed													// speed for current status
	{
		// IncATB adds twice this value each tick, and it also feeds the per-speed bonuses to ATK,
		// STEAL and critical chance.
		get {  return Mathf.Max( 0 ,data.ActionSpeed + (int)ActionSpeedBySkill + (int)((float)data.ActionSpeed * RateActionSpeedBySkill)); }
	}
	public float		ActionSpeedBySkill
	{
        get
        {
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_IncSpd);
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_DecSpd);
			return fTotalSKEffectValue;
        }
	}
	public float		RateActionSpeedBySkill
	{
        get
        {
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_IncRateActionSpeed);
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_DecRateActionSpeed);
			return fTotalSKEffectValue;
        }
	}
//Critical Chance-------------------------------------------------------------------

	private float 		m_fCriticalChance = 0;				// critical chance for current status
	public  float 		CriticalChance												// critical chance for current status
	{
		// Base SwiftChance plus the flat skill sum, floored at 0. Effects named as rates are added
		// directly here rather than multiplied into the base.
		get { return Mathf.Max( 0.0f ,data.SwiftChance + CriticalChanceBySkill); }
	}
	public float		CriticalChanceBySkill
	{
        get
        {
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_IncRateCriticalChance);
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_DecRateCriticalChance);
			fTotalSKEffectValue += IncRateCriticalEverySpd;
            return fTotalSKEffectValue;
        }
	}
	public float IncRateCriticalEverySpd
	{
		get 
		{ 
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_IncRateCriticalEverySpd);
			if( fTotalSKEffectValue > 0.0f)
			{
				fTotalSKEffectValue *= ( ActionSpeed / 3); 
			}
			return fTotalSKEffectValue;
		}
	}

//Counter Chance----------------------------------------------------------------

	private float 		m_fCounterChance = 0;				// Counter chance for current status( 반격 확률)
	public  float 		CounterChance												// Counter chance for current status( 반격 확률)
	{
		// Base CounterChance plus a flat term plus base times the rate sum, floored at 0; e.g.
		// base 0.2 and rate 0.5 give 0.3.
		get { return Mathf.Max( 0.0f ,data.CounterChance + CounterChanceBySkill + data.CounterChance * RateCounterChanceBySkill); }
	}
	public float CounterChanceBySkill
	{
		get
		{
			var fTotalSKEffectValue = 0.0f;
			return fTotalSKEffectValue;
		}
	}
	public float		RateCounterChanceBySkill
	{
        get
        {
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_IncRateCounterChance);
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_DecRateCounterChance);
			return fTotalSKEffectValue;
        }
	}

	private float 		m_fCounterAttack = 0;				// Counter attack damage rate (반격 데미지)

//ATB---------------------------------------------------------------------------

	private int 		m_nATB;						// Action Time Bar
	public  int 		ATB															// Action Time Bar
	{
		get { return m_nATB; }
		set
		{
			m_nATB = value;
			// Because of this clamp to 0..c_nMaxATB, AddATB, IncATBByPass and DecATBByBlock cannot
			// push the bar out of range.
			if( m_nATB >= c_nMaxATB ) { m_nATB = c_nMaxATB; }
			else if( m_nATB < 0) { m_nATB = 0; }
		}
	}
	public  int        ATBBySkill
	{
		get
		{
			var fTotalSKEffectValue = 0;
			
			return fTotalSKEffectValue;
		}
	}
	private int 		m_nSkillATB = 0;						// Action Time Bar
	/// <summary>
	/// Capped only from above, at MaxSkillATB. IsValidSkillATB is true once the value reaches that
	/// cap, so a MaxSkillATB of 0 makes the active skill ready at once.
	/// </summary>
	public  int 		SkillATB														// Action Time Bar
	{
		get { return m_nSkillATB; }
		set
		{
			m_nSkillATB = value;
			if( m_nSkillATB >= MaxSkillATB ) { m_nSkillATB = MaxSkillATB; }			
		}
	}
	private int		m_nMaxSkillATB = 0;
	public int	MaxSkillATB
	{
		get {return m_nMaxSkillATB; }
		set {m_nMaxSkillATB = value;}
	}
//Pass Technic---------------------------------------------------------------------------

	private int 		m_nTEC;						// Technic for current status
	public  int 		TEC															// Technic for current status
	{
		get { return data.TEC; }
	}

	/// <summary>
	/// Multiplies PlusATK, PlusSTEAL and PerPersonDecRateDamage; this class reads it but never
	/// writes it.
	/// </summary>
	public int 			TargetCount { get; set; }
	/// <summary>
	/// Counts IncATB calls since InitATB reset it. RoundTickEvent fires whenever it reaches a
	/// multiple of IncRoundTick.
	/// </summary>
	public int			TickATB { get; set; }
	public float 		IncRateDamageToYou															// 카드 효과 적용후 상대편에게 입히는 데미지( -0.15 are reduced 15% )
	{
		get 
		{ 
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_IncRateDamageToYou);
			return fTotalSKEffectValue;
		}
	}
	public float 		RecoverHPByDamage					// 데미지 회복 HP ( 1.1 전달 받은 데미지의 110%를 회복 )
	{
		get 
		{ 
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_RecoveryHPByDamage);
			return fTotalSKEffectValue;
		}
	}
	public float 		PlusCritical						// 크리티컬 추가 확률
	{
		get 
		{ 
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_PlusCritical);
			return fTotalSKEffectValue;
		}
	}
	public float 		RatePenetration
	{
		get 
		{ 
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_IncRatePenetration);
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_DecRatePenetration);
			if( fTotalSKEffectValue >= c_fMaxIncRatePenetration)
				fTotalSKEffectValue = c_fMaxIncRatePenetration;
			return fTotalSKEffectValue;
		}
	}

//ReduceCounterChance
	public float		RateCounterResist
	{
        get
        {
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_IncRateCounterResist);
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_DecRateCounterResist);
			return fTotalSKEffectValue;
        }
	}
	public float		RateCriticalResist
	{
        get
        {
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_IncRateCriticalResist);
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_DecRateCriticalResist);
			return fTotalSKEffectValue;
        }
	}
	public float		AddIncRateATKToGK
	{
        get
        {
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_AddIncRateATKToGK);
			return fTotalSKEffectValue;
        }
	}
	/// <summary>
	/// True while any live, condition-valid OneMoreAction effect exists. InitATB then fills ATB to
	/// the maximum so the card can act again right away.
	/// </summary>
	public bool			OneMoreAction
	{
		get 
		{ 
			return GetSKEffect( eSKEFFECT.SK_Eff_OneMoreAction);
		}
	}

	public bool 		HaveOneMoreAction;
	public bool			NeedInitOneMoreAction;
	private 	int				m_nBlackOutTick = 0;
	/// <summary>
	/// Floored at 0. While it is above 0 the card cannot act, cannot be targeted and gains no ATB;
	/// this class never decrements it.
	/// </summary>
	public 		int				BlackOutTick 
	{ 
		get { return m_nBlackOutTick; }
		set { m_nBlackOutTick = value;
				if( m_nBlackOutTick <= 0) { m_nBlackOutTick = 0; }
		}
	}
	public 		float			Over2IncRateATK 
	{ 
		get 
		{	
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue(eSKEFFECT.SK_Eff_Over2IncRateATK);
			return fTotalSKEffectValue;
		} 
	}
	public 		float			Over2IncRateATB 
	{ 
		get 
		{	
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue(eSKEFFECT.SK_Eff_Over2IncRateATB);
			return fTotalSKEffectValue; 
		} 
	}
	/// <summary>
	/// Starts from 1, adds the per-person effect sum times TargetCount, then returns 1 minus that
	/// total, clamped to 0..1, which is the negated product. Example: sum -0.05 with 3 targets
	/// gives 1 - 0.85 = 0.15. Any positive sum yields 0, and so does TargetCount 0.
	/// </summary>
	public float		PerPersonDecRateDamage
	{
		get
		{
			var fTotalSKEffectValue = 1f;
			var fTotalSKEffectValue2 = 0.0f;
			fTotalSKEffectValue2 += GetTotalSKEffectValue(eSKEFFECT.SK_Eff_PerPersonDecRateDamage);
			fTotalSKEffectValue2 *= TargetCount;
			return Mathf.Clamp( 1f - (fTotalSKEffectValue + fTotalSKEffectValue2), 0.0f, 1f);
		}
	}
	public float		IncATKByRateATKByPass
	{
		get
		{
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue(eSKEFFECT.SK_Eff_IncATKByRatePASS);

			return fTotalSKEffectValue;
		}
	}
	public float		IncATKByRateTECByPass
	{
		get
		{
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue(eSKEFFECT.SK_Eff_IncATKByRateTEC);

			return fTotalSKEffectValue;
		}
	}

	private int 		m_nInflictDamage = 0;
	public  int 		InflictDamage
	{
		get { return m_nInflictDamage; }
		set { m_nInflictDamage = value; }
	}
	private int 		m_nPass;						// Pass for current status
	public  int 		PASS														// Pass for current status
	{
		get {  return Mathf.Max( 0 , data.Pass + (int)PassBySkill + (int)((float)data.Pass * RatePassBySkill)); }
	}
	public  float		PassBySkill
	{
        get
        {
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_IncPass);
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_DecPass);
			return fTotalSKEffectValue;
        }
	}
	public float		RatePassBySkill
	{
        get
        {
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_IncRatePass);
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_DecRatePass);
			return fTotalSKEffectValue;
        }
	}
	public float		RateByPassEffect
	{
		get
		{
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_IncRateByPassEffect);
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_DecRateByPassEffect);
			return fTotalSKEffectValue;
		}
	}

	public float		MinRateATB
	{
		get
		{
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_MinATB);
			return fTotalSKEffectValue;
		}
	}

	public float		RateStrengthenType
	{
		get
		{
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_IncRateStrengthenType);
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_DecRateStrengthenType);
			return fTotalSKEffectValue;		
		}
	}
	
	public float		RateSupportType
	{
		get
		{
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_IncRateSupportType);
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_DecRateSupportType);
			return fTotalSKEffectValue;		
		}
	}
	
	public float		RateDebuffType
	{
		get
		{
			var fTotalSKEffectValue = 0.0f;
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_IncRateDebuffType);
			fTotalSKEffectValue += GetTotalSKEffectValue( eSKEFFECT.SK_Eff_DecRateDebuffType);
			return fTotalSKEffectValue;		
		}
	}

	/// <summary>
	/// True if any effect, live or not, has its IsEffectShow flag set.
	/// </summary>
	public bool			IsEffectShow 
	{
		get
		{
			foreach( var Effect in ListSKEffect.Where( prop => { var b = true; return prop.IsEffectShow == b; } ))
			{
				return true;
			}
			return false;
		}
	}

	public ACTIONSTATUS ActionStatus { get; set; }                      // 액션 상태
	/// <summary>
	/// MaxHP is at least 1, so this never divides by zero.
	/// </summary>
	public float HPRate { get {	
		return HP / MaxHP;
	} }
	public float GKRedFlashHP { get; set; }
	

//*******************************************************************************************
// Function
//*******************************************************************************************

	~Card()
	{
		// The finalizer empties and drops the four lists and both rebirth callbacks.
		if( ListSKEffect != null)
		{
			ListSKEffect.Clear();
			ListSKEffect = null;
		}
		
		if( ListRoundTickEffect != null)
		{
			ListRoundTickEffect.Clear();
			ListRoundTickEffect = null;
		}
		
		if( ListJobSkillList != null)
		{
			ListJobSkillList.Clear();
			ListJobSkillList = null;
		}

		if( ListActCountExeSkill != null)
		{
			ListActCountExeSkill.Clear();
			ListActCountExeSkill = null;
		}		

		m_UpdateStatus = null;
		m_ActionRebirth = null;
	}
	public Card()
	{
		// The constructor leaves the effect lists null. Init must run before any skill-derived
		// stat or effect method is used, since those read ListSKEffect.
		data = null;
		position = CardPosition.grid;
		isAce = false;
		IsGK = false;
		ActionStatus = ACTIONSTATUS.NONE;
		Point = 0;
		RealPoint= 0;

		Priority = 0;
	}

	/* function put value to initial */
	
	public void Init( System.Type OwnerType)
	{
		// Init resets scores, flags and owner, then replaces all four effect lists with new empty
		// ones, so effects from an earlier use of this card are dropped. The order matters: data
		// must already be set, and the lists must exist before HP = MaxHP and InitATB read
		// effects.
		Point = 0;
		RealPoint = 0;

		m_Status = CARDSTATUS.NONE;
		m_TypeOwner = OwnerType;
		Priority = 0;
		
		ListSKEffect = new List<SKCardEffect>();// 스킬효과 리스트
		ListSKEffect.Clear();	
		ListRoundTickEffect = new List<SKCardRoundTickEffect>();// 스킬효과 리스트
		ListRoundTickEffect.Clear();		
		ListJobSkillList = new List<int>();
		// Job skill ids are appended according to the character type; see InsertJobSkill.
		InsertJobSkill( ref ListJobSkillList);
		ListActCountExeSkill = new List<ActiveCountExeSkill>();
		ListActCountExeSkill.Clear();

		// The effect list is empty at this point, so HP starts at Max(1, data.HitPoint) with no
		// skill bonus.
		HP = MaxHP;
		Organic = MaxOrganic;
		CriticalAtk = 0;
		// Active-skill cooldown in ticks. It is 0 in the tutorial, so the skill is ready at once;
		// in battle it is Sk_Cool times IncRoundTick; otherwise it is Sk_Cool times 15, e.g. a
		// cool of 3 gives 45. Without an active skill, MaxSkillATB keeps its earlier value.
		if( data.ActiveSkill != null)
		{		
			// 튜토리얼에서는..?
			if( TutorialManager.CreateInstance)
			{
				MaxSkillATB = 0;		
			}
			// 전투에서는....?
			else if(BattlePlayManager.Instance != null)
			{
				MaxSkillATB = data.ActiveSkill.Sk_Cool * BattlePlayManager.Instance.IncRoundTick;		
			}
			// 기타....
			else
			{
				MaxSkillATB = data.ActiveSkill.Sk_Cool * 15;
			}
		}
		Point = 0;

		// InitATB runs after the lists are rebuilt, so MinRateATB and OneMoreAction see no effects
		// and ATB starts at 0.
		InitATB();
		InitSkillATB();
	}

	// 전투 시작 하기전에 한번 초기화 해줄 녀석들...!!
	public void InitBeforBattleStart()
	{
		// Unlike Init, this refills HP using the effects already present, so MaxHP bonuses applied
		// before the battle are included.
		HP = MaxHP;
		GKRedFlashHP = MaxHP * c_fHPRedFlashRate;
		CriticalAtk = 0;
		Point = 0;
	}

	public void InitPriority()
	{
		Priority = 0;
	}

	public void InitDeadTick()
	{
		DeadTick = -1;
	}

	/* function Total Status(Attack, defence, technic) value to return */

	public float GetTotalSKEffectValue( eSKEFFECT eEffect)
	{
		var fTotalSKEffectValue = 0.0f;
		// Sums EffectValue over every effect of the requested type that passes its condition list
		// and is still live. Duplicates stack additively, and no match returns 0. Every
		// skill-derived stat in this class goes through one of these lookups.
		foreach( SKCardEffect SkillEffect in ListSKEffect.Where( prop => prop.eSkillEffect == eEffect && prop.IsValidConditionList() && prop.IsLive()))
		{			
			fTotalSKEffectValue += SkillEffect.EffectValue;
		}
		
		return fTotalSKEffectValue;
	}
	public float GetTotalSKEffectValue( eSKEFFECT eEffect, eSkType ExceptType)
	{
		var fTotalSKEffectValue = 0.0f;
		foreach( SKCardEffect SkillEffect in ListSKEffect.Where( prop => prop.eSkillEffect == eEffect && prop.IsValidConditionList() && prop.IsLive()))
		{
			// Effects whose skill has the excluded type are skipped. A skill missing from
			// DBManager returns null, and its effect is counted.
			var EffectSkill = SingletonBehaviour<DBManager>.Instance.GetSkill(SkillEffect.SkillId);
			if (EffectSkill != null && EffectSkill.Sk_Type == ExceptType)
				continue;
			
			fTotalSKEffectValue += SkillEffect.EffectValue;
		}
		
		return fTotalSKEffectValue;
	}
    public float GetHighestSKEffectValue(eSKEFFECT eEffect)
    {
        var fTotalSKEffectValue = 0.0f;
        foreach (SKCardEffect SkillEffect in ListSKEffect.Where
            (prop => prop.eSkillEffect == eEffect && prop.IsValidConditionList() && prop.IsLive()))
        {
            // The search starts from 0, so the result is the larger of 0 and the biggest value;
            // all-negative effects return 0.
            if (fTotalSKEffectValue <= SkillEffect.EffectValue)
                fTotalSKEffectValue = SkillEffect.EffectValue;
        }

        return fTotalSKEffectValue;
    }
    public float GetLowestSKEffectValue(eSKEFFECT eEffect)
    {
        var fTotalSKEffectValue = 0.0f;
        foreach (SKCardEffect SkillEffect in ListSKEffect.Where
            (prop => prop.eSkillEffect == eEffect && prop.IsValidConditionList() && prop.IsLive()))
        {
            // Mirror of the highest search: the result is the smaller of 0 and the lowest value,
            // so only negative values ever win.
            if (fTotalSKEffectValue >= SkillEffect.EffectValue)
                fTotalSKEffectValue = SkillEffect.EffectValue;
        }
        return fTotalSKEffectValue;
    }
    public bool GetSKEffect( eSKEFFECT eEffect)
	{
		// Existence check that returns on the first live, condition-valid match.
		foreach( SKCardEffect SkillEffect in ListSKEffect.Where( prop => prop.eSkillEffect == eEffect && prop.IsValidConditionList() && prop.IsLive()))
		{
			return true;
		}
		return false;
	}

	public SKCardEffect GetPassiveSKCardEffect( eSKEFFECT eEffect, int SkillId)
	{
		// Looks up by type, skill id and passive type only, ignoring liveness and conditions, so
		// an expired passive effect can still be returned. The first match wins.
		foreach( SKCardEffect SkillEffect in ListSKEffect.Where( prop => prop.eSkillEffect == eEffect && 
                prop.SkillId == SkillId && prop.SkillType == eSkType.passive))
		{			
			return SkillEffect;
		}			
		return null;
	}
	
	public SKCardRoundTickEffect GetPassiveSKCardRoundEffect( eSKEFFECT eEffect, int SkillId)
	{
		foreach( SKCardRoundTickEffect SkillEffect in ListRoundTickEffect.Where( prop => prop.eSkillEffect == eEffect && 
                prop.SkillId == SkillId && prop.SkillType == eSkType.passive))
		{			
			return SkillEffect;
		}			
		return null;
	}
	
	public SKCardEffect GetSKCardEffect( eSKEFFECT eEffect)
	{
		// Returns the first effect of this type in list order, whatever its liveness or
		// conditions.
		foreach( SKCardEffect SkillEffect in ListSKEffect.Where( prop => prop.eSkillEffect == eEffect))
		{			
			return SkillEffect;
		}
		return null;
	}
	
	public void UsedSKEffectClear()
	{
		var nCount = 0;
		// Each call ages every effect by one LivedATB and removes those that IsLive rejects. The
		// index advances only when an item is kept, because Remove shifts the rest down.
		while( nCount < ListSKEffect.Count)
		{
			var TargetEffect = ListSKEffect[ nCount ];
			TargetEffect.LivedATB--;

			var bIsLive = TargetEffect.IsLive();
			
			if( bIsLive == false)
			{
				ListSKEffect.Remove(TargetEffect);
				TargetEffect = null;
			}
			else
			{
				nCount++;
			}
		}
    }
	
	// 모든 카드 종료시에 사용회수 스킬이 사용된다. 0이 될때까지.
	public void AllCardsEndEffectCountSkillClear()
	{
		var nCount = 0;
		// Counts go down by one per call, and entries at 0 or below are removed; e.g. LiveATB 2
		// survives one call and goes on the second.
		while( nCount < ListActCountExeSkill.Count)
		{
			var acivetCountExeSkill = ListActCountExeSkill[ nCount ];
			acivetCountExeSkill.LiveATB--;
			

			if( acivetCountExeSkill.LiveATB > 0)
			{
				nCount++;
			}
			else
			{
				ListActCountExeSkill.Remove(acivetCountExeSkill);
				acivetCountExeSkill = null;				
			}
		}
	}
	
	public void UsedSKEffectClearByAttackSuccess()
	{
		var nCount = 0;
		while( nCount < ListSKEffect.Count)
		{
			var TargetEffect = ListSKEffect[ nCount ];
			
			var EffectSkill = SingletonBehaviour<DBManager>.Instance.GetSkill( TargetEffect.SkillId);
			// Effects from skills with condition value 35 in either slot are skipped here and do
			// not lose LivedATB.
			if( EffectSkill.Sk_condition1 == 35 // 사용회수가 있어도 이놈들은 초장에....
				|| EffectSkill.Sk_condition2 == 35)
			{
				nCount++;
				continue;
			}
			
			TargetEffect.LivedATB--;
			var bIsLive = TargetEffect.IsLive();
			
			if( bIsLive == false)
			{
				ListSKEffect.Remove(TargetEffect);
				TargetEffect = null;
			}
			else
			{
				nCount++;
			}
		}

		// 정해진 횟수만큼 효과지속되는 놈은 횟수만큼 유지되도록....
		var TempCount = 0;
		// Second pass: among the skills BattleSkillManager marks as count-maintained, effects
		// whose EffectCount is 0 or below are removed regardless of LivedATB.
		while( TempCount < ListSKEffect.Count)
		{
			var TargetEffect = ListSKEffect[ TempCount ];
			var EffectSkill = SingletonBehaviour<DBManager>.Instance.GetSkill( TargetEffect.SkillId);
			if( BattleSkillManager.Instance.IsEffectActiveCountMaintainSkill( EffectSkill) == false)
			{
				TempCount++;
				continue;
			}

			if( TargetEffect.EffectCount <= 0)
			{
				ListSKEffect.Remove(ListSKEffect[ TempCount ]);
				
			}
			else
			{
				TempCount++;
			}
		}							
	}
	public void RemoveOneMoreAction()
	{
		// Strips every OneMoreAction effect. When HaveOneMoreAction is set, it also raises
		// NeedInitOneMoreAction, a flag this class does not read itself.
		RemoveSKEffect( eSKEFFECT.SK_Eff_OneMoreAction);
		
		// 액션 종료 후 추가 액션한경우라면 지워준다.
		if( HaveOneMoreAction)
		{
			NeedInitOneMoreAction = true;		
		}		
	}
	public void RemoveSKEffect( eSKEFFECT eEffect)
	{
		var nCount = 0;
		// Removes all effects of the given type, live or not.
		while( nCount < ListSKEffect.Count)
		{
			var TargetEffect = ListSKEffect[ nCount ];
			if( TargetEffect.eSkillEffect == eEffect)
			{
				ListSKEffect.Remove( TargetEffect);
			}
			else
			{
				nCount++;
			}
		}
	}

	/* function check status */

	public bool IsValidAction()
	{
		// The checks run in order. Death and blackout block everything, a LINEPUSH flag allows an
		// action without a full bar, and otherwise ATB must be at c_nMaxATB.
		if( IsDie() == true ) { return false; }
		
		if( BlackOutTick > 0) { return false; }
		
		// 추가 공격 이라면 허락..
		if( ( m_Status & CARDSTATUS.LINEPUSH) == CARDSTATUS.LINEPUSH)
		{
			return true;
		}
		if( IsMaxATB() == false )
		{ 
			return false;
		}
		return true;
	}
	
	public bool IsValidTarget()
	{
		// Requires the VALIDTARGET flag in m_Status. It checks only the DIE flag, not HP, unlike
		// IsDie.
		if( ( m_Status & CARDSTATUS.DIE ) == CARDSTATUS.DIE ) { return false; }
		if( BlackOutTick > 0) { return false; }
		if( ( m_Status & CARDSTATUS.VALIDTARGET ) == CARDSTATUS.VALIDTARGET ) { return true; }
		return false;
	}
	public bool IsValidTargetStatus()
	{
		if( ( m_Status & CARDSTATUS.DIE ) == CARDSTATUS.DIE ) { return false; }
		if( BlackOutTick > 0) { return false; }
		return true;
	}
	public bool IsDie()
	{
		// A card counts as dead by the DIE flag or by HP at 0. IsAlive checks only the flag, so a
		// card at 0 HP before SetDead is both IsDie and IsAlive.
		if( ( m_Status & CARDSTATUS.DIE ) == CARDSTATUS.DIE ) { return true; }
		if( HP <= 0) { return true; }
		return false;
	}
	public bool IsBlackOut()
	{
		return BlackOutTick > 0;
	}	
	public bool IsAlive()
	{ 
		if( ( m_Status & CARDSTATUS.DIE ) == CARDSTATUS.DIE ) { return false; }
		return true;
	}
	public bool IsLinePushCard()
	{
		if( ( m_Status & CARDSTATUS.LINEPUSH ) == CARDSTATUS.LINEPUSH ) { return true; }
		return false;
	}
	public void InitActionStatus()
	{
		// Clears only LINEPUSH and MANUALATTACK, leaving DIE and VALIDTARGET as they are.
		m_Status &= ~CARDSTATUS.LINEPUSH;
		m_Status &= ~CARDSTATUS.MANUALATTACK;
	}

	/// <summary>
	/// Compares the owner type given to Init with typeof(Player). The answer picks UserPlayer or
	/// RivalPlayer from BattleInfo for logging and passive skill creation.
	/// </summary>
	public bool IsUserPlayerCard()
	{
		if( m_TypeOwner == typeof( Player) )
		{
			return true;
		}
		else
		{ 
			return false;
		}
	}
	
	public bool IsMaxATB()
	{
		if( ATB >= c_nMaxATB)
		{
			return true;
		}
		return false;
	}	
	public bool IsValidSkillATB()
	{
		if( SkillATB >= MaxSkillATB )
		{
			return true;
		}
		return false;
	}
	/* function increase ATB(Action Time Bar) value */

	public void IncATB()
	{
		// Dead or blacked-out cards skip the whole tick: neither ATB nor TickATB moves, so their
		// round-tick effects pause too.
		if( IsDie())
		{
			return;
		}
		
		if(IsBlackOut())
		{
			return;
		}
		// The bar gains twice ActionSpeed per tick; e.g. speed 150 adds 300 and fills an empty bar
		// in 10 ticks.
		ATB = ATB + ( ActionSpeed * 2 );
		TickATB++;
		
		// 1턴이 지나면 RoundTick 효과 발동.
		if( TickATB % BattlePlayManager.Instance.IncRoundTick == 0)
		{
			// Fires when TickATB hits a multiple of IncRoundTick, e.g. ticks 15, 30 and 45 for a
			// round of 15. This step needs BattlePlayManager.Instance and a nonzero IncRoundTick,
			// with no fallback.
			RoundTickEvent();		
		}
	}
	/* function for death & resurrection */
	
	private Action			m_UpdateStatus;
	private Action			m_ActionRebirth;			
	
	public void ProcRebirth( )
	{
		// Each call with DeadTick above 0 only counts down by one. At 0 or below the card revives:
		// DIE is cleared, respawn HP is added through the clamping HP setter, the callbacks stored
		// by SetDead run, and DeadTick returns to -1. A DeadTick of -1 on a card that is not
		// counting down also takes this branch.
		if( DeadTick <= 0)
		{
			m_Status &= ~CARDSTATUS.DIE;
			
			HP += BattlePlayManager.Instance.GetRespawnHP( this);

			// Delegate to Status update.
			if( m_UpdateStatus != null)
			{
				// The callbacks run after HP is restored, so they see the revived values.
				m_UpdateStatus();
			}
			
			if( m_ActionRebirth != null)
			{
				m_ActionRebirth();
			}
			DeadTick = -1;
		}
		else
		{
			DeadTick--;
		}
	}
    public List<bool> AttackedCriticalList = new List<bool>();
    public bool AttackedCritical;
	/// <summary>
	/// TickATB restarts so round ticks count from zero. ATB starts at the MinRateATB fraction of
	/// the bar, e.g. 0.2 gives 600, or full when OneMoreAction is active.
	/// </summary>
	public void InitATB()
	{
		ATB = 0;
		TickATB = 0;
		ATB = (int) (MinRateATB * (float)c_nMaxATB);
		if( OneMoreAction)
		{
			ATB = c_nMaxATB;
		}
	}
	public void InitSkillATB()
	{
		SkillATB = 0;
	}
	
	public void RoundTickEvent()
	{
		// For each round effect whose ExecuteRTEffect returns true, LivedATB drops by one round
		// (IncRoundTick, or 15 without a BattlePlayManager); effects that return false do not age.
		// An effect is removed only once it is below 0, so LivedATB 30 with 15 per round survives
		// two firings and goes on the third.
		for( var i = 0; i < ListRoundTickEffect.Count; i++)
		{
			var SkillEffect = ListRoundTickEffect[i];
			var bAddSkillEffect = SkillEffect.ExecuteRTEffect();
			if( bAddSkillEffect)
			{
				if(BattlePlayManager.Instance != null)
				{
					SkillEffect.LivedATB -= BattlePlayManager.Instance.IncRoundTick;
				}
				else
				{
					SkillEffect.LivedATB -= 15;
				}
			    if( SkillEffect.LivedATB < 0)
			    {
				    ListRoundTickEffect.Remove( SkillEffect);
				    SkillEffect = null;
				    // Steps back so that the element shifted into slot i is not skipped.
				    i--;
			    }
			}
		}		
	}
	
	public void IncATBByPass( int nTechnic)
	{
		ATB = ATB + nTechnic;
	}

	public void AddATB( int nAddATB)
	{
		ATB = ATB + nAddATB;
	}
	public void DecATBByBlock( int nTechnic)
	{
		ATB = ATB - nTechnic;
	}

	/// <summary>
	/// Sets ATB to exactly half of c_nMaxATB whatever its current value, so a fuller bar is lowered
	/// to 1500.
	/// </summary>
	public void HalfATBByWait()
	{
		// 수비 하면 ATB 50%
		ATB = 1500;
	}

	/// <summary>
	/// Bit flags; DIE, LINEPUSH, VALIDTARGET and MANUALATTACK are tested with &amp; and cleared
	/// with ~ one at a time.
	/// </summary>
	public CARDSTATUS		m_Status = CARDSTATUS.NONE;		// 카드의 상태 : 공격 or 쉬기.

	public void SetDead( Action UpdateRebirth, Action ActionRebirth = null )
	{
		// Adds DIE without touching the other flags, and stores the callbacks ProcRebirth will
		// call on revival.
		m_Status = m_Status | CARDSTATUS.DIE;
		// 현재 Action에서 카드의 상태 및 Status Text 갱신을 지연시키므로, Setting만 시킨다.
		// rebirct를 하는 구조.
		
		// Skill Deleate
		m_UpdateStatus = UpdateRebirth;
		m_ActionRebirth = ActionRebirth;
		
		// 판이 2회 남았다면 2한증가
		if( BattlePlayManager.Instance != null)
		{
			// A countdown already running is kept. Otherwise it is two rounds, e.g. 2 * 15 = 30
			// ticks, or 30 without a BattlePlayManager; buffs and count-maintained active effects
			// are then dropped.
			if( DeadTick < 0)
				DeadTick = 2 * BattlePlayManager.Instance.IncRoundTick;		
		}
		else
		{
			if( DeadTick < 0)
				DeadTick = 30;		
		}
		
		// 버프 스킬 효과 제거
		ClearBuffSkill();
		// 사용 회수 스킬 효과 제거
		ClearActiveEffectCountSkill();
	}

    /// <summary>
    /// This card is the defender, and AttackCardToMe supplies the penetration, element and
    /// damage-to-you effects. Reductions are applied one after another to the running damage, then
    /// the attacker's bonuses are added and the result is floored at 1.
    /// </summary>
    public int GetDamageBySkill(Card AttackCardToMe, Card TargetCard, int nDamage)
    {
	    var fDamage = (float) nDamage;
		var fRateBySkill = 0.0f;
	    // 관통력이 있다면.
		if( AttackCardToMe.RatePenetration > 0)
		{
			// Only half of the penetration is used, and it shrinks each later reduction by that
			// factor. Example: penetration 0.4 gives 0.2, so a 15% reduction becomes 12%.
			fRateBySkill = AttackCardToMe.RatePenetration - AttackCardToMe.RatePenetration *0.5f;
		}
		// 데미지 감소 스킬( 해일 오라같은 )
		// 받은 데미지 감소 %를 받은 데미지에서 제거 
	    if( PerPersonDecRateDamage > 0f)
	    {
			// fExceptValue = P * (1 - r). With P 0.15 and r 0.2, 1000 damage becomes 880.
			var fExceptValue = (PerPersonDecRateDamage + PerPersonDecRateDamage * -fRateBySkill);
			fDamage -= fDamage * fExceptValue;
	    }
		// 실제 뺄떄는 Mental 적용해서 뺀다.
		// 스킬로 증가시키는 경우 받은 데미지 증가 적용( 받는 스킬)		
	    var fTargetCardRateDamage = GetRateDamage( );
	    // GetRateDamage returns a reduction fraction, negative when IncRateDamageToMe outweighs,
	    // and it is scaled by 1 - r. Example: a single -0.2 effect gives 0.2, scaled to 0.16, so
	    // 880 becomes 739.2. A +0.3 effect gives -0.3, scaled to -0.24, which raises damage.
	    fTargetCardRateDamage += fTargetCardRateDamage * -fRateBySkill;
	    fDamage -= fDamage*fTargetCardRateDamage;
		
        // 상속자가 있는 공격 카드에 속성에 대한 받은 데미지 상승값이 있다면.
        var eDecRateDamageElementSKEFFECT = GetDecRateDamageSKEFFECTByElement(AttackCardToMe.data.CharInfo.Ch_Element);

	    foreach (SKCardEffect SkillEffect in ListSKEffect.Where
	        (prop => prop.eSkillEffect == eDecRateDamageElementSKEFFECT && prop.IsValidConditionList( ) && prop.IsLive()))
	    {
		    // Each matching element effect is applied as its absolute value, so its sign does not
		    // matter. Each one multiplies the running damage separately, so two 10% effects leave
		    // 81% rather than 80%.
		    var fDecEffectValue = Mathf.Abs( SkillEffect.EffectValue);
		    fDecEffectValue += fDecEffectValue * -fRateBySkill;
            fDamage -= fDamage * fDecEffectValue;
        }

        // 상속자가 있는 공격 카드와 타겟 카드의 속성을 비교한다.
        var eElement = BattlePlayManager.Instance.GetResultElement(data.CharInfo.Ch_Element, AttackCardToMe.data.CharInfo.Ch_Element);
	    // GetResultElement receives this card's element first. On WIN the configured rate times
	    // the damage is added, so the sign of that rate decides whether damage rises or falls.
	    if (eRESULT_ELEMENT.WIN == eElement)
	    {
		    var fRateDecDamage = BattlePlayManager.Instance.GetElementWinDecRateDamage();
            fDamage += fRateDecDamage * fDamage;
	    }

        // 카드 자신의 속성에 대한 상대방의 데미지 비율 상승 값이 있다면.
	    var decRateDamage = 0.0f;
        var eIncRateDamageElementSKEFFECT = GetIncRateDamageSKEFFECTByElement(data.CharInfo.Ch_Element);
	    // These effects sit on the attacker and are keyed to this card's element. They are summed
	    // rather than compounded.
	    foreach (SKCardEffect SkillEffect in AttackCardToMe.ListSKEffect.Where
	        (prop => prop.eSkillEffect == eIncRateDamageElementSKEFFECT && prop.IsValidConditionList() && prop.IsLive()))
	    {
		    decRateDamage += SkillEffect.EffectValue;
        }
		
		
		// 상대방을 향한 데미지 증가 적용( 보내는 스킬)
		// 즉, 상대가 들고있는 카드의 스킬을 그리고
		// 스킬로 증가시키는 경우 받은 데미지 증가 적용( 전투 계산법에서 적용한다.)
	    var fRateDamage = (AttackCardToMe.IncRateDamageToYou + decRateDamage)* fDamage;
	    fDamage += fRateDamage;

	    return Mathf.Max(1, (int)fDamage);
    }

    public eSKEFFECT GetDecRateDamageSKEFFECTByElement(eChElement element)
    {
        // Maps the attacker's element to the matching damage-reduction effect. Elements outside
        // the five cases map to NOTHING.
        var eDecRateDamageElementSKEFFECT = eSKEFFECT.NOTHING;
        switch (element)
        {
            case eChElement.fire: eDecRateDamageElementSKEFFECT = eSKEFFECT.SK_Eff_DecRateDamageRedElement; break;
            case eChElement.electric: eDecRateDamageElementSKEFFECT = eSKEFFECT.SK_Eff_DecRateDamageBlueElement; break;
            case eChElement.darkness: eDecRateDamageElementSKEFFECT = eSKEFFECT.SK_Eff_DecRateDamagePurpleElement; break;
            case eChElement.light: eDecRateDamageElementSKEFFECT = eSKEFFECT.SK_Eff_DecRateDamageYellowElement; break;
            case eChElement.wind: eDecRateDamageElementSKEFFECT = eSKEFFECT.SK_Eff_DecRateDamageGreenElement; break;
        }
        return eDecRateDamageElementSKEFFECT;
    }

    public eSKEFFECT GetIncRateDamageSKEFFECTByElement(eChElement element)
    {
        // Same mapping, for the attacker-side damage increase keyed to the defender's element.
        var eIncRateDamageElementSKEFFECT = eSKEFFECT.NOTHING;
        switch (element)
        {
            case eChElement.fire: eIncRateDamageElementSKEFFECT = eSKEFFECT.SK_Eff_IncRateDamageRedElement; break;
            case eChElement.electric: eIncRateDamageElementSKEFFECT = eSKEFFECT.SK_Eff_IncRateDamageBlueElement; break;
            case eChElement.darkness: eIncRateDamageElementSKEFFECT = eSKEFFECT.SK_Eff_IncRateDamagePurpleElement; break;
            case eChElement.light: eIncRateDamageElementSKEFFECT = eSKEFFECT.SK_Eff_IncRateDamageYellowElement; break;
            case eChElement.wind: eIncRateDamageElementSKEFFECT = eSKEFFECT.SK_Eff_IncRateDamageGreenElement; break;
        }
        return eIncRateDamageElementSKEFFECT;
    }

    /* * skill & status functions************************************************************************************ */
    public bool ValidCreateSkill(Skill SkillData)
    {
		// 값이 달라지는 스킬이기 때문에...
	    if (SkillData.Sk_Type == eSkType.ace || SkillData.Sk_Type == eSkType.active || SkillData.Sk_Type == eSkType.item)
		    return true;
	    
		// 에드온 가능한 스킬이라면 
	    if (SkillData.Sk_skill_addon == 1)
		    return true;

		// 가지고 있는건지 확인한다.
        foreach (var effect in ListSKEffect)
        {
            // ValidCreateSkill accepts ace, active and item skills, and any skill with
            // Sk_skill_addon 1. Any other skill is refused if either effect list already holds an
            // effect with its id.
            if (effect.SkillId == SkillData.Sk_ID)
            {
                return false;
            }
        }
        foreach (var roundTickEffect in ListRoundTickEffect)
        {
            if (roundTickEffect.SkillId == SkillData.Sk_ID)
            {
                return false;
            }
        }
        return true;
    }
    
    public SKCardEffect IsHaveAddOnSkillEffect(Skill SkillData, eSKEFFECT eEffect)
    {
	    // Only add-on skills (Sk_skill_addon not 0) can match. It returns the first effect with
	    // the same skill id and effect type so that it can be stacked.
	    if (SkillData.Sk_skill_addon == 0)
	    {
		    return null;
	    }
	    
	    foreach (var cardEffect in ListSKEffect)
	    {
		    if (cardEffect.SkillId == SkillData.Sk_ID && cardEffect.eSkillEffect == eEffect)
		    {
			    return cardEffect;
		    }
	    }
	    return null;
    }
    
    public SKCardRoundTickEffect IsHaveAddOnSkillRountEffect(Skill SkillData, eSKEFFECT eEffect)
    {
	    // Round-tick counterpart of the add-on lookup above.
	    if (SkillData.Sk_skill_addon == 0)
	    {
		    return null;
	    }
	    
	    foreach (var roundTickEffectEffect in ListRoundTickEffect)
	    {
		    if (roundTickEffectEffect.SkillId == SkillData.Sk_ID && roundTickEffectEffect.eSkillEffect == eEffect)
		    {
			    return roundTickEffectEffect;
		    }
	    }
	    return null;
    }

    public bool SetSuperPositionSKEffect(CardSkill CardSkillData, SKCardEffect Effect, float EffectValue)
    {
        // Once AddOnCount reaches Sk_addon_max, only the duration is refreshed and the alert
        // hidden, and false is returned. Otherwise the value is added, LivedATB and EffectCount
        // are reset from the new CardSkill, and AddOnCount grows by one. Example: with
        // Sk_addon_max 3 and AddOnCount 2, EffectValue 0.2 plus 0.1 becomes 0.3 and the count
        // becomes 3; the next call only refreshes LivedATB.
        var skillData = SingletonBehaviour<DBManager>.Instance.GetSkill(CardSkillData.SkillId);

		//기존의 값보다 크다면 갭신
		if (skillData.Sk_addon_max <= Effect.AddOnCount)
	    {
		    Effect.LivedATB = CardSkillData.LivedATB;
		    Effect.IsEffectShow = false;	// 버프 alert 보여주지 않는다.
		    return false;
	    }
		
		Effect.EffectValue += EffectValue;
        Effect.LivedATB = CardSkillData.LivedATB;
        Effect.EffectCount = CardSkillData.EffectCount;
		Effect.AddOnCount += 1;
		
		// 자신 and 액티브 스킬로 생성된 버프효과만 보여줌.
		Effect.IsEffectShow = BattleSkillManager.Instance == null ? false : BattleSkillManager.Instance.IsSkillCardEffectShow(SingletonBehaviour<DBManager>.Instance.GetSkill(Effect.SkillId)); 

		return true;
    }
    
	// 스킬 지속 시간 갱신
    public void SetSuperPositionSKRoundEffect( CardSkill CardSkillData, SKCardRoundTickEffect Effect, float EffectValue)
    {
	    // Same stacking as SetSuperPositionSKEffect, except that a capped call recomputes the
	    // display flag instead of hiding it, and no result is returned.
	    var skillData = SingletonBehaviour<DBManager>.Instance.GetSkill(CardSkillData.SkillId);

		//기존의 값보다 크다면 갭신
		if (skillData.Sk_addon_max <= Effect.AddOnCount)
	    {
		    Effect.LivedATB = CardSkillData.LivedATB;
		    Effect.IsEffectShow = BattleSkillManager.Instance == null ? false : BattleSkillManager.Instance.IsSkillCardEffectShow(SingletonBehaviour<DBManager>.Instance.GetSkill(Effect.SkillId)); 
		    return;
	    }
		
		Effect.EffectValue += EffectValue;
		Effect.LivedATB = CardSkillData.LivedATB;
		Effect.EffectCount = CardSkillData.EffectCount;
		Effect.AddOnCount += 1;
	    
		// 자신 and 액티브 스킬로 생성된 버프효과만 보여줌.
	    Effect.IsEffectShow = BattleSkillManager.Instance == null ? false : BattleSkillManager.Instance.IsSkillCardEffectShow(SingletonBehaviour<DBManager>.Instance.GetSkill(Effect.SkillId)); 
    }	
    
	public void ClearEffectShow()
	{
		// 버프효과를 지운다(UI)
		foreach( var SkillEffect in ListSKEffect)
		{
			// Only the display flags change; values and durations stay.
			SkillEffect.IsEffectShow = false;				
		}
		foreach( var SkillEffect in ListRoundTickEffect)
		{
			SkillEffect.IsEffectShow = false;				
		}			
	}
	
	// 죽었을때 버프 제거.
	private void ClearBuffSkill()
	{
		// Ace effects are kept. Other effects survive only when their skill has
		// Sk_sustainment_time -1 and is not count-maintained, and everything else is removed from
		// both lists. GetSkill must find each id, since its result is dereferenced.
		var nCount = 0;
		while( nCount < ListSKEffect.Count)
		{
			var TargetEffect = ListSKEffect[ nCount ];
			var SkillData = SingletonBehaviour<DBManager>.Instance.GetSkill( TargetEffect.SkillId);

			if (SkillData.Sk_Type == eSkType.ace)
			{
				nCount++;
				continue;
			}

			if( SkillData.Sk_sustainment_time == -1 && BattleSkillManager.Instance.IsEffectActiveCountMaintainSkill( SkillData) == false)
			{
				nCount++;
			}
			else
			{
				ListSKEffect.Remove(TargetEffect);
				
			}
		}
		
		var nCount2 = 0;
		while( nCount2 < ListRoundTickEffect.Count)
		{
			var TargetEffect = ListRoundTickEffect[ nCount2 ];
			var SkillData = SingletonBehaviour<DBManager>.Instance.GetSkill( TargetEffect.SkillId);
			

			if (SkillData.Sk_Type == eSkType.ace)
			{
				nCount2++;
				continue;
			}
			
			if( SkillData.Sk_sustainment_time == -1 && BattleSkillManager.Instance.IsEffectActiveCountMaintainSkill( SkillData) == false)
			{
				nCount2++;
			}
			else
			{
				ListRoundTickEffect.Remove(TargetEffect);				
			}
		}
	}
	
	// 액티브 스킬 횟수 지속 제거.
	private void ClearActiveEffectCountSkill()
	{
		// Removes active-type effects whose skills BattleSkillManager counts as count-maintained;
		// effects of other types are left alone.
		var nCount = 0;
		while( nCount < ListSKEffect.Count)
		{
			var TargetEffect = ListSKEffect[ nCount ];
			var SkillData = SingletonBehaviour<DBManager>.Instance.GetSkill( TargetEffect.SkillId);
			
			// 텀액티브형.
			if(  SkillData.Sk_Type != eSkType.active)
			{
				nCount++;
				continue;
			}

			if( BattleSkillManager.Instance.IsEffectActiveCountMaintainSkill( SkillData) == true)
			{
				// 사용횟수 스킬이므로...
				ListSKEffect.Remove(TargetEffect);				
			}
			else
			{
				nCount++;
			}
		}
	}
	
	/// <summary>
	/// Specialization level of the character skill slot at index. CreatePassiveSkillByTick treats 0
	/// as not learned.
	/// </summary>
	public int GetSpecializeSkillLv( int index) { return data.GetSpecializeLv( index); }

	public void InitCardInfo()
	{
		// With the callbacks cleared, a later ProcRebirth still revives the card but calls no
		// callback.
		m_UpdateStatus = null;
		m_ActionRebirth = null;
	}

	public void InitOneMoreActionCard()
	{
		var nCount = 0;
		while( nCount < ListSKEffect.Count)
		{
			var TargetEffect = ListSKEffect[ nCount ];
			// Removes effects already at LivedATB 0 or below without ageing the rest, unlike
			// UsedSKEffectClear.
			if( TargetEffect.LivedATB <= 0)
			{
				ListSKEffect.Remove(TargetEffect);
				TargetEffect = null;
			}
			else
			{
				nCount++;
			}
		}		
	}

	// 잡스킬 추가 하기.
	public void InsertJobSkill( ref List<int> refJobSkillList)
	{
		// Appends fixed job-skill ids by character type: two each for PHY, BAL and INT, one each
		// for SPD and ABI, and none for other types. It appends to the given list without clearing
		// it; Init passes a fresh one.
		switch( data.CharInfo.Ch_Type)
		{
			case eChType.PHY:
			{
				refJobSkillList.Add( 931);
				refJobSkillList.Add( 932);
			} break;
			
			case eChType.BAL:
			{
				refJobSkillList.Add( 911);
				refJobSkillList.Add( 912);
			} break;
			
			case eChType.INT:
			{
				refJobSkillList.Add( 941);
				refJobSkillList.Add( 942);
			} break;
			
			case eChType.SPD:
			{
				refJobSkillList.Add( 901);
			} break;
			
			case eChType.ABI:
			{
				refJobSkillList.Add( 921);
			} break;
		}
	}
	
	// 게임 종료시 남은 스킬 효과 다 제거.
	public void AllClearRemainSkillEffect()
	{
		var nCount = 0;
		while( nCount < ListSKEffect.Count)
		{
			// Ace effects and effects of skills that grant OneMoreAction are kept. Of the rest,
			// effects of skills with Sk_sustainment_time 0 are dropped, and count-executed skills
			// are dropped once LivedATB is 0 or below.
			var EffectSkill = SingletonBehaviour<DBManager>.Instance.GetSkill( ListSKEffect[ nCount].SkillId);
			if( EffectSkill.Sk_Type == eSkType.ace)
			{
				nCount++;
				continue;
			}
			
			if( BattleSkillManager.Instance.IsHaveSkillEffect( EffectSkill, eSKEFFECT.SK_Eff_OneMoreAction))
			{
				nCount++;
				continue;
			}			
			
			if( EffectSkill.Sk_sustainment_time == 0)
			{
				ListSKEffect.Remove( ListSKEffect[ nCount]);
			}
			else if( BattleSkillManager.Instance.IsEffectActiveCountExecuteSkill( EffectSkill) == true
				&& ListSKEffect[nCount].LivedATB <= 0 )
			{
				ListSKEffect.Remove( ListSKEffect[ nCount]);				
			}
			else
			{
				nCount++;
			}
		}
	}
	
	public void DecreaseActiveSkillEffectCount( eSKCONDITION condition)
	{
		// For count-maintained skills whose condition1 or condition2 equals the given condition,
		// EffectCount drops by one and a skill-active log entry is written for the owning user.
		// Nothing is removed here; AllClearActiveSkillEffectCount and
		// UsedSKEffectClearByAttackSuccess drop entries at 0.
		for(var i = 0; i < ListSKEffect.Count; i++)
		{
			var skillEffect = ListSKEffect[i];
			var skillInfo = SingletonBehaviour<DBManager>.Instance.GetSkill( skillEffect.SkillId);
			
			// 사용회수 감소시키는 경우
			if( BattleSkillManager.Instance.IsEffectActiveCountMaintainSkill( skillInfo) == false)
			{
				continue;
			}
			
			if( skillInfo.Sk_condition1 == (int)condition || skillInfo.Sk_condition2 == (int)condition)
			{
				skillEffect.EffectCount--;
				User User = IsUserPlayerCard() == true ? Singleton<BattleInfo>.Instance.UserPlayer : Singleton<BattleInfo>.Instance.RivalPlayer;

				// Battle Log Skill Create
				if (BattleLogManager.Instance != null)
				{
					BattleLogManager.Instance.CreateLog(this, User, eBATTLELOG.LOG_SkillActive, skillEffect.SkillId, data.Lv, data.MainSkLv);
				}
			}
		}
	}

	// 지우지 않으면 사용횟수가 유지되는 액티브 스킬의 횟수 다 지운다.
	public void AllClearActiveSkillEffectCount()
	{
		// Removes count-maintained effects whose EffectCount is 0 or below; other effects stay
		// whatever their count.
		var i = 0;
		while( i < ListSKEffect.Count)
		{
			var skillEffect = ListSKEffect[i];
			var skillInfo = SingletonBehaviour<DBManager>.Instance.GetSkill( skillEffect.SkillId);
			
			if( BattleSkillManager.Instance.IsEffectActiveCountMaintainSkill( skillInfo) == false)
			{
				i++;
				continue;
			}
			
			if( skillEffect.EffectCount <= 0)
			{
				ListSKEffect.Remove( ListSKEffect[i]);				
			}
			else
			{
				i++;
			}
		}
	}
	
	public float GetRateDamage()
	{
		// Compounds rather than sums: the factor (1 + value) of every live DecRateDamageToMe and
		// IncRateDamageToMe effect is multiplied in, and 1 minus the product is returned. Example:
		// -0.2 and -0.1 give 0.8 * 0.9 = 0.72, a 0.28 reduction. No effects give 0, and a lone
		// +0.3 gives -0.3.
		var fResult = 1.0f;
		foreach( var Effect in ListSKEffect.Where( prop => prop.eSkillEffect == eSKEFFECT.SK_Eff_DecRateDamageToMe && prop.IsValidConditionList( ) == true && prop.IsLive() ))
		{
			fResult *= ( 1.0f + Effect.EffectValue);	
		}
		foreach( var Effect in ListSKEffect.Where( prop => prop.eSkillEffect == eSKEFFECT.SK_Eff_IncRateDamageToMe && prop.IsValidConditionList() == true && prop.IsLive()))
		{
			fResult *= ( 1.0f + Effect.EffectValue);
		}
	
		return 1.0f - fResult;
	}

	public void CreatePassiveSkillByTick()
	{
		// player 혹은 computerplayer
		User User = IsUserPlayerCard() == true ? Singleton<BattleInfo>.Instance.UserPlayer : Singleton<BattleInfo>.Instance.RivalPlayer;
		// 캐릭터가 가지고 있는 스킬 0은 Normal....
		for (var i = 1; i < data.CharInfo.Skill_IDs.Length; i++)
		{
			// CreatePassiveSkillByTick walks the character skill slots from index 1, so slot 0 is
			// never considered. It skips empty ids, skills missing from the DB and non-passive
			// skills.
			if( data.CharInfo.Skill_IDs[i] == 0)
				continue;

			var skill = SingletonBehaviour<DBManager>.Instance.GetSkill(data.CharInfo.Skill_IDs[i]);
			// 1. 스킬을 찾는다. db에서
			if (skill == null)
				continue;

			// 2. 패시브 스킬인지 체크한다.
			if (skill.Sk_Type != eSkType.passive)
				continue;

			// 3. 스킬 가지고 있는지 확인한다.
			var SkillLevel = GetSpecializeSkillLv(i);
			// The slot index doubles as the specialization index, so a level of 0 means the skill
			// is not learned. The remaining checks (tick-increase condition, allowed condition
			// value, then the probability roll) are delegated to BattleSkillManager.
			if (SkillLevel == 0)
				continue;

			var eCondition = ( eSKCONDITION)skill.Sk_condition1;

			// 4. 스킬 조건이 증가 스킬인지 확인한다.
			if( BattleSkillManager.Instance.IsIncreaseByTickPassiveSkill( eCondition) == false)
				continue;

			// 5. 생성할 틱 조건이 스킬인지 확인한다.
			if (BattleSkillManager.Instance.IsPossibleCreateTickPassiveSkill(skill.Sk_condition_value1) == false)
				continue;

			// 6. 스킬 생성 시킬 발동 %계산.
			//	  20% 확률이면 5번행동할때 한번 발동,매틱시 마다 5%씩 증가 했기 때문에 조건 비교에서는 0~99(99틱). 1~100이 아님 주의.
			if( BattleSkillManager.Instance.IsValidCreatePassiveProbability( skill.Sk_ID, SkillLevel) == false)
				continue;
			
			// - 통과 패시브 스킬 리스트에 넣는다.
			var cardSkill = new CardSkill();
			// A fresh CardSkill is built for each skill that passes, and each of its effects is
			// then executed in list order with the learned level.
			cardSkill.CreatePassiveSkill(this, skill, User);

			// 스킬을 추가한다.( 카드..)
			for (var j = 0; j < cardSkill.SkillEffectList.Count; j++)
			{
				cardSkill.SkillEffectList[j].ExecuteSkillEffect(cardSkill, j, SkillLevel);
			}
		}
		
		// 정령석의 스킬 생성
		for (var nCount = 0; nCount < data.MaxSpiritStoneSlotCnt; nCount++)
		{
			// 해당 슬롯에 정령석이 있는지 검사한다.
			var spiritStone = data.GetSpiritStone(nCount);
			// Spirit stone slots 0..MaxSpiritStoneSlotCnt-1 are scanned; empty slots and stones
			// without ItemInfo are skipped.
			if (spiritStone == null)
				continue;

			if (spiritStone.ItemInfo == null)
				continue;

			// 정령석이 있다면 연결된 스킬을 추가해준다.
			foreach (var skillLevel in spiritStone.SkillLevels)
			{
				// Stone skills come straight from SkillData, so there is no DB lookup or
				// passive-type check. They still pass the same level, condition and probability
				// filters as character skills.
				var nSkillLv = skillLevel.Level;
				if (nSkillLv == 0)
					continue;

				var skill = skillLevel.SkillData;
				var eCondition = ( eSKCONDITION)skill.Sk_condition1;
				// 4. 스킬 조건이 증가 스킬인지 확인한다.
				if( BattleSkillManager.Instance.IsIncreaseByTickPassiveSkill( eCondition) == false)
					continue;

				// 5. 생성할 틱 조건이 스킬인지 확인한다.
				if (BattleSkillManager.Instance.IsPossibleCreateTickPassiveSkill(skill.Sk_condition_value1) == false)
					continue;

				// 6. 스킬 생성 시킬 발동 %계산.
				//	  20% 확률이면 5번행동할때 한번 발동,매틱시 마다 5%씩 증가 했기 때문에 조건 비교에서는 0~99(99틱). 1~100이 아님 주의.
				if( BattleSkillManager.Instance.IsValidCreatePassiveProbability( skill.Sk_ID, nSkillLv) == false)
					continue;
			
				// - 통과 패시브 스킬 리스트에 넣는다.
				var cardSkill = new CardSkill();
				cardSkill.CreatePassiveSkill(this, skill, User);

				// 스킬을 추가한다.( 카드..)
				for (var j = 0; j < cardSkill.SkillEffectList.Count; j++)
				{
					cardSkill.SkillEffectList[j].ExecuteSkillEffect(cardSkill, j, nSkillLv);
				}
			}
		}
	}
}
