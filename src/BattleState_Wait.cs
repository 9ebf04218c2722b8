using UnityEngine;

/// <summary>
/// This state wait for game start.
/// This is start state.
/// </summary>
public class BattleState_Wait : BattleState
{
	/// <summary>
	/// Idle start state; only logs when created.
	/// </summary>
	void Awake()
	{
		Debug.Log("BattleState_Wait");
	}
	// Use this for initialization
	void Start () 
	{
	}



}
