using UnityEngine;

// END2 설명 띄운 상태 (ObjectUncontroller 회수 해줌) 누르면 게임시작
public class STEP_END_TUTORIAL2 : TutorialState 
{

}
