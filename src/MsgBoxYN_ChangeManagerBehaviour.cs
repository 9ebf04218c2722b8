/*
 * Asks the player to confirm changing or unselecting a manager at a position, and shows that
 * position's large icon above the base box's text.
 */
using UnityEngine;
using System;
public class MsgBoxYN_ChangeManagerBehaviour : MsgBoxYNBehaviour
{
	public UISprite m_TopIcon;

	protected string m_TopIconSprName = string.Empty;

	public virtual void Open(Action onClickYesBtnFunc, eChPosition pos, eManagerType type)
	{
		Open(onClickYesBtnFunc, pos, false);
	}

	public void Open(Action onClickYesBtnFunc, eChPosition pos, bool bUnselect)
	{
		// The icon name is stored before Open because Open calls Render, which applies it.
		m_TopIconSprName = Singleton<ResourceManager>.Instance.GetManagerBigIconSprName(pos);

		if (!bUnselect)
			Open(onClickYesBtnFunc, "ui_n_sc_change", "ui_n_info_select", "ui_n_sc_change");
		else
			Open(onClickYesBtnFunc, "ui_n_sc_unselect", "ui_n_info_unselect", "ui_n_sc_unselect");
	}

	protected override void Render()
	{
		base.Render();

		m_TopIcon.spriteName = m_TopIconSprName;
	}
}
