using UnityEngine;

// 강화 버튼 눌림상태
// 강화 카드 가능한 필드로 쫌 가서 비슷한 카드 찾기 설명
public class STEP_ENCHANT6 : TutorialState {

	/// <summary>
	/// Hides this step whenever the card manage subscene is gone; checked every fixed step.
	/// </summary>
	void FixedUpdate()
	{
		Transform parent = SingletonBehaviour<TutorialManager>.Instance.transform.parent;
		Transform child = parent.Find( "SubScene_CardManage" );

		if ( null == child )
		{
			ShowState( false );
			return;
		}
	}

}
