/*
 * Per-rank enchant costs keyed by Sp_Rank, with an Enchants wrapper holding the list of rows.
 */
using System.Collections.Generic;

public class Enchant : IData<int>
{
	public int Sp_Rank { get; set; }
	public int Sp_Cost_Gold { get; set; }

	public int Sp_enc_sum { get; set; }
	public int Sp_combine_cost { get; set; }

	public int Key { get { return Sp_Rank; } }
}

public class Enchants : IDataList<Enchant, int> 
{
	public List<Enchant> DataList { get; set; }
}
