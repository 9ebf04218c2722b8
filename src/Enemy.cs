/*
 * Enemy user whose log entries slide from x 300 to 0 at y 305.
 */
using UnityEngine;

public class Enemy : User 
{
	public Enemy()
	{
		//log
		m_fLogStartPos[0] = 300f;
		m_fLogStartPos[1] = 305f;
		m_fLogEndPos[0] = 0f;
		m_fLogEndPos[1] = 305f;
		m_fEndHidePosY = 40f;
		m_fLogSpace = -30f;
	}	
}
