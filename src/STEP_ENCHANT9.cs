using UnityEngine;

// 3, 6, 9 강화 재료로 선택 가능한 카드
// 강화가능 재료 리스트
// 강화 버튼을 누른 상태
public class STEP_ENCHANT9 : TutorialState {

}
