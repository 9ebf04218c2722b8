/*
 * Picks an illustration atlas: DefaultCard 2 selects the second entry, and any other value selects
 * the first.
 */
using UnityEngine;

public class TutorialAtlasList : MonoBehaviour {

	public UIAtlas[] ar_IllustAtlas = new UIAtlas[2];

	public UIAtlas GetAtlasByDefaultCard()
	{
		if (SingletonBehaviour<PlayerAssetManager>.Instance.AssetInfo.DefaultCard == 2)
			return ar_IllustAtlas[1];

		return ar_IllustAtlas[0];
	}
}
