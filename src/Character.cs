/*
 * Holds one character row and lets code treat it either as flat table columns or as lists. Many
 * column properties are views over the lists and arrays in the foreign-key region (elements,
 * positions, evolutions, weather immunities, skills), so the order in which setters run decides
 * which list slot a value lands in. Write and Read move the row through a binary stream in one
 * fixed field order, and Read fills a fresh instance by calling those setters. The evolution and
 * position helpers look up related Evolution, Character and Position rows through
 * DBManager.Instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;

public class Character : IData<int>
{
    #region Field of Data Table
    public int Ch_ID { get; set; }
    public int Ch_Image_ID { get; set; }
    public int Ch_Sound_ID { get; set; }
    public int Ch_Number { get; set; }
    /// <summary>
    /// 同じ系統のキャラIDたち
    /// </summary>
    public int Ch_Chain_Id { get; set; }

    public string Ch_Name_ID
    {
        get { return Ch_Name_ID_Symbol.GetStrSafe(); }
        set { Ch_Name_ID_Symbol = new Symbol(value); }
    }
    public Symbol Ch_Name_ID_Symbol { get; private set; }

    public int Ch_Value { get; set; }
    public eChGender Ch_Gender { get; set; }
    public eChElement Ch_Element
    {
        // Returns the first entry of Ch_Elements, or nothing when the list is empty; the four
        // Ch_Suelectric_Element getters read indexes 1 to 4 the same way.
        get { return Ch_Elements.Count > 0 ? Ch_Elements[0] : eChElement.nothing; }
        // The setter appends instead of assigning a slot and skips nothing, so the slots close up.
        // For example, if Read sets Element to A, Element1 to nothing and Element2 to B,
        // Ch_Elements becomes [A, B], and Ch_Suelectric_Element1 then returns B. Setting the same
        // property twice adds two entries.
        set { if (value != eChElement.nothing) { Ch_Elements.Add(value); } }
    }
    public eChElement Ch_Suelectric_Element1
    {
        get { return Ch_Elements.Count > 1 ? Ch_Elements[1] : eChElement.nothing; }
        set { if (value != eChElement.nothing) { Ch_Elements.Add(value); } }
    }
    public eChElement Ch_Suelectric_Element2
    {
        get { return Ch_Elements.Count > 2 ? Ch_Elements[2] : eChElement.nothing; }
        set { if (value != eChElement.nothing) { Ch_Elements.Add(value); } }
    }
    public eChElement Ch_Suelectric_Element3
    {
        get { return Ch_Elements.Count > 3 ? Ch_Elements[3] : eChElement.nothing; }
        set { if (value != eChElement.nothing) { Ch_Elements.Add(value); } }
    }
    public eChElement Ch_Suelectric_Element4
    {
        get { return Ch_Elements.Count > 4 ? Ch_Elements[4] : eChElement.nothing; }
        set { if (value != eChElement.nothing) { Ch_Elements.Add(value); } }
    }
    public int SpiritStoneSlotCnt
    {
        // One less than the number of elements, never below zero: three elements give 2 slots, and
        // one or none give 0.
        get { return Math.Max(Ch_Elements.Count - 1, 0); }
    }
    public eChPosition Ch_Position { get; set; }

    /// <summary>
    /// These four properties index the fixed-length Positions array and overwrite their slot in
    /// place, unlike the appending element setters.
    /// </summary>
    public eChExpertPosition Ch_PositionM { get { return Positions[0]; } set { Positions[0] = value; } }
    public eChExpertPosition Ch_PositionS1 { get { return Positions[1]; } set { Positions[1] = value;} }
    public eChExpertPosition Ch_PositionS2 { get { return Positions[2]; } set { Positions[2] = value;} }
    public eChExpertPosition Ch_PositionS3 { get { return Positions[3]; } set { Positions[3] = value;} }

    public eChType Ch_Type { get; set; }
    public int Ch_Team_ID { get; set; }
    public eChTeamID Ch_Team_ID_Enum { get { return (eChTeamID)Ch_Team_ID; } }
    public int Ch_Cost { get; set; }
    public int Ch_MinPOW { get; set; }
    public int Ch_MinTEC { get; set; }
    public int Ch_MinPHY { get; set; }
    public int Ch_MinSPD { get; set; }
    public int Ch_MaxPOW { get; set; }
    public int Ch_MaxTEC { get; set; }
    public int Ch_MaxPHY { get; set; }
    public int Ch_MaxSPD { get; set; }
    public float Ch_Growtype { get; set; }
    public int Ch_Base_Exp { get; set; }
    public int Ch_Base_Gp { get; set; }
    public int Ch_Bonus_Rate { get; set; }
    public int Ch_Evolution1
    {
        get { return Ch_Evolutions.Count > 0 ? Ch_Evolutions[0] : 0;}
        // Works like the element setters: it appends, skips 0, and a later non-zero value moves up
        // into an empty earlier slot.
        set { if (value != 0) { Ch_Evolutions.Add(value); } }
    }
    public int Ch_Evolution2
    {
        get { return Ch_Evolutions.Count > 1 ? Ch_Evolutions[1] : 0; }
        set { if (value != 0) { Ch_Evolutions.Add(value); } }
    }
    public int Ch_Weather_immune1
    {
        get { return Ch_Weather_immunes.Count > 0 ? Ch_Weather_immunes[0] : 0; }
        // Unlike the evolution setters, 0 is stored. The setter overwrites slot 0 if it exists and
        // appends otherwise.
        set { if (Ch_Weather_immunes.Count > 0) { Ch_Weather_immunes[0] = value; } else { Ch_Weather_immunes.Add(value); } }
    }
    public int Ch_Weather_immune2
    {
        get { return Ch_Weather_immunes.Count > 1 ? Ch_Weather_immunes[1] : 0; }
        // When the list is empty, the value is appended at index 0 and becomes Ch_Weather_immune1.
        // Read avoids this by setting immune1 first.
        set { if (Ch_Weather_immunes.Count > 1) { Ch_Weather_immunes[1] = value; } else { Ch_Weather_immunes.Add(value); } }
    }
    public int Ch_7 { get; set; }
    public int Ch_Legend { get; set; }
    public int Ch_Special { get; set; }
    public int Ch_Price { get; set; }
    public int Ch_none_elemental { get; set; }

    public List<int> AcquisitionList = new List<int>();
    public string Ch_acquire
    {
        get
        {
            // AcquisitionList is a public field that can be reassigned, so the getter guards
            // against null and returns an empty string.
            if (AcquisitionList == null)
            {
                return string.Empty;
            }

            StringBuilder buffer = new StringBuilder();
            foreach (int v in AcquisitionList)
            {
                // Only positive codes are joined, with commas between them: [1, 0, 3] gives "1,3".
                if (v > 0)
                {
                    if (buffer.Length > 0)
                    {
                        buffer.Append(",");
                    }
                    buffer.Append(v.ToString());
                }
            }
            return buffer.ToString();
        }
        set
        {
            // Merges into the existing list instead of replacing it. Empty pieces, non-numbers,
            // values of zero or less, and codes already in the list are skipped, so "2,,x,2,-1"
            // adds only 2.
            string[] split = value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string item in split)
            {
                int acquire = 0;
                if (int.TryParse(item, out acquire) == true)
                {
                    if (acquire > 0 && AcquisitionList.Contains(acquire) == false)
                    {
                        AcquisitionList.Add(acquire);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Maps each acquisition code from 1 to 4 to a text key and resolves it with
    /// DBManager.Instance.GetText, joining results with " / ". Other codes are skipped, so [1, 9,
    /// 3] yields two texts.
    /// </summary>
    public string GetAcquisitionText()
    {
        // ここでテキストを組み合わせて取得
        StringBuilder retText = new StringBuilder();
        string textCode = null;

        foreach (int t in AcquisitionList)
        {
            switch (t)
            {
                case 1:
                    textCode = "ui_detail_story_pull"; //"ガチャ"
                    break;

                case 2:
                    textCode = "ui_detail_story_storymode"; // "ストーリーモード";
                    break;

                case 3:
                    textCode = "ui_detail_story_skout"; // "スカウト";
                    break;

                case 4:
                    textCode = "ui_detail_story_space"; // "宇宙";
                    break;

                default:
                    // Clearing textCode here keeps an unknown code from reusing the previous
                    // iteration's key.
                    textCode = null;
                    break;
            }

            if (textCode == null)
            {
                continue;
            }
            if (0 < retText.Length)
            {
                retText.Append(" / ");
            }
            retText.Append(DBManager.Instance.GetText(textCode));
        }

        return retText.ToString();
    }

    public bool IsMainCharacter
    {
        get { return (Ch_Number == 10101 || Ch_Number == 10201); }
    }
    public bool IsBonusMedium
    {
        get { return Ch_Bonus_Rate > 0; }
    }
    public bool IsTradeMedium
    {
        get { return (Ch_ID == 13901 || Ch_ID == 23901); }
    }
    public bool IsLimitBreakMedium
    {
        get { return (Ch_ID == 10901 || Ch_ID == 20901); }
    }
    public bool IsUpgradeMedium
    {
        get { return (Ch_ID == 12901 || Ch_ID == 22901); }
    }
    // 裏ボス解体用
    public bool IsDisassembleMedium
    {
        get { return (Ch_ID == 43951); }
    }
    public bool IsHighPriced
    {
        get { return (Ch_ID == 33901); }
    }
    public bool IsEnchantable
    {
        get { return !(Ch_Sorttype_Enum == eChSortType.SPECIAL_CARD); }
    }
    public bool IsEvolutionable
    {
        // This depends only on the first evolution entry. Because the setters skip 0, this is
        // false exactly when Ch_Evolutions is empty.
        get { return !(Ch_Evolution1 == 0); }
    }
    public bool IsEvolutioned
    {
        // GetCurEvolStep relies on this, treating Ch_Number as the ID of the chain's first row.
        get { return !(Ch_ID == Ch_Number); }
    }
    public bool IsEvolutionable7Star
    {
        get { return Ch_7 == 1; }
    }
    public bool IsLegend
    {
        get { return Ch_Legend == 1; }
    }
    public bool IsSpecial
    {
        get { return Ch_Special == 1; }
    }
    public bool IsNoneElemental
    {
        get { return Ch_none_elemental == 1; }
    }
    public int Skill_Ace_ID { get; set; }
    /// <summary>
    /// These four properties index the fixed-length Skill_IDs array.
    /// </summary>
    public int Skill_Main_ID { get { return Skill_IDs[0]; } set { Skill_IDs[0] = value; } }
    public int Skill_Talant_ID1 { get { return Skill_IDs[1]; } set { Skill_IDs[1] = value;} }
    public int Skill_Talant_ID2 { get { return Skill_IDs[2]; } set { Skill_IDs[2] = value;} }
    public int Skill_Talant_ID3 { get { return Skill_IDs[3]; } set { Skill_IDs[3] = value;} }
    public int Skill_Sub_ID { get; set; }
    public int Skill_Backup_ID { get; set; }

    public string Ch_Illust
    {
        get { return Ch_Illust_Symbol.GetStrSafe(); }
        set { Ch_Illust_Symbol = new Symbol(value); }
    }
    public Symbol Ch_Illust_Symbol { get; private set; }

    public string Ch_Cv
    {
        get { return Ch_Cv_Symbol.GetStrSafe(); }
        set { Ch_Cv_Symbol = new Symbol(value); }
    }
    public Symbol Ch_Cv_Symbol { get; private set; }

    public string Ch_Story
    {
        get { return Ch_Story_Symbol.GetStrSafe(); }
        set { Ch_Story_Symbol = new Symbol(value); }
    }
    public Symbol Ch_Story_Symbol { get; private set; }

    public int Ch_Season { get; set; }
    public int Ch_Sorttype { get; set; }
    public eChSortType Ch_Sorttype_Enum { get { return (eChSortType)Ch_Sorttype; } }
    public eChRotation Ch_Rotation { get; set; }
    public int Ch_Event_Type1 { get; set; }
    public int Ch_Event_Type2 { get; set; }
    public int Ch_Event_Type3 { get; set; }
    public int Ch_Event_Type4 { get; set; }
    #endregion Field of Data Table

    #region Foreign Key Tables
    /// <summary>
    /// Filled in the order the element setters run. Index 0 is the main element.
    /// </summary>
    public List<eChElement> Ch_Elements = new List<eChElement>();

    /// <summary>
    /// Always four slots, starting as NONE. GetPositionBonused stops at the first NONE, so a slot
    /// after a NONE is never checked.
    /// </summary>
    public eChExpertPosition[] Positions = new eChExpertPosition[] { eChExpertPosition.NONE, eChExpertPosition.NONE, eChExpertPosition.NONE, eChExpertPosition.NONE };

    public List<int> Ch_Evolutions = new List<int>(); // IData.Evol

    public List<int> Ch_Weather_immunes = new List<int>(); // IData.Weather

    public int[] Skill_IDs = new int[] { 0, 0, 0, 0 }; // IData.Skill
    #endregion Foreign Key Tables

    /// <summary>
    /// The lookup key required by IData&lt;int&gt; is Ch_ID.
    /// </summary>
    public int Key { get { return Ch_ID; } }

    /// <summary>
    /// ポジション補正を算出する
    /// </summary>
    /// <param name="pos">フィールド上のポジション位置</param>
    /// <param name="idx">フィールド上のポジション左右位置</param>
    /// <returns>
    /// 2倍補正：この専用ポジションにフィールド上のポジションを指定した
    /// 1.5倍補正：サブの専用ポジションにフィールド上のポジションを指定した
    /// 0：上記以外の場合
    /// </returns>
    public float GetPositionBonus(eChPosition pos, int idx)
    {
        // The search returns the first matching slot. The result is 2 whenever that position
        // equals the main slot, even if a sub slot holds the same value.
        Position posA = GetPositionBonused(pos, idx);
        if (posA != null)
        {
            // 専用ポジションにフィールド上のポジションを指定した場合は2倍、それ以外は1.5倍のボーナスを返す。
            return Ch_PositionM == posA.Key ? 2f : 1.5f;
        }
        else
        {
            return 0f;
        }
    }

    /// <summary>
    /// 指定したポジションに補正が乗るポジションをリストから検索する
    /// </summary>
    /// <param name="pos">フィールド上のポジション位置</param>
    /// <param name="idx">フィールド上のポジション左右位置</param>
    /// <returns>補正が乗ったポジションのデータ</returns>
    public Position GetPositionBonused(eChPosition pos, int idx)
    {
        foreach (eChExpertPosition cPos in Positions)
        {
            // The first NONE ends the search for all later slots.
            if (cPos == eChExpertPosition.NONE) { break; }
            // Each slot is resolved to its Position row and matched against both pos and idx.
            Position cP = DBManager.Instance.GetPosition(cPos);
            if (cP.positionH == pos && cP.positionW == idx)
            {
                return cP;
            }
        }
        return null;
    }

    /// <summary>
    /// Follows Ch_Evolution1 links through Evolution.Evol_Result until it reaches a character that
    /// cannot evolve or a lookup fails. It returns the last ID it resolved: for A→B→C it returns C.
    /// If the first lookup already fails, it returns 0, not Ch_ID.
    /// </summary>
    public int GetLastEvolCharId()
    {
        if (IsEvolutionable)
        {
            int charId = 0;
            Character curCh = this;
            while (curCh != null && curCh.IsEvolutionable)
            {
                Evolution ev = DBManager.Instance.GetEvolution(curCh.Ch_Evolution1);
                curCh = (ev != null ? DBManager.Instance.GetCharacter(ev.Evol_Result) : null);
                charId = (curCh != null ? curCh.Ch_ID : charId);
            }

            return charId;
        }
        else
        {
            return Ch_ID;
        }
    }

    /// <summary>
    /// Counts steps from the base row (Ch_Number) along the Ch_Evolution1 links until it reaches
    /// this object. For base→X→this, the result is 2. A base row returns 0, and so does a
    /// SPECIAL_CARD when the flag is set.
    /// </summary>
    public int GetCurEvolStep(bool bCheckSpecialCard = false)
    {
        // 特別なカードであれば0を返す
        if (bCheckSpecialCard && Ch_Sorttype_Enum == eChSortType.SPECIAL_CARD)
        {
            return 0;
        }

        int curStep = 0;
        if (IsEvolutioned == true)
        {
            Character c = DBManager.Instance.GetCharacter(Ch_Number);
            // The comparison is by reference, so the walk only ends here if DBManager returns this
            // same instance.
            while (c != null && c != this)
            {
                if (c.IsEvolutionable == true)
                {
                    Evolution evol = DBManager.Instance.GetEvolution(c.Ch_Evolution1);
                    c = (evol != null ? DBManager.Instance.GetCharacter(evol.Evol_Result) : null);
                    ++curStep;
                }
                else
                {
                    break;
                }
            }
            // The chain broke or ended before reaching this object, so no step count applies.
            if (c != this)
            {
                curStep = 0;
            }
        }
        return curStep;
    }

    /// <summary>
    /// maxStep starts at the current step and adds one for each later character it can resolve from
    /// Ch_Evolution1. For example, a card at step 1 with two further evolutions gives cur 1 and max
    /// 3.
    /// </summary>
    public void GetEvolStep(out int curStep, out int maxStep)
    {
        curStep = GetCurEvolStep();
        maxStep = curStep;
        if (IsEvolutionable == true)
        {
            Character c = null;
            int id = Ch_Evolution1;
            while (true)
            {
                Evolution evol = DBManager.Instance.GetEvolution(id);
                c = evol != null ? DBManager.Instance.GetCharacter(evol.Evol_Result) : null;
                if (c != null )
                {
                    ++maxStep;
                    if (c.IsEvolutionable == true)
                    {
                        id = c.Ch_Evolution1;
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The field order must match Read exactly. Ch_Price and Ch_none_elemental follow the stats,
    /// not their declared position. Only five elements, four positions, two evolutions, two weather
    /// immunities and four skill IDs are written, so any further list entries are dropped.
    /// </summary>
    public void Write(BinaryWriter bw)
    {
        bw.Write(Ch_ID);
        bw.Write(Ch_Image_ID);
        bw.Write(Ch_Sound_ID);
        bw.Write(Ch_Number);
        bw.Write(Ch_Chain_Id);
        bw.Write(Ch_Name_ID);
        bw.Write(Ch_Value);
        bw.Write((int)Ch_Gender);
        bw.Write((int)Ch_Element);
        bw.Write((int)Ch_Suelectric_Element1);
        bw.Write((int)Ch_Suelectric_Element2);
        bw.Write((int)Ch_Suelectric_Element3);
        bw.Write((int)Ch_Suelectric_Element4);
        bw.Write((int)Ch_Position);
        bw.Write((int)Ch_PositionM);
        bw.Write((int)Ch_PositionS1);
        bw.Write((int)Ch_PositionS2);
        bw.Write((int)Ch_PositionS3);
        bw.Write((int)Ch_Type);
        bw.Write(Ch_Team_ID);
        bw.Write(Ch_Cost);
        bw.Write(Ch_MinPOW);
        bw.Write(Ch_MinTEC);
        bw.Write(Ch_MinPHY);
        bw.Write(Ch_MinSPD);
        bw.Write(Ch_MaxPOW);
        bw.Write(Ch_MaxTEC);
        bw.Write(Ch_MaxPHY);
        bw.Write(Ch_MaxSPD);
        bw.Write(Ch_Price);
        bw.Write(Ch_none_elemental);
        bw.Write(Ch_Growtype);
        bw.Write(Ch_Base_Exp);
        bw.Write(Ch_Base_Gp);
        bw.Write(Ch_Bonus_Rate);
        bw.Write(Ch_Evolution1);
        bw.Write(Ch_Evolution2);
        bw.Write(Ch_Weather_immune1);
        bw.Write(Ch_Weather_immune2);
        bw.Write(Skill_Ace_ID);
        bw.Write(Skill_Main_ID);
        bw.Write(Skill_Talant_ID1);
        bw.Write(Skill_Talant_ID2);
        bw.Write(Skill_Talant_ID3);
        bw.Write(Ch_Illust);
        bw.Write(Ch_Cv);
        bw.Write(Ch_Story);
        bw.Write(Ch_Season);
        bw.Write((int)Ch_Rotation);
        bw.Write(Ch_Sorttype);
        // Acquisition codes go out as the comma-joined string from the Ch_acquire getter.
        bw.Write(Ch_acquire);
        bw.Write(Ch_7);
        bw.Write(Ch_Legend);
        bw.Write(Ch_Event_Type1);
        bw.Write(Ch_Event_Type2);
        bw.Write(Ch_Event_Type3);
        bw.Write(Ch_Event_Type4);

        bw.Write(Ch_Special);
    }

    /// <summary>
    /// A new instance starts with empty lists, so the appending setters rebuild Ch_Elements and
    /// Ch_Evolutions from scratch, closing up any nothing or 0 gaps.
    /// </summary>
    public static Character Read(BinaryReader br)
    {
        Character data = new Character();
        data.Ch_ID = br.ReadInt32();
        data.Ch_Image_ID = br.ReadInt32();
        data.Ch_Sound_ID = br.ReadInt32();
        data.Ch_Number = br.ReadInt32();
        data.Ch_Chain_Id = br.ReadInt32();
        data.Ch_Name_ID = br.ReadString();
        data.Ch_Value = br.ReadInt32();
        data.Ch_Gender = (eChGender)br.ReadInt32();
        data.Ch_Element = (eChElement)br.ReadInt32();
        data.Ch_Suelectric_Element1 = (eChElement)br.ReadInt32();
        data.Ch_Suelectric_Element2 = (eChElement)br.ReadInt32();
        data.Ch_Suelectric_Element3 = (eChElement)br.ReadInt32();
        data.Ch_Suelectric_Element4 = (eChElement)br.ReadInt32();
        data.Ch_Position = (eChPosition)br.ReadInt32();
        data.Ch_PositionM = (eChExpertPosition)br.ReadInt32();
        data.Ch_PositionS1 = (eChExpertPosition)br.ReadInt32();
        data.Ch_PositionS2 = (eChExpertPosition)br.ReadInt32();
        data.Ch_PositionS3 = (eChExpertPosition)br.ReadInt32();
        data.Ch_Type = (eChType)br.ReadInt32();
        data.Ch_Team_ID = br.ReadInt32();
        data.Ch_Cost = br.ReadInt32();
        data.Ch_MinPOW = br.ReadInt32();
        data.Ch_MinTEC = br.ReadInt32();
        data.Ch_MinPHY = br.ReadInt32();
        data.Ch_MinSPD = br.ReadInt32();
        data.Ch_MaxPOW = br.ReadInt32();
        data.Ch_MaxTEC = br.ReadInt32();
        data.Ch_MaxPHY = br.ReadInt32();
        data.Ch_MaxSPD = br.ReadInt32();
        data.Ch_Price = br.ReadInt32();
        data.Ch_none_elemental = br.ReadInt32();
        data.Ch_Growtype = br.ReadSingle();
        data.Ch_Base_Exp = br.ReadInt32();
        data.Ch_Base_Gp = br.ReadInt32();
        data.Ch_Bonus_Rate = br.ReadInt32();
        data.Ch_Evolution1 = br.ReadInt32();
        data.Ch_Evolution2 = br.ReadInt32();
        data.Ch_Weather_immune1 = br.ReadInt32();
        data.Ch_Weather_immune2 = br.ReadInt32();
        data.Skill_Ace_ID = br.ReadInt32();
        data.Skill_Main_ID = br.ReadInt32();
        data.Skill_Talant_ID1 = br.ReadInt32();
        data.Skill_Talant_ID2 = br.ReadInt32();
        data.Skill_Talant_ID3 = br.ReadInt32();
        data.Ch_Illust = br.ReadString();
        data.Ch_Cv = br.ReadString();
        data.Ch_Story = br.ReadString();
        data.Ch_Season = br.ReadInt32();
        data.Ch_Rotation = (eChRotation)br.ReadInt32();
        data.Ch_Sorttype = br.ReadInt32();
        // Parsed back into AcquisitionList by the Ch_acquire setter.
        data.Ch_acquire = br.ReadString();
        data.Ch_7 = br.ReadInt32();
        data.Ch_Legend = br.ReadInt32();
        data.Ch_Event_Type1 = br.ReadInt32();
        data.Ch_Event_Type2 = br.ReadInt32();
        data.Ch_Event_Type3 = br.ReadInt32();
        data.Ch_Event_Type4 = br.ReadInt32();

        // Ch_Special is last in both Write and Read, so the two orders still match.
        data.Ch_Special = br.ReadInt32();

        return data;
    }
}
