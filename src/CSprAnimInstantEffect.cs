/*
 * Restarts an instant sprite animation. When it finishes, the animation is hidden, a static effect
 * sprite is shown and the stored callback runs.
 */
using UnityEngine;
using System;

public class CSprAnimInstantEffect : MonoBehaviour {

	public UISpriteAnimationInstant SprAnimInstant;
	public UISprite SprEffect;

	public Transform m_TransScale;

	Action m_ActionEffect;
 
	public void SetAction(Action ActionEffect)
	{
		m_ActionEffect = ActionEffect;
	}

	public void Show()
	{
		SprAnimInstant.Reset();
		// The finish handler is hooked after Reset on every Show.
		SprAnimInstant.OnFinished = EndSprAnimInstant;
	}

	public void EndSprAnimInstant()
	{
		SprAnimInstant.gameObject.SetActive(false);
		SprEffect.gameObject.SetActive(true);

		if(m_ActionEffect != null)
			m_ActionEffect();
	}
}
