using UnityEngine;

/// <summary>
/// Tween the FillAmount property of a UISprite widget.
/// </summary>

[AddComponentMenu("NGUI/Tween/Fill")]
public class TweenFill : UITweener
{
	public float from;
	public float to;

	UISprite mSprite;

	/// <summary>
	/// UISprite Tweened.
	/// </summary>

	public UISprite sprite
	{
		get
		{
			if (mSprite == null) mSprite = GetComponent<UISprite>();
			return mSprite;
		}
	}

	/// <summary>
	/// FillAmount tween's current value.
	/// </summary>

	public float fillAmount { get { return sprite.fillAmount; } set { sprite.fillAmount = value; } }

	/// <summary>
	/// Tween the value.
	/// </summary>

	protected override void OnUpdate (float factor, bool isFinished) { fillAmount = from * (1f - factor) + to * factor; }

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenFill Begin (GameObject go, float duration, float fillAmount)
	{
		TweenFill comp = UITweener.Begin<TweenFill>(go, duration);
		// Starts from the sprite's current fill so the tween has no jump.
		comp.from = comp.fillAmount;
		comp.to = fillAmount;
		// A zero or negative duration applies the end value at once and stops the tween.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
