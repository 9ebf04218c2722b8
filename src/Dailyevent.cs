/*
 * Defines an indexed row with a reward type, a value and a min/max pair, three subclasses of it,
 * one of which adds a count, and a list holder for each subclass.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Dailyevent :  IData <int>
{
    public int Index { get; set; }
    public eMissionRewardType Content { get; set; }
    public int Value { get; set; }
    public int Randam_Min { get;set; }
    public int Randam_Max { get; set; }

    public int Key {
        get { return Index;  }
    }
}
/// <summary>
/// DailyeventA and DailyeventB add no members; only the type differs, which gives each its own list
/// class.
/// </summary>
public class DailyeventA : Dailyevent
{

}
public class DailyeventAs : IDataList<DailyeventA, int>
{
    public List<DailyeventA> DataList { get; set; }
}

public class DailyeventB : Dailyevent
{

}

public class DailyeventBs : IDataList<DailyeventB, int>
{

    public List<DailyeventB> DataList { get; set; }
}
public class Vevent : Dailyevent
{
    public int count { get; set; }
}

public class Vevents : IDataList<Vevent, int>
{
    public List<Vevent> DataList { get; set; }
}
