/*
 * Shows a live battle status panel for the user player, with the upcoming action order, the skills
 * still cooling down, and a per-line team roster. CreateTeamInfoItem must run first. It creates
 * one item per formation card and stores them in arTeamInfoItemList, which UpdateTeamInfo and
 * InitTeamInfoByLineMove read by line index. Each FixedUpdate rebuilds ActionSpeedList from
 * CardPanelManager's action order and SkillCoolTimeList from the user's cards, then refreshes the
 * fixed slot objects. When the user's m_CurrentPosition changes, the team items are reinitialised
 * before that refresh. Team items take their order number from a card's index in ActionSpeedList.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BattlePresentSituationPopup : MonoBehaviour
{
	
	public GameObject PrefabPresentSituation;
	
	/// <summary>
	/// Slots for the leading cards of ActionSpeedList, one per element; slots beyond the list's
	/// count are hidden.
	/// </summary>
	public GameObject[] arActionSpeedObject = new GameObject[5];
	
	public GameObject[] arSkillCoolTimeObject = new GameObject[7];
	
	public Transform[] arTeamInfoTransform = new Transform[4];
	/// <summary>
	/// Holds one array per formation line, in line order 0 to 3, filled by CreateTeamInfoItem.
	/// UpdateTeamInfo indexes it directly, so it must be populated before the first FixedUpdate.
	/// </summary>
	public List<Transform[]> arTeamInfoItemList = new List<Transform[]>();
	
	/// <summary>
	/// Horizontal distance between neighbouring team items in local units.
	/// </summary>
	const float c_fItemSpace = 110.0f;
	
	public List<Card> ActionSpeedList = new List<Card>();
	
	public List<Card> SkillCoolTimeList = new List<Card>();
	
	/// <summary>
	/// Last seen user line position, compared every FixedUpdate to detect a line move.
	/// </summary>
	private eBATTLEPLAY_POSITION m_CurPosition;
	
	public void CreateTeamInfoItem()
	{
		User User = Singleton<BattleInfo>.Instance.UserPlayer;
		
		int nCardIndex = 0;
		for( int i = 0; i < 4; i++ )
		{
			int nCardCount = User.GetFormationCardCont( ( eBATTLEPLAY_POSITION )i );
			
			float fFirstX = UIUtil.GetFirstPositionByCenterAlign( 0, c_fItemSpace, nCardCount, 0f);
			
			Transform[] arItem = new Transform[ nCardCount ];
			arTeamInfoItemList.Add( arItem );
			
			for( int j = 0 ; j < nCardCount ; j++ )
			{
				GameObject GObject = NGUITools.AddChild( arTeamInfoTransform[i].gameObject, PrefabPresentSituation );
				
				// Items step right from the centred start. Example: j = 2 gives x = fFirstX + 220.
				GObject.transform.localPosition = Vector3.right * ( fFirstX + c_fItemSpace * j );

				Card CardInfo = User.GetCard( nCardIndex );
				GObject.GetComponent<CBattlePresentSituationItem>().CardInfo = CardInfo;
				
				arItem[ j ] = GObject.transform;
				
				nCardIndex++;
			}
		}
	}
	
	private void OnEnable()
	{
		// Snapshot on enable, so the first FixedUpdate does not treat the current line as a move.
		m_CurPosition = Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition;
	}
	
	private void FixedUpdate()
	{
		if (m_CurPosition != Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition)
		{
			// This runs before UpdatePresentSituation, so it sees ActionSpeedList as sorted on the
			// previous tick.
			InitTeamInfoByLineMove();

			m_CurPosition = Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition;
		}

		UpdatePresentSituation();
	}
	
	public void UpdatePresentSituation()
	{
		SortActionSpeedList();
		SortSkillCoolTimeList();
		
		UpdateActionSpeedInfo();
		UpdateSkillCoolTimeInfo();
		UpdateTeamInfo();
	}
	
	void SortActionSpeedList()
	{
		// The list is cleared before the null check. When CardPanelManager is unavailable it stays
		// empty, all speed slots hide and team order numbers become 0.
		ActionSpeedList.Clear();
		if (CardPanelManager.Instance == null || CardPanelManager.Instance.m_ActionOrderList == null)
			return;
		foreach( Card CardInfo in CardPanelManager.Instance.m_ActionOrderList )
		{
			// Only the user player's cards are listed; the rival's entries in the action order are
			// dropped.
			if( !CardInfo.IsUserPlayerCard() )
				continue;
			
			ActionSpeedList.Add( CardInfo );
		}
		
		ActionSpeedList.Sort( SortByATB );
	}
	
	void SortSkillCoolTimeList()
	{
		SkillCoolTimeList.Clear();
		
		foreach( Card CardInfo in Singleton<BattleInfo>.Instance.UserPlayer.m_CardList )
		{
			// Cards without a skill (MaxSkillATB 0) and cards whose IsValidSkillATB is true are
			// left out, so only skills still cooling down are shown.
			if( CardInfo.MaxSkillATB == 0 )
				continue;
			if( CardInfo.IsValidSkillATB() )
				continue;
			
			SkillCoolTimeList.Add( CardInfo );
		}
		
		SkillCoolTimeList.Sort( SortByCoolTime );
	}
	
	void UpdateActionSpeedInfo()
	{
		for( int i = 0 ; i < arActionSpeedObject.Length ; i++ )
		{
			GameObject SpeedObject = arActionSpeedObject[i];
			
			if( i >= ActionSpeedList.Count )
			{
				SpeedObject.SetActive( false );
				continue;
			}
			
			SpeedObject.SetActive( true );
			
			Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr( SpeedObject.transform.Find("SprThumbnail").GetComponent<UISprite>(), ActionSpeedList[i].data, true);
		}
	}
	
	void UpdateSkillCoolTimeInfo()
	{
		UILabel TimeLabel = null;
		UILabel TimeTypeLabel = null;
		for( int i = 0 ; i < arSkillCoolTimeObject.Length ; i++ )
		{
			GameObject CoolTimeObject = arSkillCoolTimeObject[i];
			
			if( i >= SkillCoolTimeList.Count )
			{
				CoolTimeObject.SetActive( false );
				continue;
			}

			Card CardInfo = SkillCoolTimeList[i];
			if( CardInfo.MaxSkillATB == 0 )
				CoolTimeObject.SetActive( false );
			else
			{
				CoolTimeObject.SetActive( true );
				
				Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr( CoolTimeObject.transform.Find("SprThumbnail").GetComponent<UISprite>(), CardInfo.data, true);
				
				TimeLabel = CoolTimeObject.transform.Find("LabelTime").GetComponent<UILabel>();
				TimeTypeLabel = CoolTimeObject.transform.Find("LabelTimeType").GetComponent<UILabel>();
				
				string szType = string.Empty;
				// GetCoolTimeString returns the amount and fills szType through ref, which then
				// goes to the separate type label.
				TimeLabel.text = BattlePlayManager.Instance.GetCoolTimeString(CardInfo.SkillATB, CardInfo.MaxSkillATB, ref szType).ToString();
				TimeTypeLabel.text = szType;
			}
		}
	}
	
	void UpdateTeamInfo()
	{
		User User = Singleton<BattleInfo>.Instance.UserPlayer;
		
		int nCardIndex = 0;
		
		eBATTLEPLAY_POSITION UserPosition = Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition;
		
		for( int i = 0; i < 4; i++ )
		{
			int nCardCount = User.GetFormationCardCont( ( eBATTLEPLAY_POSITION )i );
			
			eBATTLEPLAY_POSITION CardPosition = (eBATTLEPLAY_POSITION)i;
			
			// Computed once per line, since all cards of a line share the same line position.
			bool bSameLinePosition = IsSameLine(UserPosition, CardPosition);
			
			Transform[] arItem = arTeamInfoItemList[i];
			for( int j = 0 ; j < nCardCount ; j++ )
			{
				Card CardInfo = User.GetCard( nCardIndex );
				
				int SortIndex = GetSortIndex(CardInfo);
				
				// Order numbers are 1-based. A card third in ActionSpeedList shows 3, and a card
				// absent from it gets -1 + 1 = 0.
				arItem[ j ].GetComponent<CBattlePresentSituationItem>().UpdateItemInfo(bSameLinePosition, (SortIndex + 1));

				nCardIndex++;
			}
		}
	}
	
	void InitTeamInfoByLineMove()
	{
		User User = Singleton<BattleInfo>.Instance.UserPlayer;
		
		int nCardIndex = 0;
		
		eBATTLEPLAY_POSITION UserPosition = Singleton<BattleInfo>.Instance.UserPlayer.m_CurrentPosition;
		
		for( int i = 0; i < 4; i++ )
		{
			int nCardCount = User.GetFormationCardCont( ( eBATTLEPLAY_POSITION )i );
			
			eBATTLEPLAY_POSITION CardPosition = (eBATTLEPLAY_POSITION)i;
			
			bool bSameLinePosition = IsSameLine(UserPosition, CardPosition);
			
			Transform[] arItem = arTeamInfoItemList[i];
			for( int j = 0 ; j < nCardCount ; j++ )
			{
				Card CardInfo = User.GetCard( nCardIndex );
				
				int SortIndex = GetSortIndex(CardInfo);
				
				// Same traversal as UpdateTeamInfo, but it calls the item's line-move initialiser
				// instead of its per-tick update.
				arItem[ j ].GetComponent<CBattlePresentSituationItem>().InitTeamInfoByLineMove(bSameLinePosition, (SortIndex + 1));
				
				nCardIndex++;
			}
		}
	}
	
	bool IsSameLine(eBATTLEPLAY_POSITION UserPosition, eBATTLEPLAY_POSITION CardPosition)
	{
		// Equal positions match, and goalkeeper cards also count as on the user's line when the
		// user is at POS_DF.
		if (UserPosition == CardPosition)
			return true;
		else if (UserPosition == eBATTLEPLAY_POSITION.POS_DF && CardPosition == eBATTLEPLAY_POSITION.POS_GK)
			return true;
		else
			return false;
	}
	
		
	int SortByATB( Card A, Card B )
	{
		// Line-push cards come first and dead cards last. Otherwise higher ATB goes first; for
		// example, A at 80 and B at 60 returns -1. Two line-push cards, or two dead ones, compare
		// as equal without checking anything further.
		if (A.LinePush && B.LinePush)
			return 0;
		
		if (A.LinePush )
			return -1;
		if (B.LinePush)
			return 1;
		
		if( A.IsDie() && B.IsDie() )
			return 0;
		
		if( A.IsDie() )
			return 1;
		
		if( B.IsDie() )
			return -1;
		
		if( A.ATB > B.ATB )
			return -1;
		
		if( B.ATB > A.ATB )
			return 1;
		
		// For an ATB tie where either card is at max ATB, the order is left to CardPanelManager's
		// own comparer.
		if (A.IsMaxATB() || B.IsMaxATB())
		{
			return CardPanelManager.Instance.SortActionOrderList(A, B);
		}
		
		// For other ATB ties, the earlier position in m_ActionOrderList wins.
		int nCardPanelAIndex = GetCardPanelSortIndex(A);
		int nCardPanelBIndex = GetCardPanelSortIndex(B);
		if (nCardPanelAIndex == nCardPanelBIndex)
			return 0;
		if (nCardPanelAIndex < nCardPanelBIndex)
			return -1;
		if (nCardPanelBIndex < nCardPanelAIndex)
			return 1;
		
		return 0;
	}

	private int GetCardPanelSortIndex(Card CardInfo)
	{
		for (int i = 0; i < CardPanelManager.Instance.m_ActionOrderList.Count; ++i)
		{
			if (CardInfo == CardPanelManager.Instance.m_ActionOrderList[i])
			{
				return i;
			}
		}
		
		// Cards not found get 100, which places them after the listed cards for any list shorter
		// than that.
		return 100;
	}
	

	int SortByCoolTime( Card A, Card B )
	{
		// Remaining cooldown is max minus current. Example: A at 7/10 leaves 3 and B at 2/10
		// leaves 8, so A sorts first.
		int nACoolTIme = A.MaxSkillATB - A.SkillATB;
		int nBCoolTIme = B.MaxSkillATB - B.SkillATB;
		
		// Cards with no skill are placed after those that have one.
		if( A.MaxSkillATB == 0 && B.MaxSkillATB == 0 )
			return 1;
		
		if( A.MaxSkillATB == 0 )
			return 1;
		
		if( B.MaxSkillATB == 0 )
			return -1;
		
		if( nACoolTIme < nBCoolTIme )
			return -1;
		
		if( nACoolTIme > nBCoolTIme )
			return 1;
		
		return 0;
	}
	

	int GetSortIndex(Card CardInfo)
	{
		for( int i = 0 ; i < ActionSpeedList.Count ; i++ )
		{
			if( ActionSpeedList[i] == CardInfo )
				return i;
		}
		
		// -1 marks a card missing from ActionSpeedList; callers add 1 to it.
		return -1;
	}
}
