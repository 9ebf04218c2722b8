/// <summary>
/// Pairs a string with its cached hash code, which is recomputed whenever Str is set; the default
/// string is "undefined".
/// </summary>
public class Symbol
{
	public const string UndefinedStr = "undefined";
	string m_Str;
	
	public Symbol()
	{
		Str = UndefinedStr;
	}
	
	public Symbol( string str )
	{
		Str = str;
	}
	
	public string Str{
		get{ return m_Str; }
		set{ m_Str = value; HashCode = m_Str.GetHashCode(); }
	}
	public int HashCode{ get; private set; }
	
	public override string ToString ()
	{
		return string.Format ("[Symbol: Str={0}, HashCode={1}]", Str, HashCode);
	}
	
}

/// <summary>
/// A null Symbol reads as "undefined" and that string's hash.
/// </summary>
public static class SymbolExt
{
	public static string GetStrSafe( this Symbol sym )
	{
		return (sym == null)? Symbol.UndefinedStr : sym.Str;
	}
	
	public static int GetHashCodeSafe( this Symbol sym )
	{
		return (sym == null)? Symbol.UndefinedStr.GetHashCode() : sym.HashCode;
	}
}
