/*
 * Each time the component is enabled, the animation object is shown and the scale tween replays
 * from the start; on disable the object is hidden.
 */
using UnityEngine;

public class BattleCompeteGreat : MonoBehaviour
{
	public GameObject ParentSprAnim;

	public TweenScale TwScaleSprGreat;

	void OnEnable()
	{		
		ParentSprAnim.gameObject.SetActive(true);
		
		TwScaleSprGreat.Reset();
		TwScaleSprGreat.Play(true);
	}

	void OnDisable()
	{
		ParentSprAnim.gameObject.SetActive(false);
    }
}
