/*
 * Shows the named sprite from the atlas chosen by the player's default card, at its original
 * scale. If the atlas lacks that name, SprImg is left as it was.
 */
using UnityEngine;

public class TP_ImgLeftGray : TP_ImgBase 
{

	public UISprite SprImg;

	public void SetImgLeftGray(string SprName)
	{
		UIAtlas Atlas = SingletonBehaviour<TutorialManager>.Instance.m_TutorialAtlasList.GetAtlasByDefaultCard();
		UIAtlas.Sprite Spr = Atlas.GetSprite(SprName);
		if (Spr != null)
		{
			SprImg.atlas = Atlas;
			SprImg.spriteName = Spr.name;

			Singleton<ResourceManager>.Instance.SetSpriteOriginScale(SprImg);
		}
	}
}
