/*
 * Extension methods that set UIButton.isEnabled and fade its labels, or in the second method all
 * of its widgets except the tweenTarget. Each one fades between its own colour and that colour
 * multiplied by the button's disabledColor. On the first disable, a TweenColor is created with its
 * from value set to the original colour. It is then played forward to disable and in reverse to
 * enable.
 */
using UnityEngine;

public static class UIButtonExt
{
	public static void SetEnableWithLabel(this UIButton btn, bool bEnable, bool bImmediate = false)
	{
		// Returns early when the state is unchanged, so the colour tweens are not replayed.
		if (btn.isEnabled == bEnable)
			return;

		btn.isEnabled = bEnable;

		var arrTxt = btn.GetComponentsInChildren<UILabel>(true);
		foreach (var txt in arrTxt)
		{
			if (txt != null)
			{
				var tweenColor = txt.GetComponent<TweenColor>();
				if (tweenColor == null)
				{
					if (bEnable)
						return;
					var orgColor = txt.color;
					// The multiply is per channel; for example, a white label with a disabledColor
					// of (0.5, 0.5, 0.5, 1) becomes mid gray.
					var disableColor = txt.color * btn.disabledColor;

					tweenColor = TweenColor.Begin(txt.gameObject, 0.15f, disableColor);
					tweenColor.from = orgColor;
				}
				if (bImmediate)
				{
					// bImmediate snaps to the end colour for the new state and stops the tween
					// instead of animating it.
					tweenColor.color = bEnable ? tweenColor.from : tweenColor.to;
					tweenColor.enabled = false;
				}
				else
				{
					tweenColor.Play(!bEnable);
				}
			}
		}
	}

	public static void SetEnableWithOtherWidgets(this UIButton btn, bool bEnable, bool bImmediate = false)
	{
		if (btn.isEnabled == bEnable)
			return;

		btn.isEnabled = bEnable;

		var arrTxt = btn.GetComponentsInChildren<UIWidget>(true);
		foreach (var txt in arrTxt)
		{
			if (txt != null)
			{
				// The tweenTarget is skipped because UIButton already tints it with its own
				// colours.
				if (btn.tweenTarget == txt.gameObject)
					continue;

				var tweenColor = txt.GetComponent<TweenColor>();
				if (tweenColor == null)
				{
					if (bEnable)
						return;
					var orgColor = txt.color;
					// This is the same tinting as in SetEnableWithLabel, applied here to any
					// widget's colour.
					var disableColor = txt.color * btn.disabledColor;

					tweenColor = TweenColor.Begin(txt.gameObject, 0.15f, disableColor);
					tweenColor.from = orgColor;
				}
				if (bImmediate)
				{
					tweenColor.color = bEnable ? tweenColor.from : tweenColor.to;
					tweenColor.enabled = false;
				}
				else
				{
					tweenColor.Play(!bEnable);
				}
			}
		}
	}
}
