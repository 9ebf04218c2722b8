/*
 * Reads and writes the same fourteen-Int32 record as Box, but into a Boxitem instance, so a
 * Boxitems list can be loaded from that layout.
 */
using System.IO;
using System.Collections.Generic;

public class Boxitem : Box
{
    /// <summary>
    /// Declared without override, so this runs only when the static type is Boxitem; the bytes
    /// match Box.Write either way.
    /// </summary>
    public void Write(BinaryWriter bw)
    {
        bw.Write(Box_id);
        bw.Write(Box_Min);
        bw.Write(Box_Max);
        bw.Write(Box_Gate);
        bw.Write(Box_Drop1);
        bw.Write(Box_Drop2);
        bw.Write(Box_Drop3);
        bw.Write(Box_Drop4);
        bw.Write(Box_Drop5);
        bw.Write(Box_Drop6);
        bw.Write(Box_Drop7);
        bw.Write(Box_Drop8);
        bw.Write(Box_Drop9);
        bw.Write(Box_Drop10);
    }

    /// <summary>
    /// Mirrors Write field by field; reordering either side shifts every following value.
    /// </summary>
    public static Boxitem Read(BinaryReader br)
    {
        return new Boxitem()
        {
            Box_id = br.ReadInt32(),
            Box_Min = br.ReadInt32(),
            Box_Max = br.ReadInt32(),
            Box_Gate = br.ReadInt32(),
            Box_Drop1 = br.ReadInt32(),
            Box_Drop2 = br.ReadInt32(),
            Box_Drop3 = br.ReadInt32(),
            Box_Drop4 = br.ReadInt32(),
            Box_Drop5 = br.ReadInt32(),
            Box_Drop6 = br.ReadInt32(),
            Box_Drop7 = br.ReadInt32(),
            Box_Drop8 = br.ReadInt32(),
            Box_Drop9 = br.ReadInt32(),
            Box_Drop10 = br.ReadInt32()
        };
    }
}

public class Boxitems : IDataList<Boxitem, int>
{
    public List<Boxitem> DataList { get; set; }
}
