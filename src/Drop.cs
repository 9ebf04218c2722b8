/*
 * Stores one drop table as a compact list of nonzero card ids, read from and written to a
 * fixed-width binary record, and picks a random card from it. Each numbered Drop_CardNNN property
 * is a positional view over Drop_Cards. Its getter returns the list entry at that position, or 0
 * when the list is shorter. Its setter ignores position and appends any nonzero value. Read
 * therefore compacts a record by dropping zero entries, and Write pads it back out with zeros.
 * GenCardID draws from the list using Unity's Random, and Drops holds a list of loaded tables.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class Drop : IData<int>
{
    /// <summary>
    /// Only nonzero ids enter this list through the card setters, so its Count is the number of
    /// usable cards; code that adds directly can still insert zeros, or more entries than the forty
    /// positional getters expose.
    /// </summary>
    public List<int> Drop_Cards = new List<int>();

    public int Drop_id { get; set; }

    /// <summary>
    /// Setter pattern shared by all forty properties: the value goes to the end of the list, not to
    /// a fixed slot. Example: Drop_Card001 = 5, Drop_Card002 = 0, Drop_Card003 = 7 gives [5, 7], so
    /// Drop_Card002 then reads 7 and Drop_Card003 reads 0. Assigning the same property twice
    /// appends twice.
    /// </summary>
    public int Drop_Card001 { get { return Drop_Cards.Count > 0 ? Drop_Cards[0] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card002 { get { return Drop_Cards.Count > 1 ? Drop_Cards[1] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card003 { get { return Drop_Cards.Count > 2 ? Drop_Cards[2] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card004 { get { return Drop_Cards.Count > 3 ? Drop_Cards[3] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card005 { get { return Drop_Cards.Count > 4 ? Drop_Cards[4] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card006 { get { return Drop_Cards.Count > 5 ? Drop_Cards[5] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card007 { get { return Drop_Cards.Count > 6 ? Drop_Cards[6] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card008 { get { return Drop_Cards.Count > 7 ? Drop_Cards[7] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card009 { get { return Drop_Cards.Count > 8 ? Drop_Cards[8] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card010 { get { return Drop_Cards.Count > 9 ? Drop_Cards[9] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card011 { get { return Drop_Cards.Count > 10 ? Drop_Cards[10] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card012 { get { return Drop_Cards.Count > 11 ? Drop_Cards[11] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card013 { get { return Drop_Cards.Count > 12 ? Drop_Cards[12] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card014 { get { return Drop_Cards.Count > 13 ? Drop_Cards[13] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card015 { get { return Drop_Cards.Count > 14 ? Drop_Cards[14] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card016 { get { return Drop_Cards.Count > 15 ? Drop_Cards[15] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card017 { get { return Drop_Cards.Count > 16 ? Drop_Cards[16] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card018 { get { return Drop_Cards.Count > 17 ? Drop_Cards[17] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card019 { get { return Drop_Cards.Count > 18 ? Drop_Cards[18] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card020 { get { return Drop_Cards.Count > 19 ? Drop_Cards[19] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card021 { get { return Drop_Cards.Count > 20 ? Drop_Cards[20] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card022 { get { return Drop_Cards.Count > 21 ? Drop_Cards[21] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card023 { get { return Drop_Cards.Count > 22 ? Drop_Cards[22] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card024 { get { return Drop_Cards.Count > 23 ? Drop_Cards[23] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card025 { get { return Drop_Cards.Count > 24 ? Drop_Cards[24] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card026 { get { return Drop_Cards.Count > 25 ? Drop_Cards[25] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card027 { get { return Drop_Cards.Count > 26 ? Drop_Cards[26] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card028 { get { return Drop_Cards.Count > 27 ? Drop_Cards[27] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card029 { get { return Drop_Cards.Count > 28 ? Drop_Cards[28] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card030 { get { return Drop_Cards.Count > 29 ? Drop_Cards[29] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card031 { get { return Drop_Cards.Count > 30 ? Drop_Cards[30] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card032 { get { return Drop_Cards.Count > 31 ? Drop_Cards[31] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card033 { get { return Drop_Cards.Count > 32 ? Drop_Cards[32] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card034 { get { return Drop_Cards.Count > 33 ? Drop_Cards[33] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card035 { get { return Drop_Cards.Count > 34 ? Drop_Cards[34] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card036 { get { return Drop_Cards.Count > 35 ? Drop_Cards[35] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card037 { get { return Drop_Cards.Count > 36 ? Drop_Cards[36] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card038 { get { return Drop_Cards.Count > 37 ? Drop_Cards[37] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    public int Drop_Card039 { get { return Drop_Cards.Count > 38 ? Drop_Cards[38] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }
    /// <summary>
    /// Highest positional getter; list entries from index 40 onward have no named property.
    /// </summary>
    public int Drop_Card040 { get { return Drop_Cards.Count > 39 ? Drop_Cards[39] : 0; } set { if (value != 0) { Drop_Cards.Add(value); }; } }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so each index from 0 to Count - 1 is
    /// equally likely, and a card id listed twice is twice as likely. With an empty list every
    /// index is out of range, and the lookup throws ArgumentOutOfRangeException.
    /// </summary>
    public int GenCardID() { return Drop_Cards[Random.Range(0, Drop_Cards.Count)]; }

    /// <summary>
    /// Lookup key for IData, taken from Drop_id.
    /// </summary>
    public int Key { get { return Drop_id; } }

    /// <summary>
    /// Emits Drop_id followed by 39 card slots, each an Int32. Because the getters return 0 past
    /// the end of the list, a table with three cards writes those three ids and then 36 zeros.
    /// Cards go out in list order, which is the order they were appended.
    /// </summary>
    public void Write(BinaryWriter bw)
    {
        bw.Write(Drop_id);
        bw.Write(Drop_Card001);
        bw.Write(Drop_Card002);
        bw.Write(Drop_Card003);
        bw.Write(Drop_Card004);
        bw.Write(Drop_Card005);
        bw.Write(Drop_Card006);
        bw.Write(Drop_Card007);
        bw.Write(Drop_Card008);
        bw.Write(Drop_Card009);
        bw.Write(Drop_Card010);
        bw.Write(Drop_Card011);
        bw.Write(Drop_Card012);
        bw.Write(Drop_Card013);
        bw.Write(Drop_Card014);
        bw.Write(Drop_Card015);
        bw.Write(Drop_Card016);
        bw.Write(Drop_Card017);
        bw.Write(Drop_Card018);
        bw.Write(Drop_Card019);
        bw.Write(Drop_Card020);
        bw.Write(Drop_Card021);
        bw.Write(Drop_Card022);
        bw.Write(Drop_Card023);
        bw.Write(Drop_Card024);
        bw.Write(Drop_Card025);
        bw.Write(Drop_Card026);
        bw.Write(Drop_Card027);
        bw.Write(Drop_Card028);
        bw.Write(Drop_Card029);
        bw.Write(Drop_Card030);
        bw.Write(Drop_Card031);
        bw.Write(Drop_Card032);
        bw.Write(Drop_Card033);
        bw.Write(Drop_Card034);
        bw.Write(Drop_Card035);
        bw.Write(Drop_Card036);
        bw.Write(Drop_Card037);
        bw.Write(Drop_Card038);
        bw.Write(Drop_Card039);
    }

    /// <summary>
    /// Reads the id and then 39 Int32 card values in the order Write emitted them. Initializer
    /// assignments run top to bottom, so each read feeds the next setter in sequence. Every zero
    /// read is discarded by its setter, so a record 5, 0, 7, 0, ... loads as [5, 7]. Writing it
    /// back yields 5, 7, 0, ..., which keeps the byte length but moves the nonzero values to the
    /// front.
    /// </summary>
    public static Drop Read(BinaryReader br)
    {
        return new Drop()
        {
            Drop_id = br.ReadInt32(),
            Drop_Card001 = br.ReadInt32(),
            Drop_Card002 = br.ReadInt32(),
            Drop_Card003 = br.ReadInt32(),
            Drop_Card004 = br.ReadInt32(),
            Drop_Card005 = br.ReadInt32(),
            Drop_Card006 = br.ReadInt32(),
            Drop_Card007 = br.ReadInt32(),
            Drop_Card008 = br.ReadInt32(),
            Drop_Card009 = br.ReadInt32(),
            Drop_Card010 = br.ReadInt32(),
            Drop_Card011 = br.ReadInt32(),
            Drop_Card012 = br.ReadInt32(),
            Drop_Card013 = br.ReadInt32(),
            Drop_Card014 = br.ReadInt32(),
            Drop_Card015 = br.ReadInt32(),
            Drop_Card016 = br.ReadInt32(),
            Drop_Card017 = br.ReadInt32(),
            Drop_Card018 = br.ReadInt32(),
            Drop_Card019 = br.ReadInt32(),
            Drop_Card020 = br.ReadInt32(),
            Drop_Card021 = br.ReadInt32(),
            Drop_Card022 = br.ReadInt32(),
            Drop_Card023 = br.ReadInt32(),
            Drop_Card024 = br.ReadInt32(),
            Drop_Card025 = br.ReadInt32(),
            Drop_Card026 = br.ReadInt32(),
            Drop_Card027 = br.ReadInt32(),
            Drop_Card028 = br.ReadInt32(),
            Drop_Card029 = br.ReadInt32(),
            Drop_Card030 = br.ReadInt32(),
            Drop_Card031 = br.ReadInt32(),
            Drop_Card032 = br.ReadInt32(),
            Drop_Card033 = br.ReadInt32(),
            Drop_Card034 = br.ReadInt32(),
            Drop_Card035 = br.ReadInt32(),
            Drop_Card036 = br.ReadInt32(),
            Drop_Card037 = br.ReadInt32(),
            Drop_Card038 = br.ReadInt32(),
            Drop_Card039 = br.ReadInt32()
        };
    }
}

/// <summary>
/// Container for loaded Drop records; DataList stays null until assigned.
/// </summary>
public class Drops : IDataList<Drop, int>
{
    public List<Drop> DataList { get; set; }
}
