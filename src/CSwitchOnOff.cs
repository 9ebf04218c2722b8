/*
 * Blinks the target by toggling its enabled flag every TickTime once DelayTime has passed, for
 * SwitchCount toggles, then deactivates the GameObject. TotalTime caps the whole run. OnEnable
 * resets the counters so a reactivated object blinks again.
 */
using UnityEngine;

public class CSwitchOnOff : MonoBehaviour {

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
		// The object is active while OnEnable runs, so this starts true and the first toggle
		// disables the target; an even count, such as 4, ends with the target enabled.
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
		// DelayTime is consumed by the countdown, so it must be set again before a later run.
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
					this.gameObject.SetActive(false);
					if(Destory == true)
					{
						Destroy(this);
						return;
					}
				}
			}
		}

		if(StackTime >= TotalTime)
		{
			this.gameObject.SetActive(false);
			if(Destory == true)
				Destroy(this);
		}
	}
}
