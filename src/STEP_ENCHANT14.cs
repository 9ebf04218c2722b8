using UnityEngine;

// YES 버튼 누른 상태 match 하러 가기 직전 상태
public class STEP_ENCHANT14 : TutorialState {

}
