/*
 * Plays the reveal sequence for a newly obtained card or spirit stone as a chain of tweens, where
 * each onFinished handler starts the next step. From PlayElementIn, one branch scales the slot in
 * with the back light, then shows the reward and fades the slot out. It then waits for
 * RarityStarEnd before scaling in the rarity text. The other branch brings in the zodiacs and
 * middle light and starts their per-frame spin in Update. The end either waits for a click on
 * OnClickEnd or runs the end action after a delay, and ResetAni then restores the starting state.
 */
using System.Collections;
using UnityEngine;

public class ShowEffect : MonoBehaviour
{
	private const float gapF = 0.15f;

	private const float c_deltaLimit = 190f;

	private const float c_deltaIncrease = 100f;

	private const float c_startRotation = 0.01f;

	public GameObject m_Elements;

	public GameObject m_Zodiacs;

	public GameObject m_MidLight;

	public GameObject m_SlotParent;

	public GameObject m_BackLight;

	public GameObject m_Reward;

	public GameObject m_StarSpread;

	public GameObject m_RarityTextParent;

	public UILocalizeSprite m_RarityText;

	/// <summary>
	/// True for a card run and false for a stone run. It picks the slot and reward child by name
	/// and whether rarity text shows, so it must still hold the last run's kind when ResetAni hides
	/// the reward.
	/// </summary>
	private bool m_CardF;

	private GameObject m_Slot;

	/// <summary>
	/// Holds the card's TotalValue or the stone's It_Value and is only used to pick the rarity text
	/// sprite.
	/// </summary>
	private int m_Rarity;

	private float m_EndDelay;

	private System.Action m_EndAction;

	private System.Action m_EndPlayRarityTextInAction;

	private InvenCard m_InvenCard;

	private SpiritStone m_SpiritStone;

	private float dZodiacRotation;

	private float dLightRotation;

	private bool MidLightRotateStart;

	private bool ZodiacRotateStart;

	public bool RarityStarEnd { get; set; }

	/// <summary>
	/// A null or zero endDelay leaves the ending to a click; any other value ends the effect
	/// automatically after that many seconds.
	/// </summary>
	public void StartCardAni(InvenCard card, System.Action endAction, System.Action endPlayRarityTextInAction = null, float? endDelay = null)
	{
		m_EndDelay = ((!endDelay.HasValue) ? 0f : endDelay.Value);
		// Enables the collider so the effect can be clicked; ResetAni disables it again.
		base.gameObject.collider.enabled = true;
		m_CardF = true;
		m_Rarity = card.TotalValue;
		m_InvenCard = card;
		m_EndAction = endAction;
		m_EndPlayRarityTextInAction = endPlayRarityTextInAction;
		// m_CardF was just set to true, so this always finds CardSlot.
		m_Slot = m_SlotParent.transform.Find((!m_CardF) ? "StoneSlot" : "CardSlot").gameObject;
		RarityStarEnd = false;
		PlayElementIn();
	}

	public void StartStoneAni(Item itemInfo, System.Action endAction)
	{
		base.gameObject.collider.enabled = true;
		m_CardF = false;
		m_Rarity = itemInfo.It_Value;
		// Wraps the item key in a SpiritStone for ShowEffectStone to display.
		m_SpiritStone = new SpiritStone(0L, itemInfo.Key, 1);
		m_EndAction = endAction;
		m_Slot = m_SlotParent.transform.Find((!m_CardF) ? "StoneSlot" : "CardSlot").gameObject;
		RarityStarEnd = false;
		PlayElementIn();
	}

	/// <summary>
	/// Each frame, speed grows by Lerp(0, speed, k*deltaTime), whose factor clamps at 1. At 60 fps
	/// the zodiac factor 100*0.0167 clamps, so its speed doubles each frame from 0.01 until capped
	/// at 190. The light factor is about 0.83, so its speed grows about 83% per frame up to 95.
	/// </summary>
	private void Update()
	{
		if (ZodiacRotateStart)
		{
			m_Zodiacs.transform.Rotate(Vector3.back * Time.deltaTime, dZodiacRotation);
			dZodiacRotation += Mathf.Lerp(0f, dZodiacRotation, 100f * Time.deltaTime);
			dZodiacRotation = Mathf.Min(dZodiacRotation, 190f);
		}
		if (MidLightRotateStart)
		{
			m_MidLight.transform.Rotate(Vector3.back * Time.deltaTime, -1f * dLightRotation);
			dLightRotation += Mathf.Lerp(0f, dLightRotation, 50f * Time.deltaTime);
			dLightRotation = Mathf.Min(dLightRotation, 95f);
		}
	}

