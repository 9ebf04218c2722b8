/*
 * Holds one deck of eleven card slots: forward, midfield and defence lines of three, one
 * goalkeeper slot and one PVP support slot, plus an ace card whose line and slot are cached. Slots
 * are filled by card handle through the handle-list properties, which look each handle up in
 * Inventory.Instance. They can also be filled from the server Team record, from all-star slot
 * info, or by AutoDeploy under a cost budget. ToServerData packs the ten non-PVP handles back into
 * a Team record, and the Calc methods sum cost, value, capacity and stats over the slots.
 * TeamFormations keeps a list of decks and a current deck number shared by all its instances.
 */
using System.Collections;
using System.Collections.Generic;

// 덱 데이터.
public class TeamFormation : IData<sbyte>
{
    // 기본.
    private InvenCard m_Ace;
    /// <summary>
    /// Line and slot of the ace, refreshed by the Ace setter from where the card sits at that
    /// moment; NONE and -1 when the ace is null or not placed.
    /// </summary>
    private eChPosition m_AcePosition;
    /// <summary>
    /// One slot array per line. The constructor fixes their sizes at 3, 3, 3, 1 and 1, and the
    /// handle-list setters swap in fresh arrays of the same size.
    /// </summary>
    private Dictionary<eChPosition, InvenCard[]> m_LineList = new Dictionary<eChPosition, InvenCard[]>();
    private int m_AceFormationIdx = -1;

    public TeamFormation()
    {
        m_LineList.Add(eChPosition.FW, new InvenCard[3]);
        m_LineList.Add(eChPosition.MF, new InvenCard[3]);
        m_LineList.Add(eChPosition.DF, new InvenCard[3]);
        m_LineList.Add(eChPosition.GK, new InvenCard[1]);
        m_LineList.Add(eChPosition.PVP, new InvenCard[1]);
    }

    /// <summary>
    /// Fixed scan order used below: FW, MF, DF, GK, then PVP, so the "first" empty or filled slot
    /// means the first in this order.
    /// </summary>
    private static eChPosition[] m_Positions =
    {
        eChPosition.FW, eChPosition.MF, eChPosition.DF, eChPosition.GK, eChPosition.PVP
    };

    // 초기화.
    private void Clear()
    {
        // Clearing Ace first also resets its cached line and slot to NONE and -1.
        Ace = null;
        foreach (var type in m_Positions)
        {
            var lineList = m_LineList[type];
            for (int i = 0; i < lineList.Length; ++i)
                lineList[i] = null;
        }
    }

    // 데이터 내림.
    public void FromServerData(ref Team teamData)
    {
        // 덱 번호.
        TeamIdx = (sbyte) (teamData.iTeamId + 1);

        // 공격진.
        FwHandleList = new long[3] {teamData.iCardHandle[0], teamData.iCardHandle[1], teamData.iCardHandle[2]};

        // 미드 필드진.
        MfHandleList = new long[3] {teamData.iCardHandle[3], teamData.iCardHandle[4], teamData.iCardHandle[5]};

        // 수비진.
        DfHandleList = new long[3] {teamData.iCardHandle[6], teamData.iCardHandle[7], teamData.iCardHandle[8]};

        // 골키퍼.
        GkHandle = teamData.iCardHandle[9];

        // 에이스.
        if (teamData.iAceIndex >= 0)
            AceHandle = teamData.iCardHandle[teamData.iAceIndex];
    }

