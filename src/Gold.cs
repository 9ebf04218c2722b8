/*
 * Defines one gold row with an amount and a price, keyed by Gold_id, plus a list wrapper for the
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

public class Gold : IData<Int32>
{
    public Int32 Gold_id { get; set; }
    public Int32 Gold_number { get; set; }
    public Int32 Gold_price { get; set; }

    #region IData implementation
    public Int32 Key { get { return Gold_id; } }
    #endregion
}

public class Golds : IDataList<Gold, Int32>
{
    public List<Gold> DataList { get; set; }
}
