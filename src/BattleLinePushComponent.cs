/*
 * A component holding one private Transform field and no behavior.
 */
using UnityEngine;

public class BattleLinePushComponent : MonoBehaviour
{
	private Transform m_transform;
}
