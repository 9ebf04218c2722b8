/*
 * Instantiates the character-selection prefab from Resources under the tutorial manager's
 * current-object parent, five units along negative z, at unit scale.
 */
using UnityEngine;

// 캐릭터 선택하는 창 뜸
public class STEP_CHARACTER_SEL : TutorialState
{
	void Awake()
	{
		GameObject ParentDesc = Instantiate(Resources.Load("Prefab/Tutorial/STEP_CHARACTER_SEL")) as GameObject;
		ParentDesc.transform.parent = SingletonBehaviour<TutorialManager>.Instance.m_ParentCurObject.transform;
		ParentDesc.transform.localPosition = Vector3.back * 5f;

		ParentDesc.transform.localScale = Vector3.one;
	}
}
