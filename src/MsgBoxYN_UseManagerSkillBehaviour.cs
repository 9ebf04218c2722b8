/*
 * Asks whether to use a manager's skill. Open hides the box for positions that are not manager
 * positions. Otherwise it stores the position and type, sets the big icon sprite name and calls
 * the base Open with text keys. Render finds the manager slot for the stored position and type and
 * shows the card's main skill with the card and skill levels. It hides the box if the slot or its
 * card is missing.
 */
using UnityEngine;

public class MsgBoxYN_UseManagerSkillBehaviour : MsgBoxYN_ChangeManagerBehaviour {
	public SkillInfoBehaviour	m_SkillInfo;

	private eChPosition	m_Position;
	private eManagerType	m_Type;


	//-------------------------------------------------------------------
	public override void Open( System.Action onClickYesBtnFunc, eChPosition pos, eManagerType type)
	{
		if ( eChPositionExt.IsManager( pos) == false)
		{
			gameObject.SetActive( false);
			return;
		}

		m_Position	= pos;
		m_Type		= type;

		m_TopIconSprName = Singleton<ResourceManager>.Instance.GetManagerBigIconSprName( pos);
		Open( onClickYesBtnFunc, "ui_n_sc_use_skill", null, "ui_n_button_use");
	}
	//-------------------------------------------------------------------
	protected override void Render ()
	{
		base.Render ();

		ManagerSlotInfo slot = Singleton<ManagementManager>.Instance.GetSlot( m_Position, m_Type);
		if (slot == null || slot.SlotCard == null)
		{
			gameObject.SetActive( false);
			return;
		}

		// 정보 입력
		m_SkillInfo.SetSkill(	SingletonBehaviour<DBManager>.Instance.GetSkill( slot.SlotCard.CharInfo.Skill_Main_ID),
								slot.SlotCard.Lv,
								slot.SlotCard.MainSkLv);
	}
	//-------------------------------------------------------------------


}
