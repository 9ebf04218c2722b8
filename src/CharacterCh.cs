/*
 * Holds table rows that group a mission target, an effect and five character ids into up to four
 * slots per CharacterCh row, plus an EffectDB row with six float bonus values. Every flat
 * CharacterCh slot property (A to D, 1 to 5) routes through GetMissionInfo, which creates a slot
 * on first touch, so a loader can set those properties in any order. EffectDB rows are keyed by
 * their eCnEffect value. ClearBonus and CombineBonus let a caller zero a running total and then
 * add rows into it.
 */
using UnityEngine;


public class CnMissionInfo {
    public int MissionTarget { get; set; }
    public eCnEffect Effect { get; set; }
    /// <summary>
    /// Fixed at five entries; the flat properties numbered 1 to 5 map onto indices 0 to 4.
    /// </summary>
    public int[] Characters = new int[5];
}

public class CharacterCh : IData<int> {

    public int Cn_ID { get; set; }
    public int Cn_Character { get; set; }

    /// <summary>
    /// All four entries start null and are filled only through GetMissionInfo, so reading this
    /// field directly can yield null for a slot nobody has touched.
    /// </summary>
    public CnMissionInfo[] arCnMissionInfo = new CnMissionInfo[4];
    
    /// <summary>
    /// Slot A is index 0, B is 1, C is 2 and D is 3. A getter also creates the slot, so reading
    /// this on a fresh row returns 0 and leaves arCnMissionInfo[0] non-null.
    /// </summary>
    public int Cn_Mission_Target_A 
    {
        get { return GetMissionInfo(0).MissionTarget; }
        set { GetMissionInfo(0).MissionTarget = value; }
    }
    public eCnEffect Cn_Effect_A
    {
        get { return GetMissionInfo(0).Effect; }
        set { GetMissionInfo(0).Effect = value; }
    }
    public int Cn_Character_A1
    {
        get { return GetMissionInfo(0).Characters[0]; }
        set { GetMissionInfo(0).Characters[0] = value; }
    }
    public int Cn_Character_A2
    {
        get { return GetMissionInfo(0).Characters[1]; }
        set { GetMissionInfo(0).Characters[1] = value; }
    }
    public int Cn_Character_A3
    {
        get { return GetMissionInfo(0).Characters[2]; }
        set { GetMissionInfo(0).Characters[2] = value; }
    }
    public int Cn_Character_A4
    {
        get { return GetMissionInfo(0).Characters[3]; }
        set { GetMissionInfo(0).Characters[3] = value; }
    }
    public int Cn_Character_A5
    {
        get { return GetMissionInfo(0).Characters[4]; }
        set { GetMissionInfo(0).Characters[4] = value; }
    }

    public int Cn_Mission_Target_B
    {
        get { return GetMissionInfo(1).MissionTarget; }
        set { GetMissionInfo(1).MissionTarget = value; }
    }
    public eCnEffect Cn_Effect_B
    {
        get { return GetMissionInfo(1).Effect; }
        set { GetMissionInfo(1).Effect = value; }
    }
    public int Cn_Character_B1
    {
        get { return GetMissionInfo(1).Characters[0]; }
        set { GetMissionInfo(1).Characters[0] = value; }
    }
    public int Cn_Character_B2
    {
        get { return GetMissionInfo(1).Characters[1]; }
        set { GetMissionInfo(1).Characters[1] = value; }
    }
    public int Cn_Character_B3
    {
        get { return GetMissionInfo(1).Characters[2]; }
        set { GetMissionInfo(1).Characters[2] = value; }
    }
    public int Cn_Character_B4
    {
        get { return GetMissionInfo(1).Characters[3]; }
        set { GetMissionInfo(1).Characters[3] = value; }
    }
    public int Cn_Character_B5
    {
        get { return GetMissionInfo(1).Characters[4]; }
        set { GetMissionInfo(1).Characters[4] = value; }
    }
    
    public int Cn_Mission_Target_C
    {
        get { return GetMissionInfo(2).MissionTarget; }
        set { GetMissionInfo(2).MissionTarget = value; }
    }
    public eCnEffect Cn_Effect_C
    {
        get { return GetMissionInfo(2).Effect; }
        set { GetMissionInfo(2).Effect = value; }
    }
    public int Cn_Character_C1
    {
        get { return GetMissionInfo(2).Characters[0]; }
        set { GetMissionInfo(2).Characters[0] = value; }
    }
    public int Cn_Character_C2
    {
        get { return GetMissionInfo(2).Characters[1]; }
        set { GetMissionInfo(2).Characters[1] = value; }
    }
    public int Cn_Character_C3
    {
        get { return GetMissionInfo(2).Characters[2]; }
        set { GetMissionInfo(2).Characters[2] = value; }
    }
    public int Cn_Character_C4
    {
        get { return GetMissionInfo(2).Characters[3]; }
        set { GetMissionInfo(2).Characters[3] = value; }
    }
    public int Cn_Character_C5
    {
        get { return GetMissionInfo(2).Characters[4]; }
        set { GetMissionInfo(2).Characters[4] = value; }
    }
    
