/*
 * Drives a vertical list that keeps a small pool of row objects for a possibly long data list.
 * Callers fill DataObjectList, then call StartEndlessScroll, which sizes the collider and bounds
 * and places the first ten rows. Each frame after that, UpdateTable finds the rows around the
 * scroller's position and gives missing data to items that EndlessScrollerItem has flagged as out
 * of view. New items are created only when none is free, and the scrollbar is kept in step both
 * ways.
 */
using UnityEngine;
using System.Collections.Generic;

public class EndlessScrollerManager : MonoBehaviour 
{
	Transform m_transform;
	public	UIPanel	   mPanel;
	
	public 	EndlessScroller scroller;
	
	public  UIScrollBar  ScrollBar;		// 바의 클래스
	public	GameObject PrefabObject;
	
	public 	float		cellWidth;
	public	float		cellHeight;
	public	float		cellPadiding;
	private float  		totalHeight;
	
	public	List<object> DataObjectList = new List<object>();
	
	public	List<EndlessScrollerItem> EndlessItemList = new List<EndlessScrollerItem>();
	
	private Transform mTransFirstTemp;
	private Transform mTransLastTemp;
	
	public bool mCalculatedBounds { get; set; }
    Bounds mBounds;
    public Bounds bounds
	{
		get
		{
			if( !mCalculatedBounds )
			{
				mCalculatedBounds = true;
				mBounds = NGUIMath.CalculateRelativeWidgetBounds2(scroller.transform, mTransFirstTemp, mTransLastTemp);
			}
			return mBounds;
		}
	}

    bool m_IgnoreCallbacks = false;
	
	float LastPositionY;
	bool Created = false;
	
	// Use this for initialization
	void Awake () 
	{
		m_transform = transform;
	}
	
	void Start () 
	{
		if( ScrollBar != null )
        {
		    ScrollBar.onChange += OnVerticalBar; 	// 스크롤바가 움직일때 이벤트 발생
            ScrollBar.alpha = 0f;
        }
	}
	
	public void AddScrollDataObjectList(object item)
	{
		DataObjectList.Add(item);
	}
	
	public void ClearScrollDataObjectList()
	{
		DataObjectList.Clear();
	}
	
	public void ClearScrollItemObjectList()
	{
		foreach (EndlessScrollerItem item in EndlessItemList) 
		{
			Destroy(item.gameObject);			
		}
		EndlessItemList.Clear();
	}
	
	public void ClearScrollItemObjectListDirect()	// 즉시 아이템 삭제
	{
		foreach (EndlessScrollerItem item in EndlessItemList) 
		{
			DestroyImmediate(item.gameObject);			
		}
		EndlessItemList.Clear();
	}
	
	public void AllClearEndlessScroll()
	{
        ClearScrollDataObjectList();
		ClearScrollItemObjectList();
        scroller.InitScroller();
        if( ScrollBar != null )
            ScrollBar.alpha = 0f;
	}
	
	public void StartEndlessScroll()
	{
		// 크기 측정용 recttransform( 바운딩 박스 )이 없다면 생성
		if( mTransFirstTemp == null )
		{
			GameObject goTemp = NGUITools.AddChild( gameObject, PrefabObject );
			goTemp.SetActive( false );
			mTransFirstTemp = goTemp.transform;
			mTransFirstTemp.name = "first rect";
		}
		if( mTransLastTemp == null )
		{
			GameObject goTemp = NGUITools.AddChild( gameObject, PrefabObject );
			goTemp.SetActive( false );
			mTransLastTemp = goTemp.transform;
			mTransLastTemp.name = "last rect";
		}

		// Markers sit at the first and last row using cellHeight alone, e.g. 5 rows of 100 put the
		// last at y -400; with an empty list it lands at +100.
		float x = 0f;
		float y = 0;
		mTransFirstTemp.localPosition = new Vector3( x, y, 0f );
		mTransLastTemp.localPosition = new Vector3( x, y - cellHeight * (DataObjectList.Count - 1), 0f );

        // Bounds are computed here and marked done, so the lazy getter keeps this result.
        mCalculatedBounds = true;
        mBounds = NGUIMath.CalculateRelativeWidgetBounds2(scroller.transform, mTransFirstTemp, mTransLastTemp);
		
		scroller.StartScroller();
		
		// The list is emptied without destroying its objects, so the first rows below are all
		// newly created.
		EndlessItemList.Clear();
		
		for( int i=0; i<10; i++)
		{
			if( i >= DataObjectList.Count )
				break;
			
			object item = DataObjectList[i];
			SetWordItem(item,i);
		}
		
		// Height counts padding above, between and below rows: 5 rows of 100 with padding 10 give
		// 560, and a centre of -280 + 50 = -230 puts the collider top half a cell above row 0.
		totalHeight 		= cellHeight * DataObjectList.Count + cellPadiding * (DataObjectList.Count+1) ;
		BoxCollider collider 	= scroller.collider as BoxCollider;
		collider.size 	 	= new Vector3(cellWidth,totalHeight,1);
		collider.center 	= new Vector3(0,totalHeight * -0.5f + cellHeight * 0.5f,-2);
		
		scroller.totalHeight = totalHeight;
		scroller.cellHeight  = cellHeight;
		
		Created = true;

		if( ScrollBar != null )
			ScrollBar.alpha = 1f;
        UpdateScrollBars();
    }
	
