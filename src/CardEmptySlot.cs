using UnityEngine;

public class CardEmptySlot : MonoBehaviour {

	/// <summary>
	/// Index of this slot in the eleven-slot formation, set by Ground.AddSlot.
	/// </summary>
	public int slotNumber;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
