/*
 * Keeps one attacker GameObject and three target GameObjects glued to four named SWF card clips.
 * OnStart looks the clips up once the SWF is ready, and FixedUpdate then copies their positions
 * onto the Unity objects on every physics step.
 */
using UnityEngine;
using pumpkin.swf;
using pumpkin.display;
using pumpkin.events;

public class CBattleMCFightDef3 : CBattleMCFight
{
	public CBattleMCFightDef3()
		: base()
	{

	}

    public override void OnStart()
    {
        base.OnStart();

        // The four child names must exist in the SWF; FixedUpdate reads these fields without
        // checking for null.
        m_DO_Attack = (DisplayObject)root.getChildByName<DisplayObject>("mc_topCard1");
        m_DO_Defense1 = (DisplayObject)root.getChildByName<DisplayObject>("mc_bottomCard1");
        m_DO_Defense2 = (DisplayObject)root.getChildByName<DisplayObject>("mc_bottomCard2");
        m_DO_Defense3 = (DisplayObject)root.getChildByName<DisplayObject>("mc_bottomCard3");

        SetPointCallBack();
    }

    void FixedUpdate()
    {
        // The attacker sits 9 units past the panel depth and the defenders 5 units past it, e.g.
        // depth 10 gives z 19 and z 15.
        Vector3 vPosAtk = Vector3.forward * SWFPanelManager.Instance.m_PanelDepthZ + Vector3.forward * 9.0f;
        Vector3 vPosDef = Vector3.forward * SWFPanelManager.Instance.m_PanelDepthZ + Vector3.forward * 5.0f;

        // SWF y grows downward, so y is negated; m_fCenterPosX shifts every card horizontally by
        // the same amount.
        m_AtkObject.transform.localPosition = Vector3.right * m_DO_Attack.x + Vector3.up * -m_DO_Attack.y + Vector3.right * m_fCenterPosX;
        m_AtkObject.transform.localPosition += vPosAtk;

        m_arTargetObject[0].transform.localPosition = Vector3.right * m_DO_Defense1.x + Vector3.up * -m_DO_Defense1.y + Vector3.right * m_fCenterPosX;
        m_arTargetObject[0].transform.localPosition += vPosDef;

        m_arTargetObject[1].transform.localPosition = Vector3.right * m_DO_Defense2.x + Vector3.up * -m_DO_Defense2.y + Vector3.right * m_fCenterPosX;
        m_arTargetObject[1].transform.localPosition += vPosDef;

        m_arTargetObject[2].transform.localPosition = Vector3.right * m_DO_Defense3.x + Vector3.up * -m_DO_Defense3.y + Vector3.right * m_fCenterPosX;
        m_arTargetObject[2].transform.localPosition += vPosDef;
    }
}
