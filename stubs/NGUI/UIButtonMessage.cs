// Stand-in for NGUI's UIButtonMessage: when its object is clicked (or pressed, released, ...,
// as chosen by trigger) it sends functionName to target, passing its own object.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;
    public bool includeChildren;

    void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }
    void OnDoubleClick() { if (enabled && trigger == Trigger.OnDoubleClick) Send(); }
    void OnHover(bool isOver)
    {
        if (enabled && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))) Send();
    }
    void OnPress(bool isPressed)
    {
        if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
    }

    void Send()
    {
        if (string.IsNullOrEmpty(functionName)) return;
        GameObject receiver = target != null ? target : gameObject;
        if (includeChildren)
        {
            foreach (Transform t in receiver.GetComponentsInChildren<Transform>(true))
                t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
        else receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
