/*
 * Tracks manager card slots. Each position that IsManager accepts gets one MAIN and one SUB
 * ManagerSlotInfo in the constructor, and no slots are added later. Slots hold InvenCard
 * references taken from Inventory, so ReloadFromInven fetches them again by handle. Server data
 * arrives as a flat handle array split into main and sub halves, and ToServerData writes handles
 * back in that layout. Stat bonuses sum the skill effect values of each slotted card's talent
 * skill. The heroine helpers match slotted cards against DBManager's Selena list.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 매니저 타입 Extension
/// </summary>
public static class eManagerTypeExt
{
    public static eManagerType Reverse(this eManagerType type)
    {
        // Any value other than MAIN maps to MAIN, so only MAIN maps to SUB.
        return type == eManagerType.MAIN ? eManagerType.SUB : eManagerType.MAIN;
    }
}

/// <summary>
/// 매니저 슬롯 정보
/// </summary>
public class ManagerSlotInfo
{
    /// <summary>
    /// Backing field; the setter keeps only manager positions.
    /// </summary>
    private eChPosition m_SlotPos;

    public ManagerSlotInfo(eChPosition pos, eManagerType type, InvenCard card = null, double? remainSec = null)
    {
        SlotPos = pos;
        ManagerType = type;
        SlotCard = card;
        ResetTime(remainSec);
    }

    public eChPosition SlotPos
    {
        get
        {
            return m_SlotPos;
        }
        private set
        {
            // Positions that are not manager positions are stored as NONE.
            m_SlotPos = value.IsManager() ? value : eChPosition.NONE;
        }
    }

    public eManagerType ManagerType { get; set; }

    public InvenCard SlotCard { get; set; }

    public System.DateTime ChargeCompleteTime { get; set; }

    /// <summary>
    /// Without a slotted card, the completion time stays as it was. With one, it becomes now plus
    /// remainSec: remainSec 90 sets it 90 seconds ahead, and null sets it to now.
    /// </summary>
    public void ResetTime(double? remainSec = null)
    {
        if(SlotCard != null)
        {
            ChargeCompleteTime = System.DateTime.Now;
            if(remainSec != null)
            {
                ChargeCompleteTime = ChargeCompleteTime.AddSeconds(remainSec.Value);
            }
        }
    }

    public void ReloadFromInven()
    {
        // Looks the card up again by handle to replace a stale reference. A handle that is no
        // longer in Inventory leaves the slot empty, because GetCard returns null.
        SlotCard = Inventory.Instance.GetCard(SlotCard.GetHandleSafe());
    }
}

/// <summary>
/// 매니지먼트 매니저
/// </summary>
public class ManagementManager : Singleton<ManagementManager>
{
    /// <summary>
    /// One slot per manager position for each type; both dictionaries use the same keys.
    /// </summary>
    private Dictionary<eChPosition, ManagerSlotInfo> m_MainMangerSlotList = new Dictionary<eChPosition, ManagerSlotInfo>();
    private Dictionary<eChPosition, ManagerSlotInfo> m_SubMangerSlotList = new Dictionary<eChPosition, ManagerSlotInfo>();

    public Selena MainHeroinBodySelenaInfo { get; set; }

    private ManagementManager()
    {
        // Every enum value that passes IsManager gets a slot in both lists.
        var posArr = System.Enum.GetValues(typeof(eChPosition));
        foreach (eChPosition pos in posArr)
        {
            if (pos.IsManager())
            {
                m_MainMangerSlotList.Add(pos, new ManagerSlotInfo(pos, eManagerType.MAIN));
                m_SubMangerSlotList.Add(pos, new ManagerSlotInfo(pos, eManagerType.SUB));
            }
        }
    }

    public void ReloadFromInven()
    {
        foreach(var slot in m_MainMangerSlotList.Values)
        {
            slot.ReloadFromInven();
        }

        foreach (var slot in m_SubMangerSlotList.Values)
        {
            slot.ReloadFromInven();
        }
    }

    public bool IsHeroineEve()
    {
        // The base answer comes from the account's DefaultCard. A main heroine found among slotted
        // cards overrides it, with Sn_Type 2 giving true.
        bool bBaseIsEve = PlayerAssetManager.Instance.AssetInfo.DefaultCard == 2;
        Selena info = Singleton<ManagementManager>.Instance.GetMainHeroineSelenaInfo();
        if (info != null)
        {
            bBaseIsEve = info.Sn_Type == 2;
        }
        return bBaseIsEve;
    }

    /// <summary>
    /// Checks every slotted card against every Selena entry and keeps the last match of Ch_ID to
    /// Sn_id. Once the kept entry has Sn_Type equal to DefaultCard, it is no longer replaced.
    /// Returns null if no slotted card matches.
    /// </summary>
    public Selena GetMainHeroineSelenaInfo()
    {
        var invenSelenaList = GetFullCards();  // 매니저로 채워진 선수 카드 리스트
        var defaultSelenaList = DBManager.Instance.GetSelenaList();    // 기본 히로인 리스트

        Selena retSelena = null;

        foreach (var invenSelena in invenSelenaList)
        {
            foreach (var defaultSelena in defaultSelenaList)
            {
                if(retSelena != null &&
                    retSelena.Sn_Type == PlayerAssetManager.Instance.AssetInfo.DefaultCard)
                {
                    continue;
                }
                else if (invenSelena.CharInfo.Ch_ID == defaultSelena.Sn_id)
                {
                    retSelena = defaultSelena;
                }
            }
        }

        return retSelena;
    }

    public Selena GetMainBaseHeroineSelenaInfo()
    {
        var selenaList = DBManager.Instance.GetSelenaList(PlayerAssetManager.Instance.AssetInfo.DefaultCard);
        foreach (Selena selena in selenaList)
        {
            // Picks the entry with Sn_id 0 from the list for the account's DefaultCard, or null if
            // there is none.
            if (selena.Sn_id == 0)
                return selena;
        }

        return null;
    }

    public Selena GetInitMainBaseHeroineSelenaInfo()
    {
        // Same lookup, but always on list 1, whatever the account's setting.
        var selenaList = DBManager.Instance.GetSelenaList((byte)1);
        foreach (Selena selena in selenaList)
        {
            if (selena.Sn_id == 0)
                return selena;
        }

        return null;
    }

    public bool IsValidInsertManager(InvenCard SelectCardInfo)
    {
        // The index is Sn_Type minus 1, so Sn_Type must be 1 or 2.
        var selenaCntInfoList = new int[2];  // 리라수수, 이브
        // 현재 등록된 매니저 체크
        var cardList = GetFullCards();
        foreach(var card in cardList)
        {
            var selena = DBManager.Instance.GetSelenaInfo(card.CharInfo.Ch_ID);
            if(selena != null)
            {
                selenaCntInfoList[selena.Sn_Type-1] += 1;
            }
        }
        // 새로운 매니저 체크
        var targetSelena = DBManager.Instance.GetSelenaInfo(SelectCardInfo.CharInfo.Ch_ID);
        if(targetSelena != null)
        {
            // The candidate is counted on top of the cards already slotted.
            selenaCntInfoList[targetSelena.Sn_Type - 1] += 1;
        }

        // 리라수수, 이브 카드가 2개 이상인지 체크
        for(int i = 0; i < selenaCntInfoList.Length; i++ )
        {
            // Any type reaching two rejects the insert. One slotted type-2 card plus a type-2
            // candidate gives 2 and returns false.
            if( selenaCntInfoList[i] >= 2 )
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 매니저 카드 가져오기
    /// </summary>
    public List<InvenCard> GetFullCards(eChPosition? exPos = null, eManagerType? exType = null)
    {
        // A slot is skipped only when exPos and exType are both given and both match it; if either
        // is null, nothing is skipped.
        var retList = new List<InvenCard>();
        foreach (var slot in m_MainMangerSlotList.Values)
        {
            if (exType == slot.ManagerType && exType != null)
            {
                if (slot.SlotPos == exPos && exPos != null)
                    continue;
            }

            if (slot.SlotCard != null)
                retList.Add(slot.SlotCard);
        }
        foreach (var slot in m_SubMangerSlotList.Values)
        {
            if (exType == slot.ManagerType && exType != null)
            {
                if (slot.SlotPos == exPos && exPos != null)
                    continue;
            }

            if (slot.SlotCard != null)
                retList.Add(slot.SlotCard);
        }
        return retList;
    }

    public bool IsCardUsing(InvenCard card)
    {
        // Cards at non-manager positions are reported as unused without scanning the slots.
        if (card == null || !card.CharInfo.Ch_Position.IsManager())
            return false;

        foreach (var slot in m_MainMangerSlotList.Values)
        {
            // Compares references, so a different InvenCard object with the same handle does not
            // count.
            if (slot.SlotCard == card)
                return true;
        }
        foreach (var slot in m_SubMangerSlotList.Values)
        {
            if (slot.SlotCard == card)
                return true;
        }
        return false;
    }

    public ManagerSlotInfo GetSlot(eChPosition pos, eManagerType type)
    {
        // Any type other than MAIN looks in the sub list.
        var posSlotList = (type == eManagerType.MAIN) ? m_MainMangerSlotList : m_SubMangerSlotList;
        ManagerSlotInfo slot = null;
        return posSlotList.TryGetValue(pos, out slot) ? slot : null;
    }

    public void SetSlot(eChPosition pos, eManagerType type, long? cardHandle = null, double? remainSec = null)
    {
        var slot = GetSlot(pos, type);
        if (slot != null)
        {
            // Without a handle, the slotted card stays and only the timer is reset. A handle
            // missing from Inventory empties the slot.
            if (cardHandle != null)
            {
                slot.SlotCard = Inventory.Instance.GetCard(cardHandle.Value);
            }
            slot.ResetTime(remainSec);
        }
    }

    public void UpdateSlot(long cardHandle, double remainSec)
    {
        InvenCard card = Inventory.Instance.GetCard(cardHandle);
        if (card != null)
        {
            // 서버에서는 메인/서브 인지 모르기 때문에 이렇게 처리
            var type = eManagerType.MAIN;
            // Checks the MAIN slot at the card's own position first, then SUB. If neither holds
            // this exact card, the update is dropped.
            ManagerSlotInfo slot = GetSlot(card.CharInfo.Ch_Position, type);
            if (slot == null || slot.SlotCard != card)
            {
                type = eManagerType.SUB;
                slot = GetSlot(card.CharInfo.Ch_Position, type);
                if (slot == null || slot.SlotCard != card)
                {
                    return;
                }
            }

            SetSlot(card.CharInfo.Ch_Position, type, cardHandle, remainSec);
        }
    }

    public void FromServerData(ref Manager[] managerList)
    {
        // The first half of the array holds main slots and the second half sub slots, paired by
        // index. For example, 6 entries give positions 5, 6 and 7, with main from 0 to 2 and sub
        // from 3 to 5. An odd trailing entry is not read.
        int halfArrySize = managerList.Length / 2;
        for (int i = 0; i < halfArrySize; ++i)
        {
            eChPosition pos = (eChPosition)(5 + i); // 메인 리스트 읽은 뒤 서브 리스트도 해당 pos 값 사용
            SetSlot(pos, eManagerType.MAIN, managerList[i].manager_card_handle, (double)managerList[i].remain_cooltime);
            SetSlot(pos, eManagerType.SUB, managerList[i + halfArrySize].manager_card_handle, (double)managerList[i + halfArrySize].remain_cooltime);
        }
    }

    public void ToServerData(out long[] outManagerHandleList)
    {
        // The size is both slot counts added together. Main handles fill the first part in enum
        // order, and each sub handle sits main-count entries later.
        outManagerHandleList = new long[(m_MainMangerSlotList.Count + m_SubMangerSlotList.Count)];
        var idx = 0;
        var posArr = System.Enum.GetValues(typeof(eChPosition));
        foreach (eChPosition pos in posArr)
        {
            if (pos.IsManager())
            {
                var slot = GetSlot(pos, eManagerType.MAIN);
                outManagerHandleList[idx] = slot.SlotCard.GetHandleSafe();

                slot = GetSlot(pos, eManagerType.SUB);
                outManagerHandleList[idx + m_MainMangerSlotList.Count] = slot.SlotCard.GetHandleSafe();
                ++idx;
            }
        }
    }

    public int GetValueByManager(eChPosition pos, eSKEFFECT effType)
    {
        int retVal = 0;
        // Main and sub slots both contribute; a missing or empty slot adds nothing.
        var slots = new ManagerSlotInfo[]{ GetSlot(pos, eManagerType.MAIN), GetSlot(pos, eManagerType.SUB) };
        foreach(var slot in slots)
        {
            if (slot != null && slot.SlotCard != null)
            {
                // Only the card's first talent skill is read. Each effect entry of the matching
                // type adds its computed value at the card's level and passive skill level.
                var skill = DBManager.Instance.GetSkill(slot.SlotCard.CharInfo.Skill_Talant_ID1);
                if (skill != null)
                {
                    for (int effIdx = 0; effIdx < skill.SkEffectInfoList.Length; ++effIdx )
                    {
                        if (skill.SkEffectInfoList[effIdx].Sk_Effect == (int)effType)
                            retVal += (int)NumValCalculator.CalcSkillEffectValue(skill, effIdx, slot.SlotCard.Lv,
                                slot.SlotCard.ManagerPassiveSkLv);
                    }
                }
            }
        }

        return retVal;
    }

    public int GetValueByAllManagers(eSKEFFECT effType)
    {
        int retVal = 0;
        // Sums the SP, TR and CT positions only.
        retVal += GetValueByManager(eChPosition.SP, effType);
        retVal += GetValueByManager(eChPosition.TR, effType);
        retVal += GetValueByManager(eChPosition.CT, effType);

        return retVal;
    }

    public int GetIncPowByManager()
    {
        return GetValueByAllManagers(eSKEFFECT.SK_Eff_IncAllPow);
    }

    public int GetIncTecByManager()
    {
        return GetValueByAllManagers(eSKEFFECT.SK_Eff_IncAllTec);
    }

    public int GetIncPhyByManager()
    {
        return GetValueByAllManagers(eSKEFFECT.SK_Eff_IncAllPhy);
    }

    public int GetIncSpdByManager()
    {
        return GetValueByAllManagers(eSKEFFECT.SK_Eff_IncAllSpd);
    }

    public int GetAddBattleTimeByManager()
    {
        return GetValueByAllManagers(eSKEFFECT.SK_Eff_AddBattleTime);
    }

    public int GetRateKickOff()
    {
        int nRet = 0;
        nRet += (int)GetValueByAllManagers(eSKEFFECT.SK_Eff_IncRateKickOffWin);
        // Net kick-off rate is the win bonus minus the lose bonus; for example, 10 and 4 give 6.
        nRet -= (int)GetValueByAllManagers(eSKEFFECT.SK_Eff_IncRateKickOffLose);

        return nRet;
    }

    public int GetIncValueByManager(InvenCard CardInfo, eSKEFFECT eEffect)
    {
        // Cards in the player's inventory use the player's managers, and rival cards use the PVP
        // target's managers. Friend cards and other owners get 0.
        if (Inventory.Instance.HasCard(CardInfo.Handle))
            return GetValueByAllManagers(eEffect);
        else if (CardInfo.CardOwner == eINVENCARD_OWN.RIVAL)
            return PVPManager.Instance.GetValuePVPTargetByAllManager(eEffect);
        else if (CardInfo.CardOwner == eINVENCARD_OWN.FRIEND)
            return 0;
        return 0;
    }
}
