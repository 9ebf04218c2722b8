using UnityEngine;

/// <summary>
/// 숫자 값을 계산하는 역할.
/// </summary>
public static class NumValCalculator
{
	public static int MaxLimitBreakCnt
	{
		get
		{
			return 5;
		}
	}

	/// <summary>
	/// 재화 기본능력치 최대치.
	/// </summary>
	public static int MaxBasicStatValue
	{
		get
		{
			return 350;
		}
	}

	//캐릭터의 최대 레벨
	public static int CalcAbsoluteMaxLv(Character charInfo)
	{
		return 60;
	}

	//타입에 따른 최대 레벨 값
	public static ushort CalcMaxLv(int value, eChSortType sortType = eChSortType.PLAYER)
	{
		// Special cards stay at level 1. Other types get ten levels per value, so value 4 gives
		// 40.
		if (sortType == eChSortType.SPECIAL_CARD)
			return 1;

		return (ushort)(value * 10);
	}

	/// <summary>
	/// 위력 수치 계산을 수행합니다.
	/// </summary>
	/// <param name="curLv">현재 레벨</param>
	/// <param name="charInfo">캐릭터 정보</param>
	/// <param name="upgCnt">업그레이드 횟수 0~36</param>
	/// <returns></returns>
	public static int CalcPOW(int curLv, Character charInfo, byte upgCnt)
	{
		// Upgrades raise the value fed to GetMinStatRate, so each one moves the minimum stat
		// toward its full amount until the total reaches 6.
		return CalcStat(curLv, CalcAbsoluteMaxLv(charInfo), charInfo.Ch_MinPOW, charInfo.Ch_MaxPOW, charInfo.Ch_Growtype, charInfo.Ch_Value + upgCnt);
	}

	/// <summary>
	/// 테크닉 수치 계산을 수행합니다.
	/// </summary>
	/// <param name="curLv">현재 레벨</param>
	/// <param name="charInfo">캐릭터 정보</param>
	/// <param name="upgCnt">업그레이드 횟수 0~36</param>
	/// <returns></returns>
	public static int CalcTEC(int curLv, Character charInfo, byte upgCnt)
	{
		return CalcStat(curLv, CalcAbsoluteMaxLv(charInfo), charInfo.Ch_MinTEC, charInfo.Ch_MaxTEC, charInfo.Ch_Growtype, charInfo.Ch_Value + upgCnt);
	}

	/// <summary>
	/// 피지컬 수치 계산을 수행합니다.
	/// </summary>
	/// <param name="curLv">현재 레벨</param>
	/// <param name="charInfo">캐릭터 정보</param>
	/// <param name="upgCnt">업그레이드 횟수 0~36</param>
	/// <returns></returns>
	public static int CalcPHY(int curLv, Character charInfo, byte upgCnt)
	{
		return CalcStat(curLv, CalcAbsoluteMaxLv(charInfo), charInfo.Ch_MinPHY, charInfo.Ch_MaxPHY, charInfo.Ch_Growtype, charInfo.Ch_Value + upgCnt);
	}

	/// <summary>
	/// 스피드 수치 계산을 수행합니다.
	/// </summary>
	/// <param name="curLv">현재 레벨</param>
	/// <param name="charInfo">캐릭터 정보</param>
	/// <param name="upgCnt">업그레이드 횟수 0~36</param>
	/// <returns></returns>
	public static int CalcSPD(int curLv, Character charInfo, byte upgCnt)
	{
		return CalcStat(curLv, CalcAbsoluteMaxLv(charInfo), charInfo.Ch_MinSPD, charInfo.Ch_MaxSPD, charInfo.Ch_Growtype, charInfo.Ch_Value + upgCnt);
	}

	/// <summary>
	/// 하위 스탯 백분율 계산
	/// </summary>
	public static float GetMinStatRate(int value)
	{
		// At value 6 or more the full minimum is kept. Below that it is scaled by
		// 0.176^((6-value)/10), so value 5 gives about 0.84 and value 1 about 0.42.
		if (value >= 6)
			return 1f;

		return Mathf.Pow(0.176f, (6 - value) / 10f);
	}

	/// <summary>
	/// 경험치 테이블.
	/// </summary>
	public static int GetExpTable(int value)
	{
		// Values above 6 use the value 6 entry. Values below 1 give 0. CalcReqExp is then 0 for
		// every level, and CalcLv runs straight to maxLv.
		switch (Mathf.Min(value, 6))
		{
			case 1: return 1500000;
			case 2: return 1500000;
			case 3: return 2300000;
			case 4: return 3000000;
			case 5: return 3500000;
			case 6: return 4200000;
			default: return 0;
		};
	}

	/// <summary>
	/// 스탯 수치 계산
	/// </summary>
	public static int CalcStat(int curLv, int maxLv, int minStat, int maxStat, float growRate, int value)
	{
		minStat = (int)(minStat * GetMinStatRate(value));

		// Interpolates from the scaled minimum at level 1 to maxStat at maxLv along a power curve.
		// For min 100, max 300, maxLv 60, level 30 and growRate 1: 100 + 200 * 29/59 = 198. A
		// maxLv of 1 divides by zero.
		return (int)(minStat + (maxStat - minStat) * Mathf.Pow(((curLv - 1) / (float)(maxLv - 1)), growRate));
	}

