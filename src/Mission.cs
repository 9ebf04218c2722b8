/*
 * Defines mission rows that keep per-step type, target, reward type and reward rate in four
 * parallel arrays. Each numbered flat property reads and writes one index of one array. Mission
 * has three slots, while SMission reallocates the arrays to eighteen in its constructor and adds
 * the properties numbered 4 to 18, a second name, and start and end day values. SMission also
 * hides several Mission members with new ones that keep their own storage. CMission is a separate
 * single-slot row, and each row type has a list holder.
 */
using UnityEngine;
using System.Collections.Generic;


public class Mission : IData<int> {

    public int mission_id { get; set; }
    /// <summary>
    /// Assigning the string replaces the Symbol with a new one; the getter reads back through it.
    /// </summary>
    public string mission_na_id1 { get { return mission_na_id1_Symbol.GetStrSafe(); } set { mission_na_id1_Symbol = new Symbol(value); } }
    public Symbol mission_na_id1_Symbol { get; private set; }

    /// <summary>
    /// Three entries, reached by mission_type1 to mission_type3 at indices 0 to 2. SMission swaps
    /// in an 18-entry array, so code that loops over this field must use its Length rather than
    /// assume 3.
    /// </summary>
    public eMissionType[] arMissionType = new eMissionType[3];
    public eMissionType mission_type1 { get { return arMissionType[0]; } set { arMissionType[0] = value; } }
    public eMissionType mission_type2 { get { return arMissionType[1]; } set { arMissionType[1] = value; } }
    public eMissionType mission_type3 { get { return arMissionType[2]; } set { arMissionType[2] = value; } }

    /// <summary>
    /// Same layout as arMissionType; index i holds the target for step i+1.
    /// </summary>
    public int[] arMissionTarget = new int[3];
    public int mission_target1 { get { return arMissionTarget[0]; } set { arMissionTarget[0] = value; } }
    public int mission_target2 { get { return arMissionTarget[1]; } set { arMissionTarget[1] = value; } }
    public int mission_target3 { get { return arMissionTarget[2]; } set { arMissionTarget[2] = value; } }

    /// <summary>
    /// Reward type for step i+1 at index i, paired with arMissionRewardRate at the same index.
    /// </summary>
    public eMissionRewardType[] arMissionRewardType = new eMissionRewardType[3];
    public eMissionRewardType mission_reword1 { get { return arMissionRewardType[0]; } set { arMissionRewardType[0] = value; } }
    public eMissionRewardType mission_reword2 { get { return arMissionRewardType[1]; } set { arMissionRewardType[1] = value; } }
    public eMissionRewardType mission_reword3 { get { return arMissionRewardType[2]; } set { arMissionRewardType[2] = value; } }

    public int[] arMissionRewardRate = new int[3];
    public int mission_rewordrate1 { get { return arMissionRewardRate[0]; } set { arMissionRewardRate[0] = value; } }
    public int mission_rewordrate2 { get { return arMissionRewardRate[1]; } set { arMissionRewardRate[1] = value; } }
    public int mission_rewordrate3 { get { return arMissionRewardRate[2]; } set { arMissionRewardRate[2] = value; } }


    public string mission_sponser_info { get { return mission_sponser_info_Symbol.GetStrSafe(); } set { mission_sponser_info_Symbol = new Symbol(value); } }
    public Symbol mission_sponser_info_Symbol { get; private set; }

    public int mission_manager { get; set; }

	public int Key {
		get { return mission_id; }
	}
    
}
/// <summary>
/// Holds Mission rows; list entries typed as Mission expose only the base members, not any hiding
/// ones.
/// </summary>
public class Missions : IDataList<Mission, int> {

    public List<Mission> DataList { get; set; }
}

////////////////////////////////////////////////////////////////////////////////

public class SMission : Mission {