	/// <summary>
	/// Runs when the elements finish scaling and passes on to PlaySlotScale once the slot fade-in
	/// ends.
	/// </summary>
	private void PlaySlotIn(UITweener tw)
	{
		m_Slot.SetActive(true);
		TweenAlpha component = m_Slot.GetComponent<TweenAlpha>();
		component.onFinished = PlaySlotScale;
		component.Reset();
		component.Play(true);
	}

	/// <summary>
	/// Starts the back light alongside the slot scale, and ShowReward when the scale ends.
	/// </summary>
	private void PlaySlotScale(UITweener tw)
	{
		TweenScale component = m_Slot.GetComponent<TweenScale>();
		component.onFinished = ShowReward;
		component.Reset();
		component.Play(true);
		PlayBackLightIn();
	}

	private void ShowReward(UITweener tw)
	{
		StartCoroutine(PlaySlotOut());
	}

	/// <summary>
	/// Waits 0.15 s before the reward and star burst appear, then 0.15 s more before Play(false)
	/// reverses the slot fade. The handler is cleared first so PlaySlotScale does not run again.
	/// </summary>
	private IEnumerator PlaySlotOut()
	{
		yield return new WaitForSeconds(0.15f);
		GameObject reward = m_Reward.transform.Find((!m_CardF) ? "Stone" : "Card").gameObject;
		reward.SetActive(true);
		if (m_CardF)
		{
			reward.GetComponent<ShowEffectCard>().CardInfo = m_InvenCard;
		}
		else
		{
			reward.GetComponent<ShowEffectStone>().StoneInfo = m_SpiritStone;
		}
		m_StarSpread.gameObject.SetActive(true);
		m_StarSpread.particleSystem.Play();
		yield return new WaitForSeconds(0.15f);
		TweenAlpha al = m_Slot.GetComponent<TweenAlpha>();
		al.onFinished = null;
		al.Reset();
		al.Play(false);
		StartCoroutine(PlayRarityTextIn());
	}

	/// <summary>
	/// Disabling the button message stops further clicks from reaching here, and the end action is
	/// nulled after its single call.
	/// </summary>
	private void OnClickEnd()
	{
		base.gameObject.GetComponent<UIButtonMessage>().enabled = false;
		if (m_EndAction != null)
		{
			m_EndAction();
			m_EndAction = null;
		}
		ResetAni();
	}

	/// <summary>
	/// Zero delay arms the UIButtonMessage to call OnClickEnd; otherwise it waits, calls the end
	/// action once, waits 0.15 s more and resets.
	/// </summary>
	private IEnumerator HideEffect()
	{
		if (m_EndDelay == 0f)
		{
			base.gameObject.GetComponent<UIButtonMessage>().enabled = true;
			base.gameObject.GetComponent<UIButtonMessage>().functionName = "OnClickEnd";
		}
		else
		{
			yield return new WaitForSeconds(m_EndDelay);
			if (m_EndAction != null)
			{
				m_EndAction();
				m_EndAction = null;
			}
			yield return new WaitForSeconds(0.15f);
			ResetAni();
		}
	}

