/*
 * Empty MonoBehaviour with no members, adding no behavior to its GameObject.
 */
using UnityEngine;

public class TP_DescImg : MonoBehaviour {

}