    /// <summary>
    /// Mission's field initializers run before this body and create 3-entry arrays, which are then
    /// replaced by 18-entry ones. The properties numbered 4 to 18 depend on this, because index 3
    /// on a 3-entry array throws IndexOutOfRangeException.
    /// </summary>
    public SMission() {
        arMissionType = new eMissionType[18];
        arMissionTarget = new int[18];
        arMissionRewardType = new eMissionRewardType[18];
        arMissionRewardRate = new int[18];
    }

    /// <summary>
    /// This hides Mission.mission_id and keeps it, so that Key reads the row's id through a Mission reference too.
    /// </summary>
    public new int mission_id { get { return base.mission_id; } set { base.mission_id = value; } }
    /// <summary>
    /// Hides the base property and uses a separate backing Symbol. A value set through an SMission
    /// reference is read back only through an SMission reference; a Mission reference reads the
    /// base Symbol.
    /// </summary>
    public new string mission_na_id1 { get { return mission_na_id1_Symbol.GetStrSafe(); } set { mission_na_id1_Symbol = new Symbol(value); } }
    /// <summary>
    /// This is the Symbol behind the hiding mission_na_id1 above; Mission.mission_na_id1_Symbol is
    /// a different property.
    /// </summary>
    public new Symbol mission_na_id1_Symbol { get; private set; }
    /// <summary>
    /// A second name, stored the same way as the first; it exists only on SMission.
    /// </summary>
    public string mission_na_id2 { get { return mission_na_id2_Symbol.GetStrSafe(); } set { mission_na_id2_Symbol = new Symbol(value); } }
    public Symbol mission_na_id2_Symbol { get; private set; }
    public int mission_start_day { get; set; }
    public int mission_end_day { get; set; }

    /// <summary>
    /// mission_type4 is index 3, and so on up to mission_type18 at index 17, the last entry of the
    /// 18-entry array.
    /// </summary>
    public eMissionType mission_type4 { get { return arMissionType[3]; } set { arMissionType[3] = value; } }
    public eMissionType mission_type5 { get { return arMissionType[4]; } set { arMissionType[4] = value; } }
    public eMissionType mission_type6 { get { return arMissionType[5]; } set { arMissionType[5] = value; } }
    public eMissionType mission_type7 { get { return arMissionType[6]; } set { arMissionType[6] = value; } }
    public eMissionType mission_type8 { get { return arMissionType[7]; } set { arMissionType[7] = value; } }
    public eMissionType mission_type9 { get { return arMissionType[8]; } set { arMissionType[8] = value; } }
    public eMissionType mission_type10 { get { return arMissionType[9]; } set { arMissionType[9] = value; } }
    public eMissionType mission_type11 { get { return arMissionType[10]; } set { arMissionType[10] = value; } }
    public eMissionType mission_type12 { get { return arMissionType[11]; } set { arMissionType[11] = value; } }
    public eMissionType mission_type13 { get { return arMissionType[12]; } set { arMissionType[12] = value; } }
    public eMissionType mission_type14 { get { return arMissionType[13]; } set { arMissionType[13] = value; } }
    public eMissionType mission_type15 { get { return arMissionType[14]; } set { arMissionType[14] = value; } }
    public eMissionType mission_type16 { get { return arMissionType[15]; } set { arMissionType[15] = value; } }
    public eMissionType mission_type17 { get { return arMissionType[16]; } set { arMissionType[16] = value; } }
    public eMissionType mission_type18 { get { return arMissionType[17]; } set { arMissionType[17] = value; } }

