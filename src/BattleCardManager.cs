using System.Collections.Generic;

public class BattleCardManager : Singleton<BattleCardManager> {
	public Dictionary<eCARD_STATE, string> m_dicFSM;

	/// <summary>
	/// The handler table is filled once, when the singleton is built.
	/// </summary>
	public BattleCardManager () {
		SetStateMachine ();
	}

	/// <summary>
	/// Adding the same state twice makes Dictionary.Add throw, so each state may appear here only
	/// once.
	/// </summary>
	private void SetStateMachine () {
		m_dicFSM = new Dictionary<eCARD_STATE, string> ();
		
		// Each value is the handler name for the state; the names have to match the state handlers
		// exactly.
		m_dicFSM.Add (eCARD_STATE.STATE_UNSELECT, "CardState_Unselect"); // 카드 선택 대기 -> 카드 선택(메인, 서브, 예비)
		m_dicFSM.Add (eCARD_STATE.STATE_SELECT_MAIN, "CardState_Main"); // 메인 카드 -> 메인 체인지(서브 카드)
		m_dicFSM.Add (eCARD_STATE.STATE_SELECT_SUB, "CardState_Sub"); // 서브 카드 -> 서브 체인지(메인 카드)
		m_dicFSM.Add (eCARD_STATE.STATE_SELECT_BACKUP, "CardState_Backup"); // 예비 카드 -> 카드 몇 장을 가지고 있는지에 따라 예비 카드의 등장 방법이 바뀜
		m_dicFSM.Add (eCARD_STATE.STATE_ROTATE_BACKUP, "CardState_RotateBackup"); // 예비 카드 로테이션 -> 미선택 카드가 예비 위치에 있는 대기 상태
		m_dicFSM.Add (eCARD_STATE.STATE_AUTO_BACKUP_READY, "CardState_AutoBackup_Ready"); // 자동수비 발동 가능 상태
		m_dicFSM.Add (eCARD_STATE.STATE_AUTO_BACK, "CardState_AutoBack"); // 자동수비 -> 모든 카드가 죽었을 시 발동
		m_dicFSM.Add (eCARD_STATE.STATE_AI_BACKUP, "CardState_AIBackup"); // AI_예비 -> 해당 카드가 AI가 선택한 예비카드
		m_dicFSM.Add (eCARD_STATE.STATE_AI_MAIN, "CardState_AIMain"); // AI_메인
		m_dicFSM.Add (eCARD_STATE.STATE_AI_SUB, "CardState_AISub"); // AI_서브
	}

	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public void Initialize () {

	}
}
