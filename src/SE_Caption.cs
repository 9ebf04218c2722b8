/*
 * Applies a caption story event by always spawning a new SP_Caption prefab and passing it the data
 * and its index. It then registers both the caption record and the spawned object with
 * StoryEventManager.
 */
using UnityEngine;

public class SE_Caption : SE_Common
{
	public override void SetData(object data1, int index)
	{
		Caption caption = data1 as Caption;

        GameObject prefab = SingletonBehaviour<StoryEventManager>.Instance.AddPrefabObject(Resources.Load("Prefab/StoryEvent/SP_Caption") as GameObject);
        prefab.GetComponent<SP_Caption>().SetData(data1, index);

        SingletonBehaviour<StoryEventManager>.Instance.AddCaption(caption);
        SingletonBehaviour<StoryEventManager>.Instance.AddSceneCaptionObject(prefab);

        // The new caption is shown only when m_SceneCaptionList.Count is exactly 1 at this point;
        // any later one starts hidden until something else activates it.
        if (SingletonBehaviour<StoryEventManager>.Instance.m_SceneCaptionList.Count == 1)
        {
            prefab.SetActive(true);
        }
        else
        {
            prefab.SetActive(false);
        }
    }
}
