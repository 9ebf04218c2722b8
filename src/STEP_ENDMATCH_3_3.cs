using UnityEngine;

// 체인지 안된 스텝
public class STEP_ENDMATCH_3_3 : TutorialState 
{

}
