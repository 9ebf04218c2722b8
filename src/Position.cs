/*
 * Holds one row of the position table: its key, its field location (positionH and positionW, which
 * GetPositionBonused matches against), and ten float modifiers. Write and Read move the row in one
 * fixed order that the two methods must share. PositionExt swaps a null Position for a single
 * shared empty instance, so callers can read its fields without a null check.
 */
using System.IO;

public class Position : IData<eChExpertPosition>
{
    #region Field of Data Table
    public eChExpertPosition position { get; set; }
    public eChPosition positionH { get; set; }
    public int positionW { get; set; }
    public float ATK { get; set; }
    public float DEF { get; set; }
    public float HP { get; set; }
    public float MENTAL { get; set; }
    public float ORG { get; set; }
    public float SPD { get; set; }
    public float SWIFT { get; set; }
    public float COUNTER { get; set; }
    public float PASS { get; set; }
    public float STEAL { get; set; }
    #endregion Field of Data Table

    #region Foreign Key Tables
    #endregion Foreign Key Tables

    public eChExpertPosition Key { get { return position; } }

    public void Write(BinaryWriter bw)
    {
        bw.Write((int)position);
        bw.Write((int)positionH);
        bw.Write(positionW);
        bw.Write(ATK);
        bw.Write(DEF);
        bw.Write(HP);
        bw.Write(MENTAL);
        bw.Write(ORG);
        bw.Write(SPD);
        bw.Write(SWIFT);
        bw.Write(COUNTER);
        bw.Write(PASS);
        bw.Write(STEAL);
    }

    /// <summary>
    /// Must read fields in the same order and types as Write: three ints, then ten floats.
    /// </summary>
    public static Position Read(BinaryReader br)
    {
		Position data = new Position();
		data.position = (eChExpertPosition)br.ReadInt32();
		data.positionH = (eChPosition)br.ReadInt32();
		data.positionW = br.ReadInt32();
		data.ATK = br.ReadSingle();
		data.DEF = br.ReadSingle();
		data.HP = br.ReadSingle();
		data.MENTAL = br.ReadSingle();
		data.ORG = br.ReadSingle();
		data.SPD = br.ReadSingle();
		data.SWIFT = br.ReadSingle();
		data.COUNTER = br.ReadSingle();
		data.PASS = br.ReadSingle();
		data.STEAL = br.ReadSingle();
        return data;
    }
}

public static class PositionExt
{
	/// <summary>
	/// One instance is shared by every caller, so changing its fields affects all later null
	/// substitutions.
	/// </summary>
	private static Position DummyPosition = new Position();

	/// <summary>
	/// nullなら ダミー を返す。
	/// </summary>
	public static Position GetSafeInstance(this Position pos)
	{
		// Returns the shared empty Position, whose fields all hold their defaults, in place of
		// null. Otherwise it returns the argument itself.
		return pos == null ? DummyPosition : pos;
	}
}
