/*
 * Supplies the default targeting hooks, which add nothing, and the shared helpers subclasses use
 * to fill a caller-owned list of target cards. Some helpers read the on-screen panel: they scan
 * children named BattleCard0 onward and keep the active ones. Others read a player's m_CardList,
 * filtered by alive state or eSkillEffPos. Every helper appends to RetTarget without clearing it,
 * so two calls on one list accumulate both results.
 */
using System.Collections.Generic;
using UnityEngine;

public class SK_Tar_Base
{
	public SK_Tar_Base()
	{
	}

	/// <summary>
	/// Adds nothing unless overridden, so a subclass that keeps this default yields an empty list.
	/// </summary>
	public virtual void GetTargetList(CardSkill CardSkillEffect, ref List<Card> RetTarget)
	{

	}

	public virtual void GetTargetListOne(CardSkill CardSkillEffect, ref List<Card> RetTarget)
	{

	}

	public virtual User GetTarget(CardSkill CardSkillEffect)
	{
		return null;
	}

	public virtual bool IsTargetUser()
	{
		return true;
	}

	/// <summary>
	/// Picks one active on-screen card of the player at random and adds its Card data.
	/// </summary>
	public virtual void GetTargetListOne(User player, CardSkill CardSkillEffect, ref List<Card> RetTarget)
	{
		List<int> AliveCardList = new List<int>();
		Transform playerCardParent = CardPanelManager.Instance.GetPlayerCardsParent(player);

		for (int i = 0; i < playerCardParent.GetChildCount(); ++i)
		{
			// Requires children named BattleCard0 through BattleCard{n-1}; a missing name makes
			// Find return null, and the .gameObject access then throws.
			GameObject battleCard = playerCardParent.Find(string.Format("BattleCard{0}", i)).gameObject;
			if (battleCard.activeSelf)
			{
				AliveCardList.Add(i);
			}
		}
		// Returning here means an empty alive list is never indexed.
		if (AliveCardList.Count == 0)
			return;
		// The integer Range excludes its upper bound, so with 3 alive cards the index is 0, 1 or
		// 2.
		int index = UnityEngine.Random.Range(0, AliveCardList.Count);
		BattleCard _Card = playerCardParent.Find(string.Format("BattleCard{0}", AliveCardList[index])).GetComponent<BattleCard>();
		RetTarget.Add(_Card.m_CardInfo);
	}

	/// <summary>
	/// Adds the Card data of every active on-screen card, in child-name order.
	/// </summary>
	public virtual void GetTargetList(User player, CardSkill CardSkillEffect, ref List<Card> RetTarget)
	{
		Transform playerCardParent = CardPanelManager.Instance.GetPlayerCardsParent(player);

		for (int i = 0; i < playerCardParent.GetChildCount(); ++i)
		{
			GameObject battleCard = playerCardParent.Find(string.Format("BattleCard{0}", i)).gameObject;
			if (battleCard.activeSelf)
			{
				BattleCard _Card = battleCard.GetComponent<BattleCard>();
				RetTarget.Add(_Card.m_CardInfo);
			}
		}
	}

	/// <summary>
	/// Adds every card in m_CardList, dead ones included, in list order.
	/// </summary>
	public virtual void GetAllTargetList(User player, CardSkill CardSkillEffect, ref List<Card> RetTarget)
	{
		int nCount = player.m_CardList.Count;

		for (int i = 0; i < nCount; ++i)
		{
			Card _Card = player.m_CardList[i] as Card;
			RetTarget.Add(_Card);
		}
	}

	/// <summary>
	/// Like GetAllTargetList, but skips any card whose IsDie returns true.
	/// </summary>
	public virtual void GetAliveAllTargetList(User player, CardSkill CardSkillEffect, ref List<Card> RetTarget)
	{
		int nCount = player.m_CardList.Count;

		for (int i = 0; i < nCount; ++i)
		{
			Card _Card = player.m_CardList[i] as Card;
			if (_Card.IsDie())
				continue;
			RetTarget.Add(_Card);
		}
	}

	/// <summary>
	/// Keeps cards whose eSkillEffPos equals the skill card's, dead or alive.
	/// </summary>
	public virtual void GetSameLineTargetList(User player, Card SkillCard, ref List<Card> RetTarget)
	{
		int nCount = player.m_CardList.Count;

		for (int i = 0; i < nCount; ++i)
		{
			Card _Card = player.m_CardList[i] as Card;
			if (_Card.eSkillEffPos == SkillCard.eSkillEffPos)
				RetTarget.Add(_Card);
		}
	}

	public virtual void GetSameLineAliveTargetList(User player, Card SkillCard, ref List<Card> RetTarget)
	{
		int nCount = player.m_CardList.Count;

		for (int i = 0; i < nCount; ++i)
		{
			Card _Card = player.m_CardList[i] as Card;
			if (_Card.IsDie())
				continue;

			if (_Card.eSkillEffPos == SkillCard.eSkillEffPos)
				RetTarget.Add(_Card);
		}
	}

	/// <summary>
	/// Filters on an explicit position rather than the skill card's own, so callers can target
	/// another line.
	/// </summary>
	public virtual void GetLineTargetList(User player, eSKILL_EFF_POS eSkillEffectPos, ref List<Card> RetTarget)
	{
		int nCount = player.m_CardList.Count;

		for (int i = 0; i < nCount; ++i)
		{
			Card _Card = player.m_CardList[i] as Card;
			if (_Card.eSkillEffPos == eSkillEffectPos)
				RetTarget.Add(_Card);
		}
	}

	public virtual void GetLineAliveTargetList(User player, eSKILL_EFF_POS eSkillEffectPos, ref List<Card> RetTarget)
	{
		int nCount = player.m_CardList.Count;

		for (int i = 0; i < nCount; ++i)
		{
			Card _Card = player.m_CardList[i] as Card;
			if (_Card.IsDie())
				continue;

			if (_Card.eSkillEffPos == eSkillEffectPos)
				RetTarget.Add(_Card);
		}
	}

	/// <summary>
	/// Collects the active on-screen cards, then adds the line-push card only while its LinePush
	/// flag is set.
	/// </summary>
	public virtual void GetCurLineTargetList(User player, ref List<Card> RetTarget)
	{
		Transform playerCardParent = CardPanelManager.Instance.GetPlayerCardsParent(player);

		for (int i = 0; i < playerCardParent.GetChildCount(); ++i)
		{
			GameObject battleCard = playerCardParent.Find(string.Format("BattleCard{0}", i)).gameObject;
			if (battleCard.activeSelf)
			{
				BattleCard _Card = battleCard.GetComponent<BattleCard>();
				// A child without a BattleCard component is skipped here.
				if (null != _Card)
					RetTarget.Add(_Card.m_CardInfo);
			}
		}

		BattleCard _lineCard = CardPanelManager.Instance.GetLinePushCard(player);
		if (null != _lineCard)
		{
			if (_lineCard.LinePush)
				RetTarget.Add(_lineCard.m_CardInfo);
		}
	}

	/// <summary>
	/// True only when the skill's effect at index is SK_Eff_IncHP or SK_Eff_IncRateHP; index must
	/// lie within SkEffectInfoList.
	/// </summary>
	public bool IsUserTargetSkill(CardSkill CardSkillEffect, int index)
	{
		Skill skill = DBManager.Instance.GetSkill(CardSkillEffect.SkillId);
		switch ((eSKEFFECT)skill.SkEffectInfoList[index].Sk_Effect)
		{
			case eSKEFFECT.SK_Eff_IncHP:
			case eSKEFFECT.SK_Eff_IncRateHP:
				return true;
		}
		return false;
	}

}
