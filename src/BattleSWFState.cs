/*
 * Base class for battle SWF state components, sharing the protected m_fLocalTime field with
 * subclasses.
 */
using UnityEngine;

public class BattleSWFState : MonoBehaviour 
{
	protected float m_fLocalTime;
}

public class BattleSWFState_AttackEffect : BattleSWFState
{

}

public class BattleSWFState_BattleTurnWin : BattleSWFState
{
	
	void Start ()
	{
		
	}
	
	void EndSWFBattleTurnWin()
	{
		
	}
}