    /// <summary>
    /// mission_target4 to mission_target18 map onto indices 3 to 17 of arMissionTarget.
    /// </summary>
    public int mission_target4 { get { return arMissionTarget[3]; } set { arMissionTarget[3] = value; } }
    public int mission_target5 { get { return arMissionTarget[4]; } set { arMissionTarget[4] = value; } }
    public int mission_target6 { get { return arMissionTarget[5]; } set { arMissionTarget[5] = value; } }
    public int mission_target7 { get { return arMissionTarget[6]; } set { arMissionTarget[6] = value; } }
    public int mission_target8 { get { return arMissionTarget[7]; } set { arMissionTarget[7] = value; } }
    public int mission_target9 { get { return arMissionTarget[8]; } set { arMissionTarget[8] = value; } }
    public int mission_target10 { get { return arMissionTarget[9]; } set { arMissionTarget[9] = value; } }
    public int mission_target11 { get { return arMissionTarget[10]; } set { arMissionTarget[10] = value; } }
    public int mission_target12 { get { return arMissionTarget[11]; } set { arMissionTarget[11] = value; } }
    public int mission_target13 { get { return arMissionTarget[12]; } set { arMissionTarget[12] = value; } }
    public int mission_target14 { get { return arMissionTarget[13]; } set { arMissionTarget[13] = value; } }
    public int mission_target15 { get { return arMissionTarget[14]; } set { arMissionTarget[14] = value; } }
    public int mission_target16 { get { return arMissionTarget[15]; } set { arMissionTarget[15] = value; } }
    public int mission_target17 { get { return arMissionTarget[16]; } set { arMissionTarget[16] = value; } }
    public int mission_target18 { get { return arMissionTarget[17]; } set { arMissionTarget[17] = value; } }

    /// <summary>
    /// mission_reword4 to mission_reword18 map onto indices 3 to 17, matching arMissionRewardRate
    /// at the same index.
    /// </summary>
    public eMissionRewardType mission_reword4 { get { return arMissionRewardType[3]; } set { arMissionRewardType[3] = value; } }
    public eMissionRewardType mission_reword5 { get { return arMissionRewardType[4]; } set { arMissionRewardType[4] = value; } }
    public eMissionRewardType mission_reword6 { get { return arMissionRewardType[5]; } set { arMissionRewardType[5] = value; } }
    public eMissionRewardType mission_reword7 { get { return arMissionRewardType[6]; } set { arMissionRewardType[6] = value; } }
    public eMissionRewardType mission_reword8 { get { return arMissionRewardType[7]; } set { arMissionRewardType[7] = value; } }
    public eMissionRewardType mission_reword9 { get { return arMissionRewardType[8]; } set { arMissionRewardType[8] = value; } }
    public eMissionRewardType mission_reword10 { get { return arMissionRewardType[9]; } set { arMissionRewardType[9] = value; } }
    public eMissionRewardType mission_reword11 { get { return arMissionRewardType[10]; } set { arMissionRewardType[10] = value; } }
    public eMissionRewardType mission_reword12 { get { return arMissionRewardType[11]; } set { arMissionRewardType[11] = value; } }
    public eMissionRewardType mission_reword13 { get { return arMissionRewardType[12]; } set { arMissionRewardType[12] = value; } }
    public eMissionRewardType mission_reword14 { get { return arMissionRewardType[13]; } set { arMissionRewardType[13] = value; } }
    public eMissionRewardType mission_reword15 { get { return arMissionRewardType[14]; } set { arMissionRewardType[14] = value; } }
    public eMissionRewardType mission_reword16 { get { return arMissionRewardType[15]; } set { arMissionRewardType[15] = value; } }
    public eMissionRewardType mission_reword17 { get { return arMissionRewardType[16]; } set { arMissionRewardType[16] = value; } }
    public eMissionRewardType mission_reword18 { get { return arMissionRewardType[17]; } set { arMissionRewardType[17] = value; } }

