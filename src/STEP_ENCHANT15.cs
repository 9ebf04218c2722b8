using UnityEngine;

// 서버 MSG 도착을 의미함
public class STEP_ENCHANT15 : TutorialState {

}
