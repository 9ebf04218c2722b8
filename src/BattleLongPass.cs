/*
 * Animates the long-pass ball. SetBattleLongPass places the ball on the passing card, tweens it up
 * to a wait point for that side while spinning, holds, then drops it to an end point, runs the
 * caller's callback and hides the ball. Per-side data sits in two-slot arrays indexed by
 * LongPassIndex (0 user, 1 rival), and Initialize must run first because it fills the scale and
 * BallOwnPos values that every start position uses. Stages chain through tween onFinished handlers
 * and coroutines.
 */
using UnityEngine;
using System.Collections;

public class BattleLongPass : MonoBehaviour
{
	/// <summary>
	/// Vertical offset added to the start position, multiplied by the side's card scale in
	/// GetStartBallPos.
	/// </summary>
	private const float c_fRevisionPos = -25.0f;

	private const float c_fStartMoveTime = 0.25f;
	private const float c_fBallWaitTime = 1.1f;
	/// <summary>
	/// Used both as the drop duration and as the delay before the card move-in starts.
	/// </summary>
	private const float c_fEndMoveTime = 0.2f;

	public Transform ParentBall;
	public TweenPosition TwPosBall;
	public Tween360Rotation TwRotBall;
	public TweenScale TwScaleBall;

	/// <summary>
	/// Each side's BattleCard0 x scale, also used as the ball's x/y scale.
	/// </summary>
	private float[] arCardPanelScale = new float[2];

	private Vector3[] arWaitBallPos = new Vector3[2] {new Vector3(0.0f, 34.0f, 0.0f), new Vector3(0.0f, 128.0f, 0.0f)};
	private Vector3[] arEndBallPos = new Vector3[2] {new Vector3(0.0f, -170.0f, 0.0f), new Vector3(0.0f, 200.0f, 0.0f)};

	private Vector3 BallStartPos;
	private Vector3 BallOwnPos;

	private System.Action m_ActionLongPass;

	/// <summary>
	/// Stays -1 until a show or pass call picks a side, and GetStartBallPos reads it, so it must be
	/// set before that call.
	/// </summary>
	private int LongPassIndex = -1;

	// Use this for initialization
	void Start ()
	{
		ParentBall.gameObject.SetActive(false);
	}

	public void Initialize() {
		// Both cards parents must already contain "BattleCard0", or Find returns null and reading
		// localScale throws.
		arCardPanelScale[0] = CardPanelManager.Instance.GetPlayerCardsParent(Singleton<BattleInfo>.Instance.UserPlayer).Find("BattleCard0").localScale.x;
		arCardPanelScale[1] = CardPanelManager.Instance.GetPlayerCardsParent(Singleton<BattleInfo>.Instance.RivalPlayer).Find("BattleCard0").localScale.x;

		Transform BallParent = CardPanelManager.Instance.GetPlayerCardsParent(Singleton<BattleInfo>.Instance.UserPlayer).GetChild(0);
		BallOwnPos = BallParent.Find("BattleCard").Find("BallOwn").localPosition;
	}

	/// <summary>
	/// Shows or hides the ball at its start position with all tweens stopped. The card is
	/// dereferenced even when hiding, so it must not be null.
	/// </summary>
	public void ShowLongPassBall(bool bShow, BattleCard LongPassCard) {
		ParentBall.gameObject.SetActive(bShow);

		TwPosBall.enabled = false;
		TwRotBall.enabled = false;
		TwScaleBall.enabled = false;

		LongPassIndex = (LongPassCard.m_CardInfo.IsUserPlayerCard()) ? 0 : 1;

		// 롱패스 카드 타입에 따른 카드 사이즈 변화.
		ParentBall.localScale = new Vector3(arCardPanelScale[LongPassIndex], arCardPanelScale[LongPassIndex], 1.0f);
		ParentBall.localPosition = GetStartBallPos(LongPassCard);
	}

	private Vector3 GetStartBallPos(BattleCard LongPassCard) {
		float fLongPassTransform = LongPassCard.transform.localPosition.y;
		float fLongPassScale = arCardPanelScale[LongPassIndex];
		// Card y plus the scaled ball offset plus the scaled revision. For example, y 100, scale
		// 0.8 and BallOwnPos (10, 50) give (8, 100 + 40 - 20) = (8, 120).
		return Vector3.up * fLongPassTransform + BallOwnPos * fLongPassScale + Vector3.up * c_fRevisionPos * fLongPassScale;
	}

