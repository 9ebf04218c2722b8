/*
 * Describes one gacha event row: an id, six integer main values, a table choice, three table
 * strings, two bonus strings, a banner and a color. Every string column except Gacha_banner is
 * stored as a Symbol and read back through SymbolExt.GetStrSafe. The setter creates a new Symbol
 * on each assignment.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

public class GachaEvent : IData<Int32>
{
    public Int32 Gacha_id { get; set;}
    public Int32 Gacha_main_red { get; set;}
    public Int32 Gacha_main_blue { get; set;}
    public Int32 Gacha_main_green { get; set;}
    public Int32 Gacha_main_yellow { get; set;}
    public Int32 Gacha_main_pupple { get; set;}
    public Int32 Gacha_main_legend { get; set;}
    public eGachaTable Gacha_table { get; set; }

    public string Gacha_table_5 {
        get { return SymbolExt.GetStrSafe(Gacha_table_5_Symbol); }
        set { Gacha_table_5_Symbol = new Symbol(value); }
    }
    /// <summary>
    /// With the private setter, the Gacha_table_5, 4 and 3 Symbols change only through their string
    /// properties.
    /// </summary>
    public Symbol Gacha_table_5_Symbol { get; private set; }

    public string Gacha_table_4 {
        get { return SymbolExt.GetStrSafe(Gacha_table_4_Symbol); }
        set { Gacha_table_4_Symbol = new Symbol(value); }
    }
    public Symbol Gacha_table_4_Symbol { get; private set; }

    public string Gacha_table_3 {
        get { return SymbolExt.GetStrSafe(Gacha_table_3_Symbol); }
        set { Gacha_table_3_Symbol = new Symbol(value); }
    }
    public Symbol Gacha_table_3_Symbol { get; private set; }

    public string Gacha_Bonus_Color {
        get { return SymbolExt.GetStrSafe(Gacha_Bonus_Color_Symbol); }
        set { Gacha_Bonus_Color_Symbol = new Symbol(value); }
    }
    /// <summary>
    /// Unlike the table Symbols, the two bonus Symbols have public setters, so they can be assigned
    /// directly without going through the string property.
    /// </summary>
    public Symbol Gacha_Bonus_Color_Symbol { get; set; }

    public string Gacha_Bonus_main {
        get { return SymbolExt.GetStrSafe(Gacha_Bonus_main_Symbol); }
        set { Gacha_Bonus_main_Symbol = new Symbol(value); }
    }
    public Symbol Gacha_Bonus_main_Symbol { get; set; }

    /// <summary>
    /// Stored as a plain string, not as a Symbol.
    /// </summary>
    public string Gacha_banner { get; set; }
    public eChElement Gacha_Color { get; set; }

    #region IData implementation
    public Int32 Key { get { return Gacha_id; } }
    #endregion
}

public class GachaEvents : IDataList<GachaEvent, Int32>
{
    public List<GachaEvent> DataList { get; set; }
}
