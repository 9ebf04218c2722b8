/*
 * Animates the ball from a passing card to a receiving card, then can drop it in two tween steps.
 * SetBallMove sets up the card-to-card tween and stores the final callback. PlayPutGround or
 * SetPlayLongPassPutGround starts the drop, EndMovePutGround1 chains the second step, and
 * EndBallMove hides the ball and calls the stored action.
 */
using UnityEngine;

public class CBallMove : MonoBehaviour
{
	private const float c_fGoalPosX = 70.0f;
	private const float c_fGoalPosY = -100.0f;

	private const float c_fMoveTime = 0.3f;

	private Transform m_transform;
	public TweenPosition TwPosCardToCard;
	public TweenPosition TwPosPutGround1;
	public TweenPosition TwPosPutGround2;
	/// <summary>
	/// Row 0 (50, -50) is the first drop offset; row 1 (70, -100) is both the start offset from the
	/// passer and the total drop offset. The second step moves by their difference (20, -50),
	/// ending (70, -100) from the drop start.
	/// </summary>
	private float[,] ar_RevisionPos = { { 50.0f, -50.0f }, { c_fGoalPosX, c_fGoalPosY } }; //프리팹의 Pos(55, -68, 0)을 기준으로 한다.

	private BattleCard m_PassCard;
	private BattleCard m_ReceiveCard;

	private System.Action m_ActionEndBallMove = null;


	void Awake()
	{
		m_transform = transform;

		gameObject.SetActive(false);
	}

	public void SetBallMove(BattleCard PassCard, BattleCard ReceiveCard, UITweener.OnFinished EndMoveCardToCard, System.Action ActionEndBallMove)
	{
		gameObject.SetActive(true);

		m_PassCard		= PassCard;
		m_ReceiveCard	= ReceiveCard;

		Vector3 GoalPos = Vector3.right * ar_RevisionPos[1, 0] + Vector3.up * ar_RevisionPos[1, 1];

		TwPosCardToCard.from = m_PassCard.transform.localPosition + GoalPos; 
		TwPosCardToCard.to = m_ReceiveCard.transform.localPosition;
		TwPosCardToCard.Reset();
		TwPosCardToCard.enabled = true;
		// Duration grows with distance: 500 units gives 500 / 1000 × 0.3 = 0.15 s.
		TwPosCardToCard.duration = (TwPosCardToCard.to - TwPosCardToCard.from).magnitude / 1000.0f * c_fMoveTime;
		TwPosCardToCard.onFinished = EndMoveCardToCard;

		// Both drop tweens are stopped and their callbacks cleared so nothing from a previous pass
		// fires.
		TwPosPutGround1.enabled = false;
		TwPosPutGround1.onFinished = null;

		TwPosPutGround2.enabled = false;
		TwPosPutGround2.onFinished = null;

		m_ActionEndBallMove = ActionEndBallMove;
	}

	public void PlayPutGround()
	{
		// The drop starts at the receiver's position, the card-to-card target.
		TwPosPutGround1.from = TwPosCardToCard.to; 
		TwPosPutGround1.to = TwPosCardToCard.to + Vector3.right * ar_RevisionPos[0, 0] + Vector3.up * ar_RevisionPos[0, 1];
		TwPosPutGround1.Reset();
		TwPosPutGround1.enabled = true;
		TwPosPutGround1.onFinished = EndMovePutGround1;
	}

	private void EndMovePutGround1(UITweener tween)
	{
		tween.enabled = false;
		tween.onFinished = null;

		TwPosPutGround2.from = TwPosPutGround1.to;
		TwPosPutGround2.to = TwPosPutGround1.to + Vector3.right * (ar_RevisionPos[1, 0] - ar_RevisionPos[0, 0]) + Vector3.up * (ar_RevisionPos[1, 1] - ar_RevisionPos[0, 1]);
		TwPosPutGround2.Reset();
		TwPosPutGround2.enabled = true;
		TwPosPutGround2.onFinished = EndBallMove;
	}

	private void EndBallMove(UITweener tween)
	{
		// The ball is hidden before the end action runs.
		tween.gameObject.SetActive(false);

		if (m_ActionEndBallMove != null) m_ActionEndBallMove();
	}

	/// <summary>
	/// Long-pass variant: skips the card-to-card tween and starts the drop at BallStartPos.
	/// </summary>
	public void SetPlayLongPassPutGround(Vector3 BallStartPos, System.Action ActionEndBallMove)
	{
		//볼을 바로 시작좌표에 띄운다.
		gameObject.SetActive(true);

		TwPosPutGround1.from = BallStartPos;
		TwPosPutGround1.to = BallStartPos + Vector3.right * ar_RevisionPos[0, 0] + Vector3.up * ar_RevisionPos[0, 1];
		TwPosPutGround1.Reset();
		TwPosPutGround1.enabled = true;
		TwPosPutGround1.onFinished = EndMovePutGround1;

		m_ActionEndBallMove = ActionEndBallMove;
	}

}
