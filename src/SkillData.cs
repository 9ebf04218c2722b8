/*
 * Holds a skill table row, its binary form and its description text. Two condition slots and five
 * effect slots live in arrays of SkConditionInfo and SkEffectInfo, and the numbered properties
 * read and write those array elements, so the arrays and the flat properties stay in step. Write
 * and the static Read list the same 47 values in the same order. GetDescStr fetches a text
 * template from DBManager by Sk_de_id_Symbol and fills placeholders 0 to 4 with NumValCalculator
 * results for each effect slot. GetDescStrBySKCardEffect fills the same template with values the
 * caller passes.
 */
using System;
using System.IO;
using System.Collections.Generic;
//=============================================================================
// class Skill
//=============================================================================
// 스킬
public class Skill : IData<int>
{
    /// <summary>
    /// Both slots are created up front because Sk_condition1 and the other condition setters write
    /// into existing elements. Field initializers run before Read's object initializer, so the
    /// elements exist when Read assigns them.
    /// </summary>
    public SkConditionInfo[] SkSkConditionInfoList = new SkConditionInfo[] { new SkConditionInfo(), new SkConditionInfo() };
    /// <summary>
    /// Effect slots 0 to 4 match Sk_Effect1 to Sk_Effect5 and the slot index passed to
    /// NumValCalculator in GetDescStr. An array shorter than five would make the higher-numbered
    /// properties throw IndexOutOfRangeException.
    /// </summary>
    public SkEffectInfo[] SkEffectInfoList = new SkEffectInfo[] { new SkEffectInfo(), new SkEffectInfo(), new SkEffectInfo(), new SkEffectInfo(), new SkEffectInfo() };

