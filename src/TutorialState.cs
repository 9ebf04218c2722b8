/*
 * Base for tutorial steps: ShowState toggles the manager's current object, SetVal stores m_Value,
 * and both exception hooks default to doing nothing.
 */
using UnityEngine;

public class TutorialState : MonoBehaviour
{
	public object m_Value = null;
	public virtual void ShowState(bool bShow)
	{
		SingletonBehaviour<TutorialManager>.Instance.SetActiveCurrentObject(bShow);
	}
	public void SetVal(object val) { m_Value = val; }
	public virtual void ExecuteException() { }
	public virtual void ExecuteExceptionAI() { }
}
