using UnityEngine;

/// <summary>
/// Floats labels showing the AG and ATK gains through the same two stages as the block effect: down
/// to centre, then centre to up. Each stage tweens position and alpha together. The object is
/// deactivated at the end.
/// </summary>
public class CEffectByPass : MonoBehaviour
{
	public TweenPosition DownToCenterTwPos;
	public TweenPosition CenterToUpTwPos;
	
	public TweenAlpha DownToCenterTwAlpha;
	public TweenAlpha CenterToUpTwAlpha;
	
	public UILabel LabelATK;
	public UILabel LabelAG;


	public void SetEffect ( int nIncAG, int nIncATK )
	{
		// Gains are prefixed with a plus, so 5 shows as "+5".
		LabelAG.text = "+" + nIncAG;
		LabelATK.text = "+" + nIncATK;
		
		// Resetting before Play lets a new effect restart even while one is playing. The second
		// stage stays off until the first one finishes.
		DownToCenterTwPos.Reset();
		DownToCenterTwPos.Play(true);
		DownToCenterTwPos.onFinished = new UITweener.OnFinished(EndDownToCenter);
		CenterToUpTwPos.enabled = false;
		
		DownToCenterTwAlpha.Reset();
		DownToCenterTwAlpha.Play(true);
		CenterToUpTwAlpha.enabled = false;
	}
	
	private void EndDownToCenter(UITweener tween)
	{
		DownToCenterTwPos.enabled = false;
		CenterToUpTwPos.Reset();
		CenterToUpTwPos.Play(true);
		CenterToUpTwPos.onFinished = new UITweener.OnFinished(EndCenterToUp);
		
		DownToCenterTwAlpha.enabled = false;
		CenterToUpTwAlpha.Reset();
		CenterToUpTwAlpha.Play(true);
	}
	
	/// <summary>
	/// Disables all four tweens and then deactivates the finishing tween's object, ready for the
	/// next SetEffect.
	/// </summary>
	private void EndCenterToUp(UITweener tween)
	{
		DownToCenterTwPos.enabled = false;
		CenterToUpTwPos.enabled = false;
		
		DownToCenterTwAlpha.enabled = false;
		CenterToUpTwAlpha.enabled = false;
		
		tween.gameObject.SetActive(false);
	}
}
