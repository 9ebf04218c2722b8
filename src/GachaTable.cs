/*
 * Defines a two-column gacha row made of an id and a card id, keyed by the id, and ten subclasses
 * that add no members. Each subclass has its own list wrapper, so every table is a distinct type
 * that still shares the base row's fields and Key.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

public class GachaTable : IData<Int32>
{
    public Int32 Gacha_ID { get; set; }
    public Int32 Gacha_CardID { get; set; }

    #region IData implementation
    /// <summary>
    /// Every subclass inherits this Key, so rows in any of the tables are keyed by Gacha_ID, not
    /// Gacha_CardID.
    /// </summary>
    public Int32 Key { get { return Gacha_ID; } }
    #endregion
}


/// <summary>
/// An empty subclass: only its type and its GERCs wrapper set it apart from the other tables.
/// </summary>
public class GERC : GachaTable{}

public class GERCs : IDataList<GERC, Int32>
{
    public List<GERC> DataList { get; set; }
}


public class GEGC : GachaTable{}

public class GEGCs : IDataList<GEGC, Int32>
{
    public List<GEGC> DataList { get; set; }
}


public class GEBC : GachaTable{}

public class GEBCs : IDataList<GEBC, Int32>
{
    public List<GEBC> DataList { get; set; }
}


public class GEYC : GachaTable{}

public class GEYCs : IDataList<GEYC, Int32>
{
    public List<GEYC> DataList { get; set; }
}


public class GEPC : GachaTable{}

public class GEPCs : IDataList<GEPC, Int32>
{
    public List<GEPC> DataList { get; set; }
}


public class GRC : GachaTable{}

public class GRCs : IDataList<GRC, Int32>
{
    public List<GRC> DataList { get; set; }
}


public class GGC : GachaTable{}

public class GGCs : IDataList<GGC, Int32>
{
    public List<GGC> DataList { get; set; }
}


public class GBC : GachaTable{}

public class GBCs : IDataList<GBC, Int32>
{
    public List<GBC> DataList { get; set; }
}


public class GYC : GachaTable{}

public class GYCs : IDataList<GYC, Int32>
{
    public List<GYC> DataList { get; set; }
}


public class GPC : GachaTable{}

public class GPCs : IDataList<GPC, Int32>
{
    public List<GPC> DataList { get; set; }
}
