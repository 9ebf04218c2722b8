/*
 * Shows a damage number with a pop effect. SetUserDamage resets alpha, sets the text and starts
 * CScalePumping; when that ends, the effect sprite appears and a new CScalePumping2 pumps six
 * times toward 1.3 scale. The sprite is then hidden, and at the very end the panel fades over 0.5
 * s and deactivates.
 */
using UnityEngine;

public class BattleUserDamage : MonoBehaviour
{
	private const float c_fEffectEndScale = 1.3f;
	private const int c_nPumpingCount = 6;
	private const float c_fEffectDelay		 = 0.04f;
	private const float c_fEffectTotalTime = 1.0f;
	private const float c_fAlphaTime = 0.5f;

	private Transform m_transform;
	private CScalePumping ScalePumping = null;
	private UILabel LabelDamage;
	private UISprite SprEffect;

	void Awake()
	{
		m_transform = transform;
		ScalePumping = m_transform.GetComponent<CScalePumping>();

		// The children named LabelDamage and EffectDamage must exist, or Awake fails.
		LabelDamage = m_transform.Find("LabelDamage").GetComponent<UILabel>();
		SprEffect = m_transform.Find("EffectDamage").GetComponent<UISprite>();

		SprEffect.gameObject.SetActive(false);
	}

	public void SetUserDamage(int nDamage)
	{
		// Alpha is reset because the previous run faded the panel to 0.
		gameObject.GetComponent<UIPanel>().alpha = 1.0f;
		
		LabelDamage.text = nDamage.ToString();
		SprEffect.gameObject.SetActive(false);

		ScalePumping.enabled = true;
		ScalePumping.SetEndAction(EndFirstScale);
	}

	private void EndFirstScale()
	{
		SprEffect.gameObject.SetActive(true);

		// A new CScalePumping2 component is added each time the first scale finishes.
		CScalePumping2 ScalePumping2 = gameObject.AddComponent<CScalePumping2>();
		
		Vector3 v3Dest = Vector3.right * c_fEffectEndScale + Vector3.up * c_fEffectEndScale;
		ScalePumping2.SetScalePumpingParam(Vector3.one, v3Dest, Vector3.one);
		ScalePumping2.SetPumpingOption(c_nPumpingCount, c_fEffectDelay, c_fEffectTotalTime, EndPumping2, TotalEndPumping2);
	}

	private void EndPumping2()
	{
		SprEffect.gameObject.SetActive(false);
	}

	private void TotalEndPumping2()
	{
		TweenAlpha TwAlpha = TweenAlpha.Begin(gameObject, c_fAlphaTime, 0.0f);
		TwAlpha.from = 1.0f;
		TwAlpha.to = 0.0f;
		
		TwAlpha.onFinished = EndAlpha;
	}

	private void EndAlpha(UITweener tween)
	{
		tween.gameObject.SetActive(false);
	}
}
