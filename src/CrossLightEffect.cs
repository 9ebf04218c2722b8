/*
 * Plays a cross-shaped light burst. StartCrossLight resets every tween, applies the rotation and
 * scale, and plays position and scale tweens on each light image. When the first image's position
 * tween ends, a group scale tween plays and then deactivates the object. Each image needs
 * TweenPosition and TweenScale, and this object needs a TweenScaleGroup.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrossLightEffect : MonoBehaviour
{
	public List< GameObject > m_lightImg = new List<GameObject>();

	public void StartCrossLight( float zRot = 0, float scale = 1.0f )
	{
		ResetEffect();

		gameObject.transform.localRotation = Quaternion.Euler( 0, 0, zRot );
		gameObject.transform.localScale = new Vector3( scale, scale, 1 );

		gameObject.SetActive( true );

		bool isFirst = true;
		foreach( GameObject obj in m_lightImg )
		{
			TweenPosition tweenPos = obj.GetComponent<TweenPosition>();
			// Only the first image gets the finish callback, so HideEffect runs once per play.
			if( isFirst == true ){
				tweenPos.onFinished = HideEffect;
				isFirst = false;
			}
			tweenPos.Reset();
			tweenPos.Play( true );

			TweenScale tween = obj.GetComponent<TweenScale>();
			tween.Reset();
			tween.Play( true );
		}
	}

	void HideEffect( UITweener tw )
	{
		TweenScaleGroup tweenscaleFT = gameObject.GetComponent<TweenScaleGroup>();
		tweenscaleFT.onFinished = delegate(UITweener t) {
			gameObject.SetActive(false);
		};
		tweenscaleFT.Reset();
		tweenscaleFT.Play( true );
	}

	void ResetEffect()
	{
		TweenScaleGroup tweenscaleFT = gameObject.GetComponent<TweenScaleGroup>();
		tweenscaleFT.Reset();

		gameObject.SetActive( false );

		foreach( GameObject obj in m_lightImg )
		{
			TweenPosition tweenPos = obj.GetComponent<TweenPosition>();
			tweenPos.Reset();

			TweenScale tween = obj.GetComponent<TweenScale>();
			tween.Reset();
		}
	}
}
