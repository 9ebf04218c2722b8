/*
 * Defines chapter table rows and their binary form: a base chapter, a subclass with timing and
 * text fields, and a subclass that keeps the base layout, each with a list holder. Every Write
 * emits fields in a fixed order, and the static Read beside it consumes them in that same order
 * through an object initializer, so the two must change together. Match IDs live in one five-slot
 * array that the numbered properties index into. Each row's Key is chapter_id.
 */
using System.IO;
using System.Collections.Generic;
//=============================================================================
// class Chapter
//=============================================================================
// 챕터
public class Chapter : IData<int>
{
    /// <summary>
    /// Returned by Key, so it is the value that identifies the row.
    /// </summary>
    public int chapter_id {get; set;} //아이디
    /// <summary>
    /// Only the Symbol is stored. Each get rebuilds the string through SymbolExt.GetStrSafe, and
    /// each set creates a new Symbol.
    /// </summary>
    public string chapter_na_id
    {
        get { return SymbolExt.GetStrSafe(chapter_na_id_Symbol); }
        set { chapter_na_id_Symbol = new Symbol(value); }
    }
    public Symbol chapter_na_id_Symbol { get; private set; }
    public int chapter_num { get; set; }// 챕터목록순서
    /// <summary>
    /// chapter_1 to chapter_5 read and write slots 0 to 4 of this array, so the array and the
    /// properties never disagree. The array is created with the object, so setters called during
    /// Read already have slots to fill.
    /// </summary>
    public int[] matchs = new int [5];
    public int chapter_1 { get { return matchs[0]; } set { matchs[0] = value; } } //1번째 매치 
    public int chapter_2 { get { return matchs[1]; } set { matchs[1] = value; } } //2번째 매치 
    public int chapter_3 { get { return matchs[2]; } set { matchs[2] = value; } } //3번째 매치 
    public int chapter_4 { get { return matchs[3]; } set { matchs[3] = value; } } //4번째 매치
    public int chapter_5 { get { return matchs[4]; } set { matchs[4] = value; } } //5번째 매치
    
    public eMissionRewardType chapter_reword {get; set;} //보상 종류
    public int chapter_rewordrate{get; set;} //보상수치
    public int chapter_hell { get; set; }

    /// <summary>
    /// Only the exact value 1 counts. A chapter_hell of 2 or -1 gives false.
    /// </summary>
    public bool IsHell { get { return chapter_hell == 1; } }

    public int Key { get { return chapter_id; } }

    /// <summary>
    /// Orders rows by chapter_num ascending. For example, 3 against 5 gives -1, 5 against 3 gives
    /// 1, and equal numbers give 0 whatever their chapter_id. The other row must not be null.
    /// </summary>
    public int CompareSortOrder(Chapter other)
    {
        return chapter_num == other.chapter_num ? 0 : chapter_num < other.chapter_num ? -1 : 1;
    }

    /// <summary>
    /// Writes nine values: 8 Int32 (32 bytes) plus one length-prefixed string. Only match slots 0
    /// to 2 are part of this layout.
    /// </summary>
    public void Write(BinaryWriter bw)
    {
        bw.Write(chapter_id);
        bw.Write(chapter_na_id);
        bw.Write(chapter_num);
        bw.Write(chapter_1);
        bw.Write(chapter_2);
        bw.Write(chapter_3);
        bw.Write((int)chapter_reword);
        bw.Write(chapter_rewordrate);
        bw.Write(chapter_hell);
    }

    /// <summary>
    /// Object initializer assignments run top to bottom, so the line order here is the stream
    /// order. chapter_4 and chapter_5 keep the array default of 0. A short stream ends in
    /// EndOfStreamException from BinaryReader.
    /// </summary>
    public static Chapter Read(System.IO.BinaryReader br)
    {
        return new Chapter()
        {
            chapter_id = br.ReadInt32(),
            chapter_na_id = br.ReadString(),
            chapter_num = br.ReadInt32(),
            chapter_1 = br.ReadInt32(),
            chapter_2 = br.ReadInt32(),
            chapter_3 = br.ReadInt32(),
            chapter_reword = (eMissionRewardType)br.ReadInt32(),
            chapter_rewordrate = br.ReadInt32(),
            chapter_hell = br.ReadInt32(),
        };
    }
}

// 챕터
public class Chapters : IDataList<Chapter, int>
{
    public Chapters()
    {
    }

    /// <summary>
    /// The constructor does not create this list, so it stays null until assigned.
    /// </summary>
    public List<Chapter> DataList { get; set; }
}


//=============================================================================
// class SChapter
//=============================================================================
// 챕터
public class SChapter : Chapter
{
    public SChapter()
    {
    }

