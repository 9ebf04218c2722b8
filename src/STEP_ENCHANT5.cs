using UnityEngine;

// 강화 카드 리스트 화면
// 강화 카드 리스트 상단 정보바 강조
public class STEP_ENCHANT5 : TutorialState {

	void FixedUpdate()
	{
		if ( SingletonBehaviour<LoadSceneManager>.Instance.eLoadScene != eSCENE.MAIN_CARDMANAGE )
		{
			SingletonBehaviour<TutorialManager>.Instance.SetPossibleBG( Vector3.zero, 0f, 0f );
		}
		else
		{
			// The highlight at the origin measures 1140 by 640 (112+1024+4, 128+512). On other
			// scenes the size is zero.
			SingletonBehaviour<TutorialManager>.Instance.SetPossibleBG( Vector3.zero, ( 112 + 1024 + 4 ), ( 128 + 512 ) );
		}
	}

}
