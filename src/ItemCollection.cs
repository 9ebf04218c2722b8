/*
 * Describes one item collection line with four common, four rare and four unique item slots, keyed
 * by It_Col_Line. The twelve numbered properties read and write three fixed 4-element arrays. A
 * value set through a property is therefore the same value as in the array, and the other way
 * round.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

public class ItemCollection : IData<Int32>
{
    public Int32 It_Col_Line { get; set; }

    /// <summary>
    /// Suffix number K maps to index K−1, so It_Col_Line_cm1 is ItemColCommons[0] and
    /// It_Col_Line_rr3 is ItemColRares[2].
    /// </summary>
    public Int32 It_Col_Line_cm1
    {
        get { return ItemColCommons[0]; }
        set { ItemColCommons[0] = value; }
    }
    public Int32 It_Col_Line_cm2
    {
        get { return ItemColCommons[1]; }
        set { ItemColCommons[1] = value; }
    }
    public Int32 It_Col_Line_cm3
    {
        get { return ItemColCommons[2]; }
        set { ItemColCommons[2] = value; }
    }
    public Int32 It_Col_Line_cm4
    {
        get { return ItemColCommons[3]; }
        set { ItemColCommons[3] = value; }
    }

    public Int32 It_Col_Line_rr1
    {
        get { return ItemColRares[0]; }
        set { ItemColRares[0] = value; }
    }
    public Int32 It_Col_Line_rr2
    {
        get { return ItemColRares[1]; }
        set { ItemColRares[1] = value; }
    }
    public Int32 It_Col_Line_rr3
    {
        get { return ItemColRares[2]; }
        set { ItemColRares[2] = value; }
    }
    public Int32 It_Col_Line_rr4
    {
        get { return ItemColRares[3]; }
        set { ItemColRares[3] = value; }
    }

    public Int32 It_Col_Line_uq1
    {
        get { return ItemColUniques[0]; }
        set { ItemColUniques[0] = value; }
    }
    public Int32 It_Col_Line_uq2
    {
        get { return ItemColUniques[1]; }
        set { ItemColUniques[1] = value; }
    }
    public Int32 It_Col_Line_uq3
    {
        get { return ItemColUniques[2]; }
        set { ItemColUniques[2] = value; }
    }
    public Int32 It_Col_Line_uq4
    {
        get { return ItemColUniques[3]; }
        set { ItemColUniques[3] = value; }
    }

    /// <summary>
    /// Each array starts with four zeros. The arrays are public fields and can be replaced, and a
    /// shorter array makes the higher-numbered properties throw.
    /// </summary>
    public Int32[] ItemColCommons = new Int32[4];
    public Int32[] ItemColRares = new Int32[4];
    public Int32[] ItemColUniques = new Int32[4];

    #region IData implementation
    /// <summary>
    /// The line number itself is the key.
    /// </summary>
    public Int32 Key { get { return It_Col_Line; } }
    #endregion
}

public class ItemCollections : IDataList<ItemCollection, Int32>
{
    public List<ItemCollection> DataList { get; set; }
}
