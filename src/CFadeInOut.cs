/*
 * Switches between two alpha tweens, disabling the other one and restarting the chosen one from
 * its beginning.
 */
using UnityEngine;

public class CFadeInOut : MonoBehaviour 
{
	public TweenAlpha 		FadeIn;
	public TweenAlpha 		FadeOut;
				
	public void PlayFadeIn()
	{
		FadeOut.enabled = false;
		FadeIn.Reset();
		FadeIn.enabled = true;
	}
	
	public void PlayFadeOut()
	{
		FadeIn.enabled = false;
		FadeOut.Reset();
		FadeOut.enabled = true;
	}
}
