/*
 * Defines one PvP reward row: a requirement, a base score, five round values each paired with a Gp
 * value, and an arena gold amount, keyed by Pr_index. PvpRewardLinks wraps a list of them.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

public class PvpRewardLink : IData<Int32>
{
    public Int32 Pr_index { get; set; }
    public Int32 Pr_require { get; set; }
    public Int32 Pr_Base_Score { get; set; }
    /// <summary>
    /// Each round value is followed by its own _Gp field, making five pairs in all.
    /// </summary>
    public Int32 Pr_1stRound { get; set; }
    public Int32 Pr_1stRound_Gp { get; set; }
    public Int32 Pr_2ndRound { get; set; }
    public Int32 Pr_2ndRound_Gp { get; set; }
    public Int32 Pr_3rdRound { get; set; }
    public Int32 Pr_3rdRound_Gp { get; set; }
    public Int32 Pr_4thRound { get; set; }
    public Int32 Pr_4thRound_Gp { get; set; }
    public Int32 Pr_5thRound { get; set; }
    public Int32 Pr_5thRound_Gp { get; set; }
    public Int32 Pr_Arena_Gold { get; set; }

    #region IData implementation
    public Int32 Key { get { return Pr_index; } }
    #endregion
}

public class PvpRewardLinks : IDataList<PvpRewardLink, Int32>
{
    public List<PvpRewardLink> DataList { get; set; }
}
