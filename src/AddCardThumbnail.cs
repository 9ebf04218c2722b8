using UnityEngine;

public class AddCardThumbnail : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    // 게임 데이터 유저 카드에 포함되어 있는 카드를 카드스크롤뷰에 출력
    public void AddCard( GameObject obj, int index, Card card)
    {
        // Reparenting keeps the world scale, so local scale and position are reset afterwards to
        // sit the thumbnail at its prefab size under this list.
        obj.transform.parent = this.transform;
        obj.transform.localScale = new Vector3(1f, 1f, 1f);
        obj.transform.localPosition = new Vector3(0f, 0f, 0f);
        obj.GetComponent<CardThumb>().setCard( index, card);
    }

}
