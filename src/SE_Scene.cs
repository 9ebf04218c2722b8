/*
 * Scene events are accepted but the override does nothing with the data.
 */
using UnityEngine;

public class SE_Scene : SE_Common
{
	public override void SetData(object data)
    {   
        
	}
}
