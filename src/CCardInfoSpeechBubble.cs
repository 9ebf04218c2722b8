/*
 * Shows card info text in a bubble. The object is destroyed when the second alpha tween finishes,
 * or as soon as the component is disabled, whichever comes first.
 */
using UnityEngine;

public class CCardInfoSpeechBubble : MonoBehaviour {
	
	public UILabel		LabelSpeech;
	public UISprite		SprBubble;
	public TweenPosition TwPos;
	public TweenAlpha[]	arTwAlpha = new TweenAlpha[2]; 
	
	public void SetSpeechBubble(string strSpeech)
	{
		
		LabelSpeech.text = strSpeech;
		
		arTwAlpha[1].onFinished = EndOutBubble;
	}
	
	void EndOutBubble(UITweener tween)
	{
		Destroy(this.gameObject);
	}
	
	void OnDisable()
	{
	    Destroy(this.gameObject);
	}
}
