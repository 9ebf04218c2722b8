/*
 * Applies an addition story event: it reuses the SP_Addition component StoryEventManager reports
 * as current, or loads and spawns the SP_Addition prefab when none exists, then forwards the data.
 */
using UnityEngine;

public class SE_Addition : SE_Common
{
	public override void SetData(object data)
	{
		Addition addition = data as Addition;

		SP_Addition sp_Addition = SingletonBehaviour<StoryEventManager>.Instance.GetCurComponent<SP_Addition>();

		if(sp_Addition != null)
		{
			sp_Addition.SetData(data);
		}
		else
		{
            GameObject prefab = SingletonBehaviour<StoryEventManager>.Instance.AddPrefabObject(Resources.Load("Prefab/StoryEvent/SP_Addition") as GameObject);
            prefab.GetComponent<SP_Addition>().SetData(data);
        }
	}
}
