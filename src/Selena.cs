/*
 * Record keyed by Sn_id with separate am and pm image names and a face string, plus a Selenas list
 * wrapper.
 */
using UnityEngine;
using System.Collections.Generic;

public class Selena : IData<int> {

	public int Sn_Type {get;set;}

	public int Sn_id {get;set;}

	public string Sn_Image_am {get;set;}

	public string Sn_Image_pm {get;set;}

	public string Sn_Face {get;set;}

	public int Key { get { return Sn_id; } }
}

public class Selenas : IDataList<Selena, int>
{
	public List<Selena> DataList { get; set; }
}