	//PVP 전용 슬롯 인벤지정
    public void SetPVPCardData(long CardHandle)
    {
        // Goes through the PVPSupportHandle setter and so through SetCard, which drops the ace if
        // the old occupant of the PVP slot was the ace.
        PVPSupportHandle = CardHandle;
    }

	
	// 리로드
	public void ReloadFromInven()
	{
		// Each self-assignment reads the current handles and writes them back, so every slot is
		// refilled with whatever Inventory.Instance.GetCard now returns for that handle. The ace
		// handle is read first and written last for two reasons. The GK and PVP setters go through
		// SetCard and can clear the ace. The Ace setter must also run after the lines are rebuilt,
		// so that its cached line and slot are found among the new card objects.
		long tempHandle =AceHandle;
		 FwHandleList = FwHandleList;
		 MfHandleList = MfHandleList;
		 DfHandleList = DfHandleList;
		 GkHandle = GkHandle ;
		 PVPSupportHandle = PVPSupportHandle;
		 AceHandle = tempHandle;
	}
    // 데이터 올림.
    public void ToServerData(out Team outTeamData)
    {
        outTeamData = new Team();
        // Inverse of the +1 in FromServerData: deck number 1 is sent as team id 0.
        outTeamData.iTeamId = (sbyte) (TeamIdx - 1);
        // Ten handles only: 0-2 forwards, 3-5 midfield, 6-8 defence, 9 goalkeeper; the PVP slot is
        // not part of this record.
        outTeamData.iCardHandle = new long[10];

        // 공격진.
        long[] fwHandles = FwHandleList;
        for (int i = 0; i < 3; ++i)
            outTeamData.iCardHandle[i] = fwHandles[i];

        // 미드 필드진.
        long[] mfHandles = MfHandleList;
        for (int i = 0; i < 3; ++i)
            outTeamData.iCardHandle[i + 3] = mfHandles[i];

        // 수비진.
        long[] dfHandles = DfHandleList;
        for (int i = 0; i < 3; ++i)
            outTeamData.iCardHandle[i + 6] = dfHandles[i];

        // 골키퍼.
        outTeamData.iCardHandle[9] = GkHandle;

        // 에이스.
        outTeamData.iAceIndex = 0;
        // The ace index stays 0 unless the cached ace line and slot are known. Otherwise it uses
        // the same formula as ToServerIdxFromFormationPosIdx; e.g. a line whose enum value is 3
        // with slot 2 gives (3-1)*3+2 = 8.
        if (AcePosition != eChPosition.NONE && AceFormationIdx != -1)
            outTeamData.iAceIndex = (sbyte) (((int) AcePosition - 1) * 3 + AceFormationIdx);
    }

    /// <summary>
    /// Returns the live slot array, not a copy, so writes through it change the formation directly;
    /// a position missing from the dictionary makes the indexer throw.
    /// </summary>
    public InvenCard[] GetLineInfo(eChPosition pos)
    {
        return m_LineList[pos];
    }

    /// <summary>
    /// Replaces the whole array without checking the ace, so the cached ace line and slot stay as
    /// they were until Ace is assigned again.
    /// </summary>
    private void SetLineInfo(eChPosition pos, InvenCard[] lineInfo)
    {
        m_LineList[pos] = lineInfo;
    }

    public void SetCardFromBasicAllStarSlotInfo(BasicAllStarSlotInfo info)
    {
        ushort powClip = info.iPOWplusCnt;
        ushort tecClip = info.iTECplusCnt;

        // Builds a new card from the slot's card id, level, the four stat plus counts and passive
        // level, then stores the owner's user handle on it.
        var invenCard = new InvenCard(0, info.card_id, info.card_lv, 0, 0, powClip, tecClip, info.iPHYplusCnt
            ,info.iSPDplusCnt, 0, info.passive_lv, null, 0, 0, 0);
        invenCard.UserHandle = info.user_handle;
        eChPosition pos = eChPosition.NONE;
        int idx = -1;
        // joined_pos is the server's flat slot number; e.g. 4 becomes MF slot 1.
        ToFormationPosIdxFromServerIdx(info.joined_pos, out pos, out idx);

        SetCard(invenCard, pos, idx);
        // The ace is set after the card is placed so that the Ace setter finds its line and slot.
        if (info.is_owner_card == 1)
            Ace = invenCard;
    }

    //eChPosition을 Packets Data에 맞게 변환 (SC_BP_BEGIN_VERIFY의 joined_pos를 확인후 작성)
    public static void ToFormationPosIdxFromServerIdx(byte serverIdx, out eChPosition outPos, out int outIdx)
    {
        // Flat server slots map as 0-2 forwards, 3-5 midfield, 6-8 defence and 9 goalkeeper; any
        // other value gives NONE.
        switch (serverIdx)
        {
            case 0:
            case 1:
            case 2:
                outPos = eChPosition.FW;
                break;
            case 3:
            case 4:
            case 5:
                outPos = eChPosition.MF;
                break;
            case 6:
            case 7:
            case 8:
                outPos = eChPosition.DF;
                break;
            case 9:
                outPos = eChPosition.GK;
                break;
            default:
                outPos = eChPosition.NONE;
                break;
        }

        // The slot is serverIdx % 3 in every case, so 9 gives GK slot 0 and an unmapped 11 gives
        // NONE with index 2.
        outIdx = serverIdx % 3;
    }

