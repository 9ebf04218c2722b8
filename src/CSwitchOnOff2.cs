/*
 * Blinks the target component every TickTime after DelayTime for SwitchCount toggles. Unlike a
 * deactivating blinker, it finishes by disabling only the target, while the GameObject stays
 * active. TotalTime caps the run.
 */
using UnityEngine;

public class CSwitchOnOff2 : MonoBehaviour {

	public MonoBehaviour Target;

	public float DelayTime;
	public int SwitchCount;
	public float TotalTime;
	public float TickTime;
	public bool Destory = true;

	float StackTime;
	float LocalTime;
	int Count;

	bool bActive;

	void OnEnable()
	{
		LocalTime = 0;
		Count = 0;
		bActive = this.gameObject.activeSelf;
		StackTime = 0;
	}

	public void SetSwitchOnOff(float fDelayTime, int nCount, float fTotalTime, float fTickTime)
	{
		Target = this.transform.GetComponent<UISprite>();
		DelayTime = fDelayTime;
		SwitchCount = nCount;
		TotalTime = fTotalTime;
		TickTime = fTickTime;
	}

	void FixedUpdate()
	{
		StackTime += Time.fixedDeltaTime;
		LocalTime += Time.fixedDeltaTime;
		DelayTime -= Time.fixedDeltaTime;

		if(DelayTime < 0.0f)
		{
			if(LocalTime >= TickTime)
			{
				if(Count < SwitchCount)
				{
					LocalTime = 0.0f;
					bActive = !bActive;
					++Count;
					Target.enabled = bActive;
				}
				else
				{
					// With Destory false, nothing happens after the last toggle until TotalTime
					// disables the target.
					if(Destory == true)
					{
						Target.enabled = false;
						Destroy(this);
						return;
					}
				}
			}
		}

		if(StackTime >= TotalTime)
		{
			Target.enabled = false;
			if(Destory == true)
				Destroy(this);
		}
	}
}
