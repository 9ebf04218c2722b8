/*
 * A GameList page with no list logic of its own; it only overrides the back-button handler to
 * return to the main menu.
 */
using UnityEngine;

/// <summary>
/// 2014.10.23
/// GameListNOTHING.cs
/// 아이템 리스트 정보가 없을 때, 보여지는 컨텐츠 화면을 구현한 클래스.
/// </summary>
public class GameListNOTHING : GameList
{
	#region ▶Constructor Member Variables

	#endregion

	#region ▶Custom Member Variables.

	#endregion

	#region ▶Save Member Variables

	#endregion

	#region ▶Properties

	#endregion

	#region ▶Initial Method

	#endregion

	#region ▶SetMethod

	#endregion

	#region ▶GetMethod

	#endregion

	#region ▶ActionMethod
	#endregion

	#region ▶System Method

	#endregion

	#region ▶Call EventListner Methods

	#endregion

	#region ▶Interface Methods

	#endregion

	#region ▶Coroutine Method.

	#endregion

	/// <summary>
	/// Replaces the inherited back handling; the base version is not called.
	/// </summary>
	public override void MainBackBtnClick()
	{
		// MenuMain.instance must already exist, because it is used without a null check.
		MenuMain.instance.onGoToMain();
	}
}