    public int Sk_ID { get; set; }
    /// <summary>
    /// Stored only as a Symbol. The string is rebuilt through SymbolExt.GetStrSafe on each get.
    /// </summary>
    public string Sk_na_id
    {
        get { return SymbolExt.GetStrSafe(Sk_na_id_Symbol); }
        set { Sk_na_id_Symbol = new Symbol(value); }
    }
    public Symbol Sk_na_id_Symbol { get; private set; }
    /// <summary>
    /// This Symbol also selects the template text that both description methods format.
    /// </summary>
    public string Sk_de_id
    {
        get { return SymbolExt.GetStrSafe(Sk_de_id_Symbol); }
        set { Sk_de_id_Symbol = new Symbol(value); }
    }
    public Symbol Sk_de_id_Symbol { get; private set; }
    public eSkType Sk_Type { get; set; }
    public string Sk_TypeStr
    {
        // Computed on every get from the enum member name through UIUtil.ConvertToTitleCase. It is
        // not written to the stream.
        get { return UIUtil.ConvertToTitleCase(Sk_Type.ToString()); }
    }
    /// <summary>
    /// Stored as a float in the stream even though levels are counted as whole numbers elsewhere in
    /// the row.
    /// </summary>
    public float Sk_Max_Level { get; set; }
    public int Sk_Cool { get; set; }
    public int Sk_Cool_First { get; set; }
    public float Sk_Use_Stamina { get; set; }        // 사용 체력
    public float Sk_Cool_Growth { get; set; }
    public float Sk_Success_Per { get; set; }
    public float Sk_Success_Per_Growth { get; set; }
    public int Sk_sustainment_time { get; set; }
    /// <summary>
    /// In the stream, Sk_Count sits between Sk_condition_value1 and Sk_condition2, not where it is
    /// declared.
    /// </summary>
    public int Sk_Count { get; set; }        // 발동 횟수
    public int Sk_skill_buffeffect { get; set; }        
    public int Sk_skill_addon { get; set; }
    public int Sk_addon_max { get; set; }
    public int Sk_Target_Section { get; set; }
    public eSkConditionPos Sk_codition_Position { get; set; }        // 발동조건위치
    /// <summary>
    /// Condition pair 1 maps to array slot 0 and pair 2 to slot 1. Each pair holds a condition ID
    /// and an int value.
    /// </summary>
    public int Sk_condition1 { get { return SkSkConditionInfoList[0].Sk_condition; } set { SkSkConditionInfoList[0].Sk_condition = value; } }
    public int Sk_condition_value1 { get { return SkSkConditionInfoList[0].Sk_condition_value; } set { SkSkConditionInfoList[0].Sk_condition_value = value; } }
    public int Sk_condition2 { get { return SkSkConditionInfoList[1].Sk_condition; } set { SkSkConditionInfoList[1].Sk_condition = value; } }
    public int Sk_condition_value2 { get { return SkSkConditionInfoList[1].Sk_condition_value; } set { SkSkConditionInfoList[1].Sk_condition_value = value; } }
    /// <summary>
    /// Each effect slot groups an int effect ID and three floats: base value, level growth and card
    /// growth. Write and Read keep that order inside every slot.
    /// </summary>
    public int Sk_Effect1 { get { return SkEffectInfoList[0].Sk_Effect; } set { SkEffectInfoList[0].Sk_Effect = value; } }
    public float Sk_Effect_value1 { get { return SkEffectInfoList[0].Sk_Effect_Value; } set { SkEffectInfoList[0].Sk_Effect_Value = value; } }
    public float Sk_Level_Growth1 { get { return SkEffectInfoList[0].Sk_Level_Growth; } set { SkEffectInfoList[0].Sk_Level_Growth = value; } }
    public float Sk_Card_Growth1 { get { return SkEffectInfoList[0].Sk_Card_Growth; } set { SkEffectInfoList[0].Sk_Card_Growth = value; } }
    public int Sk_Effect2 { get { return SkEffectInfoList[1].Sk_Effect; } set { SkEffectInfoList[1].Sk_Effect = value; } }
    public float Sk_Effect_value2 { get { return SkEffectInfoList[1].Sk_Effect_Value; } set { SkEffectInfoList[1].Sk_Effect_Value = value; } }
    public float Sk_Level_Growth2 { get { return SkEffectInfoList[1].Sk_Level_Growth; } set { SkEffectInfoList[1].Sk_Level_Growth = value; } }
    public float Sk_Card_Growth2 { get { return SkEffectInfoList[1].Sk_Card_Growth; } set { SkEffectInfoList[1].Sk_Card_Growth = value; } }
    public int Sk_Effect3 { get { return SkEffectInfoList[2].Sk_Effect; } set { SkEffectInfoList[2].Sk_Effect = value; } }
    public float Sk_Effect_value3 { get { return SkEffectInfoList[2].Sk_Effect_Value; } set { SkEffectInfoList[2].Sk_Effect_Value = value; } }
    public float Sk_Level_Growth3 { get { return SkEffectInfoList[2].Sk_Level_Growth; } set { SkEffectInfoList[2].Sk_Level_Growth = value; } }
    public float Sk_Card_Growth3 { get { return SkEffectInfoList[2].Sk_Card_Growth; } set { SkEffectInfoList[2].Sk_Card_Growth = value; } }
    public int Sk_Effect4 { get { return SkEffectInfoList[3].Sk_Effect; } set { SkEffectInfoList[3].Sk_Effect = value; } }
    public float Sk_Effect_value4 { get { return SkEffectInfoList[3].Sk_Effect_Value; } set { SkEffectInfoList[3].Sk_Effect_Value = value; } }
    public float Sk_Level_Growth4 { get { return SkEffectInfoList[3].Sk_Level_Growth; } set { SkEffectInfoList[3].Sk_Level_Growth = value; } }
    public float Sk_Card_Growth4 { get { return SkEffectInfoList[3].Sk_Card_Growth; } set { SkEffectInfoList[3].Sk_Card_Growth = value; } }
    public int Sk_Effect5 { get { return SkEffectInfoList[4].Sk_Effect; } set { SkEffectInfoList[4].Sk_Effect = value; } }
    public float Sk_Effect_value5 { get { return SkEffectInfoList[4].Sk_Effect_Value; } set { SkEffectInfoList[4].Sk_Effect_Value = value; } }
    public float Sk_Level_Growth5 { get { return SkEffectInfoList[4].Sk_Level_Growth; } set { SkEffectInfoList[4].Sk_Level_Growth = value; } }
    public float Sk_Card_Growth5 { get { return SkEffectInfoList[4].Sk_Card_Growth; } set { SkEffectInfoList[4].Sk_Card_Growth = value; } }
    public string Sk_effect_type { get; set; }
    public int Sk_effect_bg_type { get; set; }
    public string Sk_icon { get; set; }
    /// <summary>
    /// Parses the last character of Sk_icon as a decimal integer; an icon string ending in 3 gives
    /// (ePASSIVETYPE)3. A null Sk_icon throws NullReferenceException, an empty one makes Substring
    /// throw ArgumentOutOfRangeException, and a non-digit last character makes Int32.Parse throw
    /// FormatException. Only one digit is read, so values above 9 cannot be expressed.
    /// </summary>
    public ePASSIVETYPE ePassiveType
    {
        get { return (ePASSIVETYPE)(Int32.Parse(this.Sk_icon.Substring(this.Sk_icon.Length - 1, 1))); }
    }
    public int Sk_buff_check { get; set; }
    public string Sk_effect_text
    {
        get { return SymbolExt.GetStrSafe(Sk_effect_text_Symbol); }
        set { Sk_effect_text_Symbol = new Symbol(value); }
    }
    public Symbol Sk_effect_text_Symbol { get; private set; }

