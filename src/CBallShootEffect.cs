/*
 * Shows a ball-shot sprite and turns its parent so the sprite points along the shot, then holds it
 * there. The effect starts hidden in Awake. One of the two play methods sets the stored rotation
 * m_BallQua, and Update applies it to ParentBallShoot every frame while the component is enabled.
 * StopBallShootEffect turns the object, the sprite and the per-frame update all off.
 */
using UnityEngine;

public class CBallShootEffect : MonoBehaviour {

	public GameObject	ParentBallShoot;
	public UISprite		SprBallEffect;

	private User		m_ShootUser;

	private	Transform	m_transform;

	private TweenPosition	TwPosBall;

	private GameObject	BallShootEffectObject;

	private Quaternion	m_BallQua;
	private float		m_fDepthZ;

	private void Awake()
	{
		m_transform = transform;
		TwPosBall = ParentBallShoot.GetComponent<TweenPosition>();
		BallShootEffectObject = this.gameObject;
		m_fDepthZ = transform.localPosition.z;
		StopBallShootEffect();
	}

	/// <summary>
	/// Runs only while this component is enabled. It re-shows the object and sprite and reapplies
	/// m_BallQua each frame, so nothing else has to hold the rotation.
	/// </summary>
	private void Update()
	{
		BallShootEffectObject.SetActive(true);
		SprBallEffect.enabled = true;
		ParentBallShoot.transform.localRotation = m_BallQua;
	}

	public void PlayBallShootEffect(User shootplayer)
	{
		m_ShootUser = shootplayer;
		BallShootEffectObject.SetActive(true);
		// The sprite is hidden here, but Update turns it back on at the next frame.
		SprBallEffect.enabled = false;
		this.enabled = true;

		// Vector3.Angle is unsigned, so the Z rotation always falls in 0 to 180. For example, a
		// tween from (0,0) to (100,0) points right, 90 degrees from up, which gives Euler(0,0,90).
		Vector3 vDirection = TwPosBall.to - TwPosBall.from;
		float angle = Vector3.Angle(vDirection, GetShootDefaultBallDirection() );
		m_BallQua = Quaternion.Euler(Vector3.forward * angle);
	}
	
	public void StopBallShootEffect()
	{
		BallShootEffectObject.SetActive(false);
		SprBallEffect.enabled = false;
		this.enabled = false;
	}
	
	public void PlayShootEffectMFtoDF()
	{
		BallShootEffectObject.SetActive(true);
		SprBallEffect.enabled = true;
		this.enabled = true;
		m_BallQua = Quaternion.Euler( GetShootEffectRotation() );
	}
	
	private Vector3 GetShootDefaultBallDirection()
	{
		return Vector3.up;
	}

	/// <summary>
	/// Uses the shooter stored by PlayBallShootEffect: no rotation for the local user player, and a
	/// half turn about Z for anyone else.
	/// </summary>
	private Vector3 GetShootEffectRotation()
	{
		if (m_ShootUser == Singleton<BattleInfo>.Instance.UserPlayer)	return Vector3.zero;
		return Vector3.forward * 180.0f;
	}
}
