using UnityEngine;

// 체인지가 안돼서 춍전하기 YESnNO 누른 스텝
public class STEP_ENDMATCH_3_4 : TutorialState 
{

}