    /// <summary>
    /// The key is Sk_ID.
    /// </summary>
    public int Key { get { return Sk_ID; } }

    /// <summary>
    /// Computes all five slot values for the given card and skill levels even when the template
    /// uses fewer placeholders; extra arguments are ignored. string.Format throws FormatException
    /// if the template refers to {5} or higher.
    /// </summary>
    public string GetDescStr( int cardLv, int skLv )
    {
        return string.Format(
            SingletonBehaviour<DBManager>.Instance.GetText(Sk_de_id_Symbol),
            NumValCalculator.CalcSkillEffectValue(this, 0, cardLv, skLv),
            NumValCalculator.CalcSkillEffectValue(this, 1, cardLv, skLv),
            NumValCalculator.CalcSkillEffectValue(this, 2, cardLv, skLv),
            NumValCalculator.CalcSkillEffectValue(this, 3, cardLv, skLv),
            NumValCalculator.CalcSkillEffectValue(this, 4, cardLv, skLv));
    }

    /// <summary>
    /// Missing arguments default to 0. For example, a call with two values formats {2} to {4} as 0.
    /// </summary>
    public string GetDescStrBySKCardEffect(float fValue1=0, float fValue2=0, float fValue3=0, float fValue4=0, float fValue5=0)
    {
        return string.Format(
            SingletonBehaviour<DBManager>.Instance.GetText(Sk_de_id_Symbol),
            fValue1,
            fValue2,
            fValue3,
            fValue4,
            fValue5);
    }

    /// <summary>
    /// Writes 47 values: 22 Int32 and 20 floats (168 fixed bytes) plus five length-prefixed
    /// strings. BinaryWriter.Write(string) throws ArgumentNullException if any of those strings is
    /// null.
    /// </summary>
    public void Write(BinaryWriter bw)
    {
        bw.Write(this.Sk_ID);
        bw.Write(this.Sk_na_id);
        bw.Write(this.Sk_de_id);
        bw.Write((int)this.Sk_Type);
        bw.Write(this.Sk_Max_Level);
        bw.Write(this.Sk_Cool);
        bw.Write(this.Sk_Cool_First);
        bw.Write(this.Sk_Use_Stamina);
        bw.Write(this.Sk_Cool_Growth);
        bw.Write(this.Sk_Success_Per);
        bw.Write(this.Sk_Success_Per_Growth);
        bw.Write(this.Sk_sustainment_time);
        bw.Write(this.Sk_skill_buffeffect);
        bw.Write(this.Sk_skill_addon);
        bw.Write(this.Sk_addon_max);
        bw.Write(this.Sk_Target_Section);
        // Enums are written as their int values, and Read casts them back without checking them.
        bw.Write((int)this.Sk_codition_Position);
        bw.Write(this.Sk_condition1);
        bw.Write(this.Sk_condition_value1);
        // Sk_Count goes here, after the first condition pair, and Read expects it in the same
        // place.
        bw.Write(this.Sk_Count);
        bw.Write(this.Sk_condition2);
        bw.Write(this.Sk_condition_value2);
        // The five effect slots follow, each written as ID, value, level growth and card growth.
        bw.Write(this.Sk_Effect1);
        bw.Write(this.Sk_Effect_value1);
        bw.Write(this.Sk_Level_Growth1);
        bw.Write(this.Sk_Card_Growth1);
        bw.Write(this.Sk_Effect2);
        bw.Write(this.Sk_Effect_value2);
        bw.Write(this.Sk_Level_Growth2);
        bw.Write(this.Sk_Card_Growth2);
        bw.Write(this.Sk_Effect3);
        bw.Write(this.Sk_Effect_value3);
        bw.Write(this.Sk_Level_Growth3);
        bw.Write(this.Sk_Card_Growth3);
        bw.Write(this.Sk_Effect4);
        bw.Write(this.Sk_Effect_value4);
        bw.Write(this.Sk_Level_Growth4);
        bw.Write(this.Sk_Card_Growth4);
        bw.Write(this.Sk_Effect5);
        bw.Write(this.Sk_Effect_value5);
        bw.Write(this.Sk_Level_Growth5);
        bw.Write(this.Sk_Card_Growth5);
        // The trailing block mixes strings and ints, so its order must match Read exactly.
        bw.Write(this.Sk_effect_type);
        bw.Write(this.Sk_effect_bg_type);
        bw.Write(this.Sk_icon);
        bw.Write(this.Sk_buff_check);
        bw.Write(this.Sk_effect_text);
    }

