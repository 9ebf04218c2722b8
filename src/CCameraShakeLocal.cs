/*
 * Shakes this transform locally around a captured rest pose, with the strength decaying each
 * physics step. A start call sets the intensity, and FixedUpdate jitters position and rotation
 * until the intensity reaches zero. It then disables itself and, a frame later, restores the rest
 * pose, calls the end callback and optionally removes the component.
 */
using UnityEngine;
using System.Collections;

public class CCameraShakeLocal : MonoBehaviour 
{
	Vector3 OriginPosition;
	Quaternion OriginRotation;
	public float LocalCriticalShake2 = 88f;
	public float LocalNormalShake2 = 66f;
	public float ShakeDecay;
	private float ShakeIntensity;
	private float DepthZ;
	
	private bool bCritical;
	private System.Action EndAcitionShake;

	bool CompoDestory;

	void Awake()
	{
		OriginPosition = transform.localPosition;
		OriginRotation = transform.localRotation;
		DepthZ = transform.localPosition.z;

		// This overrides any Inspector value. At a 0.02 s fixed step, 112 drains 2.24 per step, so
		// a normal shake of 66 lasts about 30 steps.
		ShakeDecay = 112f;
	}
	
	void FixedUpdate()
	{		
		if (ShakeIntensity > 0)
		{
			float Depth = transform.localPosition.z;
			transform.localPosition = OriginPosition + Random.insideUnitSphere * ShakeIntensity;
			// Only X and Y jitter; Z keeps the depth it had before this step.
			transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y, Depth);

			transform.localRotation = new Quaternion(
				OriginRotation.x,
				OriginRotation.y,
				OriginRotation.z + Random.Range(-ShakeIntensity, ShakeIntensity) * .2f,
				OriginRotation.w + Random.Range(-ShakeIntensity, ShakeIntensity) * .2f);

			transform.localRotation = Quaternion.Euler (transform.localRotation.x, transform.localRotation.y, 0);
 
			ShakeIntensity -= ShakeDecay * Time.fixedDeltaTime;
		}
		else if (ShakeIntensity <= 0)
		{
			// Disabling the component stops further FixedUpdate calls. The coroutine started next
			// still runs, because only the component is disabled, not its GameObject.
			this.enabled = false;
			StartCoroutine(BackToOrigin());
		}
		
	}

	public void SetEndCameraShakeAction(System.Action EndAction)
	{
		EndAcitionShake = EndAction;
	}

	IEnumerator BackToOrigin()
	{
		yield return null;
		transform.localPosition = OriginPosition;
		transform.localRotation = OriginRotation;
		if( EndAcitionShake != null )
			EndAcitionShake();

		if(CompoDestory == true)
		{
			Destroy(this);
		}
	}

	public void StartShake(float fShake, bool bDestroy = false)
	{

		// The rest pose is captured only when no shake is running, so a shake started mid-shake
		// does not save a displaced pose.
		if (ShakeIntensity <= 0)
		{
			OriginPosition = transform.localPosition;
			OriginRotation = transform.localRotation;
		}

		ShakeIntensity = fShake;		
		CompoDestory = bDestroy; 
	}
	
	public void Shake(bool IsCritical)
	{
		if (ShakeIntensity <= 0)
		{
			OriginPosition = transform.localPosition;
			OriginRotation = transform.localRotation; 
		}
		ShakeIntensity = IsCritical ? LocalCriticalShake2 : LocalNormalShake2;		
	}

	public void StraightShake(float fShake)
	{
		if(this.enabled)
		{
			ShakeIntensity = fShake;
		}
		else
		{
			OriginPosition = transform.localPosition;
			OriginRotation = transform.localRotation;
			ShakeIntensity = fShake;
		}
	}
}