	void Update()
	{
		if( Created )
		{
			UpdateTable();
		}
	}
	
	public void UpdateTable()
	{
		float y = scroller.transform.localPosition.y;
		
		// Moves under half a unit since the last handled position are ignored; LastPositionY
		// changes only once rows are filled.
		if( Mathf.Abs( y - LastPositionY ) < 0.5f )
		{
			return;
		}
		// With cellHeight 100, padding 10 and y 350 this gives 3, so rows 2 to 10 are checked,
		// nine in all, clipped to the data range.
		int mCurrent = Mathf.FloorToInt(scroller.transform.localPosition.y / (cellHeight + cellPadiding));
		EndlessScrollerItem[] itembuttons;
		itembuttons = scroller.GetComponentsInChildren<EndlessScrollerItem>();
		
		for( int i = mCurrent - 1; i < mCurrent + 8; i++ )
		{
			if( i < 0 )
				continue;
			if( i > DataObjectList.Count - 1 )
				continue;
			
			object itemdata = DataObjectList[i];
			bool Created = false;
			bool fresh = true;
			// Rows match items by reference to the data object; fresh stays true only if no item
			// is currently flagged reusable.
			foreach (EndlessScrollerItem button in itembuttons) 
			{
				if( button.ScrollerItemData == itemdata )
				{
					Created = true;
				}
				if( button.mDestroyable )
				{
					fresh = false;
				}
			}
			
			if( Created == true )
				continue;
			else
			{
				// With nothing to reuse, UpdateAllDestroyableItem fills every missing row in the
				// window, creating new items, and this pass ends.
				if( fresh == true)
				{
					UpdateAllDestroyableItem();
					return;
				}
				SetWordItem(itemdata,i);
			}
		}
		LastPositionY = y;
		
		if( ScrollBar != null )
		{
			m_IgnoreCallbacks = true;
		    // With totalHeight 560, windowHeight 300 and y 130 the bar value is 0.5; the flag
		    // keeps OnVerticalBar from moving the scroller back.
		    ScrollBar.scrollValue = LastPositionY / (scroller.totalHeight - scroller.windowHeight);	// 스로우 디스턴스를 설정에 따라 나누어저서 스크롤 조정되도록함.
            m_IgnoreCallbacks = false;
		}
	}
	
	/// <summary>
	/// Same window scan as UpdateTable, but it places every missing row without first checking for
	/// reusable items.
	/// </summary>
	public void UpdateAllDestroyableItem()
	{
		float y = scroller.transform.localPosition.y;
		
		int mCurrent = Mathf.FloorToInt(scroller.transform.localPosition.y / (cellHeight + cellPadiding));
		EndlessScrollerItem[] itembuttons;
		itembuttons = scroller.GetComponentsInChildren<EndlessScrollerItem>();
		
		for( int i = mCurrent - 1; i < mCurrent + 8; i++ )
		{
			if( i < 0 )
				continue;
			if( i > DataObjectList.Count - 1 )
				continue;
			
			object itemdata = DataObjectList[i];
			bool Created = false;
			foreach (EndlessScrollerItem button in itembuttons) 
			{
				if( button.ScrollerItemData == itemdata )
				{
					Created = true;
				}
			}
			
			if( Created == true )
				continue;
			else
			{
				SetWordItem(itemdata,i);
			}
		}
		LastPositionY = y;
		
		if( ScrollBar != null )
		{
            m_IgnoreCallbacks = true;
		    ScrollBar.scrollValue = LastPositionY / (scroller.totalHeight - scroller.windowHeight);	// 스로우 디스턴스를 설정에 따라 나누어저서 스크롤 조정되도록함.
            m_IgnoreCallbacks = false;
		}

	}
	
