/*
 * Applies a background story event: it hands the data to the existing SP_Background if the manager
 * has one, otherwise it spawns the SP_Background prefab, so normally only one background view gets
 * the data.
 */
using UnityEngine;

public class SE_Background : SE_Common
{
	public override void SetData(object data)
	{
		Background background = data as Background;

		SP_Background spBackground = SingletonBehaviour<StoryEventManager>.Instance.GetCurComponent<SP_Background>();

		if(spBackground != null)
		{
			spBackground.SetData(data);
		}
		else
		{
            GameObject prefab = SingletonBehaviour<StoryEventManager>.Instance.AddPrefabObject(Resources.Load("Prefab/StoryEvent/SP_Background") as GameObject);
            prefab.GetComponent<SP_Background>().SetData(data);
        }
	}
}
