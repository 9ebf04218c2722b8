/*
 * Add-on option row keyed by Add_ID, linking a skill id to a tooltip string.
 */
using System.Collections.Generic;

public class ItemAddOpt : IData<int>
{
	public int Add_ID { get; set; }
	public int Add_Sk_ID { get; set; }
	public string Add_Sk_Tooltip { get; set; }

	public int Key { get { return Add_ID; } }
}

public class ItemAddOpts : IDataList<ItemAddOpt, int>
{
	public List<ItemAddOpt> DataList { get; set; }
}
