/*
 * Event box row keyed by Eb_ID, with a list wrapper; its display name is held as a Symbol.
 */
using System.Collections.Generic;

public class EventBox : IData<int>
{
	public int Eb_ID { get; set; }
	public int Eb_Category { get; set; }
	public int Eb_Type { get; set; }
	public int Eb_Value { get; set; }
	/// <summary>
	/// Eb_Name has no field of its own; both accessors go through Eb_Name_Text_Symbol.
	/// </summary>
	public string Eb_Name { get{ return Eb_Name_Text_Symbol.GetStrSafe (); } set { Eb_Name_Text_Symbol = new Symbol(value); } }
	public Symbol Eb_Name_Text_Symbol { get; set; }
	public string Eb_Icon { get; set; }

	public int Key { get { return Eb_ID; }}
}

public class EventBoxs : IDataList<EventBox, int>
{
	public List<EventBox> DataList { get; set; }
}
