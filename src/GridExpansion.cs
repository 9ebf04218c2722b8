using UnityEngine;

public class GridExpansion : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary> 입구 슬롯 왼쪽으로 치우쳐 주는 함수 </summary>
	public void init()
	{
	
		UIDragPanelContents[] contents = gameObject.GetComponentsInChildren<UIDragPanelContents>();
		for (int i = 0; i < contents.Length; ++i)
		{
			float tempY = contents[i].gameObject.transform.localPosition.y;
			float tempZ = contents[i].gameObject.transform.localPosition.z;
			// Moves every slot to x = 660 and keeps its y and z.
			contents[i].gameObject.transform.localPosition = new Vector3(660.0f, tempY, tempZ);
		}
	}


	/// <summary> 입구 슬롯 오픈 돼는거 </summary>
	public void setOpen()
	{
		opens(true);
	}

	/// <summary>입구 슬롯 분리 시키는거 </summary>
	/// <param name="flag"></param>
	private void opens(bool flag)
	{
		UIDragPanelContents[] contents = gameObject.GetComponentsInChildren<UIDragPanelContents>();
		foreach (UIDragPanelContents content in contents)
		{
			TweenPosition tweenPos = content.GetComponent<TweenPosition>();
			// Plays the tween forward to open and backward to close, then resets it; each slot
			// needs a TweenPosition.
			tweenPos.Play(flag);
			tweenPos.Reset();
		}
	}

	/// <summary>입구 슬롯 닫기</summary>
	public void setClose()
	{
		opens(false);
	}

}
