/*
 * Sends a CS_Tutorial packet holding the manager's current step number through
 * NetworkManager.ReqSendMsg.
 */
using UnityEngine;

public class TT_Save : TT_Common
{
	public override void StartScript()
	{
        CS_Tutorial packet = new CS_Tutorial();
        packet.value = SingletonBehaviour<TutorialManager>.Instance.m_CurrentStep;

        SingletonBehaviour<NetworkManager>.Instance.ReqSendMsg(packet);
	}
}
