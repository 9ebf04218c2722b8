/*
 * Extension methods for NGUI's UIGrid that lay out, walk and scroll a grid's children inside the
 * nearest parent UIDraggablePanel. Sort and the walkers take children in the order returned by
 * Util.GetAlphaOrderChilds, except ForEach, which uses plain GetChild order. Adjust and both
 * SetFocus overloads compute an offset and move the panel either with a SpringPanel or with
 * MoveRelative. In spring mode the optional callback runs when the spring finishes; otherwise it
 * runs at once. SetPosCenter calls Reposition first and then shifts the grid so its counted
 * children are centred on a given point.
 */
using UnityEngine;
using System.Collections.Generic;
public static class UIGridExt 
{
	public static void Sort(this UIGrid grid, System.Comparison<Transform> sortFunc)
	{
		Transform myTrans = grid.transform;
		int x = 0;
		int y = 0;
		
		List<Transform> list = new List<Transform>();
		List<Transform> childs = Util.GetAlphaOrderChilds(myTrans);
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform ts = childs[i];
			if (ts == null)
				continue;
			
			// With hideInactive off, inactive children are kept too, and they are positioned like
			// any other child.
			if (grid.hideInactive == false || NGUITools.GetActive(ts.gameObject))
			{
				list.Add(ts);
			}
		}
		
		list.Sort(sortFunc);
		
		for (int i = 0, imax = list.Count; i < imax; ++i)
		{
			Transform trans = list[i];
			
			if (!NGUITools.GetActive(trans.gameObject) && grid.hideInactive) continue;
			
			float z = trans.localPosition.z;
			// Cells are placed by the running x/y counters. Example: Horizontal, maxPerLine 3,
			// cellWidth 100, cellHeight 50. The fifth item reaches x=1, y=1 and lands at (100,
			// -50, z). Vertical swaps the counters between the axes. The existing z is kept.
			trans.localPosition = (grid.arrangement == UIGrid.Arrangement.Horizontal) ?
				new Vector3(grid.cellWidth * x, -grid.cellHeight * y, z) :
				new Vector3(grid.cellWidth * y, -grid.cellHeight * x, z);
			
			// When maxPerLine is 0 or less the counter never wraps, so every item goes on one
			// line.
			if (++x >= grid.maxPerLine && grid.maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}		
		
		// The panel origin is reset after the children move, so later drags start from the new
		// layout.
		UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(grid.gameObject);
		if (drag != null)
			drag.ResetPositionOrigin();
		
	}
	
