using UnityEngine;

// 강화하기 버튼을 누른상태
public class STEP_ENCHANT12 : TutorialState {

}
