/*
 * Tutorial steps for the formation screen, most of them empty markers. The steps with code reach
 * into the card-manage subscene by walking Transform names down from the tutorial manager's
 * parent, and each one returns early while SubScene_CardManage is not loaded. They narrow input to
 * one target: leaving a single grid cell clickable, freezing the formation scroll panel, or
 * placing the highlight and arrow over the player's default card in the card list.
 */
using UnityEngine;

public class STEP_FORMAION1 : TutorialState
{
}

public class STEP_FORMAION10 : TutorialState
{

}

public class STEP_FORMAION11 : TutorialState
{

}

public class STEP_FORMAION12 : TutorialState
{

}

public class STEP_FORMAION13 : TutorialState
{
	void Awake()
	{
		Transform goMainSceneRoot = TutorialManager.Instance.transform.parent;
		// 서브씬이 로딩되었는지 확인한다.
		Transform transSubScene = goMainSceneRoot.Find("SubScene_CardManage");
		if(transSubScene == null)
		{
			return;
		}

		Transform transScrollGrid = transSubScene.Find("CardManagePanel").Find("FormationTap").
			Find("TopCtrlsParent").Find("ScrollPanel").Find("Grid").Find("1"); // 1행만

		// Disables the collider on every child of row 1 that has one; children without a collider
		// are left alone.
		foreach(Transform trGrid in transScrollGrid)
		{
			if(trGrid.GetComponent<BoxCollider>() != null)
			{
				trGrid.GetComponent<BoxCollider>().enabled = false;
			}
		}

		// MF1
		Transform transMF1 = transScrollGrid.Find("MF1");		
		// Turned back on after the loop, so MF1 is the only cell in row 1 that takes input.
		transMF1.GetComponent<BoxCollider>().enabled = true;
	}
}

public class STEP_FORMAION14 : TutorialState
{
	/// <summary>
	/// Repeated every physics step rather than once, so dragging is disabled as soon as the
	/// subscene appears.
	/// </summary>
	void FixedUpdate()
	{
		Transform goMainSceneRoot = TutorialManager.Instance.transform.parent;
		// 서브씬이 로딩되었는지 확인한다.
		Transform transSubScene = goMainSceneRoot.Find("SubScene_CardManage");
		if(transSubScene == null)
		{
			return;
		}

		// 드래그로 진형 위치 바뀌는 것 막기 위해
		Transform trFormationPanel = transSubScene.Find("CardManagePanel").Find("FormationTap").
			Find("TopCtrlsParent").Find("ScrollPanel");

		trFormationPanel.GetComponent<UIDraggablePanel>().enabled = false;
	}
}

public class STEP_FORMAION15 : TutorialState
{

}

public class STEP_FORMAION16 : TutorialState
{

}

public class STEP_FORMAION2 : TutorialState
{

}

public class STEP_FORMAION3 : TutorialState
{

}

public class STEP_FORMAION4 : TutorialState
{

}

public class STEP_FORMAION5 : TutorialState
{

}

public class STEP_FORMAION6 : TutorialState
{

}

public class STEP_FORMAION7 : TutorialState
{

}

public class STEP_FORMAION8 : TutorialState
{
	/// <summary>
	/// The step targets one of these two ids, depending on the player's DefaultCard.
	/// </summary>
	private const int c_nManCardId = 10121;	// 파이터
	private const int c_nWomanCardId = 10202;	// 가드
	
	private Transform m_ParentCardList;
	private Transform m_ParentScrollGrid;
	/// <summary>
	/// The local position used for both the highlight and the arrow; it is rebuilt from scratch on
	/// each FixedUpdate.
	/// </summary>
	private Vector3 m_ValidPos;

	void FixedUpdate()
	{
		Transform goMainSceneRoot = TutorialManager.Instance.transform.parent;
		// 서브씬이 로딩되었는지 확인한다.
		Transform transSubScene = goMainSceneRoot.Find("SubScene_CardManage");
		// The step stays hidden until the subscene exists and is shown again on the first physics
		// step where it does.
		if(transSubScene == null)
		{
			ShowState(false);
			return;
		}
		else
		{
			ShowState(true);
		}

		transSubScene = goMainSceneRoot.Find("SubScene_CardManage").Find("CardManagePanel");

		m_ParentCardList = transSubScene.GetComponent<CardManageMain>().m_CardListUI.transform;

		m_ParentScrollGrid = m_ParentCardList.Find("ScrollPanel").Find("Grid");

		// Starts from the grid's offset inside the card list, so adding a slot's local position
		// gives that slot's place relative to the card list's parent.
		m_ValidPos = m_ParentCardList.localPosition + m_ParentScrollGrid.localPosition;

		// If no matching undeployed card is found, this stays zero and the highlight sits at the
		// grid origin.
		Vector3 vLocalPos = Vector3.zero;
		// 각 Element마다 위치 조정
		foreach(Transform trSlotElement in m_ParentScrollGrid)
		{
			CardListUIContent comContent = trSlotElement.GetComponent<CardListUIContent>();

			// Card가 셋팅되었는지 확인
			if(comContent.CardInfo == null)
			{continue;}

			// 활성화 되있는지 확인.
			if(!comContent.gameObject.activeSelf)
			{continue;}

			// 해당 여자 파이터 카드 번호냐?
			if(SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.DefaultCard == (byte)eDEFAULTCARD.WOMAN && comContent.CardInfo.CharInfo.Ch_ID != c_nWomanCardId)
			{continue;}

			// 해당 남자 파이터 카드 번호냐?
			if(SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.DefaultCard != (byte)eDEFAULTCARD.WOMAN && comContent.CardInfo.CharInfo.Ch_ID != c_nManCardId)
			{continue;}

			// 덱에 등록되지 않은 카드?
			if(!comContent.IsDeployed)
			{
				// Only the first matching card that is not yet in the deck is used.
				vLocalPos = comContent.transform.localPosition;
				break;
			}
		}

		m_ValidPos += vLocalPos;

		TutorialManager.Instance.SetPossibleBG(m_ValidPos);
		
		GameObject goTTObj = TutorialManager.Instance.GetObject("TT_Arrow");

		if(goTTObj != null)
		{
			// Placed at the same spot as the highlight, offset 50 units along Vector3.back.
			goTTObj.transform.localPosition = m_ValidPos + Vector3.back * 50f;
		}
	}
}

public class STEP_FORMAION9 : TutorialState
{

}
