/*
 * Defines one PvP season row with start and end days, current and previous season numbers, seven
 * costs and seven number/reward pairs, keyed by Pr_index, plus a list wrapper for the rows.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

public class Pvpseason : IData<Int32>
{
    public Int32 Pr_index { get; set; }
    public Int32 Pr_start_day { get; set; }
    public Int32 Pr_end_day { get; set; }
    /// <summary>
    /// Pr_season and Pr_prev_season are plain values, and the key is Pr_index, not the season
    /// number.
    /// </summary>
    public Int32 Pr_season { get; set; }
    public Int32 Pr_prev_season { get; set; }
    public Int32 Pr_cost1 { get; set; }
    public Int32 Pr_cost2 { get; set; }
    public Int32 Pr_cost3 { get; set; }
    public Int32 Pr_cost4 { get; set; }
    public Int32 Pr_cost5 { get; set; }
    public Int32 Pr_cost6 { get; set; }
    public Int32 Pr_cost7 { get; set; }
    /// <summary>
    /// Number and reward fields alternate, so Pr_numberK pairs with Pr_rewardK for K from 1 to 7.
    /// </summary>
    public Int32 Pr_number1 { get; set; }
    public Int32 Pr_reward1 { get; set; }
    public Int32 Pr_number2 { get; set; }
    public Int32 Pr_reward2 { get; set; }
    public Int32 Pr_number3 { get; set; }
    public Int32 Pr_reward3 { get; set; }
    public Int32 Pr_number4 { get; set; }
    public Int32 Pr_reward4 { get; set; }
    public Int32 Pr_number5 { get; set; }
    public Int32 Pr_reward5 { get; set; }
    public Int32 Pr_number6 { get; set; }
    public Int32 Pr_reward6 { get; set; }
    public Int32 Pr_number7 { get; set; }
    public Int32 Pr_reward7 { get; set; }


    #region IData implementation
    public Int32 Key { get { return Pr_index; } }
    #endregion
}

public class Pvpseasons : IDataList<Pvpseason, Int32>
{
    public List<Pvpseason> DataList { get; set; }
}
