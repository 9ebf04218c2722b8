using UnityEngine;

// 보드 카드 리스트 화면. 설명 창 이동하였다
// 확인
public class STEP_ENDMATCH_3_9 : TutorialState
{

}
