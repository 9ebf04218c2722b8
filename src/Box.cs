/*
 * Holds one box record, an id/Min/Max/Gate header plus ten drop values, and converts it to and
 * from a flat record of fourteen Int32 values. Box_Drops is the storage, and the ten Box_DropN
 * properties are named views onto its slots, so array code and the serializers see the same data.
 * Boxs holds a list of loaded records.
 */
using System.IO;
using System.Collections.Generic;

public class Box : IData<int>
{
    /// <summary>
    /// Sets only the array length; the ten named properties still index slots 0 to 9.
    /// </summary>
    public const int BoxDropKindCnt = 10;

    public int[] Box_Drops = new int[BoxDropKindCnt];

    public int Box_id { get; set; }
    public int Box_Min { get; set; }
    public int Box_Max { get; set; }
    public int Box_Gate { get; set; }

    /// <summary>
    /// Reads and writes Box_Drops[0] directly, so both names always agree; the same holds for each
    /// following property and its slot.
    /// </summary>
    public int Box_Drop1 { get { return Box_Drops[0]; } set { Box_Drops[0] = value; } }
    public int Box_Drop2 { get { return Box_Drops[1]; } set { Box_Drops[1] = value; } }
    public int Box_Drop3 { get { return Box_Drops[2]; } set { Box_Drops[2] = value; } }
    public int Box_Drop4 { get { return Box_Drops[3]; } set { Box_Drops[3] = value; } }
    public int Box_Drop5 { get { return Box_Drops[4]; } set { Box_Drops[4] = value; } }
    public int Box_Drop6 { get { return Box_Drops[5]; } set { Box_Drops[5] = value; } }
    public int Box_Drop7 { get { return Box_Drops[6]; } set { Box_Drops[6] = value; } }
    public int Box_Drop8 { get { return Box_Drops[7]; } set { Box_Drops[7] = value; } }
    public int Box_Drop9 { get { return Box_Drops[8]; } set { Box_Drops[8] = value; } }
    public int Box_Drop10 { get { return Box_Drops[9]; } set { Box_Drops[9] = value; } }

    public int Key { get { return Box_id; } }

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
    /// Initializer assignments run top to bottom, so values are consumed in the order Write emitted
    /// them; a stream that ends early throws EndOfStreamException.
    /// </summary>
    public static Box Read(BinaryReader br)
    {
        return new Box()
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

public class Boxs : IDataList<Box, int>
{
    public List<Box> DataList { get; set; }
}
