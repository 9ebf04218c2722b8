using UnityEngine;

// 매치 끝부분 승리 팝업창 YES 누른 상태
public class STEP_ENDMATCH_3_1 : TutorialState 
{

}
