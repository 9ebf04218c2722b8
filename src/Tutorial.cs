/*
 * Defines a tutorial step keyed by TT_Step with a type, a float delay and five string values, plus
 * Tutorial2, which adds no members, and a list holder for each type.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tutorial : IData<int> {

    public int TT_Step { get; set; }
    public eTT_Type TT_Type { get; set; }
    /// <summary>
    /// Stored as a float with no unit given here.
    /// </summary>
    public float TT_Delay { get; set; }
    public string TT_TValue1 { get; set; }
    public string TT_TValue2 { get; set; }
    public string TT_TValue3 { get; set; }
    public string TT_TValue4 { get; set; }
    public string TT_TValue5 { get; set; }

    public int Key {
        get { return TT_Step; }
    }
}

public class Tutorials : IDataList<Tutorial, int> {

    public List<Tutorial> DataList { get; set; }
}

public class Tutorial2 : Tutorial {

}

public class Tutorial2s : IDataList<Tutorial2, int> {

    public List<Tutorial2> DataList { get; set; }
}

////////////////////////////////////////////////////////////////////////////////
