/*
 * Applies a title story event: it passes the data to StoryEventManager's current SP_Title, or
 * spawns the SP_Title prefab when there is none.
 */
using UnityEngine;

public class SE_Title : SE_Common
{
	public override void SetData(object data)
	{
		Addition addition = data as Addition;

		SP_Title sp_Title = SingletonBehaviour<StoryEventManager>.Instance.GetCurComponent<SP_Title>();

		if(sp_Title != null)
		{
			sp_Title.SetData(data);
		}
		else
		{
            GameObject prefab = SingletonBehaviour<StoryEventManager>.Instance.AddPrefabObject(Resources.Load("Prefab/StoryEvent/SP_Title") as GameObject);
            prefab.GetComponent<SP_Title>().SetData(data);
        }
    }
}
