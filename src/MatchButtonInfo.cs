/*
 * Base for match buttons, with an empty virtual Reset that subclasses can override.
 */
using UnityEngine;

public class MatchButtonInfo : MonoBehaviour
{
	public virtual void Reset()
	{

	}
}