    //eChPosition을 Packets Data에 맞게 변환 (SC_BP_BEGIN_VERIFY의 joined_pos를 확인후 작성)
    public static byte ToServerIdxFromFormationPosIdx(eChPosition pos, int idx)
    {
        // Flattens a line and slot as (pos - 1) * 3 + idx, the same formula ToServerData uses for
        // the ace index.
        return (byte) (((int) pos - 1) * 3 + idx);
    }

    // 넣기.
    public void SetCard(InvenCard card, eChPosition pos, int idx = 0)
    {
        // If the slot being overwritten holds the ace, the ace is dropped, so replacing the ace
        // through this method leaves the deck without one. When the slot is empty and there is no
        // ace, null equals null and Ace is simply reset to null.
        if (m_LineList[pos][idx] == Ace)
            Ace = null;
        m_LineList[pos][idx] = card;
    }

    // 얻기.
    public InvenCard GetCard(eChPosition pos, int idx = 0)
    {
        return m_LineList[pos][idx];
    }

    // 얻기 (로딩시 Error 방지 - 임시).
    public InvenCard GetCardExceptionExtra(eChPosition pos, int idx = 0, ushort level = 1, eChElement element = eChElement.nothing)
    {
        // An empty slot yields a new placeholder card, built at the given level from the id
        // GetIDByPosition picks for the line and element. The placeholder is returned but not
        // stored in the slot.
        InvenCard val = m_LineList[pos][idx];
        if (val == null)
        {
            int chId = InvenCard.GetIDByPosition(pos, element);
            val = new InvenCard(0, chId, level);
        }

        return val;
    }

    // 자동 배치.
    public void AutoDeploy()
    {
        // Starts from an empty formation, so the current placement and ace are discarded.
        Clear();
        // The budget is the player's cost from PlayerAssetManager; a card is added only if the
        // summed Ch_Cost stays at or below it.
        int wantCost = SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.Cost;
        int curCost = 0;

        // First pass: in priority order, each card may only go to a free slot among its own
        // preferred positions (isMustMatchPos true). Duplicate character numbers and cards that
        // would exceed the budget are skipped.
        var cards = Inventory.Instance.GetCardListSortedByDeployPriority();
        var exceptCards = new List<InvenCard>();

        eChPosition pos;
        int idx;
        foreach (InvenCard card in cards)
        {
            if (HasSameNumCard(card.CharInfo.Ch_Number))
                continue;

            if (curCost + card.CharInfo.Ch_Cost > wantCost)
                continue;

            GetFirstAvailablePosIdx(card.CharInfo, out pos, out idx, true);
            if (pos != eChPosition.NONE && idx != -1)
            {
                SetCard(card, pos, idx);
                curCost += card.CharInfo.Ch_Cost;
                // The first card placed becomes the ace; Ace is set after SetCard so its line and
                // slot are found.
                if (Ace == null)
                    Ace = card;
                // Stops on an exact budget match; e.g. with budget 20, costs 7 + 6 + 7 end the
                // loop at the third card.
                if (curCost == wantCost)
                    return;
            }
            else
            {
                // Cards whose preferred slots are all taken are kept for the second pass.
                exceptCards.Add(card);
            }
        }

        // Second pass: leftover cards fill empty slots in scan order (PVP only in deck 5), with
        // the same duplicate and budget checks. It ends when the budget is met exactly or no slot
        // is empty.
        GetFirstEmptyPosIdx(out pos, out idx);
        if (pos == eChPosition.NONE || idx == -1)
            return;

        foreach (InvenCard exceptCard in exceptCards)
        {
            // Checked again because a card with the same number may have been placed earlier in
            // this loop.
            if (HasSameNumCard(exceptCard.CharInfo.Ch_Number))
                continue;

            if (curCost + exceptCard.CharInfo.Ch_Cost > wantCost)
                continue;

            SetCard(exceptCard, pos, idx);
            curCost += exceptCard.CharInfo.Ch_Cost;
            if (Ace == null)
                Ace = exceptCard;
            if (curCost == wantCost)
                return;

            GetFirstEmptyPosIdx(out pos, out idx);
            if (pos == eChPosition.NONE || idx == -1)
                return;
        }
    }

