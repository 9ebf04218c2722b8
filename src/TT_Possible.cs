/*
 * Sets the SetPossibleBG area from four invariant-culture values in the step data: centre x,
 * centre y, width and height, all at z -1.
 */
using UnityEngine;

public class TT_Possible : TT_Common
{
	public override void StartScript()
	{
        // For example, the values "0", "-50", "200" and "80" give a 200 by 80 area centred at (0,
        // -50).
        float XPos = float.Parse(m_TutorialData.TT_TValue1, System.Globalization.CultureInfo.InvariantCulture);
        float YPos = float.Parse(m_TutorialData.TT_TValue2, System.Globalization.CultureInfo.InvariantCulture);
        float Width = float.Parse(m_TutorialData.TT_TValue3, System.Globalization.CultureInfo.InvariantCulture);
        float Height = float.Parse(m_TutorialData.TT_TValue4, System.Globalization.CultureInfo.InvariantCulture);

        Vector3 CenterPos = new Vector3(XPos, YPos, -1f);
        SingletonBehaviour<TutorialManager>.Instance.SetPossibleBG(CenterPos, Width, Height);
	}
}
