/*
 * After DelayTime, toggles a panel's alpha between 1 and 0 every TickTime seconds, for SwitchCount
 * toggles. Once TotalTime has passed it sets the alpha to 0. When Destory is set, the component
 * destroys itself after either end.
 */
using UnityEngine;

public class CPanelSwitchOnOffAlpha : MonoBehaviour 
{
	public UIPanel 	TargetPanel;

	public float	DelayTime;
	public int		SwitchCount;
	public float	TotalTime;
	public float	TickTime;

	float StackTime;
	float LocalTime;
	int Count;
	bool bActive;
	public bool Destory = true;

	void OnEnable()
	{
		LocalTime = 0.0f;
		Count = 0;
		// OnEnable runs on an active object, so bActive starts true and the first toggle sets
		// alpha to 0.
		bActive = gameObject.activeSelf;
		StackTime = 0.0f;
	}
	
	public void SetSwitchOnOff(float fDelayTime, int nCount, float fTotalTime, float fTickTime)
	{
		TargetPanel = transform.GetComponent<UIPanel>();
		DelayTime = fDelayTime;
		SwitchCount = nCount;
		TotalTime = fTotalTime;
		TickTime = fTickTime;
	}
	
	void FixedUpdate()
	{
        StackTime += Time.fixedDeltaTime;
		LocalTime += Time.fixedDeltaTime;
		// DelayTime is consumed in place, so it stays spent on later enables until SetSwitchOnOff
		// sets it again.
		DelayTime -= Time.fixedDeltaTime;
		
		if (DelayTime < 0.0f)
		{
			if (LocalTime >= TickTime)
			{
				if (Count < SwitchCount)
				{
					LocalTime = 0.0f;
					bActive = !bActive;
					Count++;
					TargetPanel.alpha = bActive ? 1.0f : 0.0f;
				}
				else
				{
					if (Destory)
					{
						Destroy(this);
						return;
					}
				}
			}
		}

        // When Destory is false, this sets alpha to 0 again on every step after TotalTime.
        if (StackTime >= TotalTime)
        {
            TargetPanel.alpha = 0.0f;
            if (Destory)
            {
                Destroy(this);
            }
        }
	}
}
