using UnityEngine;

// END1 설명 띄운 상태 (ObjectUncontroller 붙여줌) 누르면 END2 창뜸
public class STEP_END_TUTORIAL1 : TutorialState 
{

}
