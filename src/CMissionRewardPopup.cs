/*
 * Base class for reward popups: subclasses override the empty setup method, and OK hides the
 * object and destroys only this component.
 */
using System;
using UnityEngine;

public class CMissionRewardPopup : MonoBehaviour
{
    protected Transform m_transform;

    public virtual void Awake()
    {
        m_transform = transform;
    }

    public virtual void SetMissionRewardPopup(Byte RewardType, Int32 RewardValue)
    {
    }

    void OkBtnClick()
    {
        gameObject.SetActive(false);

        Destroy(this);
    }
}
