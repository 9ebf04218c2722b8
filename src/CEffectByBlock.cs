using UnityEngine;

/// <summary>
/// Floats a label showing the ATB reduction in two stages: down to centre, then centre to up. Each
/// stage moves and fades at once. When the second stage ends, everything is switched off and the
/// object is deactivated.
/// </summary>
public class CEffectByBlock : MonoBehaviour {

	public TweenPosition DownToCenterTwPos;
	public TweenPosition CenterToUpTwPos;

	public TweenAlpha DownToCenterTwAlpha;
	public TweenAlpha CenterToUpTwAlpha;

	public UILabel LabelATB;


	public void SetEffect( int nDecATB )
	{
		LabelATB.text = nDecATB.ToString();

		// Reset comes before Play so a repeat call restarts from the beginning. Disabling the
		// second stage here stops a leftover run from playing at the same time.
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

	private void EndCenterToUp(UITweener tween)
	{
		DownToCenterTwPos.enabled = false;
		CenterToUpTwPos.enabled = false;

		DownToCenterTwAlpha.enabled = false;
		CenterToUpTwAlpha.enabled = false;

		// tween is the centre-to-up position tween, so its GameObject is the one deactivated.
		tween.gameObject.SetActive(false);
	}

}
