/*
 * Base for story parts: each virtual hook does nothing, and subclasses override the SetData
 * overload they need.
 */
using UnityEngine;

public class SP_Common : MonoBehaviour
{
    protected Transform m_transform;

    public virtual void SetData(object data)
    {
    }

    public virtual void SetData(object data1, int index)
    {
    }

    public virtual void UpdateData(object data, bool bForce = false)
    {
    }
}
