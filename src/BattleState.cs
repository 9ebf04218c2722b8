/*
 * Base for battle scene states; subclasses override the empty StartPlay and UpdatePlay coroutines
 * where they need them.
 */
using UnityEngine;
using System.Collections;

public class BattleState : MonoBehaviour {
	protected float m_fLocalTime;

	public virtual IEnumerator StartPlay(BattleCard TargetCard = null){yield return null;}
	public virtual IEnumerator UpdatePlay(BattleCard TargetCard = null){yield return null;}
}
