using UnityEngine;

// 보드 카드 리스트 화면
public class STEP_ENDMATCH_3_5 : TutorialState
{

}
