using UnityEngine;

// 강화가능 재료 카드리스트 화면
public class STEP_ENCHANT8 : TutorialState {

}
