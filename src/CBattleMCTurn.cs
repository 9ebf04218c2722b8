/*
 * Caches three named child MovieClips of the turn SWF in private fields once the SWF has loaded.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.swf;
using pumpkin.events;

public class CBattleMCTurn : BasePumpkinBehaviour
{
    MovieClip m_MC_Turn_Num;
    MovieClip m_MC_Turn_Left;
    MovieClip m_MC_Turn_Right;

    void Awake()
    {
	}

    public override void OnStart()
    {
        base.OnStart();

        m_MC_Turn_Num = root.getChildByName<MovieClip>("turn_num");
        m_MC_Turn_Left = root.getChildByName<MovieClip>("turn_left");
        m_MC_Turn_Right = root.getChildByName<MovieClip>("turn_right");
    }

    public void SetImage()
    {
    }
}
