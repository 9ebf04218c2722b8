using UnityEngine;

// 카드 팩 화면임이. Nature 버튼을 누른상태
public class STEP_ENCHANT2 : TutorialState {

}