	public static void ForEach(this UIGrid grid, System.Action<Transform> doFunc, bool isForce = false)
	{
		Transform myTrans = grid.transform;
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform ts = myTrans.GetChild(i);
			if (ts == null)
				continue;
			
			if (grid.hideInactive == false || isForce || NGUITools.GetActive(ts.gameObject))
			{
				doFunc(ts);
			}
		}
	}

	/// <summary>
	/// Children are visited until the predicate returns true; the remaining children are skipped.
	/// </summary>
	public static void ForEachWithBreak(this UIGrid grid, System.Predicate<Transform> doFunc, bool isForce = false)
	{
		Transform myTrans = grid.transform;
		List<Transform> childs = Util.GetAlphaOrderChilds(myTrans);
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform ts = childs[i];
			if (ts == null)
				continue;
			
			if (grid.hideInactive == false || isForce || NGUITools.GetActive(ts.gameObject))
			{
				if (doFunc(ts))
					break;
			}
		}		
	}
	
	// -- 세로로 이동할때 필요한 조건
	// 다음, 이전 움직여야 하는 Object가 Drag 베이스가 되는 Scroll Button에 걸리면 움직이지 않음
	public static GameObject Adjust(this UIGrid grid, bool isForceSpringEff = false, AdjustCriterionInfo adjustInfo = null, System.Action<GameObject> onFinishedFunc = null)
	{
		UIDraggablePanel panel = NGUITools.FindInParents<UIDraggablePanel>(grid.gameObject);
		if (panel == null)	return null;	// -- 움직일 패널이 없는경우 그냥 리턴

		Transform myTrans = grid.transform;
		Vector4 range = panel.panel.clipRange;
		// The x part is the clip offset from the panel's stored origin. y stays 0, and z is copied
		// from each child, so z never adds to the distance.
		Vector3 curPos = new Vector3(range.x - panel.OriginCr.x, 0f);
		Vector3 moveTargetPos = Vector3.zero;
		float  moveDist = float.MaxValue;
		GameObject curObj = null;
		
		List<Transform> childs = Util.GetAlphaOrderChilds(myTrans);
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform ts = childs[i];
			if (!NGUITools.GetActive(ts.gameObject) && grid.hideInactive)
				continue;
			curPos.z = ts.localPosition.z;
			
			// distVec is both the measure of closeness and the shift that would bring this child
			// to the reference point. The closest child wins.
			Vector3 distVec = curPos - ts.localPosition;
			float magnit = distVec.magnitude;
			
			if (adjustInfo != null &&
			    adjustInfo.prevObj == ts.gameObject && 
			    magnit >= adjustInfo.baseDistForMove &&
			    !((adjustInfo.isLeftMost && distVec.x < 0f) || // -- 가장 좌측이면서 벽에 붙어 있는 Obj를 또 붙이려고 하는경우
			      (adjustInfo.isRightMost && distVec.x > 0f)))	// -- 가장 우측이면서 벽에 붙어 있는 Obj를 또 붙이려고 하는경우
			{
				// -- adjustInfo 가 있을때 이전에 찍었던 Obj와 범위 이내 거리라면 스킵
				continue;
			}
			
			if (moveDist > magnit)
			{
				moveDist = magnit;
				moveTargetPos = distVec;
				curObj = ts.gameObject;
			}
		}
		
		// If nothing qualified, curObj stays null and the offset stays zero, so the callback still
		// runs and receives null.
		if (moveTargetPos.magnitude > 0.001f)
		{
			if (panel.dragEffect == UIDraggablePanel.DragEffect.MomentumAndSpring || isForceSpringEff)
			{
				// -- 스프링
				panel.currentMomentum = Vector3.zero;
				
				// Momentum is cleared first so leftover drag velocity does not fight the spring.
				// The spring strength is 13.
				SpringPanel spring = SpringPanel.Begin(panel.gameObject, panel.transform.localPosition + moveTargetPos, 13f);
				
				if (onFinishedFunc != null)
					spring.onFinished = delegate() { onFinishedFunc(curObj); };
			}
			else
			{
				// -- 선형 이동
				panel.MoveRelative(moveTargetPos);
				if (onFinishedFunc != null)
					onFinishedFunc(curObj);
			}
			
			panel.UpdateScrollbars(true);
		}
		else
		{
			if (onFinishedFunc != null)
				onFinishedFunc(curObj);
		}
		
		// The returned object is the one snapped to, or null when no child was eligible.
		return curObj;
	}
	
	public static void SetFocus(this UIGrid grid, int lineIdx)
	{
		UIDraggablePanel panel = NGUITools.FindInParents<UIDraggablePanel>(grid.gameObject);
		if (panel == null)	return;	// -- 움직일 패널이 없는경우 그냥 리턴
		
		Vector2 dragVec = Vector2.zero;
		// The drag amount is lineIdx / (maxPerLine - 1). Example: maxPerLine 5 and lineIdx 2 give
		// 0.5. With maxPerLine of 1 or less it stays 0, the start of the panel.
		if (grid.maxPerLine > 1)
		{
			if (grid.arrangement == UIGrid.Arrangement.Horizontal)
				dragVec.x = (float) lineIdx / (grid.maxPerLine-1);
			else
				dragVec.y = (float) lineIdx / (grid.maxPerLine-1);
		}
		
		panel.SetDragAmount(dragVec.x, dragVec.y, false);
		panel.SetDragAmount(dragVec.x, dragVec.y, true);
	}
		
	public static void SetFocus(this UIGrid grid, GameObject obj, bool bSpring = false, System.Action onFinishedFunc = null)
	{
		UIDraggablePanel panel = NGUITools.FindInParents<UIDraggablePanel>(grid.gameObject);
		if (panel == null)	return;	// -- 움직일 패널이 없는경우 그냥 리턴
		
		Bounds bounds = panel.bounds;
		Vector4 range = panel.panel.clipRange;	
		// The target x is the clip centre minus the left edge of the bounds plus half the clip
		// width. y is copied from obj and z is zeroed, so the move is horizontal only. Example:
		// clip x 0, bounds.min.x -200, width 400 gives target 0, so obj at x 300 moves -300.
		Vector3 curPos = new Vector3(range.x - (bounds.min.x + range.z * 0.5f), obj.transform.localPosition.y);
		Vector3 moveTargetPos = curPos - obj.transform.localPosition;
		moveTargetPos.z = 0f;
		
		if (moveTargetPos.magnitude > 0.001f)
		{				
			if (bSpring)
			{
				// -- 스프링
				SpringPanel spring = SpringPanel.Begin(panel.gameObject, panel.transform.localPosition + moveTargetPos, 13f); 
				
				if (onFinishedFunc != null)
					spring.onFinished = delegate() { onFinishedFunc(); };
			}
			else
			{
				// -- 선형 이동
				panel.MoveRelative(moveTargetPos);
				if (onFinishedFunc != null)
					onFinishedFunc();
			}
		}
		else
		{
			if (onFinishedFunc != null)
				onFinishedFunc();
		}
		
		panel.UpdateScrollbars(true);
	}
	
	public static void SetPosCenter(this UIGrid grid)
	{
		SetPosCenter(grid, Vector3.zero);
	}
	
	public static void SetPosCenter(this UIGrid grid, Vector3 defaultPos)
	{
		grid.Reposition();
		
		int i = 0;
		Transform t = grid.transform;
		// Children are counted with activeSelf, unlike Sort, which uses NGUITools.GetActive.
		for (int x = 0; x < t.childCount; ++x)
		{
			Transform c = t.GetChild(x);
			if (c == null)
				continue;

			if (grid.hideInactive == false || c.gameObject.activeSelf)
				++i;
		}
		
		// With zero or one counted child, defaultPos is used unchanged.
		if (i <= 1)
		{
			t.localPosition = defaultPos;
		}
		else
		{
			Vector3 v = defaultPos;
			
			// Example: 4 children, cellWidth 100. x shifts by -50 × 3 = -150, so cells at 0–300
			// span -150 to 150. Vertical adds instead, because rows run toward negative y.
			if (grid.arrangement == UIGrid.Arrangement.Horizontal)
				v.x -= grid.cellWidth / 2f * (i - 1);
			else if (grid.arrangement == UIGrid.Arrangement.Vertical)
				v.y += grid.cellHeight / 2f * (i - 1);	
			
			t.localPosition = v;
		}
	}
}
