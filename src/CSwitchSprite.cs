/*
 * Cycles through a list of sprites, enabling one at a time every TickTime using frame time. The
 * GameObject is deactivated after TotalTime. All sprites start off, and the first tick enables
 * index 1, so with three sprites the order is 1, 2, 0, 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSwitchSprite : MonoBehaviour {

	public List<UISprite> SwitchList = new List<UISprite>();

	public float TotalTime;		// 전체 돌아가는 시간
	public float TickTime;		// 스프라이트를 돌려줄 시간

	float LocalTickTime;
	float LocalTotalTime;

	int EnableIndex;

	void OnEnable()
	{
		LocalTickTime = 0.0f;
		LocalTotalTime = 0.0f;
		EnableIndex = 0;
		InitSwitchList();
	}

	void InitSwitchList()
	{
		for(int ii = 0; ii < SwitchList.Count; ++ii)
		{
			SwitchList[ii].enabled = false;
		}
	}

	void Update()
	{
		LocalTickTime += Time.deltaTime;
		LocalTotalTime += Time.deltaTime;
		
		if(LocalTotalTime >= TotalTime)
		{
			this.gameObject.SetActive(false);
			return;
		}
		
		if(LocalTickTime >= TickTime)
		{
			LocalTickTime = 0.0f;
			InitSwitchList();
			++EnableIndex;

			if(EnableIndex >= SwitchList.Count)
				EnableIndex = 0;
			
			// An empty list fails here on the first tick.
			SwitchList[EnableIndex].enabled = true;
		}
	}
}
