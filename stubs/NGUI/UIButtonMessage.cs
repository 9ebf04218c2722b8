// Stand-in for NGUI's UIButtonMessage: when its object is clicked it sends functionName to target
// (or its own object), passing its own object.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        if (!enabled || string.IsNullOrEmpty(functionName)) return;
        GameObject receiver = target != null ? target : gameObject;
        receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
