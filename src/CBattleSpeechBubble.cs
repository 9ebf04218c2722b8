/*
 * Sets up a battle speech bubble. It fills in the label, mirrors the bubble and tints the text
 * depending on which side is speaking, and makes the bubble taller for text that runs past one
 * line. The object destroys itself when the second scale tween finishes.
 */
using UnityEngine;

public class CBattleSpeechBubble : MonoBehaviour {
	
	public UILabel		LabelSpeech;
	public UISprite		SprBubble;
	public Transform	ParentDirection;
	public TweenScale[]	arTwScale = new TweenScale[2];
	public TweenAlpha[]	arTwAlpha = new TweenAlpha[2]; 
	
	float fFontSize;
	public void SetSpeechBubble(bool bUserPlayer, string strSpeech)
	{
		// The label's y scale is read before the text changes, and it serves as the height of one
		// line when the bubble grows.
		fFontSize = LabelSpeech.transform.localScale.y;
		
		LabelSpeech.text = strSpeech;
		if(bUserPlayer)
		{
			// A negative x scale mirrors everything under ParentDirection, so the player's bubble
			// points the other way.
			ParentDirection.localScale = new Vector3(-1f, 1f, 1f);
            LabelSpeech.color = new Color(45f/255f, 112f/255f, 207f/255f);
		}	
		else
		{
			ParentDirection.localScale = Vector3.one;
			LabelSpeech.color = new Color(216f/255f, 102f/255f, 0f);
		}
		float fLine = LabelSpeech.relativeSize.y;
		// The line count is truncated to an int, so 1.9 lines does not grow the bubble. For
		// example, 3 lines with a y scale of 20 adds 60 to the sprite's y scale.
		if( (int)fLine > 1 )
		{
			SprBubble.transform.localScale = SprBubble.transform.localScale + Vector3.up * fLine * fFontSize;
		}
		
		// The callback is assigned on every call, so the last scale tween always ends by
		// destroying the bubble.
		arTwScale[1].onFinished = EndOutBubble;
	}
	
	void EndOutBubble(UITweener tween)
	{
		Destroy(this.gameObject);
	}
}
