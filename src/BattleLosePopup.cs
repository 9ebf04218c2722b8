/*
 * Lose popup that stores a close callback, runs it after hiding itself, and saves its checkbox to
 * PlayerPrefs "StrengthMethod" as 1 or 0.
 */
using UnityEngine;

public class BattleLosePopup : MonoBehaviour
{
	public UICheckbox m_DontShowBtn;

	private System.Action m_ActClose;

	void Awake() {
		m_DontShowBtn.isChecked = false;
	}

	public void ShowLosePopup( System.Action ActionClose ) {
		m_ActClose = ActionClose;
	}

	void OnActivate() {
		PlayerPrefs.SetInt("StrengthMethod", m_DontShowBtn.isChecked ? 1 : 0);
	}

	void CloseBtnClick() {

		gameObject.SetActive(false);
		if (m_ActClose != null) {
			m_ActClose();
		}
	}
}
