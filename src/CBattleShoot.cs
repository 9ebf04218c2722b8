using UnityEngine;

/// <summary>
/// Plays the shot card animation. SetShootInfo shows the one element marker matching the card's
/// element, stores a completion callback, and starts three tweens in a chain: down to centre,
/// character move, then centre to top. The callback is invoked when the last tween ends.
/// </summary>
public class CBattleShoot : MonoBehaviour {

	private Transform m_transform;

	public TweenPosition		TwPosDownToCenter;
	public TweenPosition		TwPosCenterToTop;
	public TweenPosition		TwPosCharacterMove;

	public float				CardMoveTotalTime;
	System.Action				m_EndBattleShoot = null;

	private void Awake()
	{
		m_transform = transform;
		// The stages run one after another, so this sum of delays and durations is the length of
		// the whole chain.
		CardMoveTotalTime =		TwPosDownToCenter.delay + TwPosDownToCenter.duration + 
								TwPosCenterToTop.delay + TwPosCenterToTop.duration + 
								TwPosCharacterMove.delay + TwPosCharacterMove.duration;
	}

	public void SetShootInfo(Card CardInfo, System.Action EndShoot)
	{
		UITexture CharTexture = m_transform.Find("PanelTexture").Find("Texture").GetComponent<UITexture>();

		for(int i=0; i<5; ++i)
		{
			GameObject TargetElement = m_transform.Find( string.Format("Element{0}", i)).gameObject;
			// Element values are 1-based, so element 1 shows Element0. A value outside 1..5 leaves
			// every marker hidden.
			int nElement = (int)CardInfo.data.CharInfo.Ch_Element - 1;
			if(nElement == i)	TargetElement.SetActive(true);
			else				TargetElement.SetActive(false);
		}
		
		
		m_EndBattleShoot = EndShoot;
		
		PlayBattleShoot();
	}
	
	
	#region Play Battle Shoot
	
	public void PlayBattleShoot()
	{
		InitTweenPosition();

		SetCardMove();
	}

	private void InitTweenPosition()
	{
		// Resets all three tweens so a replay starts from the beginning.
		TwPosDownToCenter.Reset();
		TwPosCenterToTop.Reset();
		TwPosCharacterMove.Reset();
	}

	#region Card Move Event
	private void SetCardMove()
	{
		TwPosDownToCenter.enabled = true;
		TwPosDownToCenter.onFinished = new UITweener.OnFinished( EndDownToCenter );
	}
	
	void EndDownToCenter(UITweener Tween)
	{
		Tween.enabled = false;
		TwPosCharacterMove.enabled = true;
		TwPosCharacterMove.onFinished = new UITweener.OnFinished( EndCharacterMove );
	}
	
	/// <summary>
	/// The character move runs between the other two stages, so the centre-to-top stage starts only
	/// here.
	/// </summary>
	void EndCharacterMove(UITweener Tween)
	{
		Tween.enabled = false;
		TwPosCenterToTop.enabled = true;
		TwPosCenterToTop.onFinished = new UITweener.OnFinished( EndCenterToTop );
	}
	
	void EndCenterToTop(UITweener Tween)
	{
		Tween.enabled = false;
		
		if(m_EndBattleShoot != null)
			m_EndBattleShoot();
	}
	#endregion
	
	#endregion
}
