/*
 * Event record keyed by ST_Id with two banners, each carrying up to three texts kept in a Symbol
 * list that the ST_text properties append to and read by index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StEvent : IData<int>
{
	public int ST_Id { get; set; }

	public int ST_banner1 { get; set; }

	/// <summary>
	/// The setters of ST_text1 to ST_text3 all append here, so a value's index depends on the order
	/// of assignment, not on which property was set.
	/// </summary>
	public List<Symbol> ST_texts1 = new List<Symbol> ();
	/// <summary>
	/// Returns null when the list is too short; with one entry, ST_text1 reads index 0 and ST_text2
	/// returns null.
	/// </summary>
	public string ST_text1 { get { return (0 < ST_texts1.Count) ? ST_texts1[0].GetStrSafe() : null; } set { ST_texts1.Add (new Symbol(value)); } }
	public string ST_text2 { get { return (1 < ST_texts1.Count) ? ST_texts1[1].GetStrSafe() : null; } set { ST_texts1.Add (new Symbol(value)); } }
	public string ST_text3 { get { return (2 < ST_texts1.Count) ? ST_texts1[2].GetStrSafe() : null; } set { ST_texts1.Add (new Symbol(value)); } }

	public int ST_banner2 { get; set; }

	/// <summary>
	/// Uses the same append-on-set scheme as ST_texts1, for the second banner.
	/// </summary>
	public List<Symbol> ST_texts2 = new List<Symbol> ();
	public string ST_text4 { get { return (0 < ST_texts2.Count) ? ST_texts2[0].GetStrSafe() : null; } set { ST_texts2.Add (new Symbol(value)); } }
	public string ST_text5 { get { return (1 < ST_texts2.Count) ? ST_texts2[1].GetStrSafe() : null; } set { ST_texts2.Add (new Symbol(value)); } }
	public string ST_text6 { get { return (2 < ST_texts2.Count) ? ST_texts2[2].GetStrSafe() : null; } set { ST_texts2.Add (new Symbol(value)); } }

	public int Key { get { return ST_Id; } }
}

public class StEvents : IDataList<StEvent, int>
{
	public List<StEvent> DataList { get; set; }
}
