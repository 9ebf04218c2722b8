/*
 * Lerps the Euler angles rather than the quaternions, so a tween from 0 to 360 degrees spins one
 * full turn.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/360Rotation")]
public class Tween360Rotation : TweenRotation
{
	protected override void OnUpdate(float factor, bool isFinished) { cachedTransform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor)); }
}
