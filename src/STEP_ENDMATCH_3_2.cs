using UnityEngine;

// 매치 끝부분 승리 팝업창 NO 누른 상태
public class STEP_ENDMATCH_3_2 : TutorialState 
{

}
