using UnityEngine;
using ICSharpCode.SharpZipLib.Core;


/// <summary>
/// 라이벌 플레이어 카드.
/// </summary>
public class RivalPlayerCard : BattleCard
{
	public override	void	Awake()
	{
		base.Awake();
	}
	
}
