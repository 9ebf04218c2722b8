/*
 * Describes one item row with up to three skill ids kept in a list, icon and rarity helpers, and
 * links to related items.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

public class Item : IData<Int32>
{
    public Int32 It_ID { get; set; }
    public string It_na_id
    {
        get { return SymbolExt.GetStrSafe(It_na_id_Symbol); }
        set { It_na_id_Symbol = new Symbol(value); }
    }
    public Symbol It_na_id_Symbol { get; set; }
    public Int32 It_Value { get; set; }

    public Int32 It_rare { get; set; }
    public eChElement It_Element { get; set; }

    // 다중스킬이므로 리스트로 처리.
    public List<Int32> It_Skill_ids = new List<int>();

    /// <summary>
    /// The setters ignore 0 and append, whichever property is used. Setting It_Skill_id2 = 7 on an
    /// empty list puts 7 at index 0, where It_Skill_id1 reads it, and setting one property twice
    /// adds two entries. The getters return 0 when the list is too short.
    /// </summary>
    public Int32 It_Skill_id1 { 
        get { return It_Skill_ids.Count > 0 ? It_Skill_ids[0] : 0; } 
        set { if (value != 0) It_Skill_ids.Add(value); }
    }
    public Int32 It_Skill_id2 {
        get { return It_Skill_ids.Count > 1 ? It_Skill_ids[1] : 0; } 
        set { if (value != 0) It_Skill_ids.Add(value); }
    }
    public Int32 It_Skill_id3 {
        get { return It_Skill_ids.Count > 2 ? It_Skill_ids[2] : 0; } 
        set { if (value != 0) It_Skill_ids.Add(value); }
    }

    public Int32 It_Selling_Price { get; set; }
    public Int32 It_Base_Exp { get; set; }
    public Int32 It_Need_Exp { get; set; }
    public string It_Icon_image { get; set; }

    public Int32 It_Icon_word { get; set; }
    /// <summary>
    /// A value of 0 gives null. Any other number is padded to at least two digits, so 5 gives
    /// runic_05 and 123 gives runic_123.
    /// </summary>
    public string It_Icon_word_Name { get { return It_Icon_word == 0 ? null : string.Format("runic_{0:d2}", It_Icon_word); } }

    public Int32 It_Evolution { get; set; }

    #region IData implementation
    public Int32 Key { get { return It_ID; } }
    #endregion

    /// <summary>
    /// Compares It_rare with 3 directly, without going through RarityTxtID.
    /// </summary>
    public bool IsUnique { get { return It_rare == 3; } }


    public string RarityTxtID
    {
        get
        {
            // Values that match none of the three eSpiritRare cases fall through to null.
            switch((eSpiritRare)It_rare)
            {
            case eSpiritRare.COMMON:
                return "spirit_rare_common";
            case eSpiritRare.RARE:
                return "spirit_rare_rare";
            case eSpiritRare.UNIQUE:
                return "spirit_rare_unique";
            }

            return null;
        }
    }

    /// <summary>
    /// These are plain references to other Item rows, and nothing in this class fills them.
    /// </summary>
    public Item EvolUniqueItem { get; set; }
    public Item BaseRareItem { get; set; }
}

public class Items : IDataList<Item, Int32>
{
    public List<Item> DataList { get; set; }
}
