/*
 * Tweens the local scale of each transform that Util.GetAlphaOrderChilds returns for this object,
 * rather than the object's own scale. The list is filled once, at Awake or on the first use of
 * scale, and is never rebuilt. Reading scale gives the first listed transform's scale, which Begin
 * uses as its starting point.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("NGUI/Tween/ScaleGroup")]
public class TweenScaleGroup : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	List<Transform>		mTransList;
	Transform			mTrans;

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	public Vector3 scale { 
		get { 
			InitList();
			// With an empty list, reading scale returns Vector3.one and setting it does nothing.
			return ( mTransList.Count > 0 ) ? mTransList[0].localScale : Vector3.one;
		} 
		set { 
			InitList();
			foreach( Transform trans in mTransList )
			{
				trans.localScale = value;
			}
		} 
	}

	void Awake()
	{
		InitList ();
	}

	void InitList()
	{
		// Already filled, so the list keeps whatever was found the first time.
		if( mTransList != null ) 
		{
			return;
		}

        mTransList = new List<Transform>();
        mTransList.AddRange(Util.GetAlphaOrderChilds(cachedTransform));
 	}


	/// <summary>
	/// Tween the value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished) { scale = from * (1f - factor) + to * factor; }

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenScaleGroup Begin (GameObject go, float duration, Vector3 scale)
	{
		TweenScaleGroup comp = UITweener.Begin<TweenScaleGroup>(go, duration);
		comp.from = comp.scale;
		comp.to = scale;
		// A zero or negative duration jumps straight to the target scale and disables the tween.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