	/// <summary>
	/// Polls every fixed update until RarityStarEnd is set, which ShowEffectCard does once its last
	/// rarity star lands.
	/// </summary>
	private IEnumerator PlayRarityTextIn()
	{
		while (true)
		{
			if (RarityStarEnd)
			{
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		TweenScale sc = m_RarityTextParent.GetComponent<TweenScale>();
		// After the text scales in, this starts the endless blink and HideEffect, then calls the
		// optional rarity-text callback once.
		sc.onFinished = delegate
		{
			StartCoroutine(PlayRarityTextFlip());
			StartCoroutine(HideEffect());
			if (m_EndPlayRarityTextInAction != null)
			{
				m_EndPlayRarityTextInAction();
				m_EndPlayRarityTextInAction = null;
			}
		};
		sc.Reset();
		sc.Play(true);
		string img = "newCard_normal";
		// Rarity 1 or 2 maps to normal, 3 to rare, 4 to super rare, and any other value, including
		// 0 or above 4, to ultra super rare.
		switch (m_Rarity)
		{
		case 1:
		case 2:
			img = "newCard_normal";
			break;
		case 3:
			img = "newCard_rare";
			break;
		case 4:
			img = "newCard_superRare";
			break;
		default:
			img = "newCard_ultraSuperRare";
			break;
		}
		m_RarityText.spriteName = img;
		// Rarity text shows only for cards, so a stone run leaves it hidden.
		m_RarityText.gameObject.SetActive(m_CardF);
	}

	private IEnumerator PlayRarityTextFlip()
	{
		while (true)
		{
			// Alternates grey and white every 0.1 s for as long as the coroutine runs.
			yield return new WaitForSeconds(0.1f);
			m_RarityText.color = new Color(0.7f, 0.7f, 0.7f);
			yield return new WaitForSeconds(0.1f);
			m_RarityText.color = Color.white;
		}
	}

	private void PlayBackLightIn()
	{
		TweenScale component = m_BackLight.GetComponent<TweenScale>();
		component.onFinished = PlayBackLightFlip;
		component.Reset();
		component.Play(true);
	}

	private void PlayBackLightFlip(UITweener tw)
	{
		TweenScale component = m_BackLight.transform.Find("BackLightBG").GetComponent<TweenScale>();
		component.Reset();
		component.Play(true);
	}

	/// <summary>
	/// Scale and alpha start together and fork the chain: scale leads to the slot and reward, alpha
	/// to the zodiacs and middle light.
	/// </summary>
	private void PlayElementIn()
	{
		CSoundManager.Instance.PlaySound("snd_show_effect_get", true);
		TweenScale component = m_Elements.GetComponent<TweenScale>();
		component.onFinished = PlaySlotIn;
		component.Reset();
		component.Play(true);
		TweenAlpha component2 = m_Elements.GetComponent<TweenAlpha>();
		component2.onFinished = PlayZodiacIn;
		component2.Reset();
		component2.Play(true);
	}

	private void PlayZodiacIn(UITweener tw)
	{
		TweenScale component = m_Zodiacs.GetComponent<TweenScale>();
		component.onFinished = PlayMidLightIn;
		component.Reset();
		component.Play(true);
	}

	private void PlayMidLightIn(UITweener tw)
	{
		TweenScale component = m_MidLight.GetComponent<TweenScale>();
		component.onFinished = PlayRotate;
		component.Reset();
		component.Play(true);
	}

	private void PlayRotate(UITweener tw)
	{
		PlayMidLightRotate();
		PlayZodiacRotate();
	}

	/// <summary>
	/// Starts at 0.01 rather than 0 because Update's growth is proportional to the current speed,
	/// and a speed of 0 would never grow.
	/// </summary>
	private void PlayMidLightRotate()
	{
		MidLightRotateStart = true;
		dLightRotation = 0.01f;
	}

	private void PlayZodiacRotate()
	{
		ZodiacRotateStart = true;
		dZodiacRotation = 0.01f;
	}

	/// <summary>
	/// Resets every tween the chain touched, stops and unrotates the spinners, and hides the slot,
	/// reward, star burst and rarity text so the next run starts fresh. m_Slot is null-checked
	/// because it is only found once a run has begun.
	/// </summary>
	public void ResetAni()
	{
		TweenScale component = m_Elements.GetComponent<TweenScale>();
		component.Reset();
		TweenAlpha component2 = m_Elements.GetComponent<TweenAlpha>();
		component2.Reset();
		component = m_Zodiacs.GetComponent<TweenScale>();
		component.Reset();
		component = m_MidLight.GetComponent<TweenScale>();
		component.Reset();
		MidLightRotateStart = false;
		dLightRotation = 0f;
		ZodiacRotateStart = false;
		dZodiacRotation = 0f;
		m_MidLight.transform.localRotation = Quaternion.identity;
		m_Zodiacs.transform.localRotation = Quaternion.identity;
		if (m_Slot != null)
		{
			m_Slot.GetComponent<TweenScale>().Reset();
			m_Slot.SetActive(false);
		}
		component = m_BackLight.GetComponent<TweenScale>();
		component.Reset();
		component = m_BackLight.transform.Find("BackLightBG").GetComponent<TweenScale>();
		component.Reset();
		m_Reward.transform.Find((!m_CardF) ? "Stone" : "Card").gameObject.SetActive(false);
		m_StarSpread.particleSystem.Stop();
		m_StarSpread.gameObject.SetActive(false);
		component = m_RarityTextParent.GetComponent<TweenScale>();
		// Clears the rarity-text handler so no stale callback carries into the next run.
		component.onFinished = null;
		component.Reset();
		m_RarityText.gameObject.SetActive(false);
		base.gameObject.collider.enabled = false;
	}
}
