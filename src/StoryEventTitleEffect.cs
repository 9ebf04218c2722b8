/*
 * Exposes the title effect's centre TweenPosition so StoryEventManager can attach a finish handler
 * to it.
 */
using UnityEngine;

public class StoryEventTitleEffect : MonoBehaviour 
{
	public TweenPosition CenterTwPos;
}
