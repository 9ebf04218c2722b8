/*
 * Models one owned card. It resolves the character record from its id, keeps level, experience,
 * stat bonuses, specialization levels and attached spirit stones, and derives combat values from
 * them. Setting Lv or UpgradedValueCnt reruns CalcStats, which recomputes the four base stats from
 * NumValCalculator, then the cached game-stat origins, then the experience thresholds. For those
 * numbers to exist, the id must be set first. Displayed game stats multiply those cached origins
 * by the position bonus chosen in CheckPositionBonus and by chain bonuses gathered in
 * CalcChainEff. Spirit stones are linked both ways: a non-dummy card claims each stone it lists
 * and releases those it drops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class InvenCard : IData<long>
{
	private const ushort LAST_SLOT_OPEN_LEVEL = 60;						// 4번째 특화스킬 슬롯 개방레벨

	public eINVENCARD_OWN	CardOwner;
	public int				RivalCardLove;	// 라이벌 사랑 시스템

	private ushort m_Lv;
	private int m_Exp;
	
	private ushort m_POWPlusCnt;
	private ushort m_TECPlusCnt;
	private ushort m_PHYPlusCnt;
	private ushort m_SPDPlusCnt;
	private ushort m_CloverCnt;
	
	private Position m_PositionBonusInfo = null;
	private HashSet<EffectDB> m_ChainEffList = new HashSet<EffectDB>();
	private EffectDB m_ChainEffBonusInfo = new EffectDB();

	/// <summary>
	/// Specialization levels, one per slot. SetSpecializeLv keeps slot 0 at 1 or more. With four
	/// slots, every index passed in must be 0 to 3.
	/// </summary>
	private byte[] m_SpecializeLvList = new byte[4]{	1,	// 1번 스킬은 기본으로 레벨1
														0,	// 나머지는 0
														0,
														0,
													};

	/// <summary>
	/// One entry per stone slot, in slot order. Empty slots stay as null, so indexes line up with
	/// SpiritStoneHandles and with the IndexOf lookup that removes a stone from its previous card.
	/// </summary>
	private List<SpiritStone> m_SpiritStoneList = new List<SpiritStone>();
	
	private CardBasicStat	m_Stat = new CardBasicStat();
	/// <summary>
	/// Scratch stat shared by every card. CalcGameStats overwrites it and reads it straight back,
	/// so its contents matter only within that call.
	/// </summary>
	private static CardBasicStat	m_DummyStat = new CardBasicStat();

	private byte m_UpgradedValueCnt = 0;

	public InvenCard()
	{
		CardListRenderData = new CardListUIContentData( 0, false, null, CardListUI.eSortCategory.LV, false );
	}

	public InvenCard( long handle, int id, ushort lv = 1, int exp = 0, ushort limitBreakCnt = 0, ushort powPlusCnt = 0, ushort tecPlusCnt = 0, ushort phyPlusCnt = 0, ushort spdPlusCnt = 0, byte favorite = 0, byte[] specializeLvList = null, long[] stoneHandleList = null, byte upgValueCnt = 0, byte lvBreakCnt = 0, ushort cloverCnt = 0, bool isDummy = false )
	{
		Handle	= handle;
		IsDummyCard = isDummy;

		SetData( id, lv, exp, limitBreakCnt, powPlusCnt, tecPlusCnt, phyPlusCnt, spdPlusCnt, favorite, specializeLvList, stoneHandleList, upgValueCnt, lvBreakCnt, cloverCnt );

		CardListRenderData = new CardListUIContentData( 0, false, null, CardListUI.eSortCategory.LV, false );
	}

	/// <summary>
	/// Copies another card's fields. Because it is a dummy by default, the copy does not take
	/// ownership of the source's spirit stones. SetData copies the specialization levels element by
	/// element into this card's own array.
	/// </summary>
	public InvenCard( InvenCard card, bool isDummy = true ) : this( card.Handle, card.ID, card.Lv, card.Exp, card.LimitBreakCnt, card.POWPlusCnt, card.TECPlusCnt, card.PHYPlusCnt, card.SPDPlusCnt, card.Favorite, card.m_SpecializeLvList, card.SpiritStoneHandles, card.UpgradedValueCnt, card.LvBreakCnt, card.CloverCnt, isDummy ) {}

	/// <summary>
	/// The packet's iSkillLv minus one becomes LimitBreakCnt, so a value of 1 gives no limit
	/// breaks.
	/// </summary>
	public InvenCard( ref BasicCard cardData, eINVENCARD_OWN _CardOwner = eINVENCARD_OWN.USER ) : this( cardData.iHandle, cardData.iId, cardData.iLv, cardData.iExp, (ushort)( cardData.iSkillLv - 1 ), cardData.iPOWplusCnt, cardData.iTECplusCnt, cardData.iPHYplusCnt, cardData.iSPDplusCnt, cardData.iFavorite, cardData.iPassiveLv, cardData.iItemHandle, cardData.iSpecialEnchantLv, cardData.iOverdriveLv, cardData.iClover, false )
	{
		CardOwner = _CardOwner;
	}

	/// <summary>
	/// Stone handles are passed as null here, which leaves the slot list empty. The slots are then
	/// rebuilt below straight from iItemInfo, with item id 0 kept as a null slot.
	/// </summary>
	public InvenCard( ref BasicCardEx cardData, eINVENCARD_OWN _CardOwner = eINVENCARD_OWN.USER ) : this( cardData.basic_card.iHandle, cardData.basic_card.iId, cardData.basic_card.iLv, cardData.basic_card.iExp, (ushort)( cardData.basic_card.iSkillLv - 1 ), cardData.basic_card.iPOWplusCnt, cardData.basic_card.iTECplusCnt, cardData.basic_card.iPHYplusCnt, cardData.basic_card.iSPDplusCnt, cardData.basic_card.iFavorite, cardData.basic_card.iPassiveLv, null, cardData.basic_card.iSpecialEnchantLv, cardData.basic_card.iOverdriveLv, cardData.basic_card.iClover, false )
	{
		CardOwner = _CardOwner;

		// 라이벌 사랑 시스템
		RivalCardLove = cardData.iLove;

		// SpiritStone
		m_SpiritStoneList.Clear();
		for( int i = 0 ; i < cardData.iItemInfo.Length ; ++i )
		{
			if( cardData.iItemInfo[i].iItemID == 0 )
			{
				m_SpiritStoneList.Add( null );	// 비워두면 안됨
			}
			else
			{
				m_SpiritStoneList.Add( new SpiritStone( cardData.iItemInfo[i] ) );
			}
		}
	}

	public long		Handle				{ get; set; }
	public int		UserHandle			{ get; set; }

	/// <summary>
	/// Set only at construction. A dummy card neither claims nor releases spirit stones.
	/// </summary>
	public bool		IsDummyCard			{ get; private set; }
	public bool		IsNew				{ get; set; }

	public Character	CharInfo		{ get; private set; }

	/// <summary>
	/// Setting the id looks up the character record; reading returns 0 when no record was found.
	/// </summary>
	public int			ID
	{
		get
		{
			return (CharInfo != null)? CharInfo.Key : 0;
		}
		set
		{
			CharInfo = DBManager.Instance.GetCharacter( value );
		}
	}

	public ushort	Lv
	{
		get
		{
			return m_Lv;
		}
		set
		{
			m_Lv = value;
			CalcStats();
		}
	}

	public int Exp
	{
		get
		{
			return m_Exp;
		}
		// Negative values are floored at 0. The level then rises one step at a time while
		// experience reaches the current ReqExp, and each Lv++ reruns CalcStats so ReqExp is fresh
		// for the next test. Example: ReqExp 100 at level 3 and 250 at level 4 with Exp 180 stops
		// at level 4. The loop also stops at CurMaxLv.
		set
		{
			m_Exp = value;

			if ( m_Exp < 0 ) m_Exp = 0;

			while ( IsMaxLv == false && m_Exp >= ReqExp ) Lv++;
		}
	}

	public ushort MainSkLv
	{
		get
		{
			// Managers report a fixed main-skill level: 1 while the character is evolvable,
			// otherwise 2. Other cards use their slot 0 specialization level.
			return (ushort)( eChPositionExt.IsManager( CharInfo.Ch_Position )? (CharInfo.IsEvolutionable == true)? 1 : 2 : this.GetSpecializeLv( 0 ) );
		}
	}

	public ushort ManagerPassiveSkLv
	{
		get
		{
			// Managers get one passive level per limit break plus one, so 2 limit breaks give
			// level 3. Non-managers get 0.
			return (ushort)( ( eChPositionExt.IsManager( CharInfo.Ch_Position ) == true )? this.LimitBreakCnt + 1 : 0 );
		}
	}

		// POW, TEC, PHY, SPD는 할 수 있는 최고치의 수치 / 특보스킬과 요인 수치에 따른 추가치는 각가 ~PlusCnt, Inc~ByManager로 관리
	private CardBasicStat Stat
	{
		get
		{
			return m_Stat;
		}
	}

	public ushort	POWPlusCnt
	{
		get
		{
			return m_POWPlusCnt;
		}
		set
		{
			// Each plus count is capped at 30 on assignment. TotalPlusCnt is therefore at most
			// 120, and IsFullPlused means all four are at the cap.
			m_POWPlusCnt = (ushort)Math.Min( value, (ushort)30 );	// cs_invoke.cpp "vector<MyExtraCharAbilityPacketInfo> UserPacketDataManager::MyExtraCharAbilityPacketList;" 이부분 로직 변경시, 대제
		}
	}
	public ushort	TECPlusCnt
	{
		get
		{
			return m_TECPlusCnt;
		}
		set
		{
			m_TECPlusCnt = (ushort)Math.Min( value, (ushort)30 );
		}
	}
	public ushort	PHYPlusCnt
	{
		get
		{
			return m_PHYPlusCnt;
		}
		set
		{
			m_PHYPlusCnt = (ushort)Math.Min( value, (ushort)30 );
		}
	}
	public ushort	SPDPlusCnt
	{
		get
		{
			return m_SPDPlusCnt;
		}
		set
		{
			m_SPDPlusCnt = (ushort)Math.Min( value, (ushort)30 );
		}
	}
	public int TotalPlusCnt
	{
		get
		{
			return POWPlusCnt + TECPlusCnt + PHYPlusCnt + SPDPlusCnt;
		}
	}
	public bool IsFullPlused
	{
		get
		{
			return ( POWPlusCnt >= 30 && TECPlusCnt >= 30 && PHYPlusCnt >= 30 && SPDPlusCnt >= 30 );
		}
	}

	public ushort CloverCnt
	{
		get
		{
			// Managers always read as having no clovers, whatever is stored. Stored values are
			// capped at 99.
			return ( eChPositionExt.IsManager( CharInfo.Ch_Position ) == true )? (ushort)0 : m_CloverCnt;
		}
		set
		{
			m_CloverCnt = (ushort)Math.Min( value, (ushort)99 );
		}
	}

	public int POWOrigin
	{
		get { return Stat.POW; }
		private set { Stat.POW = value; }
	}
	public int TECOrigin
	{
		get { return Stat.TEC; }
		private set { Stat.TEC = value; }
	}
	public int PHYOrigin
	{
		get { return Stat.PHY; }
		private set { Stat.PHY = value; }
	}
	public int SPDOrigin
	{
		get { return Stat.SPD; }
		private set { Stat.SPD = value; }
	}

	/// <summary>
	/// The origin is scaled by the limit-break multiplier, then the plus count, the manager
	/// increase and the all-ability rate times the origin are added, and the result is truncated to
	/// int. Example: origin 50, 2 limit breaks (1.2), plus count 30, no manager increase,
	/// AddAllAbility 0.1 gives 60 + 30 + 0 + 5 = 95. TEC, PHY and SPD follow the same formula.
	/// </summary>
	public int POW
	{
		get { return (int)( POWOrigin * LimitBreakStatBonus + POWPlusCnt + IncPOWByManager + POWOrigin * AddAllAbility ); }
	}
	public int TEC
	{
		get { return (int)( TECOrigin * LimitBreakStatBonus + TECPlusCnt + IncTECByManager + TECOrigin * AddAllAbility ); }
	}
	public int PHY
	{
		get { return (int)( PHYOrigin * LimitBreakStatBonus + PHYPlusCnt + IncPHYByManager + PHYOrigin * AddAllAbility ); }
	}
	public int SPD
	{
		get { return (int)( SPDOrigin * LimitBreakStatBonus + SPDPlusCnt + IncSPDByManager + SPDOrigin * AddAllAbility ); }
	}

	/// <summary>
	/// Increase that ManagementManager gives this card for SK_Eff_IncAllPow. The TEC, PHY and SPD
	/// versions below ask for their own effect types.
	/// </summary>
	public int IncPOWByManager
	{
		get { return Singleton<ManagementManager>.Instance.GetIncValueByManager( this, eSKEFFECT.SK_Eff_IncAllPow ); }
	}

	public int IncTECByManager
	{
		get { return Singleton<ManagementManager>.Instance.GetIncValueByManager( this, eSKEFFECT.SK_Eff_IncAllTec ); }
	}

	public int IncPHYByManager
	{
		get { return Singleton<ManagementManager>.Instance.GetIncValueByManager( this, eSKEFFECT.SK_Eff_IncAllPhy ); }
	}

	public int IncSPDByManager
	{
		get { return Singleton<ManagementManager>.Instance.GetIncValueByManager( this, eSKEFFECT.SK_Eff_IncAllSpd ); }
	}

	// 요인스킬, 각성스킬 모든 능력치 추가 변화량
	public float AddAllAbility
	{
		get
		{
			float ret = 0;

			// Percentages from the specialized passives become fractions, for example an increase
			// of 10 and a decrease of 5 give 0.10 - 0.05 = 0.05.
			ret += GetPassiveSkillEffectValue( eSKEFFECT.SK_Eff_IncRateALLAbility ) * 0.01f;
			ret += -1 * GetPassiveSkillEffectValue( eSKEFFECT.SK_Eff_DecRateALLAbility ) * 0.01f;

			return ret;
		}
	}

	public float DeployPriority
	{
		get
		{
			float capa = UIUtil.GetCardCapacity( this );

			// Capacity per cost, scaled by 1 + Ch_Value / 13. Example: capacity 260, cost 10,
			// value 3 gives 26 + 6 = 32.
			return capa / CharInfo.Ch_Cost + ( CharInfo.Ch_Value / 13.0f ) * capa / CharInfo.Ch_Cost;
		}
	}

	/// <summary>
	/// Cached results of CalcGameStats. They change only when CalcGameStats runs, directly or
	/// through CalcStats, and not when manager or passive bonuses change on their own.
	/// </summary>
	public int	AttackOrigin		{ get; private set; }
	public int	DefenceOrigin		{ get; private set; }
	public int	HitPointOrigin		{ get; private set; }
	public float	MentalOrigin		{ get; private set; }
	public int	OrganicOrigin		{ get; private set; }
	public int	ActionSpeedOrigin	{ get; private set; }
	public float	SwiftChanceOrigin	{ get; private set; }
	public float	CounterChanceOrigin	{ get; private set; }
	public int	PassOrigin			{ get; private set; }
	public int	StealOrigin			{ get; private set; }

	public Position PositionBonusInfo
	{
		get
		{
			return m_PositionBonusInfo;
		}
	}

	private float CalcPostionBonusValue( float originVal )
	{
		// The position's bonus value is doubled when the bonus position matches the character's
		// Ch_PositionM and multiplied by 1.5 otherwise, then 1 is added. A bonus value of 0.1
		// gives 1.2 or 1.15.
		return 1.0f + ( ( PositionExt.GetSafeInstance( m_PositionBonusInfo ).position == CharInfo.Ch_PositionM )? 2.0f * originVal : 1.5f * originVal );
	}

	// Chain On Effects
	public HashSet<EffectDB> ChainEffList
	{
		get
		{
			return m_ChainEffList;
		}
	}
	public EffectDB ChainEffBonusInfo
	{
		get
		{
			return m_ChainEffBonusInfo;
		}
	}

	/// <summary>
	/// Example: AttackOrigin 100, ATK bonus 0.1 at the matching position (1.2) and chain ATK 0.05
	/// give 100 × 1.2 × 1.05 = 126. Mental, Organic, Pass and Steal apply only the position factor.
	/// </summary>
	public int	Attack				{ get { return (int)( AttackOrigin * CalcPostionBonusValue( PositionExt.GetSafeInstance( m_PositionBonusInfo ).ATK ) * ( 1.0f + ChainEffBonusInfo.ATK ) ); } }
	public int	Defence				{ get { return (int)( DefenceOrigin * CalcPostionBonusValue( PositionExt.GetSafeInstance( m_PositionBonusInfo ).DEF ) * ( 1.0f + ChainEffBonusInfo.DEF ) ); } }
	public int	HitPoint			{ get { return (int)( HitPointOrigin * CalcPostionBonusValue( PositionExt.GetSafeInstance( m_PositionBonusInfo ).HP ) * ( 1.0f + ChainEffBonusInfo.HP ) ); } }
	public float	Mental				{ get { return MentalOrigin * CalcPostionBonusValue( PositionExt.GetSafeInstance( m_PositionBonusInfo ).MENTAL ); } }
	public int	Organic				{ get { return (int)( OrganicOrigin * CalcPostionBonusValue( PositionExt.GetSafeInstance( m_PositionBonusInfo ).ORG ) ); } }
	public int	ActionSpeed			{ get { return (int)( ActionSpeedOrigin * CalcPostionBonusValue( PositionExt.GetSafeInstance( m_PositionBonusInfo ).SPD ) * ( 1.0f + ChainEffBonusInfo.SPD ) ); } }
	public float	SwiftChance			{ get { return SwiftChanceOrigin * CalcPostionBonusValue( PositionExt.GetSafeInstance( m_PositionBonusInfo ).SWIFT ) * ( 1.0f + ChainEffBonusInfo.SWIFT ); } }
	public float	CounterChance		{ get { return CounterChanceOrigin * CalcPostionBonusValue( PositionExt.GetSafeInstance( m_PositionBonusInfo ).COUNTER ) * ( 1.0f + ChainEffBonusInfo.COUNTER ); } }
	public int	Pass				{ get { return (int)( PassOrigin * CalcPostionBonusValue( PositionExt.GetSafeInstance( m_PositionBonusInfo ).PASS ) ); } }
	public int	Steal				{ get { return (int)( StealOrigin * CalcPostionBonusValue( PositionExt.GetSafeInstance( m_PositionBonusInfo ).STEAL ) ); } }

	/// <summary>
	/// Experience at which the Exp setter moves past the current level. PrevReqExp is the same
	/// threshold for the level below, so the two bound the current level's range.
	/// </summary>
	public int ReqExp { get; private set; }

	public int PrevReqExp { get; private set; }

	public byte Favorite { get; set; }

	public int CurMaxSpecializePoint
	{
		get
		{
			// One point, plus one per five levels, plus one per limit break. Level 23 with one
			// limit break gives 1 + 4 + 1 = 6.
			return 1 + Lv / 5 + LimitBreakCnt;
		}
	}

	public int CurRemainSpecializePoint
	{
		get
		{
			// Spent points are the sum of all slot levels, including slot 0's default 1. The
			// remainder never goes below 0.
			int curSetUpPoint = 0;
			foreach ( byte lv in m_SpecializeLvList )
			{
				curSetUpPoint += lv;
			}

			return Math.Max( CurMaxSpecializePoint - curSetUpPoint, 0 );
		}
	}

	public bool IsCanSpecializeMore
	{
		get
		{
			return CurRemainSpecializePoint > 0;
		}
	}

	public bool IsDidNotSpecialize
	{
		get
		{
			int totalLv = 0;
			foreach ( byte lv in m_SpecializeLvList )
			{
				totalLv += lv;
			}

			// True when only slot 0's default level 1 (or less) is set.
			return totalLv <= 1;
		}
	}

	public long[] SpiritStoneHandles
	{
		get
		{
			// Empty slots come out as handle 0, so the array keeps the slots' count and order.
			long[] ret = new long[m_SpiritStoneList.Count];
			for( int i = 0 ; i < ret.Length ; ++i )
			{
				if( m_SpiritStoneList[i] != null )
				{
					ret[i] = m_SpiritStoneList[i].Handle;
				}
			}

			return ret;
		}

		set
		{
			// Null detaches every attached stone from this card and leaves no slots.
			if ( value == null )
			{
				foreach ( SpiritStone stone in m_SpiritStoneList )
				{
					if ( stone != null ) stone.CardInfo = null;
				}

				m_SpiritStoneList.Clear();

				return;
			}

			//reset
			foreach ( SpiritStone stone in m_SpiritStoneList )
			{
				if ( stone == null ) continue;

				// Stones missing from the new handles are released, unless this is a dummy.
				bool find = false;
				foreach( long handle in value )
				{
					if ( stone.Handle == handle ) { find = true; break; }
				}

				if ( find == false && IsDummyCard == false ) stone.CardInfo = null;
			}

			//reallocate
			m_SpiritStoneList.Clear();
			foreach( long handle in value )
			{
				SpiritStone stone = null;
				// Handle 0 keeps an empty slot. A handle not found in SpiritStoneInventory gets a
				// new placeholder stone, so the slot still carries that handle.
				if( handle != 0 )
				{
					stone = Singleton<SpiritStoneInventory>.Instance.GetSpiritStone( handle );

					if ( stone == null )
					{
						stone = new SpiritStone( handle, 0 , 1, false );
					}
					
					if ( IsDummyCard == false )
					{
						// A stone still on another card is first set to null in that card's slot,
						// so each stone ends up on one card only.
						if ( stone.CardInfo != null && stone.CardInfo.Handle != Handle )
						{
							stone.CardInfo.m_SpiritStoneList[ stone.CardInfo.m_SpiritStoneList.IndexOf( stone ) ] = null;
						}

						stone.CardInfo = this;
					}
				}

				m_SpiritStoneList.Add( stone );
			}
		}
	}

	public int MaxSpiritStoneSlotCnt
	{
		get
		{
			// The slot limit is fixed at 5; the SpiritStoneHandles setter does not check it.
			return 5;
		}
	}

	public SpiritStone GetSpiritStone( int slotIdx )
	{
		// An index past the last slot returns null, the same as an empty slot.
		if ( m_SpiritStoneList.Count > slotIdx )
		{
			return m_SpiritStoneList[slotIdx];
		}

		return null;
	}

	public bool HasSpiritStone
	{
		get
		{
			foreach ( SpiritStone stone in m_SpiritStoneList )
			{
				if ( stone != null )
				{
					return true;
				}
			}

			return false;
		}
	}

	public CardListUIContentData CardListRenderData { get; private set; }

	public long Key
	{
		get
		{
			return Handle;
		}
	}

	/// <summary>
	/// ID goes first because the level and stat calculations read CharInfo. UpgradedValueCnt is set
	/// before Lv so the level's CalcStats already uses it. Stones come last and a null list clears
	/// them.
	/// </summary>
	public void SetData( int id, ushort lv = 1, int exp = 0, ushort limitBreakCnt = 0, ushort powPlusCnt = 0, ushort tecPlusCnt = 0, ushort phyPlusCnt = 0, ushort spdPlusCnt = 0, byte favorite = 0, byte[] specializeLvList = null, long[] stoneHandleList = null, byte upgValueCnt = 0, byte lvBreakCnt = 0, ushort cloverCnt = 0 )
	{
		ID			= id;
		LimitBreakCnt = limitBreakCnt;
		POWPlusCnt	= powPlusCnt;
		TECPlusCnt	= tecPlusCnt;
		PHYPlusCnt	= phyPlusCnt;
		SPDPlusCnt	= spdPlusCnt;
		CloverCnt	= cloverCnt;
		
		LvBreakCnt	= lvBreakCnt;
		UpgradedValueCnt = upgValueCnt;

		// NOTE : 레벨을 먼저 세팅하고 경험치를 세팅해야 레벨업을 하지 않음.
		Lv = lv;
		Exp = exp;

		Favorite = favorite;

		// Only the given entries are written. Slots beyond the array keep their current levels,
		// and an array longer than four throws.
		if ( specializeLvList != null )
		{
			for( int i = 0 ; i < specializeLvList.Length ; ++i )
			{
				this.SetSpecializeLv( i, (byte)specializeLvList[i] );
			}
		}

		SpiritStoneHandles = stoneHandleList;
	}

	public void SetData( ref BasicCard cardData )
	{
		SetData( cardData.iId, cardData.iLv, cardData.iExp, (ushort)( cardData.iSkillLv - 1 ), cardData.iPOWplusCnt, cardData.iTECplusCnt, cardData.iPHYplusCnt, cardData.iSPDplusCnt, cardData.iFavorite, cardData.iPassiveLv, cardData.iItemHandle, cardData.iSpecialEnchantLv, cardData.iOverdriveLv, cardData.iClover );
	}

	public byte GetSpecializeLv( int idx )
	{
		return m_SpecializeLvList[idx];
	}

	public int SpecializeLvListCount()
	{
		return m_SpecializeLvList.Length;
	}

	public void SetSpecializeLv( int idx, byte lv )
	{
		if ( idx == 0 && lv < 1 ) lv = 1;	// 고유스킬(메인스킬 아님) 레벨은 최소 1

		m_SpecializeLvList[idx] = lv;
	}
	
	private void CalcStats()
	{
		// Nothing is computed without a level or a character record. This happens on a fresh card
		// when SetData assigns UpgradedValueCnt before the first Lv.
		if ( Lv == 0 || CharInfo == null ) return;

		POWOrigin = NumValCalculator.CalcPOW( Lv, CharInfo, UpgradedValueCnt );
		TECOrigin = NumValCalculator.CalcTEC( Lv, CharInfo, UpgradedValueCnt );
		PHYOrigin = NumValCalculator.CalcPHY( Lv, CharInfo, UpgradedValueCnt );
		SPDOrigin = NumValCalculator.CalcSPD( Lv, CharInfo, UpgradedValueCnt );

		// Game stats come after the base stats because CalcGameStats reads the final POW, TEC, PHY
		// and SPD built on them. Experience thresholds come last.
		CalcGameStats();

		ReqExp = NumValCalculator.CalcReqExp( Lv, CharInfo, UpgradedValueCnt );
		PrevReqExp = NumValCalculator.CalcReqExp( Lv - 1, CharInfo, UpgradedValueCnt );
	}

	public void RecalcLv()
	{
		// Reverses the Exp setter by stepping the level down while experience is below the
		// threshold for the current level, never below level 1. Each --Lv reruns CalcStats, which
		// refreshes PrevReqExp for the next test.
		while ( Lv > 1 && PrevReqExp > Exp )
		{
			--Lv;
		}
	}

	public void CalcGameStats()
	{
		// Feeds the final stats into the scratch stat, including limit break, plus counts, manager
		// increases and passive bonuses, rather than the origins.
		m_DummyStat.SetData( POW, TEC, PHY, SPD );
		
		AttackOrigin = NumValCalculator.CalcAttack( m_DummyStat );
		DefenceOrigin = NumValCalculator.CalcDefence( m_DummyStat );
		HitPointOrigin = NumValCalculator.CalcHitPoint( m_DummyStat, Lv );
		MentalOrigin = NumValCalculator.CalcMental( m_DummyStat );
		OrganicOrigin = NumValCalculator.CalcOrganic( m_DummyStat );
		ActionSpeedOrigin = NumValCalculator.CalcActionSpeed( m_DummyStat );
		SwiftChanceOrigin = NumValCalculator.CalcSwiftChance( m_DummyStat );
		CounterChanceOrigin = (float)NumValCalculator.CalcCounterChance( m_DummyStat, Lv );
		PassOrigin = NumValCalculator.CalcPass( m_DummyStat );
		StealOrigin = NumValCalculator.CalcSteal( m_DummyStat );
	}

	public bool IsMaxLv
	{
		get
		{
			return Lv >= CurMaxLv;
		}
	}

	public ushort LimitBreakCnt { get; set; }

	public byte UpgradedValueCnt
	{
		get
		{
			return m_UpgradedValueCnt;
		}

		set
		{
			m_UpgradedValueCnt = value;

			CalcStats();
		}
	}

	public byte LvBreakCnt { get; set; }

	public bool IsUpgradable
	{
		get
		{
			// Requires a non-manager, a default max level above 1, and a combined value (Ch_Value
			// plus upgrades) below 6.
			return eChPositionExt.IsManager( CharInfo.Ch_Position ) == false && DefaultMaxLv > 1 && TotalValue < 6;
		}
	}

	public int TotalValue
	{
		get
		{
			return UpgradedValueCnt + CharInfo.Ch_Value;
		}
	}

	public float LimitBreakStatBonus
	{
		get
		{
			// Each limit break adds 10%, so three give 1.3.
			return 1.0f + LimitBreakCnt * 0.1f;
		}
	}

	public void ResetPositionBonusInfo()
	{
		SetPositionBonusInfo( null );
	}

	public void SetPositionBonusInfo( Position info )
	{
		m_PositionBonusInfo = info;
	}

	public void CheckPositionBonus( eChPosition pos, int idx )
	{
		foreach( eChExpertPosition positionSaveData in CharInfo.Positions )
		{
			// A zero entry ends the character's position list.
			if( (int)positionSaveData == 0 ) break;

			Position bonusInfo = DBManager.Instance.GetPosition( positionSaveData );
			// The first position whose positionH and positionW both match wins. If nothing
			// matches, the bonus is cleared.
			if( bonusInfo.positionH == pos && bonusInfo.positionW == idx )
			{
				m_PositionBonusInfo = bonusInfo;

				return;
			}
		}
		
		m_PositionBonusInfo = null;;
	}

	// Chain On Effects
	public void ResetChainEff()
	{
		m_ChainEffBonusInfo.ClearBonus();
		m_ChainEffList.Clear();
	}

	private void AddChainEff( eCnEffect eff )
	{
		EffectDB info = DBManager.Instance.GetEffectDB( eff );
		// HashSet.Add returns false for an effect already collected, so each effect's bonus is
		// combined once.
		if( info != null && m_ChainEffList.Add( info ) == true )
		{
			m_ChainEffBonusInfo.CombineBonus( info );
		}
	}

	public void CalcChainEff( TeamFormation userTeam, InvenCard friendCard = null, ArrayList enemyCardList = null, bool isThisCardOnUserTeam = false )
	{
		// Bonuses are cleared first so repeated calls do not stack.
		ResetChainEff();

		// 이 카드가 유저팀에 없으면 연관해서 판별X
		if( !isThisCardOnUserTeam && !userTeam.HasCard( this ) ) return;
		
		CharacterCh chInfo = DBManager.Instance.GetCharacterCh( CharInfo.Ch_Chain_Id );
		if( chInfo == null ) return;
		
		// One flag per chain mission, indexed like chInfo's missions; a mission whose flag is
		// false adds nothing.
		bool[] cmt12flag = Singleton<CharChainManager>.Instance.GetData( CharInfo.Ch_Number );
		
		for( int j = 0, cnt = chInfo.arCnMissionInfo.Length ; j < cnt ; ++j )
		{
			CnMissionInfo missionInfo = chInfo.GetMissionInfo( j );
			
			if( cmt12flag[j] == false ) continue;

			if( missionInfo == null || missionInfo.Effect == 0 ) continue;
			
			EffectDB effInfo = DBManager.Instance.GetEffectDB( missionInfo.Effect );

			bool activation = false;

			// Check - element (self by character)
			if( ( effInfo.Effect_Condition & (int)eCHAIN_ON_CONDITION.CN_CON_SELF ) == (int)eCHAIN_ON_CONDITION.CN_CON_SELF ) // 1을 이용한 조건에 여러개 설정 가능하도록
			{
				// Listed character ids are read up to the first 0. The SELF condition activates
				// when any of them matches a chain id in the user team or the friend card's chain
				// id.
				foreach( int cardID in missionInfo.Characters )
				{
					if ( cardID == 0 ) break;

					if ( userTeam.HasSameChainIDCard( cardID ) == true || ( friendCard != null && friendCard.CharInfo.Ch_Chain_Id == cardID ) )
					{
						activation = true;
						break;
					}
				}
			}

			// Check - other elements
			if( activation == false )
			{
				// Tried only when the SELF check did not activate. The TARGET condition activates
				// when a listed id matches the chain id of any non-null enemy card in the list.
				if ( enemyCardList != null && ( effInfo.Effect_Condition & (int)eCHAIN_ON_CONDITION.CN_CON_TARGET ) == (int)eCHAIN_ON_CONDITION.CN_CON_TARGET )
				{
					foreach( int cardID in missionInfo.Characters )
					{
						if ( cardID == 0 ) break;

						foreach( Card enemy in enemyCardList )
						{
							if ( enemy == null ) continue;

							if ( cardID == enemy.data.CharInfo.Ch_Chain_Id )
							{
								activation = true;
								break;
							}
						}

						if ( activation == true ) break;
					}
				}
			}

			if( activation == true ) AddChainEff( missionInfo.Effect );
		}
	}
		
	public Skill ActiveSkill
	{
		get
		{
			return DBManager.Instance.GetSkill( CharInfo.Skill_Main_ID );
		}
	}

	public Skill AceSkill
	{
		get
		{
			return DBManager.Instance.GetSkill( CharInfo.Skill_Ace_ID );
		}
	}

	public ushort MaxLimitBreakCnt
	{
		get
		{
			return (ushort)NumValCalculator.MaxLimitBreakCnt;
		}
	}

	public ushort CurMaxLv
	{
		get
		{
			if ( CharInfo == null ) return 0;

			// Max level from the combined value. DefaultMaxLv below uses only Ch_Value, so
			// upgrades raise CurMaxLv but not DefaultMaxLv.
			return NumValCalculator.CalcMaxLv( TotalValue, CharInfo.Ch_Sorttype_Enum );
		}
	}

	public bool IsLastSSSlotOpen
	{
		get
		{
			// Compares the level cap, not the current level, with 60.
			return CurMaxLv >= LAST_SLOT_OPEN_LEVEL;
		}
	}

	public ushort DefaultMaxLv
	{
		get
		{
			if ( CharInfo == null ) return 0;

			return NumValCalculator.CalcMaxLv( CharInfo.Ch_Value, CharInfo.Ch_Sorttype_Enum );
		}
	}

	public bool IsDefaultMaxLv
	{
		get
		{
			return Lv >= DefaultMaxLv;
		}
	}

	public float ExpRate
	{
		get
		{
			if ( IsMaxLv == true ) return 1.0f;
			
			// Progress within the current level. PrevReqExp 100, ReqExp 200 and Exp 150 give 0.5;
			// at max level the result is 1.
			return (float)( Exp - PrevReqExp ) / (float)( ReqExp - PrevReqExp );
		}
	}

	public void SetExtra( eChPosition ePos )
	{
		// Turns this card into the fixed extra card for the position. It resets level, experience,
		// limit breaks, the POW and TEC plus counts and favorite.
		int id = GetIDByPosition( ePos );
		ID = id;
		Lv = 1;
		Exp = 1;
		LimitBreakCnt = 0;
		POWPlusCnt = 0;
		TECPlusCnt = 0;
		Favorite = 0;
	}

	// Position, element에 해당하는 Extra 카드인지 확인
	public static bool IsExtraCardID( int nCardID, eChPosition ePos, eChElement eElement )
	{
		// Compares against the element-adjusted id from GetIDByPosition.
		return nCardID == GetIDByPosition( ePos, eElement );
	}

	public static int GetIDByPosition( eChPosition ePos )
	{
		// nID는 Character.cs에서 Key값 가져와서 넣어줌.
		switch( ePos )
		{
		case eChPosition.FW: return 10501;
		case eChPosition.MF: return 10502;
		case eChPosition.DF: return 10503;
		case eChPosition.GK: return 10504;
		}

		// Any position other than the four listed gives 0.
		return 0;
	}

	public static int GetIDByPosition( eChPosition ePos, eChElement eElement )
	{
		int nID = 0;
		switch( ePos )
		{
		case eChPosition.FW: nID = 10501; break;
		case eChPosition.MF: nID = 10502; break;
		case eChPosition.DF: nID = 10503; break;
		case eChPosition.GK: nID = 10504; break;
		}

		// The element adds a fixed offset to the position id, for example MF with wind gives 10502
		// + 2000 = 12502. Fire and unlisted elements add nothing.
		if( eChElement.fire == eElement ) nID += 0;
		else if( eChElement.electric == eElement ) nID += 1000;
		else if( eChElement.wind == eElement ) nID += 2000;
		else if( eChElement.light == eElement ) nID += 3000;
		else if( eChElement.darkness == eElement ) nID += 4000;
		return nID;
	}

	public Skill GetSpecializedSkill( int idx )
	{
		return DBManager.Instance.GetSkill( CharInfo.Skill_IDs[idx] );
	}

	public float GetPassiveSkillEffectValue( eSKEFFECT eEffect )
	{
		float ret = 0.0f;
		// Sums over every slot that has a nonzero level and an existing skill. Each effect entry
		// of the requested type adds its value at that slot's level, so two matching entries on
		// one skill both count.
		for( int i = 0 ; i < m_SpecializeLvList.Length ; ++i )
		{
			int lv = m_SpecializeLvList[i];
			Skill passive = this.GetSpecializedSkill( i );
			if( lv == 0 || passive == null ) continue;

			for( int j = 0 ; j < passive.SkEffectInfoList.Length ; ++j )
			{
				SkEffectInfo effInfo = passive.SkEffectInfoList[j];
				if( effInfo.Sk_Effect != (int)eEffect ) continue;

				ret += NumValCalculator.CalcSkillEffectValue( passive, j, 1, lv );
			}
		}

		return ret;
	}

	public Skill GetHaveSkill( int SkillId )
	{
		// A skill id unknown to the database returns null at once. Otherwise the main skill is
		// checked first, then the specialized skill ids.
		if( null == DBManager.Instance.GetSkill( SkillId ) )
			return null;
		
		if( CharInfo.Skill_Main_ID == SkillId )
		{
			return ActiveSkill;
		}
		else
		{
			for( int i = 0; i < CharInfo.Skill_IDs.Length; ++i )
			{
				if( CharInfo.Skill_IDs[i] == SkillId )
				{
					return DBManager.Instance.GetSkill( CharInfo.Skill_IDs[i] );
				}
			}
		}
		return null;
	}
}

public static class InvenCardExt
{
	/// <summary>
	/// A null card reads as handle 0, and GetPositionSafe below returns position value 0 for it.
	/// </summary>
	public static long GetHandleSafe( this InvenCard card )
	{
		return ( card == null )? 0 : card.Handle;
	}

	public static eChPosition GetPositionSafe( this InvenCard card )
	{
		return (eChPosition)( ( card == null )? 0 : (int)card.CharInfo.Ch_Position );
	}
}