    public int chapter_loop_intime { get; set; }
    public eSPECIALCHAPTER chapter_type { get; set; }
    public int chapter_start_time { get; set; }
    public int chapter_end_time { get; set; }
    public int chapter_start_day { get; set; }
    public int chapter_end_day { get; set; }
    public int chapter_day { get; set; }
    public string chapter_explanation { get; set; }
    public int chapter_language { get; set; }
    public int chapter_List_num { get; set; }
    public int chapter_repeat { get; set; }

    /// <summary>
    /// True when either bound is nonzero. Start 0 with end 1800 gives true, and both 0 gives false.
    /// </summary>
    public bool IsGuerrilla { get { return (chapter_start_time != 0 || chapter_end_time != 0); } }

    /// <summary>
    /// This layout differs from Chapter's: all five match slots, no reward or hell fields, and 17
    /// Int32 (68 bytes) plus two strings. The method is declared without override, so a call
    /// through a Chapter-typed reference runs Chapter.Write instead.
    /// </summary>
    public void Write(BinaryWriter bw)
    {
        bw.Write(chapter_id);
        bw.Write(chapter_na_id);
        bw.Write(chapter_num);
        bw.Write(chapter_1);
        bw.Write(chapter_2);
        bw.Write(chapter_3);
        bw.Write(chapter_4);
        bw.Write(chapter_5);
        bw.Write(chapter_loop_intime);
        bw.Write((int)chapter_type);
        bw.Write(chapter_start_time);
        bw.Write(chapter_end_time);
        bw.Write(chapter_start_day);
        bw.Write(chapter_end_day);
        bw.Write(chapter_day);
        // BinaryWriter.Write(string) throws ArgumentNullException if chapter_explanation is null.
        bw.Write(chapter_explanation);
        bw.Write(chapter_language);
        bw.Write(chapter_List_num);
        bw.Write(chapter_repeat);
    }

    /// <summary>
    /// Mirrors Write exactly. chapter_reword, chapter_rewordrate and chapter_hell keep their
    /// defaults because this stream has no slots for them.
    /// </summary>
    public static SChapter Read(System.IO.BinaryReader br)
    {
        return new SChapter()
        {
            chapter_id = br.ReadInt32(),
            chapter_na_id = br.ReadString(),
            chapter_num = br.ReadInt32(),
            chapter_1 = br.ReadInt32(),
            chapter_2 = br.ReadInt32(),
            chapter_3 = br.ReadInt32(),
            chapter_4 = br.ReadInt32(),
            chapter_5 = br.ReadInt32(),
            chapter_loop_intime = br.ReadInt32(),
            chapter_type = (eSPECIALCHAPTER)br.ReadInt32(),
            chapter_start_time = br.ReadInt32(),
            chapter_end_time = br.ReadInt32(),
            chapter_start_day = br.ReadInt32(),
            chapter_end_day = br.ReadInt32(),
            chapter_day = br.ReadInt32(),
            chapter_explanation = br.ReadString(),
            chapter_language = br.ReadInt32(),
            chapter_List_num = br.ReadInt32(),
            chapter_repeat = br.ReadInt32(),
        };
    }
}

// 챕터
public class SChapters : IDataList<SChapter, int>
{
    public SChapters()
    {
    }

    public List<SChapter> DataList { get; set; }
}


//=============================================================================
// class HChapter
//=============================================================================
// 챕터
public class HChapter : Chapter
{
    public HChapter()
    {
    }

    /// <summary>
    /// Produces the same bytes as Chapter.Write, so both formats can be read by either reader.
    /// </summary>
    public void Write(BinaryWriter bw)
    {
        bw.Write(chapter_id);
        bw.Write(chapter_na_id);
        bw.Write(chapter_num);
        bw.Write(chapter_1);
        bw.Write(chapter_2);
        bw.Write(chapter_3);
        bw.Write((int)chapter_reword);
        bw.Write(chapter_rewordrate);
        bw.Write(chapter_hell);
    }

    /// <summary>
    /// Same field order as Chapter.Read, but it creates an HChapter so that HChapters can hold the
    /// result.
    /// </summary>
    public static HChapter Read(System.IO.BinaryReader br)
    {
        return new HChapter()
        {
            chapter_id = br.ReadInt32(),
            chapter_na_id = br.ReadString(),
            chapter_num = br.ReadInt32(),
            chapter_1 = br.ReadInt32(),
            chapter_2 = br.ReadInt32(),
            chapter_3 = br.ReadInt32(),
            chapter_reword = (eMissionRewardType)br.ReadInt32(),
            chapter_rewordrate = br.ReadInt32(),
            chapter_hell = br.ReadInt32(),
        };
    }
}

// 챕터
public class HChapters : IDataList<HChapter, int>
{
    public HChapters()
    {
    }

    public List<HChapter> DataList { get; set; }
}
