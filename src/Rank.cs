/*
 * Defines a rank row keyed by Pl_Rank with required experience and several maximum values, plus a
 * list holder.
 */
using UnityEngine;
using System.Collections.Generic;

public class Rank : IData<int> {

	public int Pl_Rank { get; set; }
	public int Pl_Req_Exp { get; set; }
	public int Pl_Max_St { get; set; }
	public int Pl_Max_Sp { get; set; }
	public int Pl_Max_Friend { get; set; }
	public int Pl_Max_Cost { get; set; }

	public int Key {
		get { return Pl_Rank; }
	}

}

public class Ranks : IDataList<Rank, int> {

	public List<Rank> DataList { get; set; }
}
