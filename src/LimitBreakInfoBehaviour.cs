/*
 * Lights the first cnt sprites in m_LimitBreakPoints and dims the rest; cnt 2 with five points
 * lights points 0 and 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class LimitBreakInfoBehaviour : MonoBehaviour
{
    public List<UISprite> m_LimitBreakPoints;

    public void SetLimitBreakCnt(int cnt)
    {
        for (int i = 0; i < m_LimitBreakPoints.Count; i++)
        {
            m_LimitBreakPoints[i].spriteName = cnt > i ? "limitBreak_point_sel" : "limitBreak_point_dis";
        }
    }
}
