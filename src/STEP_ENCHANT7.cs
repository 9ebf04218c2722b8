using UnityEngine;

// 강화할 카드 선택하면 나타나는 창  강화할 카드 선택 버튼 누른상태
public class STEP_ENCHANT7 : TutorialState {

}