	/// <summary>
	/// 공격력 스탯 계산.
	/// </summary>
	public static int CalcAttack(CardBasicStat stat)
	{
		return (int)(5f + stat.POW * 1f + stat.SPD * 0.2f);
	}

	/// <summary>
	/// 방어력 스탯 계산.
	/// </summary>
	public static int CalcDefence(CardBasicStat stat)
	{
		return (int)(stat.PHY * 0.2f + stat.TEC * 0.8f);
	}
	
	/// <summary>
	/// 체력 스탯 계산.
	/// </summary>
	public static int CalcHitPoint(CardBasicStat stat, ushort lv)
	{
		return (int)(20f + lv * 0.8f + stat.PHY * 1.8f);
	}

	/// <summary>
	/// 멘탈 스탯 계산.
	/// </summary>
	public static float CalcMental(CardBasicStat stat)
	{
		return 0.03f + stat.POW * 0.002f + stat.PHY * 0.002f;
	}

	/// <summary>
	/// 유기성 스탯 계산.
	/// </summary>
	public static int CalcOrganic(CardBasicStat stat)
	{
		return (int)(stat.TEC * 2.9f);
	}

	/// <summary>
	/// 행동속도 스탯 계산.
	/// </summary>
	public static int CalcActionSpeed(CardBasicStat stat)
	{
		return (int)(30f + stat.SPD * 0.1f);
	}

	/// <summary>
	/// 절묘함 스탯 계산.
	/// </summary>
	public static float CalcSwiftChance(CardBasicStat stat)
	{
		return 0.05f + (stat.POW * 0.3f + stat.TEC * 0.8f + stat.SPD * 0.4f) * 0.001f;
	}

	/// <summary>
	/// 역습 스탯 계산.
	/// </summary>
	public static float CalcCounterChance(CardBasicStat stat, ushort lv)
	{
		return (5f + stat.TEC + (stat.SPD / 12f)) / 4f / (lv + 30);
	}

	/// <summary>
	/// 패스력 스탯 계산.
	/// </summary>
	public static int CalcPass(CardBasicStat stat)
	{
		return (int)(3f + stat.TEC * 0.8f);
	}

	/// <summary>
	/// 탈취력 스탯 계산.
	/// </summary>
	public static int CalcSteal(CardBasicStat stat)
	{
		return (int)(5f + stat.TEC * 1f + stat.SPD * 0.2f);
	}

	/// <summary>
	/// 다음 레벨 도달까지 필요한 경험치 계산.
	/// </summary>
	public static int CalcReqExp(int curLv, Character charInfo, byte upgCnt)
	{
		// The requirement grows with level^2.5. With table value 1500000 at level 59, (100)^2.5 =
		// 100000, so the result is 1500000.
		return (int)(GetExpTable(charInfo.Ch_Value + upgCnt) * Mathf.Pow(curLv * 100f / 59f, 2.5f) / 100000f);
	}

	/// <summary>
	/// 현재 경험치로 도달할 수 있는 레벨 계산.
	/// </summary>
	/// <param name="baseLv">검사를 시작할 레벨, 캐릭터의 레벨을 보장할 수 없을 때 (1)로 초기화 합니다.</param>
	public static int CalcLv(int exp, Character charInfo, byte upgCnt, int maxLv, int? baseLv = null)
	{
		int lv = 1;

		if (baseLv != null)
			lv = baseLv.Value;

		// Compares the whole exp against each level's requirement and advances while it is
		// covered, never past maxLv.
		for (; exp >= CalcReqExp(lv, charInfo, upgCnt) && maxLv > lv; lv++) ;

		return lv;
	}

	/// <summary>
	/// 판매 골드 계산.
	/// </summary>
	public static int CalcGoldPrice(int curLv, Character charInfo, int totalValue, bool bIncludeManagerSkill = true)
	{
		int price = charInfo.Ch_Price;

		if (bIncludeManagerSkill)
		{
			int managerSkValue = ManagementManager.Instance.GetValueByManager(eChPosition.SP, eSKEFFECT.SK_Eff_IncSellGoldPrice);

			// The manager value is a percent bonus, so 20 turns 1000 gold into 1200.
			price = (int)(price * (1f + managerSkValue / 100f));
		}

		return price;
	}
	/// <summary>
	/// Gp 판매 수치
	/// </summary>
	public static int CalcGpPrice(Character charInfo)
	{
		return charInfo.Ch_Base_Gp;
		
	}
	/// <summary>
	/// 강화비 계산.
	/// </summary>
	/// <param name="baseCurLv">기본이 되는 카드의 레벨.</param>
	/// <param name="matCharInfo">재료가 되는 카드의 캐릭터 정보.(카드 아님)</param>
	public static int CalcEnchantPrice(int baseCurLv, Character matCharInfo, bool bIncludeManagerSkill = true)
	{
		int enchGold = 0;

		// A level 30 base with a bonus-medium material costs 3000 + 5000 = 8000 before the
		// discount.
		enchGold = baseCurLv * 100 + (matCharInfo.IsBonusMedium ? 5000 : 0);

		if (bIncludeManagerSkill)
		{
			int managerSkValue = ManagementManager.Instance.GetValueByAllManagers(eSKEFFECT.SK_Eff_DecEnchantPrice);

			// The manager value is a percent discount, so 10 cuts 8000 to 7200.
			enchGold = (int)(enchGold * (1f - managerSkValue / 100f));
		}

		return enchGold;
	}

