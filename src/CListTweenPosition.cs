/*
 * Runs TweenPosition components in sequence. Enabling resets and disables all of them, Start
 * launches the first, and each finish starts the next until the list ends. Because Start runs
 * once, a later re-enable only resets the tweens.
 */
using UnityEngine;
using System.Collections.Generic;

public class CListTweenPosition : MonoBehaviour
{
	int nIndex;
	public List<TweenPosition> TwPosList = new List<TweenPosition>();

	void Awake()
	{

	}

	void OnEnable()
	{
		foreach(TweenPosition TwPos in TwPosList)
		{
			TwPos.Reset();
			TwPos.enabled = false;
		}
	}

	void Start()
	{
		nIndex = 0;
		if (TwPosList.Count > 0)
		{
			TwPosList[nIndex].Reset();
			TwPosList[nIndex].enabled = true;
			TwPosList[nIndex].onFinished = EndOnFinished;
		}
	}

	void EndOnFinished(UITweener Tween)
	{
		TwPosList[nIndex].enabled = false;

		nIndex++;

		if (TwPosList.Count > nIndex)
		{
			TwPosList[nIndex].Reset();
			TwPosList[nIndex].enabled = true;
			TwPosList[nIndex].onFinished = EndOnFinished;
		}
	}
}