	public void SetBattleLongPass(BattleCard LongPassCard, System.Action EndActionLongPass) {
		m_ActionLongPass = EndActionLongPass;

		ParentBall.gameObject.SetActive(true);

		LongPassIndex = (LongPassCard.m_CardInfo.IsUserPlayerCard()) ? 0 : 1;

		// 롱패스 카드 타입에 따른 카드 사이즈 변화.
		ParentBall.localScale = new Vector3(arCardPanelScale[LongPassIndex], arCardPanelScale[LongPassIndex], 1.0f);

		////////////////////////////////////
		// 롱패스 볼 초기 이동 위치 반영 //
		////////////////////////////////////

		// 볼 시작 위치 세팅.
		BallStartPos = GetStartBallPos(LongPassCard);

		// Ball 초기 이동 위치 세팅.
		TwPosBall.duration = c_fStartMoveTime;
		TwPosBall.from = BallStartPos;
		TwPosBall.to = arWaitBallPos[LongPassIndex];
		TwPosBall.method = UITweener.Method.EaseOut;
		TwPosBall.Reset();
		TwPosBall.Play(true);
		// The handler is attached after Play, so EndMoveWait fires when this rise tween completes.
		TwPosBall.onFinished = EndMoveWait;

		TwRotBall.duration = c_fStartMoveTime;
		TwRotBall.from = Vector3.zero;
		TwRotBall.to = Vector3.forward * -2160.0f;	// 2160도 회전. = 6바퀴 회전.
		TwRotBall.method = UITweener.Method.EaseOut;
		TwRotBall.Reset();
		TwRotBall.Play(true);

		TwScaleBall.duration = c_fStartMoveTime;
		TwScaleBall.method = UITweener.Method.EaseOut;
		// From and to are not set here, so the scale tween uses the component's configured values
		// and plays them forward.
		TwScaleBall.Play(true);

		// With a 0.2 s delay the card move-in starts while the ball is still rising (0.25 s).
		StartCoroutine(CardInCoroutine());
	}

	IEnumerator CardInCoroutine() {
		yield return new WaitForSeconds(c_fEndMoveTime);

		// 대기 상태로 변경, 대기 상태에서 카드가 턱 올라옴.
		BattleSceneManager.Instance.GetComponent<BattleState_LongPassMove>().SetMoveInCardByLongPass();
	}

	// 초기 이동 끝난 후 -> 대기.
	void EndMoveWait(UITweener tween) {
		// Clears the handler so the position tween restarted in WaitBallCoroutine does not call
		// back into this stage.
		tween.onFinished = null;
		StartCoroutine(WaitBallCoroutine());
	}

	IEnumerator WaitBallCoroutine() {
		// 기다리는 동안 회전.
		TwRotBall.duration = 1.0f;
		TwRotBall.from = Vector3.zero;
		TwRotBall.to = Vector3.forward * -1080.0f;			// 돌아갈 때 1080도 회전. = 3바퀴 회전.
		TwRotBall.method = UITweener.Method.EaseOut;
		TwRotBall.Reset();
		TwRotBall.Play(true);

		// The 1.1 s hold outlasts the 1 s spin, so the ball comes to rest before it drops.
		yield return new WaitForSeconds(c_fBallWaitTime);

		// 다시 이동할 때는 EaseIn.
		TwPosBall.duration = c_fEndMoveTime;
		TwPosBall.from = arWaitBallPos[LongPassIndex];
		TwPosBall.to = arEndBallPos[LongPassIndex];
		TwPosBall.method = UITweener.Method.EaseIn;
		TwPosBall.Reset();
		TwPosBall.Play(true);
		TwPosBall.onFinished = EndBallFall;

		TwScaleBall.duration = c_fEndMoveTime;
		TwScaleBall.method = UITweener.Method.EaseIn;
		// Plays the scale tween in reverse, undoing the growth from the rise.
		TwScaleBall.Play(false);
	}

	// 볼 낙하까지 끝남.
	void EndBallFall(UITweener tween) {
		// 롱패스 마무리.
		if (m_ActionLongPass != null) {
			// Runs roughly 1.55 s after SetBattleLongPass (0.25 rise, 1.1 hold, 0.2 drop), before
			// the ball is hidden.
			m_ActionLongPass();
		}

		ParentBall.gameObject.SetActive(false);
	}

	public void HideLongPass() {
		ParentBall.gameObject.SetActive(false);
	}
}
