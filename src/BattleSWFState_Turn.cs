/*
 * A turn SWF state that only logs its name on wake.
 */
using UnityEngine;

public class BattleSWFState_Turn : BattleSWFState
{
    void Awake()
    {
        Debug.Log("BattleSWFState_Turn");
    }

    void Start()
    {
    }

    void EndSWFAction()
    {
    }
}