    // 선수의 첫번째로 가능한 위치 인덱스 얻기.
    public void GetFirstAvailablePosIdx(Character charInfo, out eChPosition outPos, out int outIdx,
        bool isMustMatchPos = false)
    {
        // NONE and -1 mean nothing suitable was found.
        outPos = eChPosition.NONE;
        outIdx = -1;
        // Positions is read in order until the first NONE entry, which ends it. Each expert
        // position maps through DBManager to a line (positionH) and slot (positionW), and the
        // first free one wins.
        foreach (eChExpertPosition pos in charInfo.Positions)
        {
            if (pos == eChExpertPosition.NONE)
                break;

            Position positionInfo = DBManager.Instance.GetPosition(pos);
            // Expert positions without a DB entry are skipped.
            if (positionInfo == null)
                continue;

            if (GetCard(positionInfo.positionH, positionInfo.positionW) != null)
                continue;

            outPos = positionInfo.positionH;
            outIdx = positionInfo.positionW;
            return;
        }

        // Without isMustMatchPos, a player whose preferred slots are all taken still gets the
        // first empty slot of any line.
        if (isMustMatchPos == false)
            GetFirstEmptyPosIdx(out outPos, out outIdx);
    }

    // 비어있는 첫번째 위치 인덱스 얻기.
    public void GetFirstEmptyPosIdx(out eChPosition outPos, out int outIdx)
    {
        outPos = eChPosition.NONE;
        outIdx = -1;
		int i =0;
        foreach (var type in m_Positions)
        {
            // The PVP support slot is offered only in deck 5.
            if (TeamIdx != 5 && type == eChPosition.PVP)
                continue;

            // The counter restarts per line, so outIdx is the slot within that line.
            i = 0;
            var cardList = GetLineInfo(type);
            foreach (var card in cardList)
            {
                if (card == null)
                {
                    outPos = type;
                    outIdx = i;
                    return;
                }
                ++i;
            }
        }
    }

    // 포함되어있는 첫번째 위치 인덱스 얻기.
    public void GetFirstExistedCardPosIdx(out eChPosition outPos, out int outIdx)
    {
        outPos = eChPosition.NONE;
        outIdx = -1;
        // Unlike GetFirstEmptyPosIdx, this scan includes the PVP slot in every deck.
        foreach (var type in m_Positions)
        {
            int i = 0;
            var cardList = GetLineInfo(type);
            foreach (var card in cardList)
            {
                if (card != null)
                {
                    outPos = type;
                    outIdx = i;
                    return;
                }
                ++i;
            }
        }
    }

    // 선수의 위치 인덱스 얻기.
    public void GetFormationPosIdx(InvenCard card, out eChPosition outPos, out int outIdx)
    {
        // Matches by reference; a null card, or one not in any slot, leaves NONE and -1.
        outPos = eChPosition.NONE;
        outIdx = -1;

        if (card != null)
        {
            foreach (var type in m_Positions)
            {
                int i = 0;
                var cardList = GetLineInfo(type);
                foreach (var val in cardList)
                {
                    if (val == card)
                    {
                        outPos = type;
                        outIdx = i;
                        return;
                    }
                    ++i;
                }
            }
        }
    }

    // 포함 여부.
    public bool HasCard(InvenCard card)
    {
        eChPosition outPos;
        int outIdx;
        GetFormationPosIdx(card, out outPos, out outIdx);
        // True only when the exact card object sits in some slot, the PVP slot included.
        return (outPos != eChPosition.NONE && outIdx != -1);
    }

