/*
 * Shakes the object's local X and Y around a stored origin every fixed step. The amplitude drops
 * linearly until it goes negative. The component then disables itself, snaps back to the origin
 * one frame later and invokes the optional end callback. StartShake sets the amplitude and
 * re-enables the component.
 */
using UnityEngine;
using System.Collections;
using System;

public class CShakePosition : MonoBehaviour
{
	Vector3 OriginPosition;

	public float ShakeDecay;
	public float CriticalShake = 88.0f;
	public float NormalShake = 66.0f;
	float ShakeIntensity = 0f;

	bool bCritical = false;
	public Action	EndAcitionShake;
	float DepthZ;
	void Awake()
	{
		OriginPosition = this.transform.localPosition;
		DepthZ = this.transform.localPosition.z;
		ShakeDecay = 112f;
	}

	void FixedUpdate()
	{
		if (ShakeIntensity > 0) 
		{
			float tempZ = this.transform.localPosition.z;
			this.transform.localPosition = OriginPosition + UnityEngine.Random.insideUnitSphere * ShakeIntensity;
			// Z is read before the random offset is applied and written back here, so only X and Y
			// move.
			this.transform.localPosition = Vector3.right * this.transform.localPosition.x + Vector3.up * this.transform.localPosition.y + Vector3.forward * tempZ;

			// With the default decay of 112 per second, a NormalShake of 66 lasts about 66 / 112 ≈
			// 0.59 seconds.
			ShakeIntensity -= ShakeDecay * Time.fixedDeltaTime;
		} 
		else if(ShakeIntensity < 0)
		{
			this.enabled = false;
			// Coroutines keep running on a disabled MonoBehaviour, so the reset still happens
			// after `enabled` is set to false.
			StartCoroutine(BackToOrigin());
		}
	}

	public void SetEndCameraShakeAction(Action EndAction)
	{
		EndAcitionShake = EndAction;
	}

	IEnumerator BackToOrigin()
	{
		yield return null;
		this.transform.localPosition = OriginPosition;

		if(EndAcitionShake != null)
			EndAcitionShake();
	}

	public void StartShake(float fShake)
	{
		// Re-reads the origin when no shake is running so a shake started mid-move returns to the current spot.
		if (ShakeIntensity <= 0)
			OriginPosition = this.transform.localPosition;
		ShakeIntensity = fShake;
		this.enabled = true;
	}
}
