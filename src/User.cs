/*
 * Holds one side's battle state: cards ordered by formation line, chosen elements, a clamped
 * battle-spirits gauge, skill-driven HP increase values and the on-screen battle log objects.
 * SetCardList must run before any formation lookup, because it stores the cards, clears the logs
 * and builds the per-line counts that GetFormationCard and the count getters index with. The
 * per-tick and pre-battle methods loop over every card and hand the work to Card or
 * BattleSkillManager. Log entries in m_LogList are tweened into a stack and destroyed, and dropped
 * from that list, when their alpha tween ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class User
{
	/// <summary>
	/// Only AddSelectElementList checks this cap; adds beyond it are ignored without notice.
	/// </summary>
	public const int c_MaxElements = 8;
	
	/// <summary>
	/// Holds Card objects; formation lookups assume they are stored line by line in the order of
	/// m_FormationList.
	/// </summary>
	public ArrayList m_CardList					= null;

	public eBATTLEPLAY_POSITION m_CurrentPosition = eBATTLEPLAY_POSITION.POS_MF;
	
	/// <summary>
	/// Index 0 is x and index 1 is y; UpdateLogItemPosition reads both arrays to place log entries.
	/// </summary>
	public float[] m_fLogStartPos				= new float[2];
	public float[] m_fLogEndPos					= new float[2];
	public float c_fLogMoveTime					= 0.3f;
	/// <summary>
	/// Card count per formation line, filled by SetFormationListByType; for f334 it is [4, 3, 3,
	/// 1].
	/// </summary>
	private List<int> m_FormationList			= new List<int>();
	public FormationType m_Formation;
	public string m_strName;
	public bool MoveLog							= false;
	public List<GameObject> m_LogList			= new List<GameObject>();
	public float m_fEndHidePosY					= 0.0f;
	public float m_fLogSpace;

	private eRESULT_ELEMENT eRetElement			= eRESULT_ELEMENT.MAX;
	private List<eChElement> m_SelectElementList= new List<eChElement>();
	private int m_nBattleSpirits				= 0;
	private int m_nIncHPBySkill					= 0;
	private float m_fIncRateHPBySkill			= 0;

	/// <summary>
	/// Indexed by ActiveIncHPSkillCount through GetActiveSkillCountDecRate; the last entry is used
	/// for every count from its length up.
	/// </summary>
	public float[] ActiveIncHPSkillDecRate		= new float[] { 0.0f, 0.3f, 0.6f, 0.75f, 0.85f, 0.9f };
	public int ActiveIncHPSkillCount { get; set; }

	public User()
	{
		m_CardList				= new ArrayList();
		m_FormationList			= new List<int>();
		m_LogList				= new List<GameObject>();

		m_CurrentPosition		= eBATTLEPLAY_POSITION.POS_MF;
		ActiveIncHPSkillCount	= 0;
	}
	public eRESULT_ELEMENT RetElement
	{
		get{return eRetElement;}
		set{eRetElement = value;}
	}
	public int BattleSpirits
	{
		get{return m_nBattleSpirits;}
		// Clamped to 0..300, so setting 350 stores 300 and setting -5 stores 0.
		set
		{
			m_nBattleSpirits = value;
			if (m_nBattleSpirits >= 300)
				m_nBattleSpirits = 300;
			else if (m_nBattleSpirits < 0)
				m_nBattleSpirits = 0;
		}
	}
	public List<eChElement> SelectElementList
	{
		get{return m_SelectElementList;}
		set{m_SelectElementList = value;}
	}
	public int IncHPBySkill
	{
		get{return m_nIncHPBySkill;}
		set{m_nIncHPBySkill = value;}
	}

	public float IncRateHPBySkill
	{
		get{return m_fIncRateHPBySkill;}
		set{m_fIncRateHPBySkill = value;}
	}

	public void InitUserPosition()
	{
		m_CurrentPosition = eBATTLEPLAY_POSITION.POS_MF;
	}

	public void SetCardList(ArrayList CardList, FormationType type)
	{
		m_CardList.Clear();
		m_LogList.Clear();
		// Keeps the caller's ArrayList reference rather than a copy, so later changes to it are
		// seen here.
		m_CardList = CardList;
		m_Formation = type;
		SetFormationListByType(type);
		// Each card learns its owner's side (Player or Enemy) and starts with empty effect lists.
		foreach (Card card in m_CardList)
			card.Init(GetType());
	}

	/// <summary>
	/// A type not matched by a case leaves the list empty, and formation lookups then throw on
	/// index 0.
	/// </summary>
	private void SetFormationListByType(FormationType type)
	{
		m_FormationList.Clear();
		switch(type)
		{
		case FormationType.f334:
			m_FormationList.Add( 4 );
			m_FormationList.Add( 3 );
			m_FormationList.Add( 3 );
			m_FormationList.Add( 1 );
			break;
		case FormationType.f343:
			m_FormationList.Add( 3 );
			m_FormationList.Add( 4 );
			m_FormationList.Add( 3 );
			m_FormationList.Add( 1 );
			break;
		case FormationType.f433:
			m_FormationList.Add( 3 );
			m_FormationList.Add( 3 );
			m_FormationList.Add( 4 );
			m_FormationList.Add( 1 );
			break;
		}
	}
	
	/// <summary>
	/// The offset is the sum of the counts of all lines before LineIndex; with f334, (int)LineIndex
	/// 2 and nIndex 1 give 4 + 3 + 1 = card 8.
	/// </summary>
	public Card GetFormationCard(eBATTLEPLAY_POSITION LineIndex, int nIndex = 0)
	{
		int iPos = 0;
		for(int iCount = 0; iCount < (int)LineIndex; iCount++)
		{
			iPos = iPos + m_FormationList[ iCount ];
		}	
		
		return (Card)m_CardList[ (iPos + nIndex) ];
	}

	/// <summary>
	/// Inclusive sum up to LineIndex; with f334 and (int)LineIndex 1 it returns 4 + 3 = 7.
	/// </summary>
	public int GetFormationTotalCount(eBATTLEPLAY_POSITION LineIndex)
	{
		int Count = 0;
		for (int i = 0; i <= (int)LineIndex; i++)
		{
			Count = Count + m_FormationList[i];
		}

		return Count;
	}
	
	public int GetFormationCardCont(eBATTLEPLAY_POSITION LineIndex)
	{
		return m_FormationList[(int)LineIndex];
	}	

	/// <summary>
	/// Other cards' isAce flags are not cleared, so GetAceCard returns the first flagged card in
	/// list order.
	/// </summary>
	public void SetAceCard(int nIndex)
	{
		Card cTmpCard = (Card)m_CardList[ nIndex ];
		cTmpCard.isAce = true;
	}

	public Card GetAceCard()
	{
		foreach(Card CurCard in m_CardList)
		{
			if(CurCard.isAce)
			{
				return CurCard;
			}
		}

		return null;
	}

	public Card GetFriendCard()
	{
		foreach(Card CurCard in m_CardList)
		{
			if(CurCard.eHelpCard == eHELPCARD.FRIEND)
			{
				return CurCard;
			}
		}

		return null;
	}

	public void SetMaxMatchPoint(int nMaxMatchPoint)
	{
		foreach(Card CurCard in m_CardList)
		{
			CurCard.MaxMatchPoint = nMaxMatchPoint;
		}
	}

	public Card GetCard(int nIndex)
	{
		return (Card)m_CardList[ nIndex ];
	}
	
	/// <summary>
	/// Starting at -1 lets any card with a point of zero or more win; on a tie the earlier card is
	/// kept. An empty list throws at index 0.
	/// </summary>
	public Card GetHighPointCard()
	{
		int nMaxPoint = -1;
		Card cRetCard = (Card)m_CardList[ 0 ];
		
		foreach(Card cardCurrent in m_CardList)
		{
			if(cardCurrent.Point > nMaxPoint)
			{
				nMaxPoint = cardCurrent.Point;
				cRetCard = cardCurrent;
			}
		}
		
		return cRetCard;
	}
	
	/// <summary>
	/// Sorts a copy in descending Point order. With bExceptExtra, cards whose data.UserHandle is 0
	/// are removed, and i-- re-checks the item that shifted into the removed slot.
	/// </summary>
	public System.Collections.ArrayList GetHighPointCards(bool bExceptExtra = false)
	{
		ArrayList CurCardList = new ArrayList(m_CardList);
		CurCardList.Sort(new CardPointComparer());
		
		int i = 0;
		if (bExceptExtra)
		{
			for (; i < CurCardList.Count; i++)
			{
				Card card = (Card)CurCardList[i];
				if (card.data.UserHandle == 0)
				{
					CurCardList.RemoveAt(i--);
				}
			}
		}

		return CurCardList;
	}

	// 유저의 카드들이 가진 총 카드 포인트를 계산한다.
	public int GetAllCardPoint()
	{
		int Point = 0;

		foreach(Card CurCard in m_CardList)
		{
			Point = Point + CurCard.Point;
		}

		return Point;
	}

	public void AddSelectElementList(eChElement element)
	{
		if (SelectElementList.Count >= c_MaxElements)
			return;
		
		SelectElementList.Add(element);
	}
	
	public void ClearSelectElementList()
	{
		SelectElementList.Clear();
	}

	/// <summary>
	/// SkillATB grows for every card, dead or alive. Dead cards try ProcRebirth instead of
	/// regaining HP. Living cards gain Mental HP and count BlackOutTick down, and their panel
	/// status is refreshed on the tick it reaches zero.
	/// </summary>
	public void IncCardsHPByATBTick()
	{
		foreach(Card cardCurrent in m_CardList)
		{
			// 스킬 쿨타임 증가.
			cardCurrent.SkillATB++;
			if (cardCurrent.IsDie())
				cardCurrent.ProcRebirth();
			else
			{
				cardCurrent.HP += cardCurrent.Mental;
				if (cardCurrent.BlackOutTick > 0)
				{
					cardCurrent.BlackOutTick--;

					BattleCard pTarCardPanel = CardPanelManager.Instance.GetBattleCard(this, cardCurrent);
					if (pTarCardPanel != null)
					{
						// 상태 이상을 해제하 위해
						if (cardCurrent.BlackOutTick <= 0)
						{
							// Black out off
							pTarCardPanel.UpdateStatus();
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// In the tutorial ATB is fixed at ActionSpeed * 15. Otherwise Random.Range on ints gives
	/// 1..1199, and a positive MinRateATB overrides it, e.g. 0.5 gives 1500.
	/// </summary>
	public void AllCardsInitRandomATB()
	{
		foreach(Card cardCurrent in m_CardList)
		{
			if (TutorialManager.CreateInstance)
				cardCurrent.ATB = cardCurrent.ActionSpeed * 15;
			else
			{
				int maxActionRate = 1200;
				cardCurrent.ATB = Random.Range(1, maxActionRate);

				// ATB초기화 비율
				if (cardCurrent.MinRateATB > 0f)
				{
					cardCurrent.ATB = (int)(cardCurrent.MinRateATB * 3000f);
				}
			}
		}
	}

	/// <summary>
	/// Pre-charges the skill gauge so the first skill use waits Sk_Cool_First round ticks; e.g.
	/// MaxSkillATB 1000, tick 15, cooldown 10 gives SkillATB 850. Without BattlePlayManager a tick
	/// of 15 is assumed.
	/// </summary>
	public void SetAllCardsInitSkillATB()
	{
		foreach (Card cardCurrent in m_CardList)
		{
			// 액티브 스킬이 없다면 쿨타임은 설정할 필요가 없다.
			if (cardCurrent.data.ActiveSkill == null)
				continue;

			if (BattlePlayManager.Instance != null)
			{
				int nInitSkillATBValue = BattlePlayManager.Instance.IncRoundTick * cardCurrent.data.ActiveSkill.Sk_Cool_First;
				cardCurrent.SkillATB = cardCurrent.MaxSkillATB - nInitSkillATBValue;
			}
			else
			{
				int nInitSkillATBValue = 15 * cardCurrent.data.ActiveSkill.Sk_Cool_First;
				cardCurrent.SkillATB = cardCurrent.MaxSkillATB - nInitSkillATBValue;
			}
		}
	}
	
	public void AllCardsUsedSKEffectClear()
	{
		foreach (Card cardCurrent in m_CardList)
		{
			cardCurrent.UsedSKEffectClear();
		}
	}

	public void AllCardsEndEffectCountSkillClear()
	{
		foreach (Card cardCurrent in m_CardList)
		{
			cardCurrent.AllCardsEndEffectCountSkillClear();
		}
	}

	public void InitAllCardsBeforeBattleStart()
	{
		foreach(Card cardCurrent in m_CardList)
		{
			cardCurrent.InitBeforBattleStart();
		}
		ActiveIncHPSkillCount = 0;	// 유저 초기화시 같이 초기화;
	}

	public void CreateStartPassiveSkill()
	{
		foreach(Card cardCurrent in m_CardList)
		{
			// BATTLE_START시 발동되어야하는 패시브 스킬을 참조해준다.
			if(BattleSkillManager.Instance.IsHavePassiveSkill(cardCurrent, eSKCONDITION.SK_Con_StartBonusATB ))
			{
				BattleSkillManager.Instance.CreateTimingPassiveSkill(cardCurrent, eSKCONDITION.SK_Con_StartBonusATB);
			}

			// BATTLE_START시 발동된 지속발동각소 스킬 비주얼 카드에 적용.
			if(BattleSkillManager.Instance.IsHaveActiveEffectCountSkill(cardCurrent, eSKCONDITION.SK_Con_StartBonusATB))
			{
				BattleSkillManager.Instance.ProcActiveSkillEffectCount(cardCurrent, eSKCONDITION.SK_Con_StartBonusATB);	
			}
		}
	}

	/// <summary>
	/// Works on the player that owns the finished tween, not necessarily this one. list[0] gets the
	/// largest offset (EndIndex * m_fLogSpace) above the end point and the last entry sits at it;
	/// e.g. 3 logs with space 40 give offsets 80, 40 and 0. StartPos adds a second Vector3.back, so
	/// entries sit one unit further back than EndPos.
	/// </summary>
	public virtual void UpdateLogItemPosition(UITweener tween)
	{
		((CSwitchOnOff2)tween.GetComponent<CSwitchOnOff2>()).enabled = true;
		Log_Base CBattleLogBase = tween.GetComponent<Log_Base>();
		CBattleLogBase.m_player.MoveLog	= false;
		
		if(CBattleLogBase.m_player.m_LogList.Count == 1)
		{
			return;
		}

		// Log, Slide In
		int EndIndex = CBattleLogBase.m_player.m_LogList.Count - 1;
		int startIndex = 0;

		for(int i = EndIndex; i >= 0 ; i--)
		{
			GameObject newLog = CBattleLogBase.m_player.m_LogList[startIndex];

			Vector3 EndPos = Vector3.right * CBattleLogBase.m_player.m_fLogEndPos[0] + Vector3.up * CBattleLogBase.m_player.m_fLogEndPos[1] + Vector3.back;
			Vector3 StartPos = EndPos + ( Vector3.up * ((float)i * CBattleLogBase.m_player.m_fLogSpace) ) + Vector3.back;

			TweenPosition Position = TweenPosition.Begin(newLog, c_fLogMoveTime, StartPos);		
			// Clears the position tween's finish callback so this method does not run again when
			// the entries finish sliding.
			Position.onFinished = null;

			// Only entries whose fade is not yet running get a fade started and an end handler
			// attached.
			if (newLog.GetComponent<TweenAlpha>().enabled == false)
			{
				newLog.GetComponent<TweenAlpha>().Play(true);
				newLog.GetComponent<TweenAlpha>().Reset();
				
				newLog.GetComponent<TweenAlpha>().onFinished = delegate(UITweener tweenalpha)
				{
					EndTweenAlpha(tweenalpha, CBattleLogBase.m_player);
				};
			}

			startIndex++;
		}
	}

	/// <summary>
	/// Removes the entry from that player's list before destroying it, so later layout passes no
	/// longer include it.
	/// </summary>
	private void EndTweenAlpha(UITweener tween, User player)
	{
		GameObject gameObj = tween.transform.gameObject;
		player.m_LogList.Remove(gameObj);
		BattleLogManager.Instance.DestroyLog(gameObj);
	}
	
	public void AllCardsClearEffectShow()
	{
		foreach ( Card cardCurrent in m_CardList)
		{
			cardCurrent.ClearEffectShow();
		}
	}

	/// <summary>
	/// ActiveIncHPSkillCount 2 gives 0.6; a count of 9 gives the last value, 0.9.
	/// </summary>
	public float GetActiveSkillCountDecRate()
	{
		if (ActiveIncHPSkillCount >= ActiveIncHPSkillDecRate.Length)
			return ActiveIncHPSkillDecRate[ActiveIncHPSkillDecRate.Length - 1];
		return ActiveIncHPSkillDecRate[ActiveIncHPSkillCount];
	}
	
	/// <summary>
	/// Removes effects whose skill has Sk_sustainment_time 0, except ace skills, active skills with
	/// Sk_condition1 44 or 45, and every effect on ExceptionCard. j advances only when an effect is
	/// kept, since a removal shifts the next effect into slot j.
	/// </summary>
	public void ClearRemainSkillEffect(Card ExceptionCard = null)
	{
		for( int i = 0; i < m_CardList.Count; ++i )
		{
			Card TargetCard = (Card)m_CardList[ i ];
			
			if(TargetCard ==  ExceptionCard)
			{
				continue;
			}
			
			int j = 0;
			while(j < TargetCard.ListSKEffect.Count)
			{
				Skill SkillInfo = DBManager.Instance.GetSkill(TargetCard.ListSKEffect[j].SkillId);
				
				if(SkillInfo.Sk_Type == eSkType.ace)
				{
					j++;
					continue;
				}
				
				if(SkillInfo.Sk_Type == eSkType.active)
				{
					if((SkillInfo.Sk_condition1 == 44) || (SkillInfo.Sk_condition1 == 45))
					{
						j++;
						continue;
					}	
				}
				
				if(SkillInfo.Sk_sustainment_time == 0)
				{
					TargetCard.ListSKEffect.Remove( TargetCard.ListSKEffect[j] );
				}
				else
				{
					j++;
				}
			}
		}
	}
	public void CreatePassiveSkillByTick()
	{
		for( int i = 0; i < m_CardList.Count; ++i )
		{
			Card TargetCard = (Card)m_CardList[ i ];
			TargetCard.CreatePassiveSkillByTick();
		}
	}

	/// <summary>
	/// Only cards flagged with MustInitIncATKByPass have IncATKByPass reset to 0, and their flag is
	/// cleared.
	/// </summary>
	public void MustInitIncByPass()
	{
		for(int i = 0; i < m_CardList.Count; ++i )
		{
			Card TargetCard = (Card)m_CardList[ i ];
			if (TargetCard.MustInitIncATKByPass == true)
			{
				TargetCard.MustInitIncATKByPass = false;
				TargetCard.IncATKByPass = 0;
			}
		}
	}

	/// <summary>
	/// Returns cardY minus cardX, so ArrayList.Sort orders cards by descending Point; the order of
	/// ties is not guaranteed.
	/// </summary>
	class CardPointComparer : IComparer
	{
		public int Compare(object x, object y)
		{
			Card cardX = (Card)x;
			Card cardY = (Card)y;

			return (cardY.Point - cardX.Point);
		}
	}
}
