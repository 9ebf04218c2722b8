using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Evolution recipe row keyed by Evol_ID. It holds up to four material cards, each with its own
/// count.
/// </summary>
public class Evolution : IData<int> {

	public int Evol_ID { get; set; } //진화 DATA index
	
	public List<int> Evol_Materials = new List<int>();
	/// <summary>
	/// Each setter appends to the list and ignores its slot number, so Material1..4 must be
	/// assigned in order. Assigning a slot twice adds a duplicate entry. A slot that was never
	/// filled reads as 0.
	/// </summary>
	public int Evol_Material1 { get { return Evol_Materials.Count > 0 ? Evol_Materials[0] : 0; } set { Evol_Materials.Add(value); } } //진화 재료 카드 일련번호
	public int Evol_Material2 { get { return Evol_Materials.Count > 1 ? Evol_Materials[1] : 0; } set { Evol_Materials.Add(value); } } //진화 재료 카드 일련번호
	public int Evol_Material3 { get { return Evol_Materials.Count > 2 ? Evol_Materials[2] : 0; } set { Evol_Materials.Add(value); } } //진화 재료 카드 일련번호
	public int Evol_Material4 { get { return Evol_Materials.Count > 3 ? Evol_Materials[3] : 0; } set { Evol_Materials.Add(value); } } //진화 재료 카드 일련번호
	
	public List<int> Evol_Material_counts = new List<int>();
	/// <summary>
	/// The counts list fills by appending, like the materials list. Count N therefore only pairs
	/// with material N when both are filled in the same order.
	/// </summary>
	public int Evol_Material_count1 { get { return Evol_Material_counts.Count > 0 ? Evol_Material_counts[0] : 0; } set { Evol_Material_counts.Add(value); } } //진화 재료 카드 수량
	public int Evol_Material_count2 { get { return Evol_Material_counts.Count > 1 ? Evol_Material_counts[1] : 0; } set { Evol_Material_counts.Add(value); } } //진화 재료 카드 수량
	public int Evol_Material_count3 { get { return Evol_Material_counts.Count > 2 ? Evol_Material_counts[2] : 0; } set { Evol_Material_counts.Add(value); } } //진화 재료 카드 수량
	public int Evol_Material_count4 { get { return Evol_Material_counts.Count > 3 ? Evol_Material_counts[3] : 0; } set { Evol_Material_counts.Add(value); } } //진화 재료 카드 수량
	
	public int Evol_Result { get; set; } // 진화 완료 후 캐릭터 번호
    public int Evol_Cost { get; set; } // 진화비용

	public int Key {
		get { return Evol_ID; }
	}
	
}

public class Evolutions : IDataList<Evolution, int> {

	public List<Evolution> DataList { get; set; }
}
