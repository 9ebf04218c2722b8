using UnityEngine;
using System;

/// <summary>
/// Drags target along the axes of scale (like NGUI's UIDragObject), keeping its local position
/// between LimitStartPos and LimitEndPos on those axes; on release it calls ActionUnPress.
/// </summary>
public class UIDragObjectLimit : MonoBehaviour
{
	public enum DragEffect { None, Momentum, MomentumAndSpring }

	public Transform target;
	public Vector3 scale = Vector3.one;
	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public Vector3 LimitStartPos;
	public Vector3 LimitEndPos;
	public Action ActionUnPress;

	bool m_Pressed;

	void OnPress(bool pressed)
	{
		if (!enabled || target == null) return;
		m_Pressed = pressed;
		if (!pressed && ActionUnPress != null) ActionUnPress();
	}

	void OnDrag(Vector2 delta)
	{
		if (!enabled || target == null || !m_Pressed) return;
		Vector3 pos = target.localPosition + Vector3.Scale(new Vector3(delta.x, delta.y, 0f), scale);
		if (scale.x != 0f) pos.x = Limit(pos.x, LimitStartPos.x, LimitEndPos.x);
		if (scale.y != 0f) pos.y = Limit(pos.y, LimitStartPos.y, LimitEndPos.y);
		target.localPosition = pos;
	}

	static float Limit(float v, float a, float b)
	{
		return Mathf.Clamp(v, Mathf.Min(a, b), Mathf.Max(a, b));
	}
}