    public int Cn_Mission_Target_D
    {
        get { return GetMissionInfo(3).MissionTarget; }
        set { GetMissionInfo(3).MissionTarget = value; }
    }
    public eCnEffect Cn_Effect_D
    {
        get { return GetMissionInfo(3).Effect; }
        set { GetMissionInfo(3).Effect = value; }
    }
    public int Cn_Character_D1
    {
        get { return GetMissionInfo(3).Characters[0]; }
        set { GetMissionInfo(3).Characters[0] = value; }
    }
    public int Cn_Character_D2
    {
        get { return GetMissionInfo(3).Characters[1]; }
        set { GetMissionInfo(3).Characters[1] = value; }
    }
    public int Cn_Character_D3
    {
        get { return GetMissionInfo(3).Characters[2]; }
        set { GetMissionInfo(3).Characters[2] = value; }
    }
    public int Cn_Character_D4
    {
        get { return GetMissionInfo(3).Characters[3]; }
        set { GetMissionInfo(3).Characters[3] = value; }
    }
    public int Cn_Character_D5
    {
        get { return GetMissionInfo(3).Characters[4]; }
        set { GetMissionInfo(3).Characters[4] = value; }
    }

    /// <summary>
    /// Creates an empty CnMissionInfo at idx when that entry is null, so repeated calls return the
    /// same object and writes through it persist. An idx below 0 or not below the array length (4)
    /// returns null, and the flat properties dereference the result, so they must only pass 0 to 3.
    /// </summary>
    public CnMissionInfo GetMissionInfo(int idx)
    {
        if ( idx < 0 || idx >= arCnMissionInfo.Length ) return null;

        if (arCnMissionInfo [idx] == null)
        {
            arCnMissionInfo [idx] = new CnMissionInfo();
        }
        
        return arCnMissionInfo[idx];
    }

	/// <summary>
	/// Rows are keyed by Cn_ID, not by Cn_Character.
	/// </summary>
	public int Key {
		get { return Cn_ID; }
	}
}

public class EffectDB : IData<eCnEffect> {

    public eCnEffect Effect_Type{ get; set; }
    public int Effect_Condition{ get; set; }
    public int Effect_Mission{ get; set; }
    /// <summary>
    /// Each assignment wraps the string in a new Symbol, and the getter reads it back through that
    /// Symbol.
    /// </summary>
    public string Effect_Na_ID { get { return Effect_Na_ID_Symbol.GetStrSafe(); } set { Effect_Na_ID_Symbol = new Symbol(value); } }
    public Symbol Effect_Na_ID_Symbol{ get; private set; }
    public string Effect_De_ID { get { return Effect_De_ID_Symbol.GetStrSafe(); } set { Effect_De_ID_Symbol = new Symbol(value); } }
    public Symbol Effect_De_ID_Symbol { get; private set; }
    public float HP { get; set; }
    public float DEF { get; set; }
    public float SWIFT { get; set; }
    public float ATK { get; set; }
    public float COUNTER { get; set; }
    public float SPD { get; set; }

	public eCnEffect Key {
		get { return Effect_Type; }
	}

    /// <summary>
    /// Zeroes only the six bonus values; type, condition, mission and the two text ids are left as
    /// they are.
    /// </summary>
    public void ClearBonus()
    {
        HP = 0f;
        DEF = 0f;
        SWIFT = 0f;
        ATK = 0f;
        COUNTER = 0f;
        SPD = 0f;
    }

    /// <summary>
    /// Adds each of the other row's six bonus values onto this one, field by field; for example, HP
    /// 10 plus other.HP 5.5 leaves 15.5. Only this instance changes, and a null other throws.
    /// </summary>
    public void CombineBonus(EffectDB other)
    {
        HP += other.HP;
        DEF += other.DEF;
        SWIFT += other.SWIFT;
        ATK += other.ATK;
        COUNTER += other.COUNTER;
        SPD += other.SPD;
    }
}
