using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tweens the alpha of every widget under the object together. The widget list is gathered once;
/// RefreshWidgetList gathers it again after widgets were added or removed.
/// </summary>
[AddComponentMenu("NGUI/Tween/AlphaGroup")]
public class TweenAlphaGroup : UITweener
{
	public float from = 1f;
	public float to = 1f;

	List<UIWidget> mWidgetList;

	public float alpha
	{
		get
		{
			InitList();
			// The first widget's alpha stands for the group; an empty group reads as opaque.
			return (mWidgetList.Count > 0) ? mWidgetList[0].alpha : 1f;
		}
		set
		{
			InitList();
			foreach (UIWidget widget in mWidgetList)
			{
				if (widget != null) widget.alpha = value;
			}
		}
	}

	void Awake()
	{
		InitList();
	}

	void InitList()
	{
		if (mWidgetList != null) return;
		RefreshWidgetList();
	}

	public void RefreshWidgetList()
	{
		mWidgetList = new List<UIWidget>(GetComponentsInChildren<UIWidget>(true));
	}

	protected override void OnUpdate(float factor, bool isFinished) { alpha = Mathf.Lerp(from, to, factor); }

	static public TweenAlphaGroup Begin(GameObject go, float duration, float alpha)
	{
		TweenAlphaGroup comp = UITweener.Begin<TweenAlphaGroup>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
