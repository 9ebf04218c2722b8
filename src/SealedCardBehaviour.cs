/*
 * Drives a face-down card that flips to reveal itself. SetData loads the card and hides its face
 * and stars behind a back sprite chosen from the character's value. StartFaceUp swaps the back for
 * a cover texture whose TweenAlpha fade plays over the now-visible card. When the fade ends, the
 * cover deactivates and an optional caller callback runs. PlayNew separately replays the new-badge
 * fade.
 */
using UnityEngine;

public class SealedCardBehaviour : MonoBehaviour
{
	public CardListUIContent m_CardContent;

	public UITexture m_CoverTexture;

	public UISprite m_Back;

	/// <summary>
	/// Both cover properties read and write the cover texture's TweenAlpha, so they change the
	/// timing of the fade that StartFaceUp plays.
	/// </summary>
	public float CoverDelay
	{
		get
		{
			return m_CoverTexture.GetComponent<TweenAlpha>().delay;
		}
		set
		{
			m_CoverTexture.GetComponent<TweenAlpha>().delay = value;
		}
	}

	public float CoverDuration
	{
		get
		{
			return m_CoverTexture.GetComponent<TweenAlpha>().duration;
		}
		set
		{
			m_CoverTexture.GetComponent<TweenAlpha>().duration = value;
		}
	}

	/// <summary>
	/// Each StartFaceUp call overwrites this, so a second flip before the fade ends replaces the
	/// first callback.
	/// </summary>
	private System.Action OnFinishedCoverTwFunc { get; set; }

	private void Awake()
	{
		// Hooked once here, so every cover fade ends through OnFinishedCoverTw.
		m_CoverTexture.GetComponent<TweenAlpha>().onFinished = OnFinishedCoverTw;
	}

	private void OnFinishedCoverTw(UITweener tween)
	{
		tween.gameObject.SetActive(false);
		if (OnFinishedCoverTwFunc != null)
		{
			OnFinishedCoverTwFunc();
		}
	}

	public void SetData(InvenCard card, bool isNew)
	{
		m_CardContent.CardInfo = card;
		m_CardContent.IsNew = isNew;
		// Stars are hidden the same way StartFaceUp shows them: through the Stars object when it
		// exists, otherwise by disabling the helper itself.
		RarityStarsHelper component = m_CardContent.GetComponent<RarityStarsHelper>();
		if (component.Stars == null)
		{
			component.enabled = false;
		}
		else
		{
			component.Stars.gameObject.SetActive(false);
		}
		m_CardContent.PrintText(string.Empty);
		m_CardContent.gameObject.SetActive(false);
		// The cover takes the card sprite's atlas alpha map and outer UV rect, so the fading cover
		// matches the card image's shape.
		m_CoverTexture.mainTexture = m_CardContent.m_ImgSpr.atlas.alphaMap;
		m_CoverTexture.uvRect = m_CardContent.m_ImgSpr.outerUV;
		m_CoverTexture.gameObject.SetActive(false);
		m_Back.spriteName = Singleton<ResourceManager>.Instance.GetBoxBackSprName(card.CharInfo.Ch_Value);
		m_Back.gameObject.SetActive(true);
	}

	public void StartFaceUp(bool bStopNew = false, System.Action onFinishedCoverTwFunc = null)
	{
		m_Back.gameObject.SetActive(false);
		m_CoverTexture.gameObject.SetActive(true);
		OnFinishedCoverTwFunc = onFinishedCoverTwFunc;
		TweenAlpha component = m_CoverTexture.GetComponent<TweenAlpha>();
		component.Play(true);
		component.Reset();
		CSoundManager.Instance.PlaySound("snd_card_acquire_part2", true);
		m_CardContent.gameObject.SetActive(true);
		// With bStopNew, the new badge is frozen fully opaque instead of fading.
		if (bStopNew && m_CardContent.m_IsNewObj != null)
		{
			TweenAlpha component2 = m_CardContent.m_IsNewObj.GetComponent<TweenAlpha>();
			component2.alpha = 1f;
			component2.enabled = false;
		}
		RarityStarsHelper component3 = m_CardContent.GetComponent<RarityStarsHelper>();
		if (component3.Stars == null)
		{
			component3.enabled = true;
		}
		else
		{
			component3.Stars.gameObject.SetActive(true);
		}
	}

	public void PlayNew()
	{
		if (m_CardContent.IsNew && m_CardContent.m_IsNewObj != null)
		{
			TweenAlpha component = m_CardContent.m_IsNewObj.GetComponent<TweenAlpha>();
			component.Play(true);
			component.Reset();
		}
	}
}