	/// <summary>
	/// Reuses the first flagged item in EndlessItemList or creates one; setting ScrollerItemData
	/// refreshes it through UpdateItemInfo, and clearing mDestroyable blocks reuse until it scrolls
	/// out again.
	/// </summary>
	private void SetWordItem(object word, int i)
	{
		EndlessScrollerItem findscrollItem = GetDestroyableItem();
		
		GameObject go = null;
		if ( findscrollItem == null ) 
		{
			go = NGUITools.AddChild( scroller.gameObject, PrefabObject);
			findscrollItem = go.GetComponent<EndlessScrollerItem>();
			
			// 추가할때만 목록에 추가함.
			EndlessItemList.Add(findscrollItem);
		}

		go = findscrollItem.gameObject;

		// Rows step down by cellHeight plus padding, so row 3 with 100 and 10 sits at y -330.
		Vector3 localpos = new Vector3(  0f,  i * -(cellHeight + cellPadiding),   0f );
		go.transform.localPosition = localpos;
		go.name = "ScrollItem " + i;
		
		findscrollItem.ScrollerItemData = word;
		
		findscrollItem.mParentTrans = scroller.transform;
		findscrollItem.mDestroyable = false;
	}
	
	private void ForceSetWordItem(GameObject ForceObject, object word, int i)
	{
		EndlessScrollerItem findscrollItem = ForceObject.GetComponent<EndlessScrollerItem>();

		Vector3 localpos = new Vector3(  0f,  i * -(cellHeight + cellPadiding),   0f );
		
		ForceObject.transform.localPosition = localpos;
		ForceObject.name = "ScrollItem " + i;
		
		findscrollItem.ScrollerItemData = word;
		
		findscrollItem.mParentTrans = scroller.transform;
		findscrollItem.mDestroyable = false;
	}
	
	public EndlessScrollerItem GetDestroyableItem()
	{
		foreach (EndlessScrollerItem item in EndlessItemList) 
		{
			if( item.mDestroyable )
				return item;
		}
		return null;
	}
	
	private void OnVerticalBar(UIScrollBar sb) 
	{ 
		if( ScrollBar != null && !m_IgnoreCallbacks )
		{
			MoveSetScrollRate(ScrollBar.scrollValue);
		}
	}

	/// <summary>
	/// Derives bar size and value from the cached bounds against the panel clip, widened by any
	/// soft clip edges.
	/// </summary>
	private void UpdateScrollBars()
	{
        Bounds b = mBounds;
		Vector2 min = b.min;
		Vector2 max = b.max;

		if( mPanel.clipping == UIDrawCall.Clipping.SoftClip )
		{
			Vector2 soft = mPanel.clipSoftness;
			min -= soft;
			max += soft;
		}
		
		if( ScrollBar != null && max.y > min.y)
		{
			Vector4 clip = mPanel.clipRange;
			float hExtents = clip.w * 0.5f;
			
			// imin is the content hidden below the view and imax the content above it, as
			// fractions of its height: with 1000 tall, 600 below and 200 above, the bar size is
			// 0.2 and the value 0.25.
			float imin = clip.y - hExtents - min.y;
			float imax = max.y - hExtents - clip.y;
			float omax = max.y - min.y;
			
			imin = Mathf.Clamp01(imin / omax);
			imax = Mathf.Clamp01(imax / omax);

			float sum = imin + imax;

	        
	        m_IgnoreCallbacks = true;
	        ScrollBar.barSize = 1f - sum;
		    ScrollBar.scrollValue = sum > 0.001f ? 1f - imin / sum : 0f;
            m_IgnoreCallbacks = false;
		}

        // The bar is shown only when the content is taller than the clip area.
        if( ScrollBar != null )
            ScrollBar.alpha = bounds.size.y > mPanel.clipRange.w ? 1f : 0f;
	}
	
	public void MoveSetScrollRate( float fRateY )
	{
		scroller.SetRatePosititon( fRateY );
	}
}
