/*
 * Loops a title animation and places a star effect at a per-language spot. OnEnable moves the
 * star's parent to starPos indexed by the current language, hides the star and restarts the title.
 * Each time the title finishes, the star plays and the title replays one second later.
 */
using UnityEngine;

public class TitleStarEff : MonoBehaviour
{

	public UISpriteAnimationInstant m_TitleEff;
	public UISpriteAnimationInstant m_StarEff;

	public eLanguage language;
	
	public Transform[] starPos = new Transform[7];

	void Awake ()
	{
		language = Singleton<OptionManager>.Instance.Language;
		
		m_TitleEff.OnFinished = delegate {
			m_TitleEff.Invoke("Reset", 1f);
			m_StarEff.Reset();
		};
	}

	void OnEnable ()
	{
		
		language = Singleton<OptionManager>.Instance.Language;
		
		m_StarEff.transform.parent.localPosition = starPos[(int)language].localPosition;
		
		m_StarEff.enabled = false;
		m_StarEff.gameObject.SetActive (false);
		
		m_TitleEff.enabled = true;
		m_TitleEff.CancelInvoke ();
		m_TitleEff.Reset ();
	}

	void OnDisable ()
	{
		m_TitleEff.CancelInvoke ();
		m_TitleEff.enabled = false;
		m_TitleEff.gameObject.SetActive (false);
	}
}
