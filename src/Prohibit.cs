/*
 * Defines a row keyed by its word, with a binary Write/Read pair that stores id, word and sort
 * value in that order, plus a list holder.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Prohibit : IData<string> {

	public int Prohibit_ID{ get; set; }
	public string Prohibit_Word{ get; set; }
    public int Prohibit_sort{ get; set; }

	/// <summary>
	/// Keyed by the word itself, so two rows with the same word share a key.
	/// </summary>
	public string Key {
		get { return Prohibit_Word; }
	}

	/// <summary>
	/// Writes an Int32, a length-prefixed string and an Int32; Read must consume the same three
	/// values in the same order, so a new field means changing both methods.
	/// </summary>
	public void Write(BinaryWriter bw) {
		bw.Write(Prohibit_ID);
		bw.Write(Prohibit_Word);
        bw.Write(Prohibit_sort);
	}
	
	/// <summary>
	/// The initializer evaluates in source order, which keeps the reads aligned with Write; a
	/// stream that ends early throws EndOfStreamException.
	/// </summary>
	public static Prohibit Read(BinaryReader br) {
		Prohibit data = new Prohibit() { 
			Prohibit_ID	= br.ReadInt32(), 
			Prohibit_Word	= br.ReadString(),
            Prohibit_sort  = br.ReadInt32(),
		};
		return data;
	}
}

public class Prohibits : IDataList<Prohibit, string> {

	public List<Prohibit> DataList { get; set; }
}

////////////////////////////////////////////////////////////////////////////////
