using UnityEngine;

// 카드 팩 화면임. Nature1 버튼 누른 상태
public class STEP_ENCHANT3 : TutorialState {

}
