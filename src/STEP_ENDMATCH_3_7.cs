using UnityEngine;

// 보드 카드 리스트 화면
// 기력 부족하다 설명후 누른 상태
public class STEP_ENDMATCH_3_7 : TutorialState
{

}
