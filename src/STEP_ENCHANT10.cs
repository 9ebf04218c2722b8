/*
 * Each physics tick, points the tutorial highlight and arrow at the first active, undeployed,
 * non-manager card in the card-management grid. Awake caches the card list and its grid, and
 * FixedUpdate adds the list, grid and card local positions together. If SubScene_CardManage is
 * missing, it calls ShowState(false) and returns.
 */
using UnityEngine;

// CardListUIContent 클릭한 상태임
public class STEP_ENCHANT10 : TutorialState {

	Transform m_ParentCardList;
	Transform m_ParentScrollGrid;
	
	// 강화하는 장착가능한 카드가 있는 보드카드리스트 위치
	Vector3 m_ValidPos;

	void Awake()
	{
		Transform parent = SingletonBehaviour<TutorialManager>.Instance.transform.parent;
		Transform child = parent.Find("SubScene_CardManage").Find("CardManagePanel");
		m_ParentCardList = child.GetComponent<CardManageMain>().m_CardListUI.transform;
		m_ParentScrollGrid = m_ParentCardList.Find("ScrollPanel").Find("Grid");
	}
	
	void FixedUpdate()
	{
		Transform parent = SingletonBehaviour<TutorialManager>.Instance.transform.parent;
		Transform child = parent.Find( "SubScene_CardManage" );

		if ( null == child )
		{
			ShowState( false );
			return;
		}

		// 보드카드리스트 위치 + 그리드 위치
		m_ValidPos = m_ParentCardList.localPosition + m_ParentScrollGrid.localPosition;

		Vector3 tempMovingDistanceVector3 = Vector3.zero;

		foreach( Transform onePanelTransform in m_ParentScrollGrid )
		{
			CardListUIContent kCardInfo = onePanelTransform.GetComponent<CardListUIContent>();

			if ( kCardInfo.CardInfo == null ) continue;
			
			if ( !kCardInfo.gameObject.activeSelf ) continue;

			if ( !kCardInfo.IsDeployed && !eChPositionExt.IsManager ( kCardInfo.CardInfo.CharInfo.Ch_Position ) )
			{
				tempMovingDistanceVector3 = kCardInfo.transform.localPosition;
				break;
			}
		}
		// If no card qualifies, the offset stays zero, so the highlight sits at the list plus grid
		// position.
		m_ValidPos += tempMovingDistanceVector3;
		
		SingletonBehaviour<TutorialManager>.Instance.SetPossibleBG(m_ValidPos);
		
		GameObject ArrowObject = SingletonBehaviour<TutorialManager>.Instance.GetObject("TT_Arrow");
		if (ArrowObject != null)
		{
			// The arrow is placed 50 units along negative z from the highlighted position.
			ArrowObject.transform.localPosition = m_ValidPos + Vector3.back * 50f;
		}
	}
}
