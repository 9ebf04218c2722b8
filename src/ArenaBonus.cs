/*
 * Holds one arena bonus row keyed by AB_chain, plus a list wrapper; the bonus text is stored only
 * as a Symbol.
 */
using System.Collections.Generic;

public class ArenaBonus : IData<int>
{
	public int AB_chain { get; set; }
	public int AB_Bonus_GP { get; set; }
	public int AB_Bonus_Gold { get; set; }
	public int AB_Bonus_Buff { get; set; }
	/// <summary>
	/// Has no backing field: the setter replaces the Symbol and the getter reads through it.
	/// </summary>
	public string AB_Bonus_Text {get{ return AB_Bonus_Text_Symbol.GetStrSafe (); } set{ AB_Bonus_Text_Symbol = new Symbol (value); }}
	public Symbol AB_Bonus_Text_Symbol {get;set;}

	public int Key { get { return AB_chain; } }
}

public class ArenaBonuss : IDataList<ArenaBonus, int>
{
	public List<ArenaBonus> DataList { get; set; }
}
