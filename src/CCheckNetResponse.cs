/*
 * Watches the network manager's list of requests still awaiting a reply. Once that list has stayed
 * non-empty for more than 15 seconds of fixed-step time, it clears the list. It then opens the
 * error box with a callback that reinitializes the network manager and loads the login scene.
 * OpenMsgBox limits this to one box per enable period, since only OnEnable and OnDisable reset it.
 */
using UnityEngine;

public class CCheckNetResponse : MonoBehaviour
{
    public const float c_fServerDelayTime = 15.0f;
    public MsgBoxYNBehaviour m_NetExceptionMsgBox;

    private float fLocalTime = 0f;
    private bool OpenMsgBox = false;

    void OnEnable()
    {
        fLocalTime = 0f;
        OpenMsgBox = false;
    }
    void OnDisable()
    {
        fLocalTime = 0f;
        OpenMsgBox = false;
    }

    /// <summary>
    /// The timer is reset while nothing is awaited, so the 15 seconds count only while responses
    /// are awaited.
    /// </summary>
    void FixedUpdate()
    {		
        if (SingletonBehaviour<NetworkManager>.Instance.GetWaitResponseMsgListCount() == 0)
        {
            fLocalTime = 0f;
            return;
        }
        fLocalTime += Time.fixedDeltaTime;
        if (fLocalTime > c_fServerDelayTime && OpenMsgBox == false)
        {
            if (SingletonBehaviour<NetworkManager>.Instance.GetWaitResponseMsgListCount() == 0)
                return;

            OpenMsgBox = true;

            Debug.Log("Server Not Response  during 15 secs");

            SingletonBehaviour<NetworkManager>.Instance.ClearWaitResponseMsgList();

            m_NetExceptionMsgBox.Open(OkClickNotResponse, System.String.Empty, "error_network_3", null);
            // The close button, when the box has one, is hidden so it cannot be used to dismiss
            // the error.
            if (m_NetExceptionMsgBox.m_CloseBtn != null)
                m_NetExceptionMsgBox.m_CloseBtn.gameObject.SetActive(false);
        }
    }
    void OkClickNotResponse()
    {
        SingletonBehaviour<NetworkManager>.Instance.Initialize();
        SingletonBehaviour<LoadSceneManager>.Instance.LoadScene(eSCENE.LOGIN);
    }
}
