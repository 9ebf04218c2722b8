/*
 * Keeps one shared collection of spirit stones keyed by their handle, with IsInit showing whether
 * that collection has been loaded. Before loading, the current stone count comes from a value
 * assigned through the CurSpiritStoneCnt setter. After loading, the count is taken from the
 * collection itself. Clear empties the collection and drops IsInit back to false, so the next load
 * starts over.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpiritStoneInventory : Singleton<SpiritStoneInventory>
{
    private SpiritStoneInventory()
    {

    }

    public bool IsInit { get; set; }

    private Dictionary<long, SpiritStone> m_SpiritStones = new Dictionary<long, SpiritStone>();

    public Dictionary<long, SpiritStone> SpiritStones
    {
        get
        {
            return m_SpiritStones;
        }
    }

    private int m_VirtualSpiritStoneCnt;

    /// <summary>
    /// When IsInit is true, only stones whose CardInfo is null are counted, so stones attached to a
    /// card never use up capacity. Otherwise the getter returns the last value assigned. The setter
    /// only writes that fallback value, so assigning has no visible effect once IsInit is true.
    /// </summary>
    public int CurSpiritStoneCnt
    {
        get
        {
            if (IsInit)
            {
                int retVal = 0;

                foreach (var stone in m_SpiritStones.Values)
                {
                    if (stone.CardInfo == null)
                    {
                        retVal++;
                    }
                }

                return retVal;
            }
            else
            {
                return m_VirtualSpiritStoneCnt;
            }
        }
        set
        {
            m_VirtualSpiritStoneCnt = value;
        }
    }

    public int MaxSpiritStoneCnt
    {
        get
        {
            return 100;
        }
    }

    public string SpiritStoneCntStr
    {
        get
        {
            // The current count is wrapped in a color tag. For example, 12 stones gives
            // "[ADFE00]12[-] / 100".
            return string.Format("[ADFE00]{0}[-] / {1}", CurSpiritStoneCnt, MaxSpiritStoneCnt);
        }
    }

    public bool IsSpiritStoneCntOver
    {
        get
        {
            // The test is strictly greater, so exactly 100 stones is not over the limit.
            return CurSpiritStoneCnt > MaxSpiritStoneCnt;
        }
    }

    public void Clear()
    {
        SpiritStones.Clear();
        IsInit = false;
    }

    public SpiritStone GetSpiritStone(long handle)
    {
        SpiritStone retVal = null;

        return SpiritStones.TryGetValue(handle, out retVal) ? retVal : null;
    }

    /// <summary>
    /// A stone whose handle is already present is ignored, so the first stone stored under a handle
    /// is kept.
    /// </summary>
    public void AddSpiritStone(SpiritStone stone)
    {
        if (SpiritStones.ContainsKey(stone.Handle))
        {
            return;
        }

        SpiritStones.Add(stone.Handle, stone);
    }

    public void RemoveSpiritStone(long handle)
    {
        SpiritStones.Remove(handle);
    }

    /// <summary>
    /// A null card does nothing. Handle 0 entries in the card are skipped, and each other handle is
    /// removed from the collection.
    /// </summary>
    public void RemoveSpiritStoneInCard(InvenCard card)
    {
        if (card != null)
        {
            foreach (var handle in card.SpiritStoneHandles)
            {
                if (handle != 0)
                {
                    RemoveSpiritStone(handle);
                }
            }
        }
    }

}
