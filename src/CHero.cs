/*
 * Holds one hero row with a season, a level and an id, keyed by chero_season, plus a list wrapper
 * for those rows.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

public class CHero : IData<Int32>
{
    public Int32 chero_season { get; set; }
    public Int32 chero_lv { get; set; }
    public Int32 chero_id { get; set; }

    #region IData implementation
    /// <summary>
    /// Key is the season, not chero_id.
    /// </summary>
    public Int32 Key { get { return chero_season; } }
    #endregion
}

public class CHeros : IDataList<CHero, Int32>
{
    public List<CHero> DataList { get; set; }
}