    /// <summary>
    /// mission_rewordrate4 to mission_rewordrate18 map onto indices 3 to 17 of arMissionRewardRate.
    /// </summary>
    public int mission_rewordrate4 { get { return arMissionRewardRate[3]; } set { arMissionRewardRate[3] = value; } }
    public int mission_rewordrate5 { get { return arMissionRewardRate[4]; } set { arMissionRewardRate[4] = value; } }
    public int mission_rewordrate6 { get { return arMissionRewardRate[5]; } set { arMissionRewardRate[5] = value; } }
    public int mission_rewordrate7 { get { return arMissionRewardRate[6]; } set { arMissionRewardRate[6] = value; } }
    public int mission_rewordrate8 { get { return arMissionRewardRate[7]; } set { arMissionRewardRate[7] = value; } }
    public int mission_rewordrate9 { get { return arMissionRewardRate[8]; } set { arMissionRewardRate[8] = value; } }
    public int mission_rewordrate10 { get { return arMissionRewardRate[9]; } set { arMissionRewardRate[9] = value; } }
    public int mission_rewordrate11 { get { return arMissionRewardRate[10]; } set { arMissionRewardRate[10] = value; } }
    public int mission_rewordrate12 { get { return arMissionRewardRate[11]; } set { arMissionRewardRate[11] = value; } }
    public int mission_rewordrate13 { get { return arMissionRewardRate[12]; } set { arMissionRewardRate[12] = value; } }
    public int mission_rewordrate14 { get { return arMissionRewardRate[13]; } set { arMissionRewardRate[13] = value; } }
    public int mission_rewordrate15 { get { return arMissionRewardRate[14]; } set { arMissionRewardRate[14] = value; } }
    public int mission_rewordrate16 { get { return arMissionRewardRate[15]; } set { arMissionRewardRate[15] = value; } }
    public int mission_rewordrate17 { get { return arMissionRewardRate[16]; } set { arMissionRewardRate[16] = value; } }
    public int mission_rewordrate18 { get { return arMissionRewardRate[17]; } set { arMissionRewardRate[17] = value; } }


    /// <summary>
    /// Hides the base property with its own Symbol, so a value loaded through SMission is not seen
    /// through a Mission reference, and the reverse also holds.
    /// </summary>
    public new string mission_sponser_info { get { return mission_sponser_info_Symbol.GetStrSafe(); } set { mission_sponser_info_Symbol = new Symbol(value); } }
    public new Symbol mission_sponser_info_Symbol { get; private set; }
    /// <summary>
    /// Separate storage from Mission.mission_manager: a value set through an SMission reference
    /// reads as 0 through a Mission reference.
    /// </summary>
    public new int mission_manager { get; set; }

	/// <summary>
	/// This Key reads the hiding mission_id, the same id as the base Key.
	/// </summary>
	new public int Key {
		get { return mission_id; }
	}
}

/// <summary>
/// Entries are typed as SMission, so they expose the 4 to 18 properties and the hiding members.
/// </summary>
public class SMissions : IDataList<SMission, int> {

	public List<SMission> DataList { get; set; }
}

////////////////////////////////////////////////////////////////////////////////

public class CMission : IData<int> {

	/// <summary>
	/// Keeps one type, target, reward and rate as plain properties with no arrays, and types the
	/// step with eCMISSION_TYPE instead of eMissionType.
	/// </summary>
	public int cmission_id{ get; set; }
	public string cmission_na_id1 { get { return cmission_na_id1_Symbol.GetStrSafe(); } set { cmission_na_id1_Symbol = new Symbol(value); } }
	public Symbol cmission_na_id1_Symbol { get; private set; }
	
	public eCMISSION_TYPE cmission_type1 { get; set; }
	public int cmission_target1 { get; set; }
	public eMissionRewardType cmission_reword1 { get; set; }
	public int cmission_rewordrate1 { get; set; }

	public int cmission_open{ get; set; }
	public int cmission_start{ get; set; }

	/// <summary>
	/// Keyed by cmission_id.
	/// </summary>
	public int Key {
		get { return cmission_id; }
	}
}

public class CMissions : IDataList<CMission, int> {

	public List<CMission> DataList { get; set; }
}

////////////////////////////////////////////////////////////////////////////////
