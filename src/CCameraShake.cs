/*
 * Shakes the attached transform around a saved origin. StartShake, Shake or StraightShake set an
 * intensity and may capture the origin. Each fixed step, FixedUpdate moves x and y to a random
 * point within that radius of the origin, keeps z, jitters rotation and lowers the intensity by
 * ShakeDecay per second. Once the intensity drops below zero, the component disables itself and a
 * coroutine restores the origin and then calls EndAcitionShake.
 */
using System.Collections;
using UnityEngine;

public class CCameraShake : MonoBehaviour
{
	private Vector3 OriginPosition;

	private Quaternion OriginRotation;

	public float ShakeDecay;

	private float ShakeIntensity;

	public float CriticalShake = 0.2f;

	public float NormalShake = 0.15f;

	private bool bCritical;

	public System.Action EndAcitionShake;

	private float DepthZ;
	void Awake()
	{
		OriginPosition = transform.position;
		OriginRotation = transform.rotation;
		DepthZ = transform.localPosition.z;

		// The Inspector value for ShakeDecay is always overridden here. For example, a normal
		// shake of 0.15 decaying at 0.35 per second goes negative after about 0.43 s of fixed
		// steps.
		ShakeDecay = 0.35f;
	}

	void FixedUpdate()
	{
		if (ShakeIntensity > 0)
		{
			float OriginZ = transform.position.z;

			transform.position = OriginPosition + Random.insideUnitSphere * ShakeIntensity;

			// Replaces the sphere's z offset with the z from before this step, so the shake moves
			// the transform only in x and y.
			transform.position
				= transform.position.x * Vector3.right
				+ transform.position.y * Vector3.up
				+ OriginZ * Vector3.forward;

			transform.rotation = new Quaternion(
					OriginRotation.x,
					OriginRotation.y,
					OriginRotation.z + Random.Range(-ShakeIntensity, ShakeIntensity) * .2f,
					OriginRotation.w + Random.Range(-ShakeIntensity, ShakeIntensity) * .2f);

			transform.rotation = Quaternion.Euler(transform.rotation.x, transform.rotation.y, 0f);


			ShakeIntensity -= ShakeDecay * Time.fixedDeltaTime;
		}
		else if (ShakeIntensity < 0)
		{
			// This branch is reached only when the intensity has gone below zero; exactly zero
			// leaves the component idle. Disabling it stops further FixedUpdate calls, while the
			// started coroutine keeps running.
			enabled = false;
			StartCoroutine(BackToOrigin());
		}
	}

	public void SetEndCameraShakeAction(System.Action EndAction)
	{
		EndAcitionShake = EndAction;
	}

	IEnumerator BackToOrigin()
	{
		// Waits one frame before putting position and rotation back.
		yield return null;
		transform.position = OriginPosition;
		transform.rotation = OriginRotation;

		if (EndAcitionShake != null)
			EndAcitionShake();
	}

	public void StartShake(float fShake)
	{
		OriginPosition = transform.position;
		OriginRotation = transform.rotation;
		ShakeIntensity = fShake;
	}

	public void Shake(bool IsCritical)
	{
		// The origin is captured only when no shake is running. A hit during a shake therefore
		// keeps the earlier origin and does not take on the displaced position.
		if (ShakeIntensity <= 0)
		{
			OriginPosition = transform.position;
			OriginRotation = transform.rotation;
		}
		ShakeIntensity = IsCritical ? CriticalShake : NormalShake;
	}

	public void StraightShake(bool IsCritical)
	{
		if (enabled)
		{
			// 흔드는 강도만 키움
			ShakeIntensity = IsCritical ? CriticalShake : NormalShake;
		}
		else
		{
			// 진행 정지상태일 경우 새로 만듦
			OriginPosition = transform.position;
			// Reached when the component was disabled after a finished shake, so the current pose
			// becomes the new origin.
			OriginRotation = transform.rotation;
			ShakeIntensity = IsCritical ? CriticalShake : NormalShake;
		}
	}
}
