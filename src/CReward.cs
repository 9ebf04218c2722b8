/*
 * Defines one reward row, keyed by creward_index, with a reward kind, a value and a
 * minimum–maximum range, plus a list wrapper for the rows.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

public class CReward : IData<Int32>
{
    // 멀티
    // 보상순번
    public Int32 creward_index { get; set; }
    // 보상 종류
    public eMissionRewardType creward_content { get; set; }
    // 보상 반지값
    public Int32 creward_value { get; set; }
    // 반지값[최소]
    public Int32 creward_min { get; set; }
    // 반지값[최대]
    public Int32 creward_max { get; set; }


    #region IData implementation
    public Int32 Key
    {
        // The key is the sequence index, not the reward kind.
        get { return this.creward_index; }
    }
    #endregion
}

public class CRewards : IDataList<CReward, Int32>
{
    public List<CReward> DataList
    {
        get;
        set;
    }
}
