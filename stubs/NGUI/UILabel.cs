// Stand-in for NGUI's UILabel: a widget showing text in a bitmap font. It keeps the text, font,
// line width and effect, wraps the text to the line width and measures it (relativeSize,
// processedText, and this copy's CalculateEndPos / CalculateLineEndPos). Every character advances
// by half the font size, a wide (CJK) one by the whole size, a line is one font size high, and
// colour codes such as [ff0000] and [-] take no room; the font size is the transform's scale.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline }

    [SerializeField] UIFont mFont;
    [SerializeField] string mText = "";
    [SerializeField] int mLineWidth;
    [SerializeField] Effect mEffectStyle = Effect.None;
    [SerializeField] Color mEffectColor = Color.black;

    public UIFont font { get { return mFont; } set { mFont = value; } }
    public string text { get { return mText; } set { mText = value ?? ""; } }
    /// <summary>Wrapping width in pixels (0: no wrapping).</summary>
    public int lineWidth { get { return mLineWidth; } set { mLineWidth = value; } }
    public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; } }
    public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; } }

    /// <summary>The text as printed: wrapped to the line width.</summary>
    public string processedText { get { return string.Join("\n", Wrap(mText)); } }

    /// <summary>Printed size in font units: widest line by number of lines.</summary>
    public override Vector2 relativeSize
    {
        get
        {
            List<string> lines = Wrap(mText);
            float w = 0f;
            foreach (string l in lines) w = Mathf.Max(w, Measure(l));
            return new Vector2(w, Mathf.Max(1, lines.Count));
        }
    }

    float FontSize { get { float s = transform.localScale.x; return s > 0f ? s : 1f; } }

    /// <summary>Non-stock: where the given text would end when printed by this label, in pixels
    /// from its top-left: x along its last line, y the height of the lines it takes.</summary>
    public Vector2 CalculateEndPos(string str)
    {
        List<string> lines = Wrap(str ?? "");
        float size = FontSize, lineHeight = transform.localScale.y > 0f ? transform.localScale.y : size;
        return new Vector2(Measure(lines[lines.Count - 1]) * size, lines.Count * lineHeight);
    }

    /// <summary>Non-stock: the right end of the given printed line (1-based), at that line's
    /// middle height; in the label's parent's space when inParentSpace, else in pixels from the
    /// label's pivot.</summary>
    public Vector2 CalculateLineEndPos(int line, bool inParentSpace)
    {
        List<string> lines = Wrap(mText);
        int index = Mathf.Clamp(line, 1, lines.Count) - 1;
        Vector3 min, max;
        GetLocalCorners(out min, out max);
        Vector3 scale = transform.localScale;
        float x = (min.x + Measure(lines[index])) * scale.x;
        float y = (max.y - (index + 0.5f)) * scale.y;
        if (!inParentSpace) return new Vector2(x, y);
        Vector3 pos = transform.localPosition;
        return new Vector2(pos.x + x, pos.y + y);
    }

    static bool IsColorCode(string s, int i, out int length)
    {
        length = 0;
        if (s[i] != '[') return false;
        if (i + 2 < s.Length && s[i + 1] == '-' && s[i + 2] == ']') { length = 3; return true; }
        if (i + 7 < s.Length && s[i + 7] == ']')
        {
            for (int k = 1; k <= 6; k++) if (!System.Uri.IsHexDigit(s[i + k])) return false;
            length = 8;
            return true;
        }
        return false;
    }

    static float Advance(char c) { return c < 0x1100 || (c >= 0xFF61 && c <= 0xFFDC) ? 0.5f : 1f; }

    /// <summary>Width of one line in font units, colour codes left out.</summary>
    static float Measure(string line)
    {
        float w = 0f;
        for (int i = 0; i < line.Length; i++)
        {
            if (IsColorCode(line, i, out int len)) { i += len - 1; continue; }
            w += Advance(line[i]);
        }
        return w;
    }

    /// <summary>Splits the text into printed lines: at line breaks and where a line would pass the line width.</summary>
    List<string> Wrap(string text)
    {
        var lines = new List<string>();
        float limit = mLineWidth > 0 ? mLineWidth / FontSize : float.MaxValue;
        foreach (string para in text.Replace("\r", "").Split('\n'))
        {
            var cur = new StringBuilder();
            float w = 0f;
            for (int i = 0; i < para.Length; i++)
            {
                if (IsColorCode(para, i, out int len)) { cur.Append(para, i, len); i += len - 1; continue; }
                float a = Advance(para[i]);
                if (w + a > limit && w > 0f)
                {
                    lines.Add(cur.ToString());
                    cur.Clear();
                    w = 0f;
                    if (para[i] == ' ') continue;
                }
                cur.Append(para[i]);
                w += a;
            }
            lines.Add(cur.ToString());
        }
        return lines;
    }
}
