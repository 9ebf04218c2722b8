/*
 * Shows a story title: it places the view at the origin with depth -4, fills the main and sub
 * labels with texts looked up from the ID1 and ID2 fields, and reports both ids to
 * StoryEventManager.
 */
using UnityEngine;

public class SP_Title : SP_Common
{
	private const float c_fDepthZ = -4;

    public UILabel LabelMainTitle;
    public UILabel LabelSubTitle;
    
	public override void SetData(object data)
	{
        m_transform = transform;
        // Any prefab position is replaced, so the title always sits at the origin with depth -4.
        m_transform.localPosition = (Vector3.forward * c_fDepthZ);
        
		Title title = data as Title;

        LabelMainTitle.text = SingletonBehaviour<DBManager>.Instance.GetText(title.ID1);
        LabelSubTitle.text = SingletonBehaviour<DBManager>.Instance.GetText(title.ID2);
        SingletonBehaviour<StoryEventManager>.Instance.SetTitle(title.ID1, title.ID2);
	}
}
