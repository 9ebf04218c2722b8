/*
 * Describes one purchasable crystal product row and derives its store id, category flags and sort
 * order from the stored fields. product_id picks one of two product strings by asking the in-app
 * purchase manager singleton. The Is* flags compare crystal_type or crystal_package_id against
 * fixed numbers.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

public class crystal : IData<Int32>
{
    public Int32 crystal_id { get; set; }
    public string crystal_text_id
    {
        get { return SymbolExt.GetStrSafe(crystal_text_id_Symbol); }
        set { crystal_text_id_Symbol = new Symbol(value); }
    }
    public Symbol crystal_text_id_Symbol { get; set; }
    public Int32 crystal_package_id { get; set; }

    public string crystal_product { get; set; }
    public string crystal_product_lebi { get; set; }

    public Int32 crystal_type { get; set; }
    public string crystal_price_text
    {
        get { return SymbolExt.GetStrSafe(crystal_price_text_Symbol); }
        set { crystal_price_text_Symbol = new Symbol(value); }
    }
    public Symbol crystal_price_text_Symbol { get; private set; }
    public string crystal_product_iOS { get; set; }
    public string crystal_price_iOS { get; set; }

    public string crystal_price_iOS_formattedString { get; set; }

    public string product_id
    {
        // Returns crystal_product_lebi when the manager reports IsBillingTargetLebi and
        // crystal_product otherwise, and it asks the manager again on every read.
        get { return SingletonBehaviour<DRATADEXInAppPurchaseManager>.Instance.IsBillingTargetLebi ? crystal_product_lebi : crystal_product; }
    }

    #region IData implementation
    public Int32 Key { get { return crystal_id; } }
    #endregion

    public bool IsNormalCashItem { get { return crystal_type == 1; } }
    public bool IsPackageItem    { get { return crystal_type == 2; } }
    public bool IsGiftBox        { get { return crystal_type == 3; } }
    public bool IsBeginnerPackage{ get { return crystal_type == 4; } }
    public bool IsBonusPackage   { get { return crystal_type == 5; } }
    public bool IsDailyPackage   { get { return crystal_type == 6; } }
    /// <summary>
    /// Type 7 counts as monthly only when the package id is not 12. Type 7 with package 12 gives
    /// false here and true for Is1YearPackage.
    /// </summary>
    public bool IsMonthlyPackage { get { return Is1YearPackage ? false : crystal_type == 7; } }

    /// <summary>
    /// Tests only the package id, not crystal_type.
    /// </summary>
    public bool Is1YearPackage   { get { return crystal_package_id == 12; } }

    /// <summary>
    /// True once a formatted iOS price string with at least one character has been set.
    /// </summary>
    public bool IsiOSPriceLoaded { get { return crystal_price_iOS_formattedString != null && crystal_price_iOS_formattedString.Length > 0; } }

    /// <summary>
    /// Orders rows by crystal_id ascending and returns −1, 0 or 1, so ids 3 and 8 give −1.
    /// </summary>
    public int CompareSortOrder(crystal other) {
        if(crystal_id == other.crystal_id)
            return 0;
        else if(crystal_id < other.crystal_id)
            return -1;
        else
            return 1;
    }
}

public class crystals : IDataList<crystal, Int32>
{
    public List<crystal> DataList { get; set; }
}