    // 같은 캐릭터명을 가진 선수 포함 여부.
    public bool HasSameNumCard(int num)
    {
        // Compares Ch_Number over every occupied slot, PVP included; AutoDeploy relies on this to
        // keep one card per number.
        foreach (var type in m_Positions)
        {
            var lineList = GetLineInfo(type);
            for (int i = 0; i < lineList.Length; ++i)
            {
                var listCard = lineList[i];
                if (listCard != null)
                {
                    if (listCard.CharInfo.Ch_Number == num)
                        return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same scan as HasSameNumCard, but on Ch_Chain_Id.
    /// </summary>
    public bool HasSameChainIDCard(int chain_id)
    {
        foreach (var type in m_Positions)
        {
            var lineList = GetLineInfo(type);
            for (int i = 0; i < lineList.Length; ++i)
            {
                var listCard = lineList[i];
                if (listCard != null)
                {
                    if (listCard.CharInfo.Ch_Chain_Id == chain_id)
                        return true;
                }
            }
        }
        return false;
    }

    // 에이스 여부.
    public bool IsAce(InvenCard card)
    {
        return card == Ace;
    }

    // 포지션(팀) 보너스, 체인보너스를 과감하게 적용시킨다!
    public void CheckAllPositionBonusAndChainEff(InvenCard friendCard, ArrayList enemyCardList,
        bool bRecalcGameStat = true)
    {      
        // Each occupied slot in every line, PVP included, first gets its position bonus from its
        // line and slot index. It then gets its chain effect against this formation, the friend
        // card and the enemy list. Game stats are recomputed last, and only when bRecalcGameStat
        // is true.
        foreach (var line in m_LineList)
        {
            InvenCard[] lineList = line.Value;
            for (int i = 0; i < lineList.Length; ++i)
            {
                var card = lineList[i];
                if (card != null)
                {
                    card.CheckPositionBonus(line.Key, i);
                    card.CalcChainEff(this, friendCard, enemyCardList);
                    if (bRecalcGameStat)
                        card.CalcGameStats();
                }
            }
        }
    }

    // 코스트 계산.
    public int CalcCurCost()
    {
        // Total Ch_Cost of occupied slots; AutoDeploy keeps this at or below the player's cost.
        int cost = 0;
        foreach (var cardList in m_LineList.Values)
        {
            foreach (var card in cardList)
            {
                if (card != null)
                    cost += card.CharInfo.Ch_Cost;
            }
        }
        return cost;
    }

    // 평균 카드 평점 계산.
    public float CalcTeamCardValue()
    {
        float value = 0.0f;
        foreach (var cardList in m_LineList.Values)
        {
            foreach (var card in cardList)
            {
                if (card != null)
                    value += card.CharInfo.Ch_Value;
            }
        }
        // Divides by 11, the total slot count (3+3+3+1+1), so empty slots count as zero; e.g. ten
        // cards of value 5.5 give 55 / 11 = 5.
        return value / 11f;
    }

    // 전투력 계산.
    public int CalcTeamCapacity()
    {
        int capacity = 0;
        foreach (var cardList in m_LineList.Values)
        {
            foreach (var card in cardList)
            {
                // Unlike the other sums, empty slots are passed to UIUtil.GetCardCapacity too.
                capacity += UIUtil.GetCardCapacity(card);                
            }
        }
        return capacity;
    }

    // TypeAttack 양.
    public int CalcTeamAttack()
    {
        int atk = 0;
        foreach (var cardList in m_LineList.Values)
        {
            foreach (var card in cardList)
            {
                if (card != null)
                    atk += card.Attack;
            }
        }

        return atk;
    }

    // TypeDefence 양.
    public int CalcTeamDefence()
    {
        int def = 0;
        foreach (var cardList in m_LineList.Values)
        {
            foreach (var card in cardList)
            {
                if (card != null)
                    def += card.Defence;
            }
        }

        return def;
    }

    // TypeHitPoint 양.
    public int CalcTeamHitPoint()
    {
        int hp = 0;
        foreach (var cardList in m_LineList.Values)
        {
            foreach (var card in cardList)
            {
                if (card != null)
                    hp += card.HitPoint;
            }
        }

        return hp;
    }


	/// <summary>
	/// Counts occupied slots whose card has the given element.
	/// </summary>
	public int GetCardCntWithElement(eChElement element)
	{
		int cnt = 0;
		foreach (var cardList in m_LineList.Values)
		{
			foreach (var card in cardList)
			{
				if(card!=null)
				{
					if(card.CharInfo.Ch_Element == element)
					{
						++cnt;
					}
				}
			}
		}
		return  cnt;
	}
    // 남은 카드 수.
    public int GetValidCardsCount()
    {
        // Counts occupied slots across all lines, so the result is between 0 and 11.
        int remainCardCnt = 0;

        foreach (var cardList in m_LineList.Values)
        {
            foreach (var card in cardList)
            {
                if (card != null)
                    ++remainCardCnt;
            }
        }

        return remainCardCnt;
    }

    // 선수 카드 중 에이스. 에이스도 없을 경우 선수 카드 중 가장 첫 카드. 그것도 없다면 null.
    public InvenCard GetExceptionAceCard()
    {
        // With no ace, falls back to the first occupied slot met while enumerating m_LineList.
        if (Ace != null)
            return Ace;

        foreach (var cardList in m_LineList.Values)
        {
            foreach (var card in cardList)
            {
                if (card != null)
                    return card;
            }
        }
        return null;
    }

    // 에이스 선수(첫 설정시, 안드로이드 백버튼 처리시 (null 가능)).
    public InvenCard Ace
    {
        get { return m_Ace; }
        set
        {
            // Storing the card also refreshes the cached line and slot from where it sits now, so
            // assigning a card not yet placed caches NONE and -1.
            m_Ace = value;
            GetFormationPosIdx(value, out m_AcePosition, out m_AceFormationIdx);
        }
    }

    public int AceFormationIdx
    {
        get { return m_AceFormationIdx; }
        // Writes the cached slot only; m_Ace and m_AcePosition are not changed.
        set { m_AceFormationIdx = value; }
    }

    public eChPosition AcePosition
    {
        get { return m_AcePosition; }
    }

    // 덱 번호(IData-Key).
    public sbyte TeamIdx { get; set; }

    // 공격수 선수 핸들 리스트.
    public long[] FwHandleList
    {
        get
        {
            // The getter builds a fresh array of the three current handles. The setter looks each
            // handle up in the inventory and installs a new three-slot array through SetLineInfo,
            // which does not touch the ace.
            var cardList = GetLineInfo(eChPosition.FW);
            return new long[3] {cardList[0].GetHandleSafe(), cardList[1].GetHandleSafe(), cardList[2].GetHandleSafe()};
        }
        set { SetLineInfo(eChPosition.FW, new InvenCard[3] {Inventory.Instance.GetCard(value[0]), Inventory.Instance.GetCard(value[1]), Inventory.Instance.GetCard(value[2])}); }
    }

    // 중앙 미드 필더 선수 핸들 리스트.
    public long[] MfHandleList
    {
        // Same pattern as FwHandleList, for the midfield line.
        get
        {
            var cardList = GetLineInfo(eChPosition.MF);
            return new long[3] {cardList[0].GetHandleSafe(), cardList[1].GetHandleSafe(), cardList[2].GetHandleSafe()};
        }
        set { SetLineInfo(eChPosition.MF, new InvenCard[3] {Inventory.Instance.GetCard(value[0]), Inventory.Instance.GetCard(value[1]), Inventory.Instance.GetCard(value[2])}); }
    }

    // 수비 선수 핸들 리스트.
    public long[] DfHandleList
    {
        // Same pattern as FwHandleList, for the defence line.
        get
        {
            var cardList = GetLineInfo(eChPosition.DF);
            return new long[3] {cardList[0].GetHandleSafe(), cardList[1].GetHandleSafe(), cardList[2].GetHandleSafe()};
        }
        set { SetLineInfo(eChPosition.DF, new InvenCard[3] {Inventory.Instance.GetCard(value[0]), Inventory.Instance.GetCard(value[1]), Inventory.Instance.GetCard(value[2])}); }
    }

    // 골키퍼 선수 핸들.
    public long GkHandle
    {
        get { return GetCard(eChPosition.GK).GetHandleSafe(); }
        // Goes through SetCard, so replacing a goalkeeper who was the ace clears the ace.
        set { SetCard(Inventory.Instance.GetCard(value), eChPosition.GK); }
    }
	
    // PVP 지원 선수 핸들.
    public long PVPSupportHandle
    {
        get { return GetCard(eChPosition.PVP).GetHandleSafe(); }
        set { SetCard(Inventory.Instance.GetCard(value), eChPosition.PVP); }
    }
	
    // 에이스 선수 핸들(0 가능).
    public long AceHandle
    {
        get { return Ace.GetHandleSafe(); }
        // Looks the handle up in the inventory and assigns through Ace, which also refreshes the
        // cached line and slot.
        set { Ace = Inventory.Instance.GetCard(value); }
    }

    // 덱 번호(IData-Key).
    public sbyte Key
    {
        get { return TeamIdx; }
    }
}

public class TeamFormations : IDataList<TeamFormation, sbyte>
{
    public List<TeamFormation> DataList { get; set; }

    /// <summary>
    /// Static, so every TeamFormations instance shares one current deck number, starting at 1.
    /// </summary>
    private static sbyte m_CurTeamIdx = 1; // 현재 선택된 덱 번호.
    public sbyte CurTeamIdx
    {
        get { return m_CurTeamIdx; }
        set { m_CurTeamIdx = value; }
    }

    /// <summary>
    /// Reads the same shared number without needing an instance.
    /// </summary>
    public static sbyte CurTeamIdxStatic
    {
        get { return m_CurTeamIdx; }
    }
}
