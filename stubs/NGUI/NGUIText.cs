// Stand-in for NGUIText (a class of later NGUI versions that this copy calls): EscapeSymbols, which
// makes text safe to print through a label that reads [xxxxxx] colour codes.
public static class NGUIText
{
    /// <summary>Escapes every '[' so that no part of the text is read as a colour code.</summary>
    public static string EscapeSymbols(string text)
    {
        return text == null ? null : text.Replace("[", "[[]");
    }
}
