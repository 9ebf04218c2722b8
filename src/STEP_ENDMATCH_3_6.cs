using UnityEngine;

// 보드 카드 리스트 화면
// 체인지만 가능하다함 위치 보드카드 위치 이동
public class STEP_ENDMATCH_3_6 : TutorialState
{

}
