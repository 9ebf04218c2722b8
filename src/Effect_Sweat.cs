using UnityEngine;

/// <summary>
/// This empty Start hides the base Start, so the tween finished callback is never set here.
/// </summary>
public class Effect_Sweat : Effect_Base
{
    // Use this for initialization
    void Start()
    {
    }
}