	/// <summary>
	/// 강화경험치 계산.
	/// </summary>
	/// <param name="matCard">재료가 되는 카드의 카드.(카드 캐릭터 정보 아님)</param>
	/// <param name="bSameElement">기본카드와 재료 카드의 속성이 일치 하는지.</param>
	public static int CalcEnchantExp(InvenCard matCard, bool bSameElement, bool bIncludeManagerSkill = true)
	{
		// Bonus-medium materials give no enchant exp.
		if (matCard.CharInfo.IsBonusMedium)
			return 0;

		// For base exp 50, level 3 and exp 30: (50 + 30) * 3 + 10 = 250, which becomes 375 when
		// the element matches.
		int framExp = (int)(((matCard.CharInfo.Ch_Base_Exp + matCard.Lv * 10) * matCard.Lv + matCard.Exp / 3f) * (bSameElement ? 1.5f : 1f));

		if(bIncludeManagerSkill)
		{
			int managerSkValue = ManagementManager.Instance.GetValueByAllManagers(eSKEFFECT.SK_Eff_IncEnchantExp);

			framExp = (int)(framExp * (1f + managerSkValue / 100f));
		}

		return framExp;
	}

	/// <summary>
	/// 스킬 효과 계산.
	/// </summary>
	public static float CalcSkillEffectValue(Skill skillInfo, int idx, int cardLv, int skLv)
	{
		if (skLv < 1)
			return 0f;

		SkEffectInfo skEffectInfo = skillInfo.SkEffectInfoList[idx];
		// Growth applies once per card level and once per skill level above 1. skLv below 1 has
		// already returned 0.
		float growVal = skEffectInfo.Sk_Card_Growth * (cardLv - 1) + skEffectInfo.Sk_Level_Growth * (skLv - 1);
		float addVal = skEffectInfo.Sk_Effect_Value + growVal;

		// Rounds to four decimal places.
		return Mathf.Round(addVal * 10000f) / 10000f;
	}

	/// <summary>
	/// 스킬 쿨타임 계산.
	/// </summary>
	public static int CalcSkillCoolTime(Skill skillInfo, int skLv)
	{
		// Each skill level above 1 removes Sk_Cool_Growth of the base. Base 10, growth 0.05, level
		// 3 gives 10 * 0.9 = 9.
		return (int)(skillInfo.Sk_Cool * (1f - skillInfo.Sk_Cool_Growth * (skLv - 1)));
	}
	
	/// <summary>
	/// 스피리트 스톤 판매 가격 계산.
	/// 인챈트 성공 시 이 값이 강화 비용이 됩니다.
	/// </summary>
	public static int CalcSpiritStoneSalePrice(int baseCurLv, Item baseInfo)
	{
		// Integer math: price 100 at level 3 gives 100 + 300/2 = 250, and odd products lose the
		// half.
		return baseInfo.It_Selling_Price + baseInfo.It_Selling_Price * baseCurLv / 2;
	}

	/// <summary>
	/// 스피리트 스톤 탈착 비용 계산.
	/// </summary>
	public static int CalcSpiritStoneUnequipPrice(SpiritStone baseInfo)
	{
		return baseInfo.ItemInfo.It_Selling_Price * 10;
	}
	
	/// <summary>
	/// 스피리트 스톤 강화 비용 계산.
	/// </summary>
	public static int CalcSpiritStoneEnchantPrice(SpiritStone baseInfo)
	{
		int value = baseInfo.ItemInfo.It_Value;

		// Unique stones always use enchant row 7, whatever their It_Value.
		if (baseInfo.ItemInfo.IsUnique)
			value = 7;

		int baseCost = DBManager.Instance.m_Enchants[value].Sp_Cost_Gold;

		// Each level above 1 adds 40% of the base, so base 1000 at level 3 costs 1800.
		return baseCost + (int)(baseCost * (baseInfo.Lv - 1) * .4f);
	}

	/// <summary>
	/// 스피리트 스톤 진화 비용 계산.
	/// </summary>
	public static int CalcSpiritStoneEvolutionPrice(Item baseInfo)
	{
		// The cost doubles per value from 1 to 5. Any other value costs nothing.
		switch (baseInfo.It_Value)
		{
            case 1: return 1000;
		    case 2: return 2000;
		    case 3: return 4000;
		    case 4: return 8000;
		    case 5: return 16000;
            default: return 0;
		}
	}
}
