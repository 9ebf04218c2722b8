/*
 * Shows a goalkeeper guard effect through four states. NOTHING hides everything, READY shows the
 * front with its label, START adds the back and hides the label, and AUTO shows front and back
 * without the label. IsValidState is true only in NOTHING or READY.
 */
using UnityEngine;

public class CActiveGoalKeeperGuard : MonoBehaviour
{
	public Transform ParentFront;
	public Transform ParentBack;
	public UILabel LabelFront;

	private enum eSTATE
	{
		NOTHING,
		READY,
		START,
		AUTO,
		MAX
	};

	private eSTATE State = eSTATE.NOTHING;

	void Awake()
	{
		gameObject.SetActive(false);
		ParentFront.gameObject.SetActive(false);
		ParentBack.gameObject.SetActive(false);

		State = eSTATE.NOTHING;
	}

	public void SetGuardReadyEffect()
	{
		gameObject.SetActive(true);
		ParentFront.gameObject.SetActive(true);
		LabelFront.gameObject.SetActive(true);

		State = eSTATE.READY;
	}

	public void SetGuardStartEffect()
	{
		ParentBack.gameObject.SetActive(true);
		LabelFront.gameObject.SetActive(false);

		State = eSTATE.START;
	}

	public void SetAutoGuardEffect()
	{
		gameObject.SetActive(true);
		ParentFront.gameObject.SetActive(true);
		LabelFront.gameObject.SetActive(false);

		ParentBack.gameObject.SetActive(true);

		State = eSTATE.AUTO;
	}

	public void StopGoalKeeperGuard()
	{
		gameObject.SetActive(false);
		ParentFront.gameObject.SetActive(false);
		ParentBack.gameObject.SetActive(false);

		State = eSTATE.NOTHING;
	}

	public bool IsReadyState()
	{
		return (State == eSTATE.READY);
	}

	public bool IsValidState()
	{
		return (State == eSTATE.NOTHING || State == eSTATE.READY);
	}
}
