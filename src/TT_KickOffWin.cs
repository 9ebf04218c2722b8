/*
 * Sets the manager's KickOffWin to true when the first value parses as 1 and false for any other
 * integer. It then sets SetKickOffWin to true.
 */
using UnityEngine;

public class TT_KickOffWin : TT_Common
{
	public override void StartScript()
	{
        int nWin = int.Parse(m_TutorialData.TT_TValue1);

        SingletonBehaviour<TutorialManager>.Instance.KickOffWin = (nWin == 1);
        SingletonBehaviour<TutorialManager>.Instance.SetKickOffWin = true;
	}
}
