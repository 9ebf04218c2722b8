using UnityEngine;

public class EndlessScrollerItem : MonoBehaviour 
{
	public 	Transform mParentTrans;
	public	bool 	  mDestroyable;
	
	object mScrollerItemData;
    public object ScrollerItemData
	{
		get { return mScrollerItemData; }
		// Setting the data refreshes the row at once through the subclass's UpdateItemInfo.
		set { mScrollerItemData = value; UpdateItemInfo(mScrollerItemData); }
	}
	
	Transform mTrans;
	Vector3	  mPosition;
	Vector3	  mLocalPosition;
	EndlessScroller table;
	
	void Awake()
	{
		InitPosition();
	}
	// Use this for initialization
	void Start () 
	{
		InitPosition();
	}
	
	void InitPosition()
	{
		mTrans	= transform;
		mPosition = mTrans.position;
		mLocalPosition = mTrans.localPosition;
	}
	
	// Update is called once per frame
	void Update () 
	{
		UpdateTableItem();
	}
	
	
	void UpdateTableItem()
	{
		if( mParentTrans == null || mTrans == null ) return;
		
		// mParentTrans must carry an EndlessScroller.
		EndlessScroller scroller = mParentTrans.GetComponent<EndlessScroller>();
		
		Vector3 pos = mParentTrans.localPosition + mTrans.localPosition;
		
		// Parent-local y, so with cellHeight 100 a row becomes reusable above 200 or below -800.
		// Only the manager clears the flag again.
		if( pos.y > scroller.cellHeight * 2f || pos.y < scroller.cellHeight * -8f )
		{
			mDestroyable = true;
		}
	}
	
	public virtual void OnClick() {}
	
	public virtual void UpdateItemInfo(object data) {}
}
