/*
 * Sets the log start, end and hide positions and the log spacing after the User base constructor
 * runs.
 */
using UnityEngine;

public class Player : User
{
	public Player()
		:base()
	{
		m_fLogStartPos[0] = -300f;
		m_fLogStartPos[1] = -305f;
		m_fLogEndPos[0] = 0f;
		m_fLogEndPos[1] = -305f;
		m_fEndHidePosY = -40f;
		m_fLogSpace = 30f;
    }
}
