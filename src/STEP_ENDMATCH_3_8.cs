using UnityEngine;

// 보드 카드 리스트 화면. 설명 오른쪽 이동하였다
public class STEP_ENDMATCH_3_8 : TutorialState
{

}
