/*
 * Starts the full-screen splash movie and the logo fade; 1.5 seconds after the fade finishes, the
 * UpdatePatch scene loads.
 */
using UnityEngine;

public class SplashManager : MonoBehaviour {
	public TweenAlpha	m_LogoTw;
	// Use this for initialization
	void Start () {
		// The finish callback is attached before the fade is started.
		m_LogoTw.onFinished = delegate(UITweener tween) {
			Invoke("StartLoadScene", 1.5f);
		};

		Handheld.PlayFullScreenMovie("downloaded_from_play_splash_final.mp4", Color.black, FullScreenMovieControlMode.Hidden);
		Invoke("StartLogoFadeIn", 0.01f);
	}

	void StartLogoFadeIn()
	{
		m_LogoTw.Play(true);
	}

	void StartLoadScene()
	{
		Application.LoadLevel("UpdatePatch");
	}
}
