/*
 * Keeps the player's cards in a dictionary keyed by card handle and answers lookups, counts and
 * sorted views over it. Server card data enters through UpdateCard, which either wraps new data in
 * an InvenCard and adds it or refreshes the existing card in place. RemoveCard first passes the
 * card to SpiritStoneInventory.RemoveSpiritStoneInCard and then drops the entry. Until IsInit is
 * set, the reported card count comes from a value assigned from outside, not from the dictionary.
 * OnRecvCardList runs a callback that was registered beforehand, once per registration.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 카드 리스트
/// </summary>
public class Inventory : Singleton<Inventory>
{
    private Dictionary<long, InvenCard> m_Cards = new Dictionary<long, InvenCard>(); // key: 인벤카드 핸들

    /// <summary>
    /// Value assigned through CurCardCnt's setter. It is reported only while IsInit is false.
    /// </summary>
    private int m_VirtualCardCnt;

    private Inventory()
    {
    }

    public Dictionary<long, InvenCard> Cards { get { return m_Cards; } }
    public bool IsInit { get; set; }
    public int CurCardCnt
    {
        get
        {
            // Once IsInit is true, the real dictionary count wins and the assigned value is
            // ignored. Clear sets IsInit back to false, so the assigned value is reported again.
            return IsInit ? Cards.Count : m_VirtualCardCnt;
        }
        set
        {
            m_VirtualCardCnt = value;
        }
    }
    public int MaxCardCnt { get { return PlayerAssetManager.Instance.AssetInfo.MaxInven; } }
    /// <summary>
    /// Fixed cap: once MaxCardCnt reaches 510, IsExpansionEnd turns true.
    /// </summary>
    public int AbsoluteMaxCardCnt { get { return 510; } }
    public bool IsExpansionEnd { get { return MaxCardCnt >= AbsoluteMaxCardCnt; } }
    /// <summary>
    /// Wraps the max part in an NGUI color tag; for example, 37 of 60 gives "37[BFB6AB]/60[-]".
    /// </summary>
    public string CardCntStr { get { return string.Format("{0}[BFB6AB]/{1}[-]", CurCardCnt, MaxCardCnt); } }
    /// <summary>
    /// True only when the count is strictly above capacity; an equal count is not over.
    /// </summary>
    public bool IsCardCntOver { get { return CurCardCnt > MaxCardCnt; } }

    public void Clear()
    {
        Cards.Clear();
        IsInit = false;
    }

    public Action OnRecvCardListFunc { get; set; }
    public void OnRecvCardList()
    {
        if (OnRecvCardListFunc != null)
        {
            // The callback is cleared before it runs, so it fires once per registration and may
            // register a new callback from inside itself.
            Action tempAct = OnRecvCardListFunc;
            OnRecvCardListFunc = null;
            tempAct();
        }
    }

    public InvenCard GetCard(long handle)
    {
        InvenCard value = null;
        return Cards.TryGetValue(handle, out value) ? value : null;
    }
    public bool HasCard(long handle)
    {
        return GetCard(handle) != null;
    }
    public InvenCard GetCardByID(int id, List<InvenCard> excludedList = null)
    {
        // Id 0 never matches any card.
        if (id != 0)
        {
            foreach (var card in Cards.Values)
            {
                // Returns the first match in dictionary enumeration order that is not in
                // excludedList; membership is checked with List.Contains.
                if (id == card.ID)
                {
                    if (excludedList == null || excludedList.Contains(card) == false)
                    {
                        return card;
                    }
                }
            }
        }

        return null;
    }
    public List<InvenCard> GetCardsByID(int id, List<InvenCard> excludedList = null)
    {
        List<InvenCard> retList = new List<InvenCard>();
        if (id != 0)
        {
            foreach (var card in Cards.Values)
            {
                if (id == card.ID)
                {
                    if (excludedList == null || excludedList.Contains(card) == false)
                    {
                        retList.Add(card);
                    }
                }
            }
        }

        return retList;
    }
    /// <summary>
    /// Passing the growing result as the exclusion list makes repeated ids pick distinct cards. Ids
    /// {7, 7} return two different cards with ID 7 if the inventory holds two. One entry is added
    /// per id, with null where no card is left.
    /// </summary>
    public List<InvenCard> GetCardsByID(List<int> idList)
    {
        List<InvenCard> retList = new List<InvenCard>();
        foreach(var id in idList)
        {
            var card = GetCardByID(id, retList);
            retList.Add(card);
        }
        
        return retList;
    }
    public List<InvenCard> GetCardListSortedByDeployPriority()
    {
        var cardList = new List<InvenCard>(m_Cards.Values);
        // Cards whose position counts as a manager position are left out of the sorted list.
        cardList.RemoveAll((card) => card.CharInfo.Ch_Position.IsManager());
        cardList.Sort(CompareDeployPriority);
        return cardList;
    }

    /// <summary>
    /// Sorts by DeployPriority descending, then by CharInfo.Ch_Value descending. Two cards with
    /// priority 3 and values 50 and 80 put the 80 card first, and a card with priority 4 comes
    /// before both.
    /// </summary>
    private static int CompareDeployPriority(InvenCard a, InvenCard b)
    {
        float aPriority = a.DeployPriority;
        float bPriority = b.DeployPriority;

        if (aPriority > bPriority)
        {
            return -1;
        }
        else if (aPriority < bPriority)
        {
            return 1;
        }
        else
        {
            int aValue = a.CharInfo.Ch_Value;
            int bValue = b.CharInfo.Ch_Value;

            return aValue == bValue ? 0 : aValue > bValue ? -1 : 1;
        }
    }

    public void AddCard(InvenCard card)
    {
        // Dictionary.Add throws if the handle is already present; UpdateCard checks with GetCard
        // before calling this.
        Cards.Add(card.Handle, card);
        Save();
    }
    public void RemoveCard(long handle)
    {
        InvenCard card = null;
        Cards.TryGetValue(handle, out card);
        // Spirit stones are removed before the card leaves the dictionary.
        Singleton<SpiritStoneInventory>.Instance.RemoveSpiritStoneInCard(card);
        Cards.Remove(handle);
        Save();
    }
    public void UpdateCard(ref BasicCard cardData)
    {
        InvenCard card = GetCard(cardData.iHandle);
        if (card == null)
        {
            // An unknown handle creates a new card marked as owned by the user.
            card = new InvenCard(ref cardData, eINVENCARD_OWN.USER);
            AddCard(card);
        }
        else
        {
            card.SetData(ref cardData);
        }
    }

    public void ClearNew()
    {
        foreach(var card in Cards.Values)
        {
            card.IsNew = false;
        }
    }

    public void Save()
    {
        if (NetworkManager.Instance.IsActivated) { return; }
    }
}
