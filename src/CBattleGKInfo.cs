/*
 * Fills the enemy goalkeeper panel with its element icon, HP text and bar, and thumbnail, and
 * slides the panel in. CloseGKInfo plays the slide in reverse, then EndMoveGKInfo deactivates the
 * panel.
 */
using UnityEngine;

public class CBattleGKInfo : MonoBehaviour {
	public UISprite		SprGKIcon;
	public UILabel		LabelHP;
	public UISlider		ProgressHP;
	public UISprite		SprGKCard;

	public TweenPosition	TwPosGKInfo;
	
	public void SetGKInfo(Card EnemyGKInfo)
	{
		//Common info
		SprGKIcon.spriteName = Singleton<ResourceManager>.Instance.GetGKElementIconName(EnemyGKInfo.data.CharInfo.Ch_Element);
		
		//HP
		LabelHP.text = ((int)Mathf.Ceil(EnemyGKInfo.HP)).ToString();
		// The label rounds HP up, so 12.3 shows as 13.
		ProgressHP.sliderValue = EnemyGKInfo.HPRate;

		//Card Thumbnail
		Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(SprGKCard, EnemyGKInfo.data, true, null);

		TwPosGKInfo.Play(true);
		TwPosGKInfo.Reset();

		// Clears any deactivate callback left by CloseGKInfo so the panel stays visible after
		// sliding in.
		TwPosGKInfo.onFinished = null;
	}

	public void CloseGKInfo()
	{
		if (this.gameObject.activeSelf == false)		return;

		TwPosGKInfo.Play(false);
		TwPosGKInfo.Reset();

		// Assigned after Play; the callback still fires because the tween only finishes on a later
		// frame.
		TwPosGKInfo.onFinished = new UITweener.OnFinished(EndMoveGKInfo);
	}

	void EndMoveGKInfo(UITweener tween)
	{
		tween.gameObject.SetActive(false);
	}
}
