/*
 * Keeps a stone's selection state apart from any list cell. When TargetContent is bound, each
 * change is pushed to that cell. The static IsImmediatelyApply switch is shared by all instances:
 * when it is false, only the stored values change, and a cell picks them up on its next Render.
 */
using UnityEngine;

public class SpiritStoneListUIContentData {
	public SpiritStoneListUIContent TargetContent { get; set; }
	
	private static bool m_IsImmediatelyApply = true;
	public static bool IsImmediatelyApply {
		get { return m_IsImmediatelyApply; }
		set { m_IsImmediatelyApply = value; }
	}
	
	private int m_SelectNum;
	public int SelectNum {
		get{ return m_SelectNum; }
		set {
			m_SelectNum = value;
			if( IsImmediatelyApply && TargetContent != null ){
				TargetContent.SelectNum = value;
			}
			
			// Any nonzero number marks the stone used and zero clears it, even if the IsUsed
			// setter started the call.
			m_IsUsed = ( value != 0 );
		}
	}
	
	private bool m_IsDeployed;
	public bool IsDeployed {
		get {
			return m_IsDeployed;
		}
		set {
			m_IsDeployed = value;
			if( IsImmediatelyApply && TargetContent != null ){
				TargetContent.IsDeployed = value;
			}
		}
	}
	
	private bool m_IsUsed;
	public bool IsUsed {
		get{ return m_IsUsed; }
		set {
			m_IsUsed = value;
			if( value == false ){
				// This nested call also pushes 0 to the cell before the cell receives IsUsed
				// itself.
				SelectNum = 0;   // false の場合はコンテンツの登録(合成or分解)を解除する
			}
			if( IsImmediatelyApply && TargetContent != null ){
				TargetContent.IsUsed = value;
			}
		}
	}
	
	public SpiritStoneListUIContentData( int selectNum = 0, bool isDeployed = false, SpiritStoneListUI.eSortCategory printCategory = SpiritStoneListUI.eSortCategory.ELEMENT, bool isUsed = false ) {
		// Fields are written directly so that nothing is pushed to a cell during construction.
		TargetContent = null;
		m_SelectNum   = selectNum;
		m_IsDeployed  = isDeployed;
		m_IsUsed      = isUsed;
	}
}
