using UnityEngine;

/// <summary>
/// Starts the skill button with the enabled group hidden and the disabled group shown.
/// </summary>
public class CBattleSkillBtn : MonoBehaviour {

	public Transform	m_ParentEnable;
	public Transform	m_ParentDisable;

	private void Awake()
	{		
		m_ParentEnable.gameObject.SetActive(false);
		m_ParentDisable.gameObject.SetActive(true);
	}

	public void UpdateSkillBtn(User ActionOwner)
	{
		if(ActionOwner == Singleton<BattleInfo>.Instance.RivalPlayer)	return;
	}

	private bool IsValidSkill(User player, Card CardInfo)
	{
		return false;
	}
}
