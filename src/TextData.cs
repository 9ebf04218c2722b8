/*
 * Holds one text table row: an ID and seven content strings, the unsuffixed column plus en, fr,
 * de, ja, zh_CN and zh_TW. Each content setter turns the two-character sequence backslash-n into a
 * real newline before storing, so Read and direct assignment both yield converted text and Write
 * stores the converted form. The row key is derived from the ID's Symbol. Texts holds the rows in
 * a list.
 */
using System;
using System.IO;
using System.Collections.Generic;
//=============================================================================
// class Text
//=============================================================================
public class Text : IData<int>
{
    /// <summary>
    /// These backing fields hold text that is already converted; the getters return them as stored.
    /// </summary>
    string m_Text_Content;
    string m_Text_Content_en;
    string m_Text_Content_fr;
    string m_Text_Content_de;
    string m_Text_Content_ja;
    string m_Text_Content_zh_CN;
    string m_Text_Content_zh_TW;

    /// <summary>
    /// Only the Symbol is kept. The string is rebuilt through SymbolExt.GetStrSafe on each get.
    /// </summary>
    public string Text_ID
    {
        get { return SymbolExt.GetStrSafe(Text_ID_Symbol); }
        set { Text_ID_Symbol = new Symbol(value); }
    }

    public Symbol Text_ID_Symbol { get; private set; }

    public string Text_Content
    {
        get { return m_Text_Content; }
        // "A\\nB" (backslash then n) is stored as A, newline, B. Setting null throws
        // NullReferenceException because Replace is called on the value.
        set { m_Text_Content = value.Replace("\\n", "\n"); }
    }

    public string Text_Content_en
    {
        get { return m_Text_Content_en; }
        set { m_Text_Content_en = value.Replace("\\n", "\n"); }
    }

    public string Text_Content_fr
    {
        get { return m_Text_Content_fr; }
        set { m_Text_Content_fr = value.Replace("\\n", "\n"); }
    }

    public string Text_Content_de
    {
        get { return m_Text_Content_de; }
        set { m_Text_Content_de = value.Replace("\\n", "\n"); }
    }

    public string Text_Content_ja
    {
        get { return m_Text_Content_ja; }
        set { m_Text_Content_ja = value.Replace("\\n", "\n"); }
    }

    public string Text_Content_zh_CN
    {
        get { return m_Text_Content_zh_CN; }
        set { m_Text_Content_zh_CN = value.Replace("\\n", "\n"); }
    }

    public string Text_Content_zh_TW
    {
        get { return m_Text_Content_zh_TW; }
        set { m_Text_Content_zh_TW = value.Replace("\\n", "\n"); }
    }

    /// <summary>
    /// The key is whatever GetHashCodeSafe returns for the ID Symbol; there is no separate numeric
    /// ID.
    /// </summary>
    public int Key { get { return Text_ID_Symbol.GetHashCodeSafe(); } }

    /// <summary>
    /// Writes eight strings, the ID first and then the contents in declaration order. BinaryWriter
    /// throws ArgumentNullException if any of them is null.
    /// </summary>
    public void Write(BinaryWriter bw)
    {
        bw.Write(this.Text_ID);
        bw.Write(this.Text_Content);
        bw.Write(this.Text_Content_en);
        bw.Write(this.Text_Content_fr);
        bw.Write(this.Text_Content_de);
        bw.Write(this.Text_Content_ja);
        bw.Write(this.Text_Content_zh_CN);
        bw.Write(this.Text_Content_zh_TW);
    }

    /// <summary>
    /// Reads the eight strings in Write order. Each content passes through its setter, so newline
    /// conversion happens during the read.
    /// </summary>
    public static Text Read(System.IO.BinaryReader br)
    {
        return new Text()
        {
            Text_ID = br.ReadString(),
            Text_Content = br.ReadString(),
            Text_Content_en = br.ReadString(),
            Text_Content_fr = br.ReadString(),
            Text_Content_de = br.ReadString(),
            Text_Content_ja = br.ReadString(),
            Text_Content_zh_CN = br.ReadString(),
            Text_Content_zh_TW = br.ReadString(),
        };
    }
}

// 텍스트 목록
public class Texts
{
    /// <summary>
    /// Unlike the other list holders, Texts declares no IDataList interface. Its constructor leaves
    /// DataList null.
    /// </summary>
    public Texts()
    {
    }

    public List<Text> DataList { get; set; }
}
