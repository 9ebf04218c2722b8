/*
 * Defines one row that pairs an index with a character id and a text id stored as a Symbol, plus a
 * list wrapper for the rows.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

public class LtCharacter : IData<Int32>
{
    public Int32 Lt_character_index { get; set; }
    public Int32 Lt_character_id { get; set; }

    public string Lt_character_text_id
    {
        get { return SymbolExt.GetStrSafe(Lt_character_text_id_Symbol); }
        set { Lt_character_text_id_Symbol = new Symbol(value); }
    }
    public Symbol Lt_character_text_id_Symbol { get; private set; }

    #region IData implementation
    /// <summary>
    /// Keyed by Lt_character_index rather than by Lt_character_id.
    /// </summary>
    public Int32 Key { get { return Lt_character_index; } }
    #endregion
}

public class LtCharacters : IDataList<LtCharacter, Int32>
{
    public List<LtCharacter> DataList { get; set; }
}
