/*
 * Alternates this transform's local position between EndPosition and StarPosition every TickTime
 * after DelayTime, for SwitchCount moves. SetSwitchOnOff points the target at the own transform,
 * and SetPosition supplies the two points.
 */
using UnityEngine;

public class CSwitchPosition : MonoBehaviour {

	public Transform Target;

	public float DelayTime;
	public int SwitchCount;
	public float TotalTime;
	public float TickTime;
	public bool Destory = true;

	public Vector3 StarPosition;
	public Vector3 EndPosition;

	float StackTime;
	float LocalTime;
	int Count;

	bool bActive;

	void OnEnable()
	{
		LocalTime = 0;
		Count = 0;
		// Starting true makes the first tick move to EndPosition, so an odd SwitchCount such as 3
		// leaves it at EndPosition.
		bActive = true;
		StackTime = 0;
	}

	public void SetSwitchOnOff(float fDelayTime, int nCount, float fTotalTime, float fTickTime)
	{
		Target = this.transform;
		DelayTime = fDelayTime;
		SwitchCount = nCount;
		TotalTime = fTotalTime;
		TickTime = fTickTime;
	}

	public void SetPosition(Vector3 start, Vector3 end)
	{
		StarPosition = start;
		EndPosition = end;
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

					Target.localPosition = bActive ? StarPosition : EndPosition;
				}
				else
				{
					if(Destory == true)
					{
						Destroy(this);
						return;
					}
				}
			}
		}

		// Timing out leaves the position wherever the last tick put it.
		if(StackTime >= TotalTime)
		{
			
			if(Destory == true)
				Destroy(this);
		}
	}
}
