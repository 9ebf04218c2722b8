/*
 * Parents a slot under this ground at the local origin, scales it to 104 units, draws it at depth
 * 4 and tags it with its index.
 */
using UnityEngine;

public class Ground : MonoBehaviour 
{
	void Start () {
	}
	
	void Update () {
	
	}

	public void AddSlot(GameObject obj, int number){
		obj.transform.parent = this.transform;
		obj.transform.localScale = new Vector3 (104, 104, 1);
		obj.transform.localPosition = new Vector3 (0, 0, 0);
		obj.GetComponent<UISprite> ().depth = 4;
		obj.GetComponent<CardEmptySlot> ().slotNumber = number;
	}
}
