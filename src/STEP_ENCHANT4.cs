using UnityEngine;

// 4: 보드 카드 리스트 화면  강화 버튼을 누른 상태
public class STEP_ENCHANT4 : TutorialState {

}
