using UnityEngine;

// 강화재료로 넣을 카드를 선택하였다.
public class STEP_ENCHANT11 : TutorialState {

}
