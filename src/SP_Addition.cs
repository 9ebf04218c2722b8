/*
 * Shows an added image layer in a story scene. SetData sets it at depth -6, takes its sprite from
 * the story's addition atlas and adjusts the depth by the position flag. It then fades the layer
 * in or out according to the Fx flag and destroys the object after a fade-out.
 */
using UnityEngine;

public class SP_Addition : SP_Common
{
	const float c_fDepthZ = -6.0f;

	#region SerializeField
	public UISprite SprTexture;
	#endregion

	// 初期設定
	public override void SetData(object data)
	{
		m_transform = transform;
		m_transform.localPosition = Vector3.forward * c_fDepthZ;

		Addition adddata = data as Addition;

		// 画像着せ替え
		SprTexture.atlas = SingletonBehaviour<StoryEventManager>.Instance.AdditionAtlas;
		SprTexture.spriteName = adddata.TextureName;
		SprTexture.MakePixelPerfect();

        // position
		if (adddata.Position == 0)
		{
			// Position 0 gives z -8 and position 1 gives z -4; any other value keeps -6.
			m_transform.localPosition += Vector3.forward * -2;
		}
		else if (adddata.Position == 1)
		{
			m_transform.localPosition += Vector3.forward * 2;
		}

		// フェード
		if (adddata.Fx == 0)
		{
			// Fx 0 starts an ease-in-out group alpha tween from 0, and Fx 1 starts one from 1. Any
			// other Fx value starts no tween.
			TweenAlphaGroup twag = TweenAlphaGroup.Begin(this.gameObject, 1.0f, 1.0f);
			twag.alpha = 0;
			twag.from = 0;
			twag.method = UITweener.Method.EaseInOut;
		}
		else if (adddata.Fx == 1)
		{
			TweenAlphaGroup twag = TweenAlphaGroup.Begin(this.gameObject, 1.0f, 0.0f);
			twag.alpha = 1;
			twag.from = 1;
			twag.method = UITweener.Method.EaseInOut;
			twag.onFinished = EndFadeOut;
		}
	}

	void EndFadeOut(UITweener tween)
	{
		GameObject.Destroy(this.gameObject);
	}

}
