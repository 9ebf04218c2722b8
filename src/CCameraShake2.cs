/*
 * Shakes the object's local position and rotation for a set time, picking a new random offset each
 * tick, then restores the pose saved at the start. StartShake sets the ranges and times and
 * enables the component, and FixedUpdate runs the shake while enabled. When the total time passes,
 * the component disables itself and starts a coroutine that restores the pose a frame later. That
 * coroutine then calls the end action and can destroy the component.
 */
using UnityEngine;
using System.Collections;
using System;

public class CCameraShake2 : MonoBehaviour
{
    /// <summary>
    /// Pose restored at the end; Awake saves it, and StartShake saves it again when no shake is
    /// running.
    /// </summary>
    private Vector3         OriginPosition = Vector3.zero;
    private Quaternion      OriginRotation = Quaternion.identity;
    
    // 흔들림 범위
    private float ShakePositionRange = 0;
    private float ShakeRotateRange = 0;
    
    // 총 흔들릴 시간
    private float   ShakeTotalTime = 0.0f;
    private float   ShakeTickTime = 0.0f;

    // 실제 이 스크립트가 Enable 된 시간
    private float   LocalEnableTime = 0.0f;
    private float   LocalTickTime = 0.0f;

    public  Action  EndAcitionShake;
    private bool    CompoDestory = false;
    private bool    IsShaking = false;

    //===============================================================================================

    void Awake()
    {
        OriginPosition = transform.localPosition;
        OriginRotation = transform.localRotation;
    }
    
    void FixedUpdate()
    {
        // Both timers advance by fixed steps only while the component is enabled.
        LocalEnableTime += Time.fixedDeltaTime;
        LocalTickTime   += Time.fixedDeltaTime;

        if( LocalEnableTime >= ShakeTotalTime )
        {            
            enabled = false;
            StartCoroutine(BackToOrigin());
        }        
        else
        {
            // A new offset is picked only when the tick time is reached. For example, with 0.05 s
            // ticks and 0.02 s steps, the offset changes every third step (at 0.06 s).
            if( LocalTickTime >= ShakeTickTime )
            {
                LocalTickTime = 0;
                
                float fOriginZ = transform.localPosition.z;
                // The offset is random within a sphere of the given radius, but the next line puts
                // back the current z, so only x and y shake.
                transform.localPosition = OriginPosition + UnityEngine.Random.insideUnitSphere * ShakePositionRange;
                transform.localPosition = Vector3.right * transform.localPosition.x + Vector3.up * transform.localPosition.y + Vector3.forward * fOriginZ;
                                
                transform.localRotation = new Quaternion(OriginRotation.x,
                                                         OriginRotation.y,
                                                         OriginRotation.z + UnityEngine.Random.Range(-ShakeRotateRange,ShakeRotateRange)*0.2f,
                                                         OriginRotation.w + UnityEngine.Random.Range(-ShakeRotateRange, ShakeRotateRange)*0.2f);

                transform.localRotation = Quaternion.Euler(transform.localRotation.x,
                                                           transform.localRotation.y,
                                                           0);
            }
        }
    }

    public void SetEndCameraShakeAction( Action EndAction )
    {        
        EndAcitionShake = EndAction;
    }

    private IEnumerator BackToOrigin()
    {
        // Waits one frame before restoring the pose.
        yield return null;

        transform.localPosition = OriginPosition;
        transform.localRotation = OriginRotation;
        IsShaking = false;

        if (EndAcitionShake != null)
            EndAcitionShake();

        // Destroys only this component, not the object.
        if (CompoDestory)
            Destroy(this);
    }

    public void StartShake(float fShakePos, float fShakeRot, float fShakeTime, float fShakeTickTime, bool bDestory = false)
    {
        // The pose at start of a shake not already running becomes the one to restore, so a new shake returns to where it began.
        StopAllCoroutines();
        if (!IsShaking)
        {
            OriginPosition = transform.localPosition;
            OriginRotation = transform.localRotation;
        }
        IsShaking = true;

        ShakePositionRange = fShakePos;
        ShakeRotateRange = fShakeRot;
        ShakeTotalTime = fShakeTime;
        ShakeTickTime = fShakeTickTime;

        LocalEnableTime = 0.0f;
        LocalTickTime = 0.0f;

        // Enabling restarts FixedUpdate; the destroy flag is taken fresh for each shake.
        enabled = true;
        CompoDestory = bDestory;
    }

    /// <summary>
    /// Resets the timers and puts the pose back but leaves enabled and the shaking state unchanged.
    /// </summary>
    public void InitShake()
    {
        LocalEnableTime = 0.0f;
        LocalTickTime = 0.0f;

        transform.localPosition = OriginPosition;
        transform.localRotation = OriginRotation;
    }
}
