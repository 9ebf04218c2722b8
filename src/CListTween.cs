/*
 * Plays a list of tweens one after another. Each enable resets and disables all of them, then
 * starts the first. Each finish callback disables the current tween, runs any action registered
 * for its list index, and starts the next one. After the last tween it raises EndListTween and
 * sets the index back to the first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CListTween : MonoBehaviour
{


	public delegate void OnFinished(CListTween CListTween);
	public OnFinished EndListTween;

	int nIndex;
	public List<UITweener> TweenList = new List<UITweener>();
	public Dictionary<int, Action> DicTweenAction = new Dictionary<int, Action>();

	void Awake()
	{
		Init();
	}

	void Init()
	{
		nIndex = 0;
		foreach (UITweener Tween in TweenList)
		{
			Tween.Reset();
			Tween.enabled = false;
		}
	}

	// 원인 모를 NGUI 껌벅이 OnEnbale에 넣으니 해결 됨.
	void OnEnable()
	{
		Init();
		nIndex = 0;
		if (TweenList.Count > 0)
		{
			TweenList[nIndex].Reset();
			TweenList[nIndex].enabled = true;
			TweenList[nIndex].onFinished = EndOnFinished;
		}
	}

	public void AddAction(int _index, Action _action)
	{
		// Dictionary.Add throws if the index already has an action; ClearTweenAction empties the
		// table.
		DicTweenAction.Add(_index, _action);
	}

	void EndOnFinished(UITweener Tween)
	{
		TweenList[nIndex].enabled = false;


		Action Option = null;
		// Keys are list positions: an action stored at 0 runs right after the first tween
		// finishes.
		if (DicTweenAction.TryGetValue(nIndex, out Option))
		{
			Option();
		}

		nIndex++;

		if (TweenList.Count > nIndex)
		{
			TweenList[nIndex].Reset();
			TweenList[nIndex].enabled = true;
			TweenList[nIndex].onFinished = EndOnFinished;
		}
		else
		{
			if (null != EndListTween)
			{
				EndListTween(this);
			}

			// Nothing restarts here; Replay, which reruns OnEnable, plays the list again.
			nIndex = 0;
		}
	}

	public void ClearTweenAction()
	{
		DicTweenAction.Clear();
	}

	void OnDestroy()
	{
		TweenList.Clear();
		DicTweenAction.Clear();
	}

	public void Replay()
	{
		OnEnable();
	}
}
