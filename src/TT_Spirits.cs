/*
 * Parses the step's first two values as integers and stores them as the user's and the rival's
 * spirits on the manager. A non-integer value throws before either is assigned.
 */
using UnityEngine;

public class TT_Spirits : TT_Common
{
	public override void StartScript()
	{
        int UserSpirits = int.Parse(m_TutorialData.TT_TValue1);
        int RivalSpirits = int.Parse(m_TutorialData.TT_TValue2);

        SingletonBehaviour<TutorialManager>.Instance.UserPlayerSpirits = UserSpirits;
        SingletonBehaviour<TutorialManager>.Instance.RivalPlayerSpirits = RivalSpirits;
	}
}
