/*
 * Base for story event handlers, with two empty virtual SetData overloads; each subclass overrides
 * only the one its event needs.
 */
using UnityEngine;

public class SE_Common : MonoBehaviour
{
	public virtual void SetData(object data)
	{

	}

    public virtual void SetData(object data1, int index)
    {

    }
}
