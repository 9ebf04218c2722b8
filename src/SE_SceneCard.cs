/*
 * Routes a scene card event to a card view, either by updating one already shown or by spawning a
 * new prefab chosen by the card's screen position.
 */
using UnityEngine;

public class SE_SceneCard : SE_Common
{
	public override void SetData(object data)
	{
		SceneCard sceneCard = data as SceneCard;
        
		// data must be a SceneCard; anything else makes sceneCard null, and reading Position
		// throws.
		SP_SceneCard samePosSceneCard = SingletonBehaviour<StoryEventManager>.Instance.GetSamePosSceneCard((eSE_SCENECARD_POS)sceneCard.Position);
        SP_SceneCard sameIDSceneCard = SingletonBehaviour<StoryEventManager>.Instance.GetSameIDSceneCard(sceneCard.ID);

        // Four cases: the same card already at this position is updated in place, a different card
        // at this position is reinitialised with the new data, the card found at another position
        // is updated (and moves there), and otherwise a new card is spawned.
        if (samePosSceneCard != null)  
        {
            if (samePosSceneCard == sameIDSceneCard) 
            {
                sameIDSceneCard.UpdateData(data);
            }
            else
            {
                samePosSceneCard.SetData(data);
            }
        }
        else
        {
            if (sameIDSceneCard != null)
            {
                sameIDSceneCard.UpdateData(data);
                return;
            }
            else
            {
                GameObject prefab = CreateSceneCardObject(sceneCard.Position);
                prefab.GetComponent<SP_SceneCard>().SetData(data);
            }
        }
	}

    /// <summary>
    /// Picks the left, right or centre prefab; any other position value falls back to the left
    /// prefab.
    /// </summary>
    GameObject CreateSceneCardObject(int nPosition)
	{
        if (nPosition == (int)eSE_SCENECARD_POS.LEFT)
        {
            return SingletonBehaviour<StoryEventManager>.Instance.AddPrefabObject(Resources.Load("Prefab/StoryEvent/SP_SceneCard_L") as GameObject);
        }
        else if (nPosition == (int)eSE_SCENECARD_POS.RIGHT)
        {
            return SingletonBehaviour<StoryEventManager>.Instance.AddPrefabObject(Resources.Load("Prefab/StoryEvent/SP_SceneCard_R") as GameObject);
        }
        else if (nPosition == (int)eSE_SCENECARD_POS.CENTER)
        {
            return SingletonBehaviour<StoryEventManager>.Instance.AddPrefabObject(Resources.Load("Prefab/StoryEvent/SP_SceneCard_C") as GameObject);
        }

        return SingletonBehaviour<StoryEventManager>.Instance.AddPrefabObject(Resources.Load("Prefab/StoryEvent/SP_SceneCard_L") as GameObject);
    }
}
