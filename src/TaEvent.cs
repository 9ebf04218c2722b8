/*
 * Event record keyed by Ta_Id with a question and three answers; each answer's text Symbol and
 * image id sit at one index of two fixed three-slot arrays that the A1 to A3 properties wrap.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaEvent : IData<int> {

	public int Ta_Id {get;set;}
	public int Ta_Event_Requre {get;set;}
	public int Ta_Event_Result {get;set;}
	/// <summary>
	/// Both arrays have exactly three slots: indexes 0, 1 and 2 belong to answers A1, A2 and A3,
	/// and image slots start at zero.
	/// </summary>
	public int[] ar_Ta_Images = new int[3];
	/// <summary>
	/// Symbol slots stay null until an answer text or symbol is assigned.
	/// </summary>
	public Symbol[] ar_Ta_TextId_Symbols = new Symbol[3];

	/// <summary>
	/// The question has no array slot; it lives only in Ta_Q_TextId_Symbol.
	/// </summary>
	public string Ta_Q_TextId {get{ return Ta_Q_TextId_Symbol.GetStrSafe (); } set{ Ta_Q_TextId_Symbol = new Symbol (value ); }}
	public Symbol Ta_Q_TextId_Symbol {get; set;}

	/// <summary>
	/// Setting the string stores a new Symbol through Ta_A1_TextId_Symbol into slot 0 of
	/// ar_Ta_TextId_Symbols.
	/// </summary>
	public string Ta_A1_TextId {get{ return Ta_A1_TextId_Symbol.GetStrSafe (); } set{ Ta_A1_TextId_Symbol = new Symbol (value );   }}
	public Symbol Ta_A1_TextId_Symbol {get{return ar_Ta_TextId_Symbols [0];} set { ar_Ta_TextId_Symbols [0] = value; }}
	public int Ta_A1_Image {get {return ar_Ta_Images[0];} set { ar_Ta_Images[0] = value;}}

	public string Ta_A2_TextId {get{ return Ta_A2_TextId_Symbol.GetStrSafe (); } set{ Ta_A2_TextId_Symbol= new Symbol (value ); }}
	public Symbol Ta_A2_TextId_Symbol {get{return ar_Ta_TextId_Symbols [1];} set { ar_Ta_TextId_Symbols [1] = value; }}
	public int Ta_A2_Image {get {return ar_Ta_Images[1];} set { ar_Ta_Images[1] = value;}}

	public string Ta_A3_TextId {get{ return Ta_A3_TextId_Symbol.GetStrSafe (); } set{ Ta_A3_TextId_Symbol= new Symbol (value ); }}
	public Symbol Ta_A3_TextId_Symbol {get{return ar_Ta_TextId_Symbols [2];} set { ar_Ta_TextId_Symbols [2] = value; }}
	public int Ta_A3_Image {get {return ar_Ta_Images[2];} set { ar_Ta_Images[2] = value;}}

	public int Ta_Event_TypeA { get; set; }
	public int Ta_Event_TypeB { get; set; }
	public int Ta_Event_TypeC { get; set; }

	public int Ta_TypeA_1p { get; set; }
	public int Ta_TypeA_2p { get; set; }
	public int Ta_TypeB_1p { get; set; }
	public int Ta_TypeB_2p { get; set; }
	public int Ta_TypeC_1p { get; set; }
	public int Ta_TypeC_2p { get; set; }

	public int Key { get { return Ta_Id; } }
}

public class TaEvents : IDataList<TaEvent, int>
{
	public List<TaEvent> DataList { get; set; }
}