    /// <summary>
    /// Assigns in stream order. The numbered condition and effect setters fill the array elements
    /// created by the field initializers, and Sk_TypeStr and ePassiveType are derived afterward, on
    /// demand.
    /// </summary>
    public static Skill Read(System.IO.BinaryReader br)
    {
        return new Skill()
        {
            Sk_ID = br.ReadInt32(),
            Sk_na_id = br.ReadString(),
            Sk_de_id = br.ReadString(),
            Sk_Type = (eSkType)br.ReadInt32(),
            Sk_Max_Level = br.ReadSingle(),
            Sk_Cool = br.ReadInt32(),
            Sk_Cool_First = br.ReadInt32(),
            Sk_Use_Stamina = br.ReadSingle(),
            Sk_Cool_Growth = br.ReadSingle(),
            Sk_Success_Per = br.ReadSingle(),
            Sk_Success_Per_Growth = br.ReadSingle(),
            Sk_sustainment_time = br.ReadInt32(),
            Sk_skill_buffeffect = br.ReadInt32(),
            Sk_skill_addon = br.ReadInt32(),
            Sk_addon_max = br.ReadInt32(),
            Sk_Target_Section = br.ReadInt32(),
            Sk_codition_Position = (eSkConditionPos)br.ReadInt32(),
            Sk_condition1 = br.ReadInt32(),
            Sk_condition_value1 = br.ReadInt32(),
            Sk_Count = br.ReadInt32(),
            Sk_condition2 = br.ReadInt32(),
            Sk_condition_value2 = br.ReadInt32(),
            Sk_Effect1 = br.ReadInt32(),
            Sk_Effect_value1 = br.ReadSingle(),
            Sk_Level_Growth1 = br.ReadSingle(),
            Sk_Card_Growth1 = br.ReadSingle(),
            Sk_Effect2 = br.ReadInt32(),
            Sk_Effect_value2 = br.ReadSingle(),
            Sk_Level_Growth2 = br.ReadSingle(),
            Sk_Card_Growth2 = br.ReadSingle(),
            Sk_Effect3 = br.ReadInt32(),
            Sk_Effect_value3 = br.ReadSingle(),
            Sk_Level_Growth3 = br.ReadSingle(),
            Sk_Card_Growth3 = br.ReadSingle(),
            Sk_Effect4 = br.ReadInt32(),
            Sk_Effect_value4 = br.ReadSingle(),
            Sk_Level_Growth4 = br.ReadSingle(),
            Sk_Card_Growth4 = br.ReadSingle(),
            Sk_Effect5 = br.ReadInt32(),
            Sk_Effect_value5 = br.ReadSingle(),
            Sk_Level_Growth5 = br.ReadSingle(),
            Sk_Card_Growth5 = br.ReadSingle(),
            Sk_effect_type = br.ReadString(),
            Sk_effect_bg_type = br.ReadInt32(),
            Sk_icon = br.ReadString(),
            Sk_buff_check = br.ReadInt32(),
            Sk_effect_text = br.ReadString(),
        };
    }
}

// 스킬 목록
public class Skills : IDataList<Skill, int>
{
    public Skills()
    {
    }

    /// <summary>
    /// The constructor leaves DataList null until a caller assigns it.
    /// </summary>
    public List<Skill> DataList { get; set; }
}
