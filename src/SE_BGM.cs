/*
 * Applies a BGM story event: it hands the data to the current SP_BGM if StoryEventManager has one,
 * otherwise it spawns the SP_BGM prefab and passes the data to that.
 */
using UnityEngine;

public class SE_BGM : SE_Common
{
	public override void SetData(object data)
	{
		BGM bgm = data as BGM;

		SP_BGM prefaBGM = SingletonBehaviour<StoryEventManager>.Instance.GetCurComponent<SP_BGM>();

		if(prefaBGM != null)
		{
			prefaBGM.SetData(data);
		}
		else
		{
            GameObject prefab = SingletonBehaviour<StoryEventManager>.Instance.AddPrefabObject(Resources.Load("Prefab/StoryEvent/SP_BGM") as GameObject);
            prefab.GetComponent<SP_BGM>().SetData(data);
        }
	}
}
